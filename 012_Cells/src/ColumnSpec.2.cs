/*
 * Converts column settings between a serialized form and the live models. The serialized form is
 * an optional header plus Column entries holding kind names, color text, weights and
 * space-separated ranges. WriteTo and ReadFrom push a spec into a HeaderInfo or an EntryItem,
 * turning the header into a BorderSet fill and the columns into ColumnBuilders. FromDocument and
 * FromReader read the fill and builders back into a new spec. ToKindCode and ToKindName keep both
 * directions on the same four names.
 */
using System.Collections;

internal sealed class ColumnSpec
{
	internal Header4 header;

	/// <summary>
	/// Starts empty rather than null, so a spec built from a model with no builders still has an
	/// empty list.
	/// </summary>
	internal ArrayList columns = new ArrayList();

	/// <summary>
	/// A name that matches none of the four pooled names falls through to kind 3; the comparison is
	/// case-sensitive.
	/// </summary>
	internal static byte ToKindCode(string name)
	{
		if (name == StringPool.Lookup(-187905964))
		{
			return 2;
		}
		if (name == StringPool.Lookup(-187906009))
		{
			return 0;
		}
		if (name == StringPool.Lookup(-187905999))
		{
			return 3;
		}
		if (name == StringPool.Lookup(-187906041))
		{
			return 1;
		}
		return 3;
	}

	/// <summary>
	/// Codes outside 0 to 3 get the same name as 3, so ToKindCode(ToKindName(k)) returns k for 0 to
	/// 3 and 3 otherwise.
	/// </summary>
	internal static string ToKindName(byte kind)
	{
		switch (kind)
		{
		case 0:
			return StringPool.Lookup(-187906009);
		case 1:
			return StringPool.Lookup(-187906041);
		case 2:
			return StringPool.Lookup(-187905964);
		case 3:
			return StringPool.Lookup(-187905999);
		default:
			return StringPool.Lookup(-187905999);
		}
	}

	/// <summary>
	/// Works in three stages: prune a header or columns that carry nothing, build the fill from
	/// what remains, then either update existing builders by kind or, with no fill, replace
	/// info.columns.
	/// </summary>
	internal void WriteTo(HeaderInfo info)
	{
		if (header != null && header.patternName != null)
		{
			string name = header.patternName.ToLower();
			if (name == StringPool.Lookup(-187906028))
			{
				// A header of this pattern with both widths zero is dropped, which sends the
				// method down the no-fill path.
				if (header.secondaryWidth == 0.0 && header.primaryWidth == 0.0)
				{
					header = null;
				}
			}
			else if (name == StringPool.Lookup(-187906024))
			{
				if (header.color == StringPool.Lookup(-187815492))
				{
					header = null;
					if (columns != null && columns.Count > 1)
					{
						// Walks backwards so RemoveAt does not shift entries not yet visited; only
						// columns with the kind-3 name survive.
						for (int num = columns.Count - 1; num >= 0; num--)
						{
							if (((Column)columns[num]).kindName != StringPool.Lookup(-187905999))
							{
								columns.RemoveAt(num);
							}
						}
					}
				}
			}
		}
		BorderSet fill = null;
		if (header != null)
		{
			bool patterned = false;
			bool fine = false;
			string name = header.patternName != null ? header.patternName.ToLower() : null;
			if (name == StringPool.Lookup(-187906024))
			{
				patterned = true;
				fine = true;
			}
			else if (name == StringPool.Lookup(-187905809))
			{
				patterned = true;
			}
			// With an explicit color, a side whose width is zero has its parsed color forced to 0.
			if (header.color != null)
			{
				fill = info.GetFill();
				info.SetPatterned(patterned);
				info.SetFine(fine);
				int primary;
				int secondary;
				DateConverter3.ParseColor(header.color, out primary, out secondary);
				fill.PrimaryColor(primary);
				fill.SecondaryColor(secondary);
				if (header.secondaryWidth == 0.0)
				{
					fill.SecondaryColor(0);
				}
				if (header.primaryWidth == 0.0)
				{
					fill.PrimaryColor(0);
				}
			}
			else if (!patterned && (header.secondaryWidth > 0.0 || header.primaryWidth > 0.0))
			{
				// Without a color, an unpatterned header gets default colors and isDefault, so
				// FromDocument later omits the color. Example: secondaryWidth 0 and primaryWidth
				// 1.5 set only primary color 15, and the stored width becomes (int)1.5 = 1.
				fill = info.GetFill();
				if (header.secondaryWidth > 0.0)
				{
					fill.SecondaryColor(8);
				}
				if (header.primaryWidth > 0.0)
				{
					fill.PrimaryColor(15);
				}
				fill.isDefault = true;
			}
		}
		if (fill != null)
		{
			fill.SecondaryWidth((int)header.secondaryWidth);
			fill.PrimaryWidth((int)header.primaryWidth);
			fill.Normalize();
			fill.SetKind(ToKindCode(header.kindName));
			if (columns == null)
			{
				return;
			}
			// Only builders already in info.columns are updated; a column whose kind has no
			// builder is skipped.
			for (int i = 0; i < columns.Count; i++)
			{
				Column column = (Column)columns[i];
				ColumnBuilder builder = info.columns.Find(ToKindCode(column.kindName));
				if (builder != null)
				{
					// When the header names no kind, the fill takes the kind of the builder
					// matched by the first column.
					if (i == 0 && fill != null && header != null && header.kindName == null)
					{
						fill.SetKind(builder.GetKind());
					}
					ApplyColumn(column, builder);
				}
			}
			return;
		}
		if (columns == null)
		{
			return;
		}
		// No fill: info.columns is replaced, keeping only kind-3 columns or a lone unnamed column,
		// plus a zero-color kind-3 builder if none matched.
		SheetList list = new SheetList(info);
		info.columns = list;
		bool found = false;
		for (int j = 0; j < columns.Count; j++)
		{
			Column column = (Column)columns[j];
			if (column.kindName == StringPool.Lookup(-187905999) || (column.kindName == null && columns.Count == 1))
			{
				ColumnBuilder builder = new ColumnBuilder(ToKindCode(StringPool.Lookup(-187905999)));
				found = true;
				list.Add(builder);
				ApplyColumn(column, builder);
			}
		}
		if (!found)
		{
			ColumnBuilder builder = new ColumnBuilder(ToKindCode(StringPool.Lookup(-187905999)));
			builder.SetColors(0, 0);
			list.Add(builder);
		}
	}

	/// <summary>
	/// Clears the builder's ranges first, so repeated calls do not accumulate them.
	/// </summary>
	private void ApplyColumn(Column column, ColumnBuilder builder)
	{
		builder.Ranges().Clear();
		int primary = 0;
		int secondary = 0;
		string ranges = column.ranges;
		if (ranges != null && ranges.Length > 0)
		{
			primary = (secondary = 0);
			if (column.color != null)
			{
				// This rewrites column.color on the spec itself.
				column.color = column.color.Replace(StringPool.Lookup(-187745926), string.Empty);
				DateConverter3.ParseColor(column.color, out primary, out secondary);
			}
			builder.SetPrimaryColor(primary);
			builder.SetSecondaryColor(secondary);
			builder.SetWeight(column.weight);
			// Empty pieces from repeated spaces are skipped; text of only spaces leaves the
			// builder with no ranges.
			string[] array = ranges.Split(' ');
			foreach (string text in array)
			{
				string text2 = text.Trim();
				if (text2.Length > 0)
				{
					CellRange6 range = (CellRange6)CellRange6.Parse(text2, true);
					builder.Ranges().Add(range);
				}
			}
		}
		else
		{
			builder.SetPrimaryColor(0);
			builder.SetSecondaryColor(0);
			builder.SetWeight(0);
			builder.Ranges().Add(default(CellRange6));
		}
	}

	/// <summary>
	/// Unlike WriteTo, keeps parsed colors for zero widths and always replaces entry.info.columns
	/// with one builder per column.
	/// </summary>
	internal void ReadFrom(EntryItem entry)
	{
		if (header != null)
		{
			BorderSet fill = entry.GetFill();
			string text = header.patternName != null ? header.patternName.ToLower() : null;
			if (text == StringPool.Lookup(-187906024) || text == StringPool.Lookup(-187905809))
			{
				entry.SetPatterned(true);
			}
			fill.SetKind(ToKindCode(header.kindName));
			if (header.color != null)
			{
				int primary;
				int secondary;
				DateConverter3.ParseColor(header.color, out primary, out secondary);
				fill.PrimaryColor(primary);
				fill.SecondaryColor(secondary);
			}
			fill.SecondaryWidth((int)header.secondaryWidth);
			fill.PrimaryWidth((int)header.primaryWidth);
		}
		if (columns == null)
		{
			return;
		}
		SheetList list = new SheetList(entry.info);
		entry.info.columns = list;
		for (int i = 0; i < columns.Count; i++)
		{
			Column column = (Column)columns[i];
			ColumnBuilder builder = new ColumnBuilder(ToKindCode(column.kindName));
			list.Add(builder);
			string ranges = column.ranges;
			if (ranges != null && ranges.Length > 0)
			{
				int primary = 0;
				int secondary = 0;
				if (column.color != null)
				{
					DateConverter3.ParseColor(column.color, out primary, out secondary);
				}
				builder.SetPrimaryColor(primary);
				builder.SetSecondaryColor(secondary);
				builder.SetWeight(column.weight);
				string[] array = ranges.Split(' ');
				foreach (string text in array)
				{
					string text2 = text.Trim();
					if (text2.Length > 0)
					{
						CellRange6 range = (CellRange6)CellRange6.Parse(text2, true);
						builder.Ranges().Add(range);
					}
				}
				if (builder.Ranges().Count == 0)
				{
					builder.Ranges().Add(default(CellRange6));
				}
			}
			else
			{
				builder.SetPrimaryColor(0);
				builder.SetSecondaryColor(0);
				builder.SetWeight(0);
				builder.Ranges().Add(default(CellRange6));
			}
			// The first range of a kind-3 builder becomes the entry's selection; with several, the
			// last wins.
			if (builder.GetKind() == 3)
			{
				entry.selection = (CellRange6)builder.Ranges()[0];
			}
		}
	}

	internal static ColumnSpec FromDocument(HeaderInfo info)
	{
		ColumnSpec spec = new ColumnSpec();
		if (info.fill != null)
		{
			BorderSet fill = info.GetFill();
			Header4 newHeader = new Header4();
			spec.header = newHeader;
			newHeader.kindName = ToKindName(fill.GetKind());
			string name = StringPool.Lookup(-187906024);
			// Pattern kinds other than these three keep the Light name.
			switch (info.GetPatternKind())
			{
			case Kind2.Light:
				name = StringPool.Lookup(-187906024);
				break;
			case Kind2.Fine:
				name = StringPool.Lookup(-187905799);
				break;
			case Kind2.Dark:
				name = StringPool.Lookup(-187906028);
				break;
			}
			newHeader.patternName = name;
			// A default fill's colors are rebuilt from its widths by WriteTo, so they are not
			// written.
			if (!fill.isDefault)
			{
				newHeader.color = DateConverter3.FormatColor(fill.PrimaryColor(), fill.SecondaryColor());
			}
			newHeader.secondaryWidth = fill.SecondaryWidth();
			newHeader.primaryWidth = fill.PrimaryWidth();
		}
		if (info.columns != null && info.columns.Count > 0)
		{
			spec.columns = new ArrayList();
			for (int i = 0; i < info.columns.Count; i++)
			{
				ColumnBuilder builder = info.columns[i];
				Column column = new Column();
				spec.columns.Add(column);
				column.color = DateConverter3.FormatColor(builder.GetPrimaryColor(), builder.GetSecondaryColor());
				column.weight = builder.GetWeight();
				column.ranges = ColorCodec.JoinRanges(builder.Ranges(), 0, builder.Ranges().Count);
				column.kindName = ToKindName(builder.GetKind());
			}
		}
		return spec;
	}

	/// <summary>
	/// Differs from FromDocument: a header needs a nonzero width, its pattern comes from
	/// IsPatterned, and its color is always written.
	/// </summary>
	internal static ColumnSpec FromReader(EntryItem entry)
	{
		ColumnSpec spec = new ColumnSpec();
		if (entry.info.fill != null)
		{
			BorderSet fill = entry.info.fill;
			if (fill.PrimaryWidth() != 0 || fill.SecondaryWidth() != 0)
			{
				Header4 newHeader = new Header4();
				spec.header = newHeader;
				newHeader.kindName = ToKindName(fill.GetKind());
				newHeader.patternName = (entry.IsPatterned() ? StringPool.Lookup(-187906024) : StringPool.Lookup(-187906028));
				newHeader.color = DateConverter3.FormatColor(fill.PrimaryColor(), fill.SecondaryColor());
				newHeader.secondaryWidth = fill.SecondaryWidth();
				newHeader.primaryWidth = fill.PrimaryWidth();
			}
		}
		if (entry.info.columns != null && entry.info.columns.Count > 0)
		{
			spec.columns = new ArrayList();
			for (int i = 0; i < entry.info.columns.Count; i++)
			{
				ColumnBuilder builder = entry.info.columns[i];
				Column column = new Column();
				spec.columns.Add(column);
				column.color = DateConverter3.FormatColor(builder.GetPrimaryColor(), builder.GetSecondaryColor());
				column.weight = builder.GetWeight();
				column.ranges = ColorCodec.JoinRanges(builder.Ranges(), 0, builder.Ranges().Count);
				column.kindName = ToKindName(builder.GetKind());
			}
		}
		return spec;
	}
}
