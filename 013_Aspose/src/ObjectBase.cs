using System;

/// <summary>
/// Serializable base type with no state of its own.
/// </summary>
[Serializable]
internal abstract class ObjectBase
{
    protected ObjectBase()
    {
    }
}
