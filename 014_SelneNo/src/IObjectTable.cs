/// <summary>
/// Receives style-sheet parse events one call at a time: the start and end of the sheet, style,
/// page and page-margin rules, charsets, namespaces, imports, selectors, unknown and existing
/// rules, and rule targets, together with rule endings.
/// </summary>
internal interface IObjectTable : IPropertyWriter
{
    void InitializeStyleSheet();
    void EndStyleSheet();
    void BeginStyleRule();
    void AddChildRules(System.Collections.Generic.IList<ExpressionNode2> rules);
    void AddCharsetRule(string charset);
    void BeginPageRule();
    void AddNamespace(string prefix, string uri);
    void AddImportRule(string href);
    void AddSelectorRule(string selector, System.Collections.Generic.IList<ExpressionNode2> rules);
    void BeginPageMarginRule();
    void AddUnknownRule(string text);
    void EndRule();
    void AddExistingRule(IRuleContainer rule);
    void AddRuleTargets(StyleDefinition[] targets);
}
