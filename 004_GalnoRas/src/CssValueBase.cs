using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// The CSS 'width' css property.
/// </summary>
internal abstract class CssValueBase : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>
{
    #region Fields

    /// <summary>
    /// Only one of keyword and width is in force: UNDEFINED (0) means the width holds the value,
    /// and 1 to 3 mean a global keyword with width left as BorderWidth2.Null.
    /// </summary>
    private const byte UNDEFINED = 0;
    private const byte INHERIT = 1;
    private const byte INITIAL = 2;
    private const byte UNSET = 3;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte keyword;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly BorderWidth2 width;

    #endregion

    #region .ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="CssValueBase" /> class.
    /// </summary>
    protected CssValueBase() {
        keyword = UNDEFINED;
        width = BorderWidth2.Null;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CssValueBase" /> class.
    /// </summary>
    /// <param name="value">The value.</param>
    protected CssValueBase(byte value) {
        // The byte should be one of the four keyword codes; any other value makes Revision throw
        // later.
        keyword = value;
        width = BorderWidth2.Null;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CssValueBase" /> class.
    /// </summary>
    /// <param name="value">The value.</param>
    protected CssValueBase(BorderWidth2 value) {
        keyword = UNDEFINED;
        width = value;
    }

    #endregion

    #region Properties

    public abstract string Version { get; }

    /// <inheritdoc />
    public bool IsDeprecated { get { return false; } }

    /// <inheritdoc />
    public ValueKind Origin {
        get { return ValueKind.Number; }
    }

    /// <inheritdoc />
    public bool HashKey {
        // True only for a keyword-free value whose width is medium; every global keyword gives
        // false.
        get {
            if (keyword == UNDEFINED)
                return width.IsMedium();

            return false;
        }
    }

    /// <inheritdoc />
    public bool IsStable {
        // True for any nonzero keyword byte, not only the three named codes.
        get { return keyword > UNDEFINED; }
    }

    /// <summary>
    /// Returns true if this instance holds no keyword value.
    /// </summary>
    public bool IsKeywordFree() {
        return keyword == UNDEFINED;
    }

    /// <summary>
    /// Gets the width-defined value.
    /// </summary>
    /// <exception cref="System.InvalidOperationException">Current value is Global, but not the width-defined</exception>
    public BorderWidth2 GetWidthValue() {
        // Callers should check IsKeywordFree first, because a keyword instance has no usable
        // width.
        if (IsKeywordFree() == false)
            throw new InvalidOperationException("Current value is Global, but not the width-defined");

        return this.width;
    }

    public bool IsLengthDefined() {
        if (keyword == UNDEFINED)
            return width.IsLength();

        return false;
    }

    /// <summary>
    /// Throws unless the value is keyword-free and its width holds a length.
    /// </summary>
    public CssLength2 GetLength() {
        if (this.IsLengthDefined() == false)
            throw new InvalidOperationException("Current value is not a length-defined");

        return this.width.GetLength();
    }

    #endregion

    #region Methods

    /// <inheritdoc />
    public string Revision {
        get {
            // A keyword-free value takes its text from the width; keyword bytes above 3 fall
            // through to the exception.
            switch (keyword) {
                case UNDEFINED:
                    return width.Describe();
                case INHERIT:
                    return "inherit";
                case INITIAL:
                    return "initial";
                case UNSET:
                    return "unset";
            }

            throw new InvalidOperationException(
                    $"Unexpected value '{keyword}' has occurred");
        }
    }

    /// <inheritdoc />
    public string ToStyleCssString(FormatOptions options) {
        return CssWriter.Write(this.Version, this.Revision, options);
    }

    /// <inheritdoc />
    public void ToStyleCssString(FormatOptions options, TextWriter provider) {
        CssWriter.Write(this.Version, this.Revision, options, provider);
    }

    /// <inheritdoc />
    public bool Equals(IVersionedItem other) {
        return AreEqual(this, other);
    }

    /// <inheritdoc />
    public override bool Equals(object other) {
        return AreEqual(this, other);
    }

    /// <summary>
    /// Returns true if properties are equal.
    /// </summary>
    protected static bool AreEqual(CssValueBase first, object second) {
        if (!(second is CssValueBase))
            return false;

        return AreEqual(first, (CssValueBase)second);
    }

    /// <summary>
    /// Returns true if properties are equal.
    /// </summary>
    protected static bool AreEqual(CssValueBase first, CssValueBase second) {
        if (ReferenceEquals(first, second))
            return true;

        if (first == null || second == null)
            return false;

        // The exact runtime type must match, so two subclasses with the same keyword and width are
        // still unequal.
        if (first.GetType() != second.GetType())
            return false;

        if (first.keyword != second.keyword)
            return false;

        return first.width.Equals(second.width);
    }

    /// <inheritdoc />
    public override int GetHashCode() {
        // Unchecked lets the multiply wrap instead of throwing; keyword and width both feed the
        // hash, as they both feed AreEqual.
        unchecked {
            var result = keyword.GetHashCode();
            result = (result * 397) ^ width.GetHashCode();
            return result;
        }
    }

    #endregion
}
