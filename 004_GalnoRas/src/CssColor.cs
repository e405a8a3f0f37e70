using System;
using System.Diagnostics;
using GalnoRas.Viewer.Drawing;

/*<summary>*/
/// Represents a color property value
/*</summary>*/
internal struct CssColor : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<CssColor>
{
    public const string Name = "color";

    /// <summary>
    /// Type codes must stay in this order: IsStable treats codes 2 to 4 (Inherit to Unset) as one
    /// contiguous range, with CurColor and Color below it.
    /// </summary>
    private const byte Constants__Type__CurColor = 0;
    private const byte Constants__Type__Color = 1;
    private const byte Constants__Type__Inherit = 2;
    private const byte Constants__Type__Initial = 3;
    private const byte Constants__Type__Unset = 4;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte ____tableType;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Argb32Color ____color;

    /// <summary>
    /// Keyword states always carry Argb32Color.Empty, so two instances of the same keyword compare
    /// equal and hash alike.
    /// </summary>
    private CssColor(byte tableType)
    {
        ____tableType = tableType;
        ____color = Argb32Color.Empty;
    }

    public CssColor(Argb32Color color)
    {
        ____tableType = Constants__Type__Color;
        ____color = color;
    }

    public CssColor(Rgb24Color color)
    {
        ____tableType = Constants__Type__Color;
        ____color = (Argb32Color)color;
    }

    /*<summary>*/
    /// 'currentColor' value
    /*</summary>*/
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssColor CurrentColor = new CssColor(Constants__Type__CurColor);

    /*<summary>*/
    /// 'inherit' value
    /*</summary>*/
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssColor Inherit = new CssColor(Constants__Type__Inherit);

    /*<summary>*/
    /// 'initial' value
    /*</summary>*/
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssColor Initial = new CssColor(Constants__Type__Initial);

    /*<summary>*/
    /// 'unset' value
    /*</summary>*/
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssColor Unset = new CssColor(Constants__Type__Unset);

    /*<summary>*/
    /// Name of the property
    /*</summary>*/
    public string Version()
    {
        return Name;
    }

    /*<summary>*/
    /// True if property is inherited
    /*</summary>*/
    public bool IsDeprecated()
    {
        return true;
    }

    /*<summary>*/
    /// Type of the color property value
    /*</summary>*/
    public ValueKind Origin()
    {
        return ValueKind.Color;
    }

    /*<summary>*/
    /// True is 'currentColor' value is set
    /*</summary>*/
    public bool HashKey()
    {
        // True only for the currentColor state. A default(CssColor) also has code 0, so it reads
        // as currentColor.
        return ____tableType == Constants__Type__CurColor;
    }

    /*<summary>*/
    /// True if either 'inherit', 'initial' or 'unset' value is set
    /*</summary>*/
    public bool IsStable()
    {
        // True only for codes 2, 3 and 4. Any new code placed outside that range needs this check
        // changed.
        if (____tableType >= Constants__Type__Inherit)
        {
            return ____tableType <= Constants__Type__Unset;
        }

        return false;
    }

    private bool IsColorType => ____tableType == Constants__Type__Color;

    /*<summary>*/
    /// Gets the color value
    /*</summary>*/
    public Argb32Color GetColor()
    {
        // Only the Color state holds a meaningful color. Keyword states throw here instead of
        // returning Empty.
        if (!IsColorType)
        {
            throw new InvalidOperationException("Current value is not a color-defined");
        }

        return ____color;
    }

    /*<summary>*/
    /// Gets the representation of this instance as a string
    /*</summary>*/
    public string Revision()
    {
        switch (____tableType)
        {
            case Constants__Type__CurColor:
                return "currentColor";
            case Constants__Type__Color:
                return ____color.ToString();
            case Constants__Type__Inherit:
                return "inherit";
            case Constants__Type__Initial:
                return "initial";
            case Constants__Type__Unset:
                return "unset";
            // Reached only when the type byte holds a value other than 0 to 4.
            default:
                throw new InvalidOperationException(String.Format("Unexpected value '{0}' has occurred", ____tableType));
        }
    }

    /*<summary>*/
    /// Gets text representation of the property
    /*</summary>*/
    public string Serialize(FormatOptions rightHand)
    {
        // The text is the property name "color" plus the Revision output, for example the keyword
        // "inherit" or the color's own string form.
        return CssWriter.WriteProperty(Name,
            Revision(),
            rightHand);
    }

    public void Serialize(FormatOptions rightHand, System.IO.TextWriter sw)
    {
        CssWriter.WriteProperty(Name, Revision(), rightHand, sw);
    }

    /*<summary>*/
    /// Compares to the specified <seealso cref="T:CssColor" />
    /*</summary>*/
    public bool Equals(CssColor other)
    {
        // Both the type code and the color must match. Matching colors under different keywords do
        // not count as equal.
        if (____tableType == other.____tableType)
        {
            return ____color == other.____color;
        }

        return false;
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Goes through the object overload, so any IVersionedItem that is not a CssColor compares
        // false.
        return Equals((object)other);
    }

    /*<summary>*/
    /// Compares to the specified <seealso cref="T:System.Object" />
    /*</summary>*/
    public override bool Equals(object other)
    {
        if (ValueValidator.IsNull(other))
        {
            return false;
        }

        if (other is CssColor)
        {
            return Equals((CssColor)other);
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Uses the same two fields as Equals, so equal instances hash equal. The type code is
        // scaled by 397 before mixing, so for type 1 the result is 397 ^ the color's hash.
        return (((____tableType.GetHashCode()) * 397) ^ ____color.GetHashCode());
    }

    /*<summary>*/
    /// Compares <seealso cref="T:CssColor" /> instances
    /*</summary>*/
    public static bool operator ==(CssColor left, CssColor right)
    {
        return left.Equals(right);
    }

    /*<summary>*/
    /// Compares <seealso cref="T:CssColor" /> instances
    /*</summary>*/
    public static bool operator !=(CssColor left, CssColor right)
    {
        return !left.Equals(right);
    }
}
