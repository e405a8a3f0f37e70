/*
 * Three unrelated helpers. Oib passes its data to the base type and writes it through a vib writer
 * with the same leading argument used by its static slice overload. Oma gathers lines from one or
 * more rows, splits them into groups and pushes each later group down by an equal step so the
 * spare height inside the rows' bounds is shared out. Opa maps a character to one of three Npa
 * values.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Drawing;

internal class Oib : uib
{
	public Oib(byte[] data)
		: base(data)
	{
	}

	public Oib(lib source)
		: base(source)
	{
	}

	internal override void rib1RIc(vib writer)
	{
		writer.b(4, base.a);
	}

	/// <summary>
	/// Writes only count bytes of data starting at offset, with the same first argument that
	/// rib1RIc uses.
	/// </summary>
	internal static void a(vib writer, byte[] data, int offset, int count)
	{
		writer.c(4, data, offset, count);
	}
}

internal sealed class Oma : ola
{
	private bool singleRow;

	private List<Bla> rows;

	private Rectangle bounds;

	internal Oma(aoa a)
		: base(a)
	{
	}

	/// <summary>
	/// When the two values from base.k() are different objects, all rows from l() are spread as one
	/// block; otherwise each row of the first that passes ola.e is spread on its own.
	/// </summary>
	internal override void ola1RIn()
	{
		Cka first = base.k().z();
		Cka last = base.k().A();
		if ((object)first != (object)last)
		{
			SetRows(l());
			Distribute();
			return;
		}
		foreach (Bla item in first.N())
		{
			if (ola.e(item))
			{
				List<Bla> list = new List<Bla>();
				list.Add(item);
				SetRows(list);
				Distribute();
			}
		}
	}

	/// <summary>
	/// newRows must not be empty, since the last element is read and rows[0] is used for the
	/// bounds.
	/// </summary>
	private void SetRows(List<Bla> newRows)
	{
		rows = newRows;
		Bla lastRow = rows[rows.Count - 1];
		singleRow = rows.Count == 1;
		bounds = f(rows[0], ((gla)lastRow).O() - p(lastRow));
	}

	private gla GetLastContent()
	{
		for (int index = rows.Count - 1; index >= 0; index--)
		{
			if (!((hla)rows[index]).l())
			{
				return ((hla)rows[index]).r();
			}
		}
		return null;
	}

	/// <summary>
	/// Integer division leaves any remainder unused: Height 300, used 240 and 4 groups give step
	/// 20, so groups move 0, 20, 40 and 60.
	/// </summary>
	private void Distribute()
	{
		Pka layout = BuildLayout();
		if (layout.c().Count <= 1)
		{
			return;
		}
		int spare = bounds.Height - GetUsedHeight();
		int step = spare / (layout.c().Count - 1);
		if (step <= 0)
		{
			return;
		}
		foreach (ima floater in layout.e())
		{
			floater.d().sa(step * floater.g());
		}
		for (int i = 0; i < layout.c().Count; i++)
		{
			List<gla> group = layout.c()[i];
			int shift = i * step;
			foreach (gla line in group)
			{
				((hla)(object)line).hla1RIA(shift);
			}
		}
	}

	/// <summary>
	/// Takes the larger of the content bottom and g(bounds) - bounds.Y, so spare height never
	/// counts space already past that point.
	/// </summary>
	private int GetUsedHeight()
	{
		gla bottom = h(GetLastContent(), GetNextLine(GetLastContent()));
		int contentHeight = bottom == null ? 0 : GetOffset(bottom);
		int used = Math.Max(contentHeight, g(bounds) - bounds.Y);
		return used;
	}

	/// <summary>
	/// False as soon as the row after some non-last row links back to it through E(); a single row
	/// is always accepted.
	/// </summary>
	internal static bool i(List<Bla> rows)
	{
		int count = rows.Count;
		if (count == 1)
		{
			return true;
		}
		for (int i = 0; i < rows.Count - 1; i++)
		{
			Bla row = rows[i];
			Bla next = row.F();
			if (next != null && (object)next.E() == (object)row)
			{
				return false;
			}
		}
		return ola.d(rows[count - 1]);
	}

	private Pka BuildLayout()
	{
		Pka layout = new Pka();
		layout.f(CollectFloaters());
		layout.d(new List<List<gla>>());
		int minOffset = GetMinOffset();
		int groupIndex = 0;
		int groupTop = 0;
		List<gla> group = null;
		List<gla> list = CollectLines();
		foreach (gla item in list)
		{
			if (noa.d(item) != 0)
			{
				continue;
			}
			bool attached = singleRow && item is Wla;
			// A new group opens only after groupIndex was advanced by a closing line; attached Wla
			// lines in single-row mode join the open group.
			bool startGroup = layout.c().Count == groupIndex && !attached;
			if (startGroup)
			{
				group = new List<gla>();
				layout.c().Add(group);
				groupTop = item.gla1RII();
			}
			group.Add(item);
			gla next = item.gla1RIu();
			if (next != null && ((object)item.Vka1RIi() == (object)next.Vka1RIi() || (next is kna && ((kna)next).N())))
			{
				continue;
			}
			if (item.m().Pa() && next is qoa && item is qoa)
			{
				continue;
			}
			int offset = GetOffset(item);
			if (offset < minOffset)
			{
				continue;
			}
			bool insideFloater = false;
			foreach (ima floater in layout.e())
			{
				if (floater.e() < offset && offset < floater.f())
				{
					insideFloater = true;
				}
				// Floaters for which i() holds and that span the current group's top record its
				// index.
				if (floater.i() && floater.e() < offset && groupTop < floater.f())
				{
					floater.h(groupIndex);
				}
			}
			if (!insideFloater && !(item is Wla))
			{
				groupIndex++;
			}
		}
		return layout;
	}

	private List<ima> CollectFloaters()
	{
		List<ima> list = new List<ima>();
		foreach (hma shape in i())
		{
			if (bounds.IntersectsWith(shape.pa(true).r()))
			{
				ima item = new ima(shape, bounds.Y);
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Stays -1 when no shape straddles the left or right edge of bounds, so every offset passes
	/// the minOffset check.
	/// </summary>
	private int GetMinOffset()
	{
		int result = -1;
		foreach (hma shape in i())
		{
			Rectangle r = shape.ka().r();
			bool coversLeft = r.X < bounds.X && bounds.X < r.Right;
			bool coversRight = r.X < bounds.Right && bounds.Right < r.Right;
			if (coversLeft || coversRight)
			{
				result = Math.Max(shape.ka().l() - bounds.Y, result);
			}
		}
		return result;
	}

	private int GetOffset(gla line)
	{
		// Row top relative to the first row's top, plus the line's own O() value.
		return line.gla1RIk().gla1RII() - rows[0].gla1RII() + line.O();
	}

	private List<gla> CollectLines()
	{
		List<gla> list = new List<gla>();
		foreach (Bla item in rows)
		{
			list.AddRange(item.K(null, null));
			if (!base.m())
			{
				if (item.O() != null)
				{
					list.Add((gla)item.O());
				}
				if (item.Q() != null)
				{
					list.Add((gla)item.Q());
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Falls back to r() of the row holding the line, and throws if that row is not among rows.
	/// </summary>
	private gla GetNextLine(gla line)
	{
		gla next = line.gla1RIv();
		if (next != null)
		{
			return next;
		}
		Bla row = (Bla)(object)line.gla1RIk();
		int index = rows.IndexOf(row);
		if (index == -1)
		{
			throw new InvalidOperationException(iEb.i(-613159031));
		}
		return ((hla)rows[index]).r();
	}
}

internal sealed class Opa
{
	public Opa()
	{
	}

	/// <summary>
	/// ad.k is tested first, so a character meeting both tests maps to Npa.c.
	/// </summary>
	internal static Npa a(char ch)
	{
		if (ad.k(ch))
		{
			return Npa.c;
		}
		if (ad.f(ch))
		{
			return Npa.d;
		}
		return Npa.b;
	}
}
