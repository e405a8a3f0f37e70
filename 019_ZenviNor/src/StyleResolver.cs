/*
 * Computes style property values for elements of a document tree from the header's sheets, a
 * preset sheet, a template sheet, _captionRules, attribute entries and inline entries. The
 * constructor turns the handler list into parallel lookup tables keyed by handler position,
 * keyword and CssProperty, and that position is the property index every other method uses.
 * BuildComputedStyles and BuildRootStyles merge matched declarations into an ObjectFlagTable per
 * element and pseudo name, cached on the element's store or on the header. GetComputedValue then
 * resolves one index lazily, inheriting through ancestor stores and marking the slot as done,
 * while Attach walks the tree top-down to build tables and apply counter values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// One instance owns the property index tables and the preset and template sheets, so every table
/// it builds uses the same index numbering.
/// </summary>
internal sealed class StyleResolver : IDrawingSession
{
    /// <summary>
    /// Its GetHeader() supplies the document's sheets, and FindItem/AddItem hold the root-level
    /// tables keyed by pseudo name.
    /// </summary>
    private IResourceTable _header;

    /// <summary>
    /// GetHostAsElement reaches this holder through a cast to TextValueProperty2, and the
    /// conditional checks in CollectMatches, CollectNamedRules and RegisterSummaries go through
    /// that cast.
    /// </summary>
    private readonly IResourceHolder _styleSheet;

    private IDocumentWriter _limits;

    private CaptionRuleBuilder _captionRules;

    private NamedItemCache _namedItems;

    private FactoryRegistry _factories;

    /// <summary>
    /// Unknown keywords yield -1, the default given in the constructor, which GetProperty(string)
    /// turns into null.
    /// </summary>
    private Registry2<int> _indexByKeyword;

    /// <summary>
    /// A handler's position in the list from HandlerRegistry13 is the property index used as key in
    /// every ObjectFlagTable.
    /// </summary>
    private bhs<OperandBuilder> _handlersByIndex;

    private DefaultValueMap<CssProperty, OperandBuilder> _handlersByProperty;

    /// <summary>
    /// Unknown properties yield -1, the default given in the constructor.
    /// </summary>
    private DefaultValueMap<CssProperty, int> _indexByProperty;

    private DefaultValueMap<int, CssProperty> _propertyByIndex;

    /// <summary>
    /// True where the handler derives from PropertyWriterBase; read by IsInherited.
    /// </summary>
    private bhs<bool> _inheritedByIndex;

    /// <summary>
    /// Loaded by ApplyPreset. Its normal declarations are applied first and its important ones last
    /// in BuildComputedStyles, so its important declarations override all others.
    /// </summary>
    private IStreamLoader _presetSheet;

    /// <summary>
    /// Loaded by ApplyTemplate; sits between the preset sheet and the document's sheets in the
    /// cascade order.
    /// </summary>
    private IStreamLoader _templateSheet;

    /// <summary>
    /// Receives error objects through Detach when a handler fails to resolve a value; starts as the
    /// listener from NullEventListener.Create and can be replaced with SetDefaults.
    /// </summary>
    private IObserverHost _defaults = NullEventListener.Create();

    /// <summary>
    /// A List, so adding the same sink twice keeps two entries, and one RemoveBackground call
    /// removes only the first of them.
    /// </summary>
    private List<IPrimitiveSink> _backgrounds = new List<IPrimitiveSink>();

    private RuleFactory _ruleFactory = new RuleFactory();

    /// <summary>
    /// Cached so GetComputedValue can single out the Float property with an integer comparison.
    /// </summary>
    private readonly int _floatIndex;

    /// <summary>
    /// Each handler's list position becomes its index in all five maps: the handler at position 3
    /// is stored under index 3, its keyword maps to 3, and its value type maps both to the handler
    /// and to 3.
    /// </summary>
    public StyleResolver(IResourceTable header, IResourceHolder styleSheet)
    {
        _header = header;
        _styleSheet = styleSheet;
        IList<OperandBuilder> handlers = new HandlerRegistry13().GetHandlers();
        _indexByKeyword = new Registry2<int>(-1);
        _handlersByIndex = new bhs<OperandBuilder>();
        _handlersByProperty = new DefaultValueMap<CssProperty, OperandBuilder>();
        _indexByProperty = new DefaultValueMap<CssProperty, int>(-1);
        _propertyByIndex = new DefaultValueMap<int, CssProperty>();
        _inheritedByIndex = new bhs<bool>();
        for (int index = 0; index < handlers.Count; index++)
        {
            _handlersByIndex.Set(index, handlers[index]);
            _indexByKeyword.Set(handlers[index].Keyword(), index);
            _handlersByProperty.Set(handlers[index].GetValueType(), handlers[index]);
            _indexByProperty.Set(handlers[index].GetValueType(), index);
            _propertyByIndex.Set(index, handlers[index].GetValueType());
            _inheritedByIndex.Set(index, handlers[index] is PropertyWriterBase);
        }
        _namedItems = new NamedItemCache(_ruleFactory);
        _factories = new FactoryRegistry();
        _captionRules = new CaptionRuleBuilder(this);
        // Must run after the loop, because GetPropertyIndex reads _indexByProperty, which is empty
        // until then and would give -1.
        _floatIndex = GetPropertyIndex(CssProperty.Float);
    }

    /// <summary>
    /// Built once at type initialisation from a resource string and shared by all instances.
    /// </summary>
    internal static readonly CultureInfo Culture = new CultureInfo(ResourceStrings2.GetString(-923326589));

    [SpecialName]
    public IResourceTable GetHeader()
    {
        return _header;
    }

    IResourceHolder IDrawingSession.GetStyleSheet()
    {
        return _styleSheet;
    }

    public TextValueProperty2 GetHostAsElement()
    {
        return (TextValueProperty2)_styleSheet;
    }

    [SpecialName]
    public IObserverHost GetDefaults()
    {
        return _defaults;
    }

    [SpecialName]
    public void SetDefaults(IObserverHost defaults)
    {
        _defaults = defaults;
    }

    [SpecialName]
    public IDocumentWriter GetLimits()
    {
        return _limits;
    }

    [SpecialName]
    public void SetLimits(IDocumentWriter limits)
    {
        _limits = limits;
    }

    [SpecialName]
    public INamedItemLookup GetLayout()
    {
        return _namedItems;
    }

    public FactoryRegistry GetInitialValues()
    {
        return _factories;
    }

    public void SetBackground(IPrimitiveSink sink)
    {
        _backgrounds.Add(sink);
    }

    public void RemoveBackground(IPrimitiveSink sink)
    {
        _backgrounds.Remove(sink);
    }

    public IStreamLoader LoadFromFile(string text)
    {
        // Each load uses a new FormulaCompiler bound to this resolver, so parsed sheets share this
        // instance's property indices.
        return new FormulaCompiler(this).Open(text);
    }

    public IStreamLoader LoadFromSource(IDocumentNode2 source)
    {
        // The source node both scopes the compiler and supplies the text to parse.
        return new FormulaCompiler(this, source).Open(source.__n4776245adfacc0263fad9802());
    }

    public IStreamLoader LoadFromStream(Stream stream)
    {
        return new FormulaCompiler(this).Open(stream);
    }

    /// <summary>
    /// Asks the host's store for the bytes at the location; null or zero-length bytes give null
    /// rather than an empty sheet. The bytes are decoded with the payload's encoding, falling back
    /// to UTF-8, and the parsed sheet is labelled with the location.
    /// </summary>
    public IStreamLoader LoadExternal(string location, IDocumentNode2 owner)
    {
        TextPayload payload = GetHostAsElement().GetStore().__nb6623a025fb016a22a6a98c1(this, new TextEventArgs(location));
        if (payload.GetBytes() != null && payload.GetBytes().Length != 0)
        {
            string text = (payload.GetEncoding() ?? Encoding.UTF8).GetString(payload.GetBytes());
            IStreamLoader result = new FormulaCompiler(this, owner).Open(text);
            ((XmlBindingContext)result).SetLabel(location);
            return result;
        }
        return null;
    }

    /// <summary>
    /// A null or empty text yields a ConfiguredItemFactory over a new, empty ObjectFlagTable
    /// instead of running the compiler.
    /// </summary>
    public IStringList ResolveEntry(string text, IDocumentNode2 owner)
    {
        if (string.IsNullOrEmpty(text))
        {
            return new ConfiguredItemFactory(new ObjectFlagTable(this), owner, this);
        }
        return new FormulaCompiler(this, owner).Find(text);
    }

    public IStringList CreateEntryList(IResourceStore store)
    {
        return new nvi(this);
    }

    /// <summary>
    /// Goes from property to keyword and then from keyword to index, so the result is the property
    /// index or -1 for an unknown keyword.
    /// </summary>
    public int CountMatches(CssProperty property)
    {
        return GetPropertyIndexByName(GetPropertyName(property));
    }

    /// <summary>
    /// The store's table for the pseudo name is built on first use and cached. A slot whose hidden
    /// flag is set is already resolved and returned as is; every other path ends by storing the
    /// result and setting that flag, so each slot is resolved once per table.
    /// </summary>
    public CodedValue GetComputedValue(IResourceStore store, string pseudo, int index)
    {
        // A null store means the root level: values come from the header's tables instead of an
        // element's.
        if (store == null)
        {
            return GetRootComputedValue(pseudo, index);
        }
        ObjectFlagTable table = store.GetResource(pseudo);
        if (table == null)
        {
            table = BuildComputedStyles((IDrawingDocument)store, pseudo);
            store.SetResource(pseudo, table);
        }
        CodedValue result = table.GetObject(index);
        // The hidden flag marks a finished slot; the stored value comes back without inheritance
        // or handler resolution.
        if (table.IsHidden(index))
        {
            return result;
        }
        OperandBuilder handler = GetProperty(index);
        IResourceStore parent = FindAncestorContext((IDrawingDocument)store);
        // For the two pseudo names built from fkdu and fkdt the parent is the element itself
        // rather than its nearest ancestor store.
        bool selfParented = pseudo != null && (pseudo.Equals(StyleCatalog.Primitives2.fkdu.BuildName()) || pseudo.Equals(StyleCatalog.Primitives2.fkdt.BuildName()));
        if (selfParented)
        {
            parent = store;
        }
        if (result == null)
        {
            // A non-constant handler does not inherit an unset value, and with no parent there is
            // nothing to inherit, so the handler's default is used.
            if (!handler.IsConstant() || parent == null)
            {
                result = handler.CreateDefault();
            }
            else if (_floatIndex == index && ((IDrawingDocument)store).__n579b6fa0eafd11ef9a15d81b() == ResourceStrings2.GetString(-923509283))
            {
                result = handler.CreateDefault();
            }
            else
            {
                // The lock flag is set on this table before recursing into the parent's value.
                // For the two self-parented pseudo kinds, the lookup drops the pseudo so it reads
                // the element's plain value.
                table.SetLocked(index, true);
                result = GetComputedValue(parent, selfParented ? null : pseudo, index);
            }
        }
        else if ((object)result == (object)StyleCatalog.Primitives2.fjrq)
        {
            if (parent != null)
            {
                table.SetLocked(index, true);
                result = GetComputedValue(parent, selfParented ? null : pseudo, index);
            }
            else
            {
                result = handler.CreateDefault();
            }
        }
        // Every value, declared, inherited or default, still passes through the handler, which
        // receives the table and index as well.
        try
        {
            result = handler.ResolveExpression(store, this, pseudo, table, result, index);
        }
        catch (Exception exception)
        {
            GetDefaults().Detach(CharTables.CreateError(exception));
            result = handler.ResolveExpression(store, this, pseudo, table, handler.CreateDefault(), index);
        }
        // Writing the value and setting the hidden flag together make the next call for this slot
        // return early.
        table.SetObject(index, result);
        table.SetHidden(index, true);
        return result;
    }

    /// <summary>
    /// Root tables live on the header keyed by pseudo name and are built from rules gathered by
    /// CollectNamedRules. There is no parent to inherit from, so the stored value goes straight to
    /// the handler.
    /// </summary>
    public CodedValue GetRootComputedValue(string pseudo, int index)
    {
        ObjectFlagTable table = GetHeader().FindItem(pseudo);
        if (table == null)
        {
            table = BuildRootStyles(pseudo);
            GetHeader().AddItem(pseudo, table);
        }
        CodedValue result = table.GetObject(index);
        if (table.IsHidden(index))
        {
            return result;
        }
        OperandBuilder handler = GetProperty(index);
        try
        {
            result = handler.ResolveExpression(null, this, pseudo, table, result, index);
        }
        catch (Exception exception)
        {
            GetDefaults().Detach(CharTables.CreateError(exception));
            result = handler.ResolveExpression(null, this, pseudo, table, handler.CreateDefault(), index);
        }
        table.SetObject(index, result);
        table.SetHidden(index, true);
        return result;
    }

    /// <summary>
    /// Skips ancestors that are not IResourceStore and returns the nearest one that is; null at the
    /// top of the tree, which GetComputedValue treats as having no parent.
    /// </summary>
    public static IResourceStore FindAncestorContext(IDrawingDocument element)
    {
        for (IDocumentNode2 node = element.GetParent(); node != null; node = node.GetParent())
        {
            IResourceStore store = node as IResourceStore;
            if (store != null)
            {
                return store;
            }
        }
        return null;
    }

    /// <summary>
    /// Only a table that is also an IDocumentModel with a root entity is processed. Summaries from
    /// all of its sheets are registered before the element walk starts.
    /// </summary>
    public void Attach(IResourceTable table)
    {
        IDocumentModel model = table as IDocumentModel;
        if (model == null)
        {
            return;
        }
        if (model.GetRootEntity() == null)
        {
            return;
        }
        RegisterSummaries(table);
        Attach(model.GetRootEntity());
    }

    /// <summary>
    /// Builds new root tables for First, Left and Right on each call; unlike GetRootComputedValue,
    /// it does not store them on the header.
    /// </summary>
    public Dictionary<PseudoClassKind, ObjectFlagTable> GetPseudoClassStyles()
    {
        Dictionary<PseudoClassKind, ObjectFlagTable> dictionary = new Dictionary<PseudoClassKind, ObjectFlagTable>();
        dictionary.Add(PseudoClassKind.First, BuildRootStyles(TypeHandlerRegistry.bcee<PseudoClassKind>(PseudoClassKind.First)));
        dictionary.Add(PseudoClassKind.Left, BuildRootStyles(TypeHandlerRegistry.bcee<PseudoClassKind>(PseudoClassKind.Left)));
        dictionary.Add(PseudoClassKind.Right, BuildRootStyles(TypeHandlerRegistry.bcee<PseudoClassKind>(PseudoClassKind.Right)));
        return dictionary;
    }

    /// <summary>
    /// Looks only at top-level items of each header sheet: code 6 items whose selectors accept the
    /// kind's name with no element. Items nested under code 3 or code 4 items are not visited, and
    /// header entries that are not IStreamLoader are skipped.
    /// </summary>
    public bool HasPseudoClassRule(PseudoClassKind kind)
    {
        foreach (INode node in GetHeader().GetHeader())
        {
            IStreamLoader sheet = node as IStreamLoader;
            if (sheet == null)
            {
                continue;
            }
            foreach (IStyleInfo info in sheet.GetWriter())
            {
                if (info.GetCode() != 6 || !(info is LabeledNode2 page))
                {
                    continue;
                }
                foreach (IResourceDescriptor descriptor in page.GetHeader())
                {
                    if (((CommandNodeBase)descriptor).Verify(null, kind.ToString()))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public IScope CreateView(IResourceStore store)
    {
        // The cast requires the store to also be an IDrawingDocument.
        return new ScopeNameTable((IDrawingDocument)store);
    }

    /// <summary>
    /// Replaces any earlier preset sheet; tables already cached on stores keep the values they were
    /// built with, because BuildComputedStyles reads this field only when a table is first built.
    /// </summary>
    public void ApplyPreset(string text)
    {
        _presetSheet = LoadFromFile(text);
    }

    public void ApplyTemplate(string text)
    {
        _templateSheet = LoadFromFile(text);
    }

    /// <summary>
    /// Forwards to the element walk; the store is cast to IDrawingDocument.
    /// </summary>
    public void Attach(IResourceStore store)
    {
        Attach(store as IDrawingDocument);
    }

    internal string GetPropertyName(int index)
    {
        return _handlersByIndex.Get(index).Keyword();
    }

    internal string GetPropertyName(CssProperty property)
    {
        return _handlersByProperty.Get(property).Keyword();
    }

    internal int GetPropertyIndexByName(string name)
    {
        return _indexByKeyword.Get(name);
    }

    internal int GetPropertyIndex(CssProperty property)
    {
        return _indexByProperty.Get(property);
    }

    internal CssProperty GetPropertyKey(int index)
    {
        return _propertyByIndex.Get(index);
    }

    internal int GetPropertyCount()
    {
        return _handlersByIndex.Count();
    }

    internal OperandBuilder GetProperty(int index)
    {
        return _handlersByIndex.Get(index);
    }

    /// <summary>
    /// Checks for -1 before indexing so an unknown keyword returns null.
    /// </summary>
    internal OperandBuilder GetProperty(string name)
    {
        int index = _indexByKeyword.Get(name);
        if (index != -1)
        {
            return _handlersByIndex.Get(index);
        }
        return null;
    }

    internal OperandBuilder GetProperty(CssProperty property)
    {
        return _handlersByProperty.Get(property);
    }

    internal bool IsInherited(int index)
    {
        return _inheritedByIndex.Get(index);
    }

    /// <summary>
    /// Later writes to an index replace earlier ones, so the step order below is the cascade:
    /// normal preset, normal template, _captionRules values, normal document rules, inline entries,
    /// flagged attribute entries, then important document, important template and important preset
    /// declarations. A flagged preset declaration and a flagged document declaration for the same
    /// index therefore leave the preset one in the table.
    /// </summary>
    internal ObjectFlagTable BuildComputedStyles(IDrawingDocument element, string pseudo)
    {
        ObjectFlagTable table = new ObjectFlagTable(this);
        IResourceTable attributes = (IResourceTable)element.GetAttributes();
        IResourceStore store = (IResourceStore)element;
        MatchedRuleList documentRules = null;
        MatchedRuleList presetRules = null;
        MatchedRuleList templateRules = null;
        EntryCollection10 attributeEntries = null;
        // A sheet with no items is skipped, leaving its match list null.
        if (_presetSheet != null && _presetSheet.GetWriter().GetCount() != 0L)
        {
            presetRules = CollectMatches(_presetSheet, element, pseudo);
        }
        if (_templateSheet != null && _templateSheet.GetWriter().GetCount() != 0L)
        {
            templateRules = CollectMatches(_templateSheet, element, pseudo);
        }
        if (attributes != null)
        {
            documentRules = CollectMatches(attributes.GetHeader(), element, pseudo);
        }
        if (attributes != null)
        {
            // attributeEntries stays null when the element has no attributes. The loop further
            // down skips it in that case.
            attributeEntries = (EntryCollection10)attributes.Resolve(element, pseudo);
        }
        EntryCollection10 inlineEntries = (EntryCollection10)store.GetOwner();
        if (presetRules != null && presetRules.GetCount() != 0)
        {
            ApplyRules(table, presetRules, false);
        }
        if (templateRules != null && templateRules.GetCount() != 0)
        {
            ApplyRules(table, templateRules, false);
        }
        // _captionRules values go only into the element's own table, not pseudo tables, and normal
        // document rules written next override them.
        if (pseudo == null)
        {
            EntryCollection10 captionEntries = _captionRules.Translate(element);
            for (int i = 0; i < captionEntries.GetCount(); i++)
            {
                int key = captionEntries.GetKeyAt(i);
                table.SetObject(key, captionEntries.GetValueAt(i));
            }
        }
        if (documentRules != null && documentRules.GetCount() != 0)
        {
            ApplyRules(table, documentRules, false);
        }
        if (pseudo != null)
        {
            inlineEntries.Lookup(ResourceStrings2.GetString(-923513932));
        }
        // Every inline entry is written, flagged or not, and the marked bit copies its flag.
        if (inlineEntries.GetCount() != 0)
        {
            for (int j = 0; j < inlineEntries.GetCount(); j++)
            {
                int key = inlineEntries.GetKeyAt(j);
                table.SetObject(key, inlineEntries.GetValueAt(j));
                table.SetMarked(key, inlineEntries.IsFlaggedAt(j));
            }
        }
        // Only flagged attribute entries are applied, each marked; the null test in the loop
        // condition covers an element without attributes.
        for (int k = 0; attributeEntries != null && k < attributeEntries.GetCount(); k++)
        {
            if (attributeEntries.IsFlaggedAt(k))
            {
                int key = attributeEntries.GetKeyAt(k);
                table.SetObject(key, attributeEntries.GetValueAt(k));
                table.SetMarked(key, true);
            }
        }
        // Important passes run in the reverse of the normal order, so important preset
        // declarations are written last.
        if (documentRules != null && documentRules.GetCount() != 0)
        {
            ApplyRules(table, documentRules, true);
        }
        if (templateRules != null && templateRules.GetCount() != 0)
        {
            ApplyRules(table, templateRules, true);
        }
        if (presetRules != null && presetRules.GetCount() != 0)
        {
            ApplyRules(table, presetRules, true);
        }
        return table;
    }

    /// <summary>
    /// Concatenates matches from each sheet in enumeration order; ApplyRules later sorts them and
    /// keeps this order among equal specificities.
    /// </summary>
    private MatchedRuleList CollectMatches(IIndexedEnumerable sheets, IDrawingDocument element, string pseudo)
    {
        MatchedRuleList result = new MatchedRuleList();
        foreach (IStreamLoader sheet in sheets)
        {
            MatchedRuleList matches = CollectMatches(sheet, element, pseudo);
            if (matches.GetCount() != 0)
            {
                result.AddRange(matches);
            }
        }
        return result;
    }

    /// <summary>
    /// A code 1 item contributes one match per matching selector, so a rule with two matching
    /// selectors is applied twice, once with each specificity. Code 3 items recurse into their
    /// child sheet and code 4 items contribute their code 1 children; code 2 and unlisted codes add
    /// nothing.
    /// </summary>
    private MatchedRuleList CollectMatches(IStreamLoader sheet, IDrawingDocument element, string pseudo)
    {
        MatchedRuleList result = new MatchedRuleList();
        foreach (IStyleInfo item in sheet.GetWriter())
        {
            switch (item.GetCode())
            {
            case 1:
                if (item.GetCode() != 1 || !(item is LabelledElement2 rule))
                {
                    continue;
                }
                foreach (CommandNodeBase selector in rule.GetHeader())
                {
                    // With no pseudo, IsReadOnly selectors are skipped; with PrimaryKind or
                    // SecondaryKind, only IsReadOnly selectors are tried; any other pseudo name
                    // tries every selector.
                    if ((pseudo == null && selector.IsReadOnly()) || (pseudo != null && (pseudo == ScopeNameTable.PrimaryKind || pseudo == ScopeNameTable.SecondaryKind) && !selector.IsReadOnly()))
                    {
                        continue;
                    }
                    if (selector.Verify(element, pseudo))
                    {
                        result.AddRule(new MatchedRule(selector, (IStyleInfo)rule));
                    }
                }
                continue;
            case 3:
            {
                LabeledEntryHost host = (LabeledEntryHost)item;
                if (host.GetChild() == null)
                {
                    continue;
                }
                bool flag = true;
                // An empty entry list means the child sheet is always searched; otherwise the cceo
                // result on the host value decides.
                if (host.GetEntryList().GetCount() != 0L)
                {
                    flag = host.GetEntryList().cceo(GetHostAsElement().__n7c45747f110fa4ecca5396b0().bhzb());
                }
                if (flag)
                {
                    MatchedRuleList matches = CollectMatches(host.GetChild(), element, pseudo);
                    if (matches.GetCount() != 0)
                    {
                        result.AddRange(matches);
                    }
                }
                continue;
            }
            case 4:
            {
                ComponentContext context = (ComponentContext)item;
                if (!context.GetSettings().cceo(GetHostAsElement().__n7c45747f110fa4ecca5396b0().bhzb()))
                {
                    continue;
                }
                foreach (IStyleInfo child in context.GetMetadata())
                {
                    if (child.GetCode() == 1)
                    {
                        LabelledElement2 childRule = (LabelledElement2)child;
                        foreach (CommandNodeBase selector in childRule.GetHeader())
                        {
                            // This filter differs from the top-level one: with no pseudo every
                            // selector is tried, and with a pseudo only IsReadOnly selectors are.
                            if ((pseudo == null || selector.IsReadOnly()) && selector.Verify(element, pseudo))
                            {
                                result.AddRule(new MatchedRule(selector, (IStyleInfo)childRule));
                            }
                        }
                    }
                }
                continue;
            }
            // Code 2 is skipped explicitly; unlisted codes also reach the end of the switch
            // without adding matches.
            case 2:
                continue;
            }
        }
        return result;
    }

    /// <summary>
    /// Gathers code 6 items for root tables, descending into code 3 and code 4 items under the same
    /// checks as CollectMatches; nothing is tested against an element.
    /// </summary>
    private MatchedRuleList CollectNamedRules(IStreamLoader sheet, string pseudo)
    {
        MatchedRuleList result = new MatchedRuleList();
        foreach (IStyleInfo item in sheet.GetWriter())
        {
            switch (item.GetCode())
            {
            case 3:
            {
                LabeledEntryHost host = (LabeledEntryHost)item;
                if (host.GetChild() == null)
                {
                    continue;
                }
                bool flag = true;
                if (host.GetEntryList().GetCount() != 0L)
                {
                    flag = host.GetEntryList().cceo(GetHostAsElement().__n7c45747f110fa4ecca5396b0().bhzb());
                }
                if (flag)
                {
                    MatchedRuleList matches = CollectNamedRules(host.GetChild(), pseudo);
                    if (matches.GetCount() != 0)
                    {
                        result.AddRange(matches);
                    }
                }
                continue;
            }
            case 4:
            {
                ComponentContext context = (ComponentContext)item;
                if (!context.GetSettings().cceo(GetHostAsElement().__n7c45747f110fa4ecca5396b0().bhzb()))
                {
                    continue;
                }
                foreach (IStyleInfo child in context.GetMetadata())
                {
                    if (child.GetCode() == 6)
                    {
                        // Code 6 children of a code 4 item are added without a selector, so they
                        // get specificity 0 and no selector test.
                        result.AddRule(new MatchedRule(child));
                    }
                }
                continue;
            }
            case 6:
            {
                LabeledNode2 page = (LabeledNode2)item;
                // A code 6 item whose header bafr() is 0 matches every pseudo name with
                // specificity 0; each selector that accepts the pseudo adds a further match with
                // its own specificity.
                if (page.GetHeader().bafr() == 0)
                {
                    result.AddRule(new MatchedRule(item));
                }
                foreach (CommandNodeBase selector in page.GetHeader())
                {
                    if (selector.Verify(null, pseudo))
                    {
                        result.AddRule(new MatchedRule(selector, (IStyleInfo)page));
                    }
                }
                continue;
            }
            case 5:
                continue;
            }
        }
        return result;
    }

    /// <summary>
    /// Sorts by ascending specificity and writes in that order, so the highest specificity is
    /// written last and wins, and the stable sort keeps collection order for ties. Only
    /// declarations whose flag equals important are written, which lets callers run the same list
    /// once per flag value.
    /// </summary>
    private void ApplyRules(ObjectFlagTable table, MatchedRuleList rules, bool important)
    {
        rules.SortBySpecificity();
        foreach (MatchedRule match in rules)
        {
            EntryCollection10 entries = null;
            // Code 1 items hold declarations in GetBounds and code 6 items in GetOwner2; any other
            // code gives null and the match is skipped.
            if (match.GetNode().GetCode() == 1)
            {
                entries = (EntryCollection10)((IStyledItem)match.GetNode()).GetBounds();
            }
            else if (match.GetNode().GetCode() == 6)
            {
                entries = (EntryCollection10)((IKeyedObject)match.GetNode()).GetOwner2();
            }
            if (entries == null)
            {
                continue;
            }
            for (int i = 0; i < entries.GetCount(); i++)
            {
                int key = entries.GetKeyAt(i);
                if (important == entries.IsFlaggedAt(i))
                {
                    CodedValue value = entries.GetValueAt(i);
                    // String tokens from a sheet with a path are rebased onto that path's
                    // directory: path "styles/main.css" and token "img.png" write
                    // "styles/img.png". A path without '/' gives LastIndexOf -1, Substring(0, 0)
                    // is empty, and the token keeps its text.
                    if (value is StringToken2 && match.GetNode().GetOwner().GetPath() != null)
                    {
                        StringToken2 token = value as StringToken2;
                        int slash = match.GetNode().GetOwner().GetPath().LastIndexOf('/');
                        value = new StringToken2(match.GetNode().GetOwner().GetPath().Substring(0, slash + 1) + token.GetStringValue());
                    }
                    table.SetObject(key, value);
                    table.SetMarked(key, entries.IsFlaggedAt(i));
                }
            }
        }
    }

    /// <summary>
    /// The normal pass runs before the important pass over the same list, so a flagged declaration
    /// overrides an unflagged one whatever their specificities.
    /// </summary>
    private ObjectFlagTable BuildRootStyles(string pseudo)
    {
        ObjectFlagTable table = new ObjectFlagTable(this);
        MatchedRuleList rules = new MatchedRuleList();
        foreach (IStreamLoader sheet in GetHeader().GetHeader())
        {
            MatchedRuleList matches = CollectNamedRules(sheet, pseudo);
            if (matches.GetCount() != 0)
            {
                rules.AddRange(matches);
            }
        }
        ApplyRules(table, rules, false);
        ApplyRules(table, rules, true);
        return table;
    }

    /// <summary>
    /// Pre-order walk: an element's tables and counters are handled before its children's, so a
    /// child's inheritance check finds the parent's plain table already cached. Nodes that are not
    /// IResourceStore get no table, but their element children are still visited.
    /// </summary>
    private void Attach(IDrawingDocument element)
    {
        if (element is IResourceStore store)
        {
            // Reuses a table already cached by an earlier GetComputedValue or Attach call.
            ObjectFlagTable table = store.GetResource(null);
            if (table == null)
            {
                table = BuildComputedStyles(element, null);
                store.SetResource(null, table);
            }
            int displayIndex = GetPropertyIndex(CssProperty.Display);
            CodedValue display = table.GetObject(displayIndex);
            // fjst is compared by reference; when the display value is fjst, counters and pseudo
            // tables are skipped for this element.
            if ((object)StyleCatalog.Primitives2.fjst != display)
            {
                int resetIndex = GetPropertyIndex(CssProperty.CounterReset);
                int incrementIndex = GetPropertyIndex(CssProperty.CounterIncrement);
                int contentIndex = GetPropertyIndex(CssProperty.Content);
                CodedValue reset = table.GetObject(resetIndex);
                // At each level reset is applied before increment, and the element's own values
                // before PrimaryKind's and then SecondaryKind's.
                if (reset != null)
                {
                    ApplyCounterReset(store, reset, null);
                }
                CodedValue increment = table.GetObject(incrementIndex);
                if (increment != null)
                {
                    ApplyCounterIncrement(store, increment, null);
                }
                table = store.GetResource(ScopeNameTable.PrimaryKind);
                if (table == null)
                {
                    table = BuildComputedStyles(element, ScopeNameTable.PrimaryKind);
                    store.SetResource(ScopeNameTable.PrimaryKind, table);
                }
                // Pseudo tables are built and cached either way, but their counters apply only
                // when the table has a content value.
                if (table.GetObject(contentIndex) != null)
                {
                    reset = table.GetObject(resetIndex);
                    if (reset != null)
                    {
                        ApplyCounterReset(store, reset, ScopeNameTable.PrimaryKind);
                    }
                    increment = table.GetObject(incrementIndex);
                    if (increment != null)
                    {
                        ApplyCounterIncrement(store, increment, ScopeNameTable.PrimaryKind);
                    }
                }
                table = store.GetResource(ScopeNameTable.SecondaryKind);
                if (table == null)
                {
                    table = BuildComputedStyles(element, ScopeNameTable.SecondaryKind);
                    store.SetResource(ScopeNameTable.SecondaryKind, table);
                }
                if (table.GetObject(contentIndex) != null)
                {
                    reset = table.GetObject(resetIndex);
                    if (reset != null)
                    {
                        ApplyCounterReset(store, reset, ScopeNameTable.SecondaryKind);
                    }
                    increment = table.GetObject(incrementIndex);
                    if (increment != null)
                    {
                        ApplyCounterIncrement(store, increment, ScopeNameTable.SecondaryKind);
                    }
                }
            }
            // For constant handlers, indexes set in the parent's plain table but unset here are
            // resolved now through GetComputedValue, which pulls the value down and caches it in
            // the store's plain table.
            IResourceStore parent = FindAncestorContext(element);
            if (parent != null)
            {
                ObjectFlagTable parentTable = parent.GetResource(null);
                if (parentTable != null)
                {
                    int count = GetPropertyCount();
                    for (int i = 0; i < count; i++)
                    {
                        CodedValue parentValue = parentTable.GetObject(i);
                        CodedValue ownValue = table.GetObject(i);
                        if (parentValue != null && ownValue == null && GetProperty(i).IsConstant())
                        {
                            GetComputedValue(store, null, i);
                        }
                    }
                }
            }
        }
        for (IDocumentNode2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            // Only children whose GetStyle is NodeKind.Element are walked.
            if (child.GetStyle() == NodeKind.Element)
            {
                Attach(child as IDrawingDocument);
            }
        }
    }

    /// <summary>
    /// Registers from every sheet the table's header lists, in order.
    /// </summary>
    private void RegisterSummaries(IResourceTable table)
    {
        foreach (IStreamLoader sheet in table.GetHeader())
        {
            RegisterSummaries(sheet);
        }
    }

    /// <summary>
    /// Passes each code 11 item to _namedItems.dcjw and descends into code 3 items whose entry list
    /// is empty or passes cceo; code 4 items are not visited.
    /// </summary>
    private void RegisterSummaries(IStreamLoader sheet)
    {
        foreach (IStyleInfo item in sheet.GetWriter())
        {
            switch (item.GetCode())
            {
            case 3:
            {
                LabeledEntryHost host = (LabeledEntryHost)item;
                if (host.GetChild() == null)
                {
                    break;
                }
                if (host.GetEntryList().GetCount() != 0L)
                {
                    if (host.GetEntryList().cceo(GetHostAsElement().__n7c45747f110fa4ecca5396b0().bhzb()))
                    {
                        RegisterSummaries(host.GetChild());
                    }
                }
                else
                {
                    RegisterSummaries(host.GetChild());
                }
                break;
            }
            case 11:
                _namedItems.dcjw((CadSummaryRecord)item);
                break;
            }
        }
    }

    /// <summary>
    /// Reads the list as names each optionally followed by a number: a code 23 token starts a name
    /// and a following code 1 token gives its value through GetInt32(1). Name a, number 2, name b
    /// gives SetValue("a", 2, pseudo) then SetValue("b", pseudo). A name with no number, including
    /// one pending at the end, uses the overload without a value; a code 1 token with no pending
    /// name is ignored, and fjst ends processing.
    /// </summary>
    private void ApplyCounterReset(IResourceStore store, CodedValue value, string pseudo)
    {
        if ((object)value == (object)StyleCatalog.Primitives2.fjst)
        {
            return;
        }
        IValueSink sink = (IValueSink)store.GetCatalog();
        IEnumerator<CodedValue> enumerator = ((NodeList)value).GetEnumerator();
        string text = null;
        while (enumerator.MoveNext())
        {
            KeyedPropertyBase token = (KeyedPropertyBase)enumerator.Current;
            if ((object)token == (object)StyleCatalog.Primitives2.fjst)
            {
                break;
            }
            if (token.GetCode2() == 23)
            {
                if (text != null)
                {
                    sink.SetValue(text, pseudo);
                }
                text = token.GetStringValue();
            }
            else if (token.GetCode2() == 1 && text != null)
            {
                sink.SetValue(text, token.GetInt32(1), pseudo);
                text = null;
            }
        }
        if (text != null)
        {
            sink.SetValue(text, pseudo);
        }
    }

    /// <summary>
    /// Same parsing as ApplyCounterReset but through AddValue: name a, name b, number 3 gives
    /// AddValue("a", pseudo) then AddValue("b", 3, pseudo).
    /// </summary>
    private void ApplyCounterIncrement(IResourceStore store, CodedValue value, string pseudo)
    {
        if ((object)value == (object)StyleCatalog.Primitives2.fjst)
        {
            return;
        }
        IValueSink sink = (IValueSink)store.GetCatalog();
        IEnumerator<CodedValue> enumerator = ((NodeList)value).GetEnumerator();
        string text = null;
        while (enumerator.MoveNext())
        {
            KeyedPropertyBase token = (KeyedPropertyBase)enumerator.Current;
            if ((object)token == (object)StyleCatalog.Primitives2.fjst)
            {
                break;
            }
            if (token.GetCode2() == 23)
            {
                if (text != null)
                {
                    sink.AddValue(text, pseudo);
                }
                text = token.GetStringValue();
            }
            else if (token.GetCode2() == 1 && text != null)
            {
                sink.AddValue(text, token.GetInt32(1), pseudo);
                text = null;
            }
        }
        if (text != null)
        {
            sink.AddValue(text, pseudo);
        }
    }

    /// <summary>
    /// Holds the node carrying declarations and, when matched through a selector, that selector
    /// with its GetFlags value as specificity; the one-argument constructor leaves the selector
    /// null and specificity 0.
    /// </summary>
    private sealed class MatchedRule
    {
        private int _specificity;

        private CommandNodeBase _selector;

        private IStyleInfo _node;

        public MatchedRule(IStyleInfo node)
        {
            _node = node;
        }

        public MatchedRule(CommandNodeBase selector, IStyleInfo node)
        {
            _selector = selector;
            _node = node;
            _specificity = selector.GetFlags();
        }

        public CommandNodeBase GetSelector()
        {
            return _selector;
        }

        public IStyleInfo GetNode()
        {
            return _node;
        }

        public int GetSpecificity()
        {
            return _specificity;
        }
    }

    /// <summary>
    /// Order matters: ApplyRules writes in list order after SortBySpecificity.
    /// </summary>
    private sealed class MatchedRuleList : IEnumerable<MatchedRule>, IEnumerable
    {
        private List<MatchedRule> _rules = new List<MatchedRule>();

        public IEnumerator<MatchedRule> GetEnumerator()
        {
            return _rules.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void AddRule(MatchedRule rule)
        {
            _rules.Add(rule);
        }

        public int GetCount()
        {
            return _rules.Count;
        }

        internal void AddRange(MatchedRuleList other)
        {
            foreach (MatchedRule rule in other)
            {
                _rules.Add(rule);
            }
        }

        /// <summary>
        /// Insertion sort back into _rules: each item moves left only past entries with strictly
        /// greater specificity, so ties keep their original order. Specificities 5, 1, 5, 0 come
        /// out as 0, 1, 5, 5 with the first 5 still ahead of the second.
        /// </summary>
        internal void SortBySpecificity()
        {
            if (_rules.Count == 0)
            {
                return;
            }
            MatchedRule[] items = new MatchedRule[_rules.Count];
            _rules.CopyTo(items);
            _rules.Clear();
            _rules.Insert(0, items[0]);
            for (int i = 1; i < items.Length; i++)
            {
                MatchedRule item = items[i];
                int specificity = item.GetSpecificity();
                int position = i - 1;
                while (position >= 0 && _rules[position].GetSpecificity() > specificity)
                {
                    position--;
                }
                _rules.Insert(position + 1, item);
            }
        }
    }
}
