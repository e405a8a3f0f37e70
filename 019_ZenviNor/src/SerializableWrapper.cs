#pragma warning disable 1591
#pragma warning disable 1587

using System;

/// <summary>
/// Wraps a graphic group as content.
/// </summary>
[Serializable]
internal sealed class SerializableWrapper : ContentBase
{
    /// <summary>
    /// The wrapped group.
    /// </summary>
    private GraphicGroup content;

    /// <summary>
    /// Initializes a new instance of the <see cref="SerializableWrapper"/> class.
    /// </summary>
    /// <param name="group">The wrapped group.</param>
    public SerializableWrapper(GraphicGroup group) : base()
    {
        content = group;
    }

    /// <inheritdoc/>
    [System.Runtime.CompilerServices.SpecialName]
    public override object GetContent()
    {
        return content;
    }

    /// <inheritdoc/>
    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind8 GetMetadata()
    {
        return ValueKind8.GraphicGroup;
    }
}
