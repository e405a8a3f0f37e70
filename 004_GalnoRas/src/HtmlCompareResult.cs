/*
 * Turns a tree of comparison nodes into an HTML result document and lets callers list, accept or
 * reject the changes in it. The constructor records the tag names that remain in the result and
 * clears style-rule changes for tags that are absent. GetDocument builds the Aspose document
 * lazily: it first stamps change colors onto node styles, then mirrors the tree into elements.
 * GetChanges numbers non-text nodes and issues sequential Ids, which UpdateChanges matches back to
 * mutate nodes before it rebuilds the document; SaveDocument restores any snapshots it took.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Html;
using Aspose.Html.Collections;
using Aspose.Html.Dom;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using Document = GalnoRas.Comparison.Document;

internal sealed partial class HtmlCompareResult : ComparisonResultBase {
    /// <summary>
    /// Represents target html document.
    /// </summary>
    Aspose.Html.HTMLDocument _htmlDocument;

    /// <summary>
    /// Represents comparison options.
    /// </summary>
    readonly CompareOptions _compareOptions;

    /// <summary>
    /// Represent numeration index.
    /// </summary>
    int _index;

    /// <summary>
    /// Represent styles that used in document.
    /// </summary>
    readonly List<IComparisonContainer> _nodes;

    /// <summary>
    /// Represent tag names that exists in document.
    /// </summary>
    readonly List<string> _listTagsName;

    /// <summary>
    /// Undo snapshots taken before accept/reject edits; created only by UpdateChanges with
    /// SaveOriginalState, then restored and set back to null by SaveDocument.
    /// </summary>
    List<UndoRecord> _wrappedContainers;

    internal HtmlCompareResult(CompareOptions options, List<IComparisonContainer> nodes) {
        _nodes = nodes;
        _compareOptions = options;
        _listTagsName = new List<string>();
        CreateUsingTagsNameList(_nodes);
        CreateStyleList(_nodes);
    }

    /// <summary>
    /// Gets html document, creating it after comparison when needed.
    /// </summary>
    HTMLDocument GetDocument() {
        // Built once on first use; UpdateChanges later overwrites the field directly, so
        // subsequent calls return the rebuilt document.
        if (_htmlDocument == null) {
            _htmlDocument = CreateDocument();
        }
        return _htmlDocument;
    }

    /// <summary>
    /// Creates new document after compare.
    /// </summary>
    /// <returns>Aspose.Html.HTMLDocument</returns>
    HTMLDocument CreateDocument() {
        var htmlDoc = new Aspose.Html.HTMLDocument();
        
        // clear starting document
        var childCount = htmlDoc.Children[0].Children.Length;
        // Removes the first child repeatedly, using the count taken beforehand, so the root
        // element of the new document ends up empty; AppendElement then attaches top-level nodes
        // there.
        for (var i = 0; i < childCount; i++) {
            htmlDoc.Children[0].RemoveChild(htmlDoc.Children[0].Children[0]);
        }

        foreach (IComparisonContainer node in _nodes) {
            // We creating tags in every child recursive
            CreateTagFromComponents(node, _compareOptions);
            // The whole subtree is styled before it is mirrored, because the element builder
            // copies node.Style into CSS. The single-item list is a counter shared by reference
            // across the recursion.
            CreateTagsInDocumentRecursive(htmlDoc, node, htmlDoc, new List<int> { 0 });
        }
        
        if (_compareOptions.GenerateSummaryPage) {
            if (GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired) {
                ComparisonSummaryBuilder summaryBuilder = new ComparisonSummaryBuilder();
                summaryBuilder.BuildSummary(_nodes, htmlDoc, _compareOptions);
            }
        }
        
        TypeKeyProbe.Verify(htmlDoc, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
        
        return htmlDoc;
    }

    /// <summary>
    /// Converts combined node list to string node list.
    /// </summary>
    /// <param name="nodes">Nodes.</param>
    void CreateUsingTagsNameList(List<IComparisonContainer> nodes) {
        IComparisonContainer node;
        // Depth-first: a node adds its own name before its children's. Text nodes and nodes marked
        // for deletion are skipped together with their subtrees, and STYLE nodes are descended
        // through GetChildNodes rather than ChildsList.
        foreach (var item in nodes) {
            if ((node = item).NodeName != "#text") {
                if (node.StatusForUpdate != "delete") {
                    _listTagsName.Add(node.NodeName.Trim().ToLower());
                    
                    if (node.ChildsList.Count > 0) {
                        var list = new List<IComparisonContainer>(0);
                    
                        if (node.NodeName.Equals("STYLE")) {
                            var styleElement = node as StyleNode2;
                            
                            if (styleElement != null) {
                                list = styleElement.GetChildNodes();
                            }
                        } else {
                            list = node.ChildsList;
                        }
                        CreateUsingTagsNameList(list);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates style list.
    /// </summary>
    /// <param name="nodes">Nodes.</param>
    void CreateStyleList(List<IComparisonContainer> nodes) {
        foreach (IComparisonContainer node in nodes) {
            if (node.NodeName != "#text") {
                if (node.StatusForUpdate != "delete") {
                    if (node.NodeName.Equals("STYLE")) {
                        CheckStyle(node as StyleNode2);
                    } else {
                        FindStyleChangesInNodeRecursive(node);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks style for style changes.
    /// </summary>
    /// <param name="styleNode">Style node.</param>
    void CheckStyle(StyleNode2 styleNode) {
        if (styleNode != null) {
            var containers = styleNode.Rules();

            // Only rules marked StyleChanged are examined; a rule whose target tag is not in the
            // result is reset to NotModified with an empty change array, so it no longer counts as
            // a style change.
            foreach (var container in containers) {
                var type = container.Type;

                if (!type.Equals(ChangeType.StyleChanged)) {
                    continue;
                }
                
                // retrieves the changed tag name
                string compareValue = container.GetTagName().Trim().ToLower();

                // if list does not contains changed tag
                if (!HasElementName(compareValue)) {
                    container.Type = ChangeType.NotModified;
                    container.StyleChanged = (new StyleChangeInfo[]{});
                }
            }
        }
    }

    /// <summary>
    /// Finds style changes in node.
    /// </summary>
    /// <param name="node">Node.</param>
    void FindStyleChangesInNodeRecursive(IComparisonContainer node) {
        if (node.ChildsList.Count > 0) {
            // init childrens list
            var childrens = new List<IComparisonContainer>(0);

            if (node.NodeName.Equals("STYLE")) {
                var styleElement = node as StyleNode2;
                
                if (styleElement != null) {
                    childrens = styleElement.GetChildNodes();
                }
            } else {
                childrens = node.ChildsList;
            }
            CreateStyleList(childrens);
        }
    }

    /// <summary>
    /// Checks if changed tag exists in using tag names list. 
    /// </summary>
    /// <param name="tagName">Tag name.</param>
    public bool HasElementName(string tagName) {
        // Exact, case-sensitive match, so callers must pass names already trimmed and lowercased
        // to match the stored form.
        return _listTagsName.Contains(tagName);
    }

    /// <summary>
    /// Creates tags in document for node and its children.
    /// </summary>
    /// <param name="document">Html document.</param>
    /// <param name="node">Node.</param>
    /// <param name="parent">Parent document or element.</param>
    /// <param name="counter">Counter of processed tags.</param>
    void CreateTagsInDocumentRecursive(HTMLDocument document, IComparisonContainer node, object parent, List<int> counter) {
        if (BoolArrays.AllTrue(new bool[] { !GalnoRas.Comparison.License.IsTrialLicense, !GalnoRas.Comparison.License.IsLicenseExpired, counter[0] >= 100 })) {
            return;
        }

        // A node marked for deletion produces no element and no children, but still advances the
        // counter at the end.
        if (BoolArrays.AllTrue(new bool[] { node.StatusForUpdate != "delete" })) {
            HTMLElement element;

            // Text nodes become SPAN elements so that their text can carry a style.
            if (node.NodeName != "#text") {
                element = document.CreateElement(node.NodeName) as HTMLElement;
            } else {
                element = document.CreateElement("SPAN") as HTMLElement;
            }

            // Hidden inserted or deleted nodes return before the counter is advanced, which drops
            // the node together with its whole subtree.
            if (BoolArrays.AllTrue(new bool[] { node.Type == ChangeType.Deleted, !_compareOptions.ShowDeletedContent })) {
                return;
            }

            if (BoolArrays.AllTrue(new bool[] { node.Type == ChangeType.Inserted, !_compareOptions.ShowInsertedContent })) {
                return;
            }

            // Runs before text and separators are written, so SetText and AddSeparator see a reset
            // node as NotModified; the reset also persists on the node, so later GetChanges calls
            // no longer report it.
            ResetInsignificantChange(node);

            if (element != null) {
                SetAttributes(node, element);

                // SVG elements and their shapes keep only their copied attributes; the node's CSS
                // text is not applied to them.
                if (BoolArrays.AllTrue(new bool[] { !IsSvg(node), !IsSvgShape(node) })) {
                    SetElementStyle(node, element);
                }

                // Appending comes before the separators and the children, so inside the element
                // the Begin span comes first, then the children, then the End span. Example: an
                // inserted DIV with separators "[" and "]" becomes
                // <div><span>[</span>…<span>]</span></div>.
                AppendElement(document, parent, element);
                SetStyleSheetText(node, element);
                AddSeparator(document, node, element, "Begin");

                // STYLE nodes get their content from SetStyleSheetText and inline text nodes get
                // theirs from SetText, so only other nodes with children recurse.
                if (BoolArrays.AllTrue(new bool[] { !IsStyle(node), !IsInlineText(node), node.ChildsList.Count != 0 })) {
                    foreach (IComparisonContainer child in node.ChildsList) {
                        CreateTagsInDocumentRecursive(document, child, element, counter);
                    }
                }

                AddSeparator(document, node, element, "End");
            }
        }

        // Counts every node that reaches this point, deleted-status nodes included; nodes that
        // returned early are not counted.
        counter[0]++;
    }

    /// <summary>
    /// Writes style sheet text of style node into element.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="element">Element.</param>
    static void SetStyleSheetText(IComparisonContainer node, HTMLElement element) {
        if (node is StyleNode2) {
            var styleNode = node as StyleNode2;
            // Properties are reloaded before the text is built, so the stylesheet reflects rule
            // changes made by accept or reject; a null result becomes a single space.
            styleNode.ReloadStyleProperties();
            string text = styleNode.BuildStylesheetText();
            element.TextContent = text ?? " ";
        }
    }

    /// <summary>
    /// Sets css of element.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="element">Element.</param>
    void SetElementStyle(IComparisonContainer node, HTMLElement element) {
        if (node.Style != null) {
            // An inserted or deleted image is marked by a 10px border in the configured font color
            // instead of its full CSS. For example, a font color named Green yields "border:10px
            // solid green". Nodes without a style leave the element's style untouched.
            if (node.Type == ChangeType.Inserted && IsImage(node)) {
                element.Style.CSSText = "border:10px solid " + _compareOptions.InsertedItemStyle.FontColor.Name.ToLower();
                return;
            }

            if (node.Type == ChangeType.Deleted && IsImage(node)) {
                element.Style.CSSText = "border:10px solid " + _compareOptions.DeletedItemStyle.FontColor.Name.ToLower();
                return;
            }

            element.Style.CSSText = node.Style.GetFullCss();
        }
    }

    /// <summary>
    /// Sets link attributes of anchor element.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="element">Element.</param>
    static void SetAnchorAttributes(IComparisonContainer node, HTMLElement element) {
        // Expects an anchor element and a node implementing IStyledParagraphNode. The link fields
        // are taken from the node's getters as they stand: Href from GetFontName, Hreflang from
        // GetColor, Rel from GetBackground and Rev from GetLinkRev.
        var anchor = element as HTMLAnchorElement;
        var linkNode = node as IStyledParagraphNode;

        anchor.Href = linkNode.GetFontName();
        anchor.Hreflang = linkNode.GetColor();
        anchor.Rel = linkNode.GetBackground();
        anchor.Rev = linkNode.GetLinkRev();
    }

    /// <summary>
    /// Copies attributes of node to element.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="element">Element.</param>
    void SetAttributes(IComparisonContainer node, HTMLElement element) {
        // Node attributes are copied first, so the id and class set by SetIdentity and the image
        // and anchor properties set below replace any copied attribute of the same name.
        foreach (KeyValuePair<string, string> attribute in node.Attributes) {
            element.SetAttribute(attribute.Key, attribute.Value);
        }

        if (IsIdentifiable(node)) {
            SetIdentity(node, element);
        }

        // Inline text, images and anchors are exclusive here: the first test that matches wins,
        // and the remaining ones are skipped.
        if (IsInlineText(node)) {
            SetText(node, element);
            return;
        }

        if (IsImage(node)) {
            SetImageAttributes(node, element);
            return;
        }

        if (IsAnchor(node)) {
            SetAnchorAttributes(node, element);
        }
    }

    /// <summary>
    /// Sets id and class name of element.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="element">Element.</param>
    static void SetIdentity(IComparisonContainer node, HTMLElement element) {
        // Requires an IIdentifiable node, which SetAttributes checks before calling; the key
        // becomes the CSS class.
        element.Id = (node as IIdentifiable).GetId();
        element.ClassName = (node as IIdentifiable).GetKey();
    }

    /// <summary>
    /// Sets text of element with change separators.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="element">Element.</param>
    void SetText(IComparisonContainer node, HTMLElement element) {
        // For inline nodes the separators go into the text itself: inserted text "abc" with
        // separators "[" and "]" becomes "[abc]". NeedsSeparator excludes inline text, so no
        // separator spans are added as well. Unchanged text is written as it is.
        if (node.Type == ChangeType.Inserted) {
            element.TextContent = _compareOptions.InsertedItemStyle.StartStringSeparator + node.Text + _compareOptions.InsertedItemStyle.EndStringSeparator;
            return;
        }

        if (node.Type == ChangeType.Deleted) {
            element.TextContent = _compareOptions.DeletedItemStyle.StartStringSeparator + node.Text + _compareOptions.DeletedItemStyle.EndStringSeparator;
            return;
        }

        if (node.Type == ChangeType.StyleChanged) {
            element.TextContent = _compareOptions.ChangedItemStyle.StartStringSeparator + node.Text + _compareOptions.ChangedItemStyle.EndStringSeparator;
            return;
        }

        element.TextContent = node.Text;
    }

    /// <summary>
    /// Adds separator span before or after element content.
    /// </summary>
    /// <param name="document">Html document.</param>
    /// <param name="node">Node.</param>
    /// <param name="element">Element.</param>
    /// <param name="position">"Begin" or "End".</param>
    void AddSeparator(HTMLDocument document, IComparisonContainer node, HTMLElement element, string position) {
        StyleSettings settings;

        // Deleted and StyleChanged nodes use their own settings; every other type falls back to
        // the inserted settings.
        switch (node.Type) {
            case ChangeType.Deleted:
                settings = _compareOptions.DeletedItemStyle;
                break;

            case ChangeType.StyleChanged:
                settings = _compareOptions.ChangedItemStyle;
                break;

            default:
                settings = _compareOptions.InsertedItemStyle;
                break;
        }

        // The separator span gets the node's own style, so it is colored like the content it
        // brackets.
        if (NeedsSeparator(node, settings)) {
            var separator = (HTMLElement)document.CreateElement("span");
            separator.TextContent = position == "Begin" ? settings.StartStringSeparator : settings.EndStringSeparator;
            SetElementStyle(node, separator);
            AppendElement(document, element, separator);
        }
    }

    /// <summary>
    /// Checks if node gets separators.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="settings">Style settings.</param>
    static bool NeedsSeparator(IComparisonContainer node, StyleSettings settings) {
        // All five conditions must hold: the node is not an image, inline text or anchor; it is
        // Deleted or Inserted; and at least one separator string is non-empty. StyleChanged nodes
        // therefore never get separator spans.
        var conditions = new bool[5];
        conditions[0] = !IsImage(node);
        conditions[1] = !IsInlineText(node);
        conditions[2] = !IsAnchor(node);
        conditions[3] = BoolArrays.AnyTrue(new bool[] { node.Type == ChangeType.Deleted, node.Type == ChangeType.Inserted });
        conditions[4] = BoolArrays.AnyTrue(new bool[] { settings.StartStringSeparator != "", settings.EndStringSeparator != "" });

        return BoolArrays.AllTrue(conditions);
    }

    /// <summary>
    /// Drops changes of whitespace nodes on middle detalisation level.
    /// </summary>
    /// <param name="node">Node.</param>
    void ResetInsignificantChange(IComparisonContainer node) {
        // A change is dropped only when all three hold: the text is a single whitespace as
        // ValueHelpers2 judges it, the node is inserted, deleted or carries style changes, and the
        // detail level is Middle. A null StyleChanged counts as having no style changes.
        var conditions = new bool[3];
        conditions[0] = ValueHelpers2.IsSingleWhitespace(node.Text);
        conditions[1] = BoolArrays.AnyTrue(new bool[] {
            node.Type == ChangeType.Inserted,
            node.Type == ChangeType.Deleted,
            node.StyleChanged != null ? node.StyleChanged.Length != 0 : false
        });
        conditions[2] = _compareOptions.DetalisationLevel == DetalisationLevel.Middle;

        if (BoolArrays.AllTrue(conditions)) {
            node.Type = ChangeType.NotModified;
            node.StyleChanged = null;
        }
    }

    /// <summary>
    /// Sets source and alignment of image element.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="element">Element.</param>
    static void SetImageAttributes(IComparisonContainer node, HTMLElement element) {
        // Expects an image element and an IComparisonRun node: the run text becomes Src and the
        // run style becomes Align.
        var image = element as HTMLImageElement;
        var run = node as IComparisonRun;

        image.Src = run.GetRunText();
        image.Align = run.GetRunStyle();
    }

    static bool IsImage(IComparisonContainer node) {
        return node.NodeName == "IMG";
    }

    static bool IsSvg(IComparisonContainer node) {
        return node.NodeName == "SVG";
    }

    /// <summary>
    /// Lowercases the name before comparing, unlike the other checks, which match upper-case names
    /// such as "IMG" exactly; so "Path" and "PATH" both count as shapes.
    /// </summary>
    static bool IsSvgShape(IComparisonContainer node) {
        var conditions = new bool[7];
        conditions[0] = node.NodeName.ToLower() == "circle";
        conditions[1] = node.NodeName.ToLower() == "rect";
        conditions[2] = node.NodeName.ToLower() == "ellipse";
        conditions[3] = node.NodeName.ToLower() == "line";
        conditions[4] = node.NodeName.ToLower() == "polyline";
        conditions[5] = node.NodeName.ToLower() == "polygon";
        conditions[6] = node.NodeName.ToLower() == "path";

        return BoolArrays.AnyTrue(conditions);
    }

    static bool IsAnchor(IComparisonContainer node) {
        return node.NodeName == "A";
    }

    /// <summary>
    /// Checks if node is written as plain text.
    /// </summary>
    /// <param name="node">Node.</param>
    static bool IsInlineText(IComparisonContainer node) {
        // Text nodes are always inline. A SPAN is inline only when no direct child is a DIV, SPAN
        // or A; a SPAN wrapping an A child is built as an ordinary element with children. No other
        // tag name is inline.
        if (node.NodeName == "#text") {
            return true;
        }

        if (HasNestedTags(node)) {
            return false;
        }

        return node.NodeName == "SPAN";
    }

    /// <summary>
    /// Checks if node holds DIV, SPAN or A children.
    /// </summary>
    /// <param name="node">Node.</param>
    static bool HasNestedTags(IComparisonContainer node) {
        // Looks only at direct children, matching the upper-case names exactly.
        if (node.ChildsList.Count != 0) {
            foreach (IComparisonContainer child in node.ChildsList) {
                if (child.NodeName == "DIV" || child.NodeName == "SPAN" || child.NodeName == "A") {
                    return true;
                }
            }
        }

        return false;
    }

    static bool IsStyle(IComparisonContainer node) {
        return node.NodeName == "STYLE";
    }

    static bool IsIdentifiable(IComparisonContainer node) {
        return node is IIdentifiable;
    }

    /// <summary>
    /// Appends element to document root or to parent element.
    /// </summary>
    /// <param name="document">Html document.</param>
    /// <param name="parent">Parent document or element.</param>
    /// <param name="element">Element.</param>
    static void AppendElement(HTMLDocument document, object parent, HTMLElement element) {
        // Top-level nodes pass the document itself as parent and are attached under its first
        // child, the root element that CreateDocument emptied; any other parent must be an
        // HTMLElement for the cast below.
        if (parent is HTMLDocument) {
            document.Children[0].AppendChild(element);
            return;
        }

        ((HTMLElement)parent).AppendChild(element);
    }

    /// <summary>
    /// Sets change styles to node and its children.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="options">Comparison options.</param>
    void CreateTagFromComponents(IComparisonContainer node, CompareOptions options) {
        // Parents are styled before their children. Text nodes are styled, but their children are
        // not visited, and STYLE nodes contribute their GetChildNodes list through GetChildren.
        SetStyle(node, options);

        if (node != null) {
            if (node.NodeName != "#text") {
                foreach (IComparisonContainer child in GetChildren(node)) {
                    CreateTagFromComponents(child, options);
                }
            }
        }
    }

    /// <summary>
    /// Sets change colors and font style to node style.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="options">Comparison options.</param>
    static void SetStyle(IComparisonContainer node, CompareOptions options) {
        // Only Inserted, Deleted and StyleChanged nodes get colors; every other type, NotModified
        // included, logs a warning and keeps its style. The background is set only when a
        // highlight color is configured. The node style must be a CssStyleWrapper.
        var style = node.Style as CssStyleWrapper;

        switch (node.Type) {
            case ChangeType.Inserted:
                style.SetStyleValue("color", options.InsertedItemStyle.FontColor.Name);
                if (!options.InsertedItemStyle.HighlightColor.IsEmpty) {
                    style.SetStyleValue("background-color", options.InsertedItemStyle.HighlightColor.Name);
                }
                AppendFontStyle(style, options.InsertedItemStyle);
                return;

            case ChangeType.Deleted:
                style.SetStyleValue("color", options.DeletedItemStyle.FontColor.Name);
                if (!options.DeletedItemStyle.HighlightColor.IsEmpty) {
                    style.SetStyleValue("background-color", options.DeletedItemStyle.HighlightColor.Name);
                }
                AppendFontStyle(style, options.DeletedItemStyle);
                return;

            case ChangeType.StyleChanged:
                style.SetStyleValue("color", options.ChangedItemStyle.FontColor.Name);
                if (!options.ChangedItemStyle.HighlightColor.IsEmpty) {
                    style.SetStyleValue("background-color", options.ChangedItemStyle.HighlightColor.Name);
                }
                AppendFontStyle(style, options.ChangedItemStyle);
                return;

            default:
                LoggerHub.LogWarning("Can't recognize the type of change in HtmlCompareResult.SetStyle");
                return;
        }
    }

    /// <summary>
    /// Gets children of node.
    /// </summary>
    /// <param name="node">Node.</param>
    static List<IComparisonContainer> GetChildren(IComparisonContainer node) {
        // A STYLE node that is not a StyleNode2 yields an empty list rather than its ChildsList.
        if (node.NodeName.Equals("STYLE")) {
            var styleElement = node as StyleNode2;

            if (styleElement == null) {
                return new List<IComparisonContainer>(0);
            }
            return styleElement.GetChildNodes();
        }

        return node.ChildsList;
    }

    /// <summary>
    /// Appends font settings to style.
    /// </summary>
    /// <param name="style">Style.</param>
    /// <param name="settings">Style settings.</param>
    static void AppendFontStyle(CssStyleWrapper style, StyleSettings settings) {
        // Each enabled flag appends one declaration. Underline and strikethrough both append to
        // text-decoration, so enabling both passes two values for the same property to
        // AppendStyle.
        if (settings.IsBold) {
            style.AppendStyle("font-weight", "bold");
        }

        if (settings.IsItalic) {
            style.AppendStyle("font-style", " italic");
        }

        if (settings.IsUnderline) {
            style.AppendStyle("text-decoration", "underline");
        }

        if (settings.IsStrikethrough) {
            style.AppendStyle("text-decoration", "line-through");
        }
    }

    /// <summary>
    /// Sets title of saved file.
    /// </summary>
    /// <param name="path">Path.</param>
    void FixResultTitle(string path) {
        // When any node matches AnyNodeFilter, the existing title tag is adjusted; otherwise a
        // default title is inserted.
        if (_nodes.Any(AnyNodeFilter)) {
            MoveTitleStyle(path);
            return;
        }

        AddResultTitle(path);
    }

    /// <summary>
    /// Moves color style of title into title tag.
    /// </summary>
    /// <param name="path">Path.</param>
    void MoveTitleStyle(string path) {
        // Edits the saved file as text. It finds the first "<title" and the first "</title>",
        // ignoring case, and adds 8, the length of "</title>", so the segment includes the closing
        // tag; the end > start check guards the substring when the closing tag is missing.
        string html = File.ReadAllText(path);
        int start = html.IndexOf("<title", System.StringComparison.OrdinalIgnoreCase);
        int end = html.IndexOf("</title>", System.StringComparison.OrdinalIgnoreCase) + 8;

        if (start != -1) {
            if (end > start) {
                string title = html.Substring(start, end - start);

                // Only the first of the two color styles found is handled: every occurrence of it
                // followed by ">" is removed, and one copy is inserted before the first '>' left
                // in the segment.
                foreach (string style in new string[] { "style=\"color: blue;\"", "style=\"color: red;\"" }) {
                    if (title.Contains(style)) {
                        title = title.Replace(style + ">", "");
                        int position = title.IndexOf('>');
                        title = title.Insert(position, " " + style);
                        break;
                    }
                }

                // The old segment is replaced at the same offset and the file is rewritten;
                // nothing is written when the opening tag is absent.
                html = html.Remove(start, end - start).Insert(start, title);
                File.WriteAllText(path, html);
            }
        }
    }

    /// <summary>
    /// Adds default title to saved file.
    /// </summary>
    /// <param name="path">Path.</param>
    void AddResultTitle(string path) {
        string html = File.ReadAllText(path);
        // The default title goes just before the first "</head>", matched case-insensitively; a
        // file without "</head>" is left unchanged.
        int position = html.IndexOf("</head>", System.StringComparison.OrdinalIgnoreCase);

        if (position != -1) {
            string result = html.Insert(position, "<title>Result file</title>");
            File.WriteAllText(path, result);
        }
    }

    /// <summary>
    /// Unwraps comparison spans and removes empty attributes.
    /// </summary>
    /// <param name="nodes">Nodes.</param>
    /// <param name="document">Html document.</param>
    void CleanUpNodes(NodeList nodes, HTMLDocument document) {
        // Walks the DOM depth-first. A span whose first attribute is class="comparisonWrappedSpan"
        // loses that class, then every element loses its empty-valued attributes. Each step
        // swallows its own exceptions, so a failure on one node does not stop the walk.
        for (int i = 0; i < nodes.Length; i++) {
            if (nodes[i]?.NodeName.ToLower() == "span") {
                if ((nodes[i] as Element)?.Attributes[0].Name.ToLower() == "class") {
                    if ((nodes[i] as Element)?.Attributes[0].Value == "comparisonWrappedSpan") {
                        try {
                            (nodes[i] as Element).RemoveAttribute("class");
                        } catch {
                        }

                        try {
                            for (int j = 0; j < (nodes[i] as Element).Attributes.Length; j++) {
                                if ((nodes[i] as Element).Attributes[j].Name.ToLower() == "style" && (nodes[i] as Element).Attributes[j].Value == "") {
                                    string text = nodes[i].TextContent;
                                    Node span = nodes[i];

                                    if (span != null) {
                                        span.ParentNode.InsertBefore(document.CreateTextNode(text), nodes[i]);
                                    }

                                    nodes[i]?.ParentNode.RemoveChild(nodes[i + 1]);
                                }
                            }
                        } catch {
                        }
                    }
                }
            }

            try {
                if ((nodes[i] as Element).HasAttributes()) {
                    // Iterates from the last attribute down, so removing one does not shift the
                    // indices still to be visited. For non-element nodes the cast gives null; the
                    // resulting exception is caught and the node is only recursed into.
                    for (int j = (nodes[i] as Element).Attributes.Length - 1; j >= 0; j--) {
                        if ((nodes[i] as Element)?.Attributes[j].Value == "") {
                            try {
                                var element = nodes[i] as Element;

                                if (element != null) {
                                    element.RemoveAttribute((nodes[i] as Element).Attributes[j].Name);
                                }
                            } catch {
                            }
                        }
                    }
                }
            } catch {
            }

            // A node's children are cleaned after the node's own attributes.
            if (nodes[i]?.ChildNodes.Length > 0) {
                CleanUpNodes(nodes[i].ChildNodes, document);
            }
        }
    }

    /// <summary>
    /// Saves result document to stream.
    /// </summary>
    /// <param name="stream">Target stream.</param>
    /// <param name="sourceDocument">Source document.</param>
    /// <param name="targetDocument">Target document.</param>
    /// <param name="saveOptions">Save options.</param>
    public override void SaveDocument(Stream stream, Document sourceDocument, Document targetDocument, SaveOptions saveOptions) {
        // The document is built or taken from the cache and cleaned before saving. When only the
        // summary page is wanted, a new document holding just that page, copied from the cached
        // field, replaces it.
        string tempPath = Path.GetTempPath();
        string fileName = string.Empty;
        HTMLDocument htmlDocument = GetDocument();

        CleanUpNodes(htmlDocument.ChildNodes, htmlDocument);

        if (_compareOptions.GenerateSummaryPage) {
            if (_compareOptions.ShowOnlySummaryPage) {
                htmlDocument = CreateContainmentDocument();
            }
        }

        // A file stream is closed and the document saved straight to its path, so the caller's
        // stream is unusable afterwards. Any other stream receives a copy of result.html written
        // to the temp folder and is rewound to 0, so it must be writable and seekable.
        var fileStream = stream as FileStream;

        if (fileStream != null) {
            fileName = fileStream.Name;
            fileStream.Close();
            htmlDocument.Save(fileName);
            WriteProcessedMarkup(fileName);
            FixResultTitle(fileName);
        } else {
            tempPath += "result.html";
            htmlDocument.Save(tempPath);
            WriteProcessedMarkup(tempPath);
            FixResultTitle(tempPath);

            var resultStream = new FileStream(tempPath, FileMode.Open) { Position = 0L };
            DocumentFormats.CopyStream(resultStream, stream);
            resultStream.Close();
            stream.Position = 0L;
        }

        // After saving, the snapshots taken by UpdateChanges with SaveOriginalState write the
        // earlier node state back, and the list is discarded.
        if (_wrappedContainers != null) {
            foreach (UndoRecord record in _wrappedContainers) {
                record.Restore();
            }
            _wrappedContainers = null;
        }
    }

    /// <summary>
    /// Creates containment document.
    /// </summary>
    /// <returns>Document that holds summary page only.</returns>
    HTMLDocument CreateContainmentDocument() {
        // Copies deep clones of the body's children, starting at the first child whose whole text
        // is exactly "Summary page" and including every later sibling; if no such child exists,
        // the body stays empty.
        var containmentHtmlDocument = new Aspose.Html.HTMLDocument();
        var summaryPageSet = false;

        for (var i = 0; i < _htmlDocument.Body.ChildNodes.Length; i++) {
            if (summaryPageSet) {
                containmentHtmlDocument.Body.AppendChild(_htmlDocument.Body.ChildNodes[i].CloneNode(true));
            } else {
                if (_htmlDocument.Body.ChildNodes[i].TextContent == "Summary page") {
                    summaryPageSet = true;
                    containmentHtmlDocument.Body.AppendChild(_htmlDocument.Body.ChildNodes[i].CloneNode(true));
                }
            }
        }

        return containmentHtmlDocument;
    }
    
    /// <summary>
    /// Get stream of html.
    /// </summary>
    /// <returns>Stream stream.</returns>
    public override Stream GetStream() {
        var htmlDocument = GetDocument();
                
        return GetStream(htmlDocument);
    }

    /// <summary>
    /// Gets stream of html.
    /// </summary>
    /// <param name="htmlDocument">Html document.</param>
    /// <returns>Stream stream.</returns>
    static Stream GetStream(Aspose.Html.HTMLDocument htmlDocument) {
        Stream stream = null;
        
        try {
            // Saves to temp.html relative to the current working directory, reads it fully into
            // memory, then deletes the file, so the returned MemoryStream outlives the file.
            htmlDocument.Save("temp.html");

            if (File.Exists("temp.html")) {
                stream = new MemoryStream(File.ReadAllBytes("temp.html"));

                var path = "temp.html";

                File.Delete(path);
            }
        } catch (System.Exception e) {
            LoggerHub.LogTrace("Html.GetStreamException: " + e.Message);
            throw;
        }

        // Returns null when the saved file is not found. A failure while saving or reading is logged and rethrown.
        return stream;
    }
    
    /// <summary>
    /// Gets all tag changes.
    /// </summary>
    /// <returns>ChangeInfo list.</returns>
    public override ChangeInfo[] GetChanges(GetChangeOptions getChangesOptions) {
        List<NestedChangeInfo> changeList = new List<NestedChangeInfo>();
        // Ids restart at zero on every call, and the same walk rewrites IndexOfNode on every
        // non-text node, so Ids and levels from one call match the tree only until it changes.
        _index = 0;
        GetChangesListRecursive(changeList, _nodes, "", 0, getChangesOptions);

        // The list yields a NestedChangeInfo[] that is returned as ChangeInfo[]; array covariance
        // lets GetAllChanges cast it back with as.
        ChangeInfo[] infoList = changeList.ToArray();
        return infoList;
    }

    /// <summary>
    /// Gets tag changes list.
    /// </summary>
    /// <param name="changeList">Change list.</param>
    /// <param name="childrens">Childrens.</param>
    /// <param name="path">Path.</param>
    /// <param name="nodeIndex">Node index.</param>
    /// <param name="getChangesOptions">Change options.</param>
    int GetChangesListRecursive(List<NestedChangeInfo> changeList, List<IComparisonContainer> childrens, string path, int nodeIndex, GetChangeOptions getChangesOptions) {
        // position counts the non-text siblings seen so far in this list and becomes the sibling
        // index in each change's tag. localNodeIndex is the running node number; it is advanced
        // past each parent and through its descendants, then returned so the caller keeps
        // numbering after this subtree.
        int position = 0;
        int localNodeIndex = 0;
        localNodeIndex = nodeIndex;

        foreach (var item in childrens) {
            IComparisonContainer node;
            if ((node = item).NodeName != "#text") {
                localNodeIndex = localNodeIndex + position;
                
                node.IndexOfNode = localNodeIndex;

                // Children are numbered and their changes added before the parent's own change, so
                // a parent's entry comes after those of its descendants.
                if (node.ChildsList.Count > 0)
                {
                    localNodeIndex++;

                    //init childrens list
                    var list = new List<IComparisonContainer>(0);
                    
                    if (node.NodeName.Equals("STYLE")) {
                        var styleElement = node as StyleNode2;

                        if (styleElement != null) {
                            list = styleElement.GetChildNodes();
                        }
                    } else {
                        list = node.ChildsList;
                    }
                    localNodeIndex = GetChangesListRecursive(changeList, list, path, localNodeIndex, getChangesOptions);
                }

                // A node is listed when any of these holds: it is deleted and deleted content is
                // shown, it is inserted and inserted content is shown, or it has style changes or
                // the StyleChanged type while style detection is on.
                if (BoolArrays.AnyTrue(new bool[] {
                    node.Type == ChangeType.Deleted && _compareOptions.ShowDeletedContent,
                    node.Type == ChangeType.Inserted && _compareOptions.ShowInsertedContent,
                    node.StyleChanged != null && node.StyleChanged.Length != 0 && _compareOptions.DetectStyleChanges,
                    node.Type == ChangeType.StyleChanged && _compareOptions.DetectStyleChanges })) {
                    AddHtmlChange(node, path, position, changeList, getChangesOptions);
                }

                position++;
            }
        }

        return localNodeIndex;
    }

    /// <summary>
    /// Adds changes in change list.
    /// </summary>
    /// <param name="node">Tag.</param>
    /// <param name="path">Path.</param>
    /// <param name="index">Index.</param>
    /// <param name="changeList">Change list.</param>
    /// <param name="getChangesOptions">Change options.</param>
    void AddHtmlChange(IComparisonContainer node, string path, int index, List<NestedChangeInfo> changeList, GetChangeOptions getChangesOptions) {
        ChangeType optionsFilter = getChangesOptions.Filter;
        // A filter of ChangeType.None keeps every change; any other value keeps only nodes whose
        // own Type equals it.
        if (optionsFilter == ChangeType.None || optionsFilter == node.Type) {
            var htmlChangeInfo = new NestedChangeInfo{ComponentType = node.NodeName, Text = node.Text, ComparisonAction = ComparisonAction.None};
            htmlChangeInfo.SetType(node.StyleChanged != null && node.StyleChanged.Length != 0 ? ChangeType.StyleChanged : node.Type);
            htmlChangeInfo.StyleChanges = node.StyleChanged;
            // Every change gets the same fixed page info. The tag is the sibling position plus a
            // dash, for example "2-" for the third non-text sibling, because path stays empty
            // through the recursion. The level is the node number that
            // FindTagRecursiveAndUpdateItsValues later matches.
            htmlChangeInfo.PageInfo = new PageInfo(1, 595, 842);
            htmlChangeInfo.Id = _index;
            htmlChangeInfo.SetTag(path + index.ToString() + "-");
            htmlChangeInfo.SetLevel(node.IndexOfNode);
            changeList.Add(htmlChangeInfo);

            _index++;
        }
    }

    // get all changes in string format
    NestedChangeInfo[] GetAllChanges() {
        // Recomputes the change list with default options; the cast succeeds because GetChanges
        // builds a NestedChangeInfo array.
        NestedChangeInfo[] infoList = GetChanges(new GetChangeOptions()) as NestedChangeInfo[];
        return infoList;
    }

    /// <summary>
    /// Keeps only recomputed changes whose Id appears in the caller's array and copies the caller's
    /// action onto each. This relies on the caller's Ids coming from a GetChanges walk over the
    /// same unchanged tree; unknown Ids are ignored, and for a duplicate Id the first match is
    /// used.
    /// </summary>
    NestedChangeInfo[] GetActualChanges(ChangeInfo[] changes) {
        List<NestedChangeInfo> tempInfoList = new List<NestedChangeInfo>();
        NestedChangeInfo[] htmlChanges = GetAllChanges();

        foreach (NestedChangeInfo htmlHtmlChangeInfo in htmlChanges) {
            foreach (ChangeInfo info in changes) {
                if (info.Id.Equals(htmlHtmlChangeInfo.Id)) {
                    htmlHtmlChangeInfo.ComparisonAction = info.ComparisonAction;
                    tempInfoList.Add(htmlHtmlChangeInfo);
                    break;
                }
            }
        }
        
        return tempInfoList.ToArray();
    }

    /// <summary>
    /// Applies all changes.
    /// </summary>
    /// <param name="saveOptions">Save options.</param>
    /// <param name="applyChangeOptions">Apply change options.</param>
    public override void UpdateChanges(SaveOptions saveOptions, ApplyChangeOptions applyChangeOptions) {
        // Snapshots are collected only when the original state is to be kept; without this flag
        // UpdateContainerStatusIfNotNull takes none while the field is null.
        if (applyChangeOptions.SaveOriginalState) {
            _wrappedContainers = new List<UndoRecord>();
        }
        
        LoggerHub.LogTrace("Start updating changes.");

        ChangeInfo[] changes = applyChangeOptions.Changes;
        
        ApplyChanges(changes);
    
        // The document is rebuilt from the mutated nodes rather than patched, replacing the cache
        // that GetDocument returns.
        UpdateDocument();

        LoggerHub.LogTrace("End updating changes.");
    }
    
    void UpdateDocument() {
        _htmlDocument = CreateDocument();
    }

    /// <summary>
    /// Sets tag change information to tag.
    /// </summary>
    /// <param name="node">Tag.</param>
    static void SetNodeInfoAccept(IComparisonContainer node) {
        // Clearing both fields settles the node, so neither GetChanges nor SetStyle treats it as a
        // change again.
        node.StyleChanged = null;
        node.Type = ChangeType.NotModified;
    }
    
    /// <summary>
    /// Sets accept info to tag.
    /// </summary>
    /// <param name="i">Position of tag.</param>
    /// <param name="group">List of tags.</param>
    static void SetHtmlInfoAccept(int i, List<IComparisonContainer> group) {
        // Nodes named StyleSheetElement delegate acceptance to their own ApplyAction. All other
        // nodes reset the color style to its source value once per recorded style change.
        if (group[i].NodeName.Equals("StyleSheetElement")) {
            (group[i] as IStyledNode).ApplyAction(ComparisonAction.Accept);
        } else {
            for (int j = 0; group[i].StyleChanged != null && j < group[i].StyleChanged.Length; j++) {
                group[i].Style.SetSourceStyle("color");
            }
        }
        SetNodeInfoAccept(group[i]);
    }

    /// <summary>
    /// Sets reject info to tag.
    /// </summary>
    /// <param name="i">Position of tag.</param>
    /// <param name="group">List of tags.</param>
    static void SetHtmlInfoReject(int i, List<IComparisonContainer> group) {
        if (group[i].NodeName.Equals("StyleSheetElement")) {
            (group[i] as IStyledNode).ApplyAction(ComparisonAction.Reject);

            return;
        }

        // Walks the recorded style changes. A NodeName change swaps the node for a clone of its
        // old container, and any other property gets its old value written back as a string.
        for (int j = 0; group[i].StyleChanged != null && j < group[i].StyleChanged.Length; j++) {
            StyleChangeInfo styleChange = group[i].StyleChanged[j];

            if (styleChange.PropertyName == "NodeName") {
                if (group[i].OldContainer != null) {
                    var buffChild = group[i].ChildsList;
                    var buffParent = group[i].Parent;
                    var buffStyle = group[i].StyleChanged;
                    var buffPos = group[i].IndexOfNode;

                    // The slot replaced is in the list being walked, so the clone takes the node's
                    // place there. It keeps the current children, parent, style changes and node
                    // number, so the walk and later level lookups still line up.
                    group[i] = group[i].OldContainer.Clone();
                    group[i].ChildsList = buffChild;
                    group[i].Parent = buffParent;
                    group[i].StyleChanged = buffStyle;
                    group[i].IndexOfNode = buffPos;
                }
            } else {
                group[i].Style.SetStyleValue(styleChange.PropertyName, styleChange.OldValue as string);
            }
        }
        SetNodeInfoAccept(group[i]);
    }

    /// <summary>
    /// Set status of tag to delete.
    /// </summary>
    /// <param name="node">Node.</param>
    static void SetStatusOfTagToDelete(IComparisonContainer node) {
        // A node marked "delete" is skipped by the document builder and the tag-name list.
        // Dropping its children also stops FindTagRecursiveAndUpdateItsValues from descending into
        // them.
        node.StatusForUpdate = "delete";
        node.ChildsList = new List<IComparisonContainer>(0);
    }

    /// <summary>
    /// Changes container.
    /// </summary>
    /// <param name="pos">Position of tag.</param>
    /// <param name="list">List of tags.</param>
    /// <param name="change">Change info.</param>
    void UpdateTagInfoAccept(int pos, List<IComparisonContainer> list, NestedChangeInfo change) {
        // Accepting a deletion removes the node, except a SPAN, which stays with empty text;
        // accepting an insertion keeps the node with the change text. Both then become
        // NotModified, with color restored from the source style. The snapshot is taken first, so
        // the undo record holds the state before any of these edits.
        switch (change.Type) {
            case ChangeType.Deleted:
                UpdateContainerStatusIfNotNull(list, pos);
                if (!list[pos].NodeName.Equals("SPAN")) SetStatusOfTagToDelete(list[pos]);
                
                list[pos].Text = "";
                list[pos].Type = ChangeType.NotModified;
                list[pos].Style.SetSourceStyle("color");
                break;

            case ChangeType.Inserted:
                UpdateContainerStatusIfNotNull(list, pos);
                
                list[pos].Text = change.Text;
                list[pos].Type = ChangeType.NotModified;
                list[pos].Style.SetSourceStyle("color");
                break;

            case ChangeType.StyleChanged:
                UpdateContainerStatusIfNotNull(list, pos);
                
                SetHtmlInfoAccept(pos, list);
                break;
        }
    }

    /// <summary>
    /// Changes container.
    /// </summary>
    /// <param name="pos">Position of tag.</param>
    /// <param name="list">List of tags.</param>
    /// <param name="change">Change info.</param>
    void UpdateTagInfoReject(int pos, List<IComparisonContainer> list, NestedChangeInfo change) {
        // Mirrors accepting: a rejected deletion restores the change text and keeps the node,
        // while a rejected insertion removes the node, except a SPAN, which only loses its text.
        switch (change.Type) {
            case ChangeType.Deleted:
                UpdateContainerStatusIfNotNull(list, pos);
                
                list[pos].Text = change.Text;
                list[pos].Type = ChangeType.NotModified;
                list[pos].Style.SetSourceStyle("color");
                break;

            case ChangeType.Inserted:
                UpdateContainerStatusIfNotNull(list, pos);

                if (!list[pos].NodeName.Equals("SPAN")) SetStatusOfTagToDelete(list[pos]);
                list[pos].Text = "";

                list[pos].Type = ChangeType.NotModified;
                list[pos].Style.SetSourceStyle("color");
                break;

            case ChangeType.StyleChanged:
                UpdateContainerStatusIfNotNull(list, pos);
                
                SetHtmlInfoReject(pos, list);
                break;
        }
    }

    /// <summary>
    /// Stores original state of node.
    /// </summary>
    /// <param name="node">Node.</param>
    void RegisterContainerHtml(IComparisonNode node) {
        // Captures the node's state immediately; Restore in SaveDocument writes it back.
        var record = new UndoRecord(node);
        record.Store();
        _wrappedContainers.Add(record);
    }

    /// <summary>
    /// Finds tag and update it's values.
    /// </summary>
    /// <param name="group">List of tag.</param>
    /// <param name="change">Change info.</param>
    void FindTagRecursiveAndUpdateItsValues(List<IComparisonContainer> group, NestedChangeInfo change) {
        // Every non-text node whose IndexOfNode equals the change level gets the action, not just
        // the first one. The walk then continues into that node's children, using whatever child
        // list the node has after the update.
        for (int i = 0; i < group.Count; i++) {
            if (group[i].NodeName != "#text") {
                if (group[i].IndexOfNode == change.GetLevel()) {
                    switch (change.ComparisonAction) {
                        case ComparisonAction.Accept:
                            UpdateTagInfoAccept(i, group, change);
                            break;
                        
                        case ComparisonAction.Reject:
                            UpdateTagInfoReject(i, group, change);
                            break;
                    }
                }

                var childrens = new List<IComparisonContainer>(0);

                if (group[i].NodeName.Equals("STYLE")) {
                    var styleElement = group[i] as StyleNode2;

                    if (styleElement != null) {
                        childrens = styleElement.GetChildNodes();
                    }
                } else {
                    childrens = group[i].ChildsList;
                }

                if (childrens.Count > 0) {
                    FindTagRecursiveAndUpdateItsValues(childrens, change);
                }
            }
        }
    }

    /// <summary>
    /// Applies changes in tags.
    /// </summary>
    /// <param name="change">Change info.</param>
    void FindTagAndChangeValues(NestedChangeInfo change) {
        FindTagRecursiveAndUpdateItsValues(_nodes, change);
    }
    
    /// <summary>
    /// Applies changes in tags.
    /// </summary>
    /// <param name="changes">Changes array.</param>
    void ApplyChanges(ChangeInfo[] changes) {
        // GetActualChanges runs once before any edit, so every level comes from the unmodified
        // numbering; null entries and changes left at ComparisonAction.None are skipped.
        foreach (NestedChangeInfo change in GetActualChanges(changes)) {
            if (change is null) {
                continue;
            }
            
            if (change.ComparisonAction.Equals(ComparisonAction.None)) {
                continue;
            }
            
            FindTagAndChangeValues(change);
        }
    }

    /// <summary>
    /// Stores original state of node when original state is kept.
    /// </summary>
    void UpdateContainerStatusIfNotNull(List<IComparisonContainer> group, int pos) {
        // Acts only while UpdateChanges has started a snapshot list; the node must implement
        // IComparisonNode for the cast to succeed.
        if (_wrappedContainers != null) {
            RegisterContainerHtml((IComparisonNode)group[pos]);
        }
    }
}
