using ZenbeMex;

/// <summary>
/// Paragraph formatting kept in a layered store. Values set here win, and anything else resolves
/// through the provider. The provider is the shared default source until a style, another format or
/// other defaults are attached.
/// </summary>
internal sealed class ParagraphFormat4 : BaseEntity
{
    private BorderSet6 borders;
    private bool locked;
    private IAttributeStore2 store = new LayeredValueStore();

    internal ParagraphFormat4()
    {
        store.SetProvider(defaultSource);
    }

    /// <summary>
    /// A single instance is shared by every format. Static initialisation finishes before the first
    /// constructor runs, so the constructor always sees it set.
    /// </summary>
    private static readonly IBuilderChain defaultSource = new AttributeStoreWrapper((IAttributeStore2)DefaultAttributeSource.GetInstance());

    internal ParagraphFormat4 Clone()
    {
        // MemberwiseClone copies references, so the store and borders would be shared with the
        // original. They are replaced first so that the SetAttribute calls below write into the
        // clone's own store.
        ParagraphFormat4 clone = (ParagraphFormat4)MemberwiseClone();
        if (store != null)
            clone.store = store.CloneScope();
        if (borders != null)
            clone.borders = borders.Clone();

        BorderLine border;
        // Reference-typed values are cloned one by one, so editing a list, outline, shading,
        // frame, border or tab value on the clone leaves this format unchanged.
        TypedValue listInfo = (TypedValue)GetAttribute(ParagraphProperty.ListInfo);
        if (listInfo != null)
            clone.SetAttribute(ParagraphProperty.ListInfo, listInfo.Clone());
        OutlineInfo outlineInfo = (OutlineInfo)GetAttribute(ParagraphProperty.OutlineInfo);
        if (outlineInfo != null)
            clone.SetAttribute(ParagraphProperty.OutlineInfo, outlineInfo.Clone());
        MeasureValue shadingInfo = (MeasureValue)GetAttribute(ParagraphProperty.ShadingInfo);
        if (shadingInfo != null)
            clone.SetAttribute(ParagraphProperty.ShadingInfo, shadingInfo.Clone());
        FrameInfo frameInfo = (FrameInfo)GetAttribute(ParagraphProperty.FrameInfo);
        if (frameInfo != null)
            clone.SetAttribute(ParagraphProperty.FrameInfo, frameInfo.Clone());
        border = (BorderLine)GetAttribute(ParagraphProperty.TopBorder);
        if (border != null)
            clone.SetAttribute(ParagraphProperty.TopBorder, border.Clone());
        border = (BorderLine)GetAttribute(ParagraphProperty.BottomBorder);
        if (border != null)
            clone.SetAttribute(ParagraphProperty.BottomBorder, border.Clone());
        border = (BorderLine)GetAttribute(ParagraphProperty.LeftBorder);
        if (border != null)
            clone.SetAttribute(ParagraphProperty.LeftBorder, border.Clone());
        TabStopCollection tabStops = (TabStopCollection)GetAttribute(ParagraphProperty.TabStops);
        if (tabStops != null)
            clone.SetAttribute(ParagraphProperty.TabStops, tabStops.Clone());
        if (HasExtensions())
            clone.SetExtensions(this.CloneExtensions());

        return clone;
    }

    /// <summary>
    /// Clears stored values, the lock flag and the borders. No new provider is set, so inherited
    /// values still resolve afterwards.
    /// </summary>
    internal void Reset()
    {
        store.Clear();
        locked = false;
        SetBorders((BorderSet6)null);
    }

    internal object GetAttribute(ParagraphProperty property)
    {
        return store.Peek((int)property);
    }

    internal bool HasAttribute(ParagraphProperty property)
    {
        return store.ContainsKey((int)property);
    }

    internal void SetStyle(StyleProperties style)
    {
        // The link picks the style's format for the outline level resolved at this moment and
        // keeps that store. Set the outline level before calling SetStyle, because later level
        // changes do not switch formats.
        SetAttributeSource(new AttributeSourceLink(this, style));
    }

    internal void CopyFrom(ParagraphFormat4 source)
    {
        // No values are copied here. The source's store becomes the provider, and this format
        // falls back on it.
        SetAttributeSource(new AttributeStoreWrapper(source.store));
    }

    internal void SetDefaults(DefaultAttributeSource defaults)
    {
        SetAttributeSource(new AttributeStoreWrapper((IAttributeStore2)defaults));
    }

    internal void SetAttributeSource(IBuilderChain source)
    {
        store.SetProvider(source);
    }

    private void SetAttribute(ParagraphProperty property, object value)
    {
        store.SetValue((int)property, value);
    }

    private object ResolveAttribute(ParagraphProperty property)
    {
        return store.GetValue((int)property);
    }

    public override StringKeyedDictionary<DocumentEntry> GetExtensions()
    {
        return (StringKeyedDictionary<DocumentEntry>)ResolveAttribute(ParagraphProperty.Extensions);
    }

    public override void SetExtensions(StringKeyedDictionary<DocumentEntry> value)
    {
        SetAttribute(ParagraphProperty.Extensions, value);
    }

    internal TypedValue GetListInfo()
    {
        return (TypedValue)ResolveAttribute(ParagraphProperty.ListInfo);
    }

    internal void SetListInfo(TypedValue value)
    {
        SetAttribute(ParagraphProperty.ListInfo, value);
    }

    internal OutlineInfo GetOutlineInfo()
    {
        return (OutlineInfo)ResolveAttribute(ParagraphProperty.OutlineInfo);
    }

    internal void SetOutlineInfo(OutlineInfo value)
    {
        SetAttribute(ParagraphProperty.OutlineInfo, value);
    }

    internal MeasureValue GetShadingInfo()
    {
        return (MeasureValue)ResolveAttribute(ParagraphProperty.ShadingInfo);
    }

    internal void SetShadingInfo(MeasureValue value)
    {
        SetAttribute(ParagraphProperty.ShadingInfo, value);
    }

    internal FrameInfo GetFrameInfo()
    {
        return (FrameInfo)ResolveAttribute(ParagraphProperty.FrameInfo);
    }

    internal void SetFrameInfo(FrameInfo value)
    {
        SetAttribute(ParagraphProperty.FrameInfo, value);
    }

    /// <summary>
    /// The getters unbox, so the resolved value must be exactly the cast type, and a null value
    /// throws. Each setter boxes the matching type.
    /// </summary>
    internal int GetOutlineLevel()
    {
        return (int)ResolveAttribute(ParagraphProperty.OutlineLevel);
    }

    internal void SetOutlineLevel(int value)
    {
        SetAttribute(ParagraphProperty.OutlineLevel, value);
    }

    internal ParagraphAlignment GetAlignment()
    {
        return (ParagraphAlignment)ResolveAttribute(ParagraphProperty.Alignment);
    }

    internal void SetAlignment(ParagraphAlignment value)
    {
        SetAttribute(ParagraphProperty.Alignment, value);
    }

    internal int GetLeftIndent()
    {
        return (int)ResolveAttribute(ParagraphProperty.LeftIndent);
    }

    internal void SetLeftIndent(int value)
    {
        SetAttribute(ParagraphProperty.LeftIndent, value);
    }

    internal bool GetKeepTogether()
    {
        return (bool)ResolveAttribute(ParagraphProperty.KeepTogether);
    }

    internal void SetKeepTogether(bool value)
    {
        SetAttribute(ParagraphProperty.KeepTogether, value);
    }

    internal TierKind GetTabSettings()
    {
        return (TierKind)ResolveAttribute(ParagraphProperty.TabSettings);
    }

    internal void SetTabSettings(TierKind value)
    {
        SetAttribute(ParagraphProperty.TabSettings, value);
    }

    internal bool GetWidowControl()
    {
        return (bool)ResolveAttribute(ParagraphProperty.WidowControl);
    }

    internal void SetWidowControl(bool value)
    {
        SetAttribute(ParagraphProperty.WidowControl, value);
    }

    internal int GetRightIndent()
    {
        return (int)ResolveAttribute(ParagraphProperty.RightIndent);
    }

    internal void SetRightIndent(int value)
    {
        SetAttribute(ParagraphProperty.RightIndent, value);
    }

    internal bool GetKeepWithNext()
    {
        return (bool)ResolveAttribute(ParagraphProperty.KeepWithNext);
    }

    internal void SetKeepWithNext(bool value)
    {
        SetAttribute(ParagraphProperty.KeepWithNext, value);
    }

    internal int GetSpaceBefore()
    {
        return (int)ResolveAttribute(ParagraphProperty.SpaceBefore);
    }

    internal void SetSpaceBefore(int value)
    {
        SetAttribute(ParagraphProperty.SpaceBefore, value);
    }

    internal int GetSpaceAfter()
    {
        return (int)ResolveAttribute(ParagraphProperty.SpaceAfter);
    }

    internal void SetSpaceAfter(int value)
    {
        SetAttribute(ParagraphProperty.SpaceAfter, value);
    }

    internal bool GetPageBreakBefore()
    {
        return (bool)ResolveAttribute(ParagraphProperty.PageBreakBefore);
    }

    internal void SetPageBreakBefore(bool value)
    {
        SetAttribute(ParagraphProperty.PageBreakBefore, value);
    }

    /// <summary>
    /// The border set is created on first access, so IsEmpty and GetBorders always leave a non-null
    /// set behind.
    /// </summary>
    internal BorderSet6 GetBorders()
    {
        if (borders == null)
            borders = new BorderSet6();
        return borders;
    }

    internal void SetBorders(BorderSet6 value)
    {
        borders = value;
    }

    internal BorderLine GetTopBorder()
    {
        return (BorderLine)ResolveAttribute(ParagraphProperty.TopBorder);
    }

    internal void SetTopBorder(BorderLine value)
    {
        SetAttribute(ParagraphProperty.TopBorder, value);
    }

    internal BorderLine GetBottomBorder()
    {
        return (BorderLine)ResolveAttribute(ParagraphProperty.BottomBorder);
    }

    internal void SetBottomBorder(BorderLine value)
    {
        SetAttribute(ParagraphProperty.BottomBorder, value);
    }

    internal BorderLine GetLeftBorder()
    {
        return (BorderLine)ResolveAttribute(ParagraphProperty.LeftBorder);
    }

    internal void SetLeftBorder(BorderLine value)
    {
        SetAttribute(ParagraphProperty.LeftBorder, value);
    }

    internal TabStopCollection GetTabStops()
    {
        return (TabStopCollection)ResolveAttribute(ParagraphProperty.TabStops);
    }

    internal void SetTabStops(TabStopCollection value)
    {
        SetAttribute(ParagraphProperty.TabStops, value);
    }

    internal int GetAttributeCount()
    {
        return store.Count();
    }

    internal bool HasListNumbering()
    {
        // A list kind of 0 counts as no numbering.
        return GetListInfo() != null && GetListInfo().GetKind() != 0;
    }

    internal bool IsLocked()
    {
        return locked;
    }

    internal void SetLocked(bool value)
    {
        locked = value;
    }

    internal bool IsEmpty()
    {
        // A format is empty only when it has no stored values, is not locked and has no borders.
        // The check allocates the border set if it is absent.
        return GetAttributeCount() == 0 && !IsLocked() && GetBorders().GetCount() == 0;
    }

    internal sealed class AttributeSourceLink : IBuilderChain
    {
        private IAttributeStore2 source;

        public AttributeSourceLink(ParagraphFormat4 owner, StyleProperties style)
        {
            source = style.GetFormatForLevel(owner.GetOutlineLevel()).store;
        }
    }
}
