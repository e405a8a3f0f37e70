/// <summary>
/// Reads and rewrites a layer's styled-text payload, which it handles as a property-list tree, and
/// keeps the layer's style-sheet descriptor in step with the character runs it writes.
/// StyleSerializer decodes a payload by placing two bytes before it and two after it so
/// PropertyListReader parses one dictionary. On save it edits that tree in place, serializes it and
/// strips those four bytes again. Every key name and template it uses comes from the IColorNames
/// object cached from the first tree it decodes, so ReadStyles or SaveStyles must fill that cache
/// before any member that calls GetRootStyles runs. PrefixTable maps the start of a byte buffer to
/// a string through a fixed one-entry table, and PlaceholderContext2 holds nothing.
/// </summary>
internal sealed class PrefixTable : DataNode {
    public PrefixTable() {
    }
    public static readonly byte[] BinaryHeader = new byte[]{197, 208, 211, 198};
    public static readonly byte[] TextHeader = new byte[]{37, 33};
    /// <summary>
    /// Returns the value of the first entry whose key agrees with the buffer over the shorter of
    /// the two lengths, or null when no entry does. Because the comparison stops at the shorter
    /// length, a buffer shorter than a key still matches on its leading positions, and an empty
    /// buffer matches the first entry. For example, a key of length 4 tested against a 2-byte
    /// buffer checks only positions 0 and 1.
    /// </summary>
    public static string LookupByPrefix(ByteBuffer buffer) {
        int i;
        bool matches;
        foreach (System.Collections.Generic.KeyValuePair<string, string> entry in Entries()) {
            matches = true;
            for (i = 0; i < System.Math.Min(entry.Key.Length, buffer.Length()); i++) {
                if (entry.Key[i] != buffer[i]) {
                    matches = false;
                    break;
                }
            }
            if (matches) {
                return entry.Value;
            }
        }
        return null;
    }
    /// <summary>
    /// Yields the single key/value pair that LookupByPrefix tests; both strings come from
    /// StringTable.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> Entries() {
        yield return new System.Collections.Generic.KeyValuePair<string, string>(StringTable.GetString(1522695892), StringTable.GetString(1522695896));
    }
    /// <summary>
    /// Conversion is not supported for this node, and every call throws NotSupportedException.
    /// </summary>
    public override DataNode Convert() {
        throw new System.NotSupportedException();
    }
}
internal sealed class PlaceholderContext2 {
    public PlaceholderContext2() {
    }
}
[Label]
internal sealed partial class StyleSerializer {
    /// <summary>
    /// Key names and templates cached from the first decoded tree. The field is null until
    /// EnsureKeys sets it, and every path lookup below reads it through GetRootStyles.
    /// </summary>
    private IColorNames keys;
    public StyleSerializer() {
    }
    public IColorNames GetRootStyles() {
        return keys;
    }
    private void SetRootStyles(IColorNames value) {
        keys = value;
    }
    /// <summary>
    /// Decodes the layer payload only to fill the key cache; the decoded tree is then discarded.
    /// </summary>
    public void ReadStyles(PsdLayerData layer) {
        System.Collections.Generic.Dictionary<string, object> tree = DecodeStyleTree(layer);
        EnsureKeys(tree);
    }
    /// <summary>
    /// Fills the cache only when it is empty. Later trees, even from other layers, never replace
    /// keys that are already set.
    /// </summary>
    private void EnsureKeys(System.Collections.Generic.Dictionary<string, object> tree) {
        if (GetRootStyles() == null) {
            SetRootStyles(PsdLayerData.CreateLayerInfo(tree));
        }
    }
    /// <summary>
    /// Gives the reader the payload with two bytes of 60 before it and two bytes of 62 after it, so
    /// it parses one complete value. For a 10-byte payload the buffer is 14 bytes, with the payload
    /// at offsets 2 through 11. The final cast throws InvalidCastException if the parsed value is
    /// not a dictionary.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, object> DecodeStyleTree(PsdLayerData layer) {
        byte[] payload = layer.GetPayload();
        byte[] wrapped = new byte[payload.Length + 4];
        wrapped[0] = 60;
        wrapped[1] = 60;
        wrapped[wrapped.Length - 2] = 62;
        wrapped[wrapped.Length - 1] = 62;
        System.Array.Copy(payload, 0, wrapped, 2, payload.Length);
        PropertyListReader reader = new PropertyListReader(new ByteStreamReader(wrapped));
        return (System.Collections.Generic.Dictionary<string, object>)reader.ReadValue();
    }
    /// <summary>
    /// Order matters. EnsureKeys must run before SerializeStyles because every path there is read
    /// from the cache. The payload is written back before the descriptor is updated. index selects
    /// one entry of the tree's editor list and the matching element of the descriptor's layout.
    /// Each run pairs a style with an integer that is written beside that run's properties.
    /// </summary>
    public void SaveStyles(PsdLayerData layer, int index, string text, Pair2<EntryFormatter, int>[] characterRuns, Pair2<IRenderSettings2, int>[] paragraphRuns) {
        System.Collections.Generic.Dictionary<string, object> tree = DecodeStyleTree(layer);
        EnsureKeys(tree);
        byte[] payload = SerializeStyles(tree, index, text, characterRuns, paragraphRuns);
        layer.SetPayload(payload);
        UpdateStyleSheetReferences(layer, index, characterRuns);
    }
    /// <summary>
    /// For each character run, finds the first style sheet whose title equals the run's Label by
    /// ordinal string equality, and appends a new sheet when none matches. That sheet's position
    /// becomes the style-sheet index of the run at the same position in the layout element. Later
    /// runs also search appended sheets, so repeated labels share one sheet: titles [A, B] with
    /// labels [B, C, C] give indices 1, 2, 2. The layout element must hold at least runs.Length
    /// runs, or the indexer throws.
    /// </summary>
    private static void UpdateStyleSheetReferences(PsdLayerData layer, int index, Pair2<EntryFormatter, int>[] runs) {
        int i, j;
        DualValueBinding descriptor = layer.ReadDescriptor();
        System.Collections.Generic.List<ValueRegistration<PropertyBindingSet2>> sheets;
        int found;
        EntryFormatter style;
        ElementBinder layout = descriptor.GetSecondValue().GetElements()[index];
        sheets = descriptor.GetFirstValue().GetStyleSheetSet().GetEntries();
        for (i = 0; i < runs.Length; i++) {
            style = runs[i].GetFirst();
            found = -1;
            for (j = 0; j < sheets.Count; j++) {
                BindableSettings2 settings = sheets[j].GetValue().GetSecondary();
                if (style.Label == settings.GetTitle()) {
                    found = j;
                    break;
                }
            }
            if (found == -1) {
                ValueRegistration<PropertyBindingSet2> created = CreateStyleSheetEntry(style.Label, descriptor.GetCode());
                sheets.Add(created);
                found = sheets.Count - 1;
            }
            layout.GetSourceElement().GetContent().GetRuns()[i].GetRunData().GetStyle().GetStyleSheet().SetStyleSheetIndex(new System.Nullable<int>(found));
        }
        // Writes the edited descriptor, including any appended sheets, back to the layer once all
        // runs have been handled.
        layer.WriteDescriptor(descriptor);
    }
    /// <summary>
    /// Builds a sheet entry that carries the given code on the entry, on its value and on the
    /// value's secondary settings. The secondary settings get index 1 and the given name as the
    /// title that UpdateStyleSheetReferences later matches against run labels.
    /// </summary>
    private static ValueRegistration<PropertyBindingSet2> CreateStyleSheetEntry(string name, int code) {
        ValueRegistration<PropertyBindingSet2> entry = new ValueRegistration<PropertyBindingSet2>();
        entry.SetCode(code);
        entry.SetValue(new PropertyBindingSet2());
        entry.GetValue().SetCode(code);
        entry.GetValue().SetPrimary(new ImageSource2(StringTable.GetString(1522729219)));
        entry.GetValue().SetSecondary(new BindableSettings2());
        entry.GetValue().GetSecondary().SetCode(code);
        entry.GetValue().GetSecondary().SetIndex(1);
        entry.GetValue().GetSecondary().SetTitle(name);
        return entry;
    }
    /// <summary>
    /// Edits the decoded tree in place and returns its serialized bytes without the first two and
    /// last two bytes, which undoes the wrapping DecodeStyleTree adds. A 104-byte serialization
    /// yields 100 bytes copied from offset 2.
    /// </summary>
    private byte[] SerializeStyles(object tree, int index, string text, Pair2<EntryFormatter, int>[] characterRuns, Pair2<IRenderSettings2, int>[] paragraphRuns) {
        byte[] encodedText = PsdStrings.EncodeUnicodeWithBom(text);
        // Escaping runs after the Unicode-with-BOM encoding, so it covers the byte-order mark
        // bytes as well as the text.
        encodedText = PrimitiveSerializer.EscapeBytes(encodedText);
        // Picks the editor entry at index from the list under the secondary name; an index outside
        // that list throws.
        object editor = PropertyListReader.GetList(tree, GetRootStyles().GetSecondaryName())[index];
        PropertyListReader.AssignPath(editor, GetRootStyles().GetName06(), encodedText);
        WriteCharacterRuns(characterRuns, editor);
        WriteParagraphRuns(paragraphRuns, editor);
        byte[] serialized = PrimitiveSerializer.SerializeToBytes(tree);
        byte[] result = new byte[serialized.Length - 4];
        System.Buffer.BlockCopy(serialized, 2, result, 0, result.Length);
        return result;
    }
    /// <summary>
    /// Makes the paragraph-run list exactly as long as runs, either by cutting extra items from the
    /// end or by appending items parsed from the second template blob. It then writes each run into
    /// the item at the same position. For example, 5 items and 3 runs drop items 3 and 4, while 1
    /// item and 3 runs append 2 new items.
    /// </summary>
    private void WriteParagraphRuns(Pair2<IRenderSettings2, int>[] runs, object editor) {
        int i;
        System.Collections.Generic.List<object> items = PropertyListReader.GetList(editor, GetRootStyles().GetName10());
        if (items.Count > runs.Length) {
            items.RemoveRange(runs.Length, items.Count - runs.Length);
        }
        System.Collections.Generic.Dictionary<string, object> item;
        if (items.Count < runs.Length) {
            for (int j = items.Count; j < runs.Length; j++) {
                // The template blob is parsed again by a new reader for each item that is added.
                PropertyListReader reader = new PropertyListReader(new ByteStreamReader(GetRootStyles().GetBlob02()));
                object created = reader.ReadValue();
                items.Add(created);
            }
        }
        for (i = 0; i < items.Count; i++) {
            item = (System.Collections.Generic.Dictionary<string, object>)items[i];
            // An item whose GetName14 path does not hold a dictionary only gets the value 1
            // written at that path. Its run integer and paragraph properties are not written
            // during this save.
            if (!(PropertyListReader.ResolvePath(item, GetRootStyles().GetName14()) is System.Collections.Generic.Dictionary<string, object>)) {
                PropertyListReader.AssignPath(item, GetRootStyles().GetName14(), 1);
            } else {
                // Otherwise the run's integer goes to the GetName11 path, and each paragraph field
                // goes to its formatted key inside the GetName15 dictionary.
                PropertyListReader.AssignPath(item, GetRootStyles().GetName11(), runs[i].GetSecond());
                System.Collections.Generic.Dictionary<string, object> properties = PropertyListReader.GetDictionary(item, GetRootStyles().GetName15());
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.Justification), runs[i].GetFirst().GetQuality());
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.FirstLineIndent), runs[i].GetFirst().GetScale());
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.StartIndent), runs[i].GetFirst().GetOffset());
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.EndIndent), runs[i].GetFirst().GetTolerance());
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.SpaceBefore), runs[i].GetFirst().GetOpacity());
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.SpaceAfter), runs[i].GetFirst().GetGamma());
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.AutoHyphenate), runs[i].GetFirst().IsEnabledFlag());
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.HyphenatedWordSize), runs[i].GetFirst().GetThreshold());
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.PreHyphen), runs[i].GetFirst().GetColumns());
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.PostHyphen), runs[i].GetFirst().GetRows());
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.ConsecutiveHyphens), runs[i].GetFirst().GetDepth());
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.Zone), runs[i].GetFirst().GetWeight());
                // The two double arrays are turned into List<object> through ToObjectList, the
                // list type that GetList and FindPath work with elsewhere in the tree.
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.WordSpacing), ToObjectList(runs[i].GetFirst().GetValues()));
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.GlyphSpacing), ToObjectList(runs[i].GetFirst().GetSamples()));
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.Hanging), runs[i].GetFirst().IsVisible());
                PropertyListReader.AssignPath(properties, GetRootStyles().FormatKey(ParagraphProperty.EveryLineComposer), runs[i].GetFirst().IsDirty());
            }
        }
    }
    /// <summary>
    /// Boxes each double, in order, into a new List&lt;object&gt;; an empty array gives an empty
    /// list.
    /// </summary>
    private static object ToObjectList(double[] values) {
        System.Collections.Generic.List<object> result = new System.Collections.Generic.List<object>();
        foreach (double value in values) {
            result.Add(value);
        }
        return result;
    }
    /// <summary>
    /// Uses the same trimming and padding as WriteParagraphRuns, but with the GetName07 list and
    /// the first template blob. Unlike the paragraph case, every item receives its run integer at
    /// GetName08 and its character fields in the GetName09 dictionary, with no condition.
    /// </summary>
    private void WriteCharacterRuns(Pair2<EntryFormatter, int>[] runs, object editor) {
        System.Collections.Generic.List<object> items = PropertyListReader.GetList(editor, GetRootStyles().GetName07());
        if (items.Count > runs.Length) {
            items.RemoveRange(runs.Length, items.Count - runs.Length);
        }
        if (items.Count < runs.Length) {
            for (int j = items.Count; j < runs.Length; j++) {
                PropertyListReader reader = new PropertyListReader(new ByteStreamReader(GetRootStyles().GetBlob01()));
                object created = reader.ReadValue();
                items.Add(created);
            }
        }
        for (int i = 0; i < items.Count; i++) {
            object item = items[i];
            PropertyListReader.AssignPath(item, GetRootStyles().GetName08(), runs[i].GetSecond());
            System.Collections.Generic.Dictionary<string, object> properties = PropertyListReader.GetDictionary(item, GetRootStyles().GetName09());
            // Font size is rounded to nine decimal places before it is stored; for example,
            // 12.0000000004 is stored as 12.
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.FontSize), System.Math.Round(runs[i].GetFirst().FontSize, 9));
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.Tracking), runs[i].GetFirst().Margin);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.AutoLeading), runs[i].GetFirst().AntiAlias);
            // Angle, ScaleX and ScaleY are cast to double, and the enum fields to int, so the
            // stored values have the types that ApplyCharacterSettings unboxes when reading.
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.Leading), (double)runs[i].GetFirst().Angle);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.FillColor), CreateColorDescriptor(runs[i].GetFirst().ForegroundColor));
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.StrokeColor), CreateColorDescriptor(runs[i].GetFirst().BackgroundColor));
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.DigitSet), runs[i].GetFirst().Padding);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.HindiNumbers), runs[i].GetFirst().IsBold);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.FauxBold), runs[i].GetFirst().IsItalic);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.FauxItalic), runs[i].GetFirst().IsUnderlined);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.FontBaseline), (int)runs[i].GetFirst().Brush);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.BaselineShift), runs[i].GetFirst().Weight);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.FontCaps), (int)runs[i].GetFirst().Stroke);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.AutoKern), (int)runs[i].GetFirst().Orientation);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.Ligatures), runs[i].GetFirst().IsAutoSize);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.DiscretionaryLigatures), runs[i].GetFirst().IsWrapped);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.ContextualLigatures), runs[i].GetFirst().IsClipped);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.Language), runs[i].GetFirst().Level);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.VerticalScale), (double)runs[i].GetFirst().ScaleX);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.HorizontalScale), (double)runs[i].GetFirst().ScaleY);
            // These two booleans are stored as numbers: IsVisible becomes 2 or 0, and IsLocked
            // becomes 1 or 0. ApplyCharacterSettings reverses this with its == 2 and == 1 tests.
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.UnderlinePosition), runs[i].GetFirst().IsVisible ? 2 : 0);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.StrikethroughPosition), runs[i].GetFirst().IsLocked ? 1 : 0);
            PropertyListReader.AssignPath(properties, GetRootStyles().FormatValue(CharacterProperty.Fractions), runs[i].GetFirst().IsReversed);
        }
    }
    /// <summary>
    /// Fills the template's four-value list as alpha, red, green, blue, each scaled to 0..1 at full
    /// precision; for example R = 128 gives 0.50196….
    /// </summary>
    private object CreateColorDescriptor(SelneNo.Color color) {
        // The colour template is parsed afresh on each call, and then the list at GetName19 inside
        // the GetName18 dictionary is overwritten. That list must hold at least four values.
        PropertyListReader reader = new PropertyListReader(new ByteStreamReader(GetRootStyles().GetBlob03()));
        System.Collections.Generic.Dictionary<string, object> descriptor = (System.Collections.Generic.Dictionary<string, object>)reader.ReadValue();
        System.Collections.Generic.List<object> values = (System.Collections.Generic.List<object>)((System.Collections.Generic.Dictionary<string, object>)descriptor[GetRootStyles().GetName18()])[GetRootStyles().GetName19()];
        values[0] = color.A / 255d;
        values[1] = color.R / 255d;
        values[2] = color.G / 255d;
        values[3] = color.B / 255d;
        return descriptor;
    }
    /// <summary>
    /// Walks a dictionary depth first, looking for a value whose ToString text equals the target's.
    /// Each dictionary or list value is searched recursively under a prefix of its key plus a
    /// separator. On a match, the full path from the root is added to paths and the walk of this
    /// dictionary stops. The return value joins the fragments of matching descendants and any leaf
    /// key; BuildPath ignores it and uses paths instead.
    /// </summary>
    private static string FindPath(System.Collections.Generic.Dictionary<string, object> node, object target, System.Collections.Generic.List<string> paths, string prefix) {
        object value;
        string path = string.Empty;
        string dictionaryKey, dictionaryPath, listKey, listPath, leafKey;
        foreach (System.Collections.Generic.KeyValuePair<string, object> entry in node) {
            value = entry.Value;
            if (value is System.Collections.Generic.Dictionary<string, object>) {
                dictionaryKey = entry.Key + StringTable.GetString(1522932884);
                dictionaryPath = FindPath((System.Collections.Generic.Dictionary<string, object>)value, target, paths, prefix + dictionaryKey);
                if (!string.IsNullOrEmpty(dictionaryPath)) {
                    path = path + dictionaryKey + dictionaryPath;
                }
            }
            if (value is System.Collections.Generic.List<object>) {
                listKey = entry.Key + StringTable.GetString(1522932884);
                listPath = FindPath((System.Collections.Generic.List<object>)value, target, paths, prefix + listKey);
                if (!string.IsNullOrEmpty(listPath)) {
                    path = path + listKey + listPath;
                }
            }
            if (value is ImageSource2) {
                ((ImageSource2)value).GetText();
            }
            // Container values are compared by ToString as well, after their contents have been
            // searched.
            if (entry.Value.ToString() == target.ToString()) {
                leafKey = entry.Key + StringTable.GetString(1522729468);
                paths.Add(prefix + leafKey);
                return path + leafKey;
            }
        }
        return path;
    }
    /// <summary>
    /// Runs the same walk over a list, naming elements by a fixed prefix plus their position.
    /// Positions come from IndexOf, which returns the first equal element, so a repeated value is
    /// named by the position of its first occurrence.
    /// </summary>
    private static string FindPath(System.Collections.Generic.List<object> items, object target, System.Collections.Generic.List<string> paths, string prefix) {
        object value;
        string path = string.Empty;
        int index;
        string dictionaryKey, dictionaryPath, listKey, listPath, leafKey;
        foreach (object item in items) {
            value = item;
            if (value is System.Collections.Generic.Dictionary<string, object>) {
                string dictionaryPrefix = StringTable.GetString(1522729447);
                index = items.IndexOf(value);
                dictionaryKey = dictionaryPrefix + index.ToString() + StringTable.GetString(1522932884);
                dictionaryPath = FindPath((System.Collections.Generic.Dictionary<string, object>)value, target, paths, prefix + dictionaryKey);
                if (!string.IsNullOrEmpty(dictionaryPath)) {
                    path = path + dictionaryKey + dictionaryPath;
                }
            }
            if (value is System.Collections.Generic.List<object>) {
                string listPrefix = StringTable.GetString(1522729447);
                index = items.IndexOf(value);
                listKey = listPrefix + index.ToString() + StringTable.GetString(1522932884);
                listPath = FindPath((System.Collections.Generic.List<object>)value, target, paths, prefix + listKey);
                if (!string.IsNullOrEmpty(listPath)) {
                    path = path + listKey + listPath;
                }
            }
            if (value is ImageSource2) {
                ((ImageSource2)value).GetText();
            }
            if (item.ToString() == target.ToString()) {
                string leafPrefix = StringTable.GetString(1522729451);
                index = items.IndexOf(value);
                leafKey = leafPrefix + index.ToString() + StringTable.GetString(1522729468);
                paths.Add(prefix + leafKey);
                return path + leafKey;
            }
        }
        return path;
    }
    /// <summary>
    /// Concatenates every full path that FindPath recorded, in visit order and with nothing between
    /// them. Returns an empty string when nothing matches.
    /// </summary>
    private static string BuildPath(System.Collections.Generic.Dictionary<string, object> tree, string target) {
        System.Collections.Generic.List<string> paths = new System.Collections.Generic.List<string>();
        FindPath(tree, target, paths, string.Empty);
        string result = string.Empty;
        foreach (string path in paths) {
            result += path;
        }
        return result;
    }
    /// <summary>
    /// Returns the value when it is a T, and default(T) otherwise, including for null.
    /// </summary>
    private static T CastOrDefault<T>(object value) {
        if (value is T) {
            return (T)value;
        }
        return default(T);
    }
    /// <summary>
    /// Returns one array per editor, holding one style per paragraph run, and every style starts as
    /// a copy of defaults. Only runs whose GetName17 path holds a dictionary are overridden. The
    /// values come from the GetName12 entry of the GetName16 sheet or, when that key is missing,
    /// from its GetName13 entry. A missing or non-dictionary entry leaves the defaults unchanged.
    /// </summary>
    private PsdExportOptions[][] ReadParagraphStyles(System.Collections.Generic.Dictionary<string, object> tree, IRenderSettings2 defaults) {
        int i, j;
        System.Collections.Generic.Dictionary<string, object> sheet, properties;
        PsdExportOptions style;
        System.Collections.Generic.List<object> editors = PropertyListReader.GetList(tree, GetRootStyles().GetSecondaryName());
        System.Collections.Generic.List<PsdExportOptions[]> result = new System.Collections.Generic.List<PsdExportOptions[]>();
        for (i = 0; i < editors.Count; i++) {
            object editor = editors[i];
            System.Collections.Generic.List<PsdExportOptions> styles = new System.Collections.Generic.List<PsdExportOptions>();
            System.Collections.Generic.List<object> runs = PropertyListReader.GetList(editor, GetRootStyles().GetName10());
            for (j = 0; j < runs.Count; j++) {
                style = new PsdExportOptions();
                style.CopyFrom(defaults);
                System.Collections.Generic.Dictionary<string, object> run = (System.Collections.Generic.Dictionary<string, object>)runs[j];
                if (PropertyListReader.ResolvePath(run, GetRootStyles().GetName17()) is System.Collections.Generic.Dictionary<string, object>) {
                    sheet = PropertyListReader.GetDictionary(run, GetRootStyles().GetName16());
                    properties = null;
                    if (sheet.ContainsKey(GetRootStyles().GetName12())) {
                        properties = PropertyListReader.ResolvePath(sheet, GetRootStyles().GetName12()) as System.Collections.Generic.Dictionary<string, object>;
                    } else if (sheet.ContainsKey(GetRootStyles().GetName13())) {
                        properties = PropertyListReader.ResolvePath(sheet, GetRootStyles().GetName13()) as System.Collections.Generic.Dictionary<string, object>;
                    }
                    if (properties != null) {
                        ApplyParagraphSettings(style, properties);
                    }
                }
                styles.Add(style);
            }
            result.Add(styles.ToArray());
        }
        return result.ToArray();
    }
    private EntryFormatter ReadDefaultCharacterStyle(System.Collections.Generic.Dictionary<string, object> tree) {
        System.Collections.Generic.Dictionary<string, object> properties = PropertyListReader.GetDictionary(tree, GetRootStyles().GetName20());
        return CreateCharacterStyle(properties);
    }
    private PsdExportOptions ReadDefaultParagraphStyle(System.Collections.Generic.Dictionary<string, object> tree) {
        System.Collections.Generic.Dictionary<string, object> properties = PropertyListReader.GetDictionary(tree, GetRootStyles().GetName21());
        return CreateParagraphStyle(properties);
    }
    /// <summary>
    /// A null dictionary yields a style that holds only constructor defaults.
    /// </summary>
    private PsdExportOptions CreateParagraphStyle(System.Collections.Generic.Dictionary<string, object> properties) {
        PsdExportOptions style = new PsdExportOptions();
        if (properties == null) {
            return style;
        }
        ApplyParagraphSettings(style, properties);
        return style;
    }
    /// <summary>
    /// Returns one array per editor, with one style per character run. Each style is a copy of
    /// defaults overridden by the keys present in that run's GetName09 dictionary.
    /// </summary>
    private ExportOptions2[][] ReadCharacterStyles(System.Collections.Generic.Dictionary<string, object> tree, EntryFormatter defaults) {
        int i, j;
        ExportOptions2 style;
        System.Collections.Generic.List<object> editors = PropertyListReader.GetList(tree, GetRootStyles().GetSecondaryName());
        System.Collections.Generic.List<ExportOptions2[]> result = new System.Collections.Generic.List<ExportOptions2[]>();
        for (i = 0; i < editors.Count; i++) {
            System.Collections.Generic.List<ExportOptions2> styles = new System.Collections.Generic.List<ExportOptions2>();
            System.Collections.Generic.List<object> runs = PropertyListReader.GetList(editors[i], GetRootStyles().GetName07());
            for (j = 0; j < runs.Count; j++) {
                System.Collections.Generic.Dictionary<string, object> properties = PropertyListReader.GetDictionary(runs[j], GetRootStyles().GetName09());
                style = new ExportOptions2();
                style.CopySettingsFrom(defaults);
                ApplyCharacterSettings(style, properties);
                styles.Add(style);
            }
            result.Add(styles.ToArray());
        }
        return result.ToArray();
    }
    private ExportOptions2 CreateCharacterStyle(System.Collections.Generic.Dictionary<string, object> properties) {
        ExportOptions2 style = new ExportOptions2();
        ApplyCharacterSettings(style, properties);
        return style;
    }
    private void ApplyCharacterSettings(IPathLevels settings, System.Collections.Generic.Dictionary<string, object> properties) {
        string key = GetRootStyles().FormatValue(CharacterProperty.FontSize);
        if (properties.ContainsKey(key)) {
            settings.FontSize = (double)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.Tracking);
        if (properties.ContainsKey(key)) {
            settings.Margin = (int)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.AutoLeading);
        if (properties.ContainsKey(key)) {
            settings.AntiAlias = (bool)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.Leading);
        if (properties.ContainsKey(key)) {
            settings.Angle = (double)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.FillColor);
        if (properties.ContainsKey(key)) {
            settings.ForegroundColor = PropertyListReader.ReadColor(properties[key], GetRootStyles().GetName18());
        }
        key = GetRootStyles().FormatValue(CharacterProperty.StrokeColor);
        if (properties.ContainsKey(key)) {
            settings.BackgroundColor = PropertyListReader.ReadColor(properties[key], GetRootStyles().GetName18());
        }
        key = GetRootStyles().FormatValue(CharacterProperty.DigitSet);
        if (properties.ContainsKey(key)) {
            settings.Padding = (int)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.HindiNumbers);
        if (properties.ContainsKey(key)) {
            settings.IsBold = (bool)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.FauxBold);
        if (properties.ContainsKey(key)) {
            settings.IsItalic = (bool)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.FauxItalic);
        if (properties.ContainsKey(key)) {
            settings.IsUnderlined = (bool)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.FontBaseline);
        if (properties.ContainsKey(key)) {
            settings.Brush = (AlignmentKind)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.BaselineShift);
        if (properties.ContainsKey(key)) {
            settings.Weight = PrimitiveSerializer.ToDouble(properties[key]);
        }
        key = GetRootStyles().FormatValue(CharacterProperty.FontCaps);
        if (properties.ContainsKey(key)) {
            settings.Stroke = (CaseMode)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.AutoKern);
        if (properties.ContainsKey(key)) {
            settings.Orientation = (LineStyleKind)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.Font);
        if (properties.ContainsKey(key)) {
            settings.SetLevel((int)properties[key]);
        }
        key = GetRootStyles().FormatValue(CharacterProperty.Ligatures);
        if (properties.ContainsKey(key)) {
            settings.IsAutoSize = (bool)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.ContextualLigatures);
        if (properties.ContainsKey(key)) {
            settings.IsClipped = (bool)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.Language);
        if (properties.ContainsKey(key)) {
            settings.SetDepth((int)properties[key]);
        }
        key = GetRootStyles().FormatValue(CharacterProperty.VerticalScale);
        if (properties.ContainsKey(key)) {
            settings.ScaleX = (double)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.HorizontalScale);
        if (properties.ContainsKey(key)) {
            settings.ScaleY = (double)properties[key];
        }
        // Reverses the numeric encoding used on write: only 2 sets IsVisible, and only 1 sets
        // IsLocked.
        key = GetRootStyles().FormatValue(CharacterProperty.UnderlinePosition);
        if (properties.ContainsKey(key)) {
            settings.IsVisible = (int)properties[key] == 2;
        }
        key = GetRootStyles().FormatValue(CharacterProperty.StrikethroughPosition);
        if (properties.ContainsKey(key)) {
            settings.IsLocked = (int)properties[key] == 1;
        }
        key = GetRootStyles().FormatValue(CharacterProperty.DiscretionaryLigatures);
        if (properties.ContainsKey(key)) {
            settings.IsWrapped = (bool)properties[key];
        }
        key = GetRootStyles().FormatValue(CharacterProperty.Fractions);
        if (properties.ContainsKey(key)) {
            settings.IsReversed = (bool)properties[key];
        }
    }
}
