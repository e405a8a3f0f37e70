/// <summary>
/// Expands the border-image shorthand into its five longhand properties: source, slice, width,
/// outset and repeat.
/// </summary>
internal sealed class BorderImageHandler : ParameterWriterBase
{
    public BorderImageHandler()
    {
    }

    ///<summary>
    /// Gets the property name.
    ///</summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringTable.GetString(1522947321);
    }

    ///<summary>
    /// Gets the property kind.
    ///</summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.BorderImage;
    }

    ///<summary>
    /// Returns true if property can inherits it's value from parent element ,otherwise false.
    ///</summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    ///<summary>
    /// Splits the shorthand value into the border image properties.
    ///</summary>
    ///<param name="element">The element.</param>
    ///<param name="cssStyle">The CSS style.</param>
    ///<param name="termValues">The term values.</param>
    ///<param name="optimize">if set to <c>true</c> [optimize].</param>
    public override void CollectBorderRules(StyleResolver element, IWriter cssStyle, INodeTree termValues, bool optimize)
    {
        // The chain is detached first so that moving through its terms does not change the
        // original tree.
        System.Collections.Generic.IEnumerator<INodeTree> terms = OperandBase.DetachChain(termValues).GetEnumerator();

        // Counts the slashes seen so far. A numeric term goes to slice before any slash, to width
        // after one and to outset after two or more.
        int slashCount = 0;

        System.Collections.Generic.List<INodeTree> sources = new System.Collections.Generic.List<INodeTree>();
        System.Collections.Generic.List<INodeTree> slices = new System.Collections.Generic.List<INodeTree>();
        System.Collections.Generic.List<INodeTree> widths = new System.Collections.Generic.List<INodeTree>();
        System.Collections.Generic.List<INodeTree> outsets = new System.Collections.Generic.List<INodeTree>();
        System.Collections.Generic.List<INodeTree> repeats = new System.Collections.Generic.List<INodeTree>();
        // The keyword tables are taken from the longhand handlers themselves, so a keyword is
        // valid here exactly when its longhand accepts it.
        NamedDictionary<ValueCodeBase> sourceValues = ((PropertyBase)element.GetPropertyByKey(CssProperty2.BorderImageSource)).ValueMap();
        NamedDictionary<ValueCodeBase> sliceValues = ((TokenResolver)element.GetPropertyByKey(CssProperty2.BorderImageSlice)).GetEntries();
        NamedDictionary<ValueCodeBase> widthValues = ((TokenResolver)element.GetPropertyByKey(CssProperty2.BorderImageWidth)).GetEntries();
        NamedDictionary<ValueCodeBase> repeatValues = ((PropertyBase)element.GetPropertyByKey(CssProperty2.BorderImageRepeat)).ValueMap();

        while (terms.MoveNext())
        {
            INodeTree term = terms.Current;

            switch (term.GetDepth())
            {
                // A term with this depth is copied into all five lists, so every longhand receives
                // the same value.
                case 12:
                    sources.Add(term);
                    slices.Add(term);
                    widths.Add(term);
                    outsets.Add(term);
                    repeats.Add(term);
                    break;
                // Keywords are matched without regard to case, and the lists are checked in order:
                // source, slice, width, repeat. A keyword found in several tables goes only to the
                // first one. Outset has no keyword table.
                case 35:
                {
                    string label = term.GetLabel().ToLowerInvariant();
                    if (sourceValues.Get(label) != null)
                    {
                        sources.Add(term);
                    }
                    else if (sliceValues.Get(label) != null)
                    {
                        slices.Add(term);
                    }
                    else if (widthValues.Get(label) != null)
                    {
                        widths.Add(term);
                    }
                    else if (repeatValues.Get(label) != null)
                    {
                        repeats.Add(term);
                    }
                    else
                    {
                        throw CreateShort(term.GetDepth());
                    }

                    break;
                }

                case 27:
                    sources.Add(term);
                    break;
                case 24:
                    sources.Add(term);
                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                    // For example, in "src 30 / 10 / 2" the 30 lands in slices, the 10 in widths
                    // and the 2 in outsets.
                    if (slashCount == 0)
                    {
                        slices.Add(term);
                    }
                    else if (slashCount == 1)
                    {
                        widths.Add(term);
                    }
                    else
                    {
                        outsets.Add(term);
                    }

                    break;
                // This depth needs a following numeric term, which is added to widths after the
                // first slash and to outsets after the second. If the chain ends here or the next
                // term is not numeric, the call throws.
                case 4:
                    slashCount++;
                    if (!terms.MoveNext()) throw CreateShort(term.GetDepth());
                    term = terms.Current;
                    short depth = term.GetDepth();
                    if (depth >= 13 && depth <= 23)
                    {
                        if (slashCount == 1)
                        {
                            widths.Add(term);
                        }
                        else
                        {
                            outsets.Add(term);
                        }
                    }
                    else
                    {
                        throw CreateShort(term.GetDepth());
                    }

                    break;
                default:

                    throw CreateShort(term.GetDepth());
            }
        }

        // Every longhand is written even when its list is empty, so tib decides what an empty list
        // means.
        tib(cssStyle, StringTable.GetString(1522947306), sources, optimize);
        tib(cssStyle, StringTable.GetString(1522947276), slices, optimize);
        tib(cssStyle, StringTable.GetString(1522947239), widths, optimize);
        tib(cssStyle, StringTable.GetString(1522947079), outsets, optimize);
        tib(cssStyle, StringTable.GetString(1522947230), repeats, optimize);
    }
}
