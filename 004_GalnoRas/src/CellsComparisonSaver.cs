/*
 * Turns a tree of spreadsheet comparison nodes into a saved workbook, a flat list of changes, or
 * applied accept and reject decisions. The workbook is built lazily from the root nodes through
 * DocumentComparer5 and cached; UpdateChanges changes node states and then rebuilds it. GetChanges
 * walks the tree depth first and gives each reported change a sequential Id and a tag of child
 * indexes joined by hyphens, which ApplyChange later parses to find the same node. When original
 * states are recorded, every node changed by UpdateChanges is restored after SaveDocument writes
 * its output.
 */
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

using System.Runtime.CompilerServices;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using PageInfo = GalnoRas.Comparison.Result.PageInfo;
using PaperSize = GalnoRas.Comparison.Options.PaperSize;
using Rectangle = GalnoRas.Comparison.Result.Rectangle;
using SaveOptions = GalnoRas.Comparison.Options.SaveOptions;

/// <summary>
/// Represents an utility class for Excel documents.
/// </summary>
internal sealed class CellsComparisonSaver
	: ComparisonResultBase
{
	private readonly CompareOptions compareOptions;
	private Workbook workbook;
	/// <summary>
	/// Stays null unless UpdateChanges runs with SaveOriginalState set; while null,
	/// SaveOriginalState records nothing and SaveDocument restores nothing.
	/// </summary>
	private List<ChangeStateBase> originalStates;

	private readonly SaveFormat saveFormat;
	/// <summary>
	/// Reset at the start of each GetChanges and increased once per added change, so an Id equals
	/// the change's position in the returned array.
	/// </summary>
	private int changeId;

	/// <summary>
	/// The first element is the root: GetChanges walks its children only when it is a
	/// CompositeNode4, and ApplyChange starts every tag lookup from it.
	/// </summary>
	private readonly List<ChangeStateBase> rootItems;
	/// <summary>
	/// A0, A1, A7 and A8 have no entry, so GetPaperSizeType returns Custom for them and
	/// SetPaperSize falls back to paperDimensions.
	/// </summary>
	private readonly Dictionary<PaperSize, PaperSizeType> paperSizeTypes = new Dictionary<PaperSize, PaperSizeType> {
		{ PaperSize.A2, PaperSizeType.PaperA2 },
		{ PaperSize.A3, PaperSizeType.PaperA3 },
		{ PaperSize.A4, PaperSizeType.PaperA4 },
		{ PaperSize.A5, PaperSizeType.PaperA5 },
		{ PaperSize.A6, PaperSizeType.PaperA6 }
	};
	/// <summary>
	/// SetPaperSize divides these values by 96 to get inches, so A4's 1122 and 793 become about
	/// 11.69 and 8.26.
	/// </summary>
	private readonly Dictionary<PaperSize, PageDimensions2> paperDimensions = new Dictionary<PaperSize, PageDimensions2> {
			{PaperSize.A0, new PageDimensions2(4501, 3176)},
			{PaperSize.A1, new PageDimensions2(3176, 2246)},
			{PaperSize.A2, new PageDimensions2(2246, 1588)},
			{PaperSize.A3, new PageDimensions2(1588, 1122)},
			{PaperSize.A4, new PageDimensions2(1122, 793)},
			{PaperSize.A5, new PageDimensions2(793, 559)},
			{PaperSize.A6, new PageDimensions2(559, 396)},
			{PaperSize.A7, new PageDimensions2(396, 280)},
			{PaperSize.A8, new PageDimensions2(280, 198)}
		};

	/// <summary>
	/// Only stores its arguments; the workbook is not built until GetWorkbook is first called.
	/// </summary>
	internal CellsComparisonSaver(CompareOptions compareOptions, List<ChangeStateBase> commentChnageInfos, SaveFormat saveFormat)
	{
		this.rootItems = commentChnageInfos;
		this.compareOptions = compareOptions;
		this.saveFormat = saveFormat;
	}

	/// <summary>
	/// Returns the list given to the constructor itself, so changes to its nodes are seen by every
	/// later build.
	/// </summary>
	internal List<ChangeStateBase> RootChanges() => this.rootItems;

	/// <summary>
	/// Gets the document.
	/// </summary>
	/// <value>The document.</value>
	private Workbook GetWorkbook()
	{
		// Builds once and caches; only RebuildWorkbook replaces the cached instance.
		if (this.workbook == null)
			this.workbook = this.BuildWorkbook();
		return this.workbook;
	}

	/// <summary>
	/// Gets the document.
	/// </summary>
	/// <value>The document.</value>
	private Workbook BuildWorkbook()
	{
		// originalStates is null unless original states are being recorded.
		DocumentComparer5 mergerer = new DocumentComparer5(this.originalStates);
		return mergerer.Convert(this.RootChanges(), this.compareOptions);
	}

	/// <summary>
	/// Saves changed document.
	/// </summary>
	/// <param name="stream">Stream <see cref="Stream"/>.</param>
	/// <param name="source">Source document.</param>
	/// <param name="target">Target document.</param>
	/// <param name="saveOptions">Save options.</param>
	public override void SaveDocument(Stream stream, GalnoRas.Comparison.Document source, GalnoRas.Comparison.Document target, SaveOptions saveOptions)
	{
		Workbook doc = GetWorkbook();
		// Any other option value leaves the write-protection password as built.
		switch (this.compareOptions.PasswordSaveOption) {
			case PasswordSaveOption.Source:
				doc.Settings.WriteProtection.Password = source.Password;
				break;
			case PasswordSaveOption.Target:
				doc.Settings.WriteProtection.Password = target.Password;
				break;
			case PasswordSaveOption.User:
				doc.Settings.WriteProtection.Password = saveOptions.Password;
				break;
		}

		// ApplyPaperSize works on the cached workbook field, which is the same object as doc at
		// this point.
		if (this.compareOptions.PaperSize != PaperSize.Default)
			ApplyPaperSize();
		// Keeps only the last sheet, the one DrawItems skips as the summary, in a copy so the
		// cached workbook keeps all its sheets.
		if (this.compareOptions.GenerateSummaryPage && this.compareOptions.ShowOnlySummaryPage) {
			doc = new Workbook();
			doc.Copy(workbook);
			while (doc.Worksheets.Count > 1)
				doc.Worksheets.RemoveAt(0);
		}
		doc.Save(stream, this.saveFormat);
		// Restoring only after the save means the written output reflects the applied decisions
		// while the node tree returns to its earlier states.
		if (originalStates != null && originalStates.Count > 0) {
			foreach (var ci in originalStates)
				ci.RestoreState();
		}
	}

	private void ApplyPaperSize()
	{
		PaperSizeType psType = this.GetPaperSizeType();
		SetPaperSize(psType);
	}

	/// <summary>
	/// Linear search; any size without an entry, including Default, yields Custom.
	/// </summary>
	private PaperSizeType GetPaperSizeType()
	{
		if (paperSizeTypes.Count > 0) {
			foreach (KeyValuePair<PaperSize, PaperSizeType> kvp in paperSizeTypes) {
				if (kvp.Key == this.compareOptions.PaperSize)
					return kvp.Value;
			}
		}
		return PaperSizeType.Custom; // default
	}

	/// <summary>
	/// Returns default(PageDimensions2) when the size has no entry.
	/// </summary>
	private PageDimensions2 GetPaperDimensions(PaperSize size)
	{
		if (paperDimensions.Count > 0) {
			foreach (var kvp in paperDimensions) {
				if (kvp.Key == size)
					return kvp.Value;
			}
		}
		return default(PageDimensions2); // default
	}

	private void SetPaperSize(PaperSizeType type)
	{
		// Sets the type on every sheet, and custom dimensions only when the type is Custom.
		foreach (Worksheet sheet in this.workbook.Worksheets) {
			sheet.PageSetup.PaperSize = type;
			if (type != PaperSizeType.Custom) // custom size only for unmapped paper sizes
				continue;

			PageDimensions2 size = GetPaperDimensions(this.compareOptions.PaperSize);
			sheet.PageSetup.CustomPaperSize(size.GetWidth() / 96.0, size.GetHeight() / 96.0);
		}
	}

	/// <summary>
	/// Gets memoryStream of resulting document.
	/// </summary>
	/// <returns>MemoryStream <see cref="Stream"/>.</returns>
	public override Stream GetStream()
	{
		// A new stream on each call, rewound to position 0 so the caller can read from the start;
		// the caller owns and disposes it.
		Stream s;
		Workbook doc = GetWorkbook();
		s = new MemoryStream();
		doc.Save(s, this.saveFormat);
		s.Seek(0, SeekOrigin.Begin);
		return s;
	}

	/// <summary>
	/// Gets changes.
	/// </summary>
	/// <param name="changeOptions">GetChangeOptions.</param>
	/// <returns>ChangeInfo[].</returns>
	public override ChangeInfo[] GetChanges(GetChangeOptions changeOptions)
	{
		List<ChangeInfo> changes = new List<ChangeInfo>();
		this.changeId = 0;
		// Indexing throws if the root list is empty; the walk starts at the root's children with
		// an empty tag prefix, so the root itself is never reported.
		if (this.RootChanges()[0] is CompositeNode4 spreadsheet)
			CollectChanges(changes, spreadsheet.children, "", changeOptions, null, null);
		return changes.ToArray();
	}

	/// <summary>
	/// Applies specified changes to the document.
	/// </summary>
	/// <param name="saveOptions">Save options.</param>
	/// <param name="applyChangeOptions">Change options.</param>
	public override void UpdateChanges(SaveOptions saveOptions, ApplyChangeOptions applyChangeOptions)
	{
		string m = "Start updating changes.";
		LoggerHub.LogTrace(m);
		// A new list on each call replaces any earlier record.
		if (applyChangeOptions.SaveOriginalState) {
			originalStates = new List<ChangeStateBase>();
		}
		ChangeInfo[] changeInfos = applyChangeOptions.Changes;
		// FilterChanges rebuilds the current change list and matches the supplied changes to it by
		// Id.
		foreach (var ch in this.FilterChanges(changeInfos))
			this.ApplyChange(ch);
		LoggerHub.LogTrace("End updating changes.");
		// Rebuilding makes later saves and streams reflect the changed node states.
		RebuildWorkbook();
	}

	/// <summary>
	/// Rebuilds the document.
	/// </summary>
	private void RebuildWorkbook()
	{
		this.workbook = BuildWorkbook();
	}

	/// <summary>
	/// Updates the specified change.
	/// </summary>
	/// <param name="ch">The change.</param>
	private void ApplyChange(ChangeInfo ch)
	{
		var olSub = this.RootChanges()[0];
		// Drops the trailing hyphen and splits, so tag "0-3-" gives indexes 0 and 3, which lead to
		// root.children[0].children[3]; once a node on the path is not composite, the remaining
		// indexes are skipped.
		string[] indexStrings = ch.GetTag().Remove(ch.GetTag().Length - 1).Split('-');
		foreach (var stri in indexStrings) {
			int index = Convert.ToInt32(stri);
			if (olSub is CompositeNode4 olSub1)
				olSub = olSub1.children[index];
		}
		// Accept keeps the new styles by clearing the list; Reject first writes each old value
		// back through the non-public instance property setter on Target(), then clears it.
		if (olSub.StyleChanges().Count > 0) {
			if (ch.ComparisonAction.ToString() == "Accept") {
				this.SaveOriginalState(olSub);
				olSub.StyleChanges(new List<StyleChangeInfo>());
			}
			if (ch.ComparisonAction.ToString() == "Reject") {
				this.SaveOriginalState(olSub);
				foreach (StyleChangeInfo sct in olSub.StyleChanges())
					olSub.Target().GetType().GetProperty(sct.PropertyName, BindingFlags.NonPublic | BindingFlags.Instance).GetSetMethod(true).Invoke(olSub.Target(), new[] { sct.OldValue });
				olSub.StyleChanges(new List<StyleChangeInfo>());
			}
		}
		// The change type is handled after the style step and independently of it.
		if (olSub.ChangeType() == ChangeType.Inserted) {
			ApplyInsertedChange(ch, olSub);
		}
		else if (olSub.ChangeType() == ChangeType.Deleted || olSub.ChangeType().Equals(ChangeType.Modified)) {
			this.ApplyDeletedOrModifiedChange(ch, olSub);
		}
	}

	/// <summary>
	/// Accept sets the node and all its descendants to None; Reject sets only the node to
	/// NotModified.
	/// </summary>
	private void ApplyDeletedOrModifiedChange(ChangeInfo ch, ChangeStateBase shape)
	{
		if (ch.ComparisonAction.ToString() == "Accept") {
			this.SaveOriginalState(shape);
			shape.ChangeType(ChangeType.None);
			if (shape is CompositeNode4 spreadsheet)
				SetChildrenType(spreadsheet, ChangeType.None);
		}
		else if (ch.ComparisonAction.ToString() == "Reject") {
			this.SaveOriginalState(shape);
			shape.ChangeType(ChangeType.NotModified);
		}
	}
	/// <summary>
	/// The reverse of ApplyDeletedOrModifiedChange: Accept gives NotModified, Reject sets the node
	/// and its descendants to None.
	/// </summary>
	private void ApplyInsertedChange(ChangeInfo ch, ChangeStateBase shape)
	{
		if (ch.ComparisonAction.ToString() == "Accept") {
			this.SaveOriginalState(shape);
			shape.ChangeType(ChangeType.NotModified);
		}
		else if (ch.ComparisonAction.ToString() == "Reject") {
			this.SaveOriginalState(shape);
			shape.ChangeType(ChangeType.None);
			if (shape is CompositeNode4 spreadsheet)
				this.SetChildrenType(spreadsheet, ChangeType.None);
		}
	}

	/// <summary>
	/// SaveState is called before each add, so a node changed twice is saved and listed twice.
	/// </summary>
	private void SaveOriginalState(ChangeStateBase shape)
	{
		if (this.originalStates != null) {
			shape.SaveState();
			this.originalStates.Add(shape);
		}
	}

	/// <summary>
	/// Gets the changes.
	/// </summary>
	/// <param name="changes">The list of changes.</param>
	/// <param name="subshapes">The sub shapes.</param>
	/// <param name="index">The index.</param>
	private void CollectChanges(List<ChangeInfo> changes, IEnumerable<ChangeStateBase> subshapes, string index, GetChangeOptions changeOptions, string sourceText, string targetText)
	{
		// Each sibling gets the same sourceText and targetText, so text collected for one node
		// flows only to its own descendants, never to later siblings.
		ChangeStateBase subshape = null;
		int i = 0;

		foreach (var sub in subshapes) {
			subshape = sub;
			this.CollectChange(subshape, changes, index, i, changeOptions, sourceText, targetText);
			i++;
		}
	}

	/// <summary>
	/// Gets the changes.
	/// </summary>
	/// <param name="subshape">The subshape.</param>
	/// <param name="changes">The list of changes.</param>
	/// <param name="index">The index.</param>
	/// <param name="i">The index of subshape.</param>
	private void CollectChange(ChangeStateBase subshape, List<ChangeInfo> changes, string index, int i, GetChangeOptions changeOptions, string sourceText, string targetText)
	{
		// Unchanged text goes to both sides. For a Modified cell the run children are merged: runs
		// "a" unchanged, "b" deleted and "c" inserted give source "ab" and target "ac".
		if (subshape is CellComparisonItem2 || subshape is ParagraphTableText) {   // for cell change type
			ChangeType changeType = subshape.ChangeType();
			switch (changeType) {
				case ChangeType.Inserted:
					targetText += subshape.ItemName();
					break;
				case ChangeType.Deleted:
					sourceText += subshape.ItemName();
					break;
				case ChangeType.NotModified:
				case ChangeType.StyleChanged:
					targetText += subshape.ItemName();
					sourceText += subshape.ItemName();
					break;
				case ChangeType.Modified:
					foreach (var cell in (subshape as CompositeNode4).children) {
						if (cell is ComparisonRunItem) {
							switch (cell.ChangeType()) {
								case ChangeType.Inserted:
									targetText += cell.ItemName();
									break;
								case ChangeType.Deleted:
									sourceText += cell.ItemName();
									break;
								case ChangeType.NotModified:
								case ChangeType.StyleChanged:
									targetText += cell.ItemName();
									sourceText += cell.ItemName();
									break;
							}
						}
					}
					break;
			}
		}

		// A part with empty bounds gets them from its children, but only when coordinates are
		// requested.
		if (subshape is DocumentPartBase) {
			if (subshape.Bounds().Equals(new System.Drawing.Rectangle(0, 0, 0, 0))) {
				if (this.compareOptions.CalculateCoordinates)
					CalculateBounds(subshape as CompositeNode4);
			}
		}

		if (this.compareOptions.CalculateCoordinates)
			CalculateCoordinates(subshape);
		// The node is added before its children are walked, with the prefix extended by its index,
		// so child 2 under prefix "0-" gets "0-2-".
		this.AddChange(subshape, index, i, changes, changeOptions, sourceText, targetText);
		if (subshape is CompositeNode4 && (subshape as CompositeNode4).children.Count > 0)
			this.CollectChanges(changes, (subshape as CompositeNode4).children, index + i.ToString() + "-", changeOptions, sourceText, targetText);
	}

	private static bool MatchesFilter(ChangeStateBase subshape, GetChangeOptions changeOptions)
	{
		// A node with style changes is filtered as StyleChanged whatever its change type; a filter
		// of 0 accepts every node.
		ChangeType changeType = subshape.StyleChanges().Count > 0 ? ChangeType.StyleChanged : subshape.ChangeType();
		if (changeOptions.Filter == 0 || changeOptions.Filter == changeType)
			return true;
		return false;
	}

	/// <summary>
	/// Adds information about change to the list of changes.
	/// </summary>
	/// <param name="subshape">The subshape.</param>
	/// <param name="index">The index.</param>
	/// <param name="i">The index of subshape.</param>
	/// <param name="changes">The list of changes.</param>
	private void AddChange(ChangeStateBase subshape, string index, int i, ICollection<ChangeInfo> changes, GetChangeOptions changeOptions, string sourceContent, string targetContent)
	{
		ChangeInfo changeInfo;
		Rectangle newRect;
		// Only deleted, inserted or style-changed nodes are reported, each subject to its option;
		// a Modified node without style changes is never added.
		if (((subshape.ChangeType() == ChangeType.Deleted && this.compareOptions.ShowDeletedContent) || (subshape.ChangeType() == ChangeType.Inserted && this.compareOptions.ShowInsertedContent)) || (subshape.StyleChanges().Count > 0 && this.compareOptions.DetectStyleChanges)) {
			if (MatchesFilter(subshape, changeOptions)) {
				changeInfo = new ChangeInfo {
					ComponentType = subshape.Label()
				};
				changeInfo.SetType(subshape.StyleChanges().Count > 0 ? ChangeType.StyleChanged : subshape.ChangeType());
				changeInfo.Text = subshape.ItemName();
				changeInfo.SourceText = sourceContent;
				changeInfo.TargetText = targetContent;
				var changeInfo1 = changeInfo;
				changeInfo1.ComparisonAction = ComparisonAction.None;
				changeInfo1.StyleChanges = subshape.StyleChanges()?.ToArray();
				changeInfo1.Id = changeId;
				this.SetPageInfo(subshape, changeInfo1);
				// The node's bounds pass through a box sized to the page from SetPageInfo, and the
				// result becomes the change's Box.
				ComparisonBox ratio = new ComparisonBox(0f, 0f);
				ratio.SetBounds(new Rectangle(0f, 0f, changeInfo1.PageInfo.Width, changeInfo1.PageInfo.Height));
				newRect = ((IRectangleHolder) ratio).Transform(new Rectangle(subshape.Bounds().X, subshape.Bounds().Y, subshape.Bounds().Width, subshape.Bounds().Height), BoxAlignment.Center);
				changeInfo1.Box = newRect;
				changeInfo1.SetTag(index + i.ToString() + "-");
				changes.Add(changeInfo1);
				// Incremented only after the add, so the first reported change gets Id 0.
				this.changeId++;
				SetAuthors(subshape, changeInfo1);
				// Children set to NotModified here are not reported by the recursive walk that
				// follows, unless they have style changes.
				if ((subshape is CompositeNode4) && !this.compareOptions.MarkNestedContent && (subshape.ChangeType() == ChangeType.Inserted || subshape.ChangeType() == ChangeType.Deleted))
					SetNestedType(subshape as CompositeNode4, ChangeType.NotModified);
			}
		}
	}

	/// <summary>
	/// Sets information about page where change is.
	/// </summary>
	/// <param name="subshape">Subshape.</param>
	/// <param name="changeInfo">ChangeInfo.</param>
	private void SetPageInfo(ChangeStateBase subshape, ChangeInfo changeInfo)
	{
		Workbook doc = GetWorkbook();
		ImageOrPrintOptions iamgeOptions = new ImageOrPrintOptions {
			OnePagePerSheet = true,
			OnlyArea = false
		};
		// Index() is a 1-based sheet number, so sheet 1 maps to Worksheets[0].
		var render = new SheetRender(doc.Worksheets[subshape.Index() - 1], iamgeOptions);
		if (render.PageCount != 0) {
			// Page size in inches is truncated, so 8.27 by 11.69 becomes 8 by 11; a sheet with no
			// pages gets 0 by 0.
			var size = new Size((int)render.GetPageSizeInch(0)[0], (int)render.GetPageSizeInch(0)[1]);
			changeInfo.PageInfo = new PageInfo(subshape.Index(), size.Width, size.Height);
		}
		else {
			changeInfo.PageInfo = new PageInfo(subshape.Index(), 0, 0);
		}
	}

	/// <summary>
	/// Gets the coordinates.
	/// </summary>
	/// <param name="shape">The subshape.</param>
	private void CalculateCoordinates(ChangeStateBase shape)
	{
		// A group with children draws the children, a resource draws itself, and any other node
		// draws nothing.
		if (shape is GroupBase && (shape as CompositeNode4).children.Count > 0)
			this.DrawItems((shape as CompositeNode4).children.ToArray());
		else if (shape is ResourceBase2)
			this.DrawItems(new ChangeStateBase[] { shape });
	}

	/// <summary>
	/// Setts authors.
	/// </summary>
	private void SetAuthors(ChangeStateBase shape, ChangeInfo change)
	{
		// An inserted node with style changes ends with the single-entry list because the inserted
		// check runs last.
		if (shape.ChangeType().Equals(ChangeType.Deleted) || shape.StyleChanges().Count > 0 && this.compareOptions.DetectStyleChanges) {
			change.Authors = shape.TextList();
		}
		if (shape.ChangeType() == ChangeType.Inserted) {
			change.Authors = new List<string> { shape.Text() };
		}
	}

	private static void CalculateBounds(CompositeNode4 subshape)
	{
		float width = 0;
		float height = 0;

		foreach (var subsubshape in subshape.children) {
			// Bounds reach from the origin to the farthest right and bottom child edge: children
			// (10,5,20,10) and (0,30,15,5) give width 30 and height 35; no children give 0 by 0.
			width = width < subsubshape.Bounds().X + subsubshape.Bounds().Width ? subsubshape.Bounds().X + subsubshape.Bounds().Width : width;
			height = height < (subsubshape.Bounds().Y + subsubshape.Bounds().Height) ? subsubshape.Bounds().Y + subsubshape.Bounds().Height : height;
		}

		subshape.SetBounds(new Rectangle(0, 0, width, height));
	}

	private ChangeInfo[] FilterChanges(ChangeInfo[] changes)
	{
		var result = new List<ChangeInfo>();
		// Result order follows the fresh list, supplied changes with unmatched Ids are dropped,
		// and the returned objects are the fresh ones carrying the supplied action; Ids line up
		// only while the tree matches the one the caller listed.
		foreach (var change in this.GetChanges(new GetChangeOptions {
		})) {
			foreach (var changeinfo in changes) {
				if (changeinfo.Id.Equals(change.Id)) {
					change.ComparisonAction = changeinfo.ComparisonAction;
					result.Add(change);
					break;
				}
			}
		}
		return result.ToArray();
	}

	private void SetChildrenType(CompositeNode4 spreadsheet, ChangeType type)
	{
		ChangeStateBase subsubshape = null;

		// The local function works on the shared variable set in the loop below, so each child is
		// recorded before its type changes.
		void ApplyType()
		{
			this.SaveOriginalState(subsubshape);
			subsubshape.ChangeType(type);
		}

		foreach (var subshape in spreadsheet.children) {
			subsubshape = subshape;
			ApplyType();
			// Deeper levels always get None, whatever type the first level received.
			if (subsubshape is CompositeNode4)
				if ((subsubshape as CompositeNode4).children.Count > 0)
					this.SetChildrenType(subsubshape as CompositeNode4, ChangeType.None);
		}
	}

	private void SetNestedType(CompositeNode4 spreadsheet, ChangeType type)
	{
		// Chart adapters get the full recursive, recorded update; other nodes change only their
		// direct children, without recording original state.
		if (spreadsheet is ChartShapeAdapter) {
			this.SetChildrenType(spreadsheet, type);

		}
		else {
			foreach (var subshape in spreadsheet.children)
				subshape.ChangeType(type);
		}
	}


	private void DrawItems(ChangeStateBase[] subshapes)
	{
		Workbook doc = this.GetWorkbook();
		int pageNo = 1;

		HighlightDrawHandler drawObjectEventHandler = new HighlightDrawHandler(subshapes);

		var iamgeOptions = new ImageOrPrintOptions {
			OnePagePerSheet = true,
			DrawObjectEventHandler = drawObjectEventHandler
		};

		// When a summary page is generated, the last sheet is not rendered.
		int stop = this.compareOptions.GenerateSummaryPage ? doc.Worksheets.Count - 1 : doc.Worksheets.Count;
		for (int i = 0; i < stop; i++) {
			var render = new SheetRender(doc.Worksheets[i], iamgeOptions);
			for (int j = 0; j < render.PageCount; j++) {
				// Page numbers run across sheets from 1: sheets of 2 and 3 pages give pages 1 to
				// 5.
				drawObjectEventHandler.SetIndex(pageNo);
				var bitmap = render.ToImage(j);
				// The image is discarded at once; rendering serves only to run the handler's draw
				// callbacks.
				bitmap.Dispose();
				pageNo++;
			}
		}
	}
}
