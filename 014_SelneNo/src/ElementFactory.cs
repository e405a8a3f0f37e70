/// <summary>
/// A stateless factory in which every method builds one new rule object from its arguments and
/// returns it typed as an interface. Name/value pairs and namespace/name/value triples become
/// IDescribedItem instances. The parameterless creators, the RangeSpec-based creators, the
/// name-list creator, the wrapper around a ResourceReferenceBase and the single-name creator all
/// return IKeyedSource. The factory holds no fields and Create only calls the constructor, so
/// factory instances are interchangeable and no result is shared between calls. Arguments go to the
/// constructors unchanged, with no checks made here.
/// </summary>
internal sealed class ElementFactory
{
    public static ElementFactory Create()
    {
        var factory = new ElementFactory();
        return factory;
    }

    public IDescribedItem CreateKeyValueEntry(string name,
                                              string value)
    {
        var rule = new KeywordFilter(name, value);
        return rule;
    }

    public IDescribedItem CreateKeyValueNote(string name,
                                             string value)
    {
        var rule = new ExactNameRule(name, value);
        return rule;
    }

    public IDescribedItem CreateKeyValueRecord(string name,
                                               string value)
    {
        var rule = new SupportChecker(name, value);
        return rule;
    }

    public IDescribedItem CreateTripleEntry(string namespaceName,
                                            string name,
                                            string value)
    {
        var rule = new AttributeEqualsRule(namespaceName, name, value);
        return rule;
    }

    public IDescribedItem CreateTripleRecord(string namespaceName,
                                             string name,
                                             string value)
    {
        var rule = new TokenMatchRule(namespaceName, name, value);
        return rule;
    }

    public IDescribedItem CreateTripleItem(string namespaceName,
                                           string name,
                                           string value)
    {
        var rule = new PrefixedNameMatcher(namespaceName, name, value);
        return rule;
    }

    public IDescribedItem CreateTripleBlock(string namespaceName,
                                            string name,
                                            string value)
    {
        var rule = new TagPrefixMatcher(namespaceName, name, value);
        return rule;
    }

    public IDescribedItem CreateTripleToken(string namespaceName,
                                            string name,
                                            string value)
    {
        var rule = new AttributeSubstringRule(namespaceName, name, value);
        return rule;
    }

    public IDescribedItem CreateTripleNode(string namespaceName,
                                           string name,
                                           string value)
    {
        var rule = new ExtensionFilter(namespaceName, name, value);
        return rule;
    }

    public IKeyedSource CreateItemA()
    {
        var rule = new TerminalNodeValidator();
        return rule;
    }

    public IKeyedSource CreateItemB()
    {
        var rule = new SingleRootNodeRule();
        return rule;
    }

    public IKeyedSource CreateItemC()
    {
        var rule = new SingleTypeRule();
        return rule;
    }

    public IKeyedSource CreateItemD()
    {
        var rule = new UniqueNameRule();
        return rule;
    }

    public IKeyedSource CreateItemE()
    {
        var rule = new LastOfKindFilter();
        return rule;
    }

    public IKeyedSource CreateItemF()
    {
        var rule = new TopmostOfKindFilter();
        return rule;
    }

    public IKeyedSource CreateItemG()
    {
        var rule = new SameReferenceMatcher();
        return rule;
    }

    public IKeyedSource CreateItemH()
    {
        var rule = new NamedPropertyValidator();
        return rule;
    }

    public IKeyedSource CreateWrapperA(RangeSpec range)
    {
        var rule = new NthChildRule(range);
        return rule;
    }

    public IKeyedSource CreateWrapperB(RangeSpec range)
    {
        var rule = new NthLastChildRule(range);
        return rule;
    }

    public IKeyedSource CreateWrapperC(RangeSpec range)
    {
        var rule = new NthOfTypeRule(range);
        return rule;
    }

    public IKeyedSource CreateWrapperD(RangeSpec range)
    {
        var rule = new NthLastOfTypeRule(range);
        return rule;
    }

    public IKeyedSource CreateListWrapper(System.Collections.Generic.IList<string>
                                          names)
    {
        var rule = new DelimitedNameFilter(names);
        return rule;
    }

    public IKeyedSource CreateSourceWrapper(ResourceReferenceBase source)
    {
        var rule = new NegatedFilter(source);
        return rule;
    }

    public IKeyedSource CreateItemI()
    {
        var rule = new EntryFilter();
        return rule;
    }

    public IKeyedSource CreateItemJ()
    {
        var rule = new NamespaceMatchRule();
        return rule;
    }

    public IKeyedSource CreateItemK()
    {
        var rule = new CaseInsensitiveNameMatcher();
        return rule;
    }

    public IKeyedSource CreateItemL()
    {
        var rule = new NullCheckFilter();
        return rule;
    }

    public IKeyedSource CreateItemM()
    {
        var rule = new ValueMatchFilter2();
        return rule;
    }

    public IKeyedSource CreateItemN()
    {
        var rule = new RegexConditionRule();
        return rule;
    }

    public IKeyedSource CreateItemO()
    {
        var rule = new RegexMismatchRule();
        return rule;
    }

    public IKeyedSource CreateItemP()
    {
        var rule = new FirstPatternFilter();
        return rule;
    }

    public IKeyedSource CreateItemQ()
    {
        var rule = new ExcludeNameRule();
        return rule;
    }

    public IKeyedSource CreateItemR()
    {
        var rule = new PseudoStateFilter();
        return rule;
    }

    public IKeyedSource CreateItemS()
    {
        var rule = new RangeValidator();
        return rule;
    }

    public IKeyedSource CreateItemT()
    {
        var rule = new SecondPatternFilter();
        return rule;
    }

    public IKeyedSource CreateItemU()
    {
        var rule = new ReadOnlyValueValidator();
        return rule;
    }

    public IKeyedSource CreateNamedItem(string name)
    {
        var rule = new NameMatcher(name);
        return rule;
    }
}
