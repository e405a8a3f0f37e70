/*
 * Works out which CSS properties an HTML element needs written for itself by comparing three
 * property sets read from a style stack that mirrors the element's ancestor chain. The inherited
 * set is read after pushing only the ancestors, the defaults after also pushing the element
 * without inline style, and the computed set after pushing it with its inline style. Computed
 * properties that match their default are dropped, then a fixed series of element-specific
 * adjustments edits the result. The ancestors stay on the stack between calls, so the next
 * BuildStyleSet only pops and pushes where the two ancestor chains differ.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Saving;

internal sealed class HtmlRunStyleResolver
{
    /// <summary>
    /// The match context given to StyleBuilder is 2 when htmlSaveOptions.fibz() is 0 and 0
    /// otherwise; the style stack is built from the rule entries returned by cssWriter.crfd().
    /// </summary>
    internal HtmlRunStyleResolver(CssWriter cssWriter, HtmlSaveOptions htmlSaveOptions)
    {
        _exportRelativeFontSize = htmlSaveOptions.ExportRelativeFontSize;
        StyleBuilder styleBuilder = new StyleBuilder((MatchContext)((int)htmlSaveOptions.fibz() == 0 ? 2 : 0));
        _styleStack = styleBuilder.emnf((ICollection<CssRuleEntry>)cssWriter.crfd());
    }

    /// <summary>
    /// A null properties argument returns PropertyBag2.byxq without touching the stack. Ancestor
    /// arrays from ejhl must list elements in the same order across calls, because SyncAncestors
    /// compares them with the stack index by index.
    /// </summary>
    internal PropertyBag2 BuildStyleSet(ElementBase4 element, PropertyBag7 properties)
    {
        if (properties == null)
        {
            return PropertyBag2.byxq;
        }

        PropertyBag2 inlineStyle = properties.fbpk();
        // Leaves the stack holding exactly the element's ancestors, so the eupa call that follows
        // yields the inherited set.
        SyncAncestors(element);
        PropertyBag2 inherited = _styleStack.eupa();
        // Pushing the element with no inline style and popping it again gives the values the
        // element would get without its own inline style.
        this.PushElement((IEditableNameTree)element);
        PropertyBag2 defaults = _styleStack.eupa();
        this.PopElement();
        // This push lasts until the PopElement near the end, so _isExportedRun describes this
        // element while ResetEmptyBorders runs.
        this.PushElement((IEditableNameTree)element, inlineStyle);
        PropertyBag2 computed = _styleStack.eupa();
        AttributeBuilder result = new AttributeBuilder();

        foreach (PropertyValue property in computed)
        {
            bool isDefault = false;
            ContentSink resolver = ValueResolver.dhvi(property.bmls());
            // Only properties whose ValueResolver.dhvi result is a FormulaEvaluatorBase are
            // compared with defaults; every other property is kept.
            if (resolver is FormulaEvaluatorBase)
            {
                PropertyValue defaultProperty = defaults[property.bmls()];
                // With no default entry for the name, the resolver's Fallback is the value
                // compared against.
                MergeResult defaultValue = defaultProperty != null ? defaultProperty.bmlt() : ((FormulaEvaluatorBase)resolver).Fallback();
                isDefault = AreEquivalent(property.bmlt(), defaultValue, inherited, computed);
                if (isDefault)
                {
                    // For __fontSize and color a match is overridden when defaults.byyc reports
                    // the name, so these two are still written.
                    if (property.bmls() == "__fontSize" || property.bmls() == "color")
                    {
                        if (defaults.byyc(property.bmls()))
                        {
                            isDefault = false;
                        }
                    }
                }
            }

            if (!isDefault)
            {
                MergeResult resolved = ResolveRelativeValue(property.bmlt(), inherited, computed);
                // When cssb says resolving left the value as written, the inline style's own entry
                // is reused, which is null when the name came only from rules and is then skipped;
                // otherwise a new RuleEntry carries the resolved value, e.g. a larger keyword
                // replaced by the width read from inherited.
                PropertyValue entry = resolved.cssb(property.bmlt()) ? inlineStyle[property.bmls()] : new RuleEntry(property.bmls(), resolved);
                if (entry != null)
                {
                    result.crpx(entry);
                }
            }
        }

        // body and table get __fontSize written explicitly when the computed size equals
        // DefaultValues.ajol and the loop above did not keep it.
        if (element.ejhi() == "body" || element.ejhi() == "table")
        {
            PropertyValue fontSize = computed["__fontSize"];
            if (fontSize != null && fontSize.bmlt().cssb((MergeResult)DefaultValues.ajol) && result["__fontSize"] == null)
            {
                result.crpx((PropertyValue)new RuleEntry("__fontSize", (MergeResult)DefaultValues.ajol));
            }
        }

        // All four computed border styles are passed to result.crpz, null included when computed
        // has no entry for a side.
        if (element.ejhi() == "list-item")
        {
            result.crpz(computed["border-left-style"]);
            result.crpz(computed["border-right-style"]);
            result.crpz(computed["border-top-style"]);
            result.crpz(computed["border-bottom-style"]);
        }

        // The adjustments run in this order: ApplyRelativeFontSize sees any __fontSize added
        // above, and RemoveHeadingBorders acts after the per-side border resets.
        AddDefaultBorderColors(element, result, defaults);
        ApplyCellDefaults(element, result, computed);
        this.ApplyRelativeFontSize(result, computed, inherited);
        this.ResetEmptyBorders(result, computed);
        RemoveHeadingBorders(element, result, defaults);
        // Pops only the element itself; its ancestors remain on the stack for the next call.
        this.PopElement();
        return result.crpz();
    }

    /// <summary>
    /// A heading is recognised either by CharClass.camt on the element name or by an
    /// mso-style-parent default naming one of Heading1 to Heading9; in either case "border" is
    /// passed to result.crpx.
    /// </summary>
    private static void RemoveHeadingBorders(ElementBase4 element, AttributeBuilder result, PropertyBag2 defaults)
    {
        bool flag = false;
        if (CharClass.camt(element.ejhi()))
        {
            flag = true;
        }
        else
        {
            PropertyValue styleParent = defaults["mso-style-parent"];
            if (styleParent != null)
            {
                StyleIdentifier identifier = StyleNameRegistry.FindStyleIdentifier(styleParent.bmlt());
                if (identifier >= StyleIdentifier.Heading1 && identifier <= StyleIdentifier.Heading9)
                {
                    flag = true;
                }
            }
        }

        if (flag)
        {
            result.crpx("border");
        }
    }

    private void ResetEmptyBorders(AttributeBuilder result, PropertyBag2 computed)
    {
        // Each side goes through ResetEmptyBorder with its shorthand, color and style names.
        this.ResetEmptyBorder(result, computed, "border-left", "border-left-color", "border-left-style");
        this.ResetEmptyBorder(result, computed, "border-right", "border-right-color", "border-right-style");
        this.ResetEmptyBorder(result, computed, "border-top", "border-top-color", "border-top-style");
        this.ResetEmptyBorder(result, computed, "border-bottom", "border-bottom-color", "border-bottom-style");
    }

    /// <summary>
    /// A side counts as empty when the computed shorthand is missing or its first value matches
    /// Value2.TextSymbol002; its color and style names are then passed to crpx, and inside an
    /// exported run the shorthand, created with TextSymbol002 when missing, is passed to crqa.
    /// </summary>
    private void ResetEmptyBorder(AttributeBuilder result, PropertyBag2 computed, string borderName, string colorName, string styleName)
    {
        PropertyValue border = computed[borderName];
        if (border == null || border.bmlt().cssi().MatchesValue(Value2.TextSymbol002))
        {
            result.crpx(colorName);
            result.crpx(styleName);
            if (this._isExportedRun)
            {
                if (border == null)
                {
                    border = new RuleEntry(borderName, Value2.TextSymbol002);
                }

                result.crqa(border);
            }
        }
    }

    /// <summary>
    /// A side's color is added as Value2.ZeroScalar only when neither the result nor the defaults
    /// hold it, so this method never replaces an existing color.
    /// </summary>
    private static void AddDefaultBorderColors(ElementBase4 element, AttributeBuilder result, PropertyBag2 defaults)
    {
        if (ScaleFactors.IsScaled((IEditableNameTree)element) && element.ejhi() != "td")
        {
            PropertyValue background = defaults["background-color"];
            // A background of TextSymbol116 or TextSymbol115 selects the left and top sides; any
            // other background, or none, selects right and bottom.
            bool isSpecialBackground = background != null && (background.bmlt().cssb(Value2.TextSymbol116) || background.bmlt().cssb(Value2.TextSymbol115));
            Value2 color = Value2.ZeroScalar;
            if (isSpecialBackground)
            {
                if (result["border-left-color"] == null && defaults["border-left-color"] == null)
                {
                    result.crpx(new RuleEntry("border-left-color", color));
                }

                if (result["border-top-color"] == null && defaults["border-top-color"] == null)
                {
                    result.crpx(new RuleEntry("border-top-color", color));
                }
            }
            else
            {
                if (result["border-right-color"] == null && defaults["border-right-color"] == null)
                {
                    result.crpx(new RuleEntry("border-right-color", color));
                }

                if (result["border-bottom-color"] == null && defaults["border-bottom-color"] == null)
                {
                    result.crpx(new RuleEntry("border-bottom-color", color));
                }
            }
        }

        // thead and tfoot get left and top colors whether or not they are scaled, so a scaled
        // thead without the special background can end up with all four sides.
        if (element.ejhi() == "thead" || element.ejhi() == "tfoot")
        {
            Value2 zeroColor = Value2.ZeroScalar;
            if (result["border-left-color"] == null && defaults["border-left-color"] == null)
            {
                result.crpx(new RuleEntry("border-left-color", zeroColor));
            }

            if (result["border-top-color"] == null && defaults["border-top-color"] == null)
            {
                result.crpx(new RuleEntry("border-top-color", zeroColor));
            }
        }
    }

    private static void ApplyCellDefaults(ElementBase4 element, AttributeBuilder result, PropertyBag2 computed)
    {
        if (element.ejhi() != "td")
        {
            return;
        }
        PropertyValue verticalAlign = computed["vertical-align"];
        if (verticalAlign != null && result["vertical-align"] == null)
        {
            // vertical-align is copied from computed when the loop did not keep it and its value
            // is none of TextSymbol051 to TextSymbol055.
            if (!(verticalAlign.bmlt().cssb(Value2.TextSymbol051) || verticalAlign.bmlt().cssb(Value2.TextSymbol053) || verticalAlign.bmlt().cssb(Value2.TextSymbol054) || verticalAlign.bmlt().cssb(Value2.TextSymbol055) || verticalAlign.bmlt().cssb(Value2.TextSymbol052)))
            {
                result.crpx(verticalAlign);
            }
        }

        PropertyValue borderLeft = computed["border-left"];
        // When the computed left border equals TextSymbol123, white-space and word-wrap are added
        // if missing from the result, using the computed value or PresetColorTwo when computed has
        // none.
        if (borderLeft != null && borderLeft.bmlt().cssb(Value2.TextSymbol123))
        {
            if (result["white-space"] == null)
            {
                PropertyValue whiteSpace = computed["white-space"];
                if (whiteSpace == null)
                {
                    whiteSpace = new RuleEntry("white-space", Value2.PresetColorTwo);
                }

                result.crpx(whiteSpace);
            }

            if (result["word-wrap"] == null)
            {
                PropertyValue wordWrap = computed["word-wrap"];
                if (wordWrap == null)
                {
                    wordWrap = new RuleEntry("word-wrap", Value2.PresetColorTwo);
                }

                result.crpx(wordWrap);
            }
        }
    }

    private void ApplyRelativeFontSize(AttributeBuilder result, PropertyBag2 computed, PropertyBag2 inherited)
    {
        // Acts only when the save options enable relative sizes and __fontSize is in the result;
        // that absolute size is then restated relative to the inherited size.
        if (!_exportRelativeFontSize || result["__fontSize"] == null)
        {
            return;
        }

        double ratio = GetFontSizeRatio(computed["__fontSize"], inherited["__fontSize"]);
        // GetFontSizeRatio returns double.MinValue when any of its checks fail; when adyr reports
        // the ratio, the result is left as it is.
        if (MathUtil.adyr(ratio))
        {
            return;
        }

        // When adyf(ratio, 1, 0.01) holds, the name is passed to crpx; otherwise the entry becomes
        // an em length, e.g. computed 15 over inherited 12 gives 1.25em.
        if (MathUtil.adyf(ratio, 1d, 0.01))
        {
            result.crpx("__fontSize");
        }
        else
        {
            MergeResult value = new MergeResult(new CssLength(ratio, LengthUnit.Em));
            result.crqa(new RuleEntry("__fontSize", value));
        }
    }

    /// <summary>
    /// Returns double.MinValue when adyr holds for either size or adyp holds for the parent size;
    /// these checks run before the division.
    /// </summary>
    private static double GetFontSizeRatio(PropertyValue size, PropertyValue parentSize)
    {
        double value = GetFontSize(size);
        double parentValue = GetFontSize(parentSize);
        return MathUtil.adyr(value) || MathUtil.adyr(parentValue) || MathUtil.adyp(parentValue) ? double.MinValue : value / parentValue;
    }

    /// <summary>
    /// A missing entry counts as 12.0, so an element whose parent has no __fontSize is measured
    /// against 12; otherwise the first value is read through BorderHelper2.GetLineWidth.
    /// </summary>
    private static double GetFontSize(PropertyValue size)
    {
        if (size == null)
        {
            return 12.0;
        }
        return BorderHelper2.GetLineWidth(size.bmlt().cssi());
    }

    /// <summary>
    /// Both values are resolved first, so a relative keyword compares by what it yields; two values
    /// that both pass IsUnsetNumber also count as equal when cssb says otherwise.
    /// </summary>
    private static bool AreEquivalent(MergeResult first, MergeResult second, PropertyBag2 inherited, PropertyBag2 computed)
    {
        MergeResult resolvedFirst = ResolveRelativeValue(first, inherited, computed);
        MergeResult resolvedSecond = ResolveRelativeValue(second, inherited, computed);
        return resolvedFirst.cssb(resolvedSecond) || IsUnsetNumber(resolvedFirst) && IsUnsetNumber(resolvedSecond);
    }

    /// <summary>
    /// Null is never unset. A value with no items, or whose first item is not a number, length or
    /// percentage, is tested as double.MinValue.
    /// </summary>
    private static bool IsUnsetNumber(MergeResult value)
    {
        if (value == null)
        {
            return false;
        }
        double number = double.MinValue;
        if (value.cssb() > 0)
        {
            switch (value.cssi().GetKind())
            {
                case ValueKind4.Number:
                    number = ((RealNumberToken) value.cssi()).GetNumber();
                    break;
                case ValueKind4.Length:
                    number = ((CssLength) value.cssi()).bavt();
                    break;
                case ValueKind4.Percent:
                    number = ((PercentValue) value.cssi()).bavt();
                    break;
            }
        }

        return MathUtil.adyp(number);
    }

    /// <summary>
    /// Only a value with exactly one keyword item is resolved: smaller reads from computed, larger
    /// from inherited, and wider becomes a DecorationSet holding TextSymbol046; every other value,
    /// null included, comes back unchanged.
    /// </summary>
    private static MergeResult ResolveRelativeValue(MergeResult value, PropertyBag2 inherited, PropertyBag2 computed)
    {
        if (value == null || value.cssb() != 1 || value.cssi().GetKind() != ValueKind4.Keyword)
        {
            return value;
        }
        string keyword = (string)value.cssi().GetKey();
        if (keyword == "smaller")
        {
            return BorderHelper2.GetWidthOrMin(BorderHelper2.ReadBorderKind(computed));
        }
        if (keyword == "larger")
        {
            return BorderHelper2.GetWidthOrMin(BorderHelper2.ReadBorderKind(inherited));
        }
        if (keyword == "wider")
        {
            return new MergeResult(new DecorationSet(new Value2[] { Value2.TextSymbol046 }));
        }
        return value;
    }

    /// <summary>
    /// Keeps the longest common prefix of the stack and the ancestor array, pops everything above
    /// it and pushes the rest; e.g. stack [html, body, div1] with ancestors [html, body, div2]
    /// stops at index 2, pops div1 and pushes div2.
    /// </summary>
    private void SyncAncestors(ElementBase4 element)
    {
        ElementBase4[] ancestors = element.ejhl();
        int index = 0;
        while (index < ancestors.Length && index < _elements.Count)
        {
            if (ancestors[index] != _elements[index])
            {
                while (_elements.Count > index)
                {
                    this.PopElement();
                }
                break;
            }

            ++index;
        }

        // This also pops when the stack is deeper than the new ancestor array, e.g. moving from a
        // deeply nested element to a shallower one.
        while (_elements.Count > index)
        {
            this.PopElement();
        }

        for (int i = index; i < ancestors.Length; ++i)
        {
            this.PushElement((IEditableNameTree)ancestors[i]);
        }
    }

    private void PushElement(IEditableNameTree element)
    {
        this.PushElement(element, (PropertyBag2)null);
    }

    /// <summary>
    /// _elements and the style stack are pushed together and must stay the same depth; the
    /// one-argument overload passes a null style.
    /// </summary>
    private void PushElement(IEditableNameTree element, PropertyBag2 style)
    {
        this._elements.Add(element);
        this._styleStack.euoz((INameTree)element, style);
        if (IsListItem(element))
        {
            ++this._listItemDepth;
        }

        this.UpdateRunState();
    }

    private void PopElement()
    {
        // Requires a non-empty stack: with none the index is -1 and the list indexer throws.
        int index = this._elements.Count - 1;
        if (IsListItem(this._elements[index]))
        {
            --this._listItemDepth;
        }

        this._elements.RemoveAt(index);
        this._styleStack.euoz();
        this.UpdateRunState();
    }

    private static bool IsListItem(IEditableNameTree element)
    {
        return element.Value() == "li" && StringHelper.dwlf(((INameTree)element).agtp("listName"));
    }

    private void UpdateRunState()
    {
        IEditableNameTree current = this._elements.Count > 0 ? this._elements[this._elements.Count - 1] : (IEditableNameTree)null;
        // An exported run is a span on top of the stack that is inside at least one counted list
        // item or carries an exportrun attribute; recomputed after every push and pop so it always
        // describes the current top.
        this._isExportedRun = current != null && current.Value() == "span" && (this._listItemDepth > 0 || ((INameTree)current).agtp("exportrun") != null);
    }

    private readonly bool _exportRelativeFontSize;
    private readonly ElementBuilder3 _styleStack;
    /// <summary>
    /// Elements currently on the style stack in push order.
    /// </summary>
    private readonly List<IEditableNameTree> _elements = new List<IEditableNameTree>();
    
    /// <summary>
    /// Count of entries in _elements that IsListItem accepts.
    /// </summary>
    private int _listItemDepth;
    private bool _isExportedRun;
}
