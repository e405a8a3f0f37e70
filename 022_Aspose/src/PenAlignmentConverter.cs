/*
 * Converts DrPenAlignment values to and from strings. ParseEnum upper-cases the input and compares
 * it with five table strings, one for each value. FormatEnum maps each of the five values to its
 * own table string, and the parse and format cases use different table entries. Unmatched input in
 * either direction throws an ArgumentException with no message.
 */
using System;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD.FileFormats.Psd.Layers.FormattedText.TextProperties;
using Aspose.PSD.FileFormats.Psd.Layers.FormattedText.DraftRuns;
using Aspose.Drawing;
internal sealed class PenAlignmentConverter : EnumConverterRegistry
{
    public PenAlignmentConverter() : base()
    {
    }

    protected override Enum ParseEnum(string text)
    {
        // ToUpper uses the current culture, and null text throws before any comparison.
        string upper = text.ToUpper();
        if (upper == StringTable.DecodeString(2109715184))
        {
            return DrPenAlignment.Center;
        }

        if (upper == StringTable.DecodeString(2109715197))
        {
            return DrPenAlignment.Inset;
        }

        if (upper == StringTable.DecodeString(2109715177))
        {
            return DrPenAlignment.Outset;
        }

        if (upper == StringTable.DecodeString(2109714970))
        {
            return DrPenAlignment.Left;
        }

        if (upper == StringTable.DecodeString(2109714945))
        {
            return DrPenAlignment.Right;
        }

        throw new ArgumentException();
    }

    protected override string FormatEnum(Enum value)
    {
        // An Enum of a different type fails this cast and throws InvalidCastException.
        switch ((DrPenAlignment)value)
        {
            case DrPenAlignment.Center:
                return StringTable.DecodeString(2109714957);
            case DrPenAlignment.Inset:
                return StringTable.DecodeString(2109715006);
            case DrPenAlignment.Outset:
                return StringTable.DecodeString(2109714986);
            case DrPenAlignment.Left:
                return StringTable.DecodeString(2109617936);
            case DrPenAlignment.Right:
                return StringTable.DecodeString(2109655851);
        }

        // A numeric value outside the five named members reaches this throw.
        throw new ArgumentException();
    }
}
