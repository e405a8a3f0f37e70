/*
 * Wraps a GraphicGroup as serializable content, and GetMetadata always reports ValueKind8.Group
 * for it.
 */
using System;

[System.Serializable]
internal sealed class ValueHolder4 : ContentBase
{
    private GraphicGroup group;

    public ValueHolder4(GraphicGroup group)
    {
        this.group = group;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetContent()
    {
        return group;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind8 GetMetadata()
    {
        return ValueKind8.Group;
    }
}
