/*
 * Reads and rewrites a text engine data block held in an ImageResource. ParseEngineData wraps the
 * raw bytes in a pair of dictionary delimiters on each side and parses them into a tree of
 * dictionaries and lists. The first parse also fixes the root metadata, whose getters supply the
 * keys used to walk that tree. WriteTextData replaces one text object's string, style runs and
 * paragraph runs, serializes the tree, strips the added delimiters and stores the bytes back, then
 * points each style run at a font-set entry. The read helpers turn run dictionaries back into
 * style objects, laying the keys that are present over defaults copied from a document-level
 * style.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed partial class TextEngineData
{
    /// <summary>
    /// Metadata whose getters name the keys used throughout this class; it is assigned once, from
    /// the first parsed resource, and later resources reuse it.
    /// </summary>
    private IDocumentMetadata root;

    /// <summary>
    /// Gets Engine Data
    /// </summary>
    public IDocumentMetadata GetRoot()
    {
        return root;
    }
    private void SetRoot(IDocumentMetadata value)
    {
        root = value;
    }

    /// <summary>
    /// Reads the engine data.
    /// </summary>
    /// <param name="data">The resource holding the engine data.</param>
    public void ReadResource(ImageResource data)
    {
        // Parsing happens on every call, but the result only matters while no root is set; after
        // the first call the root stays as it is.
        Dictionary<string, object> rootDictionary = ParseEngineData(data);
        EnsureRoot(rootDictionary);
    }

    /// <summary>
    /// Keeps the first root: when one is already set, the new dictionary is ignored, so every later
    /// lookup in this instance uses keys from the first resource seen.
    /// </summary>
    private void EnsureRoot(Dictionary<string, object> rootDictionary)
    {
        if (GetRoot() == null)
        {
            SetRoot(ImageResource.CreateMetadata(rootDictionary));
        }
    }

    /// <summary>
    /// Parses the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    public static Dictionary<string, object> ParseEngineData(ImageResource data)
    {
        byte[] arrayValue = data.GetData();
        // Two bytes are added on each side so the body parses as one dictionary; for 10 bytes of
        // data the buffer is 14 long, with the opening pair at 0 and 1, the data at 2 through 11
        // and the closing pair at 12 and 13.
        byte[] buffer = new byte[arrayValue.Length + 4];
	    buffer[0] = (byte)'<';
	    buffer[1] = (byte)'<';
	    buffer[buffer.Length - 2] = (byte)'>';
	    buffer[buffer.Length - 1] = (byte)'>';
        System.Array.Copy(arrayValue, 0, buffer, 2, arrayValue.Length);

        // The parser reads the whole buffer as a single value; the cast below throws
        // InvalidCastException if that value is not a string-keyed dictionary.
        ValueTreeAccessor psdTextEngineParser = new ValueTreeAccessor(new ByteStreamReader(buffer));
        return (Dictionary<string, object>)psdTextEngineParser.ReadValue();
    }

    /// <summary>
    /// Updates the paragraph runs.
    /// </summary>
    /// <param name="data">The data.</param>
    public void WriteTextData(ImageResource data, int index, string text, Pair<ITextStyle, int>[] styleRuns, Pair<IParagraphFormat, int>[] paragraphRuns)
    {
        // EnsureRoot must run before the private overload, because that overload and every helper
        // it calls read their keys from GetRoot().
        Dictionary<string, object> rootDictionary = ParseEngineData(data);
        EnsureRoot(rootDictionary);

        // The rewritten bytes are stored before the font indices are refreshed; the refresh then
        // works on the resource's style binding, not on these bytes.
        byte[] byteResult = WriteTextData((object)rootDictionary, index, text, styleRuns, paragraphRuns);
        data.SetData(byteResult);

        RefreshResourceBlocks(data, index, styleRuns);
    }
    /// <summary>
    /// Refreshes the resource blocks.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="index">The index of the engine data object.</param>
    /// <param name="styleRuns">Style runs.</param>
    private static void RefreshResourceBlocks(ImageResource data, int index, Pair<ITextStyle, int>[] styleRuns)
    {
        // The binding is fetched, changed in place and written back with SetStyleBinding at the
        // end; index selects the state whose document runs receive font indices, so it must be a
        // valid state index and that document must have at least as many runs as styleRuns.
        LayerStyleBinding binding = data.GetStyleBinding();
        DataBindingState styleState = binding.GetStyle().GetStates()[index];
        List<ValueHolder3<BindingAdapter>> fontSet = binding.GetLayer().GetFontSet().GetItems();

        for (int i = 0; i < styleRuns.Length; i++)
        {
            ITextStyle style = styleRuns[i].First();
            int fontIndex = -1;
            // Linear search of the font set by label; the first entry whose label equals the run's
            // font name wins.
            for (int j = 0; j < fontSet.Count; j++)
            {
                ProfileSetting setting = fontSet[j].GetValue().GetTargetItem();
                if (style.FontName == setting.Label())
                {
                    fontIndex = j;
                    break;
                }
            }

            // An unknown font is appended and its new position used. With a font set of A and B
            // and runs using B then C, run 0 gets 1, C is added at 2 and run 1 gets 2; a later run
            // using C finds index 2 instead of adding a second entry.
            if (fontIndex == -1)
            {
                ValueHolder3<BindingAdapter> fontEntry = CreateFontEntry(style.FontName, binding.GetMode());
                fontSet.Add(fontEntry);
                fontIndex = fontSet.Count - 1;
            }

            // Run i of the document receives the index, so style runs and document runs are
            // matched by position.
            styleState.GetSource().GetDocument().GetRuns()[i].GetStyleSheet().GetData().GetFont().SetValue(new int?(fontIndex));
        }
        data.SetStyleBinding(binding);
    }

    private static ValueHolder3<BindingAdapter> CreateFontEntry(string fontName, int mode)
    {
        // The mode is set on the holder, the adapter and the target setting alike; the target
        // carries priority 1 and the font name as its label, which is what the search in
        // RefreshResourceBlocks compares against.
        ValueHolder3<BindingAdapter> fontEntry = new ValueHolder3<BindingAdapter>();
        fontEntry.SetMode(mode);
        fontEntry.SetValue(new BindingAdapter());
        fontEntry.GetValue().SetMode(mode);
        fontEntry.GetValue().SetSourceItem(new TextHolder2(StringDecoder.DecodeString(312891310)));
        fontEntry.GetValue().SetTargetItem(new ProfileSetting());
        fontEntry.GetValue().GetTargetItem().SetMode(mode);
        fontEntry.GetValue().GetTargetItem().SetPriority(1);
        fontEntry.GetValue().GetTargetItem().SetLabel(fontName);
        return fontEntry;
    }

    /// <summary>
    /// Updates the text, style runs and paragraph runs.
    /// </summary>
    /// <param name="rootDictionary">The root dictionary.</param>
    /// <param name="index">Index of the element in the array.</param>
    /// <param name="text">The text that needs to be embedded.</param>
    /// <param name="styleRuns">Style runs with their lengths.</param>
    /// <param name="paragraphRuns">Paragraph runs with their lengths.</param>
    private byte[] WriteTextData(object rootDictionary, int index, string text, Pair<ITextStyle, int>[] styleRuns, Pair<IParagraphFormat, int>[] paragraphRuns)
    {
        // The text is encoded as Unicode with a byte order mark and then escaped for the
        // serializer before it is stored in the tree.
        byte[] textBytes = PsdIoHelpers.EncodeUnicodeWithBom(text);
        textBytes = PdfValueSerializer.EscapeBytes(textBytes);
        // index picks one text object from the list under the GetAuthor() key; an index outside
        // that list throws ArgumentOutOfRangeException.
        object textObject = ValueTreeAccessor.GetList(rootDictionary, GetRoot().GetAuthor())[index];
        ValueTreeAccessor.SetValue(textObject, GetRoot().GetCreationDate(), textBytes);
        // Style and paragraph runs are updated in place on the same tree, so the serialization
        // below sees all of the changes.
        UpdateStyleRuns(styleRuns, textObject);
        UpdateParagraphRuns(paragraphRuns, textObject);

        var data = PdfValueSerializer.SerializeToBytes(rootDictionary);
        // Strips the two-byte delimiter pairs that ParseEngineData added; a 100-byte serialization
        // yields 96 bytes copied from offset 2, so the stored data again lacks the outer pairs.
        byte[] resultingArray = new byte[data.Length - 4];
        System.Buffer.BlockCopy(data, 2, resultingArray, 0, resultingArray.Length);
        return resultingArray;
    }

    private void UpdateParagraphRuns(Pair<IParagraphFormat, int>[] paragraphRuns, object textObject)
    {
        List<object> paragraphRunsArray = ValueTreeAccessor.GetList(textObject, GetRoot().GetMimeType());
        // The stored list is resized to match paragraphRuns, with extra entries dropped from the
        // end and missing ones appended, so the loop below can index both arrays with the same i.
        if (paragraphRunsArray.Count > paragraphRuns.Length)
        {
            paragraphRunsArray.RemoveRange(paragraphRuns.Length, paragraphRunsArray.Count - paragraphRuns.Length);
        }
        if (paragraphRunsArray.Count < paragraphRuns.Length)
        {
            for (int i = paragraphRunsArray.Count; i < paragraphRuns.Length; i++)
            {
                // Each new entry is parsed afresh from the template bytes, so appended runs never
                // share one object and a later SetValue on one run leaves the others unchanged.
                ValueTreeAccessor obj = new ValueTreeAccessor(new ByteStreamReader(GetRoot().GetPayloadBytes()));
                object emptyRunObj = obj.ReadValue();
                paragraphRunsArray.Add(emptyRunObj);
            }
        }

        for (int i = 0; i < paragraphRunsArray.Count; i++)
        {
            Dictionary<string, object> paragraphRun = (Dictionary<string, object>)paragraphRunsArray[i];
            // A run whose GetVersion() entry is not a dictionary only gets that entry set to 1;
            // its length and paragraph properties are written only when the entry is a dictionary.
            if (!(ValueTreeAccessor.ResolvePath(paragraphRun, GetRoot().GetVersion()) is Dictionary<string, object>))
            {
                ValueTreeAccessor.SetValue(paragraphRun, GetRoot().GetVersion(), 1);
            }
            else
            {
                // The run length comes from the pair's second element; the properties go into the
                // dictionary under GetLayerName(), one key per property, each named through
                // GetNameFor.
                ValueTreeAccessor.SetValue(paragraphRun, GetRoot().GetRunLengthKey(), paragraphRuns[i].Second());
                Dictionary<string, object> update = ValueTreeAccessor.GetDictionary(paragraphRun, GetRoot().GetLayerName());
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.Justification), paragraphRuns[i].First().Justification);
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.FirstLineIndent), paragraphRuns[i].First().FirstLineIndent);
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.StartIndent), paragraphRuns[i].First().StartIndent);
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.EndIndent), paragraphRuns[i].First().EndIndent);
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.SpaceBefore), paragraphRuns[i].First().SpaceBefore);
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.SpaceAfter), paragraphRuns[i].First().SpaceAfter);
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.AutoHyphenate), paragraphRuns[i].First().AutoHyphenate);
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.HyphenatedWordSize), paragraphRuns[i].First().HyphenatedWordSize);
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.PreHyphen), paragraphRuns[i].First().PreHyphen);
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.PostHyphen), paragraphRuns[i].First().PostHyphen);
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.ConsecutiveHyphens), paragraphRuns[i].First().ConsecutiveHyphens);
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.Zone), paragraphRuns[i].First().Zone);
                // Word and glyph spacing arrive as double arrays and are packed into object lists
                // to fit the tree's list type.
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.WordSpacing), PackDoubleValues(paragraphRuns[i].First().WordSpacing));
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.GlyphSpacing), PackDoubleValues(paragraphRuns[i].First().GlyphSpacing));
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.Hanging), paragraphRuns[i].First().Hanging);
                ValueTreeAccessor.SetValue(update, GetRoot().GetNameFor(ParagraphProperty.EveryLineComposer), paragraphRuns[i].First().EveryLineComposer);
            }
        }
    }

    /// <summary>
    /// Boxes each value into a new List&lt;object&gt;, the list type the parsed tree uses; for
    /// example [0.8, 1.0, 1.33] becomes a three-item list holding the same doubles in order.
    /// </summary>
    private static object PackDoubleValues(double[] values)
    {
        var result = new List<object>();
        foreach (var value in values)
        {
            result.Add(value);
        }
        return result;
    }

    private void UpdateStyleRuns(Pair<ITextStyle, int>[] styleRuns, object textObject)
    {
        // Same resize as for the paragraph runs: trim to styleRuns.Length or append fresh entries,
        // each parsed separately from the GetHeaderBytes() template.
        List<object> styleRunsList = ValueTreeAccessor.GetList(textObject, GetRoot().GetStyleRunArrayKey());
        if (styleRunsList.Count > styleRuns.Length)
        {
            styleRunsList.RemoveRange(styleRuns.Length, styleRunsList.Count - styleRuns.Length);
        }
        if (styleRunsList.Count < styleRuns.Length)
        {
            for (int i = styleRunsList.Count; i < styleRuns.Length; i++)
            {
                ValueTreeAccessor obj = new ValueTreeAccessor(new ByteStreamReader(GetRoot().GetHeaderBytes()));
                object emptyRunObj = obj.ReadValue();
                styleRunsList.Add(emptyRunObj);
            }
        }

        for (int i = 0; i < styleRunsList.Count; i++)
        {
            var styleRunObject = styleRunsList[i];
            // Each run's length and style are written by position, so after the resize style run i
            // in the tree always describes styleRuns[i].
            ValueTreeAccessor.SetValue(styleRunObject, GetRoot().GetStyleRunLengthKey(), styleRuns[i].Second());
            Dictionary<string, object> fontStyleDictionary = ValueTreeAccessor.GetDictionary(styleRunObject, GetRoot().GetFormat());
            // Font size is rounded to nine decimals before it is stored; for instance
            // 12.0000000004 is written as 12.0.
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.FontSize), Math.Round(styleRuns[i].First().FontSize, 9));
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.Tracking), styleRuns[i].First().Tracking);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.AutoLeading), styleRuns[i].First().AutoLeading);
            // The (double) casts store these values as boxed doubles, the exact type that the
            // (double) unboxing in ApplyTextStyle accepts; a boxed float or int there would throw
            // InvalidCastException.
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.Leading), (double)styleRuns[i].First().Leading);
            // Each color gets its own dictionary from CreateColorValue, so fill and stroke never
            // share a value list.
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.FillColor), CreateColorValue(styleRuns[i].First().FillColor));
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.StrokeColor), CreateColorValue(styleRuns[i].First().StrokeColor));
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.DigitSet), styleRuns[i].First().Kerning);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.HindiNumbers), styleRuns[i].First().HindiNumbers);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.FauxBold), styleRuns[i].First().FauxBold);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.FauxItalic), styleRuns[i].First().FauxItalic);
            // Enum properties are stored as their int values; ApplyTextStyle casts them back to
            // the enum types when reading.
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.FontBaseline), (int)styleRuns[i].First().FontBaseline);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.BaselineShift), styleRuns[i].First().BaselineShift);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.FontCaps), (int)styleRuns[i].First().FontCaps);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.AutoKern), (int)styleRuns[i].First().AutoKerning);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.Ligatures), styleRuns[i].First().StandardLigatures);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.DiscretionaryLigatures), styleRuns[i].First().DiscretionaryLigatures);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.ContextualLigatures), styleRuns[i].First().ContextualAlternates);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.Language), styleRuns[i].First().LanguageIndex);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.VerticalScale), (double)styleRuns[i].First().VerticalScale);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.HorizontalScale), (double)styleRuns[i].First().HorizontalScale);
            // Underline is written as 2 or 0 and strikethrough as 1 or 0, the same numbers
            // ApplyTextStyle tests with == 2 and == 1 when reading them back.
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.UnderlinePosition), styleRuns[i].First().Underline ? 2 : 0);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.StrikethroughPosition), styleRuns[i].First().Strikethrough ? 1 : 0);
            ValueTreeAccessor.SetValue(fontStyleDictionary, GetRoot().GetLabelFor(TextProperty.Fractions), styleRuns[i].First().Fractions);
        }
    }
    private object CreateColorValue(Color color)
    {
        // A fresh color template is parsed on every call, so each returned dictionary owns its own
        // value list; the list reached by the two key lookups must hold at least four entries.
        ValueTreeAccessor colorReader = new ValueTreeAccessor(new ByteStreamReader(GetRoot().GetChecksumBytes()));
        Dictionary<string, object> fillColorDict = (Dictionary<string, object>)colorReader.ReadValue();
        Dictionary<string, object> rootDict = (Dictionary<string, object>)fillColorDict[GetRoot().GetDirectory()];

        List<object> valuesList = (List<object>)rootDict[GetRoot().GetExtension()];
        // Alpha, R, G and B are kept unrounded. For example, R = 128 gives about 0.50196.
        valuesList[0] = color.A / 255.0;
        valuesList[1] = color.R / 255.0;
        valuesList[2] = color.G / 255.0;
        valuesList[3] = color.B / 255.0;
        return fillColorDict;
    }
    /// <summary>
    /// Depth-first search of a dictionary for entries whose ToString() text equals
    /// value.ToString(). Nested dictionaries and lists are searched with key extended by the
    /// entry's key and a separator, and every match appends its full path to result. The returned
    /// string joins the prefixes of nested matches with this level's suffix, and a direct match
    /// here returns at once, ending the scan of the remaining entries.
    /// </summary>
    private static string FindKeyPath(Dictionary<string, object> element, object value, List<string> result, string key)
    {
        string foundKey = string.Empty;
        foreach (var keyValue in element)
        {
            object itemValue = keyValue.Value;
            if (itemValue is Dictionary<string, object>)
            {
                var previousKey = keyValue.Key + StringDecoder.DecodeString(312690100);
                var dictionaryResult = FindKeyPath((Dictionary<string, object>)itemValue, value, result, key + previousKey);
                if (!string.IsNullOrEmpty(dictionaryResult))
                {
                    foundKey = foundKey + previousKey + dictionaryResult;
                }
            }

            if (itemValue is List<object>)
            {
                var previousKey = keyValue.Key + StringDecoder.DecodeString(312690100);
                var arrayResult = FindKeyPath((List<object>)itemValue, value, result, key + previousKey);
                if (!string.IsNullOrEmpty(arrayResult))
                {
                    foundKey = foundKey + previousKey + arrayResult;
                }
            }

            if (itemValue is TextHolder2)
            {
                ((TextHolder2)itemValue).GetText();
            }

            // Checked after the recursion, so for a nested dictionary or list the comparison uses
            // that container's own ToString() text; a null entry or a null value throws
            // NullReferenceException here.
            if (keyValue.Value.ToString() == value.ToString())
            {
                var pKey = keyValue.Key + StringDecoder.DecodeString(312891325);
                result.Add(key + pKey);
                return foundKey + pKey;
            }
        }
        return foundKey;
    }

    /// <summary>
    /// List counterpart of the search above, with path segments that carry the item's position
    /// instead of a key. The position comes from IndexOf, which returns the first equal item, so
    /// two equal items in one list, such as two boxed 5 values, both report index 0.
    /// </summary>
    private static string FindKeyPath(List<object> array, object value, List<string> result, string key)
    {
        string foundKey = string.Empty;
        foreach (var lvl in array)
        {
            var listitem = lvl;
            if (listitem is Dictionary<string, object>)
            {
                var previousKey = StringDecoder.DecodeString(312891314) + array.IndexOf(listitem) + StringDecoder.DecodeString(312690100);
                var dictionaryResult = FindKeyPath((Dictionary<string, object>)listitem, value, result, key + previousKey);
                if (!string.IsNullOrEmpty(dictionaryResult))
                {
                    foundKey = foundKey + previousKey + dictionaryResult;
                }
            }

            if (listitem is List<object>)
            {
                var previousKey = StringDecoder.DecodeString(312891314) + array.IndexOf(listitem) + StringDecoder.DecodeString(312690100);
                var arrayResult = FindKeyPath((List<object>)listitem, value, result, key + previousKey);
                if (!string.IsNullOrEmpty(arrayResult))
                {
                    foundKey = foundKey + previousKey + arrayResult;
                }
            }

            if (listitem is TextHolder2)
            {
                ((TextHolder2)listitem).GetText();
            }

            // A direct match records the indexed path in result and stops scanning this list.
            if (listitem.ToString() == value.ToString())
            {
                var pKey = StringDecoder.DecodeString(312891206) + array.IndexOf(listitem) + StringDecoder.DecodeString(312891325);
                result.Add(key + pKey);
                return foundKey + pKey;
            }
        }
        return foundKey;
    }

    /// <summary>
    /// Runs the search from an empty prefix and concatenates every recorded path in the order
    /// found; with no match the result is the empty string.
    /// </summary>
    private static string BuildKeyPath(Dictionary<string, object> styleSheet, string color)
    {
        List<string> result = new List<string>();
        FindKeyPath(styleSheet, (object)color, result, string.Empty);

        string styleSheetKey = string.Empty;
        foreach (string foundLine in result)
        {
            styleSheetKey += foundLine;
        }
        return styleSheetKey;
    }

    /// <summary>
    /// Returns the value cast to T when it is a T, otherwise default(T); null input also gives
    /// default(T), since the is test fails on null.
    /// </summary>
    private static T CastOrDefault<T>(object runOrStyleSheet)
    {
        if (runOrStyleSheet is T)
        {
            T value = (T)runOrStyleSheet;
            return value;
        }
        return default(T);
    }

    /// <summary>
    /// Builds one array of paragraph properties per text object under the GetAuthor() key, with one
    /// entry per run under GetMimeType(). Each entry starts as a copy of docRes and is overridden
    /// only where the run carries a style dictionary.
    /// </summary>
    private ParagraphProperties[][] ReadParagraphStyles(Dictionary<string, object> paragraphSheet, IParagraphFormat docRes)
    {
        List<object> paragraphRunsArray = ValueTreeAccessor.GetList(paragraphSheet, GetRoot().GetAuthor());
        List<ParagraphProperties[]> resultingList = new List<ParagraphProperties[]>();
        for (int i = 0; i < paragraphRunsArray.Count; i++)
        {
            object paragraphItem = paragraphRunsArray[i];
            List<ParagraphProperties> paragraphStyles = new List<ParagraphProperties>();
            List<object> paraStyleRunsArray = ValueTreeAccessor.GetList(paragraphItem, GetRoot().GetMimeType());
            for (int j = 0; j < paraStyleRunsArray.Count; j++)
            {
                ParagraphProperties paraStyle = new ParagraphProperties();
                paraStyle.CopyFrom(docRes);
                Dictionary<string, object> paraStyleSheet = (Dictionary<string, object>)paraStyleRunsArray[j];

                // Runs without a dictionary at GetFileName() keep the docRes values unchanged.
                if (ValueTreeAccessor.ResolvePath(paraStyleSheet, GetRoot().GetFileName()) is Dictionary<string, object>)
                {
                    var styleSheet = ValueTreeAccessor.GetDictionary(paraStyleSheet, GetRoot().GetPath());
                    Dictionary<string, object> paraStyleSheetDictionary = null;
                    // The GetColorSpace() entry takes precedence, and the GetCompression() entry
                    // is used only when the first key is absent; if neither yields a dictionary,
                    // the docRes copy stays as is.
                    if (styleSheet.ContainsKey(GetRoot().GetColorSpace()))
                    {
                        paraStyleSheetDictionary = ValueTreeAccessor.ResolvePath(styleSheet, GetRoot().GetColorSpace()) as Dictionary<string, object>;
                    }

                    else if (styleSheet.ContainsKey(GetRoot().GetCompression()))
                    {
                        paraStyleSheetDictionary = ValueTreeAccessor.ResolvePath(styleSheet, GetRoot().GetCompression()) as Dictionary<string, object>;
                    }
                   
                    if (paraStyleSheetDictionary != null)
                        ApplyParagraphStyle(paraStyle, paraStyleSheetDictionary);
                }

                paragraphStyles.Add(paraStyle);
            }
            resultingList.Add(paragraphStyles.ToArray());
        }
        return resultingList.ToArray();
    }

    
    private ITextStyle ReadTextStyle(Dictionary<string, object> changeText)
    {
        // Looks up the style dictionary under GetLocale() and builds a style from defaults plus
        // whatever keys that dictionary holds.
        Dictionary<string, object> changeTextDictionary = ValueTreeAccessor.GetDictionary(changeText, GetRoot().GetLocale());
        return CreateTextStyle(changeTextDictionary);
    }
    private ParagraphProperties ReadParagraphStyle(Dictionary<string, object> styleRun)
    {
        // Same pattern for paragraphs, using the dictionary under GetCaption().
        Dictionary<string, object> styleRunDictionary = ValueTreeAccessor.GetDictionary(styleRun, GetRoot().GetCaption());
        return CreateParagraphStyle(styleRunDictionary);
    }

    private ParagraphProperties CreateParagraphStyle(Dictionary<string, object> paragraphStyle)
    {
        ParagraphProperties result = new ParagraphProperties();
        // A null dictionary yields properties with their default values.
        if (paragraphStyle == null)
        {
            return result;
        }
        ApplyParagraphStyle(result, paragraphStyle);
        return result;
    }

    /// <summary>
    /// Mirror of ReadParagraphStyles for character styles: for each text object under GetAuthor(),
    /// each run under GetStyleRunArrayKey() yields a TextStyle4 copied from docRes and then
    /// overridden by the run's dictionary under GetFormat().
    /// </summary>
    private TextStyle4[][] ReadTextStyles(Dictionary<string, object> paragraphSheet, ITextStyle docRes)
    {
        List<object> paragraphRunsArray = ValueTreeAccessor.GetList(paragraphSheet, GetRoot().GetAuthor());
        List<TextStyle4[]> resultingList = new List<TextStyle4[]>();
        for (int i = 0; i < paragraphRunsArray.Count; i++)
        {
            List<TextStyle4> paragraphStyles = new List<TextStyle4>();
            List<object> styleRunsArray = ValueTreeAccessor.GetList(paragraphRunsArray[i], GetRoot().GetStyleRunArrayKey());
            for (int j = 0; j < styleRunsArray.Count; j++)
            {
                var runStyleSheet = ValueTreeAccessor.GetDictionary(styleRunsArray[j], GetRoot().GetFormat());
                TextStyle4 paraStyle = new TextStyle4();
                paraStyle.CopyFrom(docRes);
                ApplyTextStyle(paraStyle, runStyleSheet);

                paragraphStyles.Add(paraStyle);
            }
            resultingList.Add(paragraphStyles.ToArray());
        }
        return resultingList.ToArray();
    }

    /// <summary>
    /// Parses a dictionary into <see cref="TextStyle4"/> fields
    /// </summary>
    /// <param name="styleSheetDictionary">The style sheet dictionary.</param>
    private TextStyle4 CreateTextStyle(Dictionary<string, object> styleSheetDictionary)
    {
        // Starts from TextStyle4 defaults, so any key missing from the dictionary leaves that
        // default in place.
        TextStyle4 result = new TextStyle4();
        ApplyTextStyle(result, styleSheetDictionary);
        return result;
    }

    /// <summary>
    /// Parses a dictionary into text style fields
    /// </summary>
    /// <param name="result">The style that receives the values.</param>
    /// <param name="styleSheetDictionary">The style sheet dictionary.</param>
    private void ApplyTextStyle(IRangeSettable result, Dictionary<string, object> styleSheetDictionary)
    {
        // Each property is assigned only when its key is present, so absent keys leave whatever
        // the target already holds, such as values copied from docRes. The casts unbox directly,
        // so a stored value of another type, for example an int where a double is expected, throws
        // InvalidCastException.
        var path = GetRoot().GetLabelFor(TextProperty.FontSize);
        if (styleSheetDictionary.ContainsKey(path)) result.FontSize = (double)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.Tracking);
        if (styleSheetDictionary.ContainsKey(path)) result.Tracking = (int)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.AutoLeading);
        if (styleSheetDictionary.ContainsKey(path)) result.AutoLeading = (bool)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.Leading);
        if (styleSheetDictionary.ContainsKey(path)) result.Leading = (double)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.FillColor);
        if (styleSheetDictionary.ContainsKey(path)) result.FillColor = ValueTreeAccessor.GetColor(styleSheetDictionary[path], GetRoot().GetDirectory());
        path = GetRoot().GetLabelFor(TextProperty.StrokeColor);
        if (styleSheetDictionary.ContainsKey(path)) result.StrokeColor = ValueTreeAccessor.GetColor(styleSheetDictionary[path], GetRoot().GetDirectory());
        path = GetRoot().GetLabelFor(TextProperty.DigitSet);
        if (styleSheetDictionary.ContainsKey(path)) result.Kerning = (int)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.HindiNumbers);
        if (styleSheetDictionary.ContainsKey(path)) result.HindiNumbers = (bool)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.FauxBold);
        if (styleSheetDictionary.ContainsKey(path)) result.FauxBold = (bool)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.FauxItalic);
        if (styleSheetDictionary.ContainsKey(path)) result.FauxItalic = (bool)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.FontBaseline);
        if (styleSheetDictionary.ContainsKey(path)) result.FontBaseline = (BaselineMode)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.BaselineShift);
        if (styleSheetDictionary.ContainsKey(path)) result.BaselineShift = PdfValueSerializer.ToDouble(styleSheetDictionary[path]);
        path = GetRoot().GetLabelFor(TextProperty.FontCaps);
        if (styleSheetDictionary.ContainsKey(path)) result.FontCaps = (CapsMode)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.AutoKern);
        if (styleSheetDictionary.ContainsKey(path)) result.AutoKerning = (KerningMode)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.Font);
        if (styleSheetDictionary.ContainsKey(path)) result.SetFontIndex((int)styleSheetDictionary[path]);
        path = GetRoot().GetLabelFor(TextProperty.Ligatures);
        if (styleSheetDictionary.ContainsKey(path)) result.StandardLigatures = (bool)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.ContextualLigatures);
        if (styleSheetDictionary.ContainsKey(path)) result.ContextualAlternates = (bool)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.Language);
        if (styleSheetDictionary.ContainsKey(path)) result.SetMaximum((int)styleSheetDictionary[path]);
        path = GetRoot().GetLabelFor(TextProperty.VerticalScale);
        if (styleSheetDictionary.ContainsKey(path)) result.VerticalScale = (double)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.HorizontalScale);
        if (styleSheetDictionary.ContainsKey(path)) result.HorizontalScale = (double)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.UnderlinePosition);
        // Only the stored value 2 means underlined, and below only 1 means struck through; any
        // other number reads as false.
        if (styleSheetDictionary.ContainsKey(path)) result.Underline = (int)styleSheetDictionary[path] == 2;
        path = GetRoot().GetLabelFor(TextProperty.StrikethroughPosition);
        if (styleSheetDictionary.ContainsKey(path)) result.Strikethrough = (int)styleSheetDictionary[path] == 1;
        path = GetRoot().GetLabelFor(TextProperty.DiscretionaryLigatures);
        if (styleSheetDictionary.ContainsKey(path)) result.DiscretionaryLigatures = (bool)styleSheetDictionary[path];
        path = GetRoot().GetLabelFor(TextProperty.Fractions);
        if (styleSheetDictionary.ContainsKey(path)) result.Fractions = (bool)styleSheetDictionary[path];
    }
}
