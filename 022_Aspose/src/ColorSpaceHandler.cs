/*
 * Turns a color space object, either a bare name or an array whose first item is the family name,
 * into a family type, an input component count and, for derived families, a base color space plus
 * an output count. The private constructor runs Initialize, which parses the family and then
 * dispatches to the ICCBased, Separation, Indexed or DeviceN reader. Those readers resolve
 * indirect references through the registry and build the base space recursively through
 * CreateBaseColorSpace, which passes down the keys already visited so that a reference cycle
 * raises a parse error. After construction, InterpolateTint, GetIndexedColor and
 * EvaluateTintFunction read the data that the Separation, Indexed and DeviceN readers stored. The
 * name-only constructor never throws on an unknown name and falls back to DeviceRGB instead.
 */
using System;
using System.Collections.Generic;
using Aspose.FileFormats.Ai.Core.PdfBasedAi.Document;

/// <summary>
/// Reads a color space definition and provides its component counts and color lookups.
/// </summary>
internal sealed class ColorSpaceHandler
{
    private TextBase source;
    private ResourceRegistry registry;
    private ColorSpaceType colorSpaceType;
    /// <summary>
    /// Set for Separation, Indexed and DeviceN; its component count becomes this space's
    /// outputCount.
    /// </summary>
    private ColorSpaceHandler baseColorSpace;
    /// <summary>
    /// Number of values each color lookup returns; stays 0 for families that have no base space.
    /// </summary>
    private int outputCount;
    /// <summary>
    /// Inputs per color: 1 for Separation and Indexed, the colorant count for DeviceN, the stream's
    /// count entry for ICCBased, and the fixed device counts otherwise.
    /// </summary>
    private int componentCount;
    private double[] tintLow;
    private double[] tintHigh;
    private double exponent;
    /// <summary>
    /// Raw bytes of the Indexed palette, outputCount consecutive bytes per palette entry.
    /// </summary>
    private byte[] lookupTable;
    private CurveSampler tintTransform;
    /// <summary>
    /// Keys of the base spaces resolved on the path from the root space down to this one; each
    /// child receives its own extended copy.
    /// </summary>
    private List<object> ancestorKeys;

    /// <summary>
    /// Public entry point; the root starts with no visited keys, so only spaces reached through
    /// references are tracked.
    /// </summary>
    public ColorSpaceHandler(TextBase source, ResourceRegistry registry)
        : this(source, registry, new List<object>())
    {
    }

    private ColorSpaceHandler(TextBase source, ResourceRegistry registry, List<object> ancestorKeys)
    {
        this.source = source;
        this.registry = registry;
        this.ancestorKeys = ancestorKeys;
        Initialize();
    }

    /// <summary>
    /// Needs no registry and reads no base space; only the three device families get a component
    /// count, so any other name leaves it at 0.
    /// </summary>
    public ColorSpaceHandler(StringValueHolder name)
    {
        try
        {
            // Parses case-insensitively, unlike Initialize; any failure, including a bad name,
            // falls back to DeviceRGB.
            colorSpaceType = (ColorSpaceType)Enum.Parse(typeof(ColorSpaceType), name.GetText(), true);
        }
        catch
        {
            colorSpaceType = ColorSpaceType.DeviceRGB;
        }

        if (colorSpaceType == ColorSpaceType.DeviceRGB)
        {
            componentCount = 3;
        }

        if (colorSpaceType == ColorSpaceType.DeviceGray)
        {
            componentCount = 1;
        }

        if (colorSpaceType == ColorSpaceType.DeviceCMYK)
        {
            componentCount = 4;
        }
    }

    internal ColorSpaceType GetColorSpaceType()
    {
        return colorSpaceType;
    }

    internal int GetComponentCount()
    {
        return componentCount;
    }

    internal int GetOutputCount()
    {
        return outputCount;
    }

    /// <summary>
    /// Each output is low + tint^exponent * (high - low); for example low 0, high 1, exponent 2 and
    /// tint 0.5 give 0.25. The tint arrays are filled only when a Separation's function has type 2.
    /// </summary>
    internal double[] InterpolateTint(float tint)
    {
        double[] result = new double[outputCount];
        for (int i = 0; i < outputCount; i++)
        {
            result[i] = tintLow[i] + Math.Pow(tint, exponent) * (tintHigh[i] - tintLow[i]);
        }

        return result;
    }

    internal double[] GetIndexedColor(int index)
    {
        double[] result = new double[outputCount];
        // The product is computed in long so a large index cannot overflow. Example: with
        // outputCount 3 and a 12-byte table, indexes 0 to 3 pass, while index 4 needs 4*3+3 = 15
        // bytes and throws.
        if (index < 0 || lookupTable == null || (long)index * outputCount + outputCount > lookupTable.Length)
        {
            throw new ArgumentOutOfRangeException("index");
        }

        int start = index * outputCount;
        int position = 0;
        for (int i = start; i < start + outputCount; i++)
        {
            // Bytes are copied as their raw 0 to 255 values without scaling.
            result[position] = lookupTable[i];
            position++;
        }

        return result;
    }

    internal double[] EvaluateTintFunction(double[] input)
    {
        // Passes the input unchanged, with a second argument of 0, to the transform built by
        // ReadDeviceN.
        return tintTransform.Evaluate(input, 0);
    }

    private void Initialize()
    {
        // Only a name or an array can describe a color space; anything else is rejected.
        if (!(source is StringValueHolder) && !(source is ArrayObject))
        {
            throw new AiParseException(StringTable.DecodeString(2109504391));
        }

        StringValueHolder name = source as StringValueHolder;
        if (name != null)
        {
            try
            {
                colorSpaceType = (ColorSpaceType)Enum.Parse(typeof(ColorSpaceType), name.GetText());
                // Called inside the try, so any failure while setting the count is also reported
                // as a parse error.
                UpdateComponentCount();
            }
            catch (Exception)
            {
                throw new AiParseException(StringTable.DecodeString(2109504477) + name.GetText() + StringTable.DecodeString(2109504506));
            }
        }

        ArrayObject array = source as ArrayObject;
        if (array != null)
        {
            // In the array form, item 0 must be a name that holds the family.
            StringValueHolder familyName = array.GetItems()[0] as StringValueHolder;
            if (familyName == null)
            {
                throw new AiParseException(StringTable.DecodeString(2109504258));
            }

            try
            {
                colorSpaceType = (ColorSpaceType)Enum.Parse(typeof(ColorSpaceType), familyName.GetText());
                UpdateComponentCount();
            }
            catch (Exception)
            {
                throw new AiParseException(StringTable.DecodeString(2109504477) + familyName.GetText() + StringTable.DecodeString(2109504506));
            }

            // Families not listed here, such as device names in array form, keep only the count
            // set by UpdateComponentCount and get no base space.
            switch (colorSpaceType)
            {
                case ColorSpaceType.ICCBased:
                    ReadIccBased(array);
                    break;
                case ColorSpaceType.Separation:
                    ReadSeparation(array);
                    break;
                case ColorSpaceType.Indexed:
                    ReadIndexed(array);
                    break;
                case ColorSpaceType.DeviceN:
                    ReadDeviceN(array);
                    break;
            }
        }
    }

    private void ReadIccBased(ArrayObject array)
    {
        // Item 1 must be an indirect reference that resolves to a stream; its dictionary may carry
        // the component count.
        IndexPairKey streamKey = array.GetItems()[1] as IndexPairKey;
        if (streamKey == null)
        {
            throw new AiParseException(StringTable.DecodeString(2109504322));
        }

        GlyphTable stream;
        NamedChildren dictionary;
        ColorSpaceType2 count;
        TextBase parsed = registry.Resolve(streamKey.ToKey()).GetParsedObject();
        stream = parsed as GlyphTable;
        if (stream == null)
        {
            throw new AiParseException(StringTable.DecodeString(2109504133));
        }

        dictionary = stream.GetDictionary();
        // If the entry is absent, componentCount stays at the value it had, which for ICCBased is
        // 0 because UpdateComponentCount leaves it unchanged.
        if (dictionary.ContainsName(StringTable.DecodeString(2109504217)))
        {
            count = dictionary.GetChild(StringTable.DecodeString(2109504217)) as ColorSpaceType2;
            if (count == null)
            {
                throw new AiParseException(StringTable.DecodeString(2109504193));
            }

            componentCount = count.GetIntValue();
        }
    }

    private void ReadSeparation(ArrayObject array)
    {
        int i;
        NamedChildren function;
        ArrayObject low;
        int length;
        ArrayObject high;
        // The alternate space is read from item 2 and the tint function from item 3, which must be
        // an inline dictionary.
        IndexPairKey alternateKey = array.GetItems()[2] as IndexPairKey;
        baseColorSpace = CreateBaseColorSpace(alternateKey);
        function = array.GetItems()[3] as NamedChildren;
        if (function == null)
        {
            throw new AiParseException(StringTable.DecodeString(2109504024));
        }

        // Any exception inside this block, including the one thrown for mismatched array lengths,
        // is rethrown as a single parse error.
        try
        {
            ColorSpaceType2 functionType = function.GetChild(StringTable.DecodeString(2109504083)) as ColorSpaceType2;
            if (functionType.GetIntValue() == 2)
            {
                low = function.GetChild(StringTable.DecodeString(2109504070)) as ArrayObject;
                high = function.GetChild(StringTable.DecodeString(2109504079)) as ArrayObject;
                NumericValue3 power = function.GetChild(StringTable.DecodeString(2109504217)) as NumericValue3;
                if (low.GetItems().Length != high.GetItems().Length)
                {
                    throw new Exception();
                }

                length = low.GetItems().Length;
                tintLow = new double[length];
                tintHigh = new double[length];
                for (i = 0; i < length; i++)
                {
                    NumericValue3 lowValue = low.GetItems()[i] as NumericValue3;
                    tintLow[i] = lowValue.GetValue();
                    NumericValue3 highValue = high.GetItems()[i] as NumericValue3;
                    tintHigh[i] = highValue.GetValue();
                }

                exponent = power.GetValue();
            }

            // Set for every function type, so a Separation with a function other than type 2 still
            // reports 1 input and the alternate's count as output.
            componentCount = 1;
            outputCount = baseColorSpace.componentCount;
        }
        catch
        {
            throw new AiParseException(StringTable.DecodeString(2109504116));
        }
    }

    private void ReadIndexed(ArrayObject array)
    {
        GlyphTable stream;
        // The base space is read from item 1 and the palette stream from item 3; item 2 is not
        // read.
        IndexPairKey baseKey = array.GetItems()[1] as IndexPairKey;
        baseColorSpace = CreateBaseColorSpace(baseKey);
        IndexPairKey lookupKey = array.GetItems()[3] as IndexPairKey;
        TextBase parsed = registry.Resolve(lookupKey.ToKey()).GetParsedObject();
        stream = parsed as GlyphTable;
        if (stream == null)
        {
            throw new AiParseException(StringTable.DecodeString(2109503898));
        }

        // The palette length is not checked here; GetIndexedColor checks the bounds on each call.
        lookupTable = stream.GetData();
        componentCount = 1;
        outputCount = baseColorSpace.componentCount;
    }

    private void ReadDeviceN(ArrayObject array)
    {
        GlyphTable functionStream;
        // One input component for each name in the colorants array.
        ArrayObject colorants = array.GetItems()[1] as ArrayObject;
        componentCount = colorants.GetItems().Length;
        IndexPairKey alternateKey = array.GetItems()[2] as IndexPairKey;
        baseColorSpace = CreateBaseColorSpace(alternateKey);
        IndexPairKey functionKey = array.GetItems()[3] as IndexPairKey;
        PendingEntry functionEntry = registry.Resolve(functionKey.ToKey());
        outputCount = baseColorSpace.GetComponentCount();
        functionStream = functionEntry.GetParsedObject() as GlyphTable;
        // The transform is built from both the function stream's dictionary and the stream itself.
        tintTransform = TransformFactory.CreateTransform(functionStream.GetDictionary(), registry, functionStream);
    }

    private ColorSpaceHandler CreateBaseColorSpace(IndexPairKey key)
    {
        // Cycle check, for example: a root whose alternate is B, B's alternate A, and A's
        // alternate B. The lists grow [B], then [B, A], and the next request for B finds it and
        // throws.
        object resolvedKey = key.ToKey();
        if (ancestorKeys.Contains(resolvedKey))
        {
            throw new AiParseException(StringTable.DecodeString(2109504391));
        }

        // Copying keeps sibling branches apart, so two spaces that share one base are not mistaken
        // for a cycle.
        List<object> keys = new List<object>(ancestorKeys);
        keys.Add(resolvedKey);
        PendingEntry entry = registry.Resolve(key.ToKey());
        return new ColorSpaceHandler(entry.GetParsedObject(), registry, keys);
    }

    /// <summary>
    /// Only the device families have fixed counts; every other family leaves componentCount as it
    /// was so that its reader can set it.
    /// </summary>
    private void UpdateComponentCount()
    {
        switch (GetColorSpaceType())
        {
            case ColorSpaceType.DeviceCMYK:
                componentCount = 4;
                return;
            case ColorSpaceType.DeviceGray:
                componentCount = 1;
                return;
            case ColorSpaceType.DeviceRGB:
                componentCount = 3;
                return;
            default:
                return;
        }
    }
}
