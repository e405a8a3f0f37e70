/*
 * Turns a tree of compared slide nodes into an output presentation and lets callers list, accept
 * and reject its changes. SlideComparisonState composes the presentation lazily from the node
 * list, and it is cached in _document until change updates recompose it. GetChanges walks the tree
 * depth-first, giving each reportable node a running Id and a tag holding its walk position.
 * UpdateChanges rebuilds that list, maps each tag back into the TraverseComponents list, edits
 * change types and styles, then recomposes. SaveDocument regroups shapes, encrypts, resizes and
 * saves, then undoes node edits recorded in _resultCander when original state was requested.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using Aspose.Slides;
using Aspose.Slides.Export;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using Presentation = Aspose.Slides.Presentation;
using Result = GalnoRas.Comparison.Result;

/// <summary>
/// Slides comparer class
/// </summary>
internal sealed class PresentationChangeHandler : ComparisonResultBase
{
    /// <summary>
    /// Comparison settings read throughout: password choice, paper size, summary page, coordinates,
    /// style detection and nested marking.
    /// </summary>
    private readonly GalnoRas.Comparison.Options.CompareOptions _compareOptions;
    /// <summary>
    /// Format passed to every Save call, in both SaveDocument and GetStream.
    /// </summary>
    private readonly SaveFormat _format;

    /// <summary>
    /// Top-level compared nodes. Every traversal, composition and group-shape restore starts from
    /// this list, and RestoreGroupShapeContent pairs its entries by position with the composed
    /// slides.
    /// </summary>
    private List<ComparisonNode3> _comparer;
    /// <summary>
    /// Cached composed presentation. It is null until GetDocument first runs, and ApplyChanges
    /// replaces it after each UpdateChanges.
    /// </summary>
    private IPresentation _document;
    /// <summary>
    /// Running Id of reportable changes. GetChanges resets it to 0 and bumps it for each qualifying
    /// node even when the filter drops that node, so Ids stay the same under any filter and
    /// FilterChanges can match them.
    /// </summary>
    private int _id;
    /// <summary>
    /// Walk position of the node being visited. It starts at -1 so the first node gets 0, and it is
    /// stored as each change's tag so ProcessChange can index into the TraverseComponents list.
    /// </summary>
    private int _index;
    /// <summary>
    /// Notes-page height taken from the first slide node; used for whole-page boxes and PageInfo.
    /// </summary>
    private float _pageHeight;
    /// <summary>
    /// Notes-page width, set together with the height.
    /// </summary>
    private float _pageWidth;
    /// <summary>
    /// Nodes edited during UpdateChanges, kept only when SaveOriginalState is set. While it is null
    /// nothing is recorded. SaveDocument restores these nodes after saving and then clears the
    /// field.
    /// </summary>
    private List<ComparisonNode3> _resultCander;

    /// <summary>
    /// Dictionary of available paper sizes 
    /// </summary>
    private readonly Dictionary<PaperSize, SlideSizeType> _paperSizes =
        new Dictionary<PaperSize, SlideSizeType>
        {
            { PaperSize.A3, SlideSizeType.A3Paper },
            { PaperSize.A4, SlideSizeType.A4Paper }
        };

    /// <summary>
    /// Dictionary of available Summary Page paper sizes
    /// </summary>
    private readonly Dictionary<PaperSize, SlideSizeInfo> _summaryPaperSizes =
        new Dictionary<PaperSize, SlideSizeInfo>
        {
            { PaperSize.A0, new SlideSizeInfo(new PageDimensions2(1884, 2641), SlideSizeScaleType.Maximize) },
            { PaperSize.A1, new SlideSizeInfo(new PageDimensions2(1413, 1884), SlideSizeScaleType.Maximize) },
            { PaperSize.A2, new SlideSizeInfo(new PageDimensions2(1008, 1413), SlideSizeScaleType.Maximize) },
            { PaperSize.A3, new SlideSizeInfo(new PageDimensions2(756, 1008), SlideSizeScaleType.Maximize) },
            { PaperSize.A4, new SlideSizeInfo(new PageDimensions2(540, 780), SlideSizeScaleType.EnsureFit) },
            { PaperSize.A5, new SlideSizeInfo(new PageDimensions2(418, 540), SlideSizeScaleType.EnsureFit) },
            { PaperSize.A6, new SlideSizeInfo(new PageDimensions2(289, 418), SlideSizeScaleType.EnsureFit) },
            { PaperSize.A7, new SlideSizeInfo(new PageDimensions2(224, 289), SlideSizeScaleType.EnsureFit) },
            { PaperSize.A8, new SlideSizeInfo(new PageDimensions2(155, 224), SlideSizeScaleType.EnsureFit) },
        };

    internal PresentationChangeHandler(CompareOptions options, List<ComparisonNode3> comparer, SaveFormat format)
    {
        this._format = format;
        // Only stores the list; nothing is composed until a method needs the document.
        this.SetNodes(comparer);
        _compareOptions = options;
    }

    internal List<ComparisonNode3> GetNodes()
    {
        return _comparer;
    }

    internal void SetNodes(List<ComparisonNode3> value)
    {
        _comparer = value;
    }

    /// <summary>
    /// Opens the documents
    /// </summary>
    /// <returns></returns>
    private IPresentation GetDocument()
    {
        // Composes once and reuses the result. GetChanges, GetStream and SaveDocument share this
        // instance, so edits SaveDocument makes to it, such as encryption or resizing, stay on it.
        if (_document == null)
        {
            _document = Open();
        }

        return _document;
    }

    /// <summary>
    /// Opens the document.
    /// </summary>
    /// <returns></returns>
    private IPresentation Open()
    {
        // A new composer is created per call. It receives _resultCander, which is null unless
        // UpdateChanges asked to keep original state.
        var loader = new SlideComparisonState();

        return (IPresentation) loader.Compose(GetNodes(), _compareOptions, _resultCander);
    }

    /// <summary>
    /// Restores the group shape content.
    /// </summary>
    /// <param name="document">The document</param>
    private void RestoreGroupShapeContent(IPresentation document)
    {
        // Positions, among the slide item's sub-items, of shapes that belong to the group being
        // rebuilt; cleared after each group.
        var index = new List<int>();
        // Originals already copied into a new group. They are removed only after every group on
        // the slide is built, because removing them earlier would shift the positions held in
        // index.
        var shapesToRemove = new List<IShape>();

        // Slide i of the composed document is paired with node i. A slide whose shape count equals
        // its node's child count needs no regrouping.
        for (var i = 0; i < GetNodes().Count; i++)
        {
            if (document.Slides[i].Shapes.Count == GetNodes()[i].GetChildNodes().Count)
            {
                continue;
            }

            for (var j = 0; j < GetNodes()[i].GetChildNodes().Count; j++)
            {
                // Only children whose source object's runtime type name is GroupShape are rebuilt;
                // other children keep their flattened shapes.
                if (GetNodes()[i].GetChildNodes()[j].ReadSource().GetType().Name != "GroupShape")
                {
                    continue;
                }

                // For each sub-item position k, records k once if any member of the group equals
                // that sub-item. Position k is then used as a shape position on the slide.
                for (var k = 0; k < ((SlideItem) GetNodes()[i]).GetSubItems().Count; k++)
                {
                    foreach (var node in GetNodes()[i].GetChildNodes()[j].GetChildNodes())
                    {
                        if (!node.Equals(((SlideItem) GetNodes()[i]).GetSubItems()[k]))
                        {
                            continue;
                        }

                        index.Add(k);

                        break;
                    }
                }

                var slide = document.Slides[i];
                // AddGroupShape appends at the end, so the positions of existing shapes recorded
                // in index stay valid while clones are added.
                var groupShape = slide.Shapes.AddGroupShape();

                for (var k = 0; k < index.Count; k++)
                {
                    shapesToRemove.Add(slide.Shapes[index[k]]);
                    // Example: if sub-items 2 and 4 match group members, slide shapes 2 and 4 are
                    // cloned into the new group and queued for removal.
                    groupShape.Shapes.AddClone(slide.Shapes[index[k]]);
                }

                index.Clear();
            }

            // Removal is by reference after the loop, so the shape objects themselves, not their
            // shifting positions, identify what to drop.
            for (var j = 0; j < shapesToRemove.Count; j++)
            {
                document.Slides[i].Shapes.Remove(shapesToRemove[j]);
            }

            shapesToRemove.Clear();
        }
    }

    /// <summary>
    /// Saves the document
    /// </summary>
    /// <param name="stream">Stream to save document</param>
    /// <param name="sourceDoc">The source document</param>
    /// <param name="targetDoc">The target document</param>
    /// <param name="saveOptions">The SaveOptions Options</param>
    public override void SaveDocument(Stream stream, GalnoRas.Comparison.Document sourceDoc, GalnoRas.Comparison.Document targetDoc, GalnoRas.Comparison.Options.SaveOptions saveOptions)
    {
        // Composes the presentation if no earlier call has done so.
        var presentation = GetDocument();

        // Regrouping runs before encryption, resizing and saving so that the saved file holds
        // grouped shapes.
        RestoreGroupShapeContent(presentation);

        // Chooses which password, if any, encrypts the output: the source document's, the
        // target's, or the one in saveOptions. None leaves the file unencrypted.
        switch (_compareOptions.PasswordSaveOption)
        {
            case PasswordSaveOption.None:
                break;

            case PasswordSaveOption.Source:
                presentation.ProtectionManager.Encrypt(sourceDoc.Password);
                break;

            case PasswordSaveOption.Target:
                presentation.ProtectionManager.Encrypt(targetDoc.Password);
                break;

            case PasswordSaveOption.User:
                presentation.ProtectionManager.Encrypt(saveOptions.Password);
                break;
        }

        // Default keeps the composed slide size; any other paper size resizes _document in place.
        if (_compareOptions.PaperSize != PaperSize.Default)
        {
            ApplyPageSize();
        }

        // With both flags set, the output is a fresh presentation with the same slide size that
        // holds only a clone of the composed document's last slide.
        if (this._compareOptions.GenerateSummaryPage && this._compareOptions.ShowOnlySummaryPage)
        {
            new SlideComparisonState();
            presentation = new Presentation();
            presentation.SlideSize.SetSize(this._document.SlideSize.Size.Width, this._document.SlideSize.Size.Height, SlideSizeScaleType.DoNotScale);
            // A new Presentation starts with one empty slide; removing it leaves the clone as the
            // only slide.
            presentation.Slides.Remove(presentation.Slides[0]);
            presentation.Slides.AddClone(this._document.Slides[this._document.Slides.Count - 1]);
        }

        // Writes to the caller's stream without rewinding it.
        presentation.Save(stream, this._format);

        // Nodes are restored after the file is written. The saved output therefore reflects the
        // applied actions, while the node tree returns to its state before UpdateChanges. Nulling
        // the list stops further recording.
        if (this._resultCander != null)
        {
            this.RestoreOriginalState();
            this._resultCander = null;
        }
    }

    /// <summary>
    /// Apply page size
    /// </summary>
    private void ApplyPageSize()
    {
        // Maps the requested paper size to a built-in slide size or to Custom, then applies it.
        var paperSize = GetConvertedPaperSize();
        SetPageSize(paperSize);
    }

    /// <summary>
    /// Get converted paper size
    /// </summary>
    /// <returns></returns>
    private SlideSizeType GetConvertedPaperSize()
    {
        // Only A3 and A4 have built-in slide sizes here; every other paper size falls through to
        // Custom.
        foreach (var paperSize in this._paperSizes)
        {
            if (paperSize.Key == this._compareOptions.PaperSize)
            {
                return paperSize.Value;
            }
        }

        // Custom makes SetPageSize use explicit dimensions from _summaryPaperSizes.
        return SlideSizeType.Custom;
    }

    /// <summary>
    /// Set page size
    /// </summary>
    /// <param name="size">The size</param>
    private void SetPageSize(SlideSizeType size)
    {
        // Both branches take the scale type from _summaryPaperSizes, so A3 uses Maximize and A4
        // uses EnsureFit even with their built-in sizes.
        var sizeInfo = GetPaperInfo(this._compareOptions.PaperSize);

        if (size != SlideSizeType.Custom)
        {
            // Built-in path: for example, A3 becomes SlideSizeType.A3Paper with Maximize.
            this._document.SlideSize.SetSize(size, sizeInfo.GetScaleType());
        }
        else
        {
            // Custom path example: A5 maps to Custom, and its entry gives 418 by 540 with
            // EnsureFit, so SetSize(418f, 540f, EnsureFit) is called.
            var customSize = sizeInfo.GetSize();

            var document = this._document;
            var sizeWidth = (float) customSize.GetWidth();
            var sizeHeight = (float) customSize.GetHeight();

            document.SlideSize.SetSize(sizeWidth, sizeHeight, sizeInfo.GetScaleType());
        }
    }

    /// <summary>
    /// Get paper info from paper size
    /// </summary>
    /// <param name="paperSize">The paper size</param>
    /// <returns></returns>
    private SlideSizeInfo GetPaperInfo(PaperSize paperSize)
    {
        // Linear lookup; a paper size missing from the table yields default(SlideSizeInfo).
        foreach (var size in this._summaryPaperSizes)
        {
            if (size.Key == paperSize)
            {
                return size.Value;
            }
        }

        return default(SlideSizeInfo);
    }

    /// <summary>
    /// Get resulting stream. Need for compare more than 2 document
    /// </summary>
    /// <returns></returns>
    public override Stream GetStream()
    {
        // Saves the current composed document to a new memory stream and rewinds it to position 0.
        // The caller owns the stream and can read it from the start as input to a further
        // comparison.
        Stream stream = null;
        var presentation = this.GetDocument();
        stream = new MemoryStream();
        presentation.Save(stream, this._format);
        stream.Seek(0, SeekOrigin.Begin);
        return stream;
    }

    /// <summary>
    /// Gets Change list
    /// </summary>
    /// <param name="options">The get change options</param>
    /// <returns></returns>
    public override ChangeInfo[] GetChanges(GetChangeOptions options)
    {
        // Makes sure the document is composed before the walk begins.
        this.GetDocument();
        // Counters reset on every call, so repeated calls, including the one inside FilterChanges,
        // give the same Ids and tags for the same tree.
        this._index = -1;
        this._id = 0;
        // Top-level nodes start with no inherited source or target text.
        string sourceText = null;
        string targetText = null;

        var resultCollection = new List<ChangeInfo>();

        for (var i = 0; i < this.GetNodes().Count; i++)
        {
            // Refreshes the page size from the first slide node on each pass; every pass reads the
            // same list.
            this.SetPageSize(this.GetNodes());
            // Each top-level node contributes its whole subtree's changes in walk order.
            resultCollection.AddRange(this.GetChanges(this.GetNodes()[i], options, sourceText, targetText));
        }

        return resultCollection.ToArray();
    }

    private void SetPageSize(List<ComparisonNode3> comparedItems)
    {
        // Takes width and height from the notes size of the presentation owning the first
        // MeasuredElement node. If there is no such node, the previous values stay.
        foreach (var item in comparedItems)
        {
            if (item is MeasuredElement)
            {
                var cast = item.ReadSource() as Slide;

                this._pageWidth = cast.Presentation.NotesSize.Size.Width;
                this._pageHeight = cast.Presentation.NotesSize.Size.Height;

                return;
            }
        }
    }

    /// <summary>
    /// Converts from the compared component to ChangeInfo object
    /// </summary>
    /// <param name="component">The passed component</param>
    /// <param name="sourceText">The source text.</param>
    /// <param name="targetText">The target text.</param>
    /// <returns>ChangeInfo object</returns>
    private ChangeInfo ConvertToChange(ComparisonNode3 component, ref string sourceText, ref string targetText)
    {
        ChangeInfo result;

        // Id is the current running Id; GetChanges increments it after conversion.
        var r = new ChangeInfo
        {
            ComponentType = component.GetDisplayText(),
            Id = this._id
        };

        // Any recorded style change makes the type StyleChanged, whatever the node's own change
        // type is.
        r.SetType(
            (component.GetStyleChanges().Count > 0)
            ? ChangeType.StyleChanged
            : component.ReadChangeType());
        r.ComparisonAction = GalnoRas.Comparison.Result.ComparisonAction.None;
        // Page number is the node's ordinal; width and height are truncated to whole numbers.
        r.PageInfo = new PageInfo(component.GetOrdinal(), (int) this._pageWidth, (int) this._pageHeight);

        result = r;
        // Sets an initial box from the node's bounds; type-specific code below may replace it.
        if (this._compareOptions.CalculateCoordinates)
        {
            var bounds = component.ReadBounds();
            result.Box = new Result.Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }

        result.StyleChanges = (component.GetStyleChanges() != null) ? component.GetStyleChanges().ToArray() : null;
        // Tag is the walk position from GetChanges; ProcessChange later parses it back to an int.
        result.SetTag(this._index.ToString());
        // Deleted or restyled nodes report their labels as authors; inserted nodes report a
        // one-item list holding their text.
        if (component.ReadChangeType() == ChangeType.Deleted || component.GetStyleChanges().Count > 0)
        {
            result.Authors = component.GetLabels();
        }

        if (component.ReadChangeType() == ChangeType.Inserted)
        {
            result.Authors = new List<string> { component.GetText() };
        }

        // StyleBase2 stores the inherited texts unchanged. TextStyleBase first refreshes them from
        // its own key when it carries a change.
        switch (component)
        {
            case StyleBase2 _:
            {
                var slideComponent = (StyleBase2) component;
                result.Text = slideComponent.GetPortionText();
                result.SourceText = sourceText;
                result.TargetText = targetText;
                break;
            }
            case TextStyleBase _:
            {
                var textStyle = (TextStyleBase) component;
                result.Text = textStyle.GetTextFrame().GetFrameText();
                this.SetSourceAndTargetTexts(component, ref sourceText, ref targetText, true);
                result.SourceText = sourceText;
                result.TargetText = targetText;
                break;
            }
        }

        // Comments return here and skip the block, table and shape handling below.
        if (component is CommentChange)
        {
            var comment = (CommentChange) component;
            result.Text = comment.GetLabel();
            this.SetSourceAndTargetTexts(component, ref sourceText, ref targetText, true);
            result.SourceText = sourceText;
            result.TargetText = targetText;

            return result;
        }

        // ComparerPPTX returns false once it has handled a block, table or row node; only
        // unhandled nodes continue to SetComponentInfo.
        if (!ComparerPPTX(component, ref result, sourceText, targetText))
        {
            return result;
        }

        // The page size fields are passed by reference but only read.
        this.SetComponentInfo(component, ref this._pageHeight, ref this._pageWidth, ref result, sourceText,
            targetText);

        return result;
    }

    private void SetComponentBox(
        ChangeInfo change,
        float x,
        float y,
        float width,
        float height)
    {
        {
            // Leaves any existing box in place when coordinates are off.
            if (this._compareOptions.CalculateCoordinates)
            {
                change.Box = new Result.Rectangle(x, y, width, height);
            }
        }
    }

    private void SetComponentInfo(ComparisonNode3 component, ref float pageHeight, ref float pageWidth,
        ref ChangeInfo converted, string sourceText, string targetText)
    {
        ParagraphStyleBase para;

        // Chooses text and box by node type. The picture branch sets no source or target text;
        // every other branch refreshes the texts from this node's key before storing them.
        switch (component)
        {
            case ShapeList _:
            {
                var stringBuilder = new StringBuilder();
                var shapeList = (ShapeList) component;

                // Joins frame texts, each followed by a space; for example, paragraphs "Hi" and
                // "there" give "Hi there ".
                foreach (ParagraphStyleBase paragraph in shapeList)
                {
                    para = paragraph;
                    stringBuilder.Append(para.GetTextFrame().GetFrameText());
                    stringBuilder.Append(' ');
                }

                converted.Text = stringBuilder.ToString();

                if (this._compareOptions.CalculateCoordinates)
                {
                    // Whole-page box with y set to the page height; for example, a 540 by 720 page
                    // gives (0, 720, 540, 720).
                    converted.Box = new Result.Rectangle(0, pageHeight, pageWidth, pageHeight);
                }

                // sourceText and targetText are local copies here, so the refresh does not reach
                // the caller.
                this.SetSourceAndTargetTexts(component, ref sourceText, ref targetText, true);
                converted.SourceText = sourceText;
                converted.TargetText = targetText;

                return;
            }
            case ParagraphStyleBase _:
                para = (ParagraphStyleBase) component;
                converted.Text = para.GetTextFrame().GetFrameText();
                this.SetSourceAndTargetTexts(component, ref sourceText, ref targetText, true);
                converted.SourceText = sourceText;
                converted.TargetText = targetText;
                return;

            case MeasuredElement _:
            {
                var slide = (MeasuredElement) component;
                // Label is "Slide" plus the sub-item count; for example, three sub-items give
                // "Slide3".
                converted.Text = "Slide" + slide.GetSubItemCount().ToString();
                if (this._compareOptions.CalculateCoordinates)
                {
                    converted.Box = new Result.Rectangle(0, pageHeight, pageWidth, pageHeight);
                }

                this.SetSourceAndTargetTexts(component, ref sourceText, ref targetText, true);
                converted.SourceText = sourceText;
                converted.TargetText = targetText;
                return;
            }
            // Checked before MeasureBase so that pictures get the "Picture" label.
            case PictureShapeChange _:
            {
                var picture = (MeasureBase) component;
                converted.Text = "Picture";
                if (this._compareOptions.CalculateCoordinates)
                {
                    // The box uses Left and Bottom as its position.
                    converted.Box = new Result.Rectangle(picture.Left(), picture.Bottom(), picture.Width(), picture.Height());
                }

                break;
            }
            case MeasureBase _:
            {
                var shape = (MeasureBase) component;
                converted.Text = "Shape";
                if (this._compareOptions.CalculateCoordinates)
                {
                    converted.Box = new Result.Rectangle(shape.Left(), shape.Bottom(), shape.Width(), shape.Height());
                }

                this.SetSourceAndTargetTexts(component, ref sourceText, ref targetText, true);
                converted.SourceText = sourceText;
                converted.TargetText = targetText;
                break;
            }
        }
    }

    /// <summary>
    /// Filter changing in the list
    /// </summary>
    /// <param name="changes">Change list</param>
    /// <returns></returns>
    ChangeInfo[] FilterChanges(ChangeInfo[] changes)
    {
        // Recomputes the full change list with default options, which resets _index and _id and
        // produces fresh tags.
        var tempChanges = new List<ChangeInfo>();
        var convertedChangeInfo = GetChanges(new GalnoRas.Comparison.Options.GetChangeOptions());
        foreach (var convertedChange in convertedChangeInfo)
        {
            // Pairs by Id: each recomputed change whose Id appears among the caller's changes
            // takes the caller's action. The first matching caller entry wins, unmatched Ids are
            // dropped, and the output follows recomputed order.
            foreach (var change in changes)
            {
                if (!change.Id.Equals(convertedChange.Id))
                {
                    continue;
                }

                convertedChange.ComparisonAction = change.ComparisonAction;
                tempChanges.Add(convertedChange);

                break;
            }
        }

        return tempChanges.ToArray();
    }

    /// <summary>
    /// Gets data from paragraph
    /// </summary>
    /// <param name="pItem">The Paragraph component</param>
    /// <returns>The paragraph childs</returns>
    private List<ComparisonNode3> GetChildFromParagraph(ComparisonNode3 pItem)
    {
        // Collects each paragraph of the frame followed by its portions, flattened. For example,
        // two paragraphs with one portion each give paragraph, portion, paragraph, portion.
        var itemsToDelete = new List<ComparisonNode3>();

        foreach (var paragraph in (pItem as ParagraphStyleBase).GetTextFrame().GetParagraphs())
        {
            // The node is recorded before its type changes, so the saved state predates this edit.
            if (this._resultCander != null)
            {
                this.MarkComponentAsModified(paragraph);
            }

            // Descendants of a node that is being kept are reset to NotModified.
            paragraph.WriteChangeType(ChangeType.NotModified);
            itemsToDelete.Add(paragraph);

            foreach (StyleBase2 portion in paragraph.PortionItems())
            {
                if (this._resultCander != null)
                {
                    this.MarkComponentAsModified(portion);
                }

                portion.WriteChangeType(ChangeType.NotModified);
                itemsToDelete.Add(portion);
            }
        }

        return itemsToDelete;
    }

    /// <summary>
    /// Get data from table
    /// </summary>
    /// <param name="tableItem">The table item</param>
    /// <returns></returns>
    private List<ComparisonNode3> GetChildFromTable(ComparisonNode3 tableItem)
    {
        // Reads all row heights and column values first, then passes the column values to
        // SetRowItems and the row heights to SetColumnItems before walking the cells.
        var table = tableItem as ChartDataBase;
        var rowHeights = new List<double>();
        var columnValues = new List<double>();

        foreach (RowBase row in table.RowItems())
        {
            rowHeights.Add(row.Height());
        }

        foreach (ShapeList column in table.ColumnItems())
        {
            columnValues.Add(column.Value());
        }

        table.SetRowItems(columnValues);
        table.SetColumnItems(rowHeights);

        var result = new List<ComparisonNode3>();

        // In the result, each cell is followed by its paragraphs and portions from
        // GetChildFromParagraph.
        foreach (ParagraphStyleBase cell in table.GetCells())
        {
            // The cell's descendants are collected before the cell itself is recorded and reset.
            var itemsToDelete = this.GetChildFromParagraph(cell);

            if (this._resultCander != null)
            {
                this.MarkComponentAsModified(cell);
            }

            cell.WriteChangeType(ChangeType.NotModified);
            result.Add(cell);
            result.AddRange(itemsToDelete);
        }

        return result;
    }

    /// <summary>
    /// Gets data from textFrame
    /// </summary>
    /// <param name="textFrameItem">The TextFrame Item</param>
    /// <returns></returns>
    private List<ComparisonNode3> GetChildFromTextFrame(ComparisonNode3 textFrameItem)
    {
        // Same flattening as GetChildFromParagraph, applied to a text frame node.
        var textFrame = textFrameItem as TextStyleBase;
        var result = new List<ComparisonNode3>();

        foreach (var paragraph in textFrame.GetTextFrame().GetParagraphs())
        {
            if (this._resultCander != null)
            {
                this.MarkComponentAsModified(paragraph);
            }

            paragraph.WriteChangeType(ChangeType.NotModified);
            result.Add(paragraph);

            foreach (StyleBase2 item in paragraph.PortionItems())
            {
                if (this._resultCander != null)
                {
                    this.MarkComponentAsModified(item);
                }

                item.WriteChangeType(ChangeType.NotModified);
                result.Add(item);
            }
        }

        return result;
    }

    /// <summary>
    /// Gets data from slide
    /// </summary>
    /// <param name="slideItem">The slide item</param>
    /// <returns></returns>
    private List<ComparisonNode3> GetChildFromSlide(ComparisonNode3 slideItem)
    {
        // Only table and text-frame sub-items are returned, each followed by its own descendants.
        // Other sub-items are still recorded and reset but left out of the result.
        var slide = slideItem as MeasuredElement;
        var result = new List<ComparisonNode3>();

        foreach (var item in slide.GetSubItems())
        {
            if (this._resultCander != null)
            {
                this.MarkComponentAsModified(item);
            }

            item.WriteChangeType(ChangeType.NotModified);

            if (item is ChartDataBase)
            {
                var table = item as ChartDataBase;
                result.Add(table);
                result.AddRange(this.GetChildFromTable(table));
            }
            else if (item is TextStyleBase)
            {
                var textFrame = item as TextStyleBase;
                result.Add(textFrame);
                result.AddRange(this.GetChildFromTextFrame(textFrame));
            }
        }

        return result;
    }

    /// <summary>
    /// Gets data from text block
    /// </summary>
    /// <param name="blockItem">The text block item</param>
    /// <returns></returns>
    private List<ComparisonNode3> GetChildFromTextBlock(ComparisonNode3 blockItem)
    {
        // Text blocks have only portions; each one is recorded, reset and returned.
        var result = new List<ComparisonNode3>();

        foreach (StyleBase2 portion in (blockItem as BlockStyleBase).PortionItems())
        {
            if (this._resultCander != null)
            {
                this.MarkComponentAsModified(portion);
            }

            portion.WriteChangeType(ChangeType.NotModified);
            result.Add(portion);
        }

        return result;
    }

    /// <summary>
    /// Gets data from group shape
    /// </summary>
    /// <param name="groupShapeItem">The group shape item</param>
    /// <returns></returns>
    private List<ComparisonNode3> GetChildFromGroupShape(ComparisonNode3 groupShapeItem)
    {
        // Group members are returned flat, without their own descendants.
        List<ComparisonNode3> result = new List<ComparisonNode3>();

        foreach (ItemNode shape in (groupShapeItem as ContainerStyleBase).GetShapeChanges())
        {
            if (this._resultCander != null)
            {
                this.MarkComponentAsModified(shape);
            }

            shape.WriteChangeType(ChangeType.NotModified);
            result.Add(shape);
        }

        return result;
    }

    /// <summary>
    /// Gets data from shape collection
    /// </summary>
    /// <param name="collectionItem">The shape collection item</param>
    /// <returns></returns>
    private List<ComparisonNode3> GetChildFromShapeCollection(ComparisonNode3 collectionItem)
    {
        var result = new List<ComparisonNode3>();

        // Unlike the other helpers, this one nests: portions are appended to each paragraph's
        // children, paragraphs to the shape's children, and only the shapes are returned.
        foreach (ShapeBaseAlt shape in (collectionItem as ItemCollectionBase).GetItems())
        {
            if (this._resultCander != null)
            {
                this.MarkComponentAsModified(shape);
            }

            shape.WriteChangeType(ChangeType.NotModified);

            foreach (var paragraph in shape.GetTextFrame().GetParagraphs())
            {
                if (this._resultCander != null)
                {
                    this.MarkComponentAsModified(paragraph);
                }

                paragraph.WriteChangeType(ChangeType.NotModified);

                foreach (StyleBase2 portion in paragraph.PortionItems())
                {
                    if (this._resultCander != null)
                    {
                        this.MarkComponentAsModified(portion);
                    }

                    portion.WriteChangeType(ChangeType.NotModified);
                    // Appends to the existing children list rather than replacing it.
                    paragraph.ReadChildren().Add(portion);
                }

                shape.ReadChildren().Add(paragraph);
            }

            result.Add(shape);
        }

        return result;
    }

    /// <summary>
    /// Gets data from shape
    /// </summary>
    /// <param name="shapeItem">The shape item</param>
    /// <returns></returns>
    private List<ComparisonNode3> GetChildFromShape(ComparisonNode3 shapeItem)
    {
        // Returns paragraphs, each with its portions appended to its own children.
        var result = new List<ComparisonNode3>();

        foreach (var paragraph in (shapeItem as ShapeBaseAlt).GetTextFrame().GetParagraphs())
        {
            if (this._resultCander != null)
            {
                this.MarkComponentAsModified(paragraph);
            }

            paragraph.WriteChangeType(ChangeType.NotModified);

            foreach (StyleBase2 portion in paragraph.PortionItems())
            {
                if (this._resultCander != null)
                {
                    this.MarkComponentAsModified(portion);
                }

                portion.WriteChangeType(ChangeType.NotModified);
                paragraph.ReadChildren().Add(portion);
            }

            result.Add(paragraph);
        }

        return result;
    }

    /// <summary>
    /// Removes the change marker from the label of the component
    /// </summary>
    /// <param name="component">Passed component</param>
    /// <param name="change">The change</param>
    private void SetChangesType(ComparisonNode3 component, ChangeInfo change)
    {
        // Trims the label by 11 characters for an inserted change and by 10 otherwise.
        var converted = component as CachingItem;

        if (this._resultCander != null)
        {
            this.MarkComponentAsModified(converted);
        }

        if (change.Type == ChangeType.Inserted)
        {
            // A label shorter than the trim count makes Substring throw
            // ArgumentOutOfRangeException.
            converted.SetLabel(converted.GetLabel().Substring(0, converted.GetLabel().Length - 11));
            return;
        }

        converted.SetLabel(converted.GetLabel().Substring(0, converted.GetLabel().Length - 10));
    }

    private List<ComparisonNode3> GetChildNodes(ComparisonNode3 node, ChangeInfo change)
    {
        // The first matching type wins, so the order of checks matters when a node matches more
        // than one. CachingItem nodes get their label trimmed and return an empty list.
        var result = new List<ComparisonNode3>();

        if (node is BlockStyleBase)
        {
            result = this.GetChildFromTextBlock(node);
        }
        else if (node is ParagraphStyleBase)
        {
            result = this.GetChildFromParagraph(node);
        }
        else if (node is ChartDataBase)
        {
            result = this.GetChildFromTable(node);
        }
        else if (node is TextStyleBase)
        {
            result = this.GetChildFromTextFrame(node);
        }
        else if (node is MeasuredElement)
        {
            result = this.GetChildFromSlide(node);
        }
        else if (node is ContainerStyleBase)
        {
            result = this.GetChildFromGroupShape(node);
        }
        else if (node is ItemCollectionBase)
        {
            result = this.GetChildFromShapeCollection(node);
        }
        else if (node is ShapeBaseAlt)
        {
            result = this.GetChildFromShape(node);
        }
        else if (node is CachingItem)
        {
            this.SetChangesType(node, change);
        }

        return result;
    }

    /// <summary>
    /// Gets change list
    /// </summary>
    /// <param name="component">Passed component</param>
    /// <param name="options">The get change options</param>
    /// <param name="sourceText">The source text.</param>
    /// <param name="targetText">The target text.</param>
    /// <returns></returns>
    public ChangeInfo[] GetChanges(ComparisonNode3 component, GalnoRas.Comparison.Options.GetChangeOptions options, string sourceText, string targetText)
    {
        var result = new List<ChangeInfo>();

        // Every visited node advances the walk position, whether or not it yields a change.
        this._index++;

        // Paragraph nodes rebuild the texts from their children. Other nodes keep the texts passed
        // down from their parent, so descendants inherit them.
        this.SetSourceAndTargetTexts(component, ref sourceText, ref targetText, false);

        // A node reports a change if it is inserted, deleted, or restyled while style detection is
        // on.
        if (component.ReadChangeType() == ChangeType.Deleted ||
            component.ReadChangeType() == ChangeType.Inserted ||
            (component.GetStyleChanges().Count > 0 && this._compareOptions.DetectStyleChanges))
        {
            // The first conversion only supplies the type to test against the filter. Ref text
            // updates made during it carry into the second conversion.
            var media = this.ConvertToChange(component, ref sourceText, ref targetText);

            // ChangeType.None means no filtering.
            if (options.Filter != ChangeType.None)
            {
                if (options.Filter == media.Type)
                {
                    result.Add(this.ConvertToChange(component, ref sourceText, ref targetText));
                }
            }
            else
            {
                result.Add(this.ConvertToChange(component, ref sourceText, ref targetText));
            }

            // The Id advances for every qualifying node, including ones the filter dropped.
            this._id++;
        }

        // ReadChildren takes precedence; GetChildNodes are walked only when ReadChildren is empty
        // and nested marking is on.
        if (component.ReadChildren().Count > 0)
        {
            var slide = component as MeasuredElement;
            if (slide != null)
            {
                // Slide annotations are visited before the slide's children.
                foreach (CachingItem change in slide.GetAnnotations())
                {
                    result.AddRange(this.GetChanges(change, options, sourceText, targetText));
                }
            }

            for (var i = 0; i < component.ReadChildren().Count; i++)
            {
                // Texts are passed by value, so changes a child makes to them do not reach its
                // siblings.
                result.AddRange(this.GetChanges(component.ReadChildren()[i], options, sourceText, targetText));
            }
        }
        else if (this._compareOptions.MarkNestedContent && component.GetChildNodes().Count > 0)
        {
            for (var i = 0; i < component.GetChildNodes().Count; i++)
            {
                result.AddRange(this.GetChanges(component.GetChildNodes()[i], options, sourceText, targetText));
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Example: a slide with one annotation and two children flattens to slide, annotation, child,
    /// child, so tag 2 selects the first child.
    /// </summary>
    private List<ComparisonNode3> TraverseComponents(List<ComparisonNode3> tempComponents)
    {
        var usedComponents = new List<ComparisonNode3>();

        foreach (var component in tempComponents)
        {
            // Order is node, then a slide node's annotations, then its ReadChildren (or, without
            // them and with MarkNestedContent, its child nodes), recursively.
            // This order has to match the one GetChanges numbers nodes in.
            usedComponents.Add(component);
            if (component is MeasuredElement)
            {
                usedComponents.AddRange((component as MeasuredElement).GetAnnotations().ToArray());
            }

            if (component.ReadChildren().Count > 0)
            {
                usedComponents.AddRange(this.TraverseComponents(component.ReadChildren()));
            }
            else if (this._compareOptions.MarkNestedContent && component.GetChildNodes().Count > 0)
            {
                usedComponents.AddRange(this.TraverseComponents(component.GetChildNodes()));
            }
        }

        return usedComponents;
    }

    public override void UpdateChanges(GalnoRas.Comparison.Options.SaveOptions saveOptions, GalnoRas.Comparison.Options.ApplyChangeOptions applyOptions)
    {
        // Creating the list turns on recording in every helper below; otherwise it stays null and
        // nothing is recorded.
        if (applyOptions.SaveOriginalState)
        {
            this._resultCander = new List<ComparisonNode3>();
        }

        LoggerHub.LogTrace("Start updating changes.");

        var convertedChanges = applyOptions.Changes;
        // The caller's changes are replaced by recomputed ones that carry fresh tags and the
        // caller's actions.
        var filtredChanges = this.FilterChanges(convertedChanges);
        // The tree is flattened once, before any change is applied, so tags index the tree as it
        // stood when they were numbered.
        var oldComparedItems = this.TraverseComponents(this.GetNodes());

        foreach (var change in filtredChanges)
        {
            // Changes are applied in recomputed order.
            this.ProcessChange(change, oldComparedItems);
        }

        LoggerHub.LogTrace("End updating changes.");
        // Recomposes so that _document reflects the edited nodes.
        this.ApplyChanges();
    }

    private void ApplyChanges()
    {
        // Drops the previous composition; later saves and streams use this one.
        this._document = this.Open();
    }

    private void ProcessChange(ChangeInfo change, List<ComparisonNode3> oldComparedItems)
    {
        // The tag is the walk position. Convert.ToInt32 throws FormatException on a non-numeric
        // tag, and the list index throws if it is out of range.
        var convertedChange = Convert.ToInt32(change.GetTag());

        // Style handling runs first and independently of the inserted and deleted handling below,
        // so one node can go through both.
        if (oldComparedItems[convertedChange].GetStyleChanges().Count > 0)
        {
            if (change.ComparisonAction == GalnoRas.Comparison.Result.ComparisonAction.Accept)
            {
                if (this._resultCander != null)
                {
                    this.MarkComponentAsModified(oldComparedItems[convertedChange]);
                }

                // Accepting keeps the new style values and only clears the recorded changes.
                oldComparedItems[convertedChange].WriteStyleChanges(new List<StyleChangeInfo>());
            }

            if (change.ComparisonAction == GalnoRas.Comparison.Result.ComparisonAction.Reject)
            {
                if (this._resultCander != null)
                {
                    this.MarkComponentAsModified(oldComparedItems[convertedChange]);
                }

                // Rejecting writes each old value back through reflection: the named property is
                // looked up on the style target's runtime type and its setter is invoked. A
                // missing property or public setter gives null and a NullReferenceException.
                foreach (var styleChange in oldComparedItems[convertedChange].GetStyleChanges())
                {
                    oldComparedItems[convertedChange].ReadStyleTarget().GetType().GetProperty(styleChange.PropertyName).GetSetMethod()
                        .Invoke(oldComparedItems[convertedChange].ReadStyleTarget(), new object[] { styleChange.OldValue });
                }

                oldComparedItems[convertedChange].WriteStyleChanges(new List<StyleChangeInfo>());
            }
        }

        // Inserted nodes go to ApplyComponentChanges and deleted ones to ReverseComponentChanges;
        // other change types need nothing here.
        if (oldComparedItems[convertedChange].ReadChangeType() == ChangeType.Inserted)
        {
            this.ApplyComponentChanges(change, oldComparedItems[convertedChange]);
        }
        else if (oldComparedItems[convertedChange].ReadChangeType() == ChangeType.Deleted)
        {
            this.ReverseComponentChanges(change, oldComparedItems[convertedChange]);
        }
    }

    private void ApplyComponentChanges(ChangeInfo change, ComparisonNode3 node)
    {
        // Accepting an insertion keeps the node: it becomes NotModified, and its descendants,
        // reset by GetChildNodes, become its children.
        if (change.ComparisonAction == GalnoRas.Comparison.Result.ComparisonAction.Accept)
        {
            if (this._resultCander != null)
            {
                this.MarkComponentAsModified(node);
            }

            node.WriteChangeType(ChangeType.NotModified);
            List<ComparisonNode3> nodeComponents = this.GetChildNodes(node, change);
            node.WriteChildren(nodeComponents);
            return;
        }

        // Rejecting an insertion sets ChangeType.None, the same result as accepting a deletion.
        if (change.ComparisonAction == GalnoRas.Comparison.Result.ComparisonAction.Reject)
        {
            if (this._resultCander != null)
            {
                this.MarkComponentAsModified(node);
            }

            node.WriteChangeType(ChangeType.None);
        }
    }

    private void ReverseComponentChanges(ChangeInfo change, ComparisonNode3 node)
    {
        // Accepting a deletion sets ChangeType.None; no children are rebuilt.
        if (change.ComparisonAction == GalnoRas.Comparison.Result.ComparisonAction.Accept)
        {
            if (this._resultCander != null)
            {
                this.MarkComponentAsModified(node);
            }

            node.WriteChangeType(ChangeType.None);
            return;
        }

        // Rejecting a deletion keeps the node, in the same way as an accepted insertion.
        if (change.ComparisonAction == GalnoRas.Comparison.Result.ComparisonAction.Reject)
        {
            if (this._resultCander != null)
            {
                this.MarkComponentAsModified(node);
            }

            node.WriteChangeType(ChangeType.NotModified);
            List<ComparisonNode3> nodeComponents = this.GetChildNodes(node, change);
            node.WriteChildren(nodeComponents);
        }
    }

    private void MarkComponentAsModified(ComparisonNode3 component)
    {
        // Ensures the node is loaded, then records it. Callers check _resultCander for null first
        // because this method does not.
        component.EnsureLoaded();
        this._resultCander.Add(component);
    }

    private void RestoreOriginalState()
    {
        // Restores nodes in recording order; a node recorded more than once is restored more than
        // once.
        foreach (var item in this._resultCander)
        {
            item.RestoreState();
        }
    }

    private static void DoSlideIndent(ISlideCollection slides)
    {
        // For each shape above or left of the slide edge, every shape on that slide is shifted so
        // the offending shape lands 20 units in. For example, a Y of -50 adds 70 to every Y,
        // putting that shape at 20.
        foreach (var slide in slides)
        {
            foreach (var shape in slide.Shapes)
            {
                // Later shapes are checked after earlier shifts, so the positions seen have
                // already moved.
                if (shape.Y < 0)
                {
                    foreach (var shapeToMove in slide.Shapes)
                    {
                        shapeToMove.Y = shapeToMove.Y - shape.Y + 20;
                    }
                }

                if (shape.X < 0)
                {
                    foreach (var shapeToMove in slide.Shapes)
                    {
                        shapeToMove.X = shapeToMove.X - shape.X + 20;
                    }
                }
            }
        }
    }

    private static PointF CountSummaryPageSize(ISlideCollection slides)
    {
        // Starts from 1920 by 1080 and grows either value to the content extent plus a 20-unit
        // margin.
        var pageHeight = 1920f;
        var pageWidth = 1080f;
        var shapeYSize = new List<float>();
        var valsaVoSize = new List<float>();

        foreach (var slide in slides)
        {
            foreach (var shape in slide.Shapes)
            {
                shapeYSize.Add(shape.Y + shape.Height);
                valsaVoSize.Add(shape.X + shape.Width);
            }
        }

        // x is the largest right edge plus 20 and is compared with pageHeight; y is the largest
        // bottom edge plus 20 and is compared with pageWidth.
        var x = GetMaximumSize(valsaVoSize) + 20;
        var y = GetMaximumSize(shapeYSize) + 20;

        if (pageHeight < x)
        {
            pageHeight = x;
        }

        if (pageWidth < y)
        {
            pageWidth = y;
        }

        // Example: a right edge of 2000 and a bottom edge of 900 give x 2020 and y 920, returning
        // (2020, 1080). With no shapes both maxima are 0, so the defaults remain.
        return new PointF(pageHeight, pageWidth);
    }

    private void ModifySlideColors(ISlideCollection slides, List<int> modifyToDelete, List<int> modifyToInsert,
        PointF pointF)
    {
        // Indexes are 1-based: index 1 refers to slides[0].
        foreach (var index in modifyToDelete)
        {
            var slide = slides[index - 1];
            // Deleted slides get the deleted-item color and inserted ones the inserted-item color.
            ApplySlideColorChange(slide, pointF, this._compareOptions.DeletedItemStyle);
        }

        foreach (var index in modifyToInsert)
        {
            var slide = slides[index - 1];
            ApplySlideColorChange(slide, pointF, this._compareOptions.InsertedItemStyle);
        }
    }

    private static void ApplySlideColorChange(ISlide slide, PointF pointF, StyleSettings styleSettings)
    {
        // The frame is inset 3 units from each edge of the given size; for example, (1920, 1080)
        // gives a 1914 by 1074 rectangle at (3, 3).
        var rect = slide.Shapes.AddAutoShape(ShapeType.Rectangle, 3, 3, pointF.X - 6, pointF.Y - 6);

        // Outline only: no fill and a single 6-unit line in the style's font color.
        rect.FillFormat.FillType = FillType.NoFill;
        rect.LineFormat.Style = LineStyle.Single;
        rect.LineFormat.Width = 6;
        rect.LineFormat.FillFormat.FillType = FillType.Solid;
        rect.LineFormat.FillFormat.SolidFillColor.Color = styleSettings.FontColor;
    }

    /// <summary>
    /// Sets changes according to Component
    /// </summary>
    /// <param name="component">The Component</param>
    /// <param name="change">Passed Change type</param>
    /// <param name="sourceText">The source text.</param>
    /// <param name="targetText">The target text.</param>
    /// <returns>True when the component is not handled here</returns>
    private bool ComparerPPTX(ComparisonNode3 component, ref ChangeInfo change, string sourceText, string targetText)
    {
        // Returns false after handling blocks, tables and rows, which tells ConvertToChange to
        // stop; true passes the node on to SetComponentInfo.
        if (component is BlockStyleBase)
        {
            var block = (BlockStyleBase) component;
            change.Text = block.Title();
            // Blocks use their title and the texts as received, without refreshing them.
            change.SourceText = sourceText;
            change.TargetText = targetText;
            return false;
        }

        if (component is ChartDataBase)
        {
            ChartDataBase table = (ChartDataBase) component;

            var textBuilder = new StringBuilder();
            // Cell texts are taken row by row, each followed by a space.
            for (int i = 0; i < table.RowItems().Count; i++)
            {
                for (int j = 0; j < table.RowItems()[i].Count; j++)
                {
                    textBuilder.Append(table.RowItems()[i][j].GetTextFrame().GetFrameText());
                    textBuilder.Append(' ');
                }
            }

            change.Text = textBuilder.ToString();

            SetComponentBox(
                change,
                table.Left(),
                table.Bottom(),
                table.Width(),
                table.Height());

            // The texts are this method's own copies, so updates here do not reach
            // ConvertToChange.
            this.SetSourceAndTargetTexts(component, ref sourceText, ref targetText, true);
            change.SourceText = sourceText;
            change.TargetText = targetText;

            return false;
        }

        if (component is RowBase)
        {
            RowBase row = (RowBase) component;

            var textBuilder = new StringBuilder();

            // Row text is its cells' frame texts, each followed by a space.
            foreach (ParagraphStyleBase cell in row)
            {
                textBuilder.Append(cell.GetTextFrame().GetFrameText());
                textBuilder.Append(' ');
            }

            change.Text = textBuilder.ToString();

            this.SetSourceAndTargetTexts(component, ref sourceText, ref targetText, true);
            change.SourceText = sourceText;
            change.TargetText = targetText;

            return false;
        }

        return true;
    }

    private static float GetMaximumSize(List<float> sizes)
    {
        // Starts from 0, so an empty list, or one holding only negative values, yields 0.
        var maximum = 0f;

        foreach (var size in sizes)
        {
            if (size > maximum)
            {
                maximum = size;
            }
        }

        return maximum;
    }

    private void SetSourceAndTargetTexts(ComparisonNode3 component, ref string sourceText, ref string targetText, bool check)
    {
        // With check true, as during conversion, only the side or sides touched by the node's
        // change are overwritten with its key.
        if (check)
        {
            if (component.ReadChangeType() == ChangeType.Inserted)
            {
                targetText = component.GetKey();
            }
            else if (component.ReadChangeType() == ChangeType.Deleted)
            {
                sourceText = component.GetKey();
            }
            else if (component.GetStyleChanges().Count > 0 && this._compareOptions.DetectStyleChanges)
            {
                targetText = component.GetKey();
                sourceText = component.GetKey();
            }
        }
        else if (component is ParagraphComparisonItem)
        {
            // With check false, only paragraph nodes reset both texts; any other node leaves them
            // as inherited.
            sourceText = null;
            targetText = null;

            if (component.ReadChangeType() == ChangeType.Modified)
            {
                // For a modified paragraph, keys of ChangeBuilder children are joined: inserted
                // keys go to the target, deleted keys to the source, and the rest to both. For
                // example, "a" unchanged, "b" deleted and "c" inserted give source "ab" and target
                // "ac". Concatenating onto null starts from the child's key.
                foreach (var item in component.ReadChildren())
                {
                    if (item is ChangeBuilder)
                    {
                        if (item.ReadChangeType() == ChangeType.Inserted)
                        {
                            targetText = targetText + item.GetKey();
                        }
                        else if (item.ReadChangeType() == ChangeType.Deleted)
                        {
                            sourceText = sourceText + item.GetKey();
                        }
                        else
                        {
                            targetText = targetText + item.GetKey();
                            sourceText = sourceText + item.GetKey();
                        }
                    }
                }
            }
            else
            {
                // Paragraphs that are not Modified take their own key, in the same way as the
                // check branch.
                if (component.ReadChangeType() == ChangeType.Inserted)
                {
                    targetText = component.GetKey();
                }
                else if (component.ReadChangeType() == ChangeType.Deleted)
                {
                    sourceText = component.GetKey();
                }
                else if (component.GetStyleChanges().Count > 0 && this._compareOptions.DetectStyleChanges)
                {
                    targetText = component.GetKey();
                    sourceText = component.GetKey();
                }
            }
        }
    }
}
