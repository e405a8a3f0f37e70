/*
 * Creates selector and rule objects on request. Each method returns a new instance of one fixed
 * type and passes its arguments through. The CreateLeaf methods return cun from an attribute and a
 * value, and CreateLeaf4 to CreateLeaf9 also take a case-sensitivity string. The CreateHandler
 * methods return ITitledItem. No state is kept, so any instance behaves like any other.
 */
using System.Collections.Generic;

internal sealed class NodeFactory
{
    public NodeFactory()
    {
    }

    /// <summary>
    /// Returns a fresh factory on every call rather than a shared one.
    /// </summary>
    public static NodeFactory Instance()
    {
        return new NodeFactory();
    }

    /// <summary>
    /// CreateLeaf1 to CreateLeaf3 take no case-sensitivity argument.
    /// </summary>
    public cun CreateLeaf1(string attribute, string attributeValue)
    {
        return new WordFilter(attribute, attributeValue);
    }

    public cun CreateLeaf2(string attribute, string attributeValue)
    {
        return new StringMatchRule(attribute, attributeValue);
    }

    public cun CreateLeaf3(string attribute, string attributeValue)
    {
        return new jks(attribute, attributeValue);
    }

    public cun CreateLeaf4(string attribute, string value, string caseSensitive)
    {
        return new NamedFilter(attribute, value, caseSensitive);
    }

    public cun CreateLeaf5(string attribute, string tokenList, string caseSensitive)
    {
        return new ClassSelector(attribute, tokenList, caseSensitive);
    }

    public cun CreateLeaf6(string attribute, string value, string caseSensitive)
    {
        return new HyphenatedSelector(attribute, value, caseSensitive);
    }

    public cun CreateLeaf7(string attribute, string value, string caseSensitive)
    {
        return new PrefixMatcher(attribute, value, caseSensitive);
    }

    public cun CreateLeaf8(string attribute, string value, string caseSensitive)
    {
        return new jkt(attribute, value, caseSensitive);
    }

    public cun CreateLeaf9(string attribute, string value, string caseSensitive)
    {
        return new SuffixFileRule(attribute, value, caseSensitive);
    }

    public ITitledItem CreateHandler1()
    {
        return new TopLevelRule();
    }

    public ITitledItem CreateHandler2()
    {
        return new akv();
    }

    public ITitledItem CreateHandler3()
    {
        return new ParentLinkValidation();
    }

    public ITitledItem CreateHandler4()
    {
        return new ElementRule();
    }

    public ITitledItem CreateHandler5()
    {
        return new NonNestedSelector();
    }

    public ITitledItem CreateHandler6()
    {
        return new brg();
    }

    public ITitledItem CreateHandler7()
    {
        return new ReferenceComparisonRule();
    }

    public ITitledItem CreateHandler8()
    {
        return new UpperCaseFilter();
    }

    /// <summary>
    /// CreateHandler9 to CreateHandler12 each pass the same LinearExpression argument to a
    /// different type.
    /// </summary>
    public ITitledItem CreateHandler9(LinearExpression expression)
    {
        return new DefaultFontFace(expression);
    }

    public ITitledItem CreateHandler10(LinearExpression expression)
    {
        return new DefaultOptionElement(expression);
    }

    public ITitledItem CreateHandler11(LinearExpression expression)
    {
        return new DefaultNameSource(expression);
    }

    public ITitledItem CreateHandler12(LinearExpression expression)
    {
        return new NamedResourceLoader(expression);
    }

    /// <summary>
    /// CreateHandler13, CreateHandler14 and CreateHandler28 are the only handlers taking a list, a
    /// processor or a string.
    /// </summary>
    public ITitledItem CreateHandler13(IList<string> items)
    {
        return new hwu(items);
    }

    public ITitledItem CreateHandler14(ProcessorBase2 processor)
    {
        return new InvertedFilter(processor);
    }

    public ITitledItem CreateHandler15()
    {
        return new NotEqualsAttributeRule();
    }

    public ITitledItem CreateHandler16()
    {
        return new NamedRuleMatcher();
    }

    public ITitledItem CreateHandler17()
    {
        return new NameMatcher();
    }

    public ITitledItem CreateHandler18()
    {
        return new NullReferenceValidator();
    }

    public ITitledItem CreateHandler19()
    {
        return new FileExtensionRule();
    }

    public ITitledItem CreateHandler20()
    {
        return new RegexMatchRule();
    }

    public ITitledItem CreateHandler21()
    {
        return new PatternExclusionRule();
    }

    public ITitledItem CreateHandler22()
    {
        return new aao();
    }

    public ITitledItem CreateHandler23()
    {
        return new ProtectedAttributeRule();
    }

    public ITitledItem CreateHandler24()
    {
        return new RangeAttributeValidator();
    }

    public ITitledItem CreateHandler25()
    {
        return new IntRangeFilter();
    }

    public ITitledItem CreateHandler26()
    {
        return new ehp();
    }

    public ITitledItem CreateHandler27()
    {
        return new AttributeValidator();
    }

    public ITitledItem CreateHandler28(string language)
    {
        return new TransferSyntaxFilter(language);
    }
}
