using System;

/// <summary>
/// An error in the data of a resource.
/// </summary>
internal sealed class ResourceException2 : Exception
{
    public ResourceException2(string message)
        : base(message)
    {
    }
}
