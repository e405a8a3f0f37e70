/*
 * Builds a layout element for a range and works out the rectangles that cover that range on one
 * page. Visiting walks the items of the element's layout object with an iterator and emits a
 * marker element each time an item's I3() differs from the last one recorded, stopping at the
 * object's N(). The rectangle queries read the range from the layout object's SUZiFO(). They move
 * its start and end onto the context page when either lies elsewhere, then hand the pair to T.
 * When a range starts on another page inside a spanning cell, they also append one rectangle per
 * cell line. A range with no start gets one rectangle from its own position and width.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ZenbeMex.Layout.Tables
{
	internal sealed partial class vUo : oU0
	{
		internal vUo(XU5 d)
			: base(d)
		{
		}

		/// <summary>
		/// The visitor's enter call comes before any marker and its exit call after all of them.
		/// Each marker is placed at the item's x and the iterator's b() value.
		/// </summary>
		internal override void oU0iFb(xP visitor)
		{
			visitor.xPiFb(this);
			rUq previousLine = null;
			XU5 layoutObject = (XU5)(object)a();
			qU0 iterator = new qU0(layoutObject);
			while (iterator.t())
			{
				// The loop stops on reaching N(), so that final item never gets a marker.
				if ((object)iterator.B() == (object)layoutObject.N())
				{
					break;
				}
				// Consecutive items that share the same I3() produce only one marker, placed at
				// the first of them.
				if (previousLine == null || (object)iterator.B().I3() != (object)previousLine.I3())
				{
					previousLine = iterator.B();
					mUo marker = new mUo(iterator.B());
					marker.oU0iFO(Ru.Z3(new Point(iterator.B().GUZiFH(), iterator.b())));
					marker.oU0iFb(visitor);
				}
			}
			visitor.xPiFm(this);
		}

		internal XU5 GetLayoutObject()
		{
			return (XU5)(object)a();
		}

		/// <summary>
		/// The origin is always zero, so only the size from oU0iFe() and oU0iFN() varies.
		/// </summary>
		internal override RectangleF d {
			get {
				return new RectangleF(0f, 0f, oU0iFe(), oU0iFN());
			}
		}

		/// <summary>
		/// True when the range has no end or its end is on the context page; c below makes the same
		/// test for the start.
		/// </summary>
		internal bool v(BUo context)
		{
			eUi range = b();
			return range.N() == null || (object)range.N().Z() == (object)context.O();
		}

		internal bool c(BUo context)
		{
			eUi range = b();
			return range.e() == null || (object)range.e().Z() == (object)context.O();
		}

		internal IUQ t()
		{
			return a().Z();
		}

		internal bool n()
		{
			return b().b();
		}

		internal bool B()
		{
			return b().m();
		}

		internal eUi b()
		{
			return ((jU5)(object)a().SUZiFO()).d;
		}

		internal Comment m()
		{
			return b()?.M()?.u();
		}

		/// <summary>
		/// Always asks for page positions and discards both bounds from u.
		/// </summary>
		internal IList<RectangleF> O(BUo context)
		{
			IList<RectangleF> rects = new List<RectangleF>();
			foreach (EU0 entry in u(context, true, out var _, out var _))
			{
				rects.Add(entry.n());
			}
			return rects;
		}

		internal IList<EU0> u(BUo context, bool usePagePosition, out RectangleF selectionBounds, out RectangleF pageBounds)
		{
			eUi range = b();
			bUi start = range.e();
			bUi end = range.N();
			IList<EU0> list = new List<EU0>();
			// With no start there is nothing to clip to the page, so one rectangle for the whole
			// range is returned.
			if (start == null)
			{
				GetSingleRangeBounds(range, usePagePosition, out var rangeBounds, out var positionBounds);
				list.Add(new EU0(range, rangeBounds));
				selectionBounds = positionBounds;
				pageBounds = positionBounds;
				return list;
			}
			bool startOnOtherPage;
			// The flag keeps whether the original start was off-page, because start is replaced
			// just below.
			if ((startOnOtherPage = (object)start.Z() != (object)context.O()))
			{
				start = GetBoundaryOnPage(b(), context, true);
			}
			if ((object)end.Z() != (object)context.O())
			{
				end = GetBoundaryOnPage(b(), context, false);
			}
			list = T(start, end, usePagePosition, out selectionBounds, out pageBounds);
			// Tests the original start rather than the clipped one, so spanning-cell rectangles
			// are added only when the range began on an earlier or later page.
			if (HasCellSpan(range.e()) && startOnOtherPage)
			{
				foreach (EU0 item in GetCellRects(range.e(), range.N()))
				{
					list.Add(item);
				}
			}
			return list;
		}

		private static void GetSingleRangeBounds(eUi range, bool usePagePosition, out RectangleF rangeBounds, out RectangleF positionBounds)
		{
			rUq line = range.GUZiFn3();
			Point position;
			int height = line.GUZiFk();
			position = GetPagePosition(range);
			vU5 cell;
			// The origin for rangeBounds may be relative, while positionBounds always uses the
			// page position.
			Point origin = (usePagePosition ? position : GetRelativePosition(line, range));
			cell = ((GUZ)line).d3();
			// Height is passed by ref, so a table adjustment changes the height of both rectangles
			// but the position of positionBounds only.
			if (range.b() && cell != null)
			{
				position = AdjustForTable(position, line, cell, ref height);
			}
			rangeBounds = Ru.G3(new Rectangle(origin.X, origin.Y, range.GUZiFz(), height));
			positionBounds = Ru.G3(new Rectangle(position.X, position.Y, range.GUZiFz(), height));
		}

		/// <summary>
		/// Returns the input position unchanged when TU0.c(table) holds or no table line is found.
		/// Otherwise it returns a row-based position and resets height.
		/// </summary>
		private static Point AdjustForTable(Point position, rUq line, vU5 cell, ref int height)
		{
			QUQ table = cell.SUZiFI().SUZiFK();
			if (TU0.c(table))
			{
				return position;
			}
			line = FindTableLine(line, cell.SUZiFI().SUZiFK().SUZiFT());
			if (line == null)
			{
				return position;
			}
			if (line.GUZiFg().GUZiFu() != jUQ.Cell)
			{
				height = line.GUZiFk();
				return GetPagePosition(line);
			}
			ZUi tableInfo = table.SUZiFT();
			if (tableInfo.o() && (object)line.GUZiFg().SUZiFO() == (object)tableInfo.SUZiFO())
			{
				height = line.GUZiFl();
				return GetPagePosition(line);
			}
			Point rowPosition = GetPagePosition(((vU5)(object)line.GUZiFg()).GUZiFB3());
			// The x comes from the enclosing column only when neither p().w() nor o() holds;
			// otherwise the row's x is used.
			int x = ((!tableInfo.p().w() && !tableInfo.o()) ? ((VU5)(object)line.GUZiFa(jUQ.Column)).GUZiFH() : rowPosition.X);
			height = line.GUZiFg().GUZiFl();
			ZUi lineTableInfo = ((oUZ)(object)line.GUZiFg().SUZiFO()).SUZiFK().SUZiFT();
			// A line belonging to a different table collapses the height to 0 unless
			// TU0.c(tableInfo.s()) is true.
			if (lineTableInfo != null && (object)lineTableInfo != (object)tableInfo && !TU0.c(tableInfo.s()))
			{
				height = 0;
			}
			return new Point(x, rowPosition.Y);
		}

		private static rUq FindTableLine(rUq line, ZUi tableInfo)
		{
			line = rUq.C3(line);
			// When no line is found and the table info reports o(), the search moves to the table
			// enclosing this one and recurses through further levels.
			if (line == null && tableInfo.o())
			{
				ZUi outerTableInfo = ((vU5)(object)tableInfo.y().H().GUZiFg()).GUZiFB3().SUZiFK().SUZiFT();
				line = rUq.W3(outerTableInfo);
				if (line == null)
				{
					return FindTableLine(null, outerTableInfo);
				}
			}
			return line;
		}

		private static IList<EU0> GetCellRects(bUi start, bUi end)
		{
			IList<EU0> list = new List<EU0>();
			rUq line = start.GUZiFn3();
			// Walks forward line by line while each line is a cell line in a spanning table,
			// ending early at the end's line.
			while (line.GUZiFg().GUZiFu() == jUQ.Cell && ((vU5)(object)line.GUZiFg()).GUZiFB3().SUZiFK().s())
			{
				// Lines whose last node has either of these c values get no rectangle, but the
				// walk still moves past them.
				if (line.F3().c != 21586 && line.F3().c != 21595)
				{
					bUi first = (((object)line == (object)start.GUZiFg()) ? start : line.V3());
					bUi last = (((object)line == (object)end.GUZiFg()) ? end : line.F3());
					int height = first.GUZiFl();
					// The width runs from the first node's x to the last node's S() edge.
					int width = ((GUZ)last).S() - first.GUZiFH();
					Point position = GUZ.m3(first, Point.Empty, jUQ.Cell, true, false);
					Rectangle rect = new Rectangle(position.X, position.Y, width, height);
					list.Add(new EU0(first, Ru.G3(rect)));
					if ((object)line == (object)end.GUZiFg())
					{
						break;
					}
				}
				line = line.Y3();
			}
			return list;
		}

		private static bool HasCellSpan(bUi node)
		{
			vU5 cell = node.d3();
			return cell != null && cell.GUZiFB3().SUZiFK().s();
		}

		private static bUi GetBoundaryOnPage(eUi range, BUo context, bool isStart)
		{
			dU5 node = GetFirstContentNode(context.O(), isStart);
			vU5 cell = (isStart ? range.e().d3() : range.N().d3());
			if (cell != null)
			{
				vU5 pageCell = FindNodeOnPage(context, cell, isStart);
				if (pageCell != null)
				{
					node = pageCell;
				}
			}
			rUq line = node.V(isStart, true);
			if (!isStart)
			{
				// An end boundary takes the found line's last node; a start boundary takes its
				// first node.
				return line.F3();
			}
			return line.V3();
		}

		private static VU5 GetFirstContentNode(IUQ page, bool fromStart)
		{
			VU5 node = (fromStart ? page.s() : page.A());
			// Nodes for which g() is true are skipped in the search direction.
			while (((ZUZ)node).g())
			{
				node = (fromStart ? node.S() : node.R());
			}
			return node;
		}

		private static vU5 FindNodeOnPage(BUo context, vU5 cell, bool forward)
		{
			while (true)
			{
				vU5 previous = cell;
				cell = (forward ? cell.I() : cell.V());
				// When the row runs out of cells, the walk climbs to the containing cell if the
				// table reports o(). Otherwise it moves to the adjacent row's edge cell, and
				// returns null if there is none.
				if (cell == null)
				{
					if (previous.SUZiFI().SUZiFK().SUZiFT().o())
					{
						cell = (vU5)(object)previous.GUZiFB3().GUZiFg();
						continue;
					}
					oUZ row = (forward ? previous.SUZiFI().F() : previous.SUZiFI().X());
					if (row == null)
					{
						return null;
					}
					cell = (forward ? row.N() : row.Y());
				}
				if (cell.Y() && ((ZUZ)cell).g())
				{
					continue;
				}
				if ((object)cell.Z() == (object)context.O())
				{
					break;
				}
			}
			// Once a cell on the page is found, it descends while g() holds to reach a content
			// cell.
			while (((ZUZ)cell).g())
			{
				cell = (forward ? ((vU5)(object)cell.X()) : ((vU5)(object)((GUZ)cell).F()));
			}
			return cell;
		}

		private static Point GetRelativePosition(rUq line, GUZ node)
		{
			// A line with n() set is offset by simply adding its coordinates to the node's.
			// Otherwise the position is measured from the nearest column, cell, header/footer or
			// text box.
			if (line.n() != null)
			{
				return new Point(node.GUZiFH() + line.GUZiFH(), node.GUZiFw() + line.GUZiFw());
			}
			jUQ kind = line.GUZiFa(jUQ.Column | jUQ.Cell | jUQ.HeaderFooter | jUQ.TextBox).GUZiFu();
			return GUZ.m3(node, Point.Empty, kind, true, false);
		}

		private static Point GetPagePosition(GUZ node)
		{
			return GUZ.m3(node, Point.Empty, jUQ.Page, true, false);
		}
	}
}
