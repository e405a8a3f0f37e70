/*
 * Tracks the stack of open elements while a document is written, resolving each element's style
 * properties and passing them to a LayoutMetricsBuilder. PushElement resolves properties through
 * the dom builder. PushFrame records the frame, calls EnterNode for non-leaf nodes and pushes one
 * entry onto each parallel stack. PopFrame undoes all of these at once, so every push must be
 * paired with a pop. Deferred and placeholder calls wrap content in a synthetic element, and
 * EndDeferred restores whatever was closed for it. Style caches are built once, in the
 * constructor, from the rule sets.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal sealed partial class DocumentStyleWriter
{
    private LayoutMetricsBuilder writer;
    private readonly IList<CssRuleEntry> ruleSets;
    private readonly IList<ConfigEntry> sharedStyles;
    private readonly string hyperlinkStyleDefault;
    private readonly string hyperlinkStyleVisited;
    private readonly ElementBuilder3 dom;
    private readonly ChartTypeResolver selMatcher;
    private readonly ScopeManager listFormat;
    private readonly StyleResolver styleManager;
    private readonly StyleFactory engine;
    /// <summary>
    /// Used as a stack whose last entry is the top; GetFrame(0) is the top and GetFrame(1) the
    /// frame beneath it.
    /// </summary>
    private readonly List<ElementFrame> frames;
    /// <summary>
    /// contexts, borders, eventLog, scopeStack and counters each get one push in PushFrame and one
    /// pop in PopFrame, so they stay in step with frames.
    /// </summary>
    private readonly Stack<ElementContext> contexts;
    private readonly Stack<BorderInfo> borders;
    private readonly EventLog eventLog;
    private readonly IndexList indexList;
    private readonly ScopeStack scopeStack;
    private readonly ScopeCounterSet counters;
    /// <summary>
    /// Set by BeginDeferredElement or BeginPlaceholder and cleared by EndDeferred. deferredElement
    /// holds an inline element to reopen, and deferredLevel holds a level to restore;
    /// ElementId.Element means there is nothing to restore.
    /// </summary>
    private bool isDeferred;
    private IEditableNameTree deferredElement;
    private ElementId deferredLevel;
    private readonly bool enableImageLoadingEvents;
    private readonly bool loadCssMargin;
    private readonly bool enableFallbackFonts;
    private readonly BorderResolver metaHandler;
    /// <summary>
    /// Indexed by (int)StyleIdentifier; slot 0 holds the combined link and visited styles built in
    /// BuildCachedStyles.
    /// </summary>
    private readonly NodeList2<PropertyBag2> cachedStyles = new NodeList2<PropertyBag2>();
    /// <summary>
    /// Maps each selector key from zrw to the merged, engine-processed properties of every rule set
    /// that uses that key.
    /// </summary>
    private readonly Dictionary<string, PropertyBag2> sharedProperties = new Dictionary<string, PropertyBag2>();

    internal DocumentStyleWriter(IList<CssRuleEntry> ruleSets, IList<ConfigEntry> sharedStyles, string hyperlinkStyleDefault, string hyperlinkStyleVisited, ElementBuilder3 dom, ChartTypeResolver selMatcher, ScopeManager listFormat, StyleResolver styleManager, StyleFactory engine, LayoutMetricsBuilder doc, bool enableImageLoadingEvents, bool loadCssMargin, bool enableFallbackFonts, BorderResolver metaHandler)
    {
        this.ruleSets = ruleSets;
        this.sharedStyles = sharedStyles;
        this.hyperlinkStyleDefault = hyperlinkStyleDefault;
        this.hyperlinkStyleVisited = hyperlinkStyleVisited;
        this.dom = dom;
        this.selMatcher = selMatcher;
        this.listFormat = listFormat;
        this.styleManager = styleManager;
        this.engine = engine;
        this.SetWriter(doc);
        this.frames = new List<ElementFrame>();
        this.contexts = new Stack<ElementContext>();
        this.borders = new Stack<BorderInfo>();
        this.eventLog = new EventLog();
        this.indexList = new IndexList();
        this.scopeStack = new ScopeStack();
        this.counters = new ScopeCounterSet();
        this.enableImageLoadingEvents = enableImageLoadingEvents;
        this.loadCssMargin = loadCssMargin;
        this.enableFallbackFonts = enableFallbackFonts;
        this.metaHandler = metaHandler;

        // Both builders run last because they read ruleSets, engine, styleManager and dom, all
        // assigned above; BuildCachedStyles also pushes onto dom and pops from it before any frame
        // exists.
        this.BuildSharedProperties();

        this.BuildCachedStyles();
    }

    /// <summary>
    /// Reads a slot filled by BuildCachedStyles: heading ids and slot 0 are filled when absent,
    /// other ids only when some rule set named them.
    /// </summary>
    internal PropertyBag2 GetCachedStyle(ZenbeMex.StyleIdentifier styleId)
    {
        return cachedStyles[(int)styleId];
    }

    internal void PushElement(IEditableNameTree node, PropertyBag2 ps, bool isHeadingParagraph)
    {
        node.IsLeaf();
        dom.euoz((INameTree)node, ps);

        // After the push, eupa supplies the properties dom accepted for this node; the adjustments
        // below start from these.
        PropertyBag2 acceptedProperties = dom.eupa();

        // Only elements with this name are adjusted. Both steps inspect the frames already on the
        // stack, so they must run before the new frame is pushed.
        if (node.Value() == StringTable.cgza(1247103179))
        {
            acceptedProperties = this.ApplyWritingModeRules(node, acceptedProperties);

            acceptedProperties = this.ApplyCascadedFloat(node, acceptedProperties);
        }

        PendingElement element = new PendingElement(node, acceptedProperties, dom.euoz(ElementId.Font), dom.euoz(ElementId.Paragraph));
        this.PushFrame(element);

        // Runs after PushFrame, so the counter changes land in the scope that counters.EnterScope
        // opened for this element.
        if (isHeadingParagraph)
            this.ApplyCounters(acceptedProperties);
    }

    internal void CloseCurrent()
    {
        // Closes any pseudo frame that CloseToLevel placed on the element, then pops the element's
        // own frame; the stack must not be empty.
        this.CloseToLevel(ElementId.Element, false);
        this.PopFrame();
    }

    internal void BeginDeferredElement()
    {
        if (isDeferred)
            return;

        // Acts only when the top element is not a leaf and is not inline on a terminal frame;
        // otherwise nothing is pushed and isDeferred stays false.
        if (!GetTopElement().IsLeaf() && !this.IsTopInlineTerminal())
        {
            deferredElement = null;
            deferredLevel = ElementId.Element;
            // An open inline top is closed first so the wrapper is not nested inside it. A plain
            // element frame is remembered in deferredElement and popped. A pseudo level is
            // remembered in deferredLevel, and only its pseudo frame is closed.
            if (this.IsTopInlineOpen())
            {
                if (this.GetCurrentLevel() == ElementId.Element)
                {
                    deferredElement = GetTopElement();
                    this.CloseCurrent();
                }
                else
                {
                    deferredLevel = this.GetCurrentLevel();
                    this.CloseToLevel(ElementId.Element, false);
                }
            }

            IEditableNameTree p = new SourceDocument(StringTable.cgza(1247024177), true);

            this.PushElement(p, null, false);

            isDeferred = true;
        }
    }

    internal void BeginPlaceholder()
    {
        if (isDeferred)
            return;

        // Unlike BeginDeferredElement, this does nothing when the top is an open inline element,
        // and it saves no element or level, so EndDeferred only closes the wrapper.
        if (!GetTopElement().IsLeaf() && !this.IsTopInlineOpen())
        {
            IEditableNameTree p = new SourceDocument(StringTable.cgza(1247103157), true);

            this.PushElement(p, null, false);

            isDeferred = true;
            deferredElement = null;
            deferredLevel = ElementId.Element;
        }
    }

    internal void EndDeferred()
    {
        // Does nothing unless a wrapper is open. Otherwise it closes the wrapper and then pushes a
        // saved element again with null properties, or reopens a saved pseudo level through
        // CloseToLevel.
        if (!isDeferred)
            return;

        this.CloseCurrent();

        if (deferredElement != null)
            this.PushElement(deferredElement, null, false);
        else if (deferredLevel != ElementId.Element)
            this.CloseToLevel(deferredLevel, false);

        isDeferred = false;
        deferredElement = null;
        deferredLevel = ElementId.Element;
    }

    internal LengthValue2 ReadLengthAttribute()
    {
        string textAlign = this.GetTopAttributes().byxv(StringTable.cgza(1247614527));
        // An empty attribute value yields LengthValue2.Default instead of being parsed.
        if (textAlign == string.Empty)
            return LengthValue2.Default;
        return BorderHelper2.ParseOrientation(textAlign);
    }

    internal bool IsTopFrameFlagged()
    {
        // ejbn comes from the frame's own properties when it is terminal, otherwise from its
        // nearest terminal ancestor; see PushFrame.
        return this.GetTopFrame().ejbn == BorderKindEnum.Nested;
    }

    internal ElementSequence CreateCounterSnapshot()
    {
        // indexList grows in UpdateIndent when entering a frame whose flag reports Changed and
        // shrinks when leaving it.
        return new ElementSequence(indexList.djia());
    }

    internal bool IsPrimaryMarked()
    {
        // The three Is*Marked methods read the same top-frame property and differ only in the
        // Value2 they test; a missing property gives false.
        PropertyValue display = this.GetTopAttributes()[StringTable.cgza(1247103586)];
        return display != null && display.bmlt().cssb((Value2)Value2.TextSymbol105);
    }

    internal bool IsSecondaryMarked()
    {
        PropertyValue display = this.GetTopAttributes()[StringTable.cgza(1247103586)];
        return display != null && display.bmlt().cssb((Value2)Value2.TextSymbol091);
    }

    internal bool IsTertiaryMarked()
    {
        PropertyValue display = this.GetTopAttributes()[StringTable.cgza(1247103586)];
        return display != null && display.bmlt().cssb((Value2)Value2.TextSymbol090);
    }

    internal bool HasOpenUnclosedField()
    {
        // Scans from the top down, so an open (non-leaf) element with this name at any depth
        // counts.
        for (int i = frames.Count - 1; i >= 0; --i)
        {
            IEditableNameTree nodeInfo = frames[i].ejbk;
            if (nodeInfo.Value() == StringTable.cgza(1247024177) && !nodeInfo.IsLeaf())
                return true;
        }

        return false;
    }

    internal bool IsTopFrameTerminal()
    {
        return GetTopFrame().ejbm;
    }

    internal bool IsSecondFrameTerminal()
    {
        ElementFrame info = this.GetFrame(1);

        return info != null && info.ejbm;
    }

    internal string FindPendingKind()
    {
        // Walks from the top down and stops at the first terminal frame or after the first node
        // with non-empty Names. Each node is tested before that stop, so a node with names can
        // still match. Returns the first matching name, or null.
        for (int i = 0; i < frames.Count; ++i)
        {
            ElementFrame info = this.GetFrame(i);
            if (info == null || info.ejbm)
                break;

            IEditableNameTree node = info.ejbk;
            string nodeType = node.Value();

            if (nodeType == StringTable.cgza(1247024265) && StringHelper.dwlf(((INameTree)node).agtp(StringTable.cgza(1247103682))))
                return nodeType;

            if (nodeType == StringTable.cgza(1247613272) || nodeType == StringTable.cgza(1247650274))
                return nodeType;

            if (node.Names().Length != 0)
                break;
        }

        return null;
    }

    internal FrameLevel GetSecondFrameLevel()
    {
        ElementFrame cur = this.GetFrame(1);

        // A stack of one frame or none has no second frame and gives FrameLevel.None.
        if (cur == null)
            return FrameLevel.None;

        return cur.ejbq;
    }

    internal bool CloseToLevel(ElementId qualifier, bool forceSet)
    {
        // A top frame above element level is a pseudo frame from an earlier call and is removed
        // first, so a new pseudo level replaces it rather than nesting on it.
        if (this.GetCurrentLevel() != ElementId.Element)
            this.PopFrame();

        // Captured before any push so that forceSet marks the element frame, not the pseudo frame.
        ElementFrame currentInfo = this.GetTopFrame();

        if (qualifier != ElementId.Element)
        {
            PropertyBag2 props = this.GetTopFrame().ejbu(qualifier);
            PropertyValue display = props[StringTable.cgza(1247103946)];
            // A pseudo frame is pushed only when the qualifier's property set has this property
            // and it converts to a render host.
            IRenderHost scaleUnits = display != null ? IRenderHost.emoz(display.bmlt()) : null;
            if (scaleUnits != null)
            {
                FixedPairDescriptor pair = new FixedPairDescriptor(new SourceDocument(StringTable.cgza(1247103157), true), props, qualifier, scaleUnits);

                this.PushFrame(pair);

                // A frame that is Hidden, whether inherited or its own, is removed right away.
                // Counters are applied only to a kept frame, and only when forceSet is true.
                if (GetTopStatus() == FrameStatus.Hidden)
                {
                    this.PopFrame();
                }
                else if (forceSet)
                {
                    this.ApplyCounters(props);
                    currentInfo.ejbr = true;
                }
            }
        }
        // With qualifier Element this reports whether the top is now an element-level frame; an
        // empty stack gives true.
        return this.GetCurrentLevel() == qualifier;
    }

    internal string GetFormattedValue()
    {
        // These three methods need a render host in the top frame's second item and read the
        // element from the frame beneath it, so they expect a pseudo frame on its element. Without
        // a host they return an empty string, 0 and null respectively.
        IRenderHost fs = this.GetTopFrame().GetSecondItem();
        if (fs != null)
        {
            IEditableNameTree node = this.GetFrame(1).ejbk;
            return StringOutputWriter.Render(fs, counters, node);
        }
        else
        {
            return string.Empty;
        }
    }

    internal int GetIntegerValue()
    {
        IRenderHost fs = this.GetTopFrame().GetSecondItem();
        if (fs != null)
        {
            IEditableNameTree node = this.GetFrame(1).ejbk;
            return WordCounter.CountWords(fs, counters, node);
        }
        else
        {
            return 0;
        }
    }

    internal RangeResult ComputeRange(int normalAscent, int normalDescent)
    {
        IRenderHost fs = this.GetTopFrame().GetSecondItem();
        if (fs != null)
        {
            IEditableNameTree node = this.GetFrame(1).ejbk;
            return NumberTextWriter.Render(fs, counters, node, normalAscent, normalDescent);
        }
        else
        {
            return null;
        }
    }

    internal int LookupNameIndex(string fontFamily)
    {
        return counters.GetStartCount(fontFamily);
    }

    internal SizeBounds FindEnclosingSize()
    {
        // Starts one below the top, so the top frame's own bounds are skipped; returns the nearest
        // ancestor's bounds, or null.
        for (int i = frames.Count - 2; i >= 0; --i)
        {
            ElementFrame info = frames[i];
            if (info.ejbs != null)
                return info.ejbs;
        }

        return null;
    }

    internal BorderSide2 GetAlignment()
    {
        // Lowercased first so the comparison ignores case; a value matching none of the three
        // gives BorderSide2.None.
        string sides = GetTopAttributes().byxv(StringTable.cgza(1247252494)).ToLowerInvariant();

        if (sides == StringTable.cgza(1247104941))
            return BorderSide2.Left;
        if (sides == StringTable.cgza(1247259727))
            return BorderSide2.Right;
        if (sides == StringTable.cgza(1247183712))
            return BorderSide2.All;
        return BorderSide2.None;
    }

    internal ICollection<CssRuleEntry> GetSourceStyles()
    {
        return ruleSets;
    }

    internal IList<ClassSelectorFactory> GetWriterParts()
    {
        return dom.eupb();
    }

    internal bool IsStackEmpty()
    {
        return frames.Count == 0;
    }

    internal PropertyBag2 GetTopAttributes()
    {
        // Both attribute getters assume a non-empty stack, since GetTopFrame gives null on an
        // empty one; GetSecondAttributes returns the Font-level set.
        ElementFrame info = this.GetTopFrame();
        return info.ejbu(ElementId.Element);
    }

    internal PropertyBag2 GetSecondAttributes()
    {
        ElementFrame info = this.GetTopFrame();
        return info.ejbu(ElementId.Font);
    }

    internal CloneableEntry GetPrimaryScope()
    {
        return listFormat.cqbo();
    }

    internal CloneableEntry GetSecondaryScope()
    {
        return listFormat.cqbp();
    }

    internal FrameStatus GetTopStatus()
    {
        return this.GetTopFrame().ejbp;
    }

    internal LayoutMetricsBuilder GetWriter()
    {
        return writer;
    }

    private void SetWriter(LayoutMetricsBuilder value)
    {
        writer = value;
    }

    internal IEditableNameTree GetTopElement()
    {
        return this.GetTopFrame().ejbk;
    }

    internal bool GetTopFlag()
    {
        return this.GetTopFrame().ejbr;
    }

    internal ElementFrame GetTopFrame()
    {
        // Null when the stack is empty; callers that dereference it require at least one frame.
        return this.GetFrame(0);
    }

    internal FrameLevel GetTopLevel()
    {
        return this.GetTopFrame().ejbq;
    }

    internal ElementContext PeekContext()
    {
        // Stack.Peek throws on an empty stack, unlike PeekChain, which returns null.
        return contexts.Peek();
    }

    internal BorderInfo PeekChain()
    {
        if (borders.Count == 0)
        {
            return null;
        }
        else
        {
            return borders.Peek();
        }
    }

    internal BoundedRange GetEventSnapshot()
    {
        return eventLog.eopj();
    }

    internal RelationHolder GetBookmarks()
    {
        return scopeStack.CurrentScope();
    }

    internal int GetScopeDepth()
    {
        return listFormat.cqbl();
    }

    internal int GetScopeCount()
    {
        return listFormat.cqbm();
    }

    internal int GetScopeIndex()
    {
        return listFormat.cqbn();
    }

    private void BuildCachedStyles()
    {
        // First pass: each rule set whose property maps to a known StyleIdentifier fills that
        // slot, and a later rule set with the same id overwrites an earlier one.
        foreach (CssRuleEntry ruleSet in ruleSets)
        {
            PropertyValue displayProp = ruleSet.afmq()[StringTable.cgza(1247609204)];
            if (displayProp != null)
            {
                ZenbeMex.StyleIdentifier styleId = StyleNameRegistry.FindStyleIdentifier(displayProp.bmlt());
                if (styleId != ZenbeMex.StyleIdentifier.Nil)
                    cachedStyles[(int)styleId] = engine.fbjk(ruleSet.afmq());
            }
        }

        // Headings 1 to 6 that no rule set filled are built from a style reference named by the
        // formatted heading number. Properties found by dfcs for the matching class selector are
        // added after it. For example, Heading3 uses (int)Heading3 both in the format and in the
        // selector name.
        for (ZenbeMex.StyleIdentifier heading = ZenbeMex.StyleIdentifier.Heading1; heading <= ZenbeMex.StyleIdentifier.Heading6; ++heading)
        {
            if (!cachedStyles.abdu((int)heading))
            {
                PropertyBag2 item = this.CreateStyleProperties(string.Format(StringTable.cgza(1247609183), (int)heading));
                PropertyBag2 item2 = this.dfcs(ClassSelectorFactory.axsw(StringTable.cgza(1247024233) + FormatHelper.FormatIntCurrent((int)heading)));

                AttributeBuilder pb = new AttributeBuilder();
                pb.crpy((IEnumerable<PropertyValue>)item);
                if (item2 != null)
                    pb.crpy((IEnumerable<PropertyValue>)item2);

                cachedStyles[(int)heading] = pb.crpz();
            }
        }

        // Slot 0 is resolved with both references pushed on dom, visited being created with link
        // as its reference. One property is added to what eupa returns, and the result is cached.
        if (!cachedStyles.abdu(0))
        {
            StyleReference link = StyleReference.bwdt(StringTable.cgza(1247036432));
            link.bwdu(StringTable.cgza(1247103895), hyperlinkStyleDefault);
            dom.euoz((INameTree)link);
            StyleReference visited = StyleReference.bwdu(StringTable.cgza(1247037775), link);
            visited.bwdu(StringTable.cgza(1247103895), hyperlinkStyleVisited);
            dom.euoz((INameTree)visited);

            AttributeBuilder pb = new AttributeBuilder(dom.eupa());
            pb.crpx(StringTable.cgza(1247104974));

            cachedStyles[0] = pb.crpz();

            // Two pops match the two pushes above and leave dom as it was before.
            dom.euoz();

            dom.euoz();
        }
    }

    /// <summary>
    /// Derives the frame's fields while the previous top is still on top, then adds the frame and
    /// pushes onto every parallel stack; PopFrame reverses all of this.
    /// </summary>
    private void PushFrame(ElementFrame info)
    {
        IEditableNameTree nodeInfo = info.ejbk;

        // True when the node has a first child or a non-empty key; CloseToLevel can also set it
        // later.
        info.ejbr = nodeInfo.First() != null || nodeInfo.Key().Length > 0;

        info.ejbm = selMatcher.IsInheritedFlagSet(nodeInfo, info.ejbu()) || nodeInfo.Value() == StringTable.cgza(1247037775);
        info.ejbq = selMatcher.GetTypeCode(info.ejbu());
        // The parent is the nearest enclosing terminal frame: the previous top if it is terminal,
        // otherwise the parent that frame recorded, and null at the root.
        info.ejbl = this.FindParentFrame();

        // A terminal frame takes its border kind from its own properties, any other frame from its
        // terminal parent; with neither, ejbn keeps its initial value.
        if (info.ejbm)
        {
            info.ejbn = BorderHelper2.ReadBorderKind(info.ejbu());
        }
        else if (info.ejbl != null)
        {
            info.ejbn = BorderHelper2.ReadBorderKind(info.ejbl.ejbu());
        }

        info.ejbo = BorderHelper2.ReadBorderKind(info.ejbu());

        // False unless loadCssMargin is set; the result is passed to EnterNode and decides whether
        // PushBorder starts a fresh border.
        bool isTableNode = loadCssMargin && BorderHelper2.HasVisibleBorder(info.ejbk.Value(), info.ejbu(), enableImageLoadingEvents, enableFallbackFonts);
        if (!nodeInfo.IsLeaf())
        {
            // The previous top's level is passed as the old display; None at the root.
            FrameLevel oldDisplay = IsStackEmpty() ? FrameLevel.None : GetTopFrame().ejbq;
            GetWriter().EnterNode(info.ejbk, info.ejbu(), info.ejbq, oldDisplay, isTableNode);
        }

        // Status is inherited from the previous top, so once a frame is Hidden every frame above
        // it is Hidden too; a frame with level None becomes Hidden itself.
        FrameStatus action = frames.Count != 0 ? GetTopStatus() : FrameStatus.Default;

        if (action != FrameStatus.Hidden && info.ejbq == FrameLevel.None)
            action = FrameStatus.Hidden;

        if (action != FrameStatus.Hidden)
        {
            // For frames that are not hidden, this property can switch the status to Ordered or
            // back to Default; frames above inherit the change.
            PropertyValue listStyle = info.ejbu()[StringTable.cgza(1247601212)];
            if (listStyle != null)
            {
                if (listStyle.bmlt().cssb((Value2)Value2.TextSymbol120) || listStyle.bmlt().cssb((Value2)Value2.TextSymbol087))
                    action = FrameStatus.Ordered;
                else if (listStyle.bmlt().cssb((Value2)Value2.TextSymbol071))
                    action = FrameStatus.Default;
            }
        }

        info.ejbp = action;

        // Size bounds and listFormat are updated before the frame is added. UpdateIndent and the
        // stack pushes come after, because they read GetTopFrame.
        ComputeSizeBounds(info);

        listFormat.cqbk(nodeInfo, info.ejbu());

        frames.Add(info);
        this.UpdateIndent(GetTopFrame(), true);

        PushContext();
        this.PushBorder(isTableNode);
        eventLog.eopi(GetTopFrame());
        scopeStack.PushScope(info);
        counters.EnterScope();
    }

    private static void ComputeSizeBounds(ElementFrame info)
    {
        // Each dimension takes the larger of two properties; for example, 120 and 80 give 120.
        // Bounds are set only when MathUtil.adyr is false for both, otherwise ejbs is left
        // unchanged.
        double width = info.ejbu().byxt(StringTable.cgza(1247139337));
        double width0 = info.ejbu().byxt(StringTable.cgza(1247614265));
        double height = info.ejbu().byxt(StringTable.cgza(1247139313));
        double height0 = info.ejbu().byxt(StringTable.cgza(1247614282));

        width = Math.Max(width0, width);
        height = Math.Max(height0, height);

        if (!MathUtil.adyr(width) && !MathUtil.adyr(height))
            info.ejbs = new SizeBounds(width, height);
    }

    private void PopFrame()
    {
        // ExitNode is called only for non-leaf nodes, matching EnterNode in PushFrame.
        // UpdateIndent runs before removal so it still sees the closing frame.
        if (!GetTopElement().IsLeaf())
            GetWriter().ExitNode();

        this.UpdateIndent(GetTopFrame(), false);
        // dom is popped only for element-level frames, since pseudo frames from CloseToLevel were
        // never pushed to dom.
        if (this.GetCurrentLevel() == ElementId.Element)
            dom.euoz();

        frames.RemoveAt(frames.Count - 1);

        // Each parallel stack is popped once, matching the pushes made in PushFrame.
        listFormat.cqbk();
        contexts.Pop();
        borders.Pop();
        eventLog.eopi();
        scopeStack.PopScope();
        counters.LeaveScope();
    }

    private PropertyBag2 ApplyWritingModeRules(IEditableNameTree elem, PropertyBag2 tpl)
    {
        PropertyBag2 r = tpl;

        // Checks the top frame, or the one below when the top has one particular name and CanEdit
        // is true. If that frame has a second name, CanEdit is true and wrp matches TextSymbol166,
        // then wrp and five more of its properties are copied into the template. Otherwise tpl
        // comes back unchanged.
        ElementFrame curInfo = this.GetFrame(0);
        if (curInfo != null && curInfo.ejbk.Value() == StringTable.cgza(1247024265))
            if (curInfo.ejbk.CanEdit())
                curInfo = this.GetFrame(1);

        if (curInfo != null && curInfo.ejbk.Value() == StringTable.cgza(1247103157) && curInfo.ejbk.CanEdit())
        {
            PropertyValue wrp = curInfo.ejbu()[StringTable.cgza(1247103616)];
            if (wrp != null && wrp.bmlt().cssb((Value2)Value2.TextSymbol166))
            {
                AttributeBuilder pb = new AttributeBuilder(tpl);
                pb.crpz(wrp);
                pb.crpz(curInfo.ejbu()[StringTable.cgza(1247103008)]);
                pb.crpz(curInfo.ejbu()[StringTable.cgza(1247618061)]);
                pb.crpz(curInfo.ejbu()[StringTable.cgza(1247615968)]);
                pb.crpz(curInfo.ejbu()[StringTable.cgza(1247615929)]);
                pb.crpz(curInfo.ejbu()[StringTable.cgza(1247104941)]);

                r = pb.crpz();
            }
        }

        return r;
    }

    private bool IsTopInlineOpen()
    {
        return IsInlineName(this.GetTopElement()) && !this.IsTopFrameTerminal();
    }

    private bool IsTopInlineTerminal()
    {
        return IsInlineName(this.GetTopElement()) && this.IsTopFrameTerminal();
    }

    private static bool IsInlineName(IEditableNameTree node)
    {
        // A null name is never inline. A single-character name matches when it is one of a, b, i,
        // p, s or u; longer names are compared with the string-table list.
        string name = node.Value();
        if (name == null)
            return false;

        if (name.Length == 1)
            return "abipsu".IndexOf(name[0]) >= 0;

        return name == StringTable.cgza(1247037694)
            || name == StringTable.cgza(1247103568)
            || name == StringTable.cgza(1247609172)
            || name == StringTable.cgza(1247571635)
            || name == StringTable.cgza(1247609154)
            || name == StringTable.cgza(1247618075)
            || name == StringTable.cgza(1247609144)
            || name == StringTable.cgza(1247609143)
            || name == StringTable.cgza(1247609134)
            || name == StringTable.cgza(1247609125)
            || name == StringTable.cgza(1247609116)
            || name == StringTable.cgza(1247609099)
            || name == StringTable.cgza(1247650274)
            || name == StringTable.cgza(1247031593)
            || name == StringTable.cgza(1247037715)
            || name == StringTable.cgza(1247593119)
            || name == StringTable.cgza(1247613272)
            || name == StringTable.cgza(1247103157)
            || name == StringTable.cgza(1247037734)
            || name == StringTable.cgza(1247609090)
            || name == StringTable.cgza(1247257037);
    }

    private ElementFrame FindParentFrame()
    {
        // Null on an empty stack; see PushFrame for how the result is used.
        ElementFrame parentInfo = null;
        if (frames.Count > 0)
        {
            ElementFrame prevInfo = frames[frames.Count - 1];
            parentInfo = prevInfo.ejbm ? prevInfo : prevInfo.ejbl;
        }
        return parentInfo;
    }

    private void PushContext()
    {
        // The previous context carries forward unless this frame sets the property that
        // ApplyCascadedFloat also checks, in which case a new ElementContext starts. Either way,
        // dzjl derives the pushed context from the top frame's properties.
        ElementContext displayTracker = contexts.Count > 0 && this.GetTopFrame().ejbu()[StringTable.cgza(1247194453)] == null
            ? contexts.Peek()
            : new ElementContext();

        displayTracker = displayTracker.dzjl(this.GetTopFrame().ejbu(), enableImageLoadingEvents);
        contexts.Push(displayTracker);
    }

    private void PushBorder(bool isTableNode)
    {
        // Terminal frames and table nodes start from a fresh bsfm border. Other frames use the
        // resolved border, or the previous one when bsfz is true and one exists. Exactly one entry
        // is pushed either way.
        if ((this.GetTopFrame().ejbm || isTableNode))
        {
            borders.Push(BorderInfo.bsfm());
            return;
        }
        BorderInfo enabledProperties = metaHandler.epak(this.GetTopFrame().ejbu());
        if (enabledProperties.bsfz() && borders.Count > 0)
            enabledProperties = borders.Peek();
        borders.Push(enabledProperties);
    }

    private ElementFrame GetFrame(int k)
    {
        // k counts down from the top: with three frames, k = 0 gives index 2, k = 2 gives index 0,
        // and k = 3 gives -1, which returns null.
        int index = frames.Count - 1 - k;
        if (index < 0 || index >= frames.Count)
            return null;
        else
            return frames[index];
    }

    private void UpdateIndent(ElementFrame info, bool entering)
    {
        // Acts only when ReadFlag reports Changed. Entering and leaving read the same frame, so
        // each add here is matched by one shrink. Entering adds 1 for a Nested ejbo and 0
        // otherwise; leaving calls djhq with djhx() minus one.
        if (BorderHelper2.ReadFlag(info.ejbu(), info.ejbm) == ChangeKind.Changed)
        {
            if (entering)
            {
                if (info.ejbo == BorderKindEnum.Nested)
                    indexList.djhr(1);
                else
                    indexList.djhr(0);
            }
            else
            {
                indexList.djhq(indexList.djhx() - 1);
            }
        }
    }

    private void ApplyCounters(PropertyBag2 ps)
    {
        StyleHelper.axyp(ps).axyp(counters);
    }

    private ElementId GetCurrentLevel()
    {
        // Element when the stack is empty, otherwise the level stored first in the top frame.
        ElementFrame top = this.GetFrame(0);
        if (top == null)
            return ElementId.Element;
        return top.GetFirstItem();
    }

    internal PropertyBag2 GetMatchingEntryAttributes()
    {
        // Collects the shared styles whose selector accepts the top element's attribute value. No
        // match gives PropertyBag2.byxq; a single match, or a value StringHelper.dwlf rejects,
        // uses the first match alone.
        if (this.IsStackEmpty())
            return PropertyBag2.byxq;

        string pseudoClass = this.GetTopAttributes().byxv(StringTable.cgza(1247259847));

        List<ConfigEntry> list = new List<ConfigEntry>();
        foreach (ConfigEntry entry in sharedStyles)
        {
            if (entry.dgod().bwgn(pseudoClass))
                list.Add(entry);
        }

        if (list.Count == 0)
            return PropertyBag2.byxq;

        if (!StringHelper.dwlf(pseudoClass) || list.Count == 1)
            return engine.fbjk(list[0].dgoe());

        // With several matches, entries whose bwgn() is true are gathered separately and added
        // after all the others, so their properties come last in the merged set.
        AttributeBuilder linkStateProps = new AttributeBuilder();
        AttributeBuilder nonLinkStateProps = new AttributeBuilder();
        foreach (ConfigEntry info in list)
        {
            if (info.dgod().bwgn())
                linkStateProps.crpy((IEnumerable<PropertyValue>)info.dgoe());
            else
                nonLinkStateProps.crpy((IEnumerable<PropertyValue>)info.dgoe());
        }

        nonLinkStateProps.crpy((IEnumerable<PropertyValue>)linkStateProps.crpz());

        return engine.fbjk(nonLinkStateProps.crpz());
    }

    internal PropertyValue GetParentAttribute()
    {
        // Needs a frame below the top; with one frame or none, null is returned.
        if (frames.Count <= 1)
            return null;
        return frames[frames.Count - 2].ejbu()[StringTable.cgza(1247614536)];
    }

    private PropertyBag2 CreateStyleProperties(string op)
    {
        // A StyleReference with the given name is resolved by the style manager, then processed by
        // the engine like every cached property set.
        IEditableNameTree fake = new StyleReference(op);
        PropertyBag2 ps = this.styleManager.dxqc((INameTree)fake);
        return this.engine.fbjk(ps);
    }

    private void BuildSharedProperties()
    {
        // Properties from all rule sets are merged per selector key in rule-set order, so a key
        // shared by several rule sets collects all their properties. Each merged set is processed
        // by the engine once.
        Dictionary<string, AttributeBuilder> propListsTemp = new Dictionary<string, AttributeBuilder>();
        foreach (CssRuleEntry ruleSet in this.ruleSets)
        {
            foreach (ClassSelectorFactory key in ruleSet.afmp())
            {
                AttributeBuilder propList;
                if (!propListsTemp.TryGetValue(key.zrw(), out propList))
                {
                    propList = new AttributeBuilder();
                    propListsTemp.Add(key.zrw(), propList);
                }
                propList.crpz((IEnumerable<PropertyValue>)ruleSet.afmq());
            }
        }

        // Cleared first so that Add, which throws on an existing key, starts from an empty map.
        this.sharedProperties.Clear();
        foreach (KeyValuePair<string, AttributeBuilder> var in propListsTemp)
        {
            PropertyBag2 props = var.Value.crpz();
            props = this.engine.fbjk(props);
            this.sharedProperties.Add(var.Key, props);
        }
    }

    private PropertyBag2 ApplyCascadedFloat(IEditableNameTree elem, PropertyBag2 tpl)
    {
        PropertyBag2 r = tpl;

        // A value is taken from an ancestor frame only when the template lacks this property.
        if (tpl[StringTable.cgza(1247194453)] == null)
        {
            PropertyValue pInfo = this.FindCascadedFloat();
            if (pInfo != null)
            {
                AttributeBuilder pb = new AttributeBuilder(tpl);
                pb.crpx(pInfo);
                r = pb.crpz();
            }
        }

        return r;
    }

    private PropertyValue FindCascadedFloat()
    {
        // Scans from the top down to index 2, so the two bottom frames are never checked; with
        // five frames it checks indices 4, 3 and 2. A frame whose node has more than one child
        // ends the search with null before its own value is read.
        for (int i = frames.Count - 1; i >= 2; --i)
        {
            ElementFrame info = frames[i];

            if (info.ejbk.Children().Length > 1)
                return null;

            PropertyValue fv = info.ejbu()[StringTable.cgza(1247194453)];
            if (fv != null)
                return fv;
        }
        return null;
    }
}
