/// <summary>
/// A text style stored as a property dictionary. It holds the font name, an index, a matrix as a
/// value list, a nested font-info dictionary, entry tables and a character table. Font info is
/// derived from the font name: the part before the first dash becomes the family, and the words
/// after it are matched against static style and weight tables. GetFont combines the family, a
/// FontStyle parsed from the style name and the matrix's X scale into a TextFont, which is cached
/// after the first call. ApplyTransform keeps the combined matrix in a field that overrides the
/// stored value list, and Clone carries that field and the last transform across.
/// </summary>
internal class ContextReference : PropertyDictionary {
    private static readonly System.Collections.Generic.Dictionary<string, System.Drawing.FontStyle> styleWords;

    private static readonly System.Collections.Generic.List<string> weightNames;

    private TextFont cachedFont;

    private Transform2D matrix;

    private Transform2D transform;

    static ContextReference()
    {
        // Case-insensitive, so style words match whatever their capitalisation. Several words map
        // to the same FontStyle.
        styleWords = new System.Collections.Generic.Dictionary<string, System.Drawing.FontStyle>(System.StringComparer.InvariantCultureIgnoreCase);
        weightNames = new System.Collections.Generic.List<string>();
        styleWords.Add(StringTable.GetString(1522692183), System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
        styleWords.Add(StringTable.GetString(1522692166), System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
        styleWords.Add(StringTable.GetString(1522692144), System.Drawing.FontStyle.Bold);
        styleWords.Add(StringTable.GetString(1523042055), System.Drawing.FontStyle.Bold);
        styleWords.Add(StringTable.GetString(1523042056), System.Drawing.FontStyle.Regular);
        styleWords.Add(StringTable.GetString(1523042273), System.Drawing.FontStyle.Regular);
        styleWords.Add(StringTable.GetString(1523042266), System.Drawing.FontStyle.Regular);
        styleWords.Add(StringTable.GetString(1523042260), System.Drawing.FontStyle.Regular);
        styleWords.Add(StringTable.GetString(1522692133), System.Drawing.FontStyle.Italic);
        styleWords.Add(StringTable.GetString(1522868986), System.Drawing.FontStyle.Italic);
        styleWords.Add(StringTable.GetString(1522868983), System.Drawing.FontStyle.Italic);
        string[] names = new string[6] { StringTable.GetString(1523042301), StringTable.GetString(1523042055), StringTable.GetString(1522692139), StringTable.GetString(1523042273), StringTable.GetString(1522692121), StringTable.GetString(1522692144) };
        // Sorted before use, so ParseStyleWords appends matching weight names in sorted order.
        System.Array.Sort(names);
        weightNames.AddRange(names);
    }

    public ContextReference(string fontName)
    {
        Initialize(fontName);
    }

    /// <summary>
    /// Copies an existing dictionary and adds font info derived from the font name when it is
    /// missing. With no font-name key, the name is empty.
    /// </summary>
    public ContextReference(PropertyDictionary source)
        : base(source)
    {
        if (!ContainsKey(StringTable.GetString(1522692109)))
        {
            this[StringTable.GetString(1522692109)] = CreateFontInfo(GetFontName());
        }
    }

    protected ContextReference(System.Collections.Generic.Dictionary<object, object> values)
        : base(values)
    {
    }

    public static ContextReference AsTextStyle(PropertyDictionary source)
    {
        if (!(source is ContextReference))
        {
            return new ContextReference(source);
        }
        return source as ContextReference;
    }

    /// <summary>
    /// Unlike AsTextStyle, an existing ContextReference is returned through AsSelf(). The as cast
    /// yields null if that result is not a ContextReference.
    /// </summary>
    public static ContextReference ConvertTextStyle(PropertyDictionary source)
    {
        if (!(source is ContextReference))
        {
            return new ContextReference(source);
        }
        return source.AsSelf() as ContextReference;
    }

    public int GetIndex()
    {
        // Convert.ToInt32 on the stored value. This is -1 after Initialize, and it throws if the
        // value cannot be converted.
        return System.Convert.ToInt32(this[StringTable.GetString(1522877952)]);
    }

    public string GetFontName()
    {
        if (!ContainsKey(StringTable.GetString(1523041205)))
        {
            return string.Empty;
        }
        return this[StringTable.GetString(1523041205)].ToString();
    }

    public float GetScale()
    {
        return AffineMatrixUtils.GetScaleX(GetMatrix());
    }

    public Transform2D GetMatrix()
    {
        // The cached matrix field takes precedence over the stored value list. A clone is
        // returned, so callers can change the result without touching this style.
        return matrix?.Clone() ?? AffineMatrixUtils.FromValueList(GetMatrixValues());
    }

    private void SetMatrix(Transform2D value)
    {
        matrix = value.Clone();
    }

    public Transform2D GetTransform()
    {
        return transform;
    }

    private void SetTransform(Transform2D value)
    {
        transform = value;
    }

    private ObjectArrayList GetMatrixValues()
    {
        return base[StringTable.GetString(1523040873)] as ObjectArrayList;
    }

    public void AddEntry(GlyphRunBounds entry)
    {
        // The nested entry dictionary is created on first use. A null entry therefore still
        // creates it.
        PropertyDictionary entries = GetNested(StringTable.GetString(1522692338));
        if (entries == null)
        {
            this[StringTable.GetString(1522692338)] = entries = new PropertyDictionary();
        }
        if (entry != null)
        {
            // The first entry for a given text is kept and later duplicates do not replace it. The
            // last-entry key is always updated to the newest entry.
            if (!entries.ContainsKey(entry.GetText()))
            {
                entries[entry.GetText()] = entry;
            }
            this[StringTable.GetString(1522692335)] = entry;
        }
    }

    public void AddEntry(string text)
    {
        if (text != null)
        {
            AddEntry(new GlyphRunBounds(text, '\0'));
        }
    }

    public void ApplyScale(float scaleX, float scaleY)
    {
        ApplyTransform(new Transform2D(scaleX, 0f, 0f, scaleY, 0f, 0f));
    }

    public void ApplyTransform(object value)
    {
        // A value list is parsed as a full matrix. Any other value is converted to a float and
        // applied as a uniform scale, so 2 becomes scale(2, 2).
        if (value is ObjectArrayList values)
        {
            Transform2D parsed = AffineMatrixUtils.FromValueList(values);
            ApplyTransform(parsed);
            return;
        }
        try
        {
            float scale = System.Convert.ToSingle(value);
            ApplyScale(scale, scale);
        }
        catch
        {
            // Any conversion failure is reported as ArgumentException, and the original exception
            // is not kept.
            throw new System.ArgumentException(StringTable.GetString(1522692312));
        }
    }

    public void ApplyTransform(Transform2D value)
    {
        // The new transform is multiplied into a copy of the current matrix and stored in the
        // field. The stored value list is not rewritten, and GetMatrix prefers the field from then
        // on.
        Transform2D current = GetMatrix();
        current.Multiply(value);
        SetMatrix(current);
        SetTransform(value.Clone());
    }

    public override bool TryGetValue(object key, out object value)
    {
        bool found = base.TryGetValue(key, out value);
        // A missing character table is reported as found, with a fresh 256-entry list that is not
        // stored in the dictionary.
        if (!found && key.Equals(StringTable.GetString(1523041195)))
        {
            value = new ObjectArrayList(256);
            return true;
        }
        return found;
    }

    private System.Drawing.FontStyle GetFontStyle()
    {
        PropertyDictionary fontInfo = (PropertyDictionary)this[StringTable.GetString(1522692109)];
        if (fontInfo == null)
        {
            return System.Drawing.FontStyle.Regular;
        }
        string styleName = fontInfo.cuiq(StringTable.GetString(1523041239));
        if (styleName == null)
        {
            return System.Drawing.FontStyle.Regular;
        }
        string family = fontInfo.cuiq(StringTable.GetString(1523040894));
        // Strips the family prefix before parsing. With family "X" and style name "X W", only " W"
        // is searched for style words.
        string text = ((family != null && styleName.StartsWith(family)) ? styleName.Substring(family.Length) : styleName);
        return ParseFontStyle(text);
    }

    public override DataNode Clone()
    {
        // Built from a copy of the underlying dictionary. The matrix and transform are cloned,
        // three keys are dropped, and the cached font is not copied, so the clone creates its own
        // font.
        ContextReference copy = new ContextReference(new System.Collections.Generic.Dictionary<object, object>(cuin));
        copy.matrix = matrix?.Clone();
        copy.SetTransform(GetTransform()?.Clone());
        copy.Remove(StringTable.GetString(1523041210));
        copy.Remove(StringTable.GetString(1523040843));
        copy.Remove(StringTable.GetString(1522692266));
        return copy;
    }

    public TextFont GetFont()
    {
        return GetFont(GetScale());
    }

    public TextFont GetFont(float size)
    {
        // After the first call the same TextFont is reused and only its size changes. Later edits
        // to the family or style do not affect it, and the size also changes for other holders of
        // that font.
        TextFont font = cachedFont;
        if (font != null)
        {
            font.SetSize(size);
            return font;
        }
        string family = null;
        if (this[StringTable.GetString(1522692109)] is PropertyDictionary fontInfo)
        {
            family = fontInfo.cuiq(StringTable.GetString(1523040894));
        }
        // Falls back to the top-level font name when the font info has no family.
        if (family == null)
        {
            family = cuiq(StringTable.GetString(1523041205));
        }
        TextFont created = FontFactory2.GetInstance().CreateFont(family, size, GetFontStyle());
        created.SetSize(size);
        return cachedFont = created;
    }

    private static System.Drawing.FontStyle ParseFontStyle(string text)
    {
        // Words are lowercased, and unknown or empty words are ignored. The matching FontStyle
        // flags are OR-ed together, so text with no known words yields Regular.
        string[] words = text.Split(' ');
        System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
        foreach (string word in words)
        {
            string key = word.Trim().ToLowerInvariant();
            if (key.Length != 0 && styleWords.ContainsKey(key))
            {
                fontStyle |= styleWords[key];
            }
        }
        return fontStyle;
    }

    private void Initialize(string fontName)
    {
        this[StringTable.GetString(1522877952)] = -1;
        this[StringTable.GetString(1523041205)] = fontName;
        this[StringTable.GetString(1523040873)] = AffineMatrixUtils.ToValueList(new Transform2D());
        this[StringTable.GetString(1522692109)] = CreateFontInfo(fontName);
        this[StringTable.GetString(1523040828)] = new PropertyDictionary();
        this[StringTable.GetString(1523041195)] = CreateCharacterTable(fontName);
    }

    private static PropertyDictionary CreateFontInfo(string fontName)
    {
        PropertyDictionary fontInfo = new PropertyDictionary();
        // A dash at index 0, or no dash, is treated as no dash: the whole name becomes the family
        // with the default weight. A null name throws at IndexOf.
        int dashIndex = fontName.IndexOf('-');
        if (dashIndex <= 0)
        {
            fontInfo[StringTable.GetString(1523040894)] = fontName;
            fontInfo[StringTable.GetString(1523041248)] = StringTable.GetString(1523042260);
            fontInfo[StringTable.GetString(1523041239)] = NormalizeFamilyName(fontName) + StringTable.GetString(1522692252);
            return fontInfo;
        }
        // Only the first dash splits the name. "A-B C" gives family "A" and the style words "B"
        // and "C".
        string family = NormalizeFamilyName(fontName.Substring(0, dashIndex).Trim());
        System.Collections.Generic.List<string> styles = new System.Collections.Generic.List<string>(10);
        string fontWeightName = StringTable.GetString(1523042260);
        ParseStyleWords(fontName.Substring(dashIndex + 1), styles, ref fontWeightName);
        fontInfo[StringTable.GetString(1523040894)] = family;
        fontInfo[StringTable.GetString(1523041248)] = fontWeightName;
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(family.Length + 100);
        stringBuilder.Append(family);
        foreach (string style in styles)
        {
            stringBuilder.Append(' ').Append(style);
        }
        fontInfo[StringTable.GetString(1523041239)] = stringBuilder.ToString();
        return fontInfo;
    }

    private static string NormalizeFamilyName(string family)
    {
        // Compares with the current culture, ignoring case. Two specific family names are
        // replaced, and any other name is returned as is.
        if (family.Equals(StringTable.GetString(1522692237), System.StringComparison.CurrentCultureIgnoreCase))
        {
            return StringTable.GetString(1522890082);
        }
        if (family.Equals(StringTable.GetString(1522692989), System.StringComparison.CurrentCultureIgnoreCase))
        {
            return StringTable.GetString(1522890052);
        }
        return family;
    }

    private static void ParseStyleWords(string text, System.Collections.Generic.List<string> styles, ref string weightName)
    {
        string[] words = text.Split(' ');
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(100);
        foreach (string word in words)
        {
            string trimmed = word.Trim();
            if (trimmed.Length != 0)
            {
                // One word can both be added as a style and match several weight names. Every
                // weight name it starts with is appended.
                if (styleWords.ContainsKey(trimmed))
                {
                    styles.Add(trimmed);
                }
                foreach (string weight in weightNames)
                {
                    if (trimmed.StartsWith(weight))
                    {
                        stringBuilder.Append(' ').Append(weight);
                    }
                }
            }
        }
        // Drops the leading space of the first appended weight. If no weight matched, the caller's
        // default weight is kept.
        if (stringBuilder.Length > 0)
        {
            stringBuilder.Remove(0, 1);
            weightName = stringBuilder.ToString();
        }
    }

    private static ObjectArrayList CreateCharacterTable(string fontName)
    {
        ObjectArrayList table = new ObjectArrayList(256);
        // Each slot i below the list's count gets the one-character string for code i, so slot 65
        // holds "A".
        for (int i = 0; i < table.Count(); i++)
        {
            table[i] = new string((char)i, 1);
        }
        return table;
    }
}
