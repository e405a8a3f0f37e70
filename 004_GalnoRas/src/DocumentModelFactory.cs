/*
 * Builds a MediaRule from an at-keyword rule. The rule's items are parsed as the comma-separated
 * media list, and then nested rules are parsed from the rule's provider into the new rule.
 */
#nullable enable
internal static class DocumentModelFactory
{
  internal static MediaRule CreateDocumentModel(AtKeywordRule rule)
  {
    MediaRule mediaRule = new MediaRule();
    CommaSeparatedList mediaList = CommaSeparatedList.Parse(rule.Items);
    mediaRule.MediaList = mediaList;
    CssStylesheetParser.ParseNestedRules(rule.Provider, mediaRule, null);
    return mediaRule;
  }
}
