/*
 * Reads and rewrites the text data held in a PsdLayerData payload. The payload is wrapped with two
 * bytes at each end, parsed into nested dictionaries and lists, edited in place through key paths,
 * then serialized and unwrapped again. TextStyleCache keeps one DocumentNode, built from the first
 * descriptor seen by Load or Save, and it supplies every key path and template used later, so one
 * of those two calls must come before any member that uses GetRoot. Save writes one paragraph's
 * text, style runs and paragraph runs, then links each style run to a named style sheet; the read
 * methods turn the same dictionaries back into TextStyle and PsdSaveOptions objects layered over
 * defaults.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed partial class TextStyleCache
{

    /// <summary>
    /// Stays null until EnsureRoot first runs; SetRoot is private and only EnsureRoot calls it, so
    /// once built the node is never replaced by this class.
    /// </summary>
    private DocumentNode root = null;

    public DocumentNode GetRoot()
    {
        return root;
    }

    private void SetRoot(DocumentNode value)
    {
        root = value;
    }

    /// <summary>
    /// The decoded descriptor is used only to build the root when none exists yet, so after the
    /// first Load or Save a further Load parses the payload and changes nothing here.
    /// </summary>
    public void Load(PsdLayerData data)
    {
        var descriptor = Decode(data);
        EnsureRoot(descriptor);
    }

    /// <summary>
    /// Builds the key-path node from whichever descriptor arrives first; later descriptors are
    /// ignored even if their layout differs.
    /// </summary>
    private void EnsureRoot(Dictionary<string, object> descriptor)
    {
        if (GetRoot() == null)
        {
            SetRoot(PsdLayerData.CreateReader(descriptor));
        }
    }

    /// <summary>
    /// Puts two fixed marker bytes before and after the payload so the parser sees one complete
    /// top-level value; a 10-byte payload becomes a 14-byte buffer with the payload at indices 2 to
    /// 11. The cast throws InvalidCastException if the parsed value is not a dictionary.
    /// </summary>
    public static Dictionary<string, object> Decode(PsdLayerData data)
    {
        byte[] payload = data.GetPayload();
        byte[] wrapped = new byte[payload.Length + 4];
        wrapped[0] = 0x3c;
        wrapped[1] = 0x3c;
        wrapped[wrapped.Length - 2] = 0x3e;
        wrapped[wrapped.Length - 1] = 0x3e;
        Array.Copy(payload, 0, wrapped, 2, payload.Length);
        DictionaryPathAccessor reader = new DictionaryPathAccessor(new ByteReader2(wrapped));
        return (Dictionary<string, object>)reader.ReadValue();
    }

    /// <summary>
    /// Decodes the current payload on every call, so each save edits the latest stored state rather
    /// than a cached copy. The payload is stored with SetPayload before UpdateStyleSheetReferences
    /// reads and writes the layer descriptor.
    /// </summary>
    public void Save(PsdLayerData data, int paragraphIndex, string text, Pair5<IDrawingStyle, int>[] styles, Pair5<ISettings, int>[] paragraphs)
    {
        var descriptor = Decode(data);
        EnsureRoot(descriptor);
        byte[] payload = BuildPayload(descriptor, paragraphIndex, text, styles, paragraphs);
        data.SetPayload(payload);
        UpdateStyleSheetReferences(data, paragraphIndex, styles);
    }

    /// <summary>
    /// For each style run i, looks up the style sheet whose text equals the style's name, using the
    /// first match in a linear search. If none matches, it appends a new entry and uses its index.
    /// With sheets [A] and styles A, B, B, the result is indices 0, 1, 1, because the sheet
    /// appended for the first B is found by the second. Run i of entry paragraphIndex must exist
    /// for every style, or the indexers throw.
    /// </summary>
    private static void UpdateStyleSheetReferences(PsdLayerData data, int paragraphIndex, Pair5<IDrawingStyle, int>[] styles)
    {
        var descriptor = data.ReadDescriptor();
        var entry = descriptor.GetSettings().GetEntries()[paragraphIndex];
        var sheets = descriptor.GetContent().GetStyleSheetSet().GetItems();
        for (int i = 0; i < styles.Length; i++)
        {
            var style = styles[i].GetFirst();
            int index = -1;
            for (int j = 0; j < sheets.Count; j++)
            {
                var sheetName = sheets[j].GetValue().GetSecondary();
                if (style.GetName() == sheetName.GetText())
                {
                    index = j;
                    break;
                }
            }
            if (index == -1)
            {
                var sheet = CreateStyleSheetEntry(style.GetName(), descriptor.GetSlot());
                sheets.Add(sheet);
                index = sheets.Count - 1;
            }
            // Stores the resolved sheet position on the run with the same index as the style, so
            // style order and run order must match.
            entry.GetPrimary().GetRunArray().GetRuns()[i].GetStyleSheet().GetData().GetSheetIndex().SetValue(index);
        }
        data.WriteDescriptor(descriptor);
    }

    /// <summary>
    /// Gives the entry, its binding and its text entry the same slot, marks the text entry with a
    /// count of 1, and stores the style name as its text so later name lookups find it.
    /// </summary>
    private static ValueHolder16<BindingHolder> CreateStyleSheetEntry(string name, int slot)
    {
        var entry = new ValueHolder16<BindingHolder>();
        entry.SetSlot(slot);
        entry.SetValue(new BindingHolder());
        entry.GetValue().SetSlot(slot);
        entry.GetValue().SetPrimary(new NamedValue2(ResourceStrings2.GetString(-923783837)));
        entry.GetValue().SetSecondary(new TextIndexEntry());
        entry.GetValue().GetSecondary().SetSlot(slot);
        entry.GetValue().GetSecondary().SetCount(1);
        entry.GetValue().GetSecondary().SetText(name);
        return entry;
    }

    /// <summary>
    /// Writes the text, style runs and paragraph runs into the paragraph at paragraphIndex, then
    /// serializes the whole descriptor, so edits to other paragraphs are kept as they are.
    /// </summary>
    private byte[] BuildPayload(object descriptor, int paragraphIndex, string text, Pair5<IDrawingStyle, int>[] styles, Pair5<ISettings, int>[] paragraphs)
    {
        // The text is encoded as Unicode with a byte order mark, then escaped, before it is stored
        // as raw bytes at the model path.
        byte[] encodedText = PsdStreamHelper.EncodeUnicodeWithBom(text);
        encodedText = PdfValueEncoder.EscapeBytes(encodedText);
        // Throws ArgumentOutOfRangeException when paragraphIndex is outside the paragraph list.
        var paragraph = DictionaryPathAccessor.GetList(descriptor, GetRoot().GetDescription())[paragraphIndex];
        DictionaryPathAccessor.SetValue(paragraph, GetRoot().GetModel(), encodedText);
        WriteStyleRuns(styles, paragraph);
        WriteParagraphRuns(paragraphs, paragraph);
        byte[] serialized = PdfValueEncoder.SerializeValue(descriptor);
        // Reverses the wrapping done by Decode by dropping two bytes at each end; a 30-byte
        // serialization yields the 26 bytes at offsets 2 to 27.
        byte[] result = new byte[serialized.Length - 4];
        Buffer.BlockCopy(serialized, 2, result, 0, result.Length);
        return result;
    }

    /// <summary>
    /// Resizes the paragraph's run list to exactly paragraphs.Length, then rewrites each run. With
    /// 5 runs and 3 paragraphs, runs 3 and 4 are removed; with 3 runs and 5 paragraphs, two runs
    /// are appended.
    /// </summary>
    private void WriteParagraphRuns(Pair5<ISettings, int>[] paragraphs, object target)
    {
        var runs = DictionaryPathAccessor.GetList(target, GetRoot().GetFilePath());
        if (runs.Count > paragraphs.Length)
        {
            runs.RemoveRange(paragraphs.Length, runs.Count - paragraphs.Length);
        }
        if (runs.Count < paragraphs.Length)
        {
            for (int i = runs.Count; i < paragraphs.Length; i++)
            {
                // Parses the template bytes anew on each pass, so every appended run is a separate
                // object and a later edit to one run does not show in another.
                var reader = new DictionaryPathAccessor(new ByteReader2(GetRoot().GetPayloadBytes()));
                var run = reader.ReadValue();
                runs.Add(run);
            }
        }
        for (int i = 0; i < runs.Count; i++)
        {
            var run = (Dictionary<string, object>)runs[i];
            // A run whose category path does not resolve to a dictionary only gets the value 1
            // written at that path; its properties are not written.
            if (!(DictionaryPathAccessor.ResolvePath(run, GetRoot().GetCategory()) is Dictionary<string, object>))
            {
                DictionaryPathAccessor.SetValue(run, GetRoot().GetCategory(), 1);
                continue;
            }
            // Writes the int half of the pair on the run itself, while the settings half fills the
            // nested properties dictionary below.
            DictionaryPathAccessor.SetValue(run, GetRoot().GetMimeType(), paragraphs[i].GetSecond());
            var properties = DictionaryPathAccessor.GetDictionary(run, GetRoot().GetKeywords());
            var justification = paragraphs[i].GetFirst().GetCount();
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.Justification), justification);
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.FirstLineIndent), paragraphs[i].GetFirst().GetTolerance());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.StartIndent), paragraphs[i].GetFirst().GetOffset());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.EndIndent), paragraphs[i].GetFirst().GetScale());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.SpaceBefore), paragraphs[i].GetFirst().GetSpacing());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.SpaceAfter), paragraphs[i].GetFirst().GetThreshold());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.AutoHyphenate), paragraphs[i].GetFirst().GetIsEnabled());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.HyphenatedWordSize), paragraphs[i].GetFirst().GetIndex());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.PreHyphen), paragraphs[i].GetFirst().GetPriority());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.PostHyphen), paragraphs[i].GetFirst().GetPostHyphen());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.ConsecutiveHyphens), paragraphs[i].GetFirst().GetRank());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.Zone), paragraphs[i].GetFirst().GetWeight());
            // Spacing arrays are stored as lists of boxed doubles, which is the form the
            // dictionary model uses for arrays.
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.WordSpacing), ToObjectList(paragraphs[i].GetFirst().GetSamples()));
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.GlyphSpacing), ToObjectList(paragraphs[i].GetFirst().GetValues()));
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.Hanging), paragraphs[i].GetFirst().GetIsVisible());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupLabel(ParagraphProperty.EveryLineComposer), paragraphs[i].GetFirst().GetIsHidden());
        }
    }

    /// <summary>
    /// Boxes each double into a new List&lt;object&gt; in order; an empty array gives an empty
    /// list.
    /// </summary>
    private static object ToObjectList(double[] values)
    {
        var list = new List<object>();
        foreach (var value in values)
        {
            list.Add(value);
        }
        return list;
    }

    /// <summary>
    /// Same resize-then-write pattern as WriteParagraphRuns, but over the style run list: extra
    /// runs are removed, missing ones are parsed fresh from the header template, and run i receives
    /// styles[i].
    /// </summary>
    private void WriteStyleRuns(Pair5<IDrawingStyle, int>[] styles, object target)
    {
        var runs = DictionaryPathAccessor.GetList(target, GetRoot().GetProductName());
        if (runs.Count > styles.Length)
        {
            runs.RemoveRange(styles.Length, runs.Count - styles.Length);
        }
        if (runs.Count < styles.Length)
        {
            for (int i = runs.Count; i < styles.Length; i++)
            {
                var reader = new DictionaryPathAccessor(new ByteReader2(GetRoot().GetHeaderBytes()));
                var run = reader.ReadValue();
                runs.Add(run);
            }
        }
        for (int i = 0; i < runs.Count; i++)
        {
            var run = runs[i];
            // The int half of the style pair is written on the run itself; every style property
            // goes into the nested dictionary fetched next.
            DictionaryPathAccessor.SetValue(run, GetRoot().GetSerialNumber(), styles[i].GetSecond());
            var properties = DictionaryPathAccessor.GetDictionary(run, GetRoot().GetFileName());
            // Rounds the size to 9 decimal places, so 12.0000000001 is stored as 12.
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.FontSize), System.Math.Round(styles[i].GetFirst().GetWidth(), 9));
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.Tracking), styles[i].GetFirst().GetColorIndex());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.AutoLeading), styles[i].GetFirst().GetVisible());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.Leading), (double)styles[i].GetFirst().GetHeight());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.FillColor), CreateColor(styles[i].GetFirst().GetForeColor()));
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.StrokeColor), CreateColor(styles[i].GetFirst().GetBackColor()));
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.DigitSet), styles[i].GetFirst().GetLineType());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.HindiNumbers), styles[i].GetFirst().GetIsFilled());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.FauxBold), styles[i].GetFirst().GetIsDashed());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.FauxItalic), styles[i].GetFirst().GetIsHidden());
            // Enum-valued properties are written as int, which ApplyStyle casts back to the same
            // enum types.
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.FontBaseline), (int)styles[i].GetFirst().GetTransform());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.BaselineShift), styles[i].GetFirst().GetRotation());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.FontCaps), (int)styles[i].GetFirst().GetClipPath());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.AutoKern), (int)styles[i].GetFirst().GetFill());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.Ligatures), styles[i].GetFirst().GetIsClipped());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.DiscretionaryLigatures), styles[i].GetFirst().GetDiscretionaryLigatures());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.ContextualLigatures), styles[i].GetFirst().GetIsPrintable());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.Language), styles[i].GetFirst().GetLanguage());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.VerticalScale), (double)styles[i].GetFirst().GetLeft());
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.HorizontalScale), (double)styles[i].GetFirst().GetTop());
            // Booleans become the codes ApplyStyle tests for: true gives 2 for underline and 1 for
            // strikethrough, false gives 0. On reading, any value other than 2 or 1 gives false.
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.UnderlinePosition), styles[i].GetFirst().GetIsLocked() ? 2 : 0);
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.StrikethroughPosition), styles[i].GetFirst().GetIsSelectable() ? 1 : 0);
            DictionaryPathAccessor.SetValue(properties, GetRoot().LookupValue(TextProperty.Fractions), styles[i].GetFirst().GetIsVisibleInView());
        }
    }

    /// <summary>
    /// Parses the color template anew on each call, so each returned descriptor is independent. The
    /// value list at the target key must hold at least four entries: alpha at index 0, then red,
    /// green and blue. A value of 255 gives 1.0 and 0 gives 0.0.
    /// </summary>
    private object CreateColor(ZenviNor.Color color)
    {
        var reader = new DictionaryPathAccessor(new ByteReader2(GetRoot().GetColorTemplateBytes()));
        var colorDescriptor = (Dictionary<string, object>)reader.ReadValue();
        var target = (Dictionary<string, object>)colorDescriptor[GetRoot().GetTarget()];
        var values = (List<object>)target[GetRoot().GetColorValuesKey()];
        // Alpha and the channels keep their full precision, so R = 128 gives 128 / 255 = 0.50196.
        values[0] = color.A / 255.0;
        values[1] = color.R / 255.0;
        values[2] = color.G / 255.0;
        values[3] = color.B / 255.0;
        return colorDescriptor;
    }

    /// <summary>
    /// Walks the dictionary depth first, comparing the ToString form of each value, nested
    /// containers included, with that of value, so the int 1 and the string "1" match. On a match
    /// it records prefix plus the key segment in paths and stops scanning this dictionary. The
    /// return value joins the segments of matches found in nested containers before that point.
    /// </summary>
    private static string FindPath(Dictionary<string, object> dictionary, object value, List<string> paths, string prefix)
    {
        var result = string.Empty;
        object current = null;
        foreach (var pair in dictionary)
        {
            current = pair.Value;
            if (current is Dictionary<string, object>)
            {
                // The key is joined to a separator segment, and the prefix carries the full route,
                // so the entries added to paths are complete paths from the top.
                var segment = pair.Key + ResourceStrings2.GetString(-923333581);
                var found = FindPath(current as Dictionary<string, object>, value, paths, prefix + segment);
                if (!string.IsNullOrEmpty(found))
                {
                    result += segment + found;
                }
            }
            if (current is List<object>)
            {
                var segment = pair.Key + ResourceStrings2.GetString(-923333581);
                var found = FindPath(current as List<object>, value, paths, prefix + segment);
                if (!string.IsNullOrEmpty(found))
                {
                    result += segment + found;
                }
            }
            if (current is NamedValue2)
            {
                (current as NamedValue2).GetText();
            }
            if (pair.Value.ToString() == value.ToString())
            {
                var segment = pair.Key + ResourceStrings2.GetString(-923783824);
                paths.Add(prefix + segment);
                return result + segment;
            }
        }
        return result;
    }

    /// <summary>
    /// Same search over a list, where each segment holds the item's position instead of a key; the
    /// first matching item ends the scan of this list.
    /// </summary>
    private static string FindPath(List<object> list, object value, List<string> paths, string prefix)
    {
        var result = string.Empty;
        foreach (var item in list)
        {
            var current = item;
            if (current is Dictionary<string, object>)
            {
                var segment = ResourceStrings2.GetString(-923783865) + list.IndexOf(current) + ResourceStrings2.GetString(-923333581);
                var found = FindPath(current as Dictionary<string, object>, value, paths, prefix + segment);
                if (!string.IsNullOrEmpty(found))
                {
                    result += segment + found;
                }
            }
            if (current is List<object>)
            {
                var segment = ResourceStrings2.GetString(-923783865) + list.IndexOf(current) + ResourceStrings2.GetString(-923333581);
                var found = FindPath(current as List<object>, value, paths, prefix + segment);
                if (!string.IsNullOrEmpty(found))
                {
                    result += segment + found;
                }
            }
            if (current is NamedValue2)
            {
                (current as NamedValue2).GetText();
            }
            if (item.ToString() == value.ToString())
            {
                var segment = ResourceStrings2.GetString(-923783861) + list.IndexOf(current) + ResourceStrings2.GetString(-923783824);
                paths.Add(prefix + segment);
                return result + segment;
            }
        }
        return result;
    }

    /// <summary>
    /// Collects every recorded path and joins them with no separator between them, so an empty
    /// string means no match.
    /// </summary>
    private static string FindPaths(Dictionary<string, object> dictionary, string value)
    {
        var paths = new List<string>();
        FindPath(dictionary, value, paths, string.Empty);
        var result = string.Empty;
        foreach (var path in paths)
        {
            result += path;
        }
        return result;
    }

    /// <summary>
    /// Returns the value only when it already is a T; anything else, null included, gives
    /// default(T), so CastOrDefault&lt;int&gt;("5") returns 0.
    /// </summary>
    private static T CastOrDefault<T>(object value)
    {
        if (value is T)
        {
            return (T)value;
        }
        return default(T);
    }

    /// <summary>
    /// Builds one array per paragraph, holding one settings object per paragraph run, in the same
    /// order as the descriptor's lists. Each object starts as a copy of defaults, so a run without
    /// readable properties keeps the defaults.
    /// </summary>
    private PsdSaveOptions[][] ReadParagraphSettings(Dictionary<string, object> descriptor, ISettings defaults)
    {
        var paragraphs = DictionaryPathAccessor.GetList(descriptor, GetRoot().GetDescription());
        var result = new List<PsdSaveOptions[]>();
        for (int i = 0; i < paragraphs.Count; i++)
        {
            object paragraph = paragraphs[i];
            var settingsList = new List<PsdSaveOptions>();
            var runs = DictionaryPathAccessor.GetList(paragraph, GetRoot().GetFilePath());
            for (int j = 0; j < runs.Count; j++)
            {
                var settings = new PsdSaveOptions();
                settings.CopyFrom(defaults);
                var run = (Dictionary<string, object>)runs[j];
                // Properties are read only when the source path resolves to a dictionary;
                // otherwise the defaults copied above stay unchanged.
                if (DictionaryPathAccessor.ResolvePath(run, GetRoot().GetSource()) is Dictionary<string, object>)
                {
                    var sheet = DictionaryPathAccessor.GetDictionary(run, GetRoot().GetComment());
                    Dictionary<string, object> properties = null;
                    // When both keys are present, the encoding key is preferred over the language
                    // key; a value found there that is not a dictionary becomes null and is
                    // skipped.
                    if (sheet.ContainsKey(GetRoot().GetEncoding()))
                    {
                        properties = DictionaryPathAccessor.ResolvePath(sheet, GetRoot().GetEncoding()) as Dictionary<string, object>;
                    }
                    else if (sheet.ContainsKey(GetRoot().GetLanguage()))
                    {
                        properties = DictionaryPathAccessor.ResolvePath(sheet, GetRoot().GetLanguage()) as Dictionary<string, object>;
                    }
                    if (properties != null)
                    {
                        ApplyParagraphSettings(settings, properties);
                    }
                }
                settingsList.Add(settings);
            }
            result.Add(settingsList.ToArray());
        }
        return result.ToArray();
    }

    /// <summary>
    /// Reads style properties from a single dictionary at the region path rather than from per-run
    /// lists, with no defaults underneath.
    /// </summary>
    private IDrawingStyle ReadStyle(Dictionary<string, object> descriptor)
    {
        var properties = DictionaryPathAccessor.GetDictionary(descriptor, GetRoot().GetRegion());
        return CreateStyle(properties);
    }

    /// <summary>
    /// Reads paragraph properties from a single dictionary at the key path and passes them to
    /// CreateParagraph.
    /// </summary>
    private PsdSaveOptions ReadParagraph(Dictionary<string, object> descriptor)
    {
        var properties = DictionaryPathAccessor.GetDictionary(descriptor, GetRoot().GetKey());
        return CreateParagraph(properties);
    }

    /// <summary>
    /// A null properties dictionary yields settings left at their constructed values instead of an
    /// error.
    /// </summary>
    private PsdSaveOptions CreateParagraph(Dictionary<string, object> properties)
    {
        var settings = new PsdSaveOptions();
        if (properties == null)
        {
            return settings;
        }
        ApplyParagraphSettings(settings, properties);
        return settings;
    }

    /// <summary>
    /// Builds one TextStyle array per paragraph, one entry per style run, each a copy of defaults
    /// overlaid with the run's properties. The result lines up with the lists WriteStyleRuns
    /// writes.
    /// </summary>
    private TextStyle[][] ReadStyleSheets(Dictionary<string, object> descriptor, IDrawingStyle defaults)
    {
        var paragraphs = DictionaryPathAccessor.GetList(descriptor, GetRoot().GetDescription());
        var result = new List<TextStyle[]>();
        for (int i = 0; i < paragraphs.Count; i++)
        {
            var styles = new List<TextStyle>();
            var runs = DictionaryPathAccessor.GetList(paragraphs[i], GetRoot().GetProductName());
            for (int j = 0; j < runs.Count; j++)
            {
                var properties = DictionaryPathAccessor.GetDictionary(runs[j], GetRoot().GetFileName());
                var style = new TextStyle();
                style.CopyFrom(defaults);
                ApplyStyle(style, properties);
                styles.Add(style);
            }
            result.Add(styles.ToArray());
        }
        return result.ToArray();
    }

    /// <summary>
    /// Unlike ReadStyleSheets, starts from a fresh TextStyle, so any key that is absent keeps the
    /// constructor's value.
    /// </summary>
    private TextStyle CreateStyle(Dictionary<string, object> properties)
    {
        var style = new TextStyle();
        ApplyStyle(style, properties);
        return style;
    }

    /// <summary>
    /// Each property is applied only when its key is present, so missing keys leave the target's
    /// current value in place. The direct unboxing casts throw InvalidCastException when the stored
    /// type differs; for example, a size stored as an int cannot be read as a double.
    /// </summary>
    private void ApplyStyle(ISized target, Dictionary<string, object> properties)
    {
        var key = GetRoot().LookupValue(TextProperty.FontSize);
        if (properties.ContainsKey(key))
        {
            target.SetWidth((double)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.Tracking);
        if (properties.ContainsKey(key))
        {
            target.SetColorIndex((int)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.AutoLeading);
        if (properties.ContainsKey(key))
        {
            target.SetVisible((bool)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.Leading);
        if (properties.ContainsKey(key))
        {
            target.SetHeight((double)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.FillColor);
        if (properties.ContainsKey(key))
        {
            // Colors are built by DictionaryPathAccessor from the target key, the same key
            // CreateColor writes the channel list under.
            target.SetForeColor(DictionaryPathAccessor.GetColor(properties[key], GetRoot().GetTarget()));
        }
        key = GetRoot().LookupValue(TextProperty.StrokeColor);
        if (properties.ContainsKey(key))
        {
            target.SetBackColor(DictionaryPathAccessor.GetColor(properties[key], GetRoot().GetTarget()));
        }
        key = GetRoot().LookupValue(TextProperty.DigitSet);
        if (properties.ContainsKey(key))
        {
            target.SetLineType((int)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.HindiNumbers);
        if (properties.ContainsKey(key))
        {
            target.SetIsFilled((bool)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.FauxBold);
        if (properties.ContainsKey(key))
        {
            target.SetIsDashed((bool)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.FauxItalic);
        if (properties.ContainsKey(key))
        {
            target.SetIsHidden((bool)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.FontBaseline);
        if (properties.ContainsKey(key))
        {
            target.SetTransform((AlignmentMode2)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.BaselineShift);
        if (properties.ContainsKey(key))
        {
            target.SetRotation(PdfValueEncoder.ToDouble(properties[key]));
        }
        key = GetRoot().LookupValue(TextProperty.FontCaps);
        if (properties.ContainsKey(key))
        {
            target.SetClipPath((CapsKind)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.AutoKern);
        if (properties.ContainsKey(key))
        {
            target.SetFill((ColorFlag)properties[key]);
        }
        // The font index is read here, while WriteStyleRuns writes no value under this key.
        key = GetRoot().LookupValue(TextProperty.Font);
        if (properties.ContainsKey(key))
        {
            target.SetFontIndex((int)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.Ligatures);
        if (properties.ContainsKey(key))
        {
            target.SetIsClipped((bool)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.ContextualLigatures);
        if (properties.ContainsKey(key))
        {
            target.SetIsPrintable((bool)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.Language);
        if (properties.ContainsKey(key))
        {
            target.SetLanguage((int)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.VerticalScale);
        if (properties.ContainsKey(key))
        {
            target.SetLeft((double)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.HorizontalScale);
        if (properties.ContainsKey(key))
        {
            target.SetTop((double)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.UnderlinePosition);
        if (properties.ContainsKey(key))
        {
            // Only the exact code 2 counts as true, matching the 2 that WriteStyleRuns writes for
            // a set flag.
            target.SetIsLocked((int)properties[key] == 2);
        }
        key = GetRoot().LookupValue(TextProperty.StrikethroughPosition);
        if (properties.ContainsKey(key))
        {
            target.SetIsSelectable((int)properties[key] == 1);
        }
        key = GetRoot().LookupValue(TextProperty.DiscretionaryLigatures);
        if (properties.ContainsKey(key))
        {
            target.SetDiscretionaryLigatures((bool)properties[key]);
        }
        key = GetRoot().LookupValue(TextProperty.Fractions);
        if (properties.ContainsKey(key))
        {
            target.SetIsVisibleInView((bool)properties[key]);
        }
    }

}

/// <summary>
/// Holds an index, a byte buffer and a locked flag for a section; the locked getter and setter are
/// virtual, so derived types can change how the flag behaves.
/// </summary>
internal class SectionState : Element5
{
    private int sectionIndex;
    private byte[] sectionBytes;
    private bool locked;

    public int GetSectionIndex()
    {
        return sectionIndex;
    }

    public void SetSectionIndex(int value)
    {
        sectionIndex = value;
    }

    public byte[] GetSectionBytes()
    {
        return sectionBytes;
    }

    public void SetSectionBytes(byte[] value)
    {
        sectionBytes = value;
    }

    public virtual bool GetLocked()
    {
        return locked;
    }

    public virtual void SetLocked(bool value)
    {
        locked = value;
    }
}

/// <summary>
/// Pairs an AffineMatrix7 frame with a LinkHolder layout; both fields start as null until they are
/// set.
/// </summary>
internal sealed class FrameBinding : ArrayHolderBase
{
    private AffineMatrix7 frame;
    private LinkHolder layout;

    public AffineMatrix7 GetFrame()
    {
        return frame;
    }

    public void SetFrame(AffineMatrix7 value)
    {
        frame = value;
    }

    public LinkHolder GetLayout()
    {
        return layout;
    }

    public void SetLayout(LinkHolder value)
    {
        layout = value;
    }
}
