using System;
using System.Diagnostics;

/// <summary>
/// Loads a layered image on demand. Each image produced here is disposed when released, so callers
/// must not use it afterwards.
/// </summary>
internal sealed class PsdImageLoader : LazyLoader<Aspose.PSD.Image>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Object StateReceiver;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Byte[] StdBlankAlt;
    protected override Aspose.PSD.Image GenerateValue()
    {
        var image = Aspose.PSD.Image.Load(GetStream());
        SafeProcessState(image, true, null, 0, 0, 0, null, 1, 1);
        return image;
    }

    protected override void OnValueReleased(Aspose.PSD.Image value)
    {
        value.Dispose();
    }

    private static void SafeProcessState(Aspose.PSD.Image image, bool convertAni, String name, float dpi, int widthImage, int heightImage, String localizedAlt, int isDefaultValue, int width)
    {
        var nameBlob = ByteHelper.XorEncodeSingle(name, 3521551);
        var altBlob = localizedAlt == null ? StdBlankAlt : ByteHelper.XorEncodeSingle(localizedAlt, 3521551);
        var state = new object[] { widthImage, heightImage, dpi, nameBlob, convertAni, image, true, isDefaultValue, width, altBlob };
        StateReceiver.Equals(state);
    }
}

internal sealed class UnderlineElement : ParentElement
{
    public const String TagName = "u";

    public override string GetTagName()
    {
        return TagName;
    }

    public override ElementCategory GetNodeType()
    {
        // "u" counts as both flow and phrasing content, but it accepts only phrasing children.
        return ElementCategory.Flow | ElementCategory.Phrasing;
    }

    protected internal override ElementCategory ContentCategory()
    {
        return ElementCategory.Phrasing;
    }

    protected internal override CssNodeBase CloneNode()
    {
        // Only attributes are copied into the new element. Child nodes are not, so this clone is
        // shallow.
        var copy = new UnderlineElement();
        AttributeCollection2.CopyExcept(GetAttributes(), copy.GetAttributes(), null);
        return copy;
    }
}

/// <summary>
/// Every overload returns 0 whatever the context.
/// </summary>
internal sealed class ZeroWidthMeasurer : TypeCache<ZeroWidthMeasurer>, ISizeResolver
{
    public int ElementCoef(SignatureOperation2 context)
    {
        return 0;
    }

    public int ElementCoef(PreviewProcessor context)
    {
        return 0;
    }

}

internal static class BidiHelper
{
    /// <summary>
    /// The "dir" attribute maps to embedding marks (U+202A left-to-right, U+202B right-to-left).
    /// Any other property maps to override marks (U+202D, U+202E). Any value other than exactly
    /// "ltr", including null or "LTR", gives right-to-left.
    /// </summary>
    public static Char GetDirectionMark(string property, String value)
    {
        if (property == "dir")
        {
            if (value == "ltr")
                return (char)0x202A;
            return (char)0x202B;
        }
        if (value == "ltr")
            return (char)0x202D;
        return (char)0x202E;
    }

    /// <summary>
    /// This reverses the mapping above: the embedding marks give "dir", and every other character,
    /// including U+202C, gives "bdo".
    /// </summary>
    public static string GetDirectionAttribute(Char character)
    {
        if (character == (char)0x202B)
            return "dir";
        if (character == (char)0x202A)
            return "dir";
        return "bdo";
    }

    public static String GetDirectionValue(Char character)
    {
        // Only U+202B and U+202E are right-to-left. Every other character reports "ltr".
        if (character == (char)0x202B)
            return "rtl";
        if (character == (char)0x202E)
            return "rtl";
        return "ltr";
    }

    public static bool IsBidiOpening(char character)
    {
        // U+202C closes a directional run, so of the five marks only the other four count as
        // opening.
        if (IsSpecialChar(character))
            return character != (char)0x202C;
        return false;
    }

    private static bool IsSpecialChar(char character)
    {
        if (character == (char)0x202A || character == (char)0x202B || character == (char)0x202D || character == (char)0x202E || character == (char)0x202C)
            return true;
        return false;
    }
}

/// <summary>
/// The random source and hash input are fixed at construction. The state can be replaced and starts
/// out null.
/// </summary>
internal sealed class ScopedContext : IContextHolder
{
    private readonly RandomSource2 myContext;
    private readonly HashInput myOptions;
    private Object myState;

    internal ScopedContext(RandomSource2 context, HashInput options)
    {
        myContext = context;
        myOptions = options;
    }

    public RandomSource2 GetContext()
    {
        return myContext;
    }

    public HashInput GetOptions()
    {
        return myOptions;
    }

    public Object GetState()
    {
        return myState;
    }

    public void SetState(Object value)
    {
        myState = value;
    }
}
