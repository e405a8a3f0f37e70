using System;

/// <summary>
/// Thrown when a tag holds a value of a type it does not allow.
/// </summary>
internal class ItemTypeException : Exception
{
    public ItemTypeException(string message) : base(message)
    {
    }
}
