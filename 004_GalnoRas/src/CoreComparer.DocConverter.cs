/// <summary>
/// Builds one document from the change tree. The column, row and count lists form a cell cursor for
/// each table nesting level, indexed by tableDepth. Only PrepareGroupTable opens a nested level.
/// </summary>
internal sealed class DocumentConverter {
  /// <summary>
  /// Set once the first BuildDocument pass has failed. It makes CopyDocumentStyle empty the
  /// document instead of importing the source, and makes ProcessChildren log and skip a failing
  /// child instead of throwing. Nothing in this class clears it, so if a later Convert call on the
  /// same instance fails, it gets no second pass.
  /// </summary>
  private bool isRetry;
  /// <summary>
  /// Number appended to the names of the bookmarks that ApplyChangedStyle adds. It rises after each
  /// paragraph, and nothing here resets it, so names keep counting up across a retry.
  /// </summary>
  private int bookmarkIndex;
  /// <summary>
  /// Index into the three cursor lists for the table now being filled. PrepareGroupTable raises it
  /// by one for a group table inside a cell. ProcessChildren lowers it again once that nested
  /// table's children are done.
  /// </summary>
  private int tableDepth;
  private GalnoRas.Comparison.Options.CompareOptions options;
  private ZenbeMex.Document document;
  private ItemCollections itemCollections;
  /// <summary>
  /// Pairs of an output node and the change it came from, filled by RecordNode. UpdateCoordinates
  /// reads them to write page numbers and bounds back onto the changes.
  /// </summary>
  private System.Collections.Generic.List<NodePair2> nodePairs;
  private System.Collections.Generic.List<IStyledChange> sourceChanges;
  /// <summary>
  /// Column, per depth, of the next cell to be placed. It wraps to 0 when the next column would
  /// reach columnCounts at that depth.
  /// </summary>
  private readonly System.Collections.Generic.List<int> columnIndexes = new System.Collections.Generic.List<int>();
  /// <summary>
  /// Row, per depth, that takes the next cell. It advances each time the column wraps.
  /// </summary>
  private readonly System.Collections.Generic.List<int> rowIndexes = new System.Collections.Generic.List<int>();
  /// <summary>
  /// Cells per row at each depth. AppendCell and SkipUnchanged use it to decide when to move to the
  /// next row.
  /// </summary>
  private readonly System.Collections.Generic.List<int> columnCounts = new System.Collections.Generic.List<int>();
  /// <summary>
  /// If the first pass throws, BuildDocument runs once more with isRetry set. A failure during the
  /// retry surfaces as ConversionException. Fields set here carry over to the retry, while recorded
  /// nodes and the cell cursor start afresh.
  /// </summary>
  internal object Convert(System.Collections.Generic.List<IStyledChange> changes, GalnoRas.Comparison.Options.CompareOptions compareOptions, ItemCollections collections) {
    try {
      // A new list on every call, so no recorded node from an earlier call leaks into this one.
      nodePairs = new System.Collections.Generic.List<NodePair2>();
      // Kept so the retry pass rebuilds from the same input.
      sourceChanges = changes;
      options = compareOptions;
      itemCollections = collections;
      LoggerHub.LogTrace("Start converting to document.");
      var result = BuildDocument(changes);
      LoggerHub.LogTrace("End converting to document.");
      return result;
    } catch (System.Exception ex) {
      // Only one retry is made. If the flag was already set when the first pass failed, that
      // exception is logged and replaced.
      if (!isRetry) {
        try {
          isRetry = true;
          // The failed pass may have recorded nodes of a document that is being discarded, and
          // left depth and cursor values mid-table. Without this reset, the retry would index the
          // cursor lists at stale positions.
          nodePairs.Clear();
          tableDepth = 0;
          columnIndexes.Clear();
          rowIndexes.Clear();
          columnCounts.Clear();
          return BuildDocument(sourceChanges);
        } catch (System.Exception retryEx) {
          LoggerHub.LogError("Fatal error in Converter: ", retryEx);
          // The retry's exception is logged but not attached, so callers only ever see a bare
          // ConversionException.
          throw new ConversionException();
        }
      }
      LoggerHub.LogError("Fatal error in Converter: ", ex);
      throw new ConversionException();
    }
  }
  internal object BuildDocument(System.Collections.Generic.List<IStyledChange> changes) {
    // The first change decides, for every top-level item, whether its target is imported shallow
    // and filled through ProcessChildren (Modified) or imported whole and styled as one piece. An
    // empty list throws here.
    var isModified = changes[0].ChangeKind() == GalnoRas.Comparison.Options.ChangeType.Modified;
    // Each pass starts from a new document whose first body is emptied, so appended content is all
    // the body holds.
    document = new ZenbeMex.Document();
    ((ZenbeMex.CompositeNode) document.Sections[0].Body).RemoveAllChildren();
    // A comparison collection at the head means the tree hangs from one document item. Its
    // formatting is copied and its children walked. Otherwise each change becomes its own
    // top-level block.
    if (changes[0] is IComparisonCollection) {
      CopyDocumentStyle(changes);
    } else {
      foreach (var change in changes) {
        AppendTopLevel(change, ref isModified);
      }
    }
    {
      // Layout must be updated before SectionExtractor uses the collector. The document is then
      // replaced by what CloneSections(1, 2) returns.
      if (!GalnoRas.Comparison.License.IsTrialLicense && document.PageCount > 2) {
        var collector = new ZenbeMex.Layout.LayoutCollector(document);
        document.UpdatePageLayout();
        var extractor = new SectionExtractor(collector);
        document = extractor.CloneSections(1, 2);
      }
      // The summary page is added only when the option is on and the license is a trial.
      if (options.GenerateSummaryPage && GalnoRas.Comparison.License.IsTrialLicense) {
        LoggerHub.LogTrace("Adding summary page.");
        var reportBuilder = new ComparisonReportBuilder2();
        reportBuilder.BuildSummaryReport(changes, document, options);
        LoggerHub.LogTrace("Summary page was added.");
      }
      if (options.CompareVariableProperty || options.CompareDocumentProperty) {
        var propertiesBuilder = new PropertiesReportBuilder();
        LoggerHub.LogTrace("Adding properties summary page.");
        propertiesBuilder.WritePropertiesSummary(document, options, itemCollections);
        LoggerHub.LogTrace("Properties summary page was added.");
      }
      // The caller receives this deep clone, so metadata and verification are applied to it.
      // Coordinates are measured from the nodes recorded during the build.
      var result = ((ZenbeMex.Node) document).Clone(true) as ZenbeMex.Document;
      if (options.CalculateCoordinates) {
        UpdateCoordinates(document);
      }
      ApplyMetadata(result);
      InstanceLocator.Verify(result, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
      return result;
    }
  }
  /// <summary>
  /// Copies author, last saved by, company and the created, saved and printed times from the
  /// options' author metadata. GetAuthorMetadata is called once per property.
  /// </summary>
  private void ApplyMetadata(ZenbeMex.Document target) {
    var properties = target.BuiltInDocumentProperties;
    properties.Author = options.GetAuthorMetadata().Author;
    target.BuiltInDocumentProperties.LastSavedBy = options.GetAuthorMetadata().LastSaveBy;
    target.BuiltInDocumentProperties.Company = options.GetAuthorMetadata().Company;
    target.BuiltInDocumentProperties.CreatedTime = options.GetAuthorMetadata().GetCreatedTime();
    target.BuiltInDocumentProperties.LastSavedTime = options.GetAuthorMetadata().GetLastSavedTime();
    target.BuiltInDocumentProperties.LastPrinted = options.GetAuthorMetadata().GetLastPrintedTime();
  }
  private void CopyDocumentStyle(System.Collections.Generic.List<IStyledChange> changes) {
    // A document with no changes is used as it stands. Its target becomes the output, and its
    // children are not walked.
    if (changes[0].ChangeKind() == GalnoRas.Comparison.Options.ChangeType.NotModified) {
      document = (ZenbeMex.Document) ((StyleChangeItem) changes[0]).Target();
    } else {
      LoggerHub.LogTrace("Coping style of document.");
      // On retry, the document just created by BuildDocument is emptied of all children instead of
      // being replaced by an import of the source.
      if (isRetry) {
        ((ZenbeMex.CompositeNode) document).RemoveAllChildren();
      }else
       {
        // A shallow import keeps the source's document-level formatting. Sections and content are
        // added afterwards by ProcessChildren.
        document = (ZenbeMex.Document) ((ZenbeMex.DocumentBase) document).ImportNode((ZenbeMex.Document) ((StyleChangeItem) changes[0]).Target(), false, ZenbeMex.ImportFormatMode.KeepSourceFormatting);
      }
      LoggerHub.LogTrace("Style of document was copied.");
      LoggerHub.LogTrace("Processing subcomponents.");
      ProcessChildren(((StyleChangeItem) changes[0]).Children(), document);
      LoggerHub.LogTrace("Subcomponents were processed.");
    }
  }
  /// <summary>
  /// Places one level of changes under parent and recurses into their children. An error in one
  /// child is logged. On the first pass it aborts with InvalidOperationException so Convert can
  /// retry. On the retry that child is skipped and the loop goes on.
  /// </summary>
  private void ProcessChildren(System.Collections.Generic.List<IStyledChange> children, ZenbeMex.CompositeNode parent) {
    foreach (var change in children) {
      try {
        GalnoRas.Comparison.Options.ChangeType changeType;
        changeType = change.ChangeKind();
        // Inserted or deleted content, with its whole subtree, is left out when the matching Show
        // option is off.
        if (changeType == GalnoRas.Comparison.Options.ChangeType.Inserted) {
          if (!options.ShowInsertedContent) continue;
        } else if (changeType == GalnoRas.Comparison.Options.ChangeType.Deleted) {
          if (!options.ShowDeletedContent) continue;
        }
        // Unchanged items produce no node. Unchanged cells still take a cell slot, so the cells
        // after them keep their columns.
        if (SkipUnchanged(ref parent, change)) continue;
        // Modified items are imported without children because the change tree supplies those.
        // Other items bring their whole subtree.
        var importChildren = !(change.ChangeKind() == GalnoRas.Comparison.Options.ChangeType.Modified);
        // A break node produces no node of its own. Its children go straight into the current
        // parent.
        if (change is BreakNode) {
          ProcessChildren(((StyleChangeItem) change).Children(), parent);
          continue;
        }
        var item = change as StyleChangeItem;
        if (item != null) {
          var imported = ((ZenbeMex.DocumentBase) document).ImportNode(item.Target(), importChildren, ZenbeMex.ImportFormatMode.UseDestinationStyles);
          // AppendNode may swap imported for a remapped header or footer, so the calls after it
          // use the node actually inserted. It also gives a group table its rows and cursor before
          // ProcessNested fills it.
          AppendNode(ref parent, change, ref imported, children, item);
          ProcessNested(ref item, ref imported);
          RecordNode(imported, change);
          ApplyStyles(imported, change.ChangeKind(), (change as StyleChangeItem).StyleChanges(), (change as StyleChangeItem).Tags(), (change as StyleChangeItem).Key());
          // Undoes the depth increment that PrepareGroupTable made for a group table inside a
          // cell, once that table's children have been placed.
          if (parent is ZenbeMex.Tables.Cell && imported is ZenbeMex.Tables.Table && item.Children().Count > 0) {
            tableDepth--;
          }
        }
      } catch (System.Exception ex) {
        LoggerHub.LogError("Fatal error in Converter: ", ex);
        if (!isRetry) throw new System.InvalidOperationException();
      }
    }
  }
  /// <summary>
  /// The interfaces are checked in this order, so a change that implements several is handled by
  /// the first match.
  /// </summary>
  private void AppendTopLevel(IStyledChange change, ref bool isModified) {
    if (change is IStringCollection || change is IGroupCollection) {
      AppendCollectionItem(change, ref isModified);
      return ;
    }
    if (change is ISegmentCollection) {
      AppendSegmentItem(change, ref isModified);
      return ;
    }
    if (change is IChangeTree) {
      AppendTreeItem(change, ref isModified);
      return ;
    }
    AppendCellOrInline(change, ref isModified);
  }
  private void AppendCellOrInline(IStyledChange change, ref bool isModified) {
    // A lone cell is wrapped in a table. Footnote and chart items are placed in a paragraph.
    if (change is IChangeCollection) {
      AppendCellItem(change, ref isModified);
      return ;
    }
    // An item that is neither a cell nor a footnote or chart item adds nothing.
    if (change is ComparableFootnote || change is IChartItem) {
      AppendInlineItem(change, ref isModified);
    }
  }
  private void AppendInlineItem(IStyledChange change, ref bool isModified) {
    // Every inline item is placed in its own paragraph at the end of the body. Unmodified items
    // are imported with their children and styled as one piece. Modified ones are imported
    // shallow and filled by ProcessChildren.
    var imported = ((ZenbeMex.DocumentBase) document).ImportNode(((StyleChangeItem) change).Target(), !isModified, ZenbeMex.ImportFormatMode.KeepSourceFormatting);
    (document.Sections[0].Body).AppendChild(new ZenbeMex.Paragraph(document));
    (((ZenbeMex.Story) document.Sections[0].Body).LastParagraph).AppendChild(imported);
    if (isModified) {
      ProcessChildren(((StyleChangeItem) change).Children(), imported as ZenbeMex.CompositeNode);
    } else {
      // Only unmodified items are recorded and styled here. Modified ones are recorded and styled
      // child by child inside ProcessChildren.
      RecordNode(imported, change);
      ApplyStyles(imported, change.ChangeKind(), ((StyleChangeItem) change).StyleChanges(), null, null);
    }
  }
  private void AppendCellItem(IStyledChange change, ref bool isModified) {
    // A cell is only valid inside a row and table, so both are built around the imported cell. Its
    // children are placed into the cell itself, without the cell cursor.
    var table = new ZenbeMex.Tables.Table(document);
    var row = new ZenbeMex.Tables.Row(document);
    var imported = ((ZenbeMex.DocumentBase) document).ImportNode(((StyleChangeItem) change).Target(), !isModified, ZenbeMex.ImportFormatMode.KeepSourceFormatting);
    row.AppendChild(imported);
    table.AppendChild(row);
    (document.Sections[0].Body).AppendChild(table);
    if (isModified) {
      ProcessChildren(((StyleChangeItem) change).Children(), imported as ZenbeMex.CompositeNode);
    } else {
      RecordNode(imported, change);
      // Styles go on the wrapping table, while the cell is the node that is recorded.
      ApplyStyles(table, change.ChangeKind(), ((StyleChangeItem) change).StyleChanges(), null, null);
    }
  }
  /// <summary>
  /// Builds an empty table with one row per child. With the cursor set to one column per row, each
  /// child cell goes into the next row. For three children: cells go into rows 0, 1 and 2, and the
  /// cursor ends at row 3, column 0.
  /// </summary>
  private void AppendTreeItem(IStyledChange change, ref bool isModified) {
    var table = new ZenbeMex.Tables.Table(document);
    for (var i = 0; i < ((StyleChangeItem) change).Children().Count; i++) {
      var row = new ZenbeMex.Tables.Row(document);
      table.AppendChild(row);
    }
    (document.Sections[0].Body).AppendChild(table);
    if (isModified) {
      // Cursor values are set only on the Modified path, because only that path places cells
      // through AppendCell.
      EnsureCursorLevel();
      columnIndexes[tableDepth] = 0;
      rowIndexes[tableDepth] = 0;
      columnCounts[tableDepth] = 1;
      ProcessChildren(((StyleChangeItem) change).Children(), table);
    } else {
      RecordNode(table, change);
      ApplyStyles(table, change.ChangeKind(), ((StyleChangeItem) change).StyleChanges(), null, null);
    }
  }
  /// <summary>
  /// The imported target is wrapped in a new table and becomes its first row. The column count
  /// equals the number of children, so with n children the n cells fill that first row, and the
  /// cursor then wraps to row 1.
  /// </summary>
  private void AppendSegmentItem(IStyledChange change, ref bool isModified) {
    var table = new ZenbeMex.Tables.Table(document);
    var imported = ((ZenbeMex.DocumentBase) document).ImportNode(((StyleChangeItem) change).Target(), !isModified, ZenbeMex.ImportFormatMode.KeepSourceFormatting);
    table.AppendChild(imported);
    (document.Sections[0].Body).AppendChild(table);
    if (isModified) {
      EnsureCursorLevel();
      columnIndexes[tableDepth] = 0;
      rowIndexes[tableDepth] = 0;
      columnCounts[tableDepth] = ((StyleChangeItem) change).Children().Count;
      ProcessChildren(((StyleChangeItem) change).Children(), table);
    } else {
      RecordNode(imported, change);
      ApplyStyles(imported, change.ChangeKind(), ((StyleChangeItem) change).StyleChanges(), null, null);
    }
  }
  /// <summary>
  /// The target itself becomes the top-level node. For a non-empty group it is used as a table.
  /// </summary>
  private void AppendCollectionItem(IStyledChange change, ref bool isModified) {
    var imported = ((ZenbeMex.DocumentBase) document).ImportNode(((StyleChangeItem) change).Target(), !isModified, ZenbeMex.ImportFormatMode.KeepSourceFormatting);
    (document.Sections[0].Body).AppendChild(imported);
    if (isModified) {
      {
        var group = change as IGroupCollection;
        // Only a non-empty group gets cursor values. String collections and empty groups are
        // filled by ProcessChildren without them.
        if (group != null && ((StyleChangeItem) group).Children().Count > 0) {
          EnsureCursorLevel();
          columnCounts[tableDepth] = group.ColumnCount();
          // The table was imported without children, so these imported extra rows are the rows
          // that the cells are placed into.
          foreach (ZenbeMex.Tables.Row extraRow in group.Extras()) {
            ((ZenbeMex.Tables.Table) imported).AppendChild(((ZenbeMex.DocumentBase) document).ImportNode(extraRow, false, ZenbeMex.ImportFormatMode.KeepSourceFormatting));
          }
          columnIndexes[tableDepth] = 0;
          rowIndexes[tableDepth] = 0;
        }
      }
      ProcessChildren(((StyleChangeItem) change).Children(), imported as ZenbeMex.CompositeNode);
    } else {
      RecordNode(imported, change);
      ApplyStyles(imported, change.ChangeKind(), ((StyleChangeItem) change).StyleChanges(), null, null);
    }
  }
  /// <summary>
  /// Adds one entry to each of the three lists when tableDepth is at or past their end. The lists
  /// are only grown here and only cleared together, so one count stands for all three. Depth rises
  /// one step at a time, so a single add keeps up.
  /// </summary>
  private void EnsureCursorLevel() {
    if (rowIndexes.Count <= tableDepth) {
      rowIndexes.Add(0);
      columnIndexes.Add(0);
      columnCounts.Add(0);
    }
  }
  /// <summary>
  /// Recurses with the node just inserted as the parent of the item's children.
  /// </summary>
  private void ProcessNested(ref StyleChangeItem item, ref ZenbeMex.Node node) {
    if (item.Children().Count > 0) {
      ProcessChildren(item.Children(), node as ZenbeMex.CompositeNode);
    }
  }
  private void AppendNode(ref ZenbeMex.CompositeNode parent, IStyledChange change, ref ZenbeMex.Node node, System.Collections.Generic.List<IStyledChange> siblings, StyleChangeItem item) {
    // An inserted or deleted section break makes its section's content start on a new page.
    if (change is ComparableBreak) {
      if (change.ChangeKind() == GalnoRas.Comparison.Options.ChangeType.Deleted || change.ChangeKind() == GalnoRas.Comparison.Options.ChangeType.Inserted) {
        if ((document.Sections).Count > 0) {
          AddPageBreak(ref node);
        }
      }
    }
    // A non-empty group table gets its rows and cursor before its children are placed into it.
    if (change is IGroupCollection && item.Children().Count > 0) {
      PrepareGroupTable(parent, change, ref node);
    }
    // Cells go into the cursor row of the parent table. Any other node is appended after header
    // and footer remapping and body removal.
    if (change is IChangeCollection) {
      AppendCell(parent, change, ref node, siblings);
  } else {
      PrepareSectionNode(ref parent, ref node);
      parent.AppendChild(node);
    }
  }
  /// <summary>
  /// When a body is being appended to a section, the section's existing body is removed first, so
  /// the new body takes its place.
  /// </summary>
  private void PrepareSectionNode(ref ZenbeMex.CompositeNode parent, ref ZenbeMex.Node node) {
    RemapHeaderFooter(ref parent, ref node);
    if (node is ZenbeMex.Body) {
      RemoveBody(ref parent);
    }
  }
  /// <summary>
  /// The node is replaced only when the parent section already holds a header or footer of the same
  /// type. The replacement is of type HeaderEven or FooterEven, so none of the later checks match
  /// it. For a primary header: the first check swaps in a HeaderEven node, and the other three
  /// checks skip it.
  /// </summary>
  private void RemapHeaderFooter(ref ZenbeMex.CompositeNode parent, ref ZenbeMex.Node node) {
    {
      var headerFooter = node as ZenbeMex.HeaderFooter;
      if (headerFooter != null && headerFooter.HeaderFooterType == ZenbeMex.HeaderFooterType.HeaderPrimary) {
        ConvertHeaderPrimary(parent, ref node);
      }
    }
    {
      var headerFooter = node as ZenbeMex.HeaderFooter;
      if (headerFooter != null && headerFooter.HeaderFooterType == ZenbeMex.HeaderFooterType.HeaderFirst) {
        ConvertHeaderFirst(parent, ref node);
      }
    }
    {
      var headerFooter = node as ZenbeMex.HeaderFooter;
      if (headerFooter != null && headerFooter.HeaderFooterType == ZenbeMex.HeaderFooterType.FooterPrimary) {
        ConvertFooterPrimary(parent, ref node);
      }
    }
    {
      var headerFooter = node as ZenbeMex.HeaderFooter;
      if (headerFooter != null && headerFooter.HeaderFooterType == ZenbeMex.HeaderFooterType.FooterFirst) {
        ConvertFooterFirst(parent, ref node);
      }
    }
  }
  /// <summary>
  /// Returns true for ChangeType.None. An unchanged cell adds an empty cell at the cursor row and
  /// moves the cursor the same way AppendCell does. With 3 columns and the cursor at row 0, column
  /// 2, the empty cell lands in row 0 and the cursor moves to row 1, column 0.
  /// </summary>
  private bool SkipUnchanged(ref ZenbeMex.CompositeNode parent, IStyledChange change) {
    if (change.ChangeKind().Equals(GalnoRas.Comparison.Options.ChangeType.None)) {
      if (change is IChangeCollection) {
        ((ZenbeMex.Tables.Table) parent).Rows[rowIndexes[tableDepth]]
          .AppendChild(new ZenbeMex.Tables.Cell(parent.Document));
        if (columnIndexes[tableDepth] + 1 < columnCounts[tableDepth]) {
          ++columnIndexes[tableDepth];
        }else
         {
          columnIndexes[tableDepth] = 0;
          ++rowIndexes[tableDepth];
        }
      }
      return true;
    } else {
      return false;
    }
  }
  /// <summary>
  /// Stops at the first Body child. If there is none, current ends as the last child (or null for
  /// an empty section), and the type check then prevents any removal.
  /// </summary>
  private static void RemoveBody(ref ZenbeMex.CompositeNode section) {
    ZenbeMex.Node current = null;
    foreach (var child in section as ZenbeMex.Section) {
      current = child;
      if (current is ZenbeMex.Body) {
        break;
      }
    }
    if (current is
      ZenbeMex.Body) {
      (section as ZenbeMex.Section).RemoveChild(current as ZenbeMex.Body);
    }
  }
  /// <summary>
  /// Only when the section already has a FooterFirst are the incoming node's child nodes appended
  /// to a new FooterEven, and node is replaced by a deep clone of it. Otherwise node is left as it
  /// was.
  /// </summary>
  private void ConvertFooterFirst(ZenbeMex.CompositeNode section, ref ZenbeMex.Node node) {
    object current = null;
    ZenbeMex.HeaderFooter replacement = default;
    foreach (var child in section as ZenbeMex.Section) {
      current = child;
      if (!(current is ZenbeMex.HeaderFooter)) continue;
      if ((current as ZenbeMex.HeaderFooter).HeaderFooterType == ZenbeMex.HeaderFooterType.FooterFirst) {
        var created = new ZenbeMex.HeaderFooter(document, ZenbeMex.HeaderFooterType.FooterEven);
        replacement = created;
        foreach (var inner in (node as ZenbeMex.HeaderFooter).GetChildNodes(ZenbeMex.NodeType.Any, false)) {
          replacement.AppendChild(inner);
        }
        node = replacement.Clone(true);
        break;
      }
    }
  }
  /// <summary>
  /// Same pattern as ConvertFooterFirst, but for an existing FooterPrimary. It produces a
  /// FooterEven.
  /// </summary>
  private void ConvertFooterPrimary(ZenbeMex.CompositeNode section, ref ZenbeMex.Node node) {
    object current = null;
    ZenbeMex.HeaderFooter replacement = default;
    foreach (var child in section as ZenbeMex.Section) {
      current = child;
      if (!(current is ZenbeMex.HeaderFooter)) continue;
      if ((current as ZenbeMex.HeaderFooter).HeaderFooterType ==
        ZenbeMex.HeaderFooterType.FooterPrimary) {
        var created = new ZenbeMex.HeaderFooter(document, ZenbeMex.HeaderFooterType.FooterEven);
        replacement = created;
        foreach (var inner in (node as ZenbeMex.HeaderFooter).GetChildNodes(ZenbeMex.NodeType.Any, false)) {
          replacement.AppendChild(inner);
        }
        node = replacement.Clone(true);
        break;
      }
    }
  }
  /// <summary>
  /// Same pattern for an existing HeaderFirst. It produces a HeaderEven.
  /// </summary>
  private void ConvertHeaderFirst(ZenbeMex.CompositeNode section, ref ZenbeMex.Node node) {
    object current = null;
    ZenbeMex.HeaderFooter replacement = default;
    foreach (var child in section as ZenbeMex.Section) {
      current = child;
      if (!(current is ZenbeMex.HeaderFooter)) continue;
      if ((current as ZenbeMex.HeaderFooter).HeaderFooterType ==
        ZenbeMex.HeaderFooterType.HeaderFirst) {
        var created = new ZenbeMex.HeaderFooter(document, ZenbeMex.HeaderFooterType.HeaderEven);
        replacement = created;
        foreach (var inner in (node as ZenbeMex.HeaderFooter).GetChildNodes(ZenbeMex.NodeType.Any, false)) {
          replacement.AppendChild(inner);
        }
        node = replacement.Clone(true);
        break;
      }
    }
  }
  /// <summary>
  /// Same pattern for an existing HeaderPrimary. It produces a HeaderEven.
  /// </summary>
  private void ConvertHeaderPrimary(ZenbeMex.CompositeNode section, ref ZenbeMex.Node node) {
    object current = null;
    ZenbeMex.HeaderFooter replacement = default;
    foreach (var child in section as ZenbeMex.Section) {
      current = child;
      if (!(current is ZenbeMex.HeaderFooter)) continue;
      if ((current as ZenbeMex.HeaderFooter).HeaderFooterType ==
        ZenbeMex.HeaderFooterType.HeaderPrimary) {
        var created = new ZenbeMex.HeaderFooter(document, ZenbeMex.HeaderFooterType.HeaderEven);
        replacement = created;
        foreach (var inner in (node as ZenbeMex.HeaderFooter).GetChildNodes(ZenbeMex.NodeType.Any, false)) {
          replacement.AppendChild(inner);
        }
        node = replacement.Clone(true);
        break;
      }
    }
  }
  private void AppendCell(ZenbeMex.CompositeNode table, IStyledChange change, ref ZenbeMex.Node cell, System.Collections.Generic.List<IStyledChange> siblings) {
    // IndexOf returns the first equal sibling, so a change listed twice is judged by its first
    // position.
    var index = siblings.IndexOf(change);
    // A cell that is not merged and is followed by a Merged sibling starts a horizontal merge and
    // gets First. The last sibling is never marked here.
    if (index < siblings.Count - 1) {
      if ((change as IChangeCollection).Items() == CellMergeKind.None && ((siblings[index + 1]) as IChangeCollection).Items() ==
        CellMergeKind.Merged) {
        (cell as ZenbeMex.Tables.Cell).CellFormat.HorizontalMerge =
          ZenbeMex.Tables.CellMerge.First;
      }
    }
    (table as ZenbeMex.Tables.Table).Rows[rowIndexes[tableDepth]].AppendChild(cell);
    // Advance the cursor. With 2 columns it runs from row 0, column 0 to row 0, column 1, then
    // wraps to row 1, column 0.
    if (columnIndexes[tableDepth] + 1 < columnCounts[tableDepth]) {
      ++columnIndexes[tableDepth];
    }else
     {
      columnIndexes[tableDepth] = 0;
      ++rowIndexes[tableDepth];
    }
  }
  /// <summary>
  /// Only a group inside a cell opens a new depth. A group elsewhere reuses the current level and
  /// overwrites its cursor.
  /// </summary>
  private void PrepareGroupTable(ZenbeMex.CompositeNode parent, IStyledChange change, ref ZenbeMex.Node table) {
    if (parent is ZenbeMex.Tables.Cell) {
      ++tableDepth;
    }
    EnsureCursorLevel();
    columnCounts[tableDepth] = (change as IGroupCollection).ColumnCount();
    // Adds MaxIndex empty rows for the AppendCell calls that fill this table.
    for (var i = 0; i < (change as IGroupCollection).MaxIndex(); ++i) {
      (table as ZenbeMex.Tables.Table).AppendChild(new ZenbeMex.Tables.Row(document));
    }
    columnIndexes[tableDepth] = 0;
    rowIndexes[tableDepth] = 0;
  }
  /// <summary>
  /// Sets page break before on the body's first paragraph, or, when the body starts with a table,
  /// on the first paragraph of that table's first cell. A body that starts with any other node gets
  /// no break.
  /// </summary>
  private static void AddPageBreak(ref ZenbeMex.Node section) {
    if ((section as ZenbeMex.Section).Body.FirstChild is
      ZenbeMex.Paragraph) {
      (section as ZenbeMex.Section).Body.FirstParagraph.ParagraphFormat.PageBreakBefore = true;
    }
    if ((section as ZenbeMex.Section).Body.FirstChild is
      ZenbeMex.Tables.Table) {
      ((section as ZenbeMex.Section).Body.FirstChild as ZenbeMex.Tables.Table).FirstRow.FirstCell
        .FirstParagraph.ParagraphFormat.PageBreakBefore = true;
    }
  }
  /// <summary>
  /// Picks the deleted or inserted style first. When the change has style changes and detection is
  /// on, that choice may be switched to the changed-item style. If no style results, nothing is
  /// annotated or formatted.
  /// </summary>
  private void ApplyStyles(ZenbeMex.Node node, GalnoRas.Comparison.Options.ChangeType changeType,
    GalnoRas.Comparison.Result.StyleChangeInfo[] styleChanges, System.Collections.Generic.List<string> tags, string key) {
    GalnoRas.Comparison.Options.StyleSettings style = null;
    var applier = new StyleApplier2(options);
    SelectStyle(changeType, tags, out style);
    if (styleChanges.Length != 0) {
      if (options.DetectStyleChanges) {
        ApplyChangedStyle(changeType, ref style, ref node, applier);
      }
    }
    if (style != null) {
    AnnotateAndStyle(changeType, ref style, ref node, tags, key, applier);
    }
  }
  private void AnnotateAndStyle(GalnoRas.Comparison.Options.ChangeType changeType, ref GalnoRas.Comparison.Options.StyleSettings style,
    ref ZenbeMex.Node node, System.Collections.Generic.List<string> tags, string key, StyleApplier2 applier) {
    var commentWriter = new ChangeCommentWriter(options, document);
    // A Modified change is annotated only when it has tags. Every other change kind is always
    // annotated.
    if (changeType != GalnoRas.Comparison.Options.ChangeType.Modified || (tags != null && tags.Count > 0)) {
      commentWriter.AnnotateChange(node, changeType, style, tags, key);
    }
    // For Modified changes, formatting is applied only to cells.
    if (changeType != GalnoRas.Comparison.Options.ChangeType.Modified || node is ZenbeMex.Tables.Cell) {
      applier.ApplyStyle(node, style, changeType);
    }
  }
  private void ApplyChangedStyle(GalnoRas.Comparison.Options.ChangeType changeType, ref GalnoRas.Comparison.Options.StyleSettings style,
    ref ZenbeMex.Node node, StyleApplier2 applier) {
    // For these node kinds, the changed-item style replaces whatever SelectStyle chose.
    if (BoolArrays.AnyTrue(new bool[]{node is ZenbeMex.Run,
    node is ZenbeMex.Tables.Cell,
    node is ZenbeMex.Tables.Row,
    node is ZenbeMex.Tables.Table,
    node is ZenbeMex.Drawing.Shape,
    node is ZenbeMex.Drawing.GroupShape,
    node is ZenbeMex.Comment,
    node is ZenbeMex.Markup.StructuredDocumentTag,
    node is ZenbeMex.Section,
    node is ZenbeMex.HeaderFooter})) {
      style = options.ChangedItemStyle;
    }
    // A paragraph keeps the chosen style and instead gets a comment styled as changed, plus an
    // empty bookmark named GD- followed by the counter. For an untagged Modified paragraph, the
    // style stays null, so AnnotateAndStyle is then skipped.
    if (node is ZenbeMex.Paragraph) {
      var comment = new ZenbeMex.Comment(document);
      applier.ApplyStyle(comment, options.ChangedItemStyle, changeType);
      (node as ZenbeMex.CompositeNode).AppendChild<ZenbeMex.Comment>(comment);
      (node as ZenbeMex.CompositeNode).AppendChild<ZenbeMex.BookmarkStart>(
        new ZenbeMex.BookmarkStart(node.Document, "GD-" + bookmarkIndex));
      (node as ZenbeMex.CompositeNode).AppendChild<ZenbeMex.BookmarkEnd>(
        new ZenbeMex.BookmarkEnd(node.Document, "GD-" + bookmarkIndex));
      ++bookmarkIndex;
    }
  }
  /// <summary>
  /// The Inserted check comes last, so it overrides the deleted style that tags would otherwise
  /// give. An untagged Modified or None change gets null.
  /// </summary>
  private void SelectStyle(GalnoRas.Comparison.Options.ChangeType changeType, System.Collections.Generic.List<string> tags, out
    GalnoRas.Comparison.Options.StyleSettings style) {
    style = null;
    if (changeType == GalnoRas.Comparison.Options.ChangeType.Deleted || tags != null &&
      tags.Count > 0) {
      style = options.DeletedItemStyle;
    }
    if (changeType == GalnoRas.Comparison.Options.ChangeType.Inserted) {
      style = options.InsertedItemStyle;
    }
  }
  /// <summary>
  /// Records inserted, deleted and style-changed changes, and Modified changes that have tags.
  /// Cells of kind Merged are never recorded.
  /// </summary>
  private void RecordNode(ZenbeMex.Node node, IStyledChange change) {
    if (BoolArrays.AnyTrue(new bool[]{change.ChangeKind() == GalnoRas.Comparison.Options.ChangeType.Inserted,
    change.ChangeKind() == GalnoRas.Comparison.Options.ChangeType.Deleted,
    change.StyleChanges().Length > 0})
      || (change.ChangeKind() == GalnoRas.Comparison.Options.ChangeType.Modified &&
    (change as StyleChangeItem).Tags()!=null && (change as StyleChangeItem).Tags().Count>0)) {
      if (change is IChangeCollection && (change as IChangeCollection).Items() ==
        CellMergeKind.Merged) {
        return ;
      }
      NodePair2 pair;
      pair = default(NodePair2);
      pair.Node = node;
      pair.Key = change;
      nodePairs.Add(pair);
    }
  }
  /// <summary>
  /// Bounds are measured against the document of the first recorded node, or against source when
  /// nothing was recorded. Each change receives its page number through SetIndex, then its page
  /// bounds, then the bounds of its node.
  /// </summary>
  private void UpdateCoordinates(ZenbeMex.Document source) {
    var calculator = new NodeBoundsCalculator(nodePairs.Count > 0 ? nodePairs[0].Node.Document as ZenbeMex.Document : source);
    for (var i = 0; i < nodePairs.Count; i++) {
      nodePairs[i].Key.SetIndex(calculator.GetPageNumber(nodePairs[i].Node));
      nodePairs[i].Key.SetPageBounds(calculator.GetBounds(nodePairs[i].Key));
      if (options.CalculateCoordinates) {
        nodePairs[i].Key.SetBounds(calculator.GetBounds(nodePairs[i].Node, nodePairs[i].Key));
      }
    }
  }
}
