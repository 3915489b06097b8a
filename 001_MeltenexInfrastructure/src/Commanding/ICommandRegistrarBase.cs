namespace Meltenex.Infrastructure.Commanding
{
    /// <summary>
    /// Marker for everything that registers with the command handler.
    /// </summary>
    public interface ICommandRegistrarBase
    {
    }
}
