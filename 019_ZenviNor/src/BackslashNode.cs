using System;
using System.Buffers;
using System.Runtime.CompilerServices;

/// <summary>
/// Node whose kind code is the backslash character.
/// </summary>
internal sealed partial class BackslashNode : PixelProfile
{
    [SpecialName]
    internal override BoundedDrawable2 CreateContext()
    {
        var a = this;
        // Each call wraps a new node built from this one, so callers get a fresh context every
        // time.
        var r = new NodeWrapper(new BackslashNode(a));
        return r;
    }

    /// <summary>
    /// Gets item type code
    /// </summary>
    /// <returns>
    /// Binary of serialized type code of this class
    /// </returns>
    [SpecialName]
    internal override byte GetKind()
    {
        // The kind code is the ASCII code of the backslash.
        return Convert.ToByte('\\');
    }
}
