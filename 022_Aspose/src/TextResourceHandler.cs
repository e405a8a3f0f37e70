/*
 * Reads and rewrites the text payload of a Txt2Resource, whose bytes ParseTextDescriptor turns
 * into a tree of dictionaries and lists. The first parsed descriptor also fixes textData, the name
 * table whose getters supply every key and path used later. For that reason LoadFromResource or
 * WriteResource must run before any reader that calls GetTextData. WriteResource changes one run's
 * text, styles and paragraphs, serializes the tree back into resource.Data, then updates fonts,
 * orientation and paragraph settings in the registry from resource.avjt and hands it back through
 * resource.anfm. The readers return jagged arrays with one inner array per run and defaults
 * applied before each entry's own values.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.Text;

internal sealed partial class TextResourceHandler
{
    /// <summary>
    /// EnsureTextData sets this only while it is null, so later resources are read with the key
    /// names taken from the first one.
    /// </summary>
    private IFontNameTable textData;
    private static Mapper<ValueBinding<SettingsBinding>, int> countMapper;
    public TextResourceHandler()
    {
    }
    public IFontNameTable GetTextData()
    {
        return textData;
    }
    private void SetTextData(IFontNameTable value)
    {
        textData = value;
    }
    public void LoadFromResource(Txt2Resource resource)
    {
        Dictionary<string, object> descriptor = ParseTextDescriptor(resource);
        EnsureTextData(descriptor);
    }
    private void EnsureTextData(Dictionary<string, object> descriptor)
    {
        if (GetTextData() == null)
        {
            SetTextData(Txt2Resource.anfm(descriptor));
        }
    }
    /// <summary>
    /// Surrounds the payload with the bytes 60 60 and 62 62 ('&lt;&lt;' and '&gt;&gt;') so
    /// PathAccessor reads it as one dictionary. A 10-byte payload becomes 14 bytes with the data at
    /// indices 2 to 11. The cast throws InvalidCastException if the top-level value is some other
    /// type.
    /// </summary>
    public static Dictionary<string, object> ParseTextDescriptor(Txt2Resource resource)
    {
        byte[] data = resource.Data;
        byte[] wrapped = new byte[data.Length + 4];
        wrapped[0] = 60;
        wrapped[1] = 60;
        wrapped[wrapped.Length - 2] = 62;
        wrapped[wrapped.Length - 1] = 62;
        Array.Copy(data, 0, wrapped, 2, data.Length);
        ByteStreamReader source = new ByteStreamReader(wrapped);
        PathAccessor accessor = new PathAccessor(source);
        return (Dictionary<string, object>)accessor.ReadValue();
    }
    /// <summary>
    /// The order matters. The descriptor is parsed and textData ensured before SerializeTextData
    /// resolves its paths. resource.Data is replaced before the registry is fetched and later
    /// written back with anfm. index selects the same run in the descriptor and in both registry
    /// lists.
    /// </summary>
    public void WriteResource(Txt2Resource resource, int index, string text, Pair<ITextStyle, int>[] styles, Pair<ITextParagraph, int>[] paragraphs, TextOrientation orientation)
    {
        Dictionary<string, object> descriptor = ParseTextDescriptor(resource);
        EnsureTextData(descriptor);
        byte[] data = SerializeTextData(descriptor, index, text, styles, paragraphs);
        resource.Data = data;
        PluginRegistry registry = resource.avjt();
        UpdateFonts(registry, index, styles);
        UpdateOrientation(orientation, registry.GetFirstTarget().atdm().qsi()[index].GetValue(), registry.GetSecondTarget().arph()[index]);
        UpdateParagraphs(registry.GetSecondTarget().arph()[index].GetPrimaryOptions().araq().hpo(), paragraphs);
        resource.anfm(registry);
    }
    /// <summary>
    /// For each style, finds the font set whose label equals the style's font name, with the first
    /// character of ByteOrderMark.bomString trimmed from both ends of each; the first match wins.
    /// An unknown name gets a new font set appended with id registry.adhh(). Example: labels A and
    /// B with a style font C append C at index 2. Because the new set joins the same list, a later
    /// style with that name reuses it.
    /// </summary>
    private static void UpdateFonts(PluginRegistry registry, int index, Pair<ITextStyle, int>[] styles)
    {
        ConfigurationBindings bindings = registry.GetSecondTarget().arph()[index];
        List<ValueBinding2<EntryRegistration>> fontSets = registry.GetFirstTarget().acdo().qsi();
        for (int i = 0; i < styles.Length; i++)
        {
            ITextStyle style = styles[i].First;
            int fontIndex = -1;
            for (int j = 0; j < fontSets.Count; j++)
            {
                string existingName = fontSets[j].GetValue().GetSecondaryEntry().Label.Trim(ByteOrderMark.bomString[0]);
                string styleName = style.FontName.Trim(ByteOrderMark.bomString[0]);
                if (styleName == existingName)
                {
                    fontIndex = j;
                    break;
                }
            }
            if (fontIndex == -1)
            {
                fontSets.Add(CreateFontSet(style.FontName, registry.adhh()));
                fontIndex = fontSets.Count - 1;
            }
            // Writes the found index, as a nullable int, into the i-th entry of the binding list
            // reached through the run's primary options.
            bindings.GetPrimaryOptions().arar().hpo()[i].GetValue().alnz().apfs().mvl(new int?(fontIndex));
        }
    }
    /// <summary>
    /// The orientation number is always stored on target. A horizontal orientation with no option
    /// list returns without creating anything. Otherwise one-element option and child lists are
    /// created where missing and the first child is edited. Horizontal clears its second item; any
    /// other orientation ensures a BindableProperties carrying the child's adhh id and sets its
    /// count to 90.
    /// </summary>
    private static void UpdateOrientation(TextOrientation orientation, esc target, ConfigurationBindings bindings)
    {
        target.atqb().vut(new int?((int)orientation));
        fwx options = bindings.GetSecondaryOptions();
        if (options.auow() == null && orientation == TextOrientation.Horizontal)
        {
            return;
        }
        if (options.auow() == null)
        {
            options.aixh(new List<LayerBindings>
            {
                new LayerBindings()
            });
        }
        if (options.auow()[0].GetChildren() == null)
        {
            options.auow()[0].SetChildren(new List<LayerBindings>
            {
                new LayerBindings()
            });
        }
        LayerBindings binding = options.auow()[0].GetChildren()[0];
        if (orientation == TextOrientation.Horizontal)
        {
            binding.SetSecondItem((BindableProperties)null);
            return;
        }
        if (binding.GetSecondItem() == null)
        {
            binding.SetSecondItem(new BindableProperties());
            binding.GetSecondItem().adhh(binding.adhh());
        }
        binding.GetSecondItem().SetCount(new int?(90));
    }
    /// <summary>
    /// Paragraph i updates binding i, so bindings needs at least as many entries as paragraphs.
    /// Bindings without Settings, or whose Settings.aufs() is null, are skipped. Each paragraph
    /// must implement ITextParagraphEditor, or the cast throws.
    /// </summary>
    private static void UpdateParagraphs(List<ValueBinding<SettingsBinding>> bindings, Pair<ITextParagraph, int>[] paragraphs)
    {
        SettingsRecord record = null;
        for (int i = 0; i < paragraphs.Length; i++)
        {
            record = ((bindings[i].GetValue().Settings == null) ? null : bindings[i].GetValue().Settings.aufs());
            if (record != null)
            {
                Pair<ITextParagraph, int> paragraph = paragraphs[i];
                record.Minimum = new int?((int)((ITextParagraphEditor)paragraph.First).ParagraphProperties);
            }
        }
    }
    /// <summary>
    /// The same id is set at all three levels, with Count 1; the label set here is what UpdateFonts
    /// compares against style font names.
    /// </summary>
    private static ValueBinding2<EntryRegistration> CreateFontSet(string fontName, int id)
    {
        ValueBinding2<EntryRegistration> fontSet = new ValueBinding2<EntryRegistration>();
        fontSet.adhh(id);
        fontSet.SetValue(new EntryRegistration());
        fontSet.GetValue().adhh(id);
        fontSet.GetValue().SetMainEntry(new NameWrapper(StringTable.DecodeString(2109660109)));
        fontSet.GetValue().SetSecondaryEntry(new PropertyBindingSet());
        fontSet.GetValue().GetSecondaryEntry().adhh(id);
        fontSet.GetValue().GetSecondaryEntry().Count = 1;
        fontSet.GetValue().GetSecondaryEntry().Label = fontName;
        return fontSet;
    }
    /// <summary>
    /// Stores the text, encoded by PsdStringIO.EncodeWithBom, in run index, applies styles and
    /// paragraphs to that run, then serializes the whole tree. The run list is read at the path
    /// pei(), the same path the readers use.
    /// </summary>
    private byte[] SerializeTextData(Dictionary<string, object> descriptor, int index, string text, Pair<ITextStyle, int>[] styles, Pair<ITextParagraph, int>[] paragraphs)
    {
        byte[] encodedText = PsdStringIO.EncodeWithBom(text);
        List<object> runs = PathAccessor.GetList(descriptor, GetTextData().pei());
        object run = runs[index];
        PathAccessor.SetValue(run, GetTextData().GetFullName(), encodedText, false);
        ApplyStyles(styles, run);
        ApplyParagraphs(paragraphs, run);
        byte[] serialized = PostScriptSerializer.SerializeValue(descriptor);
        // Drops the first and last two bytes, matching the two bytes ParseTextDescriptor adds at
        // each end; a 50-byte serialization yields 46 bytes copied from offset 2.
        byte[] result = new byte[serialized.Length - 4];
        Buffer.BlockCopy(serialized, 2, result, 0, result.Length);
        return result;
    }
    /// <summary>
    /// Boxes each double into a List&lt;object&gt;, the list type the descriptor tree and FindPath
    /// work with, and returns it typed as object.
    /// </summary>
    private static object ToObjectList(double[] values)
    {
        List<object> list = new List<object>();
        for (int i = 0; i < values.Length; i++)
        {
            double item = values[i];
            list.Add(item);
        }
        return list;
    }
    private object ToColorDescriptor(Aspose.PSD.Color color)
    {
        // Parses a new descriptor from the bytes textData.pej() returns on every call. The
        // component list under GetCompatibleFullName() then GetSampleText() must already hold at
        // least four entries.
        ByteStreamReader source = new ByteStreamReader(GetTextData().pej());
        PathAccessor accessor = new PathAccessor(source);
        Dictionary<string, object> descriptor = (Dictionary<string, object>)accessor.ReadValue();
        object colorEntry = descriptor[GetTextData().GetCompatibleFullName()];
        object values = ((Dictionary<string, object>)colorEntry)[GetTextData().GetSampleText()];
        List<object> components = (List<object>)values;
        // Alpha and RGB keep their full precision. For example,
        // R=128 gives about 0.502.
        components[0] = (double)color.A / 255.0;
        components[1] = (double)color.R / 255.0;
        components[2] = (double)color.G / 255.0;
        components[3] = (double)color.B / 255.0;
        return descriptor;
    }
    /// <summary>
    /// Depth-first search for entries whose ToString equals target's. Nested dictionaries and lists
    /// are searched with the prefix extended by the key and a separator, and non-empty child
    /// results are appended to the returned path. On a match the full path (prefix plus leaf) goes
    /// into paths and the node returns at once, so its later entries are not searched.
    /// </summary>
    private static string FindPath(Dictionary<string, object> node, object target, List<string> paths, string prefix)
    {
        string path = string.Empty;
        foreach (KeyValuePair<string, object> entry in node)
        {
            object value = entry.Value;
            if (value is Dictionary<string, object>)
            {
                string segment = entry.Key + StringTable.DecodeString(2109499737);
                string childPath = FindPath((Dictionary<string, object>)value, target, paths, prefix + segment);
                if (!string.IsNullOrEmpty(childPath))
                {
                    path = path + segment + childPath;
                }
            }
            if (value is List<object>)
            {
                string segment = entry.Key + StringTable.DecodeString(2109499737);
                string childPath = FindPath((List<object>)value, target, paths, prefix + segment);
                if (!string.IsNullOrEmpty(childPath))
                {
                    path = path + segment + childPath;
                }
            }
            if (value is NameWrapper)
            {
                ((NameWrapper)value).GetName();
            }
            // The test also runs for container values after their recursion, comparing the
            // container's own ToString with the target.
            if (entry.Value.ToString() == target.ToString())
            {
                string leaf = entry.Key + StringTable.DecodeString(2109660128);
                paths.Add(prefix + leaf);
                return path + leaf;
            }
        }
        return path;
    }
    /// <summary>
    /// Same search over a list, with segments built around the item's position. IndexOf returns the
    /// first equal item, so an item equal to an earlier one is labelled with the earlier index.
    /// </summary>
    private static string FindPath(List<object> items, object target, List<string> paths, string prefix)
    {
        string path = string.Empty;
        foreach (object item in items)
        {
            if (item is Dictionary<string, object>)
            {
                string segment = StringTable.DecodeString(2109660137) + items.IndexOf(item) + StringTable.DecodeString(2109499737);
                string childPath = FindPath((Dictionary<string, object>)item, target, paths, prefix + segment);
                if (!string.IsNullOrEmpty(childPath))
                {
                    path = path + segment + childPath;
                }
            }
            if (item is List<object>)
            {
                string segment = StringTable.DecodeString(2109660137) + items.IndexOf(item) + StringTable.DecodeString(2109499737);
                string childPath = FindPath((List<object>)item, target, paths, prefix + segment);
                if (!string.IsNullOrEmpty(childPath))
                {
                    path = path + segment + childPath;
                }
            }
            if (item is NameWrapper)
            {
                ((NameWrapper)item).GetName();
            }
            if (item.ToString() == target.ToString())
            {
                string leaf = StringTable.DecodeString(2109659925) + items.IndexOf(item) + StringTable.DecodeString(2109660128);
                paths.Add(prefix + leaf);
                return path + leaf;
            }
        }
        return path;
    }
    /// <summary>
    /// Joins every collected full path with nothing between them; a target that matches nothing
    /// yields an empty string.
    /// </summary>
    private static string FindPaths(Dictionary<string, object> descriptor, string target)
    {
        List<string> list = new List<string>();
        FindPath(descriptor, target, list, string.Empty);
        string text = string.Empty;
        foreach (string current in list)
        {
            text += current;
        }
        return text;
    }
    /// <summary>
    /// Returns default(T) for null or a value of another type; for example,
    /// CastOrDefault&lt;int&gt;("x") gives 0.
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
    /// Each entry of a run's list at GetLicenseUrl() becomes a ParagraphFormat seeded from
    /// defaults. Its own values are read only when the entry resolves a dictionary at
    /// GetPreferredStyle(). They then come from the dictionary at GetPreferredFamily(), where the
    /// GetReserved() key takes precedence over GetDesigner(). Entries matching neither key keep the
    /// defaults.
    /// </summary>
    private ParagraphFormat[][] ReadParagraphRuns(Dictionary<string, object> descriptor, ITextParagraph defaults)
    {
        List<object> runs = PathAccessor.GetList(descriptor, GetTextData().pei());
        List<ParagraphFormat[]> result = new List<ParagraphFormat[]>();
        for (int i = 0; i < runs.Count; i++)
        {
            List<ParagraphFormat> formats = new List<ParagraphFormat>();
            object run = runs[i];
            List<object> entries = PathAccessor.GetList(run, GetTextData().GetLicenseUrl());
            for (int j = 0; j < entries.Count; j++)
            {
                ParagraphFormat format = new ParagraphFormat();
                format.Apply(defaults);
                // Each entry must be a Dictionary<string, object>; any other value makes the cast
                // throw.
                Dictionary<string, object> entry = (Dictionary<string, object>)entries[j];
                Dictionary<string, object> style = PathAccessor.ResolvePath(entry, GetTextData().GetPreferredStyle()) as Dictionary<string, object>;
                if (style != null)
                {
                    Dictionary<string, object> properties = PathAccessor.GetDictionary(entry, GetTextData().GetPreferredFamily());
                    Dictionary<string, object> values = null;
                    if (properties.ContainsKey(GetTextData().GetReserved()))
                    {
                        values = (PathAccessor.ResolvePath(properties, GetTextData().GetReserved()) as Dictionary<string, object>);
                    }
                    else if (properties.ContainsKey(GetTextData().GetDesigner()))
                    {
                        values = (PathAccessor.ResolvePath(properties, GetTextData().GetDesigner()) as Dictionary<string, object>);
                    }
                    if (values != null)
                    {
                        ApplyParagraphProperties((ITextParagraph)format, values);
                    }
                }
                formats.Add(format);
            }
            result.Add(formats.ToArray());
        }
        return result.ToArray();
    }
    /// <summary>
    /// CreateStyle has no null check, unlike CreateParagraphFormat, so the dictionary at
    /// GetPostScriptCidName() must be present.
    /// </summary>
    private ITextStyle ReadDefaultStyle(Dictionary<string, object> descriptor)
    {
        Dictionary<string, object> properties = PathAccessor.GetDictionary(descriptor, GetTextData().GetPostScriptCidName());
        return CreateStyle(properties);
    }
    private ParagraphFormat ReadDefaultParagraph(Dictionary<string, object> descriptor)
    {
        Dictionary<string, object> properties = PathAccessor.GetDictionary(descriptor, GetTextData().GetWwsFamily());
        ParagraphFormat format = CreateParagraphFormat(properties);
        return format;
    }
    /// <summary>
    /// A null dictionary yields a format with no properties applied.
    /// </summary>
    private ParagraphFormat CreateParagraphFormat(Dictionary<string, object> properties)
    {
        ParagraphFormat format = new ParagraphFormat();
        if (properties == null)
        {
            return format;
        }
        ApplyParagraphProperties((ITextParagraph)format, properties);
        return format;
    }
    /// <summary>
    /// Same walk as ReadParagraphRuns, but for styles: each entry of the list at GetTrademark()
    /// becomes a TextStyle2. It is seeded from defaults and then overridden by the dictionary at
    /// GetManufacturer().
    /// </summary>
    private TextStyle2[][] ReadStyleRuns(Dictionary<string, object> descriptor, ITextStyle defaults)
    {
        List<object> runs = PathAccessor.GetList(descriptor, GetTextData().pei());
        List<TextStyle2[]> result = new List<TextStyle2[]>();
        for (int i = 0; i < runs.Count; i++)
        {
            List<TextStyle2> styles = new List<TextStyle2>();
            object run = runs[i];
            List<object> entries = PathAccessor.GetList(run, GetTextData().GetTrademark());
            for (int j = 0; j < entries.Count; j++)
            {
                object entry = entries[j];
                Dictionary<string, object> properties = PathAccessor.GetDictionary(entry, GetTextData().GetManufacturer());
                TextStyle2 style = new TextStyle2();
                style.Apply(defaults);
                this.ApplyStyleProperties((ITextStyleEditor)style, properties);
                styles.Add(style);
            }
            result.Add(styles.ToArray());
        }
        return result.ToArray();
    }
    private TextStyle2 CreateStyle(Dictionary<string, object> properties)
    {
        TextStyle2 style = new TextStyle2();
        this.ApplyStyleProperties((ITextStyleEditor)style, properties);
        return style;
    }
    private void ApplyStyleProperties(ITextStyleEditor style, Dictionary<string, object> properties)
    {
        string key = GetTextData().GetNameByLanguage(ChannelKind.FontSize);
        if (properties.ContainsKey(key))
        {
            style.FontSize = (double)properties[key];
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.Tracking);
        if (properties.ContainsKey(key))
        {
            style.Tracking = (int)properties[key];
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.AutoLeading);
        if (properties.ContainsKey(key))
        {
            style.AutoLeading = (bool)properties[key];
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.Leading);
        if (properties.ContainsKey(key))
        {
            style.Leading = (double)properties[key];
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.FillColor);
        if (properties.ContainsKey(key))
        {
            // Colors are read under the GetCompatibleFullName() key, the same key
            // ToColorDescriptor writes its components beneath.
            style.FillColor = PathAccessor.GetColor(properties[key], GetTextData().GetCompatibleFullName());
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.StrokeColor);
        if (properties.ContainsKey(key))
        {
            style.StrokeColor = PathAccessor.GetColor(properties[key], GetTextData().GetCompatibleFullName());
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.DigitSet);
        if (properties.ContainsKey(key))
        {
            style.Kerning = (int)properties[key];
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.HindiNumbers);
        if (properties.ContainsKey(key))
        {
            style.HindiNumbers = (bool)properties[key];
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.FauxBold);
        if (properties.ContainsKey(key))
        {
            style.FauxBold = (bool)properties[key];
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.FauxItalic);
        if (properties.ContainsKey(key))
        {
            style.FauxItalic = (bool)properties[key];
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.FontBaseline);
        if (properties.ContainsKey(key))
        {
            style.FontBaseline = (FontBaseline)((int)properties[key]);
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.BaselineShift);
        if (properties.ContainsKey(key))
        {
            style.BaselineShift = PostScriptSerializer.ToDouble(properties[key]);
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.FontCaps);
        if (properties.ContainsKey(key))
        {
            style.FontCaps = (FontCaps)((int)properties[key]);
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.AutoKern);
        if (properties.ContainsKey(key))
        {
            style.AutoKerning = (AutoKerning)((int)properties[key]);
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.Font);
        if (properties.ContainsKey(key))
        {
            style.SetKerning((int)properties[key]);
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.Ligatures);
        if (properties.ContainsKey(key))
        {
            style.StandardLigatures = (bool)properties[key];
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.ContextualLigatures);
        if (properties.ContainsKey(key))
        {
            style.ContextualAlternates = (bool)properties[key];
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.Language);
        if (properties.ContainsKey(key))
        {
            style.SetLeading((int)properties[key]);
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.VerticalScale);
        if (properties.ContainsKey(key))
        {
            style.VerticalScale = (double)properties[key];
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.HorizontalScale);
        if (properties.ContainsKey(key))
        {
            style.HorizontalScale = (double)properties[key];
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.UnderlinePosition);
        if (properties.ContainsKey(key))
        {
            // Underline is true only for the value 2, and strikethrough only for 1; an underline
            // value of 1 reads as false.
            style.Underline = ((int)properties[key] == 2);
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.StrikethroughPosition);
        if (properties.ContainsKey(key))
        {
            style.Strikethrough = ((int)properties[key] == 1);
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.DiscretionaryLigatures);
        if (properties.ContainsKey(key))
        {
            style.DiscretionaryLigatures = (bool)properties[key];
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.Fractions);
        if (properties.ContainsKey(key))
        {
            style.Fractions = (bool)properties[key];
        }
        key = GetTextData().GetNameByLanguage(ChannelKind.NoBreak);
        if (properties.ContainsKey(key))
        {
            style.NoBreak = (bool)properties[key];
        }
    }
    private static int GetCount(ValueBinding<SettingsBinding> binding)
    {
        return binding.GetCount();
    }
}
