/*
 * Turns a collection of page layouts into a list of built content pages, using two passes over the
 * same pages. The first pass analyzes each page: it groups items, projects cells into field parts,
 * and sets their text direction, anchors, hyperlinks and images. The results go into the per-page
 * and per-group dictionaries. The second pass reads those dictionaries back to fill segments and
 * assemble each ContentSource2. After every page is built, header/footer linking, the range
 * writers, chain merging, appending and tab leaders run across the whole result, so they see all
 * pages at once.
 */
using ZenbeMex;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class LayoutBuilder3 : IQueryProvider
{
	private readonly INodeCollector nodeCollector;

	private readonly IEnumerable<IRangeWriter2> rangeWriters;

	private readonly ISectionWriter sectionWriter;

	private readonly IGroupBuilder groupBuilder;

	private readonly IProjector projector;

	private readonly IItemCollection3 itemCollection;

	private readonly IFontMeasurer fontMeasurer;

	private readonly IMatcher matcher;

	private readonly IAppendable appender;

	private readonly ITabStopSource tabStopSource;

	private readonly ProgressReporter progress;

	/// <summary>
	/// Parts claimed by each label group in DistributeParts, plus image parts created for the
	/// group's segments; FillSegments reads them back in the second pass.
	/// </summary>
	private readonly Dictionary<LabelGroup, List<FieldPart>> groupParts;

	/// <summary>
	/// Label groups per page, computed by PrepareGroups only the first time a page is seen and
	/// reused afterwards.
	/// </summary>
	private readonly Dictionary<PageLayout2, IReadOnlyCollection<LabelGroup>> pageGroups;

	/// <summary>
	/// Parts placed into record cells per page by DistributeToRecords; it is filled with Add, so a
	/// page already stored makes the dictionary throw.
	/// </summary>
	private readonly Dictionary<PageLayout2, IEnumerable<FieldPart>> pageParts;

	/// <summary>
	/// Records built by groupBuilder.BuildGroups for each page, kept so BuildPage can pass them to
	/// BuildTree.
	/// </summary>
	private readonly Dictionary<PageLayout2, IReadOnlyCollection<IGenericRecord<TextLineAccumulator>>> pageRecords;

	/// <summary>
	/// Zero-based number of the page in the current pass, reset before each pass; AttachItems and
	/// AnalyzePage use it to tag nodes with their page.
	/// </summary>
	private int pageIndex;

	public LayoutBuilder3(IGroupBuilder groupBuilder, INodeCollector nodeCollector, IEnumerable<IRangeWriter2> rangeWriters, ISectionWriter sectionWriter, IMatcher matcher, IAppendable appender, IProjector projector, IItemCollection3 itemCollection, IFontMeasurer fontMeasurer, ITabStopSource tabStopSource, ProgressReporter progress)
	{
		this.groupBuilder = groupBuilder;
		this.nodeCollector = nodeCollector;
		this.rangeWriters = rangeWriters;
		this.sectionWriter = sectionWriter;
		this.projector = projector;
		this.itemCollection = itemCollection;
		this.matcher = matcher;
		this.appender = appender;
		this.fontMeasurer = fontMeasurer;
		this.tabStopSource = tabStopSource;
		this.progress = progress;
		groupParts = new Dictionary<LabelGroup, List<FieldPart>>();
		pageGroups = new Dictionary<PageLayout2, IReadOnlyCollection<LabelGroup>>();
		pageParts = new Dictionary<PageLayout2, IEnumerable<FieldPart>>();
		pageRecords = new Dictionary<PageLayout2, IReadOnlyCollection<IGenericRecord<TextLineAccumulator>>>();
	}

	/// <summary>
	/// Runs every page through AnalyzePage before any page is built, because
	/// sectionWriter.ProcessSections needs header/footer data from all pages before FillSegments
	/// and BuildPage run.
	/// </summary>
	public IReadOnlyList<ContentSource2> Query(IReadOnlyCollection<PageLayout2> pages)
	{
		List<ContentSource2> result = new List<ContentSource2>();
		pageIndex = 0;
		nodeCollector.Clear();
		// Reports the total page count first; the later calls report the index of each finished
		// page in the given phase.
		progress.ReportProgress(pages.Count);
		foreach (PageLayout2 page in pages)
		{
			AnalyzePage(page);
			progress.ReportProgress(pageIndex, ProgressPhase.Analyzing);
			pageIndex++;
		}
		sectionWriter.ProcessSections();
		pageIndex = 0;
		// Carry whether the previous page had a header or footer, so FillMissingHeaderFooters can
		// compare each page with the one before it.
		bool hadHeader = false;
		bool hadFooter = false;
		foreach (PageLayout2 page in pages)
		{
			FillSegments(page);
			ContentSource2 content = BuildPage(page);
			foreach (IGenericRecord<LayoutContext8> record in content.GetRecords())
			{
				foreach (TextCell<LayoutContext8> cell in record.GetCells())
				{
					// Each cell's items are regrouped and put back. Every item is re-parented to
					// the cell and styled from this page's content.
					IReadOnlyCollection<LayoutContext8> grouped = ContentGrouper.Group(cell.GetItems());
					cell.ClearItems();
					foreach (LayoutContext8 item in grouped)
					{
						cell.AddItem(item);
						item.SetParent(cell);
						item.SetStyle(content);
					}
				}
			}
			FillMissingHeaderFooters(content, ref hadHeader, ref hadFooter);
			result.Add(content);
			progress.ReportProgress(pageIndex, ProgressPhase.Building);
			pageIndex++;
		}
		HeaderFooterLinker.LinkSections(result);
		// added holds only the blocks the range writers created. Only those are merged, while
		// shape relinking runs over every block on every page.
		WriteRanges(result, out IEnumerable<LayoutContext8> added);
		ChainMerger.MergeAdjacent(added.OfType<TypeTagNode>());
		ChainMerger.RelinkShapes(CollectBlocks(result).OfType<TypeTagNode>());
		appender.Append();
		tabStopSource.ApplyLeaders(result);
		return result;
	}

	/// <summary>
	/// Keeps a part, in input order, when the segment's bounds overlap either its outer bounds or
	/// its content bounds. Empty input gives an empty list.
	/// </summary>
	private static List<FieldPart> SelectPartsInSegment(ConnectorSegment segment, IEnumerable<FieldPart> parts)
	{
		List<FieldPart> result = new List<FieldPart>();
		foreach (FieldPart part in parts)
		{
			if (GeometryHelpers.Overlaps(segment.GetBounds(), part.GetBounds(), false) || GeometryHelpers.Overlaps(segment.GetBounds(), part.GetContentBounds(), false))
			{
				result.Add(part);
			}
		}
		return result;
	}

	/// <summary>
	/// Flattens pages into records, cells and items, then into an array. The array is a snapshot,
	/// so WriteRanges can compare the blocks before and after the writers run.
	/// </summary>
	private static IReadOnlyCollection<LayoutContext8> CollectBlocks(IEnumerable<ContentSource2> pages)
	{
		return pages.SelectMany((ContentSource2 page) => page.GetRecords()
				.SelectMany((IGenericRecord<LayoutContext8> record) => record.GetCells())
				.SelectMany((TextCell<LayoutContext8> cell) => cell.GetItems()))
			.ToArray();
	}

	/// <summary>
	/// Sorts each connector's elements left to right and marks it right-to-left from its text. If
	/// at least 80% of the connectors with a strong character are right-to-left (for example 8 of
	/// 10), a second pass also marks any remaining connector whose first or last strong character
	/// is right-to-left. With no strong connectors and none right-to-left, the ratio is 0/0 = NaN,
	/// the comparison is false, and the second pass is skipped.
	/// </summary>
	private static void DetectTextDirection(IReadOnlyList<FieldPart> parts)
	{
		int strongCount = 0;
		int rightToLeftCount = 0;
		foreach (FieldPart part in parts)
		{
			foreach (Connector connector in part.GetConnectors())
			{
				connector.Sort((LayoutElement2 first, LayoutElement2 second) => first.Left.CompareTo(second.Left));
				connector.SetRightToLeft(ScriptDirection.IsRightToLeftText(connector.GetElements()));
				if (ScriptDirection.HasStrongCharacter(connector.GetElements()))
				{
					strongCount++;
				}
				if (connector.IsRightToLeft())
				{
					rightToLeftCount++;
				}
			}
		}
		if ((float)rightToLeftCount / (float)strongCount >= 0.8f)
		{
			foreach (FieldPart part in parts)
			{
				foreach (Connector connector in part.GetConnectors())
				{
					if (!connector.IsRightToLeft())
					{
						connector.SetRightToLeft(connector.IsRightToLeft() || ScriptDirection.FirstStrongIsRtl(connector.GetElements()) || ScriptDirection.LastStrongIsRtl(connector.GetElements()));
					}
				}
			}
		}
	}

	/// <summary>
	/// Anchors come from the page's rules and its annotations, with each annotation cast to
	/// OutlinedPoint. The assigner knows all part bounds, and each part is queried by its line
	/// bounds.
	/// </summary>
	private static void AssignAnchors(PageLayout2 page, IReadOnlyCollection<FieldPart> parts)
	{
		List<TextAnchor> list = new List<TextAnchor>(page.GetRules().Count + page.GetAnnotations().Count);
		list.AddRange(page.GetRules().Select((LabelWithIndex p) => p.Anchor));
		list.AddRange(page.GetAnnotations().Select((IndexedPoint i) => (OutlinedPoint)i));
		RectangleAssigner assigner = new RectangleAssigner(list, parts.Select((FieldPart q) => q.GetBounds()));
		foreach (FieldPart part in parts)
		{
			part.SetAnchors(assigner.Query(part.GetLineBounds()));
		}
	}

	/// <summary>
	/// Runs every range writer over all pages in order. Then it reports, through Except, the blocks
	/// that exist afterwards but not before; Except also drops duplicates.
	/// </summary>
	private void WriteRanges(IReadOnlyCollection<ContentSource2> pages, out IEnumerable<LayoutContext8> added)
	{
		IReadOnlyCollection<LayoutContext8> before = CollectBlocks(pages);
		foreach (IRangeWriter2 writer in rangeWriters)
		{
			writer.WriteRange(pages);
		}
		List<LayoutContext8> list = CollectBlocks(pages).Except(before).ToList();
		added = list;
	}

	/// <summary>
	/// When the previous page had a header or footer and this one lacks it, adds an empty text node
	/// as wide as the page with zero height. The flags are then set from this page's own state
	/// before filling. So if page 1 has a header and pages 2 and 3 have none, only page 2 gets a
	/// filler.
	/// </summary>
	private void FillMissingHeaderFooters(ContentSource2 content, ref bool hadHeader, ref bool hadFooter)
	{
		bool hasHeader = content.GetHeaderFooters().HasHeader();
		bool hasFooter = content.GetHeaderFooters().HasFooter();
		if (hadHeader && !hasHeader)
		{
			TypeTagNode header = fontMeasurer.CreateTextNode(string.Empty, content.GetSize().Width, 0f);
			content.GetHeaderFooters().Add(HeaderFooterType.HeaderPrimary, header);
		}
		if (hadFooter && !hasFooter)
		{
			TypeTagNode footer = fontMeasurer.CreateTextNode(string.Empty, content.GetSize().Width, 0f);
			content.GetHeaderFooters().Add(HeaderFooterType.FooterPrimary, footer);
		}
		hadHeader = hasHeader;
		hadFooter = hasFooter;
	}

	/// <summary>
	/// Relies on AnalyzePage having filled pageGroups and groupParts for this page. Each segment
	/// receives the nodes collected from the group parts that overlap it.
	/// </summary>
	private void FillSegments(PageLayout2 page)
	{
		foreach (LabelGroup group in pageGroups[page])
		{
			List<FieldPart> parts = groupParts[group];
			foreach (ConnectorSegment segment in group.GetSegments())
			{
				List<FieldPart> source = SelectPartsInSegment(segment, parts);
				foreach (LayoutContext8 node in nodeCollector.CollectNodes(source))
				{
					segment.AddItem(node);
				}
			}
		}
	}

	/// <summary>
	/// Order matters: groups are prepared before the records are built, and parts are distributed
	/// last so that groupParts, pageParts and the node page numbers exist before sectionWriter
	/// receives this page's nodes.
	/// </summary>
	private void AnalyzePage(PageLayout2 page)
	{
		PrepareGroups(page);
		IGroupBuilder builder = groupBuilder;
		PageLayout2 layout = page;
		IReadOnlyCollection<LabelGroup> groups = pageGroups[page];
		IReadOnlyCollection<GridLayout> grids = GetGrids(page);
		Filter<Segment3> segments = itemCollection.GetSegments();
		List<IGenericRecord<TextLineAccumulator>> list = builder.BuildGroups(layout, groups, grids, segments);
		pageRecords[page] = list;
		// Every cell of every record is projected, and ProjectCell keeps only parts that have
		// content.
		List<FieldPart> parts = (from p in list.SelectMany((IGenericRecord<TextLineAccumulator> b) => b.GetCells()).SelectMany(ProjectCell)
								 select p).ToList();
		DetectTextDirection(parts);
		AssignAnchors(page, parts);
		MatchShapes(page, parts);
		IReadOnlyList<FloatingImage> images = CollectImages(page);
		DistributeParts(page, parts, images, page.GetLinks(), list);
		sectionWriter.AddHeaderFooters(page, nodeCollector.GetPageNodes(pageIndex));
	}

	/// <summary>
	/// The item collection is reset and reloaded for each page. Groups are applied on every visit
	/// but computed only on the first.
	/// </summary>
	private void PrepareGroups(PageLayout2 page)
	{
		itemCollection.Reset();
		itemCollection.LoadSource(page);
		if (!pageGroups.ContainsKey(page))
		{
			IReadOnlyCollection<LabelGroup> value = itemCollection.Refresh();
			pageGroups.Add(page, value);
		}
		itemCollection.ApplyGroups(pageGroups[page]);
	}

	private void MatchShapes(PageLayout2 page, IReadOnlyCollection<FieldPart> parts)
	{
		IEnumerable<ShapeItem> unobstructed = itemCollection.GetUnobstructed();
		// The match is applied only when TryMatch succeeds and returns a non-null shape.
		if (matcher.TryMatch(page, unobstructed, parts, out ShapeItem match) && match != null)
		{
			itemCollection.ApplyGroups(new ShapeItem[1] { match });
		}
	}

	/// <summary>
	/// Each shape is clipped to the page grown by 5 units on every side, so a 600x800 page gives
	/// (-5,-5,610,810), and then rendered. It counts as Contained when its rendered bounds equal
	/// their intersection with the page; a shape starting at x = -3 therefore becomes Overflowing.
	/// </summary>
	private IReadOnlyList<FloatingImage> CollectImages(PageLayout2 page)
	{
		RectangleF pageBounds = new RectangleF(0f, 0f, page.GetWidth(), page.GetHeight());
		RectangleF extendedBounds = new RectangleF(-5f, -5f, page.GetWidth() + 10f, page.GetHeight() + 10f);
		List<FloatingImage> list = new List<FloatingImage>(page.GetShapes().Count);
		foreach (Shape2 shape in page.GetShapes())
		{
			RectangleF clipped = RectangleF.Intersect(shape.GetBounds(), extendedBounds);
			Shape2 rendered = RtfImageMerger.RenderShape(shape, clipped);
			FloatingImage image = new FloatingImage(rendered);
			image.SetPositionMode((rendered.GetBounds() == RectangleF.Intersect(pageBounds, rendered.GetBounds())) ? ItemState2.Contained : ItemState2.Overflowing);
			list.Add(image);
		}
		// Placements from the item collection are added only when non-null; link ranges are then
		// assigned over all collected images.
		IEnumerable<FloatingImage> placements = itemCollection.BuildPlacements();
		if (placements != null)
		{
			list.AddRange(placements);
		}
		new ShapeBoundsMapper().AssignRangesToRects(list, page.GetLinks());
		return list;
	}

	/// <summary>
	/// Projects a cell's items into parts, applies groups to them, filters each connector to marked
	/// elements and completes each part. Parts without content are dropped.
	/// </summary>
	private IReadOnlyCollection<FieldPart> ProjectCell(TextCell<TextLineAccumulator> cell)
	{
		IReadOnlyCollection<FieldPart> parts = projector.Project(cell.GetItems());
		itemCollection.ApplyGroups(parts);
		foreach (FieldPart part in parts)
		{
			foreach (Connector connector in part.GetConnectors())
			{
				connector.ApplyFilter((LayoutElement2 element) => element.IsMarked);
				connector.ApplyFilter((LayoutElement2 element) => element.IsMarked);
			}
			part.Complete();
		}
		return parts.Where((FieldPart o) => o.HasContent()).ToList();
	}

	/// <summary>
	/// Groups claim parts in pageGroups order, so a part taken by an earlier group is not offered
	/// to later ones. The copy in the inner loop lets claimed parts be removed from remaining while
	/// iterating.
	/// </summary>
	private void DistributeParts(PageLayout2 page, IEnumerable<FieldPart> parts, IEnumerable<FloatingImage> images, IReadOnlyCollection<HyperlinkData> links, List<IGenericRecord<TextLineAccumulator>> records)
	{
		List<FieldPart> remaining = new List<FieldPart>(parts);
		IItemCollection index = SpatialIndexBase.Create(images, pageGroups[page]);
		foreach (LabelGroup group in pageGroups[page])
		{
			if (!groupParts.ContainsKey(group))
			{
				groupParts.Add(group, new List<FieldPart>());
			}
			List<FieldPart> groupList = groupParts[group];
			foreach (FieldPart part in new List<FieldPart>(remaining))
			{
				RectangleF bounds = group.GetRectangle();
				// Widens the group rectangle by 10 units on the right only: X = 100 and Width =
				// 200 give a right edge of 310.
				bounds = new RectangleF(bounds.X, bounds.Y, bounds.Width + 10f, bounds.Height);
				if (GeometryHelpers.Overlaps(bounds, part.GetBounds(), false))
				{
					groupList.Add(part);
					remaining.Remove(part);
				}
			}
			IReadOnlyCollection<FloatingImage> groupImages = index.Query(group.GetRectangle());
			DistributeToGroup(group, groupList, groupImages, links);
			// Groups left with no parts skip paragraph grouping, so only groups with parts feed
			// header/footer removal.
			if (!CollectionHelpers.HasItems(groupList))
			{
				continue;
			}
			IEnumerable<ParagraphBoundsGroup> paragraphs = nodeCollector.GroupParagraphs(groupList);
			sectionWriter.RemoveHeaderFooters(page, paragraphs);
		}
		IReadOnlyCollection<FloatingImage> rest = index.Items();
		DistributeToRecords(page, remaining, rest, links, records);
	}

	/// <summary>
	/// parts is the group's stored list. Image parts created for one segment are appended to it, so
	/// later segments and FillSegments can select them too.
	/// </summary>
	private void DistributeToGroup(LabelGroup group, ICollection<FieldPart> parts, IEnumerable<FloatingImage> images, IReadOnlyCollection<HyperlinkData> links)
	{
		IItemCollection index = SpatialIndexBase.Create(images, group);
		foreach (ConnectorSegment segment in group.GetSegments())
		{
			List<FieldPart> list = SelectPartsInSegment(segment, parts);
			AttachItems(list, index.Query(segment.GetBounds()), links, out ICollection<FieldPart> created);
			if (created != null && created.Count > 0)
			{
				foreach (FieldPart part in created)
				{
					parts.Add(part);
				}
			}
		}
	}

	/// <summary>
	/// Walks records and cells in order. Each remaining part goes to the first cell that overlaps
	/// it vertically and is then removed. Parts that overlap no cell are not added to pageParts,
	/// while created image parts are.
	/// </summary>
	private void DistributeToRecords(PageLayout2 page, ICollection<FieldPart> parts, IEnumerable<FloatingImage> images, IEnumerable<HyperlinkData> links, List<IGenericRecord<TextLineAccumulator>> records)
	{
		List<FieldPart> remaining = new List<FieldPart>(parts);
		List<FieldPart> placed = new List<FieldPart>();
		IItemCollection index = SpatialIndexBase.Create(images, records);
		List<IGenericRecord<TextLineAccumulator>> list = records;
		for (int i = 0; i < list.Count; i++)
		{
			IGenericRecord<TextLineAccumulator> record = list[i];
			IItemCollection recordIndex = SpatialIndexBase.Restrict(index.Query(record.GetBounds()), record);
			for (int j = 0; j < record.GetCells().Count; j++)
			{
				TextCell<TextLineAccumulator> cell = record.GetCells()[j];
				List<FieldPart> cellParts = (from q in new List<FieldPart>(remaining)
											 where GeometryHelpers.OverlapsVertically(cell.GetBounds(), q.GetBounds())
											 select q).ToList();
				IReadOnlyCollection<FloatingImage> cellImages = recordIndex.Query(cell.GetBounds());
				AttachItems(cellParts, cellImages, links, out ICollection<FieldPart> created);
				placed.AddRange(cellParts);
				if (created != null && created.Count > 0)
				{
					placed.AddRange(created);
				}
				foreach (FieldPart part in cellParts)
				{
					remaining.Remove(part);
				}
			}
		}
		pageParts.Add(page, placed);
	}

	/// <summary>
	/// Each part gets the hyperlinks found by its bounds, plus the images within and overlapping
	/// its content bounds. Image parts are made from index.Items(), and both the parts and the
	/// created parts are tagged with the current pageIndex.
	/// </summary>
	private void AttachItems(ICollection<FieldPart> parts, IEnumerable<FloatingImage> images, IEnumerable<HyperlinkData> links, out ICollection<FieldPart> created)
	{
		IItemCollection index = SpatialIndexBase.Create(images, parts);
		RegionGrouper grouper = new RegionGrouper(links, parts.Select((FieldPart o) => o.GetBounds()));
		foreach (FieldPart part in parts)
		{
			part.SetHyperlinks(grouper.Query(part.GetBounds()));
			part.SetContainedImages(index.Items(part.GetContentBounds()));
			part.SetOverlappingImages(index.Query(part.GetContentBounds()));
		}
		created = ImagePartFactory.CreateParts(index.Items());
		nodeCollector.AssignPage(parts, pageIndex);
		nodeCollector.AssignPage(created, pageIndex);
	}

	/// <summary>
	/// Splits the page items three ways: items hosted by a grid, items hosted by another page item,
	/// and the rest. Only the rest are appended and built into the record tree, together with the
	/// records stored for the page.
	/// </summary>
	private ContentSource2 BuildPage(PageLayout2 page)
	{
		ContentSource2 content = new ContentSource2(page.GetWidth(), page.GetHeight());
		IReadOnlyList<LayoutContext8> source = CollectPageItems(page);
		LayoutContext8[] gridItems = source.Where((LayoutContext8 p) => GetGrids(page).Contains(p.Host)).ToArray();
		content.GetHeaderFooters().ClearHeader();
		content.GetHeaderFooters().ClearFooter();
		LayoutContext8[] hostedItems = source.Except(gridItems)
			.Where((LayoutContext8 p) => CollectPageItems(page).Contains(p.Host))
			.ToArray();
		List<LayoutContext8> list = source.Except(gridItems).Except(hostedItems).ToList();
		appender.Append(list, content);
		content.SetRecords(groupBuilder.BuildTree(content, list, pageRecords[page]));
		return content;
	}

	/// <summary>
	/// Merges groups, grids and nodes into one list sorted by Order; List.Sort is not stable, so
	/// items with equal Order may change places.
	/// </summary>
	private IReadOnlyList<LayoutContext8> CollectPageItems(PageLayout2 page)
	{
		IReadOnlyCollection<LabelGroup> groups = pageGroups[page];
		IReadOnlyCollection<GridLayout> grids = GetGrids(page);
		LayoutContext8[] nodes = nodeCollector.CollectNodes(pageParts[page]).ToArray();
		List<LayoutContext8> list = new List<LayoutContext8>();
		list.AddRange(groups);
		list.AddRange(grids);
		list.AddRange(nodes);
		list.Sort((LayoutContext8 b, LayoutContext8 t) => b.Order.CompareTo(t.Order));
		return list;
	}

	/// <summary>
	/// Returns no grids for any page, so each grid lookup in this class yields nothing.
	/// </summary>
	private IReadOnlyCollection<GridLayout> GetGrids(PageLayout2 page)
	{
		return Array.Empty<GridLayout>();
	}
}
