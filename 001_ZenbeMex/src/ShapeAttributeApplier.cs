/*
 * Applies the attributes of a shape element from the reader to numeric shape-attribute keys on the
 * shape. Each recognised name picks a key and a helper that converts the text, such as an optional
 * value, a boolean keyword or an enum parse. Two names are skipped silently. Any other name raises
 * a MinorFormattingLoss warning and is not applied. Some attributes hold comma-separated lists
 * whose parts fill consecutive keys, and the later keys are set only when the list is long enough.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapeAttributeApplier : ShapeAttributeWriter
{
    internal static void ApplyShapeAttributes(ShapeBase shape, ReaderBase2 reader)
    {
        // Each pass handles the attribute the reader sits on after HasAttributes, reading both its
        // text value and its local name.
        while (reader.HasAttributes())
        {
            string value = reader.GetValue();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076325249) || name == StringTable2.Lookup(-2076667907))
            {
                // These two attribute names are ignored without a warning.
                continue;
            }
            if (name == StringTable2.Lookup(-2076668085))
            {
                SetOptionalValue(shape, 640, value);
            }
            else if (name == StringTable2.Lookup(-2076668003))
            {
                SetOptionalValue(shape, 641, value);
            }
            else if (name == StringTable2.Lookup(-2076300977))
            {
                // This value is read as an integer from the reader instead of through the text
                // value.
                shape.SetShapeAttribute(642, reader.ValueInt());
            }
            else if (name == StringTable2.Lookup(-2076323357))
            {
                SetBooleanFromText(shape, 643, value);
            }
            else if (name == StringTable2.Lookup(-2076667971))
            {
                SetBooleanFromText(shape, 644, value);
            }
            else if (name == StringTable2.Lookup(-2076667987))
            {
                SetBooleanFromText(shape, 645, value);
            }
            else if (name == StringTable2.Lookup(-2076667923))
            {
                shape.SetShapeAttribute(646, EnumTextMapper2.ParseFillStyle(value));
            }
            else if (name == StringTable2.Lookup(-2076904382))
            {
                shape.SetShapeAttribute(647, SpecifierCodec.ParseCode(value));
            }
            else if (name == StringTable2.Lookup(-2077014266))
            {
                SetBooleanKeyword(shape, 700, value);
            }
            else if (name == StringTable2.Lookup(-2076790461))
            {
                SetBooleanKeyword(shape, 701, value);
            }
            else if (name == StringTable2.Lookup(-2076667939))
            {
                SetBooleanKeyword(shape, 703, value);
            }
            else if (name == StringTable2.Lookup(-2076668395))
            {
                ApplyOffsetProperties(shape, value);
            }
            else if (name == StringTable2.Lookup(-2076906695))
            {
                SetParsedTriple(shape, 706, 707, 708, value);
            }
            else if (name == StringTable2.Lookup(-2076668371))
            {
                // The text is wrapped in a MeasurementValue before it is stored, unlike the
                // plain-text form used for key 721.
                SetOptionalAltValue(shape, 709, new MeasurementValue(value));
            }
            else if (name == StringTable2.Lookup(-2076668330))
            {
                ApplyScaleProperties(shape, value);
            }
            else if (name == StringTable2.Lookup(-2076668308))
            {
                shape.SetShapeAttribute(713, EnumTextMapper2.ParseTextDirection(value));
            }
            else if (name == StringTable2.Lookup(-2076668391))
            {
                SetOptionalValue(shape, 714, value);
            }
            else if (name == StringTable2.Lookup(-2076667955))
            {
                SetFlagTriple(shape, 715, 716, 717, value);
            }
            else if (name == StringTable2.Lookup(-2076668257))
            {
                SetPairedValues(shape, 718, 719, value);
            }
            else if (name == StringTable2.Lookup(-2076668019))
            {
                SetOptionalAltValue(shape, 720, new MeasurementValue(value));
            }
            else if (name == StringTable2.Lookup(-2076668287))
            {
                SetOptionalAltValue(shape, 721, value);
            }
            else if (name == StringTable2.Lookup(-2076668237))
            {
                SetOptionalValue(shape, 722, value);
            }
            else if (name == StringTable2.Lookup(-2076668359))
            {
                SetParsedTriple(shape, 723, 724, 725, value);
            }
            else if (name == StringTable2.Lookup(-2076668254))
            {
                SetOptionalValue(shape, 726, value);
            }
            else if (name == StringTable2.Lookup(-2076668295))
            {
                SetParsedTriple(shape, 727, 728, 729, value);
            }
            else if (name == StringTable2.Lookup(-2076668039))
            {
                SetOptionalValue(shape, 730, value);
            }
            else if (name == StringTable2.Lookup(-2076668224))
            {
                SetBooleanKeyword(shape, 763, value);
            }
            else if (name == StringTable2.Lookup(-2076668177))
            {
                SetBooleanKeyword(shape, 764, value);
            }
            else if (name == StringTable2.Lookup(-2076907344))
            {
                // Only one particular value stores false for 765; any other value leaves that key
                // unset.
                if (value == StringTable2.Lookup(-2076325446))
                {
                    shape.SetShapeAttribute(765, false);
                }
            }
            else if (name == StringTable2.Lookup(-2076668207))
            {
                SetBooleanKeyword(shape, 766, value);
            }
            else if (name == StringTable2.Lookup(-2076668049))
            {
                SetBooleanWithFallback(shape, 767, value);
            }
            else
            {
                // The warning includes the unrecognised attribute name.
                reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(StringTable2.Lookup(-2076666409), (object)reader.GetLocalName()));
            }
        }
    }

    /// <summary>
    /// The first two parts go to 710 and 711 as values and a third goes to 712 as a flag. A fourth
    /// or later part is ignored.
    /// </summary>
    private static void ApplyScaleProperties(ShapeBase shape, string value)
    {
        // parts[0] is read without a length check, so ParseParts must return at least one element.
        MeasurementValue[] parts = ParseParts(value);
        SetOptionalValue(shape, 710, parts[0]);
        if (parts.Length > 1)
        {
            SetOptionalValue(shape, 711, parts[1]);
        }
        if (parts.Length > 2)
        {
            SetOptionalFlag(shape, 712, parts[2]);
        }
    }

    /// <summary>
    /// Positions map to keys in reverse order: for the value "a,b", a goes to 705 and b goes to
    /// 704.
    /// </summary>
    internal static void ApplyOffsetProperties(ShapeBase shape, string value)
    {
        MeasurementValue[] parts = ParseParts(value);
        SetOptionalAltValue(shape, 705, parts[0]);
        if (parts.Length > 1)
        {
            SetOptionalAltValue(shape, 704, parts[1]);
        }
    }

    private static void SetParsedTriple(ShapeBase shape, int first, int second, int third, string value)
    {
        // string.Split always returns at least one element, so parts[0] exists even for an empty
        // value. Example: "1,2" sets first and second, leaves third untouched, and ignores any
        // parts after the third.
        string[] parts = value.Split(new char[] { ',' });
        SetParsedValue(shape, first, parts[0]);
        if (parts.Length > 1)
        {
            SetParsedValue(shape, second, parts[1]);
        }
        if (parts.Length > 2)
        {
            SetParsedValue(shape, third, parts[2]);
        }
    }

    /// <summary>
    /// Same layout as SetParsedTriple, but the parts come from ParseParts and each one is stored as
    /// a flag.
    /// </summary>
    private static void SetFlagTriple(ShapeBase shape, int first, int second, int third, string value)
    {
        MeasurementValue[] parts = ParseParts(value);
        SetOptionalFlag(shape, first, parts[0]);
        if (parts.Length > 1)
        {
            SetOptionalFlag(shape, second, parts[1]);
        }
        if (parts.Length > 2)
        {
            SetOptionalFlag(shape, third, parts[2]);
        }
    }
}
