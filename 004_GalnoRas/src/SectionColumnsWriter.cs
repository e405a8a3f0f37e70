/*
 * Adds CSS column declarations to the style of the given HTML element, based on a section's text
 * column setup. Sections with one column or none return before the element and stylesheet are
 * checked, so those two may be null in that case. Word breaking and column count are always
 * written. A column rule is added when the columns have a line between them. Width and gap come
 * straight from the collection when the columns are evenly spaced, and are averaged over the
 * columns otherwise.
 */
using ZenbeMex;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;
using System.Linq;

internal static class SectionColumnsWriter
{
	internal static void WriteColumns(Section oneSection, ElementNode4 basementElement, StyleSheet outputStylesheet)
	{
		if (oneSection == null)
			throw new ArgumentNullException(nameof(oneSection), "Internal error - Input element cannot be NULL");
		// HasMultipleColumns means the column count is at least 2 from here on.
		if (!HasMultipleColumns(oneSection))
			return; // leave as is

		if (basementElement == null)
			throw new ArgumentNullException(nameof(basementElement), "Internal error - Destination HTML element is NULL");
		if (outputStylesheet == null)
			throw new ArgumentNullException(nameof(outputStylesheet), "Internal error - Destination stylesheet is NULL");

		// Declarations are added to the style that this call returns for the element in the output
		// stylesheet.
		var styleDeclarationList = StyleSheetHelpers.GetOrCreateStyle(basementElement, null, outputStylesheet);
		TextColumnCollection columns = oneSection.PageSetup.TextColumns;
		int count = columns.Count;
		styleDeclarationList.Add(WordWrapValue.BreakWord);
		styleDeclarationList.Add(ColumnCount.FromNumber((byte)count));
		if (columns.LineBetween)
		{
			// A line between columns becomes a solid rule with automatic width.
			styleDeclarationList.Add(ColumnRuleStyle2.FromStyle(BorderStyle3.Solid));
			styleDeclarationList.Add(ColumnRuleWidthValue.Auto);
		}

		if (columns.EvenlySpaced)
		{
			// For evenly spaced columns the collection-level width and spacing are used, both in
			// points.
			double columnWidth = columns.Width;
			double columnSpacing = columns.Spacing;
			styleDeclarationList.Add(ColumnWidth.FromLength(Length.FromValueWithUnit(columnWidth, Length.Unit.Pt)));
			styleDeclarationList.Add(CssColumnGap.FromLength(Length.FromValueWithUnit(columnSpacing, Length.Unit.Pt)));
		}
		else
		{
			double[] columnWidthList = new double[count];
			// Holds one gap fewer than there are columns. Since the count is at least 2 here, this
			// array is never empty, so the Average call on it cannot fail for lack of elements.
			double[] columnSpacingList = new double[count - 1];
			for (int i = 0; i < count; i++)
			{
				TextColumn oneColumn = columns[i];
				columnWidthList[i] = oneColumn.Width;
				if (i < count - 1) // don't take the last gap size
				{
					columnSpacingList[i] = oneColumn.SpaceAfter;
				}
			}

			// Widths and gaps are averaged, and the last column's SpaceAfter is ignored. Widths 100,
			// 150 and 200 with gaps 20 and 30 give a column-width of 150pt and a column-gap of
			// 25pt.
			double columnWidth = columnWidthList.Average();
			double columnSpacing = columnSpacingList.Average();
			styleDeclarationList.Add(ColumnWidth.FromLength(Length.FromValueWithUnit(columnWidth, Length.Unit.Pt)));
			styleDeclarationList.Add(CssColumnGap.FromLength(Length.FromValueWithUnit(columnSpacing, Length.Unit.Pt)));
		}
	}

	internal static bool HasMultipleColumns(Section oneSection)
	{
		return oneSection.PageSetup.TextColumns.Count > 1;
	}
}
