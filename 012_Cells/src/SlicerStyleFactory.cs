/*
 * Builds two named slicer style blocks that differ only in their name key and in the theme index
 * that colours the table, the header and the selected items. Each method makes one Block, then for
 * each part (whole table, header row and eight item states) builds a fresh CellFormat7 from the
 * workbook, sets its colours, and registers it with AddElement. The four hovered states share one
 * two-stop vertical GradientFill and identical grey settings. No state is kept between calls, so
 * each call returns a new, independent Block.
 */
using System.Drawing;

/// <summary>
/// Stateless holder of the two factory methods; it has no fields, so both methods can be called in
/// any order and any number of times.
/// </summary>
internal sealed class SlicerStyleFactory
{
/// <summary>
/// Returns a new Block filled with ten elements: whole table, header row, four plain item states
/// and four hovered item states, all keyed to theme index 4 where a theme colour is used.
/// </summary>
internal static Block CreateAccent1Style(Workbook3 workbook)
		{
			// The block is tied to the workbook's table-style collection and settings, and its
			// name comes from the string pool; only this key and the theme index separate it from
			// CreateAccent2Style.
			Block styleBlock = new Block(workbook.GetTableStyles(), StringPool.Lookup((-187908101)), workbook.GetSettings());
			CellFormat7 format = null;
			// A new CellFormat7 is made before each AddElement, so no Set call from the previous
			// part carries over into the next one.
			format = new CellFormat7(workbook);
			// Theme colour index 1 at slot 0; the header-row format below repeats the same call.
			format.Set(0, ColorModel.Theme, 1, 0.0);
			format.Set(Color.White);
			// The same string-keyed Set is applied to slots 3, 4, 5 and then 0, all with theme
			// index 4, so these four settings stay identical; editing one without the others
			// breaks that match.
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Theme, 4, 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Theme, 4, 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Theme, 4, 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Theme, 4, 0.0);
			// Whole-table and header-row entries use the Context3 overload with an extra argument
			// of 1, while the item states below use the PartKind overload with no such argument.
			styleBlock.AddElement(Context3.WholeTable, 1, format);
			format = new CellFormat7(workbook);
			// The header differs from the whole-table format by the bold font and by setting only
			// the slot-0 string-keyed colour, not slots 3 to 5.
			format.GetFont().SetBold(true);
			format.Set(0, ColorModel.Theme, 1, 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Theme, 4, 0.0);
			styleBlock.AddElement(Context3.HeaderRow, 1, format);
			format = new CellFormat7(workbook);
			// RGB colours are passed as packed ints from Color.ToArgb; for example opaque
			// (204,204,204) packs to 0xFFCCCCCC, which is -3355444 as a signed int.
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0.0);
			// Each of the four plain item states sets BorderStyle4.Solid, while the hovered states
			// never call this overload, so they keep whatever the new format starts with.
			format.Set(BorderStyle4.Solid);
			// Slots 1 and 2 both get opaque white here, while the selected states below set these
			// two slots from the theme instead.
			format.Set(1, ColorModel.Rgb, Color.FromArgb(255, 255, 255, 255).ToArgb(), 0.0);
			format.Set(2, ColorModel.Rgb, Color.FromArgb(255, 255, 255, 255).ToArgb(), 0.0);
			// Unselected items with data use mid grey 204 on slots 3, 4, 5 and 0, lighter than the
			// 153 used by selected and hovered items.
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.UnselectedItemWithData, format);
			// The no-data variant uses grey 130 at slot 0 instead of black and a lighter 224 grey
			// on the keyed slots, so empty items are drawn fainter than items with data.
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 130, 130, 130).ToArgb(), 0.0);
			format.Set(BorderStyle4.Solid);
			format.Set(1, ColorModel.Rgb, Color.FromArgb(255, 255, 255, 255).ToArgb(), 0.0);
			format.Set(2, ColorModel.Rgb, Color.FromArgb(255, 255, 255, 255).ToArgb(), 0.0);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 224, 224, 224).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 224, 224, 224).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 224, 224, 224).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 224, 224, 224).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.UnselectedItemWithNoData, format);
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0.0);
			format.Set(BorderStyle4.Solid);
			// Selected items take slots 1 and 2 from theme 4 with a non-zero last argument of
			// 0.5999938962981048, whereas the no-data selected state below passes
			// 0.7999816888943144, keeping the two selected states distinct.
			format.Set(1, ColorModel.Theme, 4, 0.5999938962981048);
			format.Set(2, ColorModel.Theme, 4, 0.5999938962981048);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.SelectedItemWithData, format);
			// Selected items without data mirror the unselected no-data pattern: grey 130 at slot
			// 0 and grey 204 on the keyed slots.
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 130, 130, 130).ToArgb(), 0.0);
			format.Set(BorderStyle4.Solid);
			format.Set(1, ColorModel.Theme, 4, 0.7999816888943144);
			format.Set(2, ColorModel.Theme, 4, 0.7999816888943144);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.SelectedItemWithNoData, format);
			// One GradientFill is built here and reused for all four hovered states; any change
			// made to it before a later ApplyTo call affects every format applied after that
			// change.
			GradientFill gradient = new GradientFill();
			// Angle 90 with stops at positions 0.0 and 1.0 blends from the first stop colour to
			// the second across the whole cell.
			gradient.Angle = 90;
			// StopPositions and StopColors are parallel arrays paired by index, so both must have
			// the same length; here each holds exactly two entries.
			gradient.StopPositions = new double[2];
			gradient.StopColors = new CellColor[2];
			gradient.StopPositions[0] = 0.0;
			// The start stop is opaque (248,225,98) and the end stop below is opaque
			// (252,247,224), both set as packed RGB ints.
			CellColor startColor = new CellColor(false);
			startColor.SetColor(ColorModel.Rgb, Color.FromArgb(255, 248, 225, 98).ToArgb());
			gradient.StopColors[0] = startColor;
			gradient.StopPositions[1] = 1.0;
			CellColor endColor = new CellColor(false);
			endColor.SetColor(ColorModel.Rgb, Color.FromArgb(255, 252, 247, 224).ToArgb());
			gradient.StopColors[1] = endColor;
			// Every hovered state gets black at slot 0, the shared gradient and grey 153 on slots
			// 3, 4, 5 and 0, so the hover look is identical whether the item is selected or has
			// data.
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0.0);
			// ApplyTo runs after the slot-0 colour and before the keyed grey slots; the shown code
			// gives no reason to change this order.
			GradientFill.ApplyTo(gradient, format);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.HoveredUnselectedItemWithData, format);
			// This hovered-selected-with-data format repeats the previous one line for line; only
			// the PartKind it is registered under changes.
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0.0);
			GradientFill.ApplyTo(gradient, format);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.HoveredSelectedItemWithData, format);
			// Hovered unselected items without data get the same settings as the two hovered
			// states above.
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0.0);
			GradientFill.ApplyTo(gradient, format);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.HoveredUnselectedItemWithNoData, format);
			// The last hovered state, selected without data, again uses the shared gradient and
			// grey 153.
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0.0);
			GradientFill.ApplyTo(gradient, format);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.HoveredSelectedItemWithNoData, format);
			// The caller gets the block with all ten elements already added; nothing here stores
			// it in the table-style collection beyond passing that collection to the constructor.
			return styleBlock;
		}

/// <summary>
/// Builds the same ten-element block as CreateAccent1Style, but under a different pool name and
/// with theme index 5 wherever the first method uses 4; every RGB colour, the gradient and the call
/// order are identical.
/// </summary>
internal static Block CreateAccent2Style(Workbook3 workbook)
		{
			// Only this pool key and the theme index 5 separate the block from CreateAccent1Style,
			// so a change to one layout has to be copied here by hand to keep them matching.
			Block styleBlock = new Block(workbook.GetTableStyles(), StringPool.Lookup((-188040400)), workbook.GetSettings());
			CellFormat7 format = null;
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Theme, 1, 0.0);
			format.Set(Color.White);
			// Theme index 5 replaces 4 on all four string-keyed slots of the whole-table format.
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Theme, 5, 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Theme, 5, 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Theme, 5, 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Theme, 5, 0.0);
			styleBlock.AddElement(Context3.WholeTable, 1, format);
			format = new CellFormat7(workbook);
			format.GetFont().SetBold(true);
			format.Set(0, ColorModel.Theme, 1, 0.0);
			// The bold header sets its slot-0 keyed colour from theme 5, matching the whole-table
			// format above.
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Theme, 5, 0.0);
			styleBlock.AddElement(Context3.HeaderRow, 1, format);
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0.0);
			format.Set(BorderStyle4.Solid);
			format.Set(1, ColorModel.Rgb, Color.FromArgb(255, 255, 255, 255).ToArgb(), 0.0);
			format.Set(2, ColorModel.Rgb, Color.FromArgb(255, 255, 255, 255).ToArgb(), 0.0);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.UnselectedItemWithData, format);
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 130, 130, 130).ToArgb(), 0.0);
			format.Set(BorderStyle4.Solid);
			format.Set(1, ColorModel.Rgb, Color.FromArgb(255, 255, 255, 255).ToArgb(), 0.0);
			format.Set(2, ColorModel.Rgb, Color.FromArgb(255, 255, 255, 255).ToArgb(), 0.0);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 224, 224, 224).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 224, 224, 224).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 224, 224, 224).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 224, 224, 224).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.UnselectedItemWithNoData, format);
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0.0);
			format.Set(BorderStyle4.Solid);
			// Selected items with data use theme 5 with the same non-zero last argument as the
			// first method uses with theme 4.
			format.Set(1, ColorModel.Theme, 5, 0.5999938962981048);
			format.Set(2, ColorModel.Theme, 5, 0.5999938962981048);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.SelectedItemWithData, format);
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 130, 130, 130).ToArgb(), 0.0);
			format.Set(BorderStyle4.Solid);
			// Selected items without data use theme 5 with 0.7999816888943144, matching the first
			// method's pattern with theme 4.
			format.Set(1, ColorModel.Theme, 5, 0.7999816888943144);
			format.Set(2, ColorModel.Theme, 5, 0.7999816888943144);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 204, 204, 204).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.SelectedItemWithNoData, format);
			// The hover gradient is rebuilt here with the same angle, stops and colours as in
			// CreateAccent1Style, so hover looks the same in both styles.
			GradientFill gradient = new GradientFill();
			gradient.Angle = 90;
			gradient.StopPositions = new double[2];
			gradient.StopColors = new CellColor[2];
			gradient.StopPositions[0] = 0.0;
			CellColor startColor = new CellColor(false);
			startColor.SetColor(ColorModel.Rgb, Color.FromArgb(255, 248, 225, 98).ToArgb());
			gradient.StopColors[0] = startColor;
			gradient.StopPositions[1] = 1.0;
			CellColor endColor = new CellColor(false);
			endColor.SetColor(ColorModel.Rgb, Color.FromArgb(255, 252, 247, 224).ToArgb());
			gradient.StopColors[1] = endColor;
			// As in the first method, all four hovered formats share this gradient instance and
			// grey 153 on the keyed slots.
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0.0);
			GradientFill.ApplyTo(gradient, format);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.HoveredUnselectedItemWithData, format);
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0.0);
			GradientFill.ApplyTo(gradient, format);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.HoveredSelectedItemWithData, format);
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0.0);
			GradientFill.ApplyTo(gradient, format);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.HoveredUnselectedItemWithNoData, format);
			format = new CellFormat7(workbook);
			format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0.0);
			GradientFill.ApplyTo(gradient, format);
			format.Set(3, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(4, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(5, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			format.Set(0, StringPool.Lookup((-187867528)), ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0.0);
			styleBlock.AddElement(PartKind.HoveredSelectedItemWithNoData, format);
			// Returns a new block; repeated calls produce separate Block instances with separate
			// formats.
			return styleBlock;
		}
}
