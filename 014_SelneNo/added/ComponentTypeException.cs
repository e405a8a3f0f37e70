using System;

/// <summary>
/// A component of a type the reader does not accept.
/// </summary>
internal class ComponentTypeException : Exception
{
    public ComponentTypeException(string message)
        : base(message)
    {
    }
}
