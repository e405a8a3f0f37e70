/*
 * Builds named CellStyle3 objects for a Workbook3, one per static method, each made from a fixed
 * set of CellFormat7 entries bound to that workbook. Each method fills a local array with newly
 * constructed formats and configures each one through overloads of bmjm, plus bmkp().tip(true) on
 * some of them. It then creates the style from workbook.bcyq() and a StringPool lookup. Finally it
 * registers every array entry with AddStep against one Context3 area, walking the array from its
 * last index down to zero. The class has no fields, so every call builds new format and style
 * objects and returns the style to the caller.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using Aspose.Cells;
using Aspose.Cells.GridDesktop;

/// <summary>
/// Holds no fields, so the builders share nothing with each other except the workbook passed to
/// each call, and they can be called in any order.
/// </summary>
internal sealed class PivotStyleFactory
{
	/// <summary>
	/// Builds a ten-entry style in which array[9] becomes the WholeTable entry and array[0] the
	/// TotalRow entry, as fixed by the AddStep list at the end. Theme-colored calls here pass index
	/// 8, except the four-argument calls that pass 0 or 1. BuildShapeTwo repeats every step with 9
	/// in place of 8.
	/// </summary>
	internal static CellStyle3 BuildShapeOne(Workbook3 workbook)
	{
		// The length must equal the number of formats created below. Adding or removing a format
		// means resizing this array and re-pointing the AddStep indexes; otherwise an index falls
		// out of range or AddStep receives an unfilled null slot.
		CellFormat7[] array = new CellFormat7[10];
		// The variable format is reused for each new entry, so every configuring call applies to
		// the most recently constructed format. Moving a call across a "format = new" line moves
		// it onto a different entry.
		CellFormat7 format = new CellFormat7(workbook);
		array[0] = format;
		format.bmjm(0, ColorModel.Theme, 0, 0.0);
		// BorderStyle4.Solid is set before the paired slot 1 and slot 2 calls, which is the order
		// every block in this file uses when it makes those calls.
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 8, -0.499984740745262);
		format.bmjm(2, ColorModel.Theme, 8, -0.499984740745262);
		// The five-argument overload takes a pooled string as its second argument. In this method
		// it is always the entry keyed -187867528.
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 8, -0.499984740745262);
		// Entry 1 makes the same calls as entry 0 and adds only bmkp().tip(true). Entry 0 ends up
		// under TotalRow and entry 1 under HeaderRow.
		format = new CellFormat7(workbook);
		array[1] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 0, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 8, -0.499984740745262);
		format.bmjm(2, ColorModel.Theme, 8, -0.499984740745262);
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 8, -0.499984740745262);
		// Entry 2 gets only the tip flag and one four-argument call with theme index 1. It is
		// registered under PageFieldLabels.
		format = new CellFormat7(workbook);
		array[2] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format = new CellFormat7(workbook);
		array[3] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(BorderStyle4.Solid);
		// Entry 3, used for ThirdRowSubheading, pairs slots 1 and 2 at one value, then sets
		// five-argument slots 5 and 0 to a second, shared value.
		format.bmjm(1, ColorModel.Theme, 8, 0.7999816888943144);
		format.bmjm(2, ColorModel.Theme, 8, 0.7999816888943144);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.3999755851924192);
		format = new CellFormat7(workbook);
		array[4] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		// Entry 4, the BlankRow entry, reuses entry 3's first two calls. It skips the border calls
		// and sets only five-argument slot 0.
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.7999816888943144);
		format = new CellFormat7(workbook);
		array[5] = format;
		// Entry 5 is the LastColumn entry. It has no tip flag and no four-argument call, only
		// five-argument slots 3 and 4 with equal values.
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.7999816888943144);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.7999816888943144);
		format = new CellFormat7(workbook);
		array[6] = format;
		// Entry 6, the SecondRowStripe entry, consists only of the border style and the slot 1 and
		// slot 2 pair.
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 8, 0.3999755851924192);
		format.bmjm(2, ColorModel.Theme, 8, 0.3999755851924192);
		format = new CellFormat7(workbook);
		array[7] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 0, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 8, -0.499984740745262);
		format.bmjm(2, ColorModel.Theme, 8, -0.499984740745262);
		// Entry 8 repeats entry 7's five calls, then adds five-argument slot 0 and slot 7. Entry 7
		// serves GrandTotal and entry 8 serves FirstHeaderCell.
		format = new CellFormat7(workbook);
		array[8] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 0, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 8, -0.499984740745262);
		format.bmjm(2, ColorModel.Theme, 8, -0.499984740745262);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.0);
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 8, -0.499984740745262);
		format = new CellFormat7(workbook);
		array[9] = format;
		// Entry 9 is the WholeTable entry and is registered first. Like entries 0, 5 and 6, it has
		// no tip flag.
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 8, 0.5999938962981048);
		format.bmjm(2, ColorModel.Theme, 8, 0.5999938962981048);
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 8, 0.7999816888943144);
		// The style is created only after all ten formats exist. Its name comes from pooled key
		// -188061794; BuildShapeTwo uses -188062092 at the same point.
		CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188061794));
		// Every AddStep passes 1 as its second argument. The Context3 sequence runs from
		// WholeTable to TotalRow, matching array indexes 9 down to 0 one for one.
		style.AddStep(Context3.WholeTable, 1, array[9]);
		style.AddStep(Context3.FirstHeaderCell, 1, array[8]);
		style.AddStep(Context3.GrandTotal, 1, array[7]);
		style.AddStep(Context3.SecondRowStripe, 1, array[6]);
		style.AddStep(Context3.LastColumn, 1, array[5]);
		style.AddStep(Context3.BlankRow, 1, array[4]);
		style.AddStep(Context3.ThirdRowSubheading, 1, array[3]);
		style.AddStep(Context3.PageFieldLabels, 1, array[2]);
		style.AddStep(Context3.HeaderRow, 1, array[1]);
		style.AddStep(Context3.TotalRow, 1, array[0]);
		return style;
	}

	/// <summary>
	/// Mirrors BuildShapeOne step for step, with theme index 9 wherever that method uses 8 and a
	/// different pooled name key. The two styles therefore have the same entry structure and the
	/// same ten Context3 areas.
	/// </summary>
	internal static CellStyle3 BuildShapeTwo(Workbook3 workbook)
	{
		// Ten entries, sized to match the ten AddStep calls below.
		CellFormat7[] array = new CellFormat7[10];
		CellFormat7 format = new CellFormat7(workbook);
		array[0] = format;
		format.bmjm(0, ColorModel.Theme, 0, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 9, -0.499984740745262);
		format.bmjm(2, ColorModel.Theme, 9, -0.499984740745262);
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 9, -0.499984740745262);
		format = new CellFormat7(workbook);
		array[1] = format;
		// As in BuildShapeOne, this entry differs from entry 0 only by the tip flag.
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 0, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 9, -0.499984740745262);
		format.bmjm(2, ColorModel.Theme, 9, -0.499984740745262);
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 9, -0.499984740745262);
		format = new CellFormat7(workbook);
		array[2] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format = new CellFormat7(workbook);
		array[3] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(BorderStyle4.Solid);
		// Slots 1 and 2 of this ThirdRowSubheading entry share one value, while five-argument
		// slots 5 and 0 share another.
		format.bmjm(1, ColorModel.Theme, 9, 0.7999816888943144);
		format.bmjm(2, ColorModel.Theme, 9, 0.7999816888943144);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.3999755851924192);
		format = new CellFormat7(workbook);
		array[4] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.7999816888943144);
		format = new CellFormat7(workbook);
		array[5] = format;
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.7999816888943144);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.7999816888943144);
		format = new CellFormat7(workbook);
		array[6] = format;
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 9, 0.3999755851924192);
		format.bmjm(2, ColorModel.Theme, 9, 0.3999755851924192);
		format = new CellFormat7(workbook);
		array[7] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 0, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 9, -0.499984740745262);
		format.bmjm(2, ColorModel.Theme, 9, -0.499984740745262);
		format = new CellFormat7(workbook);
		array[8] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 0, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 9, -0.499984740745262);
		format.bmjm(2, ColorModel.Theme, 9, -0.499984740745262);
		// Five-argument slot 0 passes 0.0 here, unlike the other five-argument calls in this
		// method.
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.0);
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 9, -0.499984740745262);
		format = new CellFormat7(workbook);
		array[9] = format;
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 9, 0.5999938962981048);
		format.bmjm(2, ColorModel.Theme, 9, 0.5999938962981048);
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 9, 0.7999816888943144);
		// Only the name key and the theme indexes distinguish this style from BuildShapeOne's.
		CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188062092));
		// Registration walks the array from index 9 down to 0, the same order as BuildShapeOne.
		style.AddStep(Context3.WholeTable, 1, array[9]);
		style.AddStep(Context3.FirstHeaderCell, 1, array[8]);
		style.AddStep(Context3.GrandTotal, 1, array[7]);
		style.AddStep(Context3.SecondRowStripe, 1, array[6]);
		style.AddStep(Context3.LastColumn, 1, array[5]);
		style.AddStep(Context3.BlankRow, 1, array[4]);
		style.AddStep(Context3.ThirdRowSubheading, 1, array[3]);
		style.AddStep(Context3.PageFieldLabels, 1, array[2]);
		style.AddStep(Context3.HeaderRow, 1, array[1]);
		style.AddStep(Context3.TotalRow, 1, array[0]);
		return style;
	}

	/// <summary>
	/// Builds a thirteen-entry style. Compared with BuildShapeOne it also registers FirstColumn,
	/// FirstRowSubheading and SecondRowSubheading. Five-argument calls use pooled key -187867351,
	/// except in entries 7, 8 and 9, which use -187867528.
	/// </summary>
	internal static CellStyle3 BuildTryShape(Workbook3 workbook)
	{
		// Thirteen entries, one for each of the thirteen AddStep calls at the end.
		CellFormat7[] array = new CellFormat7[13];
		CellFormat7 format = new CellFormat7(workbook);
		array[0] = format;
		// Entry 0 (TotalRow) sets five-argument slots 4, 5 and 0. Entry 1 (HeaderRow) makes the
		// same calls but starts with slot 3 instead of slot 4.
		format.bmjm(4, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format = new CellFormat7(workbook);
		array[1] = format;
		format.bmjm(3, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format = new CellFormat7(workbook);
		array[2] = format;
		// Entry 2, registered under PageFieldLabels, holds only the tip flag and a four-argument
		// call with theme index 1.
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format = new CellFormat7(workbook);
		array[3] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(BorderStyle4.Solid);
		// In this method the slot 1 and slot 2 pairs of entries 3 and 6 use theme index 0 with the
		// same value. Entry 3 also sets five-argument slot 0 to a different value.
		format.bmjm(1, ColorModel.Theme, 0, -0.249977111117893);
		format.bmjm(2, ColorModel.Theme, 0, -0.249977111117893);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Theme, 0, -0.1499984740745262);
		format = new CellFormat7(workbook);
		array[4] = format;
		// Entries 4 and 5 are built from the same single call. They are still separate objects,
		// registered under SecondRowSubheading and FirstRowSubheading respectively.
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 0, -0.249977111117893);
		format = new CellFormat7(workbook);
		array[5] = format;
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 0, -0.249977111117893);
		format = new CellFormat7(workbook);
		array[6] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 0, -0.249977111117893);
		format.bmjm(2, ColorModel.Theme, 0, -0.249977111117893);
		format = new CellFormat7(workbook);
		array[7] = format;
		// Entries 7 and 8 are configured identically and go to LastColumn and FirstColumn.
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.4499954222235786);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.4499954222235786);
		format = new CellFormat7(workbook);
		array[8] = format;
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.4499954222235786);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.4499954222235786);
		format = new CellFormat7(workbook);
		array[9] = format;
		// Entry 9 is the SecondRowStripe entry and sets five-argument slots 5 and 0 to one shared
		// value.
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.249977111117893);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.249977111117893);
		format = new CellFormat7(workbook);
		array[10] = format;
		// Entries 10 and 11 are configured identically and are registered under GrandTotal and
		// FirstHeaderCell.
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 0, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 1, 0.249977111117893);
		format.bmjm(2, ColorModel.Theme, 1, 0.249977111117893);
		format = new CellFormat7(workbook);
		array[11] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 0, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 1, 0.249977111117893);
		format.bmjm(2, ColorModel.Theme, 1, 0.249977111117893);
		format = new CellFormat7(workbook);
		// Entry 12, the WholeTable entry, sets five-argument slots 3, 4, 5 and 0 to the values
		// entries 0 and 1 use, after its own border pair.
		array[12] = format;
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.bmjm(2, ColorModel.Theme, 0, -0.1499984740745262);
		format.bmjm(3, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(4, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		// The style name comes from pooled key -188062142.
		CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188062142));
		// The thirteen registrations run from array[12] down to array[0], so each Context3 area's
		// entry is fixed by its position in this list.
		style.AddStep(Context3.WholeTable, 1, array[12]);
		style.AddStep(Context3.FirstHeaderCell, 1, array[11]);
		style.AddStep(Context3.GrandTotal, 1, array[10]);
		style.AddStep(Context3.SecondRowStripe, 1, array[9]);
		style.AddStep(Context3.FirstColumn, 1, array[8]);
		style.AddStep(Context3.LastColumn, 1, array[7]);
		style.AddStep(Context3.BlankRow, 1, array[6]);
		style.AddStep(Context3.FirstRowSubheading, 1, array[5]);
		style.AddStep(Context3.SecondRowSubheading, 1, array[4]);
		style.AddStep(Context3.ThirdRowSubheading, 1, array[3]);
		style.AddStep(Context3.PageFieldLabels, 1, array[2]);
		style.AddStep(Context3.HeaderRow, 1, array[1]);
		style.AddStep(Context3.TotalRow, 1, array[0]);
		return style;
	}

	/// <summary>
	/// Shares BuildTryShape's structure, Context3 areas and pooled string keys for the
	/// five-argument calls. Entries 0, 1, 2, 10 and 11 match that method's exactly. Entries 3 to 9
	/// and the slot 1 and 2 pair of entry 12 use theme index 4 with other values where
	/// BuildTryShape uses index 0.
	/// </summary>
	internal static CellStyle3 BuildTryShapeAlt(Workbook3 workbook)
	{
		// Thirteen entries, matching the thirteen AddStep calls below.
		CellFormat7[] array = new CellFormat7[13];
		CellFormat7 format = new CellFormat7(workbook);
		array[0] = format;
		format.bmjm(4, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format = new CellFormat7(workbook);
		array[1] = format;
		format.bmjm(3, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format = new CellFormat7(workbook);
		array[2] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format = new CellFormat7(workbook);
		array[3] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(BorderStyle4.Solid);
		// Theme index 4 replaces BuildTryShape's index 0 in this pair and in the five-argument
		// call after it.
		format.bmjm(1, ColorModel.Theme, 4, 0.5999938962981048);
		format.bmjm(2, ColorModel.Theme, 4, 0.5999938962981048);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Theme, 4, 0.7999816888943144);
		format = new CellFormat7(workbook);
		array[4] = format;
		// Entries 4 and 5 match each other, as in BuildTryShape.
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 4, 0.7999816888943144);
		format = new CellFormat7(workbook);
		array[5] = format;
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 4, 0.7999816888943144);
		format = new CellFormat7(workbook);
		array[6] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 4, 0.5999938962981048);
		format.bmjm(2, ColorModel.Theme, 4, 0.5999938962981048);
		format = new CellFormat7(workbook);
		array[7] = format;
		// Entries 7 and 8 match each other and go to LastColumn and FirstColumn.
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
		format = new CellFormat7(workbook);
		array[8] = format;
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.3999755851924192);
		format = new CellFormat7(workbook);
		array[9] = format;
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.5999938962981048);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0.5999938962981048);
		format = new CellFormat7(workbook);
		array[10] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 0, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 1, 0.249977111117893);
		format.bmjm(2, ColorModel.Theme, 1, 0.249977111117893);
		format = new CellFormat7(workbook);
		array[11] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 0, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 1, 0.249977111117893);
		format.bmjm(2, ColorModel.Theme, 1, 0.249977111117893);
		format = new CellFormat7(workbook);
		array[12] = format;
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 4, 0.7999816888943144);
		format.bmjm(2, ColorModel.Theme, 4, 0.7999816888943144);
		format.bmjm(3, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(4, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Theme, 1, 0.499984740745262);
		// The style name comes from pooled key -188062120.
		CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188062120));
		// The registration order and the index mapping are the same as in BuildTryShape.
		style.AddStep(Context3.WholeTable, 1, array[12]);
		style.AddStep(Context3.FirstHeaderCell, 1, array[11]);
		style.AddStep(Context3.GrandTotal, 1, array[10]);
		style.AddStep(Context3.SecondRowStripe, 1, array[9]);
		style.AddStep(Context3.FirstColumn, 1, array[8]);
		style.AddStep(Context3.LastColumn, 1, array[7]);
		style.AddStep(Context3.BlankRow, 1, array[6]);
		style.AddStep(Context3.FirstRowSubheading, 1, array[5]);
		style.AddStep(Context3.SecondRowSubheading, 1, array[4]);
		style.AddStep(Context3.ThirdRowSubheading, 1, array[3]);
		style.AddStep(Context3.PageFieldLabels, 1, array[2]);
		style.AddStep(Context3.HeaderRow, 1, array[1]);
		style.AddStep(Context3.TotalRow, 1, array[0]);
		return style;
	}

	/// <summary>
	/// Builds an eleven-entry style. It registers FirstRowStripe and FirstColumnSubheading and has
	/// no LastColumn or SecondRowStripe entry. Every five-argument call here uses pooled key
	/// -187867528. Unlike the earlier builders, two four-argument calls with theme index 1 pass a
	/// nonzero value.
	/// </summary>
	internal static CellStyle3 BuildOutShape(Workbook3 workbook)
	{
		// Eleven entries, matching the eleven AddStep calls below.
		CellFormat7[] array = new CellFormat7[11];
		CellFormat7 format = new CellFormat7(workbook);
		array[0] = format;
		// Entries 0 and 1 are configured identically and serve TotalRow and HeaderRow.
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0.499984740745262);
		format = new CellFormat7(workbook);
		array[1] = format;
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0.499984740745262);
		format = new CellFormat7(workbook);
		array[2] = format;
		format.bmkp().tip(true);
		// Entries 2 and 4 are configured identically, as are entries 3 and 5. They go to
		// PageFieldLabels, FirstColumnSubheading, ThirdRowSubheading and BlankRow.
		format.bmjm(0, ColorModel.Theme, 1, 0.499984740745262);
		format = new CellFormat7(workbook);
		array[3] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format = new CellFormat7(workbook);
		array[4] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.499984740745262);
		format = new CellFormat7(workbook);
		array[5] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format = new CellFormat7(workbook);
		array[6] = format;
		// Entry 6, the FirstColumn entry, sets six five-argument slots (3, 4, 5, 0, 8 and 7) to
		// one value. It is the only place in the file that uses slot 8.
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.bmjm(2, ColorModel.Theme, 0, -0.1499984740745262);
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		format.bmjm(8, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		format = new CellFormat7(workbook);
		array[7] = format;
		// Entry 7, for FirstRowStripe, begins like entry 6 but sets only five-argument slots 5 and
		// 0.
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 0, -0.1499984740745262);
		format.bmjm(2, ColorModel.Theme, 0, -0.1499984740745262);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		format = new CellFormat7(workbook);
		array[8] = format;
		// Entry 8 (GrandTotal) and entry 9 (FirstHeaderCell) share their tip flag, first call and
		// slot 5 and 0 settings. Only entry 8 has the border style and the slot 1 and 2 pair.
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 0, 0.0);
		format.bmjm(2, ColorModel.Theme, 0, 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0.499984740745262);
		format = new CellFormat7(workbook);
		array[9] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0.499984740745262);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 1, 0.499984740745262);
		format = new CellFormat7(workbook);
		array[10] = format;
		// Entry 10, the WholeTable entry, has no tip flag. It sets one four-argument call and
		// five-argument slot 7.
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.1499984740745262);
		// The style name comes from pooled key -188063706.
		CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188063706));
		// Registration runs from array[10] down to array[0].
		style.AddStep(Context3.WholeTable, 1, array[10]);
		style.AddStep(Context3.FirstHeaderCell, 1, array[9]);
		style.AddStep(Context3.GrandTotal, 1, array[8]);
		style.AddStep(Context3.FirstRowStripe, 1, array[7]);
		style.AddStep(Context3.FirstColumn, 1, array[6]);
		style.AddStep(Context3.BlankRow, 1, array[5]);
		style.AddStep(Context3.FirstColumnSubheading, 1, array[4]);
		style.AddStep(Context3.ThirdRowSubheading, 1, array[3]);
		style.AddStep(Context3.PageFieldLabels, 1, array[2]);
		style.AddStep(Context3.HeaderRow, 1, array[1]);
		style.AddStep(Context3.TotalRow, 1, array[0]);
		return style;
	}

	/// <summary>
	/// Builds a twelve-entry style that mainly uses theme index 5. It is the only builder that
	/// registers SecondColumnStripe. Its list ends at PageFieldLabels, and it has no HeaderRow or
	/// TotalRow entry.
	/// </summary>
	internal static CellStyle3 BuildRowShape(Workbook3 workbook)
	{
		// Twelve entries, matching the twelve AddStep calls below.
		CellFormat7[] array = new CellFormat7[12];
		CellFormat7 format = new CellFormat7(workbook);
		// Entries 0 and 4 are configured identically and go to PageFieldLabels and
		// FirstColumnSubheading.
		array[0] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format = new CellFormat7(workbook);
		array[1] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 5, 0.7999816888943144);
		format.bmjm(2, ColorModel.Theme, 5, 0.7999816888943144);
		// In this ThirdRowSubheading entry, five-argument slot 0 passes theme index 0 with 0.0,
		// while the pair above it uses index 5.
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0.0);
		format = new CellFormat7(workbook);
		array[2] = format;
		// Entries 2 and 3 are built from the same single call and go to SecondRowSubheading and
		// FirstRowSubheading.
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.7999816888943144);
		format = new CellFormat7(workbook);
		array[3] = format;
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.7999816888943144);
		format = new CellFormat7(workbook);
		array[4] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format = new CellFormat7(workbook);
		array[5] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(BorderStyle4.Solid);
		format.bmjm(1, ColorModel.Theme, 5, 0.7999816888943144);
		format.bmjm(2, ColorModel.Theme, 5, 0.7999816888943144);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.5999938962981048);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.5999938962981048);
		format = new CellFormat7(workbook);
		array[6] = format;
		// Entries 6 and 7 set the same four five-argument slots with theme index 5. Their only
		// difference is the last argument, 0.0 against 0.5999938962981048.
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.0);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.0);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.0);
		format = new CellFormat7(workbook);
		array[7] = format;
		format.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.5999938962981048);
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.5999938962981048);
		format.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.5999938962981048);
		format.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.5999938962981048);
		format = new CellFormat7(workbook);
		array[8] = format;
		// Entry 8, the SecondColumnStripe entry, sets only five-argument slot 4.
		format.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.0);
		format = new CellFormat7(workbook);
		array[9] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		// Entries 9 and 10 share these calls with key -187867351. Entry 10 adds slot 7 with key
		// -187867528 and theme index 0.
		format.bmjm(3, StringPool.Lookup(-187867351), ColorModel.Theme, 5, 0.0);
		format.bmjm(4, StringPool.Lookup(-187867351), ColorModel.Theme, 5, 0.0);
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 5, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Theme, 5, 0.0);
		format = new CellFormat7(workbook);
		array[10] = format;
		format.bmkp().tip(true);
		format.bmjm(0, ColorModel.Theme, 1, 0.0);
		format.bmjm(3, StringPool.Lookup(-187867351), ColorModel.Theme, 5, 0.0);
		format.bmjm(4, StringPool.Lookup(-187867351), ColorModel.Theme, 5, 0.0);
		format.bmjm(5, StringPool.Lookup(-187867351), ColorModel.Theme, 5, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Theme, 5, 0.0);
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 0, 0.0);
		format = new CellFormat7(workbook);
		array[11] = format;
		// Entry 11, the WholeTable entry, passes a negative value in its four-argument call,
		// unlike the other four-argument calls in this method.
		format.bmjm(0, ColorModel.Theme, 5, -0.249977111117893);
		format.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Theme, 5, 0.7999816888943144);
		// The style name comes from pooled key -188062857.
		CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188062857));
		// Registration runs from array[11] down to array[0]. Because this list has no HeaderRow or
		// TotalRow step, array[0] ends up under PageFieldLabels.
		style.AddStep(Context3.WholeTable, 1, array[11]);
		style.AddStep(Context3.FirstHeaderCell, 1, array[10]);
		style.AddStep(Context3.GrandTotal, 1, array[9]);
		style.AddStep(Context3.SecondColumnStripe, 1, array[8]);
		style.AddStep(Context3.FirstRowStripe, 1, array[7]);
		style.AddStep(Context3.FirstColumn, 1, array[6]);
		style.AddStep(Context3.BlankRow, 1, array[5]);
		style.AddStep(Context3.FirstColumnSubheading, 1, array[4]);
		style.AddStep(Context3.FirstRowSubheading, 1, array[3]);
		style.AddStep(Context3.SecondRowSubheading, 1, array[2]);
		style.AddStep(Context3.ThirdRowSubheading, 1, array[1]);
		style.AddStep(Context3.PageFieldLabels, 1, array[0]);
		return style;
	}
}
