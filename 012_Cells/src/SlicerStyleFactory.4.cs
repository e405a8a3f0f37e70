/// <summary>
/// Builds one style Block for a workbook and fills it with one cell format per visual part. Each
/// part gets a new CellFormat7 bound to the same workbook, is configured through a run of Set calls
/// and is then registered with Add. The two table-area formats go in under a Context3 value with a
/// count of 1; the item-state formats go in under a PartKind. A single two-stop GradientFill, built
/// partway through, is applied to all four hovered states. Every call creates and returns a new
/// block with every part already attached.
/// </summary>
internal sealed class SlicerStyleFactory {
	/// <summary>
	/// Apart from the settings and style sheet taken from a, every value used is a constant, so the
	/// result does not depend on any cell data in the workbook.
	/// </summary>
	internal static Block BuildChart(Workbook3 a) {
		var statusStyle = new Block(a.GetSettings(), StringPool.Lookup(-188040280), a.GetStyleSheet());

		// The whole-table format uses the same pooled string and theme tint at indices 3, 4, 5 and
		// 0; white is set through the Color overload rather than a color model.
		var tempStyle = new CellFormat7(a);
		tempStyle.Set(0, ColorModel.Theme, 1, 0);
		tempStyle.Set(System.Drawing.Color.White);
		tempStyle.Set(3, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.499984740745262);
		tempStyle.Set(4, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.499984740745262);
		tempStyle.Set(5, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.499984740745262);
		tempStyle.Set(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.499984740745262);
		statusStyle.Add(Context3.WholeTable, 1, tempStyle);

		// tempStyle is reassigned before each part, so no part inherits the previous part's Set
		// calls.
		tempStyle = new CellFormat7(a);
		// GetFont hands back the font that SetBold changes, which makes the header row bold; its
		// other settings mirror the whole-table format with a smaller negative tint.
		var vtempText = tempStyle.GetFont();
		vtempText.SetBold(true);
		tempStyle.Set(0, ColorModel.Theme, 1, 0);
		tempStyle.Set(0, StringPool.Lookup(-187867528), ColorModel.Theme, 0, -0.3499862666707358);
		statusStyle.Add(Context3.HeaderRow, 1, tempStyle);

		tempStyle = new CellFormat7(a);
		// FromArgb(255, 0, 0, 0).ToArgb() packs to 0xFF000000, which is -16777216 as an int; that
		// is why Rgb calls pass a packed value, while Theme calls pass a small index.
		tempStyle.Set(0, ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
		tempStyle.Set(BorderStyle4.Solid);
		tempStyle.Set(1, ColorModel.Theme, 0, 0);
		tempStyle.Set(2, ColorModel.Theme, 0, 0);
		// FromArgb(255, 204, 204, 204) packs to 0xFFCCCCCC (-3355444), and the same value goes to
		// indices 3, 4, 5 and 0.
		tempStyle.Set(3, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
		tempStyle.Set(4, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
		tempStyle.Set(5, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
		tempStyle.Set(0, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
		statusStyle.Add(PartKind.UnselectedItemWithData, tempStyle);

		tempStyle = new CellFormat7(a);
		// The no-data variant differs from the with-data one only by a grey first color (130, 130,
		// 130, which is 0xFF828282) and lighter 224-grey values at the four indices.
		tempStyle.Set(0, ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 130, 130, 130).ToArgb(), 0);
		tempStyle.Set(BorderStyle4.Solid);
		tempStyle.Set(1, ColorModel.Theme, 0, 0);
		tempStyle.Set(2, ColorModel.Theme, 0, 0);
		tempStyle.Set(3, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 224, 224, 224).ToArgb(), 0);
		tempStyle.Set(4, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 224, 224, 224).ToArgb(), 0);
		tempStyle.Set(5, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 224, 224, 224).ToArgb(), 0);
		tempStyle.Set(0, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 224, 224, 224).ToArgb(), 0);
		statusStyle.Add(PartKind.UnselectedItemWithNoData, tempStyle);

		tempStyle = new CellFormat7(a);
		tempStyle.Set(0, ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
		tempStyle.Set(BorderStyle4.Solid);
		// Selected items darken the slot 1 and 2 theme colors with a negative tint and use 153
		// grey (0xFF999999) at the four indices.
		tempStyle.Set(1, ColorModel.Theme, 0, -0.249977111117893);
		tempStyle.Set(2, ColorModel.Theme, 0, -0.249977111117893);
		tempStyle.Set(3, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(4, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(5, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(0, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		statusStyle.Add(PartKind.SelectedItemWithData, tempStyle);

		tempStyle = new CellFormat7(a);
		tempStyle.Set(0, ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 130, 130, 130).ToArgb(), 0);
		tempStyle.Set(BorderStyle4.Solid);
		// Selected items without data use a smaller darkening tint than selected items with data,
		// and 204 grey at the four indices.
		tempStyle.Set(1, ColorModel.Theme, 0, -0.1499984740745262);
		tempStyle.Set(2, ColorModel.Theme, 0, -0.1499984740745262);
		tempStyle.Set(3, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
		tempStyle.Set(4, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
		tempStyle.Set(5, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
		tempStyle.Set(0, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
		statusStyle.Add(PartKind.SelectedItemWithNoData, tempStyle);

		// A vertical two-stop gradient is built once and shared by the four hovered formats below.
		var vernierParams = new GradientFill();
		vernierParams.Angle = 90;
		vernierParams.Stops = new double[2];
		vernierParams.Colors = new CellColor[2];

		// Stops and Colors are paired by index, so Stops[0] = 0 goes with color1 and Stops[1] = 1
		// goes with color2; both arrays have length 2.
		vernierParams.Stops[0] = 0;
		var color1 = new CellColor(false);
		color1.SetColor(ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 248, 225, 98).ToArgb());
		vernierParams.Colors[0] = color1;

		vernierParams.Stops[1] = 1;
		var color2 = new CellColor(false);
		color2.SetColor(ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 252, 247, 224).ToArgb());
		vernierParams.Colors[1] = color2;

		tempStyle = new CellFormat7(a);
		tempStyle.Set(0, ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
		// ApplyTo takes the place of the Solid border and slot 1 and 2 theme colors used by the
		// non-hovered parts.
		GradientFill.ApplyTo(vernierParams, tempStyle);
		tempStyle.Set(3, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(4, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(5, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(0, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		statusStyle.Add(PartKind.HoveredUnselectedItemWithData, tempStyle);

		tempStyle = new CellFormat7(a);
		tempStyle.Set(0, ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
		GradientFill.ApplyTo(vernierParams, tempStyle);
		tempStyle.Set(3, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(4, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(5, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(0, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		statusStyle.Add(PartKind.HoveredSelectedItemWithData, tempStyle);

		// Both no-data hover formats get the same settings as the with-data ones, so hovering
		// looks the same whether or not an item has data.
		tempStyle = new CellFormat7(a);
		tempStyle.Set(0, ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
		GradientFill.ApplyTo(vernierParams, tempStyle);
		tempStyle.Set(3, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(4, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(5, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(0, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		statusStyle.Add(PartKind.HoveredUnselectedItemWithNoData, tempStyle);

		tempStyle = new CellFormat7(a);
		tempStyle.Set(0, ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
		GradientFill.ApplyTo(vernierParams, tempStyle);
		tempStyle.Set(3, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(4, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(5, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		tempStyle.Set(0, StringPool.Lookup(-187867528), ColorModel.Rgb, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
		statusStyle.Add(PartKind.HoveredSelectedItemWithNoData, tempStyle);

		// The caller receives the block with two table-area entries and eight item-state entries.
		return statusStyle;
	}
}
