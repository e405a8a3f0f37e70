using System;
using System.Diagnostics;

internal sealed partial class ByteChoice : AsnEncodable, IAsn1Choice
{
    private readonly CertificateEntry2 certificate;
    private readonly byte[] firstValue;
    private readonly byte[] secondValue;

    // Constructor
    private ByteChoice(Asn1TaggedObject a)
    {
        // The value of a.Size() is used as the tag. Exactly one of firstValue or secondValue gets
        // set, and certificate stays null on this path.
        switch ((ChoiceTag)a.Size())
        {
            case ChoiceTag.Second:
                {
                    // The true argument requests explicit tagging when reading the octet string.
                    secondValue = DerOctets2.GetInstance(a, true).GetEncoded();
                    break;
                }

            case ChoiceTag.First:
                {
                    firstValue = DerOctets2.GetInstance(a, true).GetEncoded();
                    break;
                }

            default:
                // Any tag other than First or Second is rejected.
                throw new ArgumentException("unknown tag number: " + a.Size());
        }
    }

    /// <summary>
    /// Only certificate is set here, and both byte fields stay null.
    /// </summary>
    public ByteChoice(CertificateEntry2 p)
    {
        certificate = p;
    }
}

internal partial struct BackgroundSize2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<BackgroundSize2>
{
    /// <summary>
    /// The string identifier of this style.
    /// </summary>
    public const string Name = "background-size";

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte flags;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly CssLength2 width;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly CssLength2 height;

    /// <summary>
    /// Preset form: flags holds the preset value and both lengths stay aasc.
    /// </summary>
    private BackgroundSize2(byte position)
    {
        flags = position;

        // Default values
        width = CssLength2.aasc;
        height = CssLength2.aasc;
    }

    private BackgroundSize2(CssLength2 position, CssLength2 b)
    {
        width = position;
        height = b;
        // 24 is 16 | 8, meaning both width (16) and height (8) were given.
        flags = 24;
    }

    private BackgroundSize2(CssLength2 position, bool first)
    {
        byte b;
        // true means the length is the width. false means it is the height.
        if (first)
        {
            width = position;
            height = CssLength2.aasc;
            b = 16;
        }
        else
        {
            width = CssLength2.aasc;
            height = position;
            b = 8;
        }

        flags = b;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BackgroundSize2 Zero = new BackgroundSize2((byte)0);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BackgroundSize2 Preset32 = new BackgroundSize2((byte)32);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BackgroundSize2 Preset64 = new BackgroundSize2((byte)64);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BackgroundSize2 Preset96 = new BackgroundSize2((byte)96);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BackgroundSize2 Preset128 = new BackgroundSize2((byte)128);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BackgroundSize2 Preset160 = new BackgroundSize2((byte)160);

    /// <summary>
    /// Checks if this value is equal to another value.
    /// </summary>
    /// <param name="a">background-size value to compare with this value.</param>
    /// <returns>True if this and the other value are equal.</returns>
    public bool Equals(BackgroundSize2 a)
    {
        // Flags are compared as well as lengths, so equal lengths with different flags are not
        // equal.
        return flags == a.flags &&
            width == a.width &&
            height == a.height;
    }

    /// <summary>
    /// Checks if this value is equal to an object.
    /// </summary>
    /// <param name="obj">Object to compare with this value.</param>
    /// <returns>True if this and the other value are equal.</returns>
    public override bool Equals(object obj)
    {
        // Only a boxed BackgroundSize2 can be equal. Null and other types give false.
        return obj is object a && obj is BackgroundSize2 other && Equals(other);
    }

    /// <summary>
    /// Creates a hash code of this background-size.
    /// </summary>
    /// <returns>The hash code.</returns>
    public override int GetHashCode()
    {
        // Example: with flags 24 this starts at 24 * 397 = 9528. Overflow wraps in the default
        // unchecked context.
        int a = flags.GetHashCode() * 397;
        a = (a ^ width.GetHashCode()) * 397;
        return a ^ height.GetHashCode();
    }

    /// <summary>
    /// Checks both arguments for equality.
    /// </summary>
    /// <param name="a">The left background-size value.</param>
    /// <param name="b">The right background-size value.</param>
    /// <returns>Returns true if the two values are equal, otherwise false.</returns>
    public static bool operator ==(BackgroundSize2 a, BackgroundSize2 b)
    {
        // As a struct this never sees null, so == always matches Equals.
        return a.Equals(b);
    }

    /// <summary>
    /// Checks both arguments for inequality.
    /// </summary>
    /// <param name="a">The left background-size value.</param>
    /// <param name="b">The right background-size value.</param>
    /// <returns>Returns false if the two values are equal, otherwise true.</returns>
    public static bool operator !=(BackgroundSize2 a, BackgroundSize2 b)
    {
        return !a.Equals(b);
    }
}
