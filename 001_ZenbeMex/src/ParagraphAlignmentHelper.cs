/// <summary>
/// Maps the textAlign entry of a PropertyBag2 onto a ParagraphFormat, swapping left and right when
/// rtl is true. ShouldApplyAlignment gives a yes/no answer for the same entry. It is true when the
/// entry is missing or equals TextSymbol051. Without rtl, it is also true for TextSymbol044/053.
/// With rtl, it is also true for TextSymbol045/054.
/// </summary>
internal static class ParagraphAlignmentHelper
{
    internal static void ApplyAlignment(PropertyBag2 source, bool rtl, ZenbeMex.ParagraphFormat paragraphFormat)
    {
        PropertyValue textAlign = source[StringTable.cgza(1247614536)];
        if (textAlign == null)
            return;

        // TextSymbol051, or a value none of the branches recognise, leaves paragraphFormat
        // untouched.
        if (!textAlign.bmlt().cssb((Value2)Value2.TextSymbol051))
        {
            if (textAlign.bmlt().cssb((Value2)Value2.TextSymbol044)
                || textAlign.bmlt().cssb((Value2)Value2.TextSymbol053))
            {
                // With rtl, TextSymbol044/053 gives Right, and TextSymbol045/054 below gives Left.
                // Center and Justify do not depend on rtl.
                paragraphFormat.Alignment = rtl ? ZenbeMex.ParagraphAlignment.Right : ZenbeMex.ParagraphAlignment.Left;
            }
            else if (textAlign.bmlt().cssb((Value2)Value2.TextSymbol045)
                || textAlign.bmlt().cssb((Value2)Value2.TextSymbol054))
            {
                paragraphFormat.Alignment = rtl ? ZenbeMex.ParagraphAlignment.Left : ZenbeMex.ParagraphAlignment.Right;
            }
            else if (textAlign.bmlt().cssb((Value2)Value2.TextSymbol046)
                || textAlign.bmlt().cssb((Value2)Value2.TextSymbol055))
            {
                paragraphFormat.Alignment = ZenbeMex.ParagraphAlignment.Center;
            }
            else if (textAlign.bmlt().cssb((Value2)Value2.TextSymbol047))
            {
                paragraphFormat.Alignment = ZenbeMex.ParagraphAlignment.Justify;
            }
        }
    }

    internal static bool ShouldApplyAlignment(PropertyBag2 source, bool rtl)
    {
        PropertyValue textAlign = source[StringTable.cgza(1247614536)];
        if (textAlign == null)
            return true;

        if (!textAlign.bmlt().cssb((Value2)Value2.TextSymbol051))
        {
            // Tracing: rtl false with TextSymbol044 skips this block and returns true. rtl false
            // with any other value returns false. rtl true returns whether the value is
            // TextSymbol045 or TextSymbol054.
            if (rtl || (!textAlign.bmlt().cssb((Value2)Value2.TextSymbol044)
                && !textAlign.bmlt().cssb((Value2)Value2.TextSymbol053)))
            {
                return rtl
                    && (textAlign.bmlt().cssb((Value2)Value2.TextSymbol045)
                || textAlign.bmlt().cssb((Value2)Value2.TextSymbol054));
            }
        }

        return true;
    }
}
