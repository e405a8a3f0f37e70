using System;

/// <summary>
/// An error in a container's structure.
/// </summary>
internal class ContainerException : Exception
{
    public ContainerException(string message)
        : base(message)
    {
    }
}
