/*
 * Reads text-layer settings from a nested descriptor dictionary whose keys all come from decoded
 * table strings. Simple getters resolve one path through PathAccessor. Run getters use
 * ReadDictionaryAt to pair a dictionary under one key with one element of a list under a related
 * key. Paragraph and character builders first parse defaults from the first element of a separate
 * defaults list. They then overwrite only the keys present in the run, so absent keys keep their
 * default values. Conversion failures inside those key walks are rethrown as ImageFormatException5
 * naming the key.
 */
using System.Collections.Generic;
using Aspose.PSD;

/// <summary>
/// Reads text style data from a descriptor dictionary.
/// </summary>
internal sealed class PsdTextData
{
    /// <summary>
    /// The constructor stores a reference to the descriptor, and every getter reads it again on
    /// each call, so nothing is cached and later changes to the dictionary show up in later reads.
    /// </summary>
    private Dictionary<string, object> values;

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdTextData" /> class.
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    public PsdTextData(Dictionary<string, object> descriptor)
    {
        values = descriptor;
    }

    /// <summary>
    /// Gets the text value.
    /// </summary>
    /// <returns>The text value.</returns>
    public string GetTextValue()
    {
        return PathAccessor.GetString2(values, StringTable.DecodeString(2109645918));
    }

    /// <summary>
    /// Gets the number of runs.
    /// </summary>
    /// <returns>The number of runs.</returns>
    public int RunCount()
    {
        // This is the count of the list found at that path, independent of the run arrays that
        // GetRunLengths and GetParagraphLengths read.
        return PathAccessor.GetList(values, StringTable.DecodeString(2109645944)).Count;
    }

    /// <summary>
    /// Gets the number of styles.
    /// </summary>
    /// <returns>The number of styles.</returns>
    public int StyleCount()
    {
        return PathAccessor.GetList(values, StringTable.DecodeString(2109651845)).Count;
    }

    /// <summary>
    /// The numeric getters below share one pattern: the looked-up object is cast straight to double
    /// with no Convert call, so a stored value of another boxed numeric type fails here, and the
    /// failure is not wrapped in ImageFormatException5.
    /// </summary>
    public double ResolutionX()
    {
        return (double)PathAccessor.ResolvePath(values, StringTable.DecodeString(2109651922));
    }

    public double ResolutionY()
    {
        return (double)PathAccessor.ResolvePath(values, StringTable.DecodeString(2109651953));
    }

    public double OriginX()
    {
        return (double)PathAccessor.ResolvePath(values, StringTable.DecodeString(2109651736));
    }

    public double OriginY()
    {
        return (double)PathAccessor.ResolvePath(values, StringTable.DecodeString(2109651769));
    }

    public double Opacity()
    {
        return (double)PathAccessor.ResolvePath(values, StringTable.DecodeString(2109651778));
    }

    /// <summary>
    /// Gets the run dictionary.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>Run values at the specified position.</returns>
    public Dictionary<string, object> GetRunDictionary(int index)
    {
        // This reads the first run array, which GetParagraphProperties and GetParagraphLengths
        // also use; the index is not range-checked before the list lookup.
        return ReadDictionaryAt(StringTable.DecodeString(2109651810), index);
    }

    /// <summary>
    /// Gets the paragraph run.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>Run values at the specified position.</returns>
    public Dictionary<string, object> GetParagraphRun(int index)
    {
        // This reads the second run array, which GetRunLengths, GetCharacterProperties and
        // GetDominantRun also use.
        return ReadDictionaryAt(StringTable.DecodeString(2109651612), index);
    }

    /// <summary>
    /// Gets the paragraph properties.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>Paragraph at specified position.</returns>
    public TextParagraph GetParagraphProperties(int index)
    {
        // The paragraph starts empty, and stays empty if the run lacks the descriptor key; that
        // key replaces it with defaults overlaid by the run's own values.
        TextParagraph paragraph = new TextParagraph();
        var run = GetRunDictionary(index);

        // Keys are tested independently, not with else-if, so keys matching neither name are
        // simply skipped.
        foreach (KeyValuePair<string, object> keyData in run)
        {
            if (keyData.Key.Equals(StringTable.DecodeString(2109651642)))
            {
                var descriptor = (Dictionary<string, object>)keyData.Value;
                paragraph = GetDescriptorParams(descriptor, true);
            }

            // The spacing arrays are applied to whichever paragraph object is current when this
            // key is visited.
            if (keyData.Key.Equals(StringTable.DecodeString(2109651631)))
            {
                double[] data = null;

                var value = (Dictionary<string, object>)keyData.Value;
                foreach (KeyValuePair<string, object> keyData2 in value)
                {
                    try
                    {
                        // Both spacing keys share one conversion through GetDoubleData, and the
                        // inner checks then route the array to its setter.
                        if (keyData2.Key.Equals(StringTable.DecodeString(2109651677)) || keyData2.Key.Equals(StringTable.DecodeString(2109651656)))
                        {
                            data = GetDoubleData(keyData2);

                            if (keyData2.Key.Equals(StringTable.DecodeString(2109651677)))
                            {
                                paragraph.SetSpacingOverrides(data);
                            }

                            if (keyData2.Key.Equals(StringTable.DecodeString(2109651656)))
                            {
                                paragraph.SetSpacingTable(data);
                            }
                        }
                    }
                    catch (System.Exception exc)
                    {
                        // A cast or conversion failure for this key is rethrown with the key name
                        // in the message and the original exception as the inner one; the cast of
                        // the outer value above sits outside this try and surfaces unwrapped.
                        throw new ImageFormatException5(StringTable.DecodeString(2109651697) + keyData2.Key + StringTable.DecodeString(2109651456), exc);
                    }
                }
            }
        }

        return paragraph;
    }

    /// <summary>
    /// Gets the character properties.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>Character properties at specified position.</returns>
    public CharacterProperties GetCharacterProperties(int index)
    {
        CharacterProperties properties = null;
        // Character data comes from the second run array, whereas paragraph data comes from the
        // first.
        var run = GetParagraphRun(index);

        foreach (KeyValuePair<string, object> keyData in run)
        {
            // The properties sit two levels down, under an outer key and then a descriptor key
            // inside it, and only that inner descriptor is parsed.
            if (keyData.Key.Equals(StringTable.DecodeString(2109651499)))
            {
                var value = (Dictionary<string, object>)keyData.Value;
                foreach (KeyValuePair<string, object> keyData2 in value)
                {
                    if (keyData2.Key.Equals(StringTable.DecodeString(2109651544)))
                    {
                        var descriptor = (Dictionary<string, object>)keyData2.Value;
                        // The descriptor is parsed on top of freshly built character defaults.
                        properties = GetCharacterParams(descriptor, true);
                    }
                }
            }
        }

        // The result is null when the run lacks either nested key, unlike GetParagraphProperties,
        // which then returns an empty paragraph, so callers must check for null.
        return properties;
    }

    /// <summary>
    /// Gets the run lengths.
    /// </summary>
    /// <returns>Lengths of the runs.</returns>
    public List<int> GetRunLengths()
    {
        // This reads the array that GetParagraphRun indexes, and GetDominantRun relies on the two
        // lining up by index.
        return ReadIntList(StringTable.DecodeString(2109651612));
    }

    /// <summary>
    /// Gets the paragraph lengths.
    /// </summary>
    /// <returns>Lengths of the paragraphs.</returns>
    public List<int> GetParagraphLengths()
    {
        // This reads the array that GetRunDictionary and GetParagraphProperties index.
        return ReadIntList(StringTable.DecodeString(2109651810));
    }

    /// <summary>
    /// Gets the font entries.
    /// </summary>
    /// <returns>Font entry collection.</returns>
    public List<ImageOptions2> GetFontEntries()
    {
        // This is scratch space for a copy of a name's bytes with the leading marker removed.
        byte[] fmtList2;

        var entries = new List<ImageOptions2>();

        // One ImageOptions2 is added per list element, in list order, even when an element holds
        // none of the known keys.
        var listChild = PathAccessor.GetList(values, StringTable.DecodeString(2109651533));
        var length = listChild.Count;
        for (var j = 0; j < length; j++)
        {
            // Each element must be a dictionary; any other type throws InvalidCastException here,
            // outside the try, so the exception is not wrapped.
            var descriptor = (Dictionary<string, object>)listChild[j];
            var entry = new ImageOptions2();
            foreach (KeyValuePair<string, object> keyData in descriptor)
            {
                try
                {
                    if (keyData.Key.Equals(StringTable.DecodeString(2109505418)))
                    {
                        var fmtList = (byte[])keyData.Value;
                        // A two-byte leading marker of FE FF or 3F 3F is dropped before decoding,
                        // so a 12-byte value starting FE FF is decoded from its last 10 bytes.
                        // Values shorter than two bytes, or with other leading bytes, are decoded
                        // whole.
                        if (fmtList.Length >= 2 && (fmtList[0] == 0xfe && fmtList[1] == 0xff || fmtList[0] == 0x3f && fmtList[1] == 0x3f))
                        {
                            fmtList2 = new byte[fmtList.Length - 2];
                            System.Array.Copy(fmtList, 2, fmtList2, 0, fmtList2.Length);
                            fmtList = fmtList2;
                        }

                        // Decoding uses one encoding, looked up by a fixed name from
                        // EncodingProvider each time this key is seen.
                        entry.Text(EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109646147)).GetString(fmtList, 0, fmtList.Length));
                    }

                    if (keyData.Key.Equals(StringTable.DecodeString(2109580283)))
                    {
                        // Convert.ToInt32 accepts any convertible value, so boxed long or double
                        // values work; doubles are rounded to the nearest integer with ties to
                        // even, so 2.5 gives 2 and 3.5 gives 4.
                        entry.Index(System.Convert.ToInt32(keyData.Value));
                    }

                    if (keyData.Key.Equals(StringTable.DecodeString(2109651560)))
                    {
                        entry.Size(System.Convert.ToInt32(keyData.Value));
                    }

                    if (keyData.Key.Equals(StringTable.DecodeString(2109651349)))
                    {
                        // Enabled is set only when the value converts to exactly 1; values such as
                        // 0, 2 or -1 all give false.
                        entry.Enabled(System.Convert.ToInt32(keyData.Value) == 1);
                    }
                }
                catch (System.Exception e)
                {
                    // A failure on a recognised key is wrapped with the key name, and the original
                    // exception is kept as the inner one.
                    throw new ImageFormatException5(StringTable.DecodeString(2109651697) + keyData.Key + StringTable.DecodeString(2109651333), e);
                }
            }

            entries.Add(entry);
        }

        return entries;
    }

    /// <summary>
    /// Gets the values of the longest run.
    /// </summary>
    /// <returns>Run values collection.</returns>
    public Dictionary<string, object> GetDominantRun()
    {
        // This picks the index of the largest length, and on equal maxima the first one wins, so
        // lengths [4, 9, 9] give index 1.
        var index = this.IndexOfMax(this.GetRunLengths());
        // Only one nested dictionary of the chosen merged run is returned, not the whole run.
        return PathAccessor.GetDictionary(GetParagraphRun(index), StringTable.DecodeString(2109651385));
    }

    /// <summary>
    /// Gets the maximum index.
    /// </summary>
    /// <param name="indexList">The index list.</param>
    /// <returns>Maximum index value.</returns>
    public int IndexOfMax(List<int> indexList)
    {
        // Because max starts at -1, an empty list returns -1, and so does a list whose values are
        // all -1 or less; the strict greater-than keeps the first of equal values.
        int max = -1, pos = -1;
        for (int i = 0; i < indexList.Count; i++)
        {
            if (indexList[i] > max)
            {
                max = indexList[i];
                pos = i;
            }
        }

        return pos;
    }

    /// <summary>
    ///   Gets the bounds.
    /// </summary>
    /// <returns>
    ///   <see cref="RectangleF" /> Bounds.
    /// </returns>
    internal RectangleF GetBounds()
    {
        // Only the first element of this list is used, and any further elements are ignored.
        var list = PathAccessor.GetList(values, StringTable.DecodeString(2109651417));

        var bounds = RectangleF.Empty;

        // A null or empty list leaves the bounds as RectangleF.Empty instead of throwing.
        if (list != null && list.Count > 0)
        {
            var item = PathAccessor.GetDictionary(list[0], StringTable.DecodeString(2109651431));

            // Without this key the result is also RectangleF.Empty.
            if (item.ContainsKey(StringTable.DecodeString(2109651230)))
            {
                var value = (List<object>)item[StringTable.DecodeString(2109651230)];
                // The four values are taken as left, top, right and bottom in that order and
                // narrowed from double to float; a list with fewer than four elements throws in
                // the indexer.
                var left = PostScriptSerializer.ToDouble(value[0]);
                var top = PostScriptSerializer.ToDouble(value[1]);
                var right = PostScriptSerializer.ToDouble(value[2]);
                var bottom = PostScriptSerializer.ToDouble(value[3]);
                bounds = RectangleF.FromLeftTopRightBottom((float)left, (float)top, (float)right, (float)bottom);
            }
        }

        return bounds;
    }

    /// <summary>
    ///   Reads a list of integers.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns>The integer values.</returns>
    protected List<int> ReadIntList(string key)
    {
        // The real key is the given base key plus a fixed suffix, so callers pass only the base
        // name.
        var list = PathAccessor.GetList(values, key + StringTable.DecodeString(2109651214));
        var array = new List<int>();

        // The typed foreach casts each element to int explicitly, so a boxed element of another
        // numeric type throws InvalidCastException rather than being converted.
        foreach (int count in list)
        {
            array.Add(count);
        }

        return array;
    }

    /// <summary>
    ///   Reads the dictionary at the specified position.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="index">The index.</param>
    /// <returns>The values at the specified position.</returns>
    protected Dictionary<string, object> ReadDictionaryAt(string key, int index)
    {
        // Two entries under the same base key with different suffixes are combined: a dictionary
        // read whole, and the list element at the index. The pair is passed to
        // PathAccessor.MergeDictionaries and its result returned, and an index outside the list
        // fails in the list indexer before any merge happens.
        return PathAccessor.MergeDictionaries(PathAccessor.GetDictionary(values, key + StringTable.DecodeString(2109651232)),
            PathAccessor.GetList(values, key + StringTable.DecodeString(2109651290))[index]);
    }

    /// <summary>
    ///   Gets the default paragraph parameters.
    /// </summary>
    /// <returns>Default paragraph.</returns>
    private TextParagraph GetSimpleParams()
    {
        Dictionary<string, object> value;
        TextParagraph paragraph;
        // Defaults come from the first element of a separate list, and nothing is cached, so every
        // paragraph request parses them again.
        var hrList = PathAccessor.GetList(values, StringTable.DecodeString(2109651274));

        value = (Dictionary<string, object>)hrList[0];
        // Passing false stops GetDescriptorParams from asking for defaults again, which would
        // otherwise recurse without end.
        paragraph = this.GetDescriptorParams(value, false);

        return paragraph;
    }

    /// <summary>
    /// Gets the paragraph parameters.
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    /// <param name="useDefaults">Set <c>true</c> to start from the default paragraph.</param>
    /// <returns>Paragraph result.</returns>
    private TextParagraph GetDescriptorParams(Dictionary<string, object> descriptor, bool useDefaults)
    {
        TextParagraph paragraph;

        // With defaults, keys missing from the descriptor keep the default paragraph's values;
        // without them, those fields keep TextParagraph's own initial values.
        if (useDefaults)
        {
            paragraph = GetSimpleParams();
        }
        else
        {
            paragraph = new TextParagraph();
        }

        double[] data;
        foreach (KeyValuePair<string, object> keyData in descriptor)
        {
            // All paragraph settings sit one level down under this key, and other top-level keys
            // are ignored.
            if (keyData.Key.Equals(StringTable.DecodeString(2109502383)))
            {
                var value = (Dictionary<string, object>)keyData.Value;
                foreach (KeyValuePair<string, object> keyData2 in value)
                {
                    try
                    {
                        if (keyData2.Key.Equals(StringTable.DecodeString(2109651311)))
                        {
                            // The integer is cast straight to the enum, so an out-of-range number
                            // becomes an unnamed enum value rather than an error.
                            paragraph.Justification = (Aspose.PSD.FileFormats.Psd.JustificationMode)System.Convert.ToInt32(keyData2.Value);
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109651075)))
                        {
                            paragraph.FirstLineIndent = System.Convert.ToDouble(keyData2.Value);
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109651125)))
                        {
                            paragraph.StartIndent = System.Convert.ToDouble(keyData2.Value);
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109651115)))
                        {
                            paragraph.EndIndent = System.Convert.ToDouble(keyData2.Value);
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109651163)))
                        {
                            paragraph.SpaceBefore = System.Convert.ToDouble(keyData2.Value);
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109651145)))
                        {
                            paragraph.SpaceAfter = System.Convert.ToDouble(keyData2.Value);
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109651198)))
                        {
                            // The boolean flags here are true only when the stored value equals
                            // one fixed token string; any other value, including a boxed bool
                            // true, gives false.
                            paragraph.AutoHyphenate = keyData2.Value.Equals(StringTable.DecodeString(2109504880));
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109650962)))
                        {
                            paragraph.HyphenatedWordSize = System.Convert.ToInt32(keyData2.Value);
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109650955)))
                        {
                            paragraph.PreHyphen = System.Convert.ToInt32(keyData2.Value);
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109651003)))
                        {
                            paragraph.PostHyphen = System.Convert.ToInt32(keyData2.Value);
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109650984)))
                        {
                            paragraph.ConsecutiveHyphens = System.Convert.ToInt32(keyData2.Value);
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109651009)))
                        {
                            paragraph.Zone = System.Convert.ToDouble(keyData2.Value);
                        }

                        // Three array-valued keys share one conversion, and a value that is not a
                        // List<object> throws and is wrapped below.
                        if (keyData2.Key.Equals(StringTable.DecodeString(2109651020)) || keyData2.Key.Equals(StringTable.DecodeString(2109651042)) || keyData2.Key.Equals(StringTable.DecodeString(2109652886)))
                        {
                            data = GetDoubleData(keyData2);

                            if (keyData2.Key.Equals(StringTable.DecodeString(2109651020)))
                            {
                                paragraph.WordSpacing = data;
                            }

                            if (keyData2.Key.Equals(StringTable.DecodeString(2109651042)))
                            {
                                paragraph.LetterSpacing = data;
                            }

                            if (keyData2.Key.Equals(StringTable.DecodeString(2109652886)))
                            {
                                paragraph.GlyphSpacing = data;
                            }
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109645859)))
                        {
                            paragraph.AutoLeading = System.Convert.ToDouble(keyData2.Value);
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109652869)))
                        {
                            // This uses the same unchecked int-to-enum cast as the justification
                            // setting.
                            paragraph.LeadingType = (Aspose.PSD.FileFormats.Psd.LeadingType)System.Convert.ToInt32(keyData2.Value);
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109652923)))
                        {
                            paragraph.Hanging = keyData2.Value.Equals(StringTable.DecodeString(2109504880));
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109652901)))
                        {
                            paragraph.Burasagari = keyData2.Value.Equals(StringTable.DecodeString(2109504880));
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109652954)))
                        {
                            paragraph.KinsokuOrder = System.Convert.ToInt32(keyData2.Value);
                        }

                        if (keyData2.Key.Equals(StringTable.DecodeString(2109652937)))
                        {
                            paragraph.EveryLineComposer = keyData2.Value.Equals(StringTable.DecodeString(2109504880));
                        }
                    }
                    catch (System.Exception exc)
                    {
                        // The failure is rethrown with the key name, and the partly built
                        // paragraph is discarded because the exception leaves the method.
                        throw new ImageFormatException5(StringTable.DecodeString(2109651697) + keyData2.Key + StringTable.DecodeString(2109652961), exc);
                    }
                }
            }
        }

        return paragraph;
    }

    /// <summary>
    ///   Gets the default character parameters.
    /// </summary>
    /// <returns>Default character properties.</returns>
    private CharacterProperties GetDefaultCharacterParams()
    {
        var properties = new CharacterProperties();
        // The first defaults element is cast to a dictionary outside any try, so a wrong type
        // surfaces as an unwrapped InvalidCastException.
        var value = (Dictionary<string, object>)PathAccessor.GetList(values, StringTable.DecodeString(2109652764))[0];

        foreach (KeyValuePair<string, object> keyData in value)
        {
            // Without the descriptor key, a blank CharacterProperties is returned, never null.
            if (keyData.Key.Equals(StringTable.DecodeString(2109651544)))
            {
                var descriptor = (Dictionary<string, object>)keyData.Value;
                // Passing false prevents GetCharacterParams from calling back into this method,
                // which would otherwise recurse.
                properties = GetCharacterParams(descriptor, false);
            }
        }

        return properties;
    }

    /// <summary>
    /// Gets the character parameters.
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    /// <param name="useDefaults">Set <c>true</c> to start from the default character properties.</param>
    /// <returns>Character properties result.</returns>
    private CharacterProperties GetCharacterParams(Dictionary<string, object> descriptor, bool useDefaults)
    {
        CharacterProperties properties;

        if (useDefaults)
        {
            properties = GetDefaultCharacterParams();
        }
        else
        {
            properties = new CharacterProperties();
        }

        // Each key is checked against every name independently, so a key that matches two branches
        // runs both of them.
        foreach (KeyValuePair<string, object> keyData in descriptor)
        {
            try
            {
                if (keyData.Key.Equals(StringTable.DecodeString(2109502301)))
                {
                    properties.SetFont(System.Convert.ToInt32(keyData.Value));
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109645846)))
                {
                    properties.SetFontSize(System.Convert.ToDouble(keyData.Value));
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109645859)))
                {
                    // Flags are cast with (bool), so the value must be a boxed bool; a number such
                    // as 1 throws InvalidCastException and is wrapped below.
                    properties.SetAutoLeading((bool)keyData.Value);
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109652797)))
                {
                    properties.SetLeading(System.Convert.ToDouble(keyData.Value));
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109645873)))
                {
                    properties.SetScale(System.Convert.ToDouble(keyData.Value));
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109652817)))
                {
                    properties.SetTracking(System.Convert.ToInt32(keyData.Value));
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109652800)))
                {
                    properties.SetAutoKerning((bool)keyData.Value);
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109652854)))
                {
                    properties.SetFauxBold((bool)keyData.Value);
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109652833)))
                {
                    properties.SetFauxItalic((bool)keyData.Value);
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109652630)))
                {
                    properties.SetUnderline((bool)keyData.Value);
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109652614)))
                {
                    properties.SetStrikethrough((bool)keyData.Value);
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109652666)))
                {
                    properties.SetFontCaps(System.Convert.ToInt32(keyData.Value));
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109652644)))
                {
                    properties.SetBaseline(System.Convert.ToInt32(keyData.Value));
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109645825)))
                {
                    var value = (Dictionary<string, object>)keyData.Value;

                    // An empty color dictionary leaves the fill color as it was, whether that is
                    // the default or blank.
                    if (value.Count > 0)
                    {
                        // The color type is stored first because the next lines read it back from
                        // properties to build the color.
                        properties.SetColorType(System.Convert.ToInt32(value[StringTable.DecodeString(2109501882)]));
                        var items = (List<object>)value[StringTable.DecodeString(2109654713)];
                        properties.SetFillColor(this.GetColor(properties.GetColorType(), items));
                    }
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109652695)))
                {
                    properties.SetFillEnabled((bool)keyData.Value);
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109652682)))
                {
                    properties.SetStrokeEnabled((bool)keyData.Value);
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109652724)))
                {
                    // Direction is read with a direct (int) unbox, so the value must be a boxed
                    // int. A value of 1 sets left-to-right, 2 sets right-to-left, and any other
                    // number changes nothing.
                    int direction = (int)keyData.Value;
                    switch (direction)
                    {
                        case 1:
                            properties.SetLeftToRight(true);
                            break;
                        case 2:
                            properties.SetRightToLeft(true);
                            break;
                    }
                }

                if (keyData.Key.Equals(StringTable.DecodeString(2109652644)))
                {
                    properties.SetVertical((int)keyData.Value == 1);
                }
            }
            catch (System.Exception exc)
            {
                // The failure is rethrown with the key name, and the original exception is kept as
                // the inner one.
                throw new ImageFormatException5(StringTable.DecodeString(2109651697) + keyData.Key + StringTable.DecodeString(2109652715), exc);
            }
        }

        return properties;
    }

    /// <summary>
    ///   Gets the color.
    /// </summary>
    /// <param name="colorType">The color type.</param>
    /// <param name="items">The items.</param>
    /// <returns>The color.</returns>
    private Color GetColor(int colorType, List<object> items)
    {
        // This delegates entirely to PathAccessor.ColorFromValues with the type code and the raw
        // component list.
        return PathAccessor.ColorFromValues(colorType, items);
    }

    /// <summary>
    ///   Gets the double data.
    /// </summary>
    /// <param name="keyData">The key data.</param>
    /// <returns>The double values.</returns>
    private double[] GetDoubleData(KeyValuePair<string, object> keyData)
    {
        var list = (List<object>)keyData.Value;
        var hrznList = new double[list.Count];
        var j = 0;

        foreach (object hrzn in list)
        {
            hrznList[j++] = System.Convert.ToDouble(hrzn);
        }

        return hrznList;
    }
}
