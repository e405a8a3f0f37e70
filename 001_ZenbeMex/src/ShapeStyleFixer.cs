/// <summary>
/// Normalizes table cell attributes. Boundary values move under direction-dependent keys, and merge
/// flags are rewritten for two positions.
/// </summary>
internal sealed class ShapeStyleFixer
{
    //==========================================
    private readonly gdy mergeOptions;
    
    //==========================================
    internal ShapeStyleFixer(gdy options) { mergeOptions = options; }

    //---
    internal void NormalizeProperties(AttributeBuilder attributes, INameTree position)
    {
        ApplyBoundary(attributes, jqq.cgza(1247614591), jqq.cgza(1247103405));
        ApplyBoundary(attributes, jqq.cgza(1247614560), jqq.cgza(1247103384));

        // Three merge values collapse to TextSymbol051. The old entry is removed before the new
        // one is added.
        if (position.Value() == jqq.cgza(1247037764))
        {
            PropertyValue mergeFlag = attributes[jqq.cgza(1247614536)];
            if (mergeFlag != null)
            {
                if (mergeFlag.bmlt().cssb(Value2.TextSymbol053) || mergeFlag.bmlt().cssb(Value2.TextSymbol055) || mergeFlag.bmlt().cssb(Value2.TextSymbol054))
                {
                    attributes.crpx(mergeFlag.bmls());
                    attributes.crpx(new RuleEntry(jqq.cgza(1247614536), Value2.TextSymbol051));

                    attributes.crpy(jqq.cgza(1247614536));
                }
            }

            PropertyValue lineFlag = attributes[jqq.cgza(1247618226)];
            if (lineFlag != null)
            {
                if (lineFlag.bmlt().cssb(Value2.TextSymbol087))
                {
                    attributes.crqa(new RuleEntry(jqq.cgza(1247618174), Value2.ZeroNumber));
                    attributes.crpy(jqq.cgza(1247618174));
                }
            }
        }

        if (position.Value() == jqq.cgza(1247037743))
        {
            PropertyValue middleFlag = attributes[jqq.cgza(1247614536)];
            // A missing flag, or one equal to TextSymbol051, becomes TextSymbol046 at this
            // position.
            if (middleFlag == null || middleFlag.bmlt().cssb(Value2.TextSymbol051))
            {
                attributes.crqa(new RuleEntry(jqq.cgza(1247614536), Value2.TextSymbol046));
                attributes.crpy(jqq.cgza(1247614536));
            }
        }

        // This applies only when bit 1 of mergeOptions is clear and no value is set yet.
        if ((mergeOptions & (gdy)1) == 0 && attributes[jqq.cgza(1247103544)] == null)
        {
            PropertyValue alignment = attributes[jqq.cgza(1247103138)];
            if (alignment != null && alignment.bmlt().cssb(Value2.TextSymbol163))
            {
                attributes.crpx(new RuleEntry(jqq.cgza(1247103544), new CssLength(10d, (LengthUnit)4)));
                attributes.crpy(jqq.cgza(1247103544));
            }
        }
    }
    //+++++++++++++++++
    private static void ApplyBoundary(AttributeBuilder attributes, string sourceName, string prefix)
    {
        PropertyValue source = attributes[sourceName];
        if (source == null)
            return;

        PropertyValue alignment = attributes[jqq.cgza(1247103195)];
        bool isAligned = alignment != null && alignment.bmlt().cssb(Value2.TextSymbol008);
        PropertyValue direction = attributes[jqq.cgza(1247614527)];
        bool isRotated = direction != null && (direction.bmlt().cssb(Value2.TextSymbol116) || direction.bmlt().cssb(Value2.TextSymbol115));
        // Alignment and rotation together pick one of four key suffixes.
        string dimension;
        if (isAligned)
            dimension = isRotated ? jqq.cgza(1247259707) : jqq.cgza(1247259727);
        else
            dimension = isRotated ? jqq.cgza(1247104922) : jqq.cgza(1247104941);

        string key = prefix + jqq.cgza(1247037317) + dimension;
        // An existing target key is kept. The source entry is removed either way.
        if (attributes[key] == null)
        {
            attributes.crpx(new RuleEntry(key, source.bmlt()));
            attributes.crpx(key, attributes.crqa(sourceName));
        }

        attributes.crpx(source.bmls());
    }
}
