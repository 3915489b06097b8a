namespace Meltenex.Infrastructure.Commanding
{
    using System;

    /// <summary>
    /// A staged command that can be released when done.
    /// </summary>
    public interface ICommand<out TD> : ICommandBase<TD>, IDisposable
    {
    }
}
