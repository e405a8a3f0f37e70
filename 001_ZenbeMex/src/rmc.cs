/// <summary>
/// Keeps chart settings in a layered store keyed by PropertyKey, whose parent is one of two static
/// default stores chosen by whether the document is legacy, and deep-copies the mutable values when
/// a store is duplicated. DefaultStyleApplier maps the current element to a document style. It
/// tries an explicit style value, then the most specific selector, then a style-name attribute on
/// certain elements, then element-name rules, creating user styles where needed and reusing an
/// equal existing one. OverridableNodeBase decides per element whether arguments and spec come from
/// an override entry. CollectionBuilder gathers items into a List before a factory turns it into
/// the target collection.
/// </summary>
internal sealed class PropertyStore
{
    /// <summary>
    /// These are the parents for new stores: legacy documents get legacyDefaults and others get
    /// defaults. While legacyDefaults itself is being built, both fields are still null, so that
    /// store gets a null parent.
    /// </summary>
    private static readonly PropertyStore legacyDefaults;
    private static readonly PropertyStore defaults;

    /// <summary>
    /// The parameterless form passes a null document; the default stores are built this way.
    /// </summary>
    internal PropertyStore() : this(null)
    {
    }

    /// <summary>
    /// The field initializer runs before the constructor body, so values already exists when
    /// SetProvider is called.
    /// </summary>
    private IAttributeStore2 values = new LayeredValueStore();

    internal PropertyStore(ZenbeMex.DocumentBase document)
    {
        PropertyStore parent = OfficeChartHelper.IsLegacyDocument(document) ? legacyDefaults : defaults;
        values.SetProvider(new StoreHandle(parent));
        // Each store gets its own new series list, three gridline frames and fill map, so stores
        // never start out sharing these mutable objects.
        values.SetValue((int)PropertyKey.Series, new System.Collections.Generic.List<ZenbeMex.Drawing.Charts.ChartSeries>());
        values.SetValue((int)PropertyKey.MajorGridLines, new ChartFrame());
        values.SetValue((int)PropertyKey.MinorGridLines, new ChartFrame());
        values.SetValue((int)PropertyKey.WallGridLines, new ChartFrame());
        values.SetValue((int)PropertyKey.Fill, new IndexedPropertyMap());
    }

    /// <summary>
    /// Order matters here. legacyDefaults is assigned before CreateDefaults runs, and
    /// CreateDefaults builds a separate store by calling CreateLegacyDefaults again rather than
    /// copying the first one.
    /// </summary>
    static PropertyStore()
    {
        legacyDefaults = CreateLegacyDefaults();
        defaults = CreateDefaults();
    }

    internal PropertyStore DeepCopy()
    {
        // MemberwiseClone copies the values reference, so it is replaced right away with
        // CloneScope. The steps below then put fresh copies of each listed reference-typed value
        // into the copy, so edits to the copy do not reach this store.
        PropertyStore copy = (PropertyStore)MemberwiseClone();
        copy.values = values.CloneScope();
        System.Collections.Generic.IList<ZenbeMex.Drawing.Charts.ChartSeries> series = (System.Collections.Generic.IList<ZenbeMex.Drawing.Charts.ChartSeries>)this.FindValue(PropertyKey.Series);
        if (series != null)
        {
            System.Collections.Generic.IList<ZenbeMex.Drawing.Charts.ChartSeries> copiedSeries = new System.Collections.Generic.List<ZenbeMex.Drawing.Charts.ChartSeries>();
            foreach (ZenbeMex.Drawing.Charts.ChartSeries original in series)
            {
                // Series are cloned in list order, so copiedSeries[i] is always the clone of
                // series[i].
                ZenbeMex.Drawing.Charts.ChartSeries clone = original.DeepClone();
                copiedSeries.Add(clone);
            }

            copy.SetValue(PropertyKey.Series, copiedSeries);
            // Links are remapped by position. For example, if series[2] links to series[0],
            // IndexOf gives 0 and copiedSeries[2] is linked to copiedSeries[0], not to the
            // original object.
            for (int i = 0; i < series.Count; i++)
            {
                ZenbeMex.Drawing.Charts.ChartSeries current = series[i];
                if (current.GetLinkedSeries() != null)
                {
                    int linkedIndex = series.IndexOf(current.GetLinkedSeries());
                    copiedSeries[i].SetLinkedSeries(copiedSeries[linkedIndex]);
                }
            }
        }

        ZenbeMex.Drawing.Charts.ChartDataLabelCollection dataLabels = (ZenbeMex.Drawing.Charts.ChartDataLabelCollection)this.FindValue(PropertyKey.DataLabelCollection);
        if (dataLabels != null)
        {
            copy.SetValue(PropertyKey.DataLabelCollection, dataLabels.DeepClone());
        }

        ChartFrame majorGridLines = (ChartFrame)this.FindValue(PropertyKey.MajorGridLines);
        if (majorGridLines != null)
        {
            copy.SetValue(PropertyKey.MajorGridLines, majorGridLines.Clone());
        }

        ChartFrame minorGridLines = (ChartFrame)this.FindValue(PropertyKey.MinorGridLines);
        if (minorGridLines != null)
        {
            copy.SetValue(PropertyKey.MinorGridLines, minorGridLines.Clone());
        }

        ChartFrame wallGridLines = (ChartFrame)this.FindValue(PropertyKey.WallGridLines);
        if (wallGridLines != null)
        {
            copy.SetValue(PropertyKey.WallGridLines, wallGridLines.Clone());
        }

        ChartDataTable2 dataTable = (ChartDataTable2)this.FindValue(PropertyKey.DataTable);
        if (dataTable != null)
        {
            copy.SetValue(PropertyKey.DataTable, dataTable.Clone());
        }

        // Array.Clone gives a new array; because the elements are ints, the copy shares nothing
        // with the original.
        int[] radarFormatting = (int[])this.FindValue(PropertyKey.RadarAxisLabelFormatting);
        if (radarFormatting != null)
        {
            copy.SetValue(PropertyKey.RadarAxisLabelFormatting, radarFormatting.Clone());
        }

        IndexedPropertyMap fill = (IndexedPropertyMap)this.FindValue(PropertyKey.Fill);
        if (fill != null)
        {
            copy.SetValue(PropertyKey.Fill, fill.Clone());
        }

        StringKeyedDictionary<DocumentEntry> seriesCollection = (StringKeyedDictionary<DocumentEntry>)this.FindValue(PropertyKey.SeriesCollection);
        if (seriesCollection != null)
        {
            copy.SetValue(PropertyKey.SeriesCollection, BaseEntity.CloneDictionary(seriesCollection));
        }

        return copy;
    }

    internal object GetValue(PropertyKey key)
    {
        return this.values.GetValue((int)key);
    }

    internal void SetValue(PropertyKey key, object value)
    {
        this.values.SetValue((int)key, value);
    }

    /// <summary>
    /// DeepCopy reads through Peek rather than GetValue. A null result skips that key, so the copy
    /// keeps whatever CloneScope produced for it.
    /// </summary>
    internal object FindValue(PropertyKey key)
    {
        return this.values.Peek((int)key);
    }

    internal bool HasValue(PropertyKey key)
    {
        return this.values.ContainsKey((int)key);
    }

    private static PropertyStore CreateLegacyDefaults()
    {
        // Values are boxed to the exact types that the typed getters unbox. For example,
        // GetFormatKind casts the MarkerSymbol entry straight back to SectionState.
        PropertyStore store = new PropertyStore();
        store.SetValue(PropertyKey.AxisVisibility, (object)0);
        store.SetValue(PropertyKey.TickLabelPosition, (object)1);
        store.SetValue(PropertyKey.NumberFormat, (object)2);
        store.SetValue(PropertyKey.DataLabelCollection, (object)null);
        store.SetValue(PropertyKey.IsFirstSliceOuterMost, (object)false);
        store.SetValue(PropertyKey.ForceCallDataLabelCallback, (object)false);
        store.SetValue(PropertyKey.PointSize, (object)150);
        store.SetValue(PropertyKey.MarkerSize, (object)150);
        store.SetValue(PropertyKey.MarkerSymbol, (object)SectionState.Circle);
        store.SetValue(PropertyKey.HasCustomCategories, (object)false);
        store.SetValue(PropertyKey.ColumnOverlap, (object)SerialMode.Overlapping);
        store.SetValue(PropertyKey.BarShape, (object)ScaleKind3.Box);
        store.SetValue(PropertyKey.FirstSliceAngle, (object)0);
        store.SetValue(PropertyKey.FirstBarSliceAngle, (object)0);
        store.SetValue(PropertyKey.Has3DEffects, (object)false);
        store.SetValue(PropertyKey.ShouldDisplayLegend, (object)false);
        store.SetValue(PropertyKey.LineStyle, (object)SizeRepresentation.Normal);
        store.SetValue(PropertyKey.ScatterTickLabelsBetweenAxis, (object)0);
        store.SetValue(PropertyKey.AspectRatio, (object)10);
        store.SetValue(PropertyKey.IsSmoothLines, (object)false);
        store.SetValue(PropertyKey.SwapCategories, (object)false);
        // An empty array is stored, so DeepCopy finds a non-null array and clones it.
        store.SetValue(PropertyKey.RadarAxisLabelFormatting, (object)new int[0]);
        store.SetValue(PropertyKey.AxisBetweenCategories, (object)ScaleMode.Auto);
        store.SetValue(PropertyKey.BarOverlapRate, (object)75);
        store.SetValue(PropertyKey.BarSpacing, (double)double.NaN);
        store.SetValue(PropertyKey.TickLabelRotation, (object)LabelRotation.NoRotation);
        store.SetValue(PropertyKey.SeriesLabelPosition, (object)AnchorKind.TopRight);
        store.SetValue(PropertyKey.TickMarkExtension, (object)StageKind.None);
        store.SetValue(PropertyKey.InterlacedBackEnabled, (object)false);
        store.SetValue(PropertyKey.SeriesCollection, null);
        return store;
    }

    private static PropertyStore CreateDefaults()
    {
        // defaults differs from legacyDefaults only in HasCustomCategories, which is true instead
        // of false.
        PropertyStore store = PropertyStore.CreateLegacyDefaults();
        store.SetValue(PropertyKey.HasCustomCategories, (object)true);
        return store;
    }

    /// <summary>
    /// These accessors unbox directly, so the key must hold a value of that enum type; a null value
    /// throws on unboxing.
    /// </summary>
    internal SectionState GetFormatKind()
    {
        return (SectionState)this.GetValue(PropertyKey.MarkerSymbol);
    }

    internal void SetFormatKind(SectionState value)
    {
        this.SetValue(PropertyKey.MarkerSymbol, value);
    }

    internal ScaleMode GetScaleMode()
    {
        return (ScaleMode)this.GetValue(PropertyKey.AxisBetweenCategories);
    }

    internal void SetScaleMode(ScaleMode value)
    {
        this.SetValue(PropertyKey.AxisBetweenCategories, value);
    }

    internal SerialMode GetAxisKind()
    {
        return (SerialMode)this.GetValue(PropertyKey.ColumnOverlap);
    }

    internal void SetAxisKind(SerialMode value)
    {
        this.SetValue(PropertyKey.ColumnOverlap, value);
    }

    private sealed class StoreHandle : IBuilderChain
    {
        /// <summary>
        /// Wraps the parent store handed to SetProvider and only keeps that reference.
        /// </summary>
        private PropertyStore owner;

        internal StoreHandle(PropertyStore owner)
        {
            this.owner = owner;
        }
    }
}


/// <summary>
/// Chooses the style for the top element of DocumentStyleSource. When nothing fits, it creates user
/// styles, subject to stylesLocked.
/// </summary>
internal sealed class DefaultStyleApplier : StyleResolverBase
{
    /// <summary>
    /// Cache of resolved styles per selector and style type, filled and consulted by
    /// ResolveBySelector.
    /// </summary>
    private readonly StyleMap styleCache;
    /// <summary>
    /// Set when GetNextStyleIndex throws InvalidOperationException. From then on, AddUserStyle
    /// returns null without trying again.
    /// </summary>
    private bool stylesLocked;
    private readonly int defaultParagraphStyleIndex;
    private readonly int defaultCharacterStyleIndex;
    /// <summary>
    /// Set only on the style-name attribute path of ResolveStyle and cleared at the start of every
    /// call, so FallbackStyle reflects only the latest resolution.
    /// </summary>
    private ZenbeMex.Style fallbackStyle;

    internal DefaultStyleApplier(ZenbeMex.Document document, DocumentStyleWriter writer, int defaultParagraphStyle, int defaultCharacterStyle, FontStyleApplier fontApplier, ParagraphFormatApplier2 paragraphApplier)
        : base(document, writer, paragraphApplier, fontApplier)
    {
        this.styleCache = new StyleMap();
        this.defaultParagraphStyleIndex = defaultParagraphStyle;
        this.defaultCharacterStyleIndex = defaultCharacterStyle;
    }

    internal override void ApplyHeadingStyles()
    {
        // Walks the enum numerically from Heading1 to Heading9, visiting every identifier whose
        // value lies between them. Only those with cached properties are fetched and updated.
        for (ZenbeMex.StyleIdentifier identifier = ZenbeMex.StyleIdentifier.Heading1; identifier <= ZenbeMex.StyleIdentifier.Heading9; identifier++)
        {
            PropertyBag2 properties = this.DocumentStyleSource.GetCachedStyle(identifier);
            if (properties != null)
            {
                ZenbeMex.Style style = this.StyleDocument.Styles.FetchStyle(identifier, true);
                this.ApplyProperties(style, properties);
                // When the cached properties lack this entry, the font name becomes the document's
                // default substitution font. Italic is likewise cleared below when another entry
                // is missing.
                if (properties[StringTable.GetString(1247103138)] == null)
                {
                    style.Font.Name = this.StyleDocument.GetFontSettings().SubstitutionSettings.DefaultFontSubstitution.DefaultFontName;
                }

                if (properties[StringTable.GetString(1247207573)] == null)
                {
                    style.Font.Italic = false;
                }
            }
        }

        // After the loop, Heading1 gets kerning 18.0 if it can be fetched with the false flag,
        // whether or not it had cached properties.
        ZenbeMex.Style heading = this.StyleDocument.Styles.FetchStyle(ZenbeMex.StyleIdentifier.Heading1, false);
        if (heading != null)
        {
            heading.Font.Kerning = 18.0;
        }

        // Normal and each character style id from StyleNameRegistry get their cached properties
        // applied, without the heading font adjustments.
        this.ApplyCachedStyle(ZenbeMex.StyleIdentifier.Normal);
        foreach (ZenbeMex.StyleIdentifier identifier in StyleNameRegistry.GetCharacterStyleIds())
        {
            this.ApplyCachedStyle(identifier);
        }
    }

    internal override ZenbeMex.Style ResolveStyle(ZenbeMex.StyleType styleType)
    {
        this.fallbackStyle = null;
        // Resolution order is: an explicit style value in the top attributes, then the most
        // specific selector, then a style-name attribute on three element names, then element-name
        // rules. A style value that resolves to null falls through to the next step.
        PropertyValue styleValue = this.DocumentStyleSource.GetTopAttributes()[StringTable.GetString(1247609204)];
        if (styleValue != null)
        {
            ZenbeMex.Style style = this.ResolveByValue(styleValue, styleType);
            if (style != null)
            {
                return style;
            }
        }

        ClassSelectorFactory best = null;
        foreach (ClassSelectorFactory selector in this.DocumentStyleSource.GetWriterParts())
        {
            // CompareWith must return 1 for a replacement, so on equal specificity the earliest
            // selector wins.
            if (best == null || selector.GetSpecificity().CompareWith(best.GetSpecificity()) == 1)
            {
                best = selector;
            }
        }

        // Once any selector exists, its result is returned even when null; the later steps are not
        // tried.
        if (best != null)
        {
            return this.ResolveBySelector(best, styleType);
        }

        string elementName = this.DocumentStyleSource.GetTopElement().Value();
        string styleName = ((INameTree)this.DocumentStyleSource.GetTopElement()).GetAttribute(StringTable.GetString(1247103215), string.Empty);
        // Only these three element names honour the style-name attribute, and only when it is
        // non-empty. The found or created style is also kept as fallbackStyle.
        if ((elementName == StringTable.GetString(1247024177)) || (elementName == StringTable.GetString(1247103157)) || (elementName == StringTable.GetString(1247037764)))
        {
            if (styleName != string.Empty)
            {
                ZenbeMex.Style style = this.ResolveByName(styleName, styleType);
                this.fallbackStyle = style;
                return style;
            }
        }

        // This attribute becomes link; ResolveByElement uses it only to decide on the Hyperlink
        // style.
        string link = ((INameTree)this.DocumentStyleSource.GetTopElement()).GetAttribute(StringTable.GetString(1247103682));
        return this.ResolveByElement(this.DocumentStyleSource.GetTopElement(), link, styleType);
    }

    internal override ZenbeMex.Style FallbackStyle
    {
        get
        {
            return this.fallbackStyle;
        }
    }

    private void ApplyCachedStyle(ZenbeMex.StyleIdentifier identifier)
    {
        PropertyBag2 properties = this.DocumentStyleSource.GetCachedStyle(identifier);
        if (properties != null)
        {
            ZenbeMex.Style style = this.StyleDocument.Styles.FetchStyle(identifier, true);
            this.ApplyProperties(style, properties);
        }
    }

    private ZenbeMex.Style ResolveByValue(PropertyValue value, ZenbeMex.StyleType styleType)
    {
        ZenbeMex.StyleIdentifier identifier = StyleNameRegistry.FindStyleIdentifier(value.GetValue());
        if (!StyleNameRegistry.IsStyleOfType(identifier, styleType))
        {
            return null;
        }

        return this.StyleDocument.Styles.FetchStyle(identifier, true);
    }

    private ZenbeMex.Style ResolveByElement(IEditableNameTree element, string link, ZenbeMex.StyleType styleType)
    {
        ZenbeMex.StyleIdentifier identifier = ZenbeMex.StyleIdentifier.Nil;
        string name;
        // For paragraphs, the lowercased element name maps to Heading1 through Heading6; any other
        // name leaves identifier as Nil.
        if (styleType == ZenbeMex.StyleType.Paragraph)
        {
            name = element.Value().ToLowerInvariant();
            if (name == StringTable.GetString(1247609144))
            {
                identifier = ZenbeMex.StyleIdentifier.Heading1;
            }
            else if (name == StringTable.GetString(1247609143))
            {
                identifier = ZenbeMex.StyleIdentifier.Heading2;
            }
            else if (name == StringTable.GetString(1247609134))
            {
                identifier = ZenbeMex.StyleIdentifier.Heading3;
            }
            else if (name == StringTable.GetString(1247609125))
            {
                identifier = ZenbeMex.StyleIdentifier.Heading4;
            }
            else if (name == StringTable.GetString(1247609116))
            {
                identifier = ZenbeMex.StyleIdentifier.Heading5;
            }
            else if (name == StringTable.GetString(1247609099))
            {
                identifier = ZenbeMex.StyleIdentifier.Heading6;
            }
        }

        if (styleType == ZenbeMex.StyleType.Character)
        {
            name = element.Value().ToLowerInvariant();
            // This name gives Hyperlink only when link has a value. Otherwise identifier stays Nil
            // and resolution falls to FindCharacterStyle or the default.
            if (name == StringTable.GetString(1247024265))
            {
                if (StringHelper.HasValue(link))
                {
                    identifier = ZenbeMex.StyleIdentifier.Hyperlink;
                }
            }
            else if (name == StringTable.GetString(1247650274))
            {
                identifier = ZenbeMex.StyleIdentifier.Emphasis;
            }
            else if (name == StringTable.GetString(1247613272))
            {
                identifier = ZenbeMex.StyleIdentifier.Strong;
            }
        }

        if (identifier != ZenbeMex.StyleIdentifier.Nil)
        {
            return this.StyleDocument.Styles.FetchStyle(identifier, true);
        }

        if (styleType == ZenbeMex.StyleType.Character && (FindCharacterStyle() is ZenbeMex.Style characterStyle))
        {
            return characterStyle;
        }

        // Worked case: a Table request matches no name and skips the character branch, so
        // GetDefaultStyleIndex returns 12287 and the method returns null.
        int defaultIndex = this.GetDefaultStyleIndex(styleType);
        if (defaultIndex == 12287)
        {
            return null;
        }

        return this.StyleDocument.Styles.FetchStyle(defaultIndex, true);
    }

    private ZenbeMex.Style ResolveBySelector(ClassSelectorFactory selector, ZenbeMex.StyleType styleType)
    {
        // A cache miss creates and stores the style. A style that the cache marks as excluded is
        // returned as null even when it was cached.
        ZenbeMex.Style style = this.styleCache.GetStyle(selector, styleType);
        if (style == null)
        {
            style = this.CreateSelectorStyle(selector, styleType);
            this.styleCache.SetStyle(selector, styleType, style);
        }

        if (this.styleCache.IsExcluded(style))
        {
            style = null;
        }

        return style;
    }

    private ZenbeMex.Style CreateSelectorStyle(ClassSelectorFactory selector, ZenbeMex.StyleType styleType)
    {
        // Heading names short-circuit here. Otherwise a name is chosen, a type clash gets a
        // suffix, and missing properties give the default style. Empty properties reuse the
        // existing style, and anything else creates a user style that may be swapped for an equal
        // existing one.
        ZenbeMex.Style style = this.GetHeadingStyle(selector, styleType);
        if (style != null)
        {
            return style;
        }

        string name = null;
        PropertyBag2 properties = this.DocumentStyleSource.GetCachedStyle(selector);
        // Name priority is: the style entry in the cached properties, then for character styles
        // the linked name, then the selector's own style name.
        if (properties != null && (properties[StringTable.GetString(1247609204)] != null))
        {
            name = properties.GetString(StringTable.GetString(1247609204));
        }

        if (!StringHelper.HasValue(name) && styleType == ZenbeMex.StyleType.Character)
        {
            name = GetLinkedStyleName(selector);
        }

        if (!StringHelper.HasValue(name))
        {
            name = selector.GetStyleName();
        }

        style = this.StyleDocument.Styles[name];
        // If a style of another type already has this name, a suffixed name is formatted with
        // GetTypeSuffix. style is cleared so that the empty-properties shortcut below cannot
        // return the mismatched style.
        if (style != null && style.Type != styleType)
        {
            name = string.Format(StringTable.GetString(1247081418), name, GetTypeSuffix(styleType));
            style = null;
        }

        // A selector with no cached properties yields the default style for its type, or null when
        // GetDefaultStyleIndex reports 12287.
        if (properties == null)
        {
            int defaultIndex = this.GetDefaultStyleIndex(styleType);
            if (defaultIndex == 12287)
            {
                return null;
            }

            return this.StyleDocument.Styles.FetchStyle(defaultIndex, true);
        }

        if (properties.GetCount() == 0 && style != null)
        {
            return style;
        }

        // AddUserStyle returns null when stylesLocked is set or when GetNextStyleIndex throws.
        ZenbeMex.Style created = this.AddUserStyle(name, styleType);
        if (created == null)
        {
            return null;
        }

        // The base index is set before properties are applied, so the applied properties sit on
        // top of the chosen base.
        created.SetBaseStyleIndex(this.GetBaseStyleIndex(created, selector, properties));
        this.ApplyProperties(created, properties);
        // Looks for an equal user style under name, then name formatted with 0, with 1, and so on.
        // Each pass fetches the previous candidate, so the first lookup uses name itself. Trace:
        // if created holds name X, pass one finds created and continues, and pass two fetches the
        // suffix-0 name. If that is absent, the loop ends and created is kept. Built-in or unequal
        // matches are passed over, and an equal non-built-in match ends the loop.
        string candidate = name;
        int suffix = 0;
        ZenbeMex.Style existing;
        do
        {
            existing = this.StyleDocument.Styles.FetchStyle(candidate, false);
            candidate = string.Format(StringTable.GetString(1247108812), name, suffix);
            suffix++;
        }
        while (existing != null && (existing == created || existing.BuiltIn || !existing.Equals(created)));

        // When an equal style is found, the just-created style is removed and the existing one is
        // returned, so identical selectors share one style.
        if (existing != null)
        {
            this.StyleDocument.Styles.RemoveStyle(created);
            return existing;
        }

        return created;
    }

    private static string GetLinkedStyleName(ClassSelectorFactory selector)
    {
        // A name comes back only from a ListStyleSource whose source is a LinkedSource with one
        // particular relationship type and whose matcher is a NameMatchRule. Every other shape
        // returns null.
        if (!(selector is ListStyleSource source))
        {
            return null;
        }

        if (!(source.GetSource() is LinkedSource link) || link.GetRelationshipType() != StringTable.GetString(1247103157))
        {
            return null;
        }

        if (!(source.GetMatcher() is NameMatchRule rule))
        {
            return null;
        }

        return rule.GetName();
    }

    private ZenbeMex.Style ResolveByName(string styleName, ZenbeMex.StyleType styleType)
    {
        string name = styleName;
        // Trace: name N exists as a paragraph style but a character style is wanted, so the
        // suffixed name is looked up. If that is missing or also of the wrong type, a new style is
        // created under the suffixed name.
        ZenbeMex.Style style = this.StyleDocument.Styles[name];
        if (style != null && style.Type != styleType)
        {
            name = string.Format(StringTable.GetString(1247081418), name, GetTypeSuffix(styleType));
            style = this.StyleDocument.Styles[name];
        }

        if (style != null && style.Type != styleType)
        {
            style = null;
        }

        if (style == null)
        {
            return this.AddUserStyle(name, styleType);
        }

        return style;
    }

    private ZenbeMex.Style AddUserStyle(string name, ZenbeMex.StyleType styleType)
    {
        if (this.stylesLocked)
        {
            return null;
        }

        int index;
        try
        {
            // The exception is the only signal that no index is available. The flag then makes
            // later calls return null without retrying.
            index = this.StyleDocument.Styles.GetNextStyleIndex();
        }
        catch (System.InvalidOperationException)
        {
            this.stylesLocked = true;
            return null;
        }

        // MakeUniqueName may alter the requested name, so the new style's name can differ from
        // name.
        string uniqueName = this.StyleDocument.Styles.MakeUniqueName(name);
        ZenbeMex.Style style = ZenbeMex.Style.CreateStyle(styleType, index, ZenbeMex.StyleIdentifier.User, uniqueName);
        this.StyleDocument.Styles.AddStyle(style);
        // Tables take the fixed base index 11 rather than GetDefaultStyleIndex, which would give
        // 12287 for them.
        style.SetBaseStyleIndex(styleType != ZenbeMex.StyleType.Table ? this.GetDefaultStyleIndex(styleType) : 11);
        return style;
    }

    private static string GetTypeSuffix(ZenbeMex.StyleType styleType)
    {
        // Any other style type gets string.Empty.
        switch (styleType)
        {
            case ZenbeMex.StyleType.Paragraph:
                return StringTable.GetString(1246950825);
            case ZenbeMex.StyleType.Character:
                return StringTable.GetString(1247735278);
            case ZenbeMex.StyleType.Table:
                return StringTable.GetString(1247197283);
            default:
                return string.Empty;
        }
    }

    private ZenbeMex.Style GetHeadingStyle(ClassSelectorFactory selector, ZenbeMex.StyleType styleType)
    {
        if (styleType != ZenbeMex.StyleType.Paragraph)
        {
            return null;
        }

        // Uses the selector's local name as it is: the same six names as ResolveByElement, but
        // without lowercasing. Only paragraph requests reach this point.
        string name = selector.GetLocalName();
        ZenbeMex.StyleIdentifier identifier;
        if (name == StringTable.GetString(1247609144))
        {
            identifier = ZenbeMex.StyleIdentifier.Heading1;
        }
        else if (name == StringTable.GetString(1247609143))
        {
            identifier = ZenbeMex.StyleIdentifier.Heading2;
        }
        else if (name == StringTable.GetString(1247609134))
        {
            identifier = ZenbeMex.StyleIdentifier.Heading3;
        }
        else if (name == StringTable.GetString(1247609125))
        {
            identifier = ZenbeMex.StyleIdentifier.Heading4;
        }
        else if (name == StringTable.GetString(1247609116))
        {
            identifier = ZenbeMex.StyleIdentifier.Heading5;
        }
        else if (name == StringTable.GetString(1247609099))
        {
            identifier = ZenbeMex.StyleIdentifier.Heading6;
        }
        else
        {
            identifier = ZenbeMex.StyleIdentifier.Nil;
        }

        if (identifier == ZenbeMex.StyleIdentifier.Nil)
        {
            return null;
        }

        return this.StyleDocument.Styles.FetchStyle(identifier, true);
    }

    private int GetBaseStyleIndex(ZenbeMex.Style style, ClassSelectorFactory selector, PropertyBag2 properties)
    {
        if (style.Type == ZenbeMex.StyleType.Table)
        {
            return 11;
        }

        // Base priority is: an explicit base entry naming an identifier of the same type whose
        // style already exists, then the style resolved for the linked source of a linked list
        // selector, then the default index.
        PropertyValue baseValue = properties[StringTable.GetString(1247735262)];
        if (baseValue != null)
        {
            ZenbeMex.StyleIdentifier identifier = StyleNameRegistry.FindStyleIdentifier(baseValue.GetValue());
            if (StyleNameRegistry.IsStyleOfType(identifier, style.Type))
            {
                ZenbeMex.Style baseStyle = style.Styles.FetchStyle(identifier, false);
                if (baseStyle != null)
                {
                    return baseStyle.GetIndex();
                }
            }
        }

        if (selector is ListStyleSource)
        {
            ListStyleSource source = (ListStyleSource)selector;
            if (source.GetSource() is LinkedSource && source.GetMatcher() is NameMatchRule)
            {
                // This recurses through ResolveBySelector, so the linked source's style is created
                // and cached if needed.
                ZenbeMex.Style linkedStyle = this.ResolveBySelector((ClassSelectorFactory)source.GetSource(), style.Type);
                if (linkedStyle != null)
                {
                    return linkedStyle.GetIndex();
                }
            }
        }

        return this.GetDefaultStyleIndex(style.Type);
    }

    /// <summary>
    /// Paragraph and character types use the indices given to the constructor. Every other type
    /// gets 12287, which callers check for and turn into a null style.
    /// </summary>
    private int GetDefaultStyleIndex(ZenbeMex.StyleType styleType)
    {
        int index;
        switch (styleType)
        {
            case ZenbeMex.StyleType.Paragraph:
                index = this.defaultParagraphStyleIndex;
                break;
            case ZenbeMex.StyleType.Character:
                index = this.defaultCharacterStyleIndex;
                break;
            default:
                index = 12287;
                break;
        }

        return index;
    }

    private void ApplyProperties(ZenbeMex.Style style, PropertyBag2 properties)
    {
        // Table and other style types are left untouched.
        if (style.Type != ZenbeMex.StyleType.Paragraph && style.Type != ZenbeMex.StyleType.Character)
        {
            return;
        }

        if (style.Type == ZenbeMex.StyleType.Paragraph)
        {
            ParagraphApplier.ApplyStoredProperties(style.ParagraphFormat, properties);
        }

        // Font formatting applies to both paragraph and character styles, after any paragraph
        // formatting.
        FontApplier.ApplyStyleFormat(style.Font, style.Type, properties);
        ApplyAliases(style, properties);
    }

    private static void ApplyAliases(ZenbeMex.Style style, PropertyBag2 properties)
    {
        PropertyValue aliases = properties[StringTable.GetString(1247735239)];
        if (aliases == null)
        {
            return;
        }

        // Each ArgumentValue entry with non-empty text is added as an alias unless it contains a
        // comma. For example, Title is added while a,b is skipped. Entries of other types are
        // ignored.
        for (int i = 0; i < aliases.GetValue().GetCount(); i++)
        {
            ArgumentValue alias = aliases.GetValue()[i] as ArgumentValue;
            if (alias != null)
            {
                string text = alias.GetText();
                if (StringHelper.HasValue(text) && text.IndexOf(',') < 0)
                {
                    style.AddAlias(alias.GetText());
                }
            }
        }
    }
}


internal abstract partial class OverridableNodeBase : OverrideBase
{
    /// <summary>
    /// When set, elements whose target type is assignable from this type are excluded from
    /// overriding; null disables the check.
    /// </summary>
    private System.Type overrideType;
    private System.Collections.Generic.Dictionary<ElementNode2, OverrideEntry> overrideEntries;

    protected OverridableNodeBase(ArgumentSpec[] specs) : base(specs)
    {
    }

    /// <summary>
    /// Three gates apply in order: the binder must be AttributeExtension, overrideType must not
    /// exclude the element, and then the subclass's MatchesOverride decides.
    /// </summary>
    protected sealed override bool ShouldOverride(ElementNode2 element)
    {
        if (element.GetBinder() != Binder.AttributeExtension)
        {
            return false;
        }

        if (this.IsExcludedType(element))
        {
            return false;
        }

        return this.MatchesOverride(element);
    }

    private bool IsExcludedType(ElementNode2 element)
    {
        if (this.overrideType == null)
        {
            return false;
        }

        // Example: if overrideType is a derived class, an element targeting its base type is
        // excluded, while one targeting an unrelated type is not.
        return element.GetTargetType().IsAssignableFrom(this.overrideType);
    }

    internal void SetOverrideType(System.Type type)
    {
        this.overrideType = type;
    }

    /// <summary>
    /// Without an override, the element's own argument at index is used; otherwise the override
    /// entry supplies it. GetOverriddenValue follows the same rule for the spec.
    /// </summary>
    protected sealed override ArgumentAttribute GetOverriddenElement(ElementNode2 element, int index)
    {
        if (!this.HasOverride(element))
        {
            return element.GetArguments()[index];
        }

        return this.GetOverrideEntry(element).GetArgument(index);
    }

    protected sealed override ArgumentSpec GetOverriddenValue(ElementNode2 element)
    {
        if (!this.HasOverride(element))
        {
            return element.GetSpec();
        }

        return this.GetOverrideEntry(element).GetSpec();
    }

    /// <summary>
    /// True only when the element can be overridden and at least one of this node's own argument
    /// specs is variable; the element's own specs are not examined.
    /// </summary>
    protected bool HasOverride(ElementNode2 element)
    {
        if (!element.CanOverride())
        {
            return false;
        }

        for (int i = 0; i < this.GetArgumentSpecs().Length; i++)
        {
            if (this.GetArgumentSpecs()[i].IsVariable())
            {
                return true;
            }
        }

        return false;
    }

    protected sealed override bool IsOverridable
    {
        get
        {
            return true;
        }
    }

    protected abstract bool MatchesOverride(ElementNode2 element);

    private sealed partial class OverrideEntry
    {
        private readonly ElementNode2 element;
        private ArgumentSpec spec;
        private ArgumentAttribute[] arguments;

        /// <summary>
        /// The entry keeps the element it was made for; spec and arguments start unset.
        /// </summary>
        internal OverrideEntry(ElementNode2 element)
        {
            this.element = element;
        }
    }
}


/// <summary>
/// Immutable holder for a tag, a name and an index, all fixed in the constructor.
/// </summary>
internal sealed class TaggedValue
{
    private readonly int tag;
    private readonly string name;
    private readonly int index;

    internal TaggedValue(int tag, string name, int index)
    {
        this.tag = tag;
        this.name = name;
        this.index = index;
    }

    internal int GetTag()
    {
        return tag;
    }

    internal string GetName()
    {
        return name;
    }

    internal int GetIndex()
    {
        return index;
    }
}


/// <summary>
/// Reads items into a temporary List&lt;TItem&gt; kept in the frame of the writer state and
/// converts it with factory only at the end, so TCollection never needs to support adding items.
/// </summary>
internal sealed class CollectionBuilder<TCollection, TItem> : EnumerableProcessor<TCollection, TItem> where TCollection : System.Collections.Generic.IEnumerable<TItem>
{
    private readonly System.Func<System.Collections.Generic.IEnumerable<TItem>, TCollection> factory;

    /// <summary>
    /// The cast to List means InitializeCollection must already have run for this frame.
    /// </summary>
    protected override void AddItem(in TItem item, ref WriterState state)
    {
        ((System.Collections.Generic.List<TItem>)state.Frame.Collection).Add(item);
    }

    internal override bool IsFinal
    {
        get
        {
            return false;
        }
    }

    protected override void InitializeCollection(ref ValueReader reader, [CollectionBuilderAttribute] ref WriterState state, SerializationContext context)
    {
        state.Frame.Collection = new System.Collections.Generic.List<TItem>();
    }

    internal sealed override bool IsStateless
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// The finished list is passed to factory, and the result replaces the list in the frame.
    /// </summary>
    protected override void FinalizeCollection(ref WriterState state, SerializationContext context)
    {
        state.Frame.Collection = factory((System.Collections.Generic.List<TItem>)state.Frame.Collection);
    }
}
