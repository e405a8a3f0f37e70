/*
 * Builds styled output for XML content. AddLevelStyles adds CSS rules scoped to one element for
 * paragraph margins and level indents. FormatNode dispatches each node by its runtime type to a
 * typed overload, formatting element children one level deeper. For an element, one overload is
 * called before its children. Unless the element is in self-closing form, a five-argument overload
 * is called after them, with a flag computed from the children and the format options.
 */
using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System.Xml;

internal static partial class XmlNodeFormatter
{
    /// <summary>
    /// Adds a rule giving every p under this element 1pt top and bottom margins. It then adds a
    /// text-indent rule for each class level-2 up to level-levelCount. Example: a 10pt indent
    /// gives level-3 an indent of 20pt. A levelCount of 1 or less adds no level rules.
    /// </summary>
    private static void AddLevelStyles(StyleSheet styleSheet, IStyleSource source, GalnoRas.Editor.HtmlCss.Css.DataTypes.Length indent, int levelCount)
    {
        CssDeclarationBlock declarations = new CssDeclarationBlock();
        declarations.Add(MarginTopProperty.FromLength(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.FromValueWithUnit(1, GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.Unit.Pt)));
        declarations.Add(MarginBottom.FromLength(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.FromValueWithUnit(1, GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.Unit.Pt)));
        IIdentifierItem elementName = new StringKey(source.GetElementName());
        IIdentifierItem elementId = new FragmentId(source.GetOwner().GetId(true));
        // The root selector combines the element's name with its owner's id, so every rule below
        // applies only beneath this one element.
        ComplexSelector rootSelector = new ComplexSelector(elementName, elementId);
        styleSheet.GetRuleSets().Add(new StyleEntry(new ComplexSelector3(rootSelector, CombinatorKind.DescendantCombinator, new ComplexSelector(new StringKey("p"))), declarations));
        for (int i = 2; i <= levelCount; i++)
        {
            ComplexSelector3 key = new ComplexSelector3(rootSelector, CombinatorKind.DescendantCombinator, new ComplexSelector(new StringKey("p"), new ClassName("level-" + i)));
            CssDeclarationBlock levelDeclarations = new CssDeclarationBlock();
            levelDeclarations.Add(TextIndentValue.FromLength(indent * (i - 1)));
            styleSheet.GetRuleSets().Add(new StyleEntry(key, levelDeclarations));
        }
    }

    private static void FormatNode(XmlNode node, HtmlDom2 dom, GalnoRas.Editor.Options.XmlEditOptions options, int level)
    {
        // Each pattern match narrows the node so the call binds to the overload for that type
        // rather than back to this method. Node kinds not listed, such as processing instructions,
        // entity references or whitespace nodes, reach the final throw.
        if (node is XmlDeclaration declaration)
        {
            FormatNode(declaration, dom, options, level);
        }
        else if (node is XmlDocumentType documentType)
        {
            FormatNode(documentType, dom, options, level);
        }
        else if (node is XmlCDataSection cData)
        {
            FormatNode(cData, dom, options, level);
        }
        else if (node is XmlComment comment)
        {
            FormatNode(comment, dom, options, level);
        }
        else if (node is XmlElement xmlElement)
        {
            FormatNode(xmlElement, dom, options, level);
            XmlNodeList childNodes = xmlElement.ChildNodes;
            bool hasChildren = false;
            // hasChildren becomes true exactly when the element has at least one child node of any
            // kind.
            for (int i = 0; i < childNodes.Count; i++)
            {
                hasChildren = true;
                FormatNode(childNodes[i], dom, options, level + 1);
            }

            bool closeOnNewline = hasChildren;
            // A lone text child with LeafTextNodesOnNewline off keeps the close on the same line.
            // A childless element with EachAttributeFromNewline on gets a new line only when it
            // has attributes. In every other case the flag equals hasChildren.
            if (hasChildren && !options.FormatOptions.LeafTextNodesOnNewline && childNodes.Count == 1 && childNodes[0].NodeType == XmlNodeType.Text)
            {
                closeOnNewline = false;
            }
            else if (!hasChildren && options.FormatOptions.EachAttributeFromNewline && xmlElement.Attributes.Count > 0)
            {
                closeOnNewline = true;
            }
            else if (!hasChildren && options.FormatOptions.EachAttributeFromNewline && xmlElement.Attributes.Count == 0)
            {
                closeOnNewline = false;
            }

            // IsEmpty is true for an element written in self-closing form. Such an element gets no
            // closing call.
            if (!xmlElement.IsEmpty)
            {
                FormatNode(xmlElement, dom, options, level, closeOnNewline);
            }
        }
        else if (node is XmlText xmlText)
        {
            if (options.FormatOptions.LeafTextNodesOnNewline)
            {
                FormatNode(xmlText, dom, options, level, true);
            }
            else if (!options.FormatOptions.LeafTextNodesOnNewline && xmlText.ParentNode.ChildNodes.Count > 1)
            {
                FormatNode(xmlText, dom, options, level, true);
            }
            else
            {
                FormatNode(xmlText, dom, options, level, false);
            }
        }
        else
        {
            throw new NotSupportedException(string.Format("XML node of type '{0}' with node type '{1}' is not supported", node.GetType().FullName, node.NodeType));
        }
    }
}
