/*
 * Represents a CSS clip-path value as a shape kind, an optional URI, a reference box and an
 * optional shape value, with shared preset instances.
 */
using System;
using System.Diagnostics;

internal sealed partial class ClipPath2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<ClipPath2>
{
    /// <summary>
    /// Matches the CSS property name.
    /// </summary>
    public const String Name = "clip-path";
    /// <summary>
    /// This and the other hidden members don't show in debugger variable windows.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Byte shapeKind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Uri reference;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ClipPath2.ReferenceBox referenceBox;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ICssValue2 shapeValue;
    private ClipPath2(Byte kind, Uri uri, ClipPath2.ReferenceBox box, ICssValue2 shape) {
        this.shapeKind = kind;
        this.reference = uri;
        this.referenceBox = box;
        this.shapeValue = shape;
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ClipPath2 Default = new ClipPath2(0, null, ClipPath2.ReferenceBox.BorderBox, null);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ClipPath2 Circle = new ClipPath2(5, null, ClipPath2.ReferenceBox.BorderBox, null);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ClipPath2 Ellipse = new ClipPath2(6, null, ClipPath2.ReferenceBox.BorderBox, null);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ClipPath2 Polygon = new ClipPath2(7, null, ClipPath2.ReferenceBox.BorderBox, null);
    /// <summary>
    /// Every equality form routes to AreEqual, so equality changes belong there alone.
    /// </summary>
    public Boolean Equals(ClipPath2 other) {
        ClipPath2 self = this;
        ClipPath2 that = other;
        return ClipPath2.AreEqual(self, that);
    }
    public override Boolean Equals(Object obj) {
        // A null argument returns false here without calling AreEqual, while a non-ClipPath2
        // object reaches AreEqual as null through the as-cast.
        if (obj == null) {
            return false;
        }
        ClipPath2 other = obj as ClipPath2;
        return ClipPath2.AreEqual(this, other);
    }
    public static Boolean operator ==(ClipPath2 left, ClipPath2 right) {
        // Null operands pass straight through, so AreEqual's null handling decides the result.
        ClipPath2 first = left;
        ClipPath2 second = right;
        return ClipPath2.AreEqual(first, second);
    }
    public static Boolean operator !=(ClipPath2 left, ClipPath2 right) {
        ClipPath2 first = left;
        ClipPath2 second = right;
        return !ClipPath2.AreEqual(first, second);
    }
    /// <summary>
    /// The explicit values fix each box's integer, so reordering members keeps casts and stored
    /// numbers stable.
    /// </summary>
    internal enum ReferenceBox : Int32
    {
        MarginBox = 0,
        BorderBox = 1,
        PaddingBox = 2,
        ContentBox = 3,
        FillBox = 4,
        StrokeBox = 5,
        ViewBox = 6,
    }
}
