/*
 * Computes style values for a tree of StyleNode elements and for page contexts. The constructor
 * numbers each registered PropertyRule and builds lookup tables between index, name and
 * CssProperty2 key. That index addresses values in every StyleScope and declaration collection.
 * BuildComputedStyle cascades matches from the base sheet, root sheet, document sheets, inline
 * style and override style into a new StyleScope. ComputeValue caches that scope on the element
 * per pseudo name and resolves one property at a time, inheriting from the nearest StyleNode
 * ancestor. Attach registers kind-11 rules, then walks the tree parent before child, building
 * styles and applying counter resets and increments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Aspose.Css.Model;

internal sealed class StyleResolver : IContainer2
{
    internal static readonly CultureInfo DefaultCulture = new CultureInfo(StringTable.GetString(1522949079));
    private IDocumentSession document;
    private readonly IStreamInfo streamInfo;
    /// <summary>
    /// Defaults to a null-object sink, so ComputeValue can report resolution exceptions through
    /// GetOptions before SetOptions is ever called.
    /// </summary>
    private IErrorSink errorSink = NullObserver.Create();
    private BuilderBase builder;
    private readonly List<IVisitor> visitors = new List<IVisitor>();
    private readonly ResourceLoader resourceLoader = new ResourceLoader();
    private NodeTranslator nodeTranslator;
    /// <summary>
    /// Receives kind-11 rules from RegisterRules and is handed out by GetStyles. It is built over
    /// resourceLoader in the constructor.
    /// </summary>
    private NameKeyedCache styleCache;
    private SystemFontCache fontCache;
    /// <summary>
    /// Parallel tables, all filled in the constructor's single loop. A rule's position in the
    /// registry list is the property index used throughout this class.
    /// </summary>
    private NamedDictionary<int> indexByName;
    private IntKeyedTable<PropertyRule> ruleByIndex;
    private DefaultedDictionary<CssProperty2, PropertyRule> ruleByKey;
    private DefaultedDictionary<CssProperty2, int> indexByKey;
    private DefaultedDictionary<int, CssProperty2> keyByIndex;
    private IntKeyedTable<bool> importantByIndex;
    /// <summary>
    /// Optional sheets set by SetBase and SetRoot. When they are null or have no rules,
    /// BuildComputedStyle leaves them out of the cascade.
    /// </summary>
    private IStreamReader baseSheet;
    private IStreamReader rootSheet;
    /// <summary>
    /// Index of the Float property, computed once. ComputeValue compares against it for one
    /// inheritance exception.
    /// </summary>
    private readonly int floatIndex;

    public StyleResolver(IDocumentSession session, IStreamInfo info)
    {
        document = session;
        streamInfo = info;
        // Every mapping in the loop below is set from the same i, which keeps index, name and key
        // consistent across the five tables.
        IList<PropertyRule> rules = new PropertyRuleRegistry().GetRules();
        indexByName = new NamedDictionary<int>(-1);
        ruleByIndex = new IntKeyedTable<PropertyRule>();
        ruleByKey = new DefaultedDictionary<CssProperty2, PropertyRule>();
        indexByKey = new DefaultedDictionary<CssProperty2, int>(-1);
        keyByIndex = new DefaultedDictionary<int, CssProperty2>();
        importantByIndex = new IntKeyedTable<bool>();
        for (int i = 0; i < rules.Count; i++)
        {
            ruleByIndex.Set(i, rules[i]);
            indexByName.Set(rules[i].GetName(), i);
            ruleByKey.Set(rules[i].GetBreakKind(), rules[i]);
            indexByKey.Set(rules[i].GetBreakKind(), i);
            keyByIndex.Set(i, rules[i].GetBreakKind());
            // A property is flagged in importantByIndex when its rule is a ParameterWriterBase.
            // IsImportant reads this flag.
            importantByIndex.Set(i, rules[i] is ParameterWriterBase);
        }

        styleCache = new NameKeyedCache(resourceLoader);
        fontCache = new SystemFontCache();
        nodeTranslator = new NodeTranslator(this);
        // Must run after the loop, because GetIndexByKey reads indexByKey, which is empty before
        // it.
        floatIndex = GetIndexByKey(CssProperty2.Float);
    }

    public IDocumentSession GetRoot()
    {
        return document;
    }

    IStreamInfo IContainer2.GetContext()
    {
        return streamInfo;
    }

    public ResourceAdapter GetHostElement()
    {
        // Hard cast that throws InvalidCastException when the IStreamInfo given to the constructor
        // is not a ResourceAdapter. OpenWith and every medium test go through it.
        return (ResourceAdapter)streamInfo;
    }

    public IErrorSink GetOptions()
    {
        return errorSink;
    }

    /// <summary>
    /// Replacing the sink changes where ComputeValue and ComputeGlobalValue report exceptions
    /// thrown by ResolveValue.
    /// </summary>
    public void SetOptions(IErrorSink sink)
    {
        errorSink = sink;
    }

    public BuilderBase GetSettings()
    {
        return builder;
    }

    public void SetSettings(BuilderBase value)
    {
        builder = value;
    }

    public IPropertyMap GetStyles()
    {
        return styleCache;
    }

    public SystemFontCache GetViewport()
    {
        return fontCache;
    }

    public void AddVisitor(IVisitor visitor)
    {
        visitors.Add(visitor);
    }

    public void RemoveVisitor(IVisitor visitor)
    {
        visitors.Remove(visitor);
    }

    /// <summary>
    /// Each Open overload parses with a new TemplateCompiler bound to this resolver. The
    /// IConfigNode overload also passes the node as owner and parses the node's own text.
    /// </summary>
    public IStreamReader Open(string text)
    {
        TemplateCompiler compiler = new TemplateCompiler(this);
        return compiler.ParseText(text);
    }

    public IStreamReader Open(IConfigNode node)
    {
        TemplateCompiler compiler = new TemplateCompiler(this, node);
        return compiler.ParseText(node.GetText());
    }

    public IStreamReader Open(Stream stream)
    {
        TemplateCompiler compiler = new TemplateCompiler(this);
        return compiler.ParseStream(stream);
    }

    public IStreamReader OpenWith(string url, IConfigNode owner)
    {
        // The URL is loaded through the host's stream source. Null or zero-length data returns
        // null rather than an empty sheet.
        EncodedBytes content = GetHostElement().GetStreamSource().LoadResource(this, new StringEventArgs(url));
        if (content.GetData() != null && content.GetData().Length != 0)
        {
            // Falls back to UTF-8 when the loaded content carries no encoding.
            string text = (content.GetEncoding() ?? Encoding.UTF8).GetString(content.GetData());
            TemplateCompiler compiler = new TemplateCompiler(this, owner);
            IStreamReader sheet = compiler.ParseText(text);
            ((ExecutionScope2)sheet).SetLocation(url);
            return sheet;
        }

        return null;
    }

    public IStringList2 Resolve(string text, IConfigNode owner)
    {
        // Null or empty text skips parsing and yields a ParentAwareNode over a new, empty
        // StyleScope.
        if (string.IsNullOrEmpty(text))
        {
            return new ParentAwareNode(new StyleScope(this), owner, this);
        }

        TemplateCompiler compiler = new TemplateCompiler(this, owner);
        return compiler.ParseTextToValue(text);
    }

    public IStringList2 Resolve(StyleNode element)
    {
        return new LoaderWrapper(this);
    }

    public int GetPropertyIndex(CssProperty2 key)
    {
        // Maps key to rule name through ruleByKey, then maps the name to its index. A name missing
        // from indexByName gives -1, the value that table was built with.
        return GetIndexByName(GetNameByKey(key));
    }

    /// <summary>
    /// Builds the element's StyleScope for this pseudo name the first time it is asked for. It then
    /// resolves the one index and stores the result, so a repeat call returns the stored value at
    /// once. A null element is handed to the page-level ComputeGlobalValue.
    /// </summary>
    public ValueCodeBase ComputeValue(StyleNode element, string pseudo, int index)
    {
        if (element == null)
        {
            return ComputeGlobalValue(pseudo, index);
        }

        // Styles are cached per element and pseudo name. The first request pays for the full
        // cascade in BuildComputedStyle.
        StyleScope scope = element.GetStyle(pseudo);
        if (scope == null)
        {
            scope = BuildComputedStyle((IScopedConfig)element, pseudo);
            element.SetStyle(pseudo, scope);
        }

        ValueCodeBase value = scope.GetValue(index);
        // Once an index is marked resolved, the stored value is returned as is, even when it is
        // null.
        if (scope.IsResolved(index))
        {
            return value;
        }

        PropertyRule rule = GetPropertyByIndex(index);
        // Nearest StyleNode among the owners, or null at the top of the tree. A null parent sends
        // both missing and inherit values to the rule default.
        StyleNode parent = FindElementAncestor((IScopedConfig)element);
        if (pseudo != null)
        {
            if (pseudo.Equals(CssValues.CssValueSet.FirstLetter.Serialize()) || pseudo.Equals(CssValues.CssValueSet.FirstLine.Serialize()))
            {
                parent = element;
            }
        }

        // A missing cascaded value takes the rule default when the rule is not inherited or there
        // is no parent. Otherwise the value comes from the parent, and the index is marked
        // inherited on this scope.
        if (value == null)
        {
            if (!rule.IsInherited() || parent == null)
            {
                value = rule.GetDefaultValue();
            }
            else if (floatIndex == index && ((IScopedConfig)element).GetName6() == StringTable.GetString(1522949083))
            {
                value = rule.GetDefaultValue();
            }
            else
            {
                scope.SetInherited(index, true);
                // On first-letter or first-line the parent is the element itself, so its plain
                // style (null pseudo) is read.
                if (pseudo != null && (pseudo.Equals(CssValues.CssValueSet.FirstLetter.Serialize()) || pseudo.Equals(CssValues.CssValueSet.FirstLine.Serialize())))
                {
                    value = ComputeValue(parent, null, index);
                }
                else
                {
                    value = ComputeValue(parent, pseudo, index);
                }
            }
        }
        else if (ReferenceEquals(value, CssValues.CssValueSet.Inherit))
        {
            if (parent != null)
            {
                scope.SetInherited(index, true);
                if (pseudo != null && (pseudo.Equals(CssValues.CssValueSet.FirstLetter.Serialize()) || pseudo.Equals(CssValues.CssValueSet.FirstLine.Serialize())))
                {
                    value = ComputeValue(parent, null, index);
                }
                else
                {
                    value = ComputeValue(parent, pseudo, index);
                }
            }
            else
            {
                value = rule.GetDefaultValue();
            }
        }

        try
        {
            // Every path, including defaults and inherited values, passes through the rule's
            // ResolveValue before being stored.
            value = rule.ResolveValue(element, this, pseudo, scope, value, index);
        }
        catch (Exception ex)
        {
            GetOptions().OnFinished(ErrorFactory.CreateError(ex));
            // On failure the exception goes to the error sink, and resolution is retried with the
            // rule default. This retry is outside the try, so an exception from it reaches the
            // caller.
            value = rule.ResolveValue(element, this, pseudo, scope, rule.GetDefaultValue(), index);
        }

        // Storing the value together with the resolved flag is what lets the check at the top
        // return it on the next call.
        scope.SetValue(index, value);
        scope.SetResolved(index, true);
        return value;
    }

    /// <summary>
    /// Page-level counterpart of ComputeValue. The scope is built by BuildPageStyle and cached on
    /// the root session under the page name. There is no inheritance step, and rules resolve with a
    /// null element.
    /// </summary>
    public ValueCodeBase ComputeGlobalValue(string pseudo, int index)
    {
        StyleScope scope = GetRoot().GetResource(pseudo);
        if (scope == null)
        {
            scope = BuildPageStyle(pseudo);
            GetRoot().SetResource(pseudo, scope);
        }

        ValueCodeBase value = scope.GetValue(index);
        if (scope.IsResolved(index))
        {
            return value;
        }

        PropertyRule rule = GetPropertyByIndex(index);
        try
        {
            value = rule.ResolveValue(null, this, pseudo, scope, value, index);
        }
        catch (Exception ex)
        {
            GetOptions().OnFinished(ErrorFactory.CreateError(ex));
            value = rule.ResolveValue(null, this, pseudo, scope, rule.GetDefaultValue(), index);
        }

        scope.SetValue(index, value);
        scope.SetResolved(index, true);
        return value;
    }

    /// <summary>
    /// Walks the GetOwner links starting from the config's owner, so the config itself is never
    /// returned. Owners that are not StyleNode are skipped.
    /// </summary>
    public static StyleNode FindElementAncestor(IScopedConfig config)
    {
        for (IConfigNode node = config.GetOwner(); node != null; node = node.GetOwner())
        {
            if (node is StyleNode element)
            {
                return element;
            }
        }

        return null;
    }

    /// <summary>
    /// Does nothing unless the session is an IDocumentModel with a root. Kind-11 rules are
    /// registered before any styles are built on the tree.
    /// </summary>
    public void Attach(IDocumentSession session)
    {
        if (!(session is IDocumentModel model))
        {
            return;
        }

        if (model.GetRoot() == null)
        {
            return;
        }

        RegisterRules(session);
        Attach(model.GetRoot());
    }

    /// <summary>
    /// Builds three page styles afresh on every call and does not use the root-session cache that
    /// ComputeGlobalValue relies on. The page names come from the enum names.
    /// </summary>
    public Dictionary<PseudoElementType, StyleScope> GetPseudoElements()
    {
        return new Dictionary<PseudoElementType, StyleScope>
        {
            { PseudoElementType.First, BuildPageStyle(TypeHandlerRegistry.GetEnumName<PseudoElementType>(PseudoElementType.First)) },
            { PseudoElementType.Left, BuildPageStyle(TypeHandlerRegistry.GetEnumName<PseudoElementType>(PseudoElementType.Left)) },
            { PseudoElementType.Right, BuildPageStyle(TypeHandlerRegistry.GetEnumName<PseudoElementType>(PseudoElementType.Right)) },
        };
    }

    /// <summary>
    /// Scans only top-level kind-6 rules in the root cache's stream readers, not rules reached
    /// through kind 3 or kind 4, and skips entries that are not IStreamReader. It returns true at
    /// the first selector that matches the enum's ToString().
    /// </summary>
    public bool HasPseudoElement(PseudoElementType type)
    {
        foreach (INodeLink link in GetRoot().GetCache())
        {
            if (!(link is IStreamReader sheet))
            {
                continue;
            }

            foreach (IPacket rule in sheet.GetSource2())
            {
                if (rule.GetKind() == 6)
                {
                    if (rule is ChildSection page && page != null)
                    {
                        foreach (ProcessorBase2 selector in page.GetItems())
                        {
                            if (selector.Matches(null, type.ToString()))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    public IValueScope CreateReader(StyleNode element)
    {
        return new ValueScope((IScopedConfig)element);
    }

    /// <summary>
    /// The parsed sheet feeds every later BuildComputedStyle call. Nothing here clears styles
    /// already cached on nodes.
    /// </summary>
    public void SetBase(string text)
    {
        baseSheet = Open(text);
    }

    public void SetRoot(string text)
    {
        rootSheet = Open(text);
    }

    public void Attach(StyleNode element)
    {
        Attach(element as IScopedConfig);
    }

    internal string GetNameByIndex(int index)
    {
        return ruleByIndex.Get(index).GetName();
    }

    internal string GetNameByKey(CssProperty2 key)
    {
        return ruleByKey.Get(key).GetName();
    }

    internal int GetIndexByName(string name)
    {
        return indexByName.Get(name);
    }

    internal int GetIndexByKey(CssProperty2 key)
    {
        return indexByKey.Get(key);
    }

    internal CssProperty2 GetKeyByIndex(int index)
    {
        return keyByIndex.Get(index);
    }

    internal int GetPropertyCount()
    {
        return ruleByIndex.Count();
    }

    internal PropertyRule GetPropertyByIndex(int index)
    {
        return ruleByIndex.Get(index);
    }

    /// <summary>
    /// Returns null for a name that is not registered, detected through the -1 default of
    /// indexByName.
    /// </summary>
    internal PropertyRule GetPropertyByName(string name)
    {
        int index = indexByName.Get(name);
        if (index == -1)
        {
            return null;
        }

        return ruleByIndex.Get(index);
    }

    internal PropertyRule GetPropertyByKey(CssProperty2 key)
    {
        return ruleByKey.Get(key);
    }

    internal bool IsImportant(int index)
    {
        return importantByIndex.Get(index);
    }

    /// <summary>
    /// The cascade runs in this order: base normal, root normal, NodeTranslator output (plain style
    /// only), document normal, inline, flagged overrides, then document, root and base important.
    /// Each SetValue overwrites, so the later source wins for an index. For example, an index set
    /// by a normal document rule is overwritten by an inline value, and an important document rule
    /// overwrites that again.
    /// </summary>
    internal StyleScope BuildComputedStyle(IScopedConfig element, string pseudo)
    {
        StyleScope scope = new StyleScope(this);
        RuleMatchList documentMatches = null;
        RuleMatchList baseMatches = null;
        RuleMatchList rootMatches = null;
        NamedPropertyCollection overrides = null;
        // GetMetadata must return an IDocumentSession or null, or this cast throws.
        IDocumentSession session = (IDocumentSession)element.GetMetadata();
        StyleNode node = (StyleNode)element;
        // Sheets with no rules are skipped, so no match list is built for them.
        if (baseSheet != null && baseSheet.GetSource2().Count() != 0L)
        {
            baseMatches = CollectMatches(baseSheet, element, pseudo);
        }

        if (rootSheet != null && rootSheet.GetSource2().Count() != 0L)
        {
            rootMatches = CollectMatches(rootSheet, element, pseudo);
        }

        if (session != null)
        {
            documentMatches = CollectMatches(session.GetCache(), element, pseudo);
        }

        if (session != null)
        {
            // Only override entries whose flag is true are applied further down.
            overrides = (NamedPropertyCollection)session.GetOverrideStyle(element, pseudo);
        }

        NamedPropertyCollection inline = (NamedPropertyCollection)node.GetInlineStyle();
        if (baseMatches != null && baseMatches.Count() != 0)
        {
            ApplyMatches(scope, baseMatches, false);
        }

        if (rootMatches != null && rootMatches.Count() != 0)
        {
            ApplyMatches(scope, rootMatches, false);
        }

        if (pseudo == null)
        {
            NamedPropertyCollection translated = nodeTranslator.Translate(element);
            for (int count = translated.Count(), i = 0; i < count; i++)
            {
                int index = translated.GetIndexAt(i);
                // NodeTranslator output lands between the root and document normal passes and
                // never sets the important flag.
                scope.SetValue(index, translated.GetValueAt(i));
            }
        }

        if (documentMatches != null && documentMatches.Count() != 0)
        {
            ApplyMatches(scope, documentMatches, false);
        }

        if (pseudo != null)
        {
            // When building a pseudo style, one named entry is removed from the inline collection
            // before that collection is applied.
            inline.Remove(StringTable.GetString(1522936161));
        }

        if (inline.Count() != 0)
        {
            for (int count = inline.Count(), i = 0; i < count; i++)
            {
                int index = inline.GetIndexAt(i);
                scope.SetValue(index, inline.GetValueAt(i));
                // Inline entries keep their own flag, while overrides are always stored as
                // important.
                scope.SetImportant(index, inline.IsFlaggedAt(i));
            }
        }

        for (int i = 0; overrides != null && i < overrides.Count(); i++)
        {
            if (overrides.IsFlaggedAt(i))
            {
                int index = overrides.GetIndexAt(i);
                scope.SetValue(index, overrides.GetValueAt(i));
                scope.SetImportant(index, true);
            }
        }

        // The important passes run in reverse source order, so base important declarations
        // override root and document ones.
        if (documentMatches != null && documentMatches.Count() != 0)
        {
            ApplyMatches(scope, documentMatches, true);
        }

        if (rootMatches != null && rootMatches.Count() != 0)
        {
            ApplyMatches(scope, rootMatches, true);
        }

        if (baseMatches != null && baseMatches.Count() != 0)
        {
            ApplyMatches(scope, baseMatches, true);
        }

        return scope;
    }

    /// <summary>
    /// Concatenates each sheet's matches in sheet order. Because SortBySpecificity keeps ties in
    /// order, a later sheet wins when specificity is equal.
    /// </summary>
    private RuleMatchList CollectMatches(IItemList2 sheets, IScopedConfig element, string pseudo)
    {
        RuleMatchList matches = new RuleMatchList();
        foreach (IStreamReader sheet in sheets)
        {
            RuleMatchList sheetMatches = CollectMatches(sheet, element, pseudo);
            if (sheetMatches.Count() != 0)
            {
                matches.AddRange(sheetMatches);
            }
        }

        return matches;
    }

    /// <summary>
    /// Collects selector matches for one element from one sheet. Kind-1 rules are tested selector
    /// by selector. Kind-3 rules recurse into their tree when it exists and their metadata is empty
    /// or matches the host medium. Kind-4 rules contribute their nested kind-1 rules when their
    /// shared state matches the medium. Other kinds are ignored.
    /// </summary>
    private RuleMatchList CollectMatches(IStreamReader sheet, IScopedConfig element, string pseudo)
    {
        RuleMatchList matches = new RuleMatchList();
        foreach (IPacket rule in sheet.GetSource2())
        {
            switch (rule.GetKind())
            {
                case 1:
                    if (rule.GetKind() == 1)
                    {
                        ReferenceNode styleRule = (ReferenceNode)rule;
                        foreach (ProcessorBase2 selector in styleRule.Context())
                        {
                            // With no pseudo, only selectors whose IsComplete() is false are
                            // tried. With KindGlobal or KindLocal, only complete selectors are
                            // tried, and any other pseudo name tries every selector. For example,
                            // KindLocal passes the first test and then needs IsComplete() to be
                            // true.
                            if (pseudo != null || !selector.IsComplete())
                            {
                                if (pseudo == null || ((!(pseudo == ValueScope.KindGlobal)) && (!(pseudo == ValueScope.KindLocal)) || selector.IsComplete()))
                                {
                                    if (selector.Matches(element, pseudo))
                                    {
                                        matches.Add(new RuleMatch(selector, styleRule));
                                    }
                                }
                            }
                        }
                    }

                    break;
                case 3:
                    Reference reference = (Reference)rule;
                    if (reference.GetTree() != null)
                    {
                        var applies = true;
                        if (reference.Metadata().Count() != 0L)
                        {
                            applies = reference.Metadata().MatchesMedium(GetHostElement().GetHeader().GetMedium());
                        }

                        if (applies)
                        {
                            RuleMatchList imported = CollectMatches(reference.GetTree(), element, pseudo);
                            if (imported.Count() != 0)
                            {
                                matches.AddRange(imported);
                            }
                        }
                    }

                    break;
                case 4:
                {
                    NodeSection media = (NodeSection)rule;
                    if (media.GetSharedState().MatchesMedium(GetHostElement().GetHeader().GetMedium()))
                    {
                        foreach (IPacket nested in media.GetFontMetrics())
                        {
                            if (nested.GetKind() == 1)
                            {
                                ReferenceNode nestedRule = (ReferenceNode)nested;
                                foreach (ProcessorBase2 nestedSelector in nestedRule.Context())
                                {
                                    // Nested rules use a different filter from top-level ones:
                                    // with no pseudo every selector is tried, and with a pseudo
                                    // only complete ones are.
                                    if (pseudo == null || nestedSelector.IsComplete())
                                    {
                                        if (nestedSelector.Matches(element, pseudo))
                                        {
                                            matches.Add(new RuleMatch(nestedSelector, nestedRule));
                                        }
                                    }
                                }
                            }
                        }
                    }

                    break;
                }
            }
        }

        return matches;
    }

    /// <summary>
    /// Collects page matches for a page name. Kind-3 recursion works as in CollectMatches. Kind-6
    /// rules nested in a matching kind 4 are added with no name test. A top-level kind-6 rule is
    /// added once if it has no selectors, plus once for each selector that matches pageName.
    /// </summary>
    private RuleMatchList CollectPageMatches(IStreamReader sheet, string pageName)
    {
        RuleMatchList matches = new RuleMatchList();
        foreach (IPacket rule in sheet.GetSource2())
        {
            switch (rule.GetKind())
            {
                case 3:
                    Reference reference = (Reference)rule;
                    if (reference.GetTree() != null)
                    {
                        var applies = true;
                        if (reference.Metadata().Count() != 0L)
                        {
                            applies = reference.Metadata().MatchesMedium(GetHostElement().GetHeader().GetMedium());
                        }

                        if (applies)
                        {
                            RuleMatchList imported = CollectPageMatches(reference.GetTree(), pageName);
                            if (imported.Count() != 0)
                            {
                                matches.AddRange(imported);
                            }
                        }
                    }

                    break;
                case 4:
                {
                    NodeSection media = (NodeSection)rule;
                    if (media.GetSharedState().MatchesMedium(GetHostElement().GetHeader().GetMedium()))
                    {
                        foreach (IPacket nested in media.GetFontMetrics())
                        {
                            if (nested.GetKind() == 6)
                            {
                                // A match without a selector keeps specificity 0, so it sorts
                                // ahead of any selector match.
                                matches.Add(new RuleMatch(nested));
                            }
                        }
                    }

                    break;
                }
                case 6:
                {
                    ChildSection page = (ChildSection)rule;
                    if (page.GetItems().GetItemCount() == 0)
                    {
                        matches.Add(new RuleMatch(rule));
                    }

                    foreach (ProcessorBase2 selector in page.GetItems())
                    {
                        if (selector.Matches(null, pageName))
                        {
                            matches.Add(new RuleMatch(selector, page));
                        }
                    }

                    break;
                }
            }
        }

        return matches;
    }

    /// <summary>
    /// Sorts the list in place by ascending specificity and writes each match's declarations in
    /// that order, so the higher specificity wins. Only declarations whose flag equals important
    /// are written. Kind-1 declarations come from IReferenceHolder.Target and kind-6 declarations
    /// from IHyperlink.GetDestination, and other kinds contribute nothing.
    /// </summary>
    private void ApplyMatches(StyleScope scope, RuleMatchList matches, bool important)
    {
        // The sort reorders the caller's list, which is passed unchanged to both the normal and
        // the important pass.
        matches.SortBySpecificity();
        foreach (RuleMatch match in matches)
        {
            NamedPropertyCollection declarations = null;
            if (match.GetRule().GetKind() == 1)
            {
                declarations = (NamedPropertyCollection)(((IReferenceHolder)match.GetRule()).Target());
            }
            else if (match.GetRule().GetKind() == 6)
            {
                declarations = (NamedPropertyCollection)(((IHyperlink)match.GetRule()).GetDestination());
            }

            if (declarations != null)
            {
                for (int i = 0; i < declarations.Count(); i++)
                {
                    int index = declarations.GetIndexAt(i);
                    if (important == declarations.IsFlaggedAt(i))
                    {
                        ValueCodeBase value = declarations.GetValueAt(i);
                        // A string literal from a rule with a header path is prefixed with that
                        // path up to and including its last slash. For example, path a/b/s.css
                        // with raw value x.png gives a/b/x.png. With no slash, LastIndexOf returns
                        // -1, the prefix is empty and the value is rebuilt unchanged.
                        if (value is StringLiteral && match.GetRule().GetHeader().GetPath() != null)
                        {
                            StringLiteral literal = value as StringLiteral;
                            int slash = match.GetRule().GetHeader().GetPath().LastIndexOf('/');
                            value = new StringLiteral(match.GetRule().GetHeader().GetPath().Substring(0, slash = slash + 1) + literal.GetRawValue());
                        }

                        scope.SetValue(index, value);
                        scope.SetImportant(index, declarations.IsFlaggedAt(i));
                    }
                }
            }
        }
    }

    /// <summary>
    /// The foreach casts every root cache entry to IStreamReader, so any other entry type throws
    /// InvalidCastException. Normal and then important declarations are applied from one list,
    /// which the first call has already sorted.
    /// </summary>
    private StyleScope BuildPageStyle(string pageName)
    {
        StyleScope scope = new StyleScope(this);
        RuleMatchList matches = new RuleMatchList();
        foreach (IStreamReader sheet in GetRoot().GetCache())
        {
            RuleMatchList sheetMatches = CollectPageMatches(sheet, pageName);
            if (sheetMatches.Count() != 0)
            {
                matches.AddRange(sheetMatches);
            }
        }

        ApplyMatches(scope, matches, false);
        ApplyMatches(scope, matches, true);
        return scope;
    }

    /// <summary>
    /// Builds an element's plain style, applies its counters and then recurses into child elements.
    /// This makes a parent's styles and counters exist before its children are visited.
    /// </summary>
    private void Attach(IScopedConfig element)
    {
        StyleScope scope;
        if (element is StyleNode node)
        {
            scope = node.GetStyle(null);
            if (scope == null)
            {
                scope = BuildComputedStyle(element, null);
                node.SetStyle(null, scope);
            }

            int displayIndex = GetIndexByKey(CssProperty2.Display);
            ValueCodeBase display = scope.GetValue(displayIndex);
            // Elements whose display is the None value get no counter processing, neither for the
            // plain style nor for the two pseudo styles.
            if (!ReferenceEquals(CssValues.CssValueSet.None, display))
            {
                int resetIndex = GetIndexByKey(CssProperty2.CounterReset);
                int incrementIndex = GetIndexByKey(CssProperty2.CounterIncrement);
                int contentIndex = GetIndexByKey(CssProperty2.Content);
                ValueCodeBase reset = scope.GetValue(resetIndex);
                if (reset != null)
                {
                    ApplyCounterResets(node, reset, null);
                }

                ValueCodeBase increment = scope.GetValue(incrementIndex);
                if (increment != null)
                {
                    ApplyCounterIncrements(node, increment, null);
                }

                // The KindGlobal and KindLocal styles are built and cached on the node even when
                // their content is unset.
                scope = node.GetStyle(ValueScope.KindGlobal);
                if (scope == null)
                {
                    scope = BuildComputedStyle(element, ValueScope.KindGlobal);
                    node.SetStyle(ValueScope.KindGlobal, scope);
                }

                // A pseudo style affects counters only when its content value is set.
                if (scope.GetValue(contentIndex) != null)
                {
                    reset = scope.GetValue(resetIndex);
                    if (reset != null)
                    {
                        ApplyCounterResets(node, reset, ValueScope.KindGlobal);
                    }

                    increment = scope.GetValue(incrementIndex);
                    if (increment != null)
                    {
                        ApplyCounterIncrements(node, increment, ValueScope.KindGlobal);
                    }
                }

                scope = node.GetStyle(ValueScope.KindLocal);
                if (scope == null)
                {
                    scope = BuildComputedStyle(element, ValueScope.KindLocal);
                    node.SetStyle(ValueScope.KindLocal, scope);
                }

                if (scope.GetValue(contentIndex) != null)
                {
                    reset = scope.GetValue(resetIndex);
                    if (reset != null)
                    {
                        ApplyCounterResets(node, reset, ValueScope.KindLocal);
                    }

                    increment = scope.GetValue(incrementIndex);
                    if (increment != null)
                    {
                        ApplyCounterIncrements(node, increment, ValueScope.KindLocal);
                    }
                }
            }

            StyleNode parent = FindElementAncestor(element);
            if (parent != null)
            {
                StyleScope parentScope = parent.GetStyle(null);
                if (parentScope != null)
                {
                    // Inherited properties that the parent's plain style holds but scope lacks are
                    // resolved now through ComputeValue, which caches them on the node's plain
                    // style.
                    for (int count = GetPropertyCount(), i = 0; i < count; i++)
                    {
                        ValueCodeBase parentValue = parentScope.GetValue(i);
                        ValueCodeBase ownValue = scope.GetValue(i);
                        if (parentValue != null && ownValue == null && GetPropertyByIndex(i).IsInherited())
                        {
                            ComputeValue(node, null, i);
                        }
                    }
                }
            }
        }

        // Children are walked from GetChild by following GetLast. Only nodes whose GetParent()
        // equals NodeKind2.Element are descended into.
        for (IConfigNode child = element.GetChild(); child != null; child = child.GetLast())
        {
            if (child.GetParent() == NodeKind2.Element)
            {
                Attach((IScopedConfig)child);
            }
        }
    }

    private void RegisterRules(IDocumentSession session)
    {
        foreach (IStreamReader sheet in session.GetCache())
        {
            RegisterRules(sheet);
        }
    }

    /// <summary>
    /// Registers kind-11 rules with styleCache and follows kind-3 trees under the same medium test
    /// used for matching. Rules inside kind 4 are not visited.
    /// </summary>
    private void RegisterRules(IStreamReader sheet)
    {
        foreach (IPacket rule in sheet.GetSource2())
        {
            switch (rule.GetKind())
            {
                case 3:
                    Reference reference = (Reference)rule;
                    if (reference.GetTree() != null)
                    {
                        if (reference.Metadata().Count() != 0L)
                        {
                            if (reference.Metadata().MatchesMedium(GetHostElement().GetHeader().GetMedium()))
                            {
                                RegisterRules(reference.GetTree());
                            }
                        }
                        else
                        {
                            RegisterRules(reference.GetTree());
                        }
                    }

                    break;
                case 11:
                    styleCache.Register((IRootWriter)rule);
                    break;
            }
        }
    }

    /// <summary>
    /// Reads a list of code-23 name records, each optionally followed by a code-1 number record. A
    /// name followed by a number calls SetDefault with record.GetInt(1), and a name without one
    /// calls the shorter SetDefault. For example, [a, 2, b] gives SetDefault(a, 2), then
    /// SetDefault(b) after the loop. [a, b, 3] gives SetDefault(a) when b arrives, then
    /// SetDefault(b, 3).
    /// </summary>
    private void ApplyCounterResets(StyleNode element, ValueCodeBase value, string pseudo)
    {
        if (ReferenceEquals(CssValues.CssValueSet.None, value))
        {
            return;
        }

        CounterScope counters = (CounterScope)element.GetCounters();
        // The value must be a ValueList of TypedRecord items, or these casts throw.
        IEnumerator<ValueCodeBase> items = ((ValueList)value).GetEnumerator();
        string name = null;
        while (items.MoveNext())
        {
            ValueCodeBase item = items.Current;
            TypedRecord record = (TypedRecord)item;
            if (ReferenceEquals(CssValues.CssValueSet.None, record))
            {
                // A None record ends the scan. A number with no pending name is ignored below.
                break;
            }

            if (record.GetCode2() == 23)
            {
                if (name != null)
                {
                    counters.SetDefault(name, pseudo);
                }

                name = record.GetStringValue();
            }
            else if (record.GetCode2() == 1 && name != null)
            {
                counters.SetDefault(name, record.GetInt(1), pseudo);
                name = null;
            }
        }

        // A name still pending at the end of the list gets the call without a number.
        if (name != null)
        {
            counters.SetDefault(name, pseudo);
        }
    }

    /// <summary>
    /// Uses the same name and number pairing as ApplyCounterResets but calls SetValue on the
    /// counter scope.
    /// </summary>
    private void ApplyCounterIncrements(StyleNode element, ValueCodeBase value, string pseudo)
    {
        if (ReferenceEquals(CssValues.CssValueSet.None, value))
        {
            return;
        }

        CounterScope counters = (CounterScope)element.GetCounters();
        IEnumerator<ValueCodeBase> items = ((ValueList)value).GetEnumerator();
        string name = null;
        while (items.MoveNext())
        {
            ValueCodeBase item = items.Current;
            TypedRecord record = (TypedRecord)item;
            if (ReferenceEquals(CssValues.CssValueSet.None, record))
            {
                break;
            }

            if (record.GetCode2() == 23)
            {
                if (name != null)
                {
                    counters.SetValue(name, pseudo);
                }

                name = record.GetStringValue();
            }
            else if (record.GetCode2() == 1 && name != null)
            {
                counters.SetValue(name, record.GetInt(1), pseudo);
                name = null;
            }
        }

        if (name != null)
        {
            counters.SetValue(name, pseudo);
        }
    }

    /// <summary>
    /// Pairs a matched rule with the selector that matched it. Specificity is the selector's
    /// GetLength(), or 0 when there is no selector.
    /// </summary>
    private sealed class RuleMatch
    {
        private int specificity;
        private ProcessorBase2 selector;
        private IPacket rule;

        public RuleMatch(IPacket rule)
        {
            this.rule = rule;
        }

        public RuleMatch(ProcessorBase2 selector, IPacket rule)
        {
            this.selector = selector;
            this.rule = rule;
            specificity = selector.GetLength();
        }

        public ProcessorBase2 GetSelector()
        {
            return selector;
        }

        public IPacket GetRule()
        {
            return rule;
        }

        public int GetSpecificity()
        {
            return specificity;
        }
    }

    private sealed class RuleMatchList : IEnumerable<RuleMatch>
    {
        private List<RuleMatch> items = new List<RuleMatch>();

        public IEnumerator<RuleMatch> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(RuleMatch match)
        {
            items.Add(match);
        }

        public int Count()
        {
            return items.Count;
        }

        internal void AddRange(RuleMatchList other)
        {
            foreach (RuleMatch match in other)
            {
                items.Add(match);
            }
        }

        /// <summary>
        /// Insertion sort into ascending specificity that keeps equal entries in input order,
        /// because the scan steps only past strictly greater ones. For example, specificities 2, 1,
        /// 2 become 1, 2, 2, with the first 2 still ahead of the second.
        /// </summary>
        internal void SortBySpecificity()
        {
            if (items.Count == 0)
            {
                return;
            }

            RuleMatch[] source = new RuleMatch[items.Count];
            items.CopyTo(source);
            items.Clear();
            // The first element seeds the rebuilt list. Each later element is inserted right after
            // the nearest earlier entry whose specificity is not greater.
            items.Insert(0, source[0]);
            for (int i = 1; i < source.Length; i++)
            {
                RuleMatch current = source[i];
                int specificity = current.GetSpecificity();
                int position = i - 1;
                while (position >= 0 && items[position].GetSpecificity() > specificity)
                {
                    position--;
                }

                items.Insert(position + 1, current);
            }
        }
    }
}
