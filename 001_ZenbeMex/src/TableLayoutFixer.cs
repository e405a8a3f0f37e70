/*
 * Decides whether a table can be auto-fitted and, if it can, computes its column layout.
 * ApplyFitting runs IsSupported and its helper checks, and it marks failing tables with the bteb
 * layout kind. For a supported table it builds an instance holding row sizings and initial grid
 * widths. Fit then drives a TableLayoutEngine column set by column set, running a LayoutEngine on
 * each set, and stores the resulting LayoutResult on the table.
 */
using System.Collections.Generic;

internal sealed class TableLayoutFixer
{
	/// <summary>
	/// Initial grid widths come from property 5107 when the constructor flag is set, and otherwise
	/// from the table's existing layout; the list stays empty if neither exists.
	/// </summary>
	private readonly IntList gridWidths;

	/// <summary>
	/// Only rows whose sizing produced at least one cell width are kept.
	/// </summary>
	private readonly System.Collections.Generic.List<RowSizing> rows;

	private readonly bool compatFlag;

	private TableLayoutFixer(ZenbeMex.Tables.Table d, bool e)
	{
		ZenbeMex.Document y = d.fgza();
		compatFlag = y.fcyf().bydq.figp();
		rows = new System.Collections.Generic.List<RowSizing>();
		foreach (ZenbeMex.Tables.Row @as in d.Rows)
		{
			RowSizing by = new RowSizing(@as, e);
			if (by.GetCellWidths().Count > 0)
			{
				rows.Add(by);
			}
		}
		IntList @do = new IntList();
		ValueWrapper em;
		if (e)
		{
			em = (ValueWrapper)(d.fiwd().bvuf(5107));
			if (em != null)
			{
				@do.dkxd(em.inner);
			}
		}
		else
		{
			LayoutResult @if = d.fiwd().cwkc();
			if (@if != null)
			{
				@do.dkxd(@if.Values());
			}
		}

		gridWidths = @do;
	}

	internal static void ApplyFitting(ZenbeMex.Tables.Table d, bool e)
	{
		// A table with no rows is left untouched, including its layout kind.
		if (d.FirstRow == null)
		{
			return;
		}
		LayoutResult @as = d.fiwd().cwkc();
		// An unsupported table gets a LayoutResult if it lacks one and is forced to the bteb kind.
		if (!IsSupported(d))
		{
			if (@as == null)
			{
				@as = new LayoutResult();
				d.fiwd().cwif(@as);
			}
			@as.SetKind(LayoutMode3.bteb);
			return;
		}
		if (d.FirstRow.fiuj().cwiu())
		{
			return;
		}
		if (@as != null)
		{
			// An existing layout of any kind other than btec is kept as it is.
			if (@as.Kind() != LayoutMode3.btec)
			{
				LogUnsupported(d, StringTable2.Lookup(-2076703550));
				return;
			}
			bool by = (!d.AllowAutoFit && d.fivz());
			if (!e && by)
			{
				LogUnsupported(d, StringTable2.Lookup(-2076702947));
				return;
			}
		}
		TableLayoutFixer @do = new TableLayoutFixer(d, e);
		@do.Fit(d);
	}

	internal static void SetFixedLayout(ZenbeMex.Tables.Table d)
	{
		SetLayoutMode(d, LayoutMode3.bteb);
	}

	private static void SetLayoutMode(ZenbeMex.Tables.Table d, LayoutMode3 e)
	{
		if (d.fiwd().cwkc() == null)
		{
			d.fiwd().cwif(new LayoutResult());
		}
		d.fiwd().cwkc().SetKind(e);
	}

	/// <summary>
	/// The checks run in order and stop at the first failure; a table outside a Document, or one
	/// without cells, fails without a logged reason.
	/// </summary>
	private static bool IsSupported(ZenbeMex.Tables.Table d)
	{
		ZenbeMex.Document e = (d.Document as ZenbeMex.Document);
		if (e == null)
		{
			return false;
		}
		if (!IsLayoutAllowed(d))
		{
			LogUnsupported(d, StringTable2.Lookup(-2076702893));
			return false;
		}
		// When auto-fit is off and fivw holds, the table returned by GetAncestor(Table) must
		// already have a btec layout.
		if ((!d.AllowAutoFit) && d.fivw())
		{
			LayoutResult @is =
				((ZenbeMex.Tables.Table)(d.GetAncestor(ZenbeMex.NodeType.Table))).fiwd().cwkc();
			if (@is == null || @is.Kind() != LayoutMode3.btec)
			{
				LogUnsupported(d, StringTable2.Lookup(-2076702817));
				return false;
			}
		}
		if (e.fcyf().byeb && d.AllowAutoFit)
		{
			LogUnsupported(d, StringTable2.Lookup(-2076702814));
			return false;
		}
		if (!HasCells(d))
		{
			return false;
		}
		if (HasTrackedChanges(d))
		{
			LogUnsupported(d, StringTable2.Lookup(-2076702744));
			return false;
		}
		if (HasUnsupportedRows(d))
		{
			return false;
		}
		return true;
	}

	private static bool HasTrackedChanges(ZenbeMex.Tables.Table d)
	{
		if (d.fiwd().atii())
		{
			return true;
		}
		if (d.fiwh())
		{
			return true;
		}
		foreach (ZenbeMex.Tables.Row by in d.Rows)
		{
			foreach (ZenbeMex.Tables.Cell @do in by.Cells)
			{
				if (@do.fisv().atii())
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true at the first cell of any row, skipping empty rows; the cast throws if that node
	/// is not a Cell.
	/// </summary>
	private static bool HasCells(ZenbeMex.Tables.Table d)
	{
		foreach (ZenbeMex.Tables.Row by in d.Rows)
		{
			foreach (ZenbeMex.Node @do in by.Cells)
			{
				_ = (ZenbeMex.Tables.Cell)@do;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Rejects the table if any row has 64 or more cells, or differs from the first row in fiuk or
	/// fiul. It also rejects a cell with non-positive agwp unless that cell is a Previous merge
	/// after a First cell. Finally, it rejects when the first row's fiuk is set and agvy is set on
	/// the table style or on any cell.
	/// </summary>
	private static bool HasUnsupportedRows(ZenbeMex.Tables.Table d)
	{
		ZenbeMex.Tables.Row by = d.FirstRow;
		if (by == null)
		{
			return false;
		}
		ZenbeMex.TableStyle em = (d.Style as ZenbeMex.TableStyle);
		bool x = (em != null && em.fism().agvy());
		bool y = by.fiuk();
		int @as = by.fiul();
		foreach (ZenbeMex.Tables.Row @if in d.Rows)
		{
			if (@if.Cells.Count >= 64)
			{
				LogUnsupported(d,
					string.Format(StringTable2.Lookup(-2076703179),
					64));
				return true;
			}
			if (y != @if.fiuk() || @as != @if.fiul())
			{
				LogUnsupported(d, StringTable2.Lookup(-2076703127));
				return true;
			}
			ZenbeMex.Tables.Cell @in = null;
			foreach (ZenbeMex.Tables.Cell @is in @if.Cells)
			{
				CellProperties @or = @is.fisv();
				if (@or.agwp() <= 0)
				{
					if (@or.agvr() != ZenbeMex.Tables.CellMerge.Previous || @in == null)
					{
						LogUnsupported(d, string.Format(StringTable2.Lookup(-2076703071), @is));
						return true;
					}
				}
				// @in remembers the latest First cell; None clears it, while Previous leaves it,
				// so a chain of Previous cells stays valid.
				switch (@or.agvr())
				{
					case ZenbeMex.Tables.CellMerge.None:
					{
						@in = null;
						break;
					}

					case ZenbeMex.Tables.CellMerge.First:
					{
						@in = @is;
						break;
					}
				}
				if (@or.agvy())
				{
					x = true;
				}
			}
		}
		if (y && x)
		{
			LogUnsupported(d,
				StringTable2.Lookup(-2076690156));
			return true;
		}
		return false;
	}

	/// <summary>
	/// Each new column set gets layout passes, and LayoutColumnSet repeats while it returns false
	/// and the engine can resolve again. Once any set returns true, later sets run once only, and
	/// the final layout is built with em set to false.
	/// </summary>
	private void Fit(ZenbeMex.Tables.Table d)
	{
		bool e = false;
		bool y = TableFormatter.IsRtfSource(d);
		// Cell spacing is the first row's fiul when spacing is allowed, otherwise -1.
		int @as = (d.AllowCellSpacing ? d.FirstRow.fiul() : -1);
		TableLayoutEngine by =
			new TableLayoutEngine(this.GetGridWidths(), rows, @as, e, compatFlag, y);
		bool @do = false;
		while (by.TryAddNextColumnSet())
		{
			by.RunLayoutPasses();
			do
			{
				@do |= this.LayoutColumnSet(d, by.GetCurrentColumnSet());
			}
			 while (!@do && by.TryResolveLayout());
		}
		bool em = !by.HasLayoutFailed() && !@do;
		LayoutResult @if = by.BuildTableLayout(d, em);
		d.fiwd().cwif(@if);
	}

	private bool LayoutColumnSet(ZenbeMex.Tables.Table d, MeasuredItemList e)
	{
		int y = TableGeometry2.fasz(d);
		int @as = TableGeometry2.fasx(d, y);
		int by = UnitConverter.dprs(d.LeftIndent);
		int @do = d.FirstRow.fiul();
		int em = 0;
		// em stays 0 unless the document's figy setting is off and fivw is false; then it is the
		// larger of fatc and efpg(fasz, 2) for the first cell.
		if ((!d.Document.fcyf().bydq.figy()) && (!d.fivw()))
		{
			ZenbeMex.Tables.Cell @if = d.FirstRow.FirstCell;
			int @in = MathUtil.efpg(TableGeometry2.fasz(@if), 2);
			em = System.Math.Max(TableGeometry2.fatc(@if), @in);
		}
		LayoutEngine @is =
			new LayoutEngine(e, compatFlag, @as, em, d.PreferredWidth, by, @do);
		@is.dmzq();
		return @is.dnaf();
	}

	/// <summary>
	/// A table whose fgyy node is a Comment is never allowed. With auto-fit on or an fiua preferred
	/// width, a table whose fgyy node is not a Cell is refused when its first paragraph reports
	/// emlu for bvgc.
	/// </summary>
	internal static bool IsLayoutAllowed(ZenbeMex.Tables.Table d)
	{
		ZenbeMex.NodeType e = d.fgyy().NodeType;
		bool y;
		if (e == ZenbeMex.NodeType.Comment)
		{
			y = false;
		}
		else
		{
			if (d.AllowAutoFit || d.PreferredWidth.fiua())
			{
				ZenbeMex.Paragraph @as = GetFirstParagraph(d);
				y = !(@as != null && e != ZenbeMex.NodeType.Cell && HasLayoutProperty(@as));
			}
			else
			{
				y = true;
			}
		}
		return y;
	}

	/// <summary>
	/// Descends through tables that satisfy fivm into fcoe() of their first row's first cell, and
	/// returns null unless the descent ends on a Paragraph.
	/// </summary>
	private static ZenbeMex.Paragraph GetFirstParagraph(ZenbeMex.Tables.Table d)
	{
		ZenbeMex.Node e = d;
		while (e != null && (e.NodeType == ZenbeMex.NodeType.Table &&
			((ZenbeMex.Tables.Table)e).fivm()))
		{
			e = ((ZenbeMex.Tables.Table)e).FirstRow.FirstCell.fcoe();
		}
		if (e == null || e.NodeType != ZenbeMex.NodeType.Paragraph)
		{
			return null;
		}
		return (ZenbeMex.Paragraph)e;
	}

	private static bool HasLayoutProperty(ZenbeMex.Paragraph d)
	{
		return d.fheo(ParagraphPropertyId.bvgc).emlu();
	}

	private static void LogUnsupported(ZenbeMex.Tables.Table d, string e)
	{
	}

	private IntList GetGridWidths()
	{
		return gridWidths;
	}
}
