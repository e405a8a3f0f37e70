using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Represents the http://www.w3.org/TR/css3-ui/#box-sizing
/// </summary>
internal struct BoxSizing2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<BoxSizing2>
{
    /// <summary>
    /// The property name
    /// </summary>
    public const string Name = "box-sizing";

    /// <summary>
    /// Holds a value from 0 to 4, one per static instance below. default(BoxSizing2) has id 0 and
    /// therefore equals ContentBox.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte id;

    private BoxSizing2(byte id) { this.id = id; }

    /// <summary>
    /// The content-box value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BoxSizing2 ContentBox = new BoxSizing2(0);

    /// <summary>
    /// The border-box value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BoxSizing2 BorderBox = new BoxSizing2(1);
    /// <summary>
    /// The inherit value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BoxSizing2 Inherit = new BoxSizing2(2);
    /// <summary>
    /// The initial value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BoxSizing2 Initial = new BoxSizing2(3);
    /// <summary>
    /// The unset value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BoxSizing2 Unset = new BoxSizing2(4);

    /// <summary>
    /// The property name
    /// </summary>
    public string Version { get { return Name; } }

    public bool IsDeprecated { get { return false; } }

    public ValueKind Origin { get { return default(ValueKind); } }

    /// <summary>
    /// True only for content-box.
    /// </summary>
    public bool HashKey { get { return this.id == 0; } }

    /// <summary>
    /// True only for the CSS-wide values inherit, initial and unset (ids 2 to 4).
    /// </summary>
    public bool IsStable { get { return this.id >= 2 && this.id <= 4; } }

    public string Revision
    {
        get
        {
            switch (this.id)
            {
                case 0: return "content-box";
                case 1: return "border-box";
                case 2: return "inherit";
                case 3: return "initial";
                case 4: return "unset";
                // Only reachable when id lies outside 0 to 4.
                default: throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.id));
            }
        }
    }

    /// <summary>
    /// Writes the property name together with the keyword from Revision, for example "box-sizing"
    /// with "border-box".
    /// </summary>
    public string Serialize(FormatOptions settings)
    {
        return CssWriter.Compose(Name, this.Revision, settings);
    }

    public void Serialize(FormatOptions settings, TextWriter writer)
    {
        CssWriter.Compose(Name, this.Revision, settings, writer);
    }

    #region IEquatable<BoxSizing2>

    /// <summary>
    /// Indicates whether this instance and a specified object are equal.
    /// </summary>
    /// <param name="other">Another object to compare to.</param>
    /// <returns>
    /// true if <paramref name="other"/> and this instance are the same type and represent the same value; otherwise, false.
    /// </returns>
    public bool Equals(BoxSizing2 other)
    {
        return this.id == other.id;
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Boxes other and compares through Equals(object), so only a BoxSizing2 with the same id
        // is equal.
        return this.Equals((object)other);
    }

    #endregion

    #region object override

    /// <summary>
    /// Indicates whether this instance and a specified object are equal.
    /// </summary>
    /// <param name="obj">The object to compare with the current instance.</param>
    /// <returns>
    /// true if <paramref name="obj"/> and this instance are the same type and represent the same value; otherwise, false.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        // An instance of any other type is never equal, even another IVersionedItem.
        return obj is BoxSizing2 ? this.Equals((BoxSizing2)obj) : false;
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    public override int GetHashCode()
    {
        // The hash comes from id alone, matching Equals.
        return this.id.GetHashCode();
    }

    /// <summary>
    /// Indicates whether the specified object states are equal.
    /// </summary>
    /// <param name="first">The first instance to compare.</param>
    /// <param name="second">The second instance to compare.</param>
    public static bool operator ==(BoxSizing2 first, BoxSizing2 second)
    {
        return first.Equals(second);
    }

    /// <summary>
    /// Indicates whether the specified object states are not equal.
    /// </summary>
    /// <param name="first">The first instance to compare.</param>
    /// <param name="second">The second instance to compare.</param>
    public static bool operator !=(BoxSizing2 first, BoxSizing2 second)
    {
        return !first.Equals(second);
    }

    #endregion

    /// <summary>
    /// Get a <see cref="BoxSizing2"/> value for the specified case-insensitive keyword, if it's valid; returns null for invalid/mismatch keyword.
    /// </summary>
    /// <param name="keyword"></param>
    /// <returns></returns>
    public static BoxSizing2? TryFromKeyword(string keyword)
    {
        // Only content-box and border-box are accepted here. inherit, initial, unset, any other
        // text and null all give null.
        if (string.Equals("content-box", keyword, StringComparison.OrdinalIgnoreCase))
            return ContentBox;
        if (string.Equals("border-box", keyword, StringComparison.OrdinalIgnoreCase))
            return BorderBox;
        return null;
    }
}
