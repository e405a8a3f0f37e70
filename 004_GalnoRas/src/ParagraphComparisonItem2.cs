/*
 * Wraps one document Paragraph so it can be compared. It gives the paragraph's text, built from
 * runs but skipping field code, and an extended text that adds shape types and check-box or
 * drop-down values. It also gives a list of segment items in which everything from a field begin
 * through its closing item is grouped into one HyperlinkField. Each result is built on first use
 * and cached. The methods that change the paragraph (Add6, Clear, ReplaceItem) call ClearArtifacts
 * so the next read rebuilds from the current nodes.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Notes;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Words.Styles;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal sealed class ParagraphComparisonItem2 : ComparisonNodeList, IStringCollection, ComparableRunContainer, IChangeGroup, IStyledChange, IEnumerable
{
    private readonly Paragraph _paragraph;
    /// <summary>
    /// Cached result of BuildText; null means not built yet.
    /// </summary>
    private string _text;
    /// <summary>
    /// Cached result of GetInnerText, filled by GetInnerXText.
    /// </summary>
    private string _xtext;
    /// <summary>
    /// Cached segment list returned by enumeration. Runs is derived from it, so both are cleared
    /// together.
    /// </summary>
    private List<DocumentNodeItem> _paragraphSegments;
    private INamedNode2[] _styles;
    private IComparisonStyle2 _paragraphStyle;

    internal ParagraphComparisonItem2(Paragraph p) : base(p)
    {
        _paragraph = p;
        Element = new ComparisonParagraphStyle(p);
    }

    internal override IComparisonStyle2 Element
    {
        get
        {
            return _paragraphStyle;
        }
        set
        {
            _paragraphStyle = value;
        }
    }

    /// <summary>
    /// Drops every cached value so the next read rebuilds it from the current paragraph nodes.
    /// </summary>
    private void ClearArtifacts()
    {
        _styles = null;
        _text = null;
        _xtext = null;
        _paragraphSegments = null;
    }

    /// <summary>
    /// Enumerating this object builds the segment list if needed. Runs therefore reflects the
    /// segments after hyperlink grouping, keeping, in order, only the items that are INamedNode2.
    /// </summary>
    private INamedNode2[] GetStyles()
    {
        Queue<INamedNode2> styles = new Queue<INamedNode2>();
        foreach (IStyledChange item in this)
        {
            if (!(item is INamedNode2 style))
            {
                continue;
            }

            styles.Enqueue(style);
        }

        return styles.ToArray();
    }

    private List<DocumentNodeItem> GetParagraphSegments()
    {
        List<DocumentNodeItem> elements = new List<DocumentNodeItem>();

        // First pass: each child node becomes at most one wrapper item. The helpers are tried in
        // order, and AddPlaceholder takes every remaining node type except _GoBack bookmarks,
        // which are dropped.
        foreach (Node node in _paragraph)
        {
            if (TryAddRegularNode(elements, node))
            {
                continue;
            }

            if (!TryAddFieldNode(elements, node))
            {
                AddPlaceholder(elements, node);
            }
        }

        int fieldDepth = 0;
        int offset = 0;
        // Initial value so the ref arguments are assigned. StartHyperlink replaces it with a fresh
        // one each time a field begins.
        HyperlinkField hyperlink = new HyperlinkField(offset, ChangeType.None, new Run(_paragraph.Document));
        // Example with [A(named, length 3), B(FieldBegin), C(named), D(INamedHolder), E]: A sets
        // offset 3, B opens a hyperlink at offset 3 and is removed, C and D move into it, and D
        // closes it, giving [A, hyperlink, E].
        for (int i = 0; i < elements.Count; i++)
        {
            if (fieldDepth == 0)
            {
                StartHyperlink(elements, ref i, ref hyperlink, ref fieldDepth, ref offset);
            }
            else
            {
                bool closed = false;
                CollectHyperlinkPart(elements, ref i, ref hyperlink, ref fieldDepth, ref closed);
                // The item now lives in the hyperlink's children, so it is removed and i is
                // stepped back to land on the next element.
                elements.RemoveAt(i);
                i--;
                if (closed)
                {
                    // After a close, i points at the removed item's slot. The hyperlink is
                    // inserted there, and the loop's i++ then moves past it.
                    i++;
                    hyperlink.ReplaceChildren(hyperlink.Children);
                    elements.Insert(i, hyperlink);
                }
            }
        }

        // A field that did not close before the paragraph ended is still kept, appended as the
        // last item.
        if (fieldDepth != 0 && hyperlink.Children.Count > 0)
        {
            elements.Add(hyperlink);
        }

        return elements;

        static bool TryAddFieldNode(List<DocumentNodeItem> elements, Node node)
        {
            if (node is FieldEnd fieldEnd)
            {
                elements.Add(new FieldEndItem(fieldEnd));
            }
            else if (node is FieldSeparator fieldSeparator)
            {
                elements.Add(new FieldSeparatorNode(fieldSeparator));
            }
            else if (node is ZenbeMex.Drawing.GroupShape groupShape)
            {
                elements.Add(new GroupShapeItem(groupShape));
            }
            else if (node is ZenbeMex.Math.OfficeMath officeMath)
            {
                elements.Add(new SelectorList(officeMath));
            }
            else
            {
                return false;
            }

            return true;
        }

        static bool TryAddRegularNode(List<DocumentNodeItem> elements, Node node)
        {
            if (node is Run run)
            {
                elements.Add(new TextItem(run));
            }
            else if (node is SmartTag smartTag)
            {
                TextItem runWrapper = new TextItem();
                // A smart tag becomes a bare text item that carries the tag's whole range text.
                runWrapper.Label2 = smartTag.Range.Text;
                TextItem run2 = runWrapper;
                elements.Add(run2);
            }
            else if (node is ZenbeMex.Drawing.Shape shape)
            {
                elements.Add(new DrawingNode(shape));
            }
            else if (node is FieldStart fieldStart)
            {
                elements.Add(new FieldStartItem(fieldStart));
            }
            else
            {
                return false;
            }

            return true;
        }

        static void AddPlaceholder(List<DocumentNodeItem> elements, Node node)
        {
            if (node is StructuredDocumentTag sdt)
            {
                elements.Add(new ContentControl(sdt));
            }
            else if (node is Comment comment)
            {
                elements.Add(new CommentWrapper(comment));
            }
            else if (node is CommentRangeStart commentRangeStart)
            {
                elements.Add(new CommentStartNode(commentRangeStart));
            }
            else if (node is CommentRangeEnd commentRangeEnd)
            {
                elements.Add(new CommentRangeEndWrapper(commentRangeEnd));
            }
            else if (node is BookmarkStart bookmarkStart)
            {
                if (!bookmarkStart.Name.Equals("_GoBack"))
                {
                    elements.Add(new DocumentNodeItem(bookmarkStart));
                }
            }
            else if (node is BookmarkEnd bookmarkEnd)
            {
                if (!bookmarkEnd.Name.Equals("_GoBack"))
                {
                    elements.Add(new DocumentNodeItem(bookmarkEnd));
                }
            }
            else if (node is FormField formField)
            {
                elements.Add(new FormFieldModel(formField));
            }
            else if (node is Footnote footnote)
            {
                elements.Add(new FootnoteComparisonNode(footnote));
            }
            else
            {
                elements.Add(new DocumentNodeItem(node));
            }
        }
    }

    /// <summary>
    /// Adds the current item to the open hyperlink, copying named items rather than sharing them. A
    /// nested FieldBeginNode raises the depth, and each INamedHolder lowers it; closed is set when
    /// the depth returns to 0.
    /// </summary>
    private static void CollectHyperlinkPart(IList<DocumentNodeItem> elements, ref int index, ref HyperlinkField hyperlink, ref int fieldDepth, ref bool closed)
    {
        if (elements[index] is INamedNode2 named)
        {
            hyperlink.Children.Add((IStyledChange)named.Copy());
        }
        else
        {
            hyperlink.Children.Add((IStyledChange)elements[index]);
        }

        if (elements[index] is FieldBeginNode)
        {
            fieldDepth++;
        }

        if (elements[index] is INamedHolder)
        {
            fieldDepth--;
            if (fieldDepth == 0)
            {
                closed = true;
            }
        }
    }

    /// <summary>
    /// At depth 0, named items only advance offset by their label length, so offset is the text
    /// position where the next hyperlink starts. A FieldBeginNode opens a new hyperlink at that
    /// offset and is moved into it, with index stepped back so the loop stays in place.
    /// </summary>
    private void StartHyperlink(IList<DocumentNodeItem> elements, ref int index, ref HyperlinkField hyperlink, ref int fieldDepth, ref int offset)
    {
        if (elements[index] is INamedNode2 named)
        {
            offset += named.Label2.Length;
            return;
        }

        if (elements[index] is FieldBeginNode)
        {
            fieldDepth++;
            hyperlink = new HyperlinkField(offset, ChangeType.None, new Run(_paragraph.Document));
            hyperlink.Children.Add((IStyledChange)elements[index]);
            elements.RemoveAt(index);
            index--;
        }
    }

    private string BuildText()
    {
        int fieldStartCount = 0;
        int fieldSeparatorCount = 0;
        int fieldEndCount = 0;

        StringBuilder builder = new StringBuilder();
        // Runs are appended only while fieldStartCount is 0. For example, Run "a", FieldStart,
        // code run, FieldSeparator, result run, FieldEnd, Run "b" yields "a", the result text and
        // "b", and skips the code.
        foreach (Node node in _paragraph)
        {
            if (fieldStartCount == 0)
            {
                if (node is FieldStart)
                {
                    fieldStartCount++;
                }

                if (node is FieldEnd)
                {
                    fieldEndCount++;
                }

                if (node is Run run)
                {
                    builder.Append(run.Text);
                }
            }
            else
            {
                if (node is FieldSeparator)
                {
                    // A separator ends the field code, so the result runs that follow are included
                    // again.
                    fieldStartCount--;
                    fieldSeparatorCount++;
                }

                if (node is FieldEnd)
                {
                    fieldEndCount++;
                    // An end with no separator counted for it closes a field that had only code.
                    if (fieldEndCount > fieldSeparatorCount)
                    {
                        fieldStartCount--;
                    }
                }
            }
        }

        return builder.ToString();
    }

    private string GetInnerText()
    {
        if (_text == null)
        {
            _text = BuildText();
        }

        // Extends the plain text, in node order: a space and the type for each shape, " true" or "
        // false" for check boxes, and a space and the result for drop-downs. Other form-field
        // types add nothing.
        StringBuilder sb = new StringBuilder();
        sb.Append(_text);
        foreach (Node node in _paragraph)
        {
            if (node is ZenbeMex.Drawing.Shape shape)
            {
                sb.Append(' ');
                sb.Append(shape.ShapeType);
            }
            else if (node is FormField formField)
            {
                if (formField.Type == FieldType.FieldFormCheckBox)
                {
                    sb.Append(formField.Checked ? " true" : " false");
                }
                else if (formField.Type == FieldType.FieldFormDropDown)
                {
                    FormField field = formField;
                    sb.Append(' ');
                    sb.Append(field.Result);
                }
            }
        }

        return sb.ToString();
    }

    public override IEnumerator GetEnumerator()
    {
        if (_paragraphSegments == null)
        {
            _paragraphSegments = GetParagraphSegments();
        }

        return _paragraphSegments.GetEnumerator();
    }

    public INamedNode2[] Runs
    {
        get
        {
            if (_styles == null)
            {
                _styles = GetStyles();
            }

            return _styles;
        }
    }

    public void Add6(string newText)
    {
        try
        {
            Run run = new Run(_paragraph.Document)
            {
                Text = newText
            };
            _paragraph.AppendChild(run);
            // Reached only if the append succeeded. On an exception the error is logged and the
            // caches keep their old values.
            ClearArtifacts();
        }
        catch (Exception e)
        {
            LoggerHub.LogError(e.Message, e);
        }
    }

    public void Clear()
    {
        try
        {
            _paragraph.RemoveAllChildren();
            ClearArtifacts();
        }
        catch (Exception e)
        {
            LoggerHub.LogError(e.Message, e);
        }
    }

    public ComparableRunContainer Clone2()
    {
        // Deep clone, so edits to the copy leave this paragraph untouched. The new wrapper starts
        // with empty caches.
        return new ParagraphComparisonItem2((Paragraph)_paragraph.Clone(true));
    }

    public string GetInnerXText()
    {
        if (_xtext == null)
        {
            _xtext = GetInnerText();
        }

        return _xtext;
    }

    internal void ReplaceItem(IStyledChange value, bool saveText)
    {
        base.SetSource(value, saveText);
        // The base source has changed, so every cached text and segment list is stale.
        ClearArtifacts();
    }

    public override string GetText()
    {
        if (_text == null)
        {
            _text = BuildText();
        }

        return _text;
    }
}
