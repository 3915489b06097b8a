using System;

namespace ThopEasyPlus.Utilities
{
    /// <summary>
    /// Marks a class that needs no resource of its own; nothing reads it at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ResourceNotNeededAttribute : Attribute
    {
    }
}
