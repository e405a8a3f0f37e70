/*
 * Keeps an optional primary and secondary shape value for a placeholder and turns them into a CSS
 * attribute selector, a placeholder type and a set of collected style declarations. The primary
 * value wins where both are consulted, and the secondary is only the selector fallback.
 * CollectLayoutStyles looks up the selector's rule in the shape's style sheet. For shapes that are
 * not layout-eligible, it also adds class rules and the inline style.
 */
#pragma warning disable 1591

internal abstract class PlaceholderShapeBase : FillFormatContainer
{
    #region Private fields

    private IEquatableCssValue _primaryShape;
    private IEquatableCssValue _secondaryShape;

    #endregion

    #region Internal methods

    /// <summary>
    /// If the primary has GetValueText "ph" and GetValue "body", the selector text is [ph="body"].
    /// Null comes back only when both shapes are unset.
    /// </summary>
    internal SelectorList2 GetSelector()
    {
        if (GetPrimaryShape() != null)
            return SelectorList2.ToSelectorList(new StringKey(string.Format("[{0}=\"{1}\"]", GetPrimaryShape().GetValueText(), GetPrimaryShape().GetValue())));

        if (GetSecondaryShape() == null)
            return null;

        return SelectorList2.ToSelectorList(new StringKey(string.Format("[{0}=\"{1}\"]", GetSecondaryShape().GetValueText(), GetSecondaryShape().GetValue())));
    }

    internal Aspose.Slides.PlaceholderType GetPlaceholderType()
    {
        // Without a primary shape the type falls back to Title, even when a secondary shape is
        // set.
        if (!HasPrimaryShape())
            return Aspose.Slides.PlaceholderType.Title;

        return new PlaceholderInfo(GetPrimaryShape().GetValue()).Type;
    }

    internal IEquatableCssValue GetPrimaryShape()
    {
        return _primaryShape;
    }

    internal void SetPrimaryShape(IEquatableCssValue shape)
    {
        _primaryShape = shape;
    }

    internal IEquatableCssValue GetSecondaryShape()
    {
        return _secondaryShape;
    }

    internal void SetSecondaryShape(IEquatableCssValue shape)
    {
        _secondaryShape = shape;
    }

    internal bool HasPrimaryShape()
    {
        return GetPrimaryShape() != null;
    }

    /// <summary>
    /// A shape whose parent is a ShapeMarker2 or a GroupShapeWrapper is not eligible; subclasses
    /// may override this.
    /// </summary>
    internal virtual bool IsLayoutEligible()
    {
        if (GetParent() is ShapeMarker2)
            return false;

        return !(GetParent() is GroupShapeWrapper);
    }

    #endregion

    #region Protected methods

    protected static ExportContext2 CollectLayoutStyles(PlaceholderShapeBase shape)
    {
        ExportContext2 context = new ExportContext2();
        if (shape.GetElement() == null)
            return context;

        StyleSheet styleSheet = shape.GetSlide();
        SelectorList2 selector = shape.GetSelector();
        CssClassList classList = shape.GetElement().GetAttributes().GetClassList();
        // The flag records whether the element has the layoutBackground class. It is set on both
        // paths, but only the non-eligible path acts on it.
        context.SetFlag(classList.HasClass("layoutBackground"));

        StyleEntry entry;
        // Eligible shapes get only the rule matched by their own selector. Any lookup that returns
        // null is skipped.
        if (shape.IsLayoutEligible())
        {
            if (selector != null)
            {
                entry = styleSheet[selector.ToString(), false];
                if (entry != null)
                    context.AddItem(entry.GetDeclarations());
            }
            return context;
        }

        // For other shapes, declarations are added in this order: the selector rule, the
        // layoutBackground rule when flagged, one rule per class name in the class attribute, and
        // then the element's inline style.
        if (selector != null)
        {
            entry = styleSheet[selector.ToString(), false];
            if (entry != null)
                context.AddItem(entry.GetDeclarations());
        }

        if (context.IsFlagged())
        {
            ClassName className = new ClassName("layoutBackground");
            entry = styleSheet[className.ToString(), false];
            if (entry != null)
                context.AddItem(entry.GetDeclarations());
        }

        classList = shape.GetElement().GetAttributes().GetClassList();
        if (classList.FindClassAttribute() != null)
        {
            classList = shape.GetElement().GetAttributes().GetClassList();
            foreach (string id in classList.FindClassAttribute())
            {
                ClassName className = new ClassName(id);
                entry = styleSheet[className.ToString(), false];
                if (entry != null)
                    context.AddItem(entry.GetDeclarations());
            }
        }

        InlineStyle style = (InlineStyle)shape.GetElement().GetAttributes().GetAttribute("style");
        if (style != null)
            context.AddItem(style.Declarations());

        return context;
    }

    #endregion
}
