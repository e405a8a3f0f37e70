/*
 * Applies defaults to a CellData. It sets solid fills on two formatting objects, then prepares the
 * text body and its 3D and warp settings. Finally it copies the title, alignment, layout value,
 * flags, scale and subject from DocumentProperties onto the first two entries of the text frame.
 */
using System;
using System.Drawing;

internal sealed class WorkbookConfigurator
{
	internal static void ConfigureWorkbook(CellData book)
	{
		book.GetStyleFormatting().aggi = new FillFormatCore(book.GetStyleFormatting());
		book.GetStyleFormatting().aggi.SetFillType(FillKind2.Solid);
		book.GetStyleFormatting().aggj = new ColumnFormatter2(book.GetStyleFormatting());
		book.GetStyleFormatting().aggj.aaah(FillKind2.Solid);
		ConfigureTextBody(book);
		DocumentProperties chart = book.GetTextRunList();
		// The title is stored with every occurrence of one pooled substring removed.
		book.SetFirstRunText(chart.GetTitle().Replace(StringPool.Lookup(-187706211), string.Empty));
		StyledText chartTypeGroups = book.GetTextFrame();
		chartTypeGroups[0].SetHorizontalAlign(DocumentProperties.ToParagraphAlignment(chart.GetAlignment()));
		LayoutCell axySeries = chartTypeGroups[1];
		axySeries.GetOrCreateStyle().tit(chart.GetLayoutValue());
		bool flag = chart.GetFlag4();
		if (flag)
		{
			axySeries.GetOrCreateStyle().tig(true);
		}
		bool flag2 = chart.GetFlag5();
		if (flag2)
		{
			axySeries.GetOrCreateStyle().tip(true);
		}
		bool flag3 = chart.GetFlagAlt12();
		if (flag3)
		{
			axySeries.GetOrCreateStyle().bhgl(0.1);
		}
		// Below 1 the offset is layout*(scale-1)/2, so layout 10 with scale 0.5 gives -2.5.
		// Exactly 1 gives 0, and above 1 it is layout*(scale-1), so 1.5 gives 5.
		double num = chart.GetScale();
		bool flag4 = num < 1.0;
		if (flag4)
		{
			axySeries.GetOrCreateStyle().bhgp(chart.GetLayoutValue() * (num - 1.0) / 2.0);
		}
		else
		{
			bool flag5 = num == 1.0;
			if (flag5)
			{
				axySeries.GetOrCreateStyle().bhgp(0.0);
			}
			else
			{
				axySeries.GetOrCreateStyle().bhgp(chart.GetLayoutValue() * (num - 1.0));
			}
		}
		axySeries.GetOrCreateStyle().bhgu().nvj(ShapeKind3.Left, chart.GetSubject());
		axySeries.GetOrCreateStyle().bhgu().nvj(ShapeKind3.Right, chart.GetSubject());
		PointConverter.bjwn(book, axySeries.GetOrCreateStyle().bhgx());
		PointConverter.bjwn(book, axySeries.GetOrCreateStyle().bhgz());
	}
	/// <summary>
	/// Turns wrapping on and text locking off, runs ConfigBridge on the document, and copies the
	/// shape type into the 3D settings.
	/// </summary>
	private static void ConfigureTextBody(CellData book)
	{
		TextBodyProperties plotArea = book.GetTextFrame().ExtraState;
		plotArea.SetWrapping(true);
		plotArea.SetLockText(false);
		ConfigBridge fill = new ConfigBridge(book);
		fill.ApplyToDocument();
		plotArea.GetOrCreateText3D().abvx(book.GetShapeType());
		RegisterAccess txo = book.GetDrawingGroup();
		bool flag = txo != null && txo.CountRegisters() > 0;
		if (flag)
		{
			// Registers 327 to 336 inclusive are checked, and the name counter rises only for
			// registers that are set. The suffix is added only when the total register count
			// exceeds one.
			int num = 1;
			for (int i = 327; i <= 336; i++)
			{
				bool flag2 = txo.IsRegisterSet(i);
				if (flag2)
				{
					int num2 = txo.ReadRegister(i);
					string text;
					bool flag3 = txo.CountRegisters() <= 1;
					if (flag3)
					{
						text = StringPool.Lookup(-187703669);
					}
					else
					{
						text = StringPool.Lookup(-187703669) + num;
					}
					// The value is scaled as num2/21600*100000 and truncated, so 10800 becomes
					// "50000".
					plotArea.GetOrCreateText3D().asba().wmr(new PercentValue(text, ((int)((double)num2 / 21600.0 * 100000.0)).ToString()));
					num++;
				}
			}
		}
		// The legend warp is applied only when nwt() returns true.
		ChartLegend geo = new ChartLegend(book);
		bool flag4 = geo.nwt();
		if (flag4)
		{
			PointConverter.bjwn(book, geo, plotArea.GetWarpForEdit());
		}
	}
}
