/*
 * Helpers of DocumentValidator for styling and writing nodes into an HtmlDom. AddListStyles adds
 * to a style sheet a rule that gives the selector for one element, combined with a p selector, 1em
 * top and bottom margins, followed by per-level text-indent rules. WriteNode walks an XML tree
 * depth-first and sends each node to the matching aqky overload with its nesting level. For
 * elements and text it uses the option flags bjnl and bjnk to choose the true or false passed to
 * the final aqky call.
 */
using System;
using System.Xml;

internal static partial class DocumentValidator
{
    private static void AddListStyles(CssStyleSheet styleSheet, ArticleTag element, CssLength2 indent, int levelCount)
    {
        DeclarationBlock declarations = new DeclarationBlock();
        declarations.Add(MarginTopValue.FromRawValue(CssLength2.aasg(1, CssLength2.Unit.Em)));
        declarations.Add(MarginBottomValue.FromCssValue(CssLength2.aasg(1, CssLength2.Unit.Em)));
        TextValue3 tag = new TextValue3(element.__nf4deaff15f475253b420a0a0());
        IdAttributeCollection ids = element.bekp().aozo();
        // The selector pairs the element's tag with its id, so the rules are scoped to that
        // element rather than to its tag alone.
        AttributeSelector2 selector = new AttributeSelector2(tag, new ElementId(ids.GetIdValue(true)));
        styleSheet.GetRuleSets().ayei(new SelectorRule(new ComplexSelector2(selector, SelectorCombinator.apmy, new AttributeSelector2(new TextValue3("p"))), declarations));
        // The upper bound is inclusive, so levels 2 to levelCount get rules and level 1 gets no
        // indent. With a 2em indent, level 3 gets 4em. A levelCount of 1 or less adds no level
        // rules.
        for (int level = 2; level <= levelCount; level++)
        {
            ComplexSelector2 levelSelector = new ComplexSelector2(selector, SelectorCombinator.apmy, new AttributeSelector2(new TextValue3("p"), new ClassSelector("level-" + level.ToString())));
            styleSheet.GetRuleSets().ayei(new SelectorRule(levelSelector, new DeclarationBlock(CssTextIndent.FromLength(indent * (level - 1)))));
        }
    }

    /// <summary>
    /// Dispatch is by concrete type; XmlCDataSection and XmlText both derive from XmlCharacterData
    /// but not from each other, so each reaches only its own branch. Node types with no branch,
    /// such as XmlWhitespace, XmlSignificantWhitespace and XmlProcessingInstruction, fall through
    /// to the NotSupportedException.
    /// </summary>
    private static void WriteNode(XmlNode node, HtmlDom dom, ConverterSettings2 settings, int level)
    {
        XmlDeclaration declaration = node as XmlDeclaration;
        if (declaration != null)
        {
            aqky(declaration, dom, settings, level);
            return;
        }
        XmlDocumentType documentType = node as XmlDocumentType;
        if (documentType != null)
        {
            aqky(documentType, dom, settings, level);
            return;
        }
        XmlCDataSection cdata = node as XmlCDataSection;
        if (cdata != null)
        {
            aqky(cdata, dom, settings, level);
            return;
        }
        XmlComment comment;
        XmlElement element;
        XmlText text;
        if ((comment = node as XmlComment) != null)
        {
            aqky(comment, dom, settings, level);
            return;
        }
        if ((element = node as XmlElement) != null)
        {
            aqky(element, dom, settings, level);
            // Children are written recursively at level + 1 after the four-argument call for the
            // element itself; hasChildren ends true exactly when ChildNodes is non-empty.
            XmlNodeList children = element.ChildNodes;
            bool hasChildren = false;
            for (int i = 0; i < children.Count; i++)
            {
                hasChildren = true;
                WriteNode(children[i], dom, settings, level + 1);
            }
            bool writeOnNewLine = hasChildren;
            // With bjnl off, a lone text child gives false, as in <a>hi</a>; any other child list,
            // as in <a><b/></a>, keeps true.
            if (hasChildren && !settings.GetOptions().bjnl() && children.Count == 1 && children[0].NodeType == XmlNodeType.Text)
            {
                writeOnNewLine = false;
            }
            else if (!hasChildren && settings.GetOptions().bjnk() && element.Attributes.Count > 0)
            {
                writeOnNewLine = true;
            }
            else if (!hasChildren && settings.GetOptions().bjnk() && element.Attributes.Count == 0)
            {
                writeOnNewLine = false;
            }
            // Elements written in short form, like <a/>, have IsEmpty true and get no second aqky
            // call, so the computed flag goes unused for them.
            if (!element.IsEmpty)
            {
                aqky(element, dom, settings, level, writeOnNewLine);
                return;
            }
        }
        else
        {
            if ((text = node as XmlText) != null)
            {
                // Text gets true when bjnl is set or when it has siblings: with bjnl off, "hi" in
                // <a>hi</a> gets false but in <a>hi<b/></a> gets true, matching the lone-text case
                // for elements.
                if (settings.GetOptions().bjnl())
                {
                    aqky(text, dom, settings, level, true);
                    return;
                }
                if (!settings.GetOptions().bjnl() && text.ParentNode.ChildNodes.Count > 1)
                {
                    aqky(text, dom, settings, level, true);
                    return;
                }
                aqky(text, dom, settings, level, false);
                return;
            }
            throw new NotSupportedException(string.Format("XML node of type '{0}' with node type '{1}' is not supported", node.GetType().FullName, node.NodeType));
        }
    }
}
