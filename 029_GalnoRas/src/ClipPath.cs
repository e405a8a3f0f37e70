/*
 * Holds a clip-path value as a small kind code, plus an optional URL, geometry box and shape
 * record, with shared instances for none, inset, circle and ellipse. Both equality operators and
 * both Equals overloads delegate to AreEqual, so they always agree with each other.
 */
using System;

internal sealed partial class ClipPath : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<ClipPath>
{
    public const string Name = "clip-path";

    private readonly byte _kind;

    private Uri _url;

    private GeometryBox _geometryBox;

    private IRecord _shape;

    /// <summary>
    /// Private, so only code inside ClipPath can create instances.
    /// </summary>
    private ClipPath(byte kind, Uri url, GeometryBox geometryBox, IRecord shape)
    {
        this._kind = kind;
        this._url = url;
        this._geometryBox = geometryBox;
        this._shape = shape;
    }

    /// <summary>
    /// The preset instances all use border-box with no URL and no shape; only the kind code differs
    /// (0, 5, 6 and 7).
    /// </summary>
    public static readonly ClipPath None = new ClipPath(0, null, GeometryBox.BorderBox, null);

    public static readonly ClipPath Inset = new ClipPath(5, null, GeometryBox.BorderBox, null);

    public static readonly ClipPath Circle = new ClipPath(6, null, GeometryBox.BorderBox, null);

    public static readonly ClipPath Ellipse = new ClipPath(7, null, GeometryBox.BorderBox, null);

    public bool Equals(ClipPath other)
    {
        return AreEqual(this, other);
    }

    public override bool Equals(object obj)
    {
        // A null object is unequal without calling AreEqual; a non-ClipPath argument becomes null
        // through the as cast.
        if (obj == null)
        {
            return false;
        }
        ClipPath other = obj as ClipPath;
        return AreEqual(this, other);
    }

    public static bool operator ==(ClipPath lhs, ClipPath rhs)
    {
        return AreEqual(lhs, rhs);
    }

    public static bool operator !=(ClipPath lhs, ClipPath rhs)
    {
        return !AreEqual(lhs, rhs);
    }

    internal enum GeometryBox : byte
    {
        MarginBox,
        BorderBox,
        PaddingBox,
        ContentBox,
        FillBox,
        StrokeBox,
        ViewBox
    }
}
