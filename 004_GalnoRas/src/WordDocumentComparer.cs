/*
 * Turns a tree of compared document nodes into a rendered word-processing document, lists the
 * differences in that tree as ChangeInfo records, and writes accept or reject decisions back onto
 * the tree. The first item of the primary list is the root. GetChanges walks the root's children
 * depth-first and tags each change with the path of child indexes that ApplyChange later follows
 * back to the same node. EnsureDocument builds documents lazily, and UpdateChanges rebuilds the
 * main one, so tree edits appear only in documents built after them. SaveDocument accepts
 * page-number field changes, applies passwords, paper scaling and revision settings, writes the
 * result, and then releases any recorded original state.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using ZenbeMex;
using ZenbeMex.Saving;
using Words = ZenbeMex;
using PaperSize = GalnoRas.Comparison.Options.PaperSize;
using SaveOptions = GalnoRas.Comparison.Options.SaveOptions;

internal sealed class WordDocumentComparer : ComparisonResultBase
{
  private readonly CompareOptions _opts;
  /// <summary>
  /// Main rendered document, built on first use; _doc_src and _doc_trg are built alongside it
  /// unless coordinates are calculated only for the result.
  /// </summary>
  private Document _doc;
  private Document _doc_src;
  private Document _doc_trg;
  /// <summary>
  /// Running id for emitted changes; GetChanges resets it to 0 and it grows only when a change is
  /// actually added, so ids run 0..n-1 in list order.
  /// </summary>
  private int changeid = 0;
  private readonly SaveFormat _saveFormat;
  /// <summary>
  /// Stays null unless UpdateChanges is asked to save the original state; while null,
  /// CaptureOriginalState records nothing.
  /// </summary>
  private NodeEntryList _originalState;
  private List<IStyledChange> _nodes;
  private List<IStyledChange> _nodes_src;
  private List<IStyledChange> _nodes_trg;
  private ItemCollections _loadSettings;

  /// <summary>
  /// Only A3, A4 and A5 have a named page size; FindAsposePaperSize maps every other option to
  /// Custom.
  /// </summary>
  private readonly Dictionary<PaperSize, Words.PaperSize> paperSizes = new Dictionary<PaperSize, Words.PaperSize>
  {
      {PaperSize.A3, Words.PaperSize.A3},
      {PaperSize.A4, Words.PaperSize.A4},
      {PaperSize.A5, Words.PaperSize.A5}
  };

  /// <summary>
  /// The first component of each pair is divided by the page height and the second by the page
  /// width in CalculateScaleFactors, so the order within each pair matters.
  /// </summary>
  private readonly Dictionary<PaperSize, SizeF> aspectRatios = new Dictionary<PaperSize, SizeF>
  {
      {PaperSize.A0, new SizeF(3361, 2377)},
      {PaperSize.A1, new SizeF(2377, 1682)},
      {PaperSize.A2, new SizeF(1682, 1190)},
      {PaperSize.A3, new SizeF(1190, 842)},
      {PaperSize.A4, new SizeF(842, 595)},
      {PaperSize.A5, new SizeF(595, 421)},
      {PaperSize.A6, new SizeF(421, 298)},
      {PaperSize.A7, new SizeF(298, 211)},
      {PaperSize.A8, new SizeF(211, 149)}
  };

  internal WordDocumentComparer(CompareOptions opts, List<IStyledChange> nodes, SaveFormat saveFormat)
  {
    this._opts = opts;
    this._saveFormat = saveFormat;
    this.SetPrimaryItems(nodes);
  }

  internal List<IStyledChange> GetPrimaryItems()
  {
    return this._nodes;
  }

  internal void SetPrimaryItems(List<IStyledChange> value)
  {
    this._nodes = value;
  }

  internal List<IStyledChange> GetSecondaryItems()
  {
    return this._nodes_src;
  }

  internal void SetSecondaryItems(List<IStyledChange> value)
  {
    this._nodes_src = value;
  }

  internal List<IStyledChange> GetTertiaryItems()
  {
    return this._nodes_trg;
  }

  internal void SetTertiaryItems(List<IStyledChange> value)
  {
    this._nodes_trg = value;
  }

  internal ItemCollections GetLoadSettings()
  {
    return this._loadSettings;
  }

  internal void SetLoadSettings(ItemCollections value)
  {
    this._loadSettings = value;
  }

  /// <summary>
  /// Called at the end of SaveDocument; with no recorded state it does nothing.
  /// </summary>
  internal void ReleaseOriginalState()
  {
    if (this._originalState == null)
      return;
    this._originalState.AcceptChanges();
  }

  /// <summary>
  /// Builds type 0 as the main document and types 1 and 2 as the extra documents; later calls
  /// return the cached main document unchanged.
  /// </summary>
  private Document EnsureDocument()
  {
    if (this._doc == null)
    {
      this._doc = this.BuildDocument(0);
      if (this._opts.CalculateCoordinatesMode != CalculateCoordinatesModeEnumeration.Result)
      {
        this._doc_src = this.BuildDocument(1);
        this._doc_trg = this.BuildDocument(2);
      }
    }
    return this._doc;
  }

  /// <summary>
  /// Both converters take the primary item list; only the second one receives the build type and
  /// the recorded original state.
  /// </summary>
  private Document BuildDocument(int type)
  {
    Document document;
    if (this._opts.GetWordSeparatorsEnabled())
    {
      DocumentConverter processingToHtmlService = new DocumentConverter();
      document = (Document) processingToHtmlService.Convert(this.GetPrimaryItems(), this._opts, this.GetLoadSettings());
    }
    else
    {
      DocumentConverter5 documentService = new DocumentConverter5();
      document = (Document) documentService.ConvertDocument(this.GetPrimaryItems(), this._opts, this._originalState, this.GetLoadSettings(), type);
    }
    return document;
  }

  /// <summary>
  /// Matches only an inserted or deleted change whose text is exactly the field code and whose
  /// SourceText and TargetText both begin with two tab characters.
  /// </summary>
  private static bool IsPageFieldChange(ChangeInfo change, string field)
  {
    if ((change.Type == ChangeType.Inserted || change.Type == ChangeType.Deleted) && change.Text == field && change.TargetText != null && change.TargetText.StartsWith("\t\t"))
      return change.SourceText != null && change.SourceText.StartsWith("\t\t");
    return false;
  }

  private void AcceptPageFieldChanges()
  {
    // The whole array is passed to UpdateChanges, so each call applies the actions of every change
    // in it as they stand at that moment, not just the one just marked.
    ChangeInfo[] changes = this.GetChanges(new GetChangeOptions());
    if (changes.Length == 0)
      return;
    foreach (ChangeInfo info in changes)
    {
      if (WordDocumentComparer.IsPageFieldChange(info, " PAGE  ") || WordDocumentComparer.IsPageFieldChange(info, " NUMPAGES  "))
      {
        info.ComparisonAction = ComparisonAction.Accept;
        this.UpdateChanges(new SaveOptions(), new ApplyChangeOptions()
        {
          Changes = changes
        });
      }
    }
  }

  public override void SaveDocument(
    Stream stream,
    GalnoRas.Comparison.Document sourceDocument,
    GalnoRas.Comparison.Document targetDocument,
    GalnoRas.Comparison.Options.SaveOptions saveOptions)
  {
    // Runs before the document is fetched; UpdateChanges rebuilds _doc, so page-number differences
    // are already accepted in what gets saved.
    this.AcceptPageFieldChanges();
    Document document = this.EnsureDocument();
    SaveFormat saveFormat = this._saveFormat;
    try
    {
      // A non-file stream makes the cast throw; the empty catch then keeps the format given at
      // construction. A file name ending in .docx forces Docx whatever that format was.
      if (((FileStream) stream).Name.EndsWith(".docx", StringComparison.OrdinalIgnoreCase))
        saveFormat = SaveFormat.Docx;
    }
    catch (Exception)
    {
    }
    switch (this._opts.PasswordSaveOption)
    {
      case PasswordSaveOption.Source:
        document.WriteProtection.SetPassword(sourceDocument.Password);
        break;
      case PasswordSaveOption.Target:
        document.WriteProtection.SetPassword(targetDocument.Password);
        break;
      case PasswordSaveOption.User:
        document.WriteProtection.SetPassword(saveOptions.Password);
        break;
    }
    // Only PaperSize.Default leaves page geometry untouched.
    if (this._opts.PaperSize != PaperSize.Default)
      this.ApplyPaperSize();
    // Applied to _doc, which is the same object as document here because EnsureDocument returns
    // the cached field.
    if (!this._opts.ShowRevisions)
      this._doc.Revisions.AcceptAll();
    // Copies out only the first section that holds a paragraph whose first run reads "Summary
    // page", and stops there; other sections are not included.
    if (this._opts.GenerateSummaryPage && this._opts.ShowOnlySummaryPage)
    {
      Document srcDoc = new Document();
      ((CompositeNode) srcDoc).RemoveAllChildren();
      foreach (Section sourceNode in (NodeCollection) document.Sections)
      {
        bool flag = false;
        foreach (Paragraph childNode in ((CompositeNode) sourceNode.Body).GetChildNodes(NodeType.Paragraph, false))
        {
          if (childNode.Runs[0] != null && childNode.Runs[0].Text == "Summary page")
          {
            ((CompositeNode) srcDoc).AppendChild<Node>(((DocumentBase) srcDoc).ImportNode((Node) sourceNode, true));
            flag = true;
            break;
          }
        }
        if (flag)
          break;
      }
      srcDoc.Save(stream, saveFormat);
    }
    else
      document.Save(stream, saveFormat);
    this.ReleaseOriginalState();
  }

  /// <summary>
  /// CalculateScaleFactors fills height before width, while ScaleDocument takes width before
  /// height, hence the swapped argument order.
  /// </summary>
  private void ApplyPaperSize()
  {
    Words.PaperSize targetPaperSize = this.FindAsposePaperSize();
    double height;
    double width;
    this.CalculateScaleFactors(out height, out width, this._opts.PaperSize);
    this.ScaleDocument(targetPaperSize, width, height);
  }

  public Words.PaperSize FindAsposePaperSize()
  {
    foreach (KeyValuePair<PaperSize, Words.PaperSize> paperSize in this.paperSizes)
    {
      if (paperSize.Key != this._opts.PaperSize)
        continue;
      return paperSize.Value;
    }
    // Sizes without a named equivalent come back as Custom, which makes ScaleDocument resize page
    // dimensions and margins itself.
    return Words.PaperSize.Custom;
  }

  private void CalculateScaleFactors(out double heightCoef, out double widthCoef, PaperSize size)
  {
    // Coefficients are measured against the first page only. For example, the A4 entry (842, 595)
    // on a page 792 high and 612 wide gives heightCoef = 842 / 792 ≈ 1.063 and widthCoef = 595 /
    // 612 ≈ 0.972.
    Words.Rendering.PageInfo pageInfo = this._doc.GetPageInfo(0);
    heightCoef = 0.0;
    widthCoef = 0.0;
    // A size not in the table leaves both coefficients at 0.
    foreach (KeyValuePair<PaperSize, SizeF> aspectRatio in this.aspectRatios)
    {
      if (aspectRatio.Key != size)
        continue;
      heightCoef = (double) aspectRatio.Value.Width / (double) pageInfo.HeightInPoints;
      widthCoef = (double) aspectRatio.Value.Height / (double) pageInfo.WidthInPoints;
    }
  }

  private void ScaleDocument(
    Words.PaperSize targetPaperSize,
    double widthCoef,
    double heightCoef)
  {
    foreach (Section section in (CompositeNode) this._doc)
    {
      // For named sizes only PaperSize is set; page height, width and margins are changed only on
      // the Custom path below.
      section.PageSetup.PaperSize = targetPaperSize;
      if (targetPaperSize == Words.PaperSize.Custom)
      {
        // Height is capped at 3200 and width at 2200 after scaling, while margins are scaled with
        // no cap.
        section.PageSetup.PageHeight = section.PageSetup.PageHeight * heightCoef > 3200.0 ? 3200.0 : section.PageSetup.PageHeight * heightCoef;
        section.PageSetup.PageWidth = section.PageSetup.PageWidth * widthCoef > 2200.0 ? 2200.0 : section.PageSetup.PageWidth * widthCoef;
        section.PageSetup.LeftMargin *= widthCoef;
        section.PageSetup.RightMargin *= widthCoef;
        section.PageSetup.TopMargin *= heightCoef;
        section.PageSetup.BottomMargin *= heightCoef;
      }
      foreach (ZenbeMex.Tables.Table childNode in ((CompositeNode) section).GetChildNodes(NodeType.Table, true))
      {
        ZenbeMex.Tables.Table table = childNode;
        // Preferred width is capped at 1500; row heights follow heightCoef and cell widths follow
        // widthCoef, both uncapped.
        double num = table.PreferredWidth.Value * widthCoef;
        table.PreferredWidth = ZenbeMex.Tables.PreferredWidth.FromPoints(num > 1500.0 ? 1500.0 : num);
        foreach (ZenbeMex.Tables.Row row in (NodeCollection) table.Rows)
        {
          row.RowFormat.Height *= heightCoef;
          foreach (ZenbeMex.Tables.Cell cell in (CompositeNode) row)
            cell.CellFormat.Width *= widthCoef;
        }
      }
      foreach (ZenbeMex.Drawing.Shape childNode in ((CompositeNode) section).GetChildNodes(NodeType.Shape, true))
      {
        double width = childNode.Width;
        double height = childNode.Height;
        // Shape width and height are each capped at 1500, while position and stroke weight are
        // scaled without a cap, and stroke weight follows the width coefficient.
        childNode.Width = width * widthCoef > 1500.0 ? 1500.0 : width * widthCoef;
        childNode.Height = height * heightCoef > 1500.0 ? 1500.0 : height * heightCoef;
        childNode.Left = childNode.Left * widthCoef;
        childNode.Top = childNode.Top * heightCoef;
        childNode.StrokeWeight = childNode.StrokeWeight * widthCoef;
      }
    }
    // Font sizes across the whole document are scaled by the width coefficient only.
    FontScalingVisitor visitor = new FontScalingVisitor();
    visitor.SetFontScale(widthCoef);
    this._doc.Accept((DocumentVisitor) visitor);
  }

  public override Stream GetStream()
  {
    Document document = this.EnsureDocument();
    // The license flag is true when the license is a trial or has expired.
    InstanceLocator.Verify((object) document, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
    Stream stream = (Stream) new MemoryStream();
    if (this._saveFormat == SaveFormat.Html)
    {
      // Images produced during HTML export go through MemoryImageSavingCallback, so the output is
      // written to a MemoryStream.
      HtmlSaveOptions htmlSaveOptions = new HtmlSaveOptions(SaveFormat.Html)
      {
        ImageSavingCallback = (IImageSavingCallback) new MemoryImageSavingCallback()
      };
      TypeKeyProbe.Verify((object) htmlSaveOptions, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
      document.Save(stream, (Words.Saving.SaveOptions) htmlSaveOptions);
    }
    else
      document.Save(stream, this._saveFormat);
    // Rewinds so the caller reads from the start of what was written.
    stream.Seek(0L, SeekOrigin.Begin);
    return stream;
  }

  public override ChangeInfo[] GetChanges(GetChangeOptions getChangeOptions)
  {
    this.EnsureDocument();
    List<ChangeInfo> changes = new List<ChangeInfo>();
    this.changeid = 0;
    // Starts from the root's children with an empty path, so the first tag segment is an index
    // into the root's child list, which is what ApplyChange expects.
    this.CollectChanges(changes, ((StyleChangeItem) this.GetPrimaryItems()[0]).Children(), "", getChangeOptions);
    WordDocumentComparer.FillMissingPageInfo(changes);
    ChangeInfo[] array = changes.ToArray();
    return array;
  }

  public override void UpdateChanges(SaveOptions saveOptions, ApplyChangeOptions applyChangeOptions)
  {
    string message = "Start updating changes.";
    LoggerHub.LogTrace(message);
    // A fresh list replaces any earlier one only when asked; otherwise earlier capture behavior,
    // including none at all, carries on.
    if (applyChangeOptions.SaveOriginalState)
      this._originalState = new NodeEntryList();
    // The supplied changes are merged with a freshly computed list, which also resets changeid,
    // before each one is applied to the tree.
    foreach (ChangeInfo changeToUpdate in ComparisonTextHelper.MergeChanges(applyChangeOptions.Changes, this.GetChanges(new GetChangeOptions())))
      this.ApplyChange(changeToUpdate);
    LoggerHub.LogTrace("End updating changes.");
    // Only the main document is rebuilt; _doc_src and _doc_trg keep their earlier content.
    this.RebuildDocument();
  }

  private void RebuildDocument()
  {
    // Replaces the cached main document so the next save or stream reflects the edited tree.
    this._doc = this.BuildDocument(0);
  }

  private void ApplyChange(ChangeInfo changeToUpdate)
  {
    StyleChangeItem node = this.GetPrimaryItems()[0] as StyleChangeItem;
    // Tags look like "2-0-": the trailing dash is removed and each number picks a child. For
    // "2-0-" this gives root.Children()[2], then that node's Children()[0]. A child that is not a
    // StyleChangeItem turns node to null and ends the walk.
    string[] strArray = changeToUpdate.GetTag().Remove(changeToUpdate.GetTag().Length - 1).Split('-');
    int index = 0;
    while (index < strArray.Length)
    {
      int ind = Convert.ToInt32(strArray[index]);
      if (node != null)
        node = node.Children()[ind] as StyleChangeItem;
      ++index;
    }
    // A modified node with authors tags in word-separator mode goes through the deleted path,
    // matching the extra Deleted change that ProcessNode emits for such nodes.
    if (node != null && node.ChangeKind() == ChangeType.Inserted)
      this.ApplyInsertedChange(changeToUpdate, ref node);
    else if (node != null && (node.ChangeKind() == ChangeType.Deleted || BoolArrays.AllTrue(new bool[] { this._opts.GetWordSeparatorsEnabled(), node.ChangeKind().Equals((object) ChangeType.Modified), node.Tags() != null && node.Tags().Count > 0 })))
      this.ApplyDeletedChange(changeToUpdate, ref node);
    // Style handling runs after any kind change, and only when the node or, for a
    // ComparisonNodeList, its nested content still carries style changes.
    if (node == null || node.StyleChanges().Length == 0 && !WordDocumentComparer.HasNestedStyleChanges(node))
      return;
    this.ApplyStyleChange(changeToUpdate, node);
  }

  private void ApplyStyleChange(ChangeInfo change, StyleChangeItem node)
  {
    switch (change.ComparisonAction)
    {
      case ComparisonAction.Accept:
        this.CaptureOriginalState(node);
        // Accept keeps current formatting and just clears the pending style differences.
        node.SetStyleChanges(new StyleChangeInfo[0]);
        break;
      case ComparisonAction.Reject:
        this.CaptureOriginalState(node);
        // Reject writes each OldValue back through reflection on the element's property of the
        // same name; a name with no matching property is skipped.
        foreach (StyleChangeInfo styleChange in node.StyleChanges())
          node.Element().GetType().GetProperty(styleChange.PropertyName)?.GetSetMethod().Invoke(node.Element(), new object[1]
          {
            styleChange.OldValue
          });
        node.SetStyleChanges(new StyleChangeInfo[0]);
        break;
    }
  }

  /// <summary>
  /// Accepting a deletion sets None on the node and all its descendants, while rejecting sets
  /// NotModified on the node alone.
  /// </summary>
  private void ApplyDeletedChange(ChangeInfo change, ref StyleChangeItem node)
  {
    switch (change.ComparisonAction)
    {
      case ComparisonAction.Accept:
        this.CaptureOriginalState(node);
        node.SetChangeKind(ChangeType.None);
        this.ResetChildren(node);
        break;
      case ComparisonAction.Reject:
        this.CaptureOriginalState(node);
        node.SetChangeKind(ChangeType.NotModified);
        break;
    }
  }

  /// <summary>
  /// Mirror of ApplyDeletedChange: accept sets NotModified and reject sets None, without touching
  /// children; any other action leaves the node as is.
  /// </summary>
  private void ApplyInsertedChange(ChangeInfo change, ref StyleChangeItem node)
  {
    if (change.ComparisonAction == ComparisonAction.Accept)
    {
      this.CaptureOriginalState(node);
      node.SetChangeKind(ChangeType.NotModified);
    }
    else
    {
      if (change.ComparisonAction != ComparisonAction.Reject)
        return;
      this.CaptureOriginalState(node);
      node.SetChangeKind(ChangeType.None);
    }
  }

  /// <summary>
  /// Source and Target carry paragraph-level text down to the changes found inside that paragraph.
  /// </summary>
  private void CollectChanges(
    List<ChangeInfo> list,
    List<IStyledChange> maincollection,
    string parentId,
    GetChangeOptions getChangeOptions,
    string Source = null,
    string Target = null)
  {
    IStyledChange node = null;
    ParagraphComparisonItem2 paragraph = null;
    int index = 0;
    foreach (IStyledChange item in maincollection)
    {
      node = item;
      // Skipped node types are neither processed nor descended into, but index still advances, so
      // tags keep matching real child positions.
      if (!(node is INamedHolder) && !(node is FieldBeginNode) && !(node is FieldEnd2))
      {
        paragraph = node as ParagraphComparisonItem2;
        if (paragraph != null && paragraph.ChangeKind() != ChangeType.NotModified)
        {
          Source = (string) null;
          Target = (string) null;
          // Source gathers text on the inserted side and Target text on the deleted side. For a
          // modified paragraph with children "a" (unchanged), "b" (inserted) and "c" (deleted),
          // Source ends as "ab" and Target as "ac"; a null start concatenates as empty.
          if (paragraph.ChangeKind() == ChangeType.Inserted)
            Source = node.GetText();
          else if (paragraph.ChangeKind() == ChangeType.Deleted)
            Target = node.GetText();
          else if (paragraph.ChangeKind() == ChangeType.Modified)
          {
            foreach (IStyledChange child in paragraph.Children())
            {
              string str = child.GetText();
              if (child.ChangeKind() == ChangeType.NotModified)
              {
                Source += str;
                Target += str;
              }
              else if (child.ChangeKind() == ChangeType.Inserted)
                Source += str;
              else if (child.ChangeKind() == ChangeType.Deleted)
                Target += str;
            }
          }
        }
        this.ProcessNode(node, list, parentId, index, getChangeOptions, Source, Target);
      }
      // Cleared after every paragraph, so text from one paragraph never carries into later
      // siblings.
      if (node is ParagraphComparisonItem2)
      {
        Source = (string) null;
        Target = (string) null;
      }
      ++index;
    }
  }

  private void CaptureOriginalState(StyleChangeItem node)
  {
    if (this._originalState == null)
      return;
    // Styles are captured before the entry is added, so that AcceptChanges on the list has the
    // prior state to work with.
    node.CaptureStyles();
    this._originalState.AddEntry((IStyledChange) node);
  }

  private void ProcessNode(
    IStyledChange node,
    List<ChangeInfo> list,
    string parentId,
    int i,
    GetChangeOptions getChangeOptions,
    string Source,
    string Target)
  {
    RectangleF rectangleF;
    // Children are processed before the node's own change, so changes inside a container come
    // before the container's own change in the list.
    if (((StyleChangeItem) node).Children().Count > 0)
    {
      this.CollectChanges(list, ((StyleChangeItem) node).Children(), parentId + i.ToString() + "-", getChangeOptions, Source, Target);
      // Word-separator mode adds a Deleted-type entry for a modified node carrying authors tags,
      // with those tags as its Authors.
      if (this._opts.GetWordSeparatorsEnabled() && node.ChangeKind() == ChangeType.Modified && ((StyleChangeItem) node).Tags() != null && ((StyleChangeItem) node).Tags().Count > 0)
      {
        ChangeInfo id = new ChangeInfo()
        {
          ComponentType = node.Label()
        };
        id.SetType(ChangeType.Deleted);
        id.Text = node.GetText();
        id.ComparisonAction = ComparisonAction.None;
        id.StyleChanges = (StyleChangeInfo[]) null;
        id.Id = this.changeid;
        ChangeInfo changeInfo = id;
        int pageNumber = node.Index();
        rectangleF = node.GetPageSize();
        int width = (int) rectangleF.Width;
        rectangleF = node.GetPageSize();
        int height = (int) rectangleF.Height;
        changeInfo.PageInfo = new PageInfo(pageNumber, width, height);
        DrawingNode drawingNode = node as DrawingNode;
        if (drawingNode != null)
          id.ComponentType += drawingNode.GetShapeType();
        ComparisonBox box = new ComparisonBox(0.0f, 0.0f);
        // The frame is the page size, so the node bounds are transformed relative to a top-left
        // origin on that page.
        box.SetBounds(new GalnoRas.Comparison.Result.Rectangle(0.0f, 0.0f, id.PageInfo.Width, id.PageInfo.Height));
        IRectangleHolder holder = box;
        id.Box = holder.Transform(new GalnoRas.Comparison.Result.Rectangle(node.Bounds().X, node.Bounds().Y, node.Bounds().Width, node.Bounds().Height), BoxAlignment.TopLeft);
        id.SetTag(parentId + i.ToString() + "-");
        id.Authors = ((StyleChangeItem) node).Tags();
        // Filter None means no filtering; otherwise only the matching type is added and only then
        // is the id consumed.
        if (getChangeOptions.Filter != ChangeType.None)
        {
          if (getChangeOptions.Filter == id.Type)
          {
            list.Add(id);
            ++this.changeid;
          }
        }
        else
        {
          list.Add(id);
          ++this.changeid;
        }
      }
    }
    // Deleted and inserted nodes are always passed on; style-only nodes are passed on only when
    // style detection is on.
    if (node.ChangeKind() == ChangeType.Deleted || node.ChangeKind() == ChangeType.Inserted || ((StyleChangeItem) node).StyleChanges().Length != 0 && this._opts.DetectStyleChanges)
      this.AddChange(node, parentId, i, (ICollection<ChangeInfo>) list, getChangeOptions, Source, Target);
  }

  private void AddChange(
    IStyledChange node,
    string parentId,
    int i,
    ICollection<ChangeInfo> list,
    GetChangeOptions getChangeOptions,
    string Source,
    string Target)
  {
    // Returns early unless the deleted or inserted content is enabled for display, or the node has
    // style changes while style detection is on.
    if (!BoolArrays.AnyTrue(new bool[] { node.ChangeKind() == ChangeType.Deleted && this._opts.ShowDeletedContent, node.ChangeKind() == ChangeType.Inserted && this._opts.ShowInsertedContent }) && !BoolArrays.AllTrue(new bool[] { ((StyleChangeItem) node).StyleChanges().Length != 0, this._opts.DetectStyleChanges }))
      return;
    ChangeInfo id = new ChangeInfo()
    {
      ComponentType = node.Label(),
      Text = node.GetText()
    };
    // Without paragraph context, inserted text counts as target text and deleted text as source
    // text.
    if (Source == null && Target == null && node.StyleChanges().Length == 0)
    {
      if (node.ChangeKind() == ChangeType.Inserted)
        id.TargetText = node.GetText();
      else if (node.ChangeKind() == ChangeType.Deleted)
        id.SourceText = node.GetText();
    }
    else
    {
      // The names cross over here: the Source parameter holds inserted-side text and becomes
      // TargetText, and Target becomes SourceText.
      id.SourceText = Target;
      id.TargetText = Source;
    }
    DrawingNode drawingNode = node as DrawingNode;
    if (drawingNode != null)
      id.ComponentType += drawingNode.GetShapeType();
    id.ComparisonAction = ComparisonAction.None;
    // Any style change outranks the node's kind, so an inserted node with style changes is
    // reported as StyleChanged.
    id.SetType(node.StyleChanges().Length != 0 ? ChangeType.StyleChanged : node.ChangeKind());
    id.StyleChanges = ((StyleChangeItem) node).StyleChanges();
    id.Id = this.changeid;
    ChangeInfo changeInfo = id;
    // Page number comes from the node's Index; page width and height are truncated to whole
    // numbers.
    int pageNumber = node.Index();
    RectangleF rectangleF = node.GetPageSize();
    int width = (int) rectangleF.Width;
    rectangleF = node.GetPageSize();
    int height = (int) rectangleF.Height;
    changeInfo.PageInfo = new PageInfo(pageNumber, width, height);
    ComparisonBox box = new ComparisonBox(0.0f, 0.0f);
    box.SetBounds(new GalnoRas.Comparison.Result.Rectangle(0.0f, 0.0f, id.PageInfo.Width, id.PageInfo.Height));
    IRectangleHolder holder = box;
    id.Box = holder.Transform(new GalnoRas.Comparison.Result.Rectangle(node.Bounds().X, node.Bounds().Y, node.Bounds().Width, node.Bounds().Height), BoxAlignment.TopLeft);
    id.SetTag(parentId + i.ToString() + "-");
    if (node.ChangeKind() == ChangeType.Deleted || ((StyleChangeItem) node).StyleChanges().Length != 0 && this._opts.DetectStyleChanges)
      id.Authors = ((StyleChangeItem) node).Tags();
    // Inserted nodes take their single author from Key, replacing the tags list set just above
    // when a node is both inserted and styled.
    if (node.ChangeKind() == ChangeType.Inserted)
      id.Authors = new List<string>()
      {
        ((StyleChangeItem) node).Key()
      };
    if (getChangeOptions.Filter != ChangeType.None)
    {
      if (getChangeOptions.Filter != id.Type)
        return;
      list.Add(id);
      ++this.changeid;
    }
    else
    {
      list.Add(id);
      ++this.changeid;
    }
  }

  /// <summary>
  /// Every descendant gets kind None; only StyleChangeItem children have their state captured and
  /// are descended into.
  /// </summary>
  private void ResetChildren(StyleChangeItem node)
  {
    foreach (IStyledChange child in node.Children())
    {
      IStyledChange input = child;
      if (input is StyleChangeItem)
        this.CaptureOriginalState((StyleChangeItem) input);
      input.SetChangeKind(ChangeType.None);
      if (input is StyleChangeItem && ((StyleChangeItem) input).Children().Count > 0)
        this.ResetChildren((StyleChangeItem) input);
    }
  }

  private static void FillMissingPageInfo(List<ChangeInfo> list)
  {
    try
    {
      int index = 0;
      while (index < list.Count)
      {
        // A page number of 0 counts as missing and takes its values from the next entry, or from
        // the previous one for the last entry. With pages [0, 0, 3], entry 0 copies 0 from entry
        // 1, and entry 1 then copies 3.
        if (list[index].PageInfo.PageNumber == 0)
        {
          if (index + 1 < list.Count)
          {
            list[index].PageInfo.PageNumber = list[index + 1].PageInfo.PageNumber;
            list[index].PageInfo.Width = list[index + 1].PageInfo.Width;
            list[index].PageInfo.Height = list[index + 1].PageInfo.Height;
          }
          else if (index - 1 >= 0)
          {
            list[index].PageInfo.PageNumber = list[index - 1].PageInfo.PageNumber;
            list[index].PageInfo.Width = list[index - 1].PageInfo.Width;
            list[index].PageInfo.Height = list[index - 1].PageInfo.Height;
          }
        }
        ++index;
      }
    }
    catch (IndexOutOfRangeException)
    {
    }
  }

  private static bool HasNestedStyleChanges(StyleChangeItem coll)
  {
    // Only ComparisonNodeList items can report nested style changes; any other item gives false.
    ComparisonNodeList nodeList = coll as ComparisonNodeList;
    if (nodeList != null)
      return nodeList.GetStyleChanges(true, true).Length != 0;
    return false;
  }
}
