/*
 * Draws conditional-format icons for a cell. It picks the rule whose threshold the cell value
 * reaches and cuts the matching 16-pixel icon out of a strip image. It returns that icon either as
 * a PNG stream with its size or as a scaled, clipped drawing group. Strip images are cached per
 * icon set in a static table shared across threads under a lock.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

internal sealed class IconSetRule : ChartElement
{
	internal readonly ColorScaleModel Data;

	private CellFormat7 cellFormat;

	private static readonly object cacheLock = new object();

	/// <summary>
	/// Created lazily under cacheLock; entries are only ever added.
	/// </summary>
	private static Hashtable imageCache = null;

	public IconSetRule(EvalContext context, double value, ColorScaleModel model, CellFormat7 format)
		: base(context, value)
	{
		Data = model;
		cellFormat = format;
	}

	[SpecialName]
	internal override Cell4 Layout()
	{
		return Data.Owner;
	}

	private static byte[] GetIconSetImage(ColorPalette2 iconSet)
	{
		object syncRoot = cacheLock;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			if (imageCache == null)
			{
				imageCache = new Hashtable();
			}
			if (imageCache[iconSet] is byte[] result)
			{
				return result;
			}
			using Package package = Package.bypn(DiagnosticsHelper.asip("Aspose.Cells.Drawing.IconSet.png"));
			// Each set's strip is extracted once from the packaged resource, named by
			// IdGenerator.bgwc plus .png, and reused afterwards.
			byte[] array = Compressor.nqy(package, IdGenerator.bgwc(iconSet) + ".png", false);
			imageCache[iconSet] = array;
			return array;
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	internal static MemoryStream RenderIcon(ColorPalette2 iconSet, int index)
	{
		// Icons sit in the strip in reverse order, 24 pixels apart. For Arrows3, index 0 gives num
		// 2 and is read from y 48, while index 2 is read from y 0.
		int num = GetIconCount(iconSet) - 1 - index;
		byte[] array = GetIconSetImage(iconSet);
		using (Bitmap bitmap = new Bitmap(16, 16))
		{
			Graphics graphics = Graphics.FromImage(bitmap);
			using (Image src = Image.FromStream(new MemoryStream(array)))
			{
				graphics.DrawImage(src, new Rectangle(0, 0, 16, 16), new Rectangle(0, num * 24, 16, 16), GraphicsUnit.Pixel);
			}
			graphics.Dispose();
			MemoryStream memoryStream = new MemoryStream();
			bitmap.Save(memoryStream, ImageFormat.Png);
			memoryStream.Flush();
			return memoryStream;
		}
	}

	/// <summary>
	/// Custom sets take the icon set of the item at index; every other palette uses one set for all
	/// positions.
	/// </summary>
	internal ColorPalette2 IconAt(int index)
	{
		if (Data.GetPalette() == ColorPalette2.CustomSet)
		{
			return Data.GetItems()[index].tct();
		}
		return Data.GetPalette();
	}

	/// <summary>
	/// Scans rules from the last down and returns the first index whose numeric threshold akqx
	/// reaches, using &gt;= when aydv is true and &gt; otherwise. Rules without aydt or with a
	/// non-numeric threshold are skipped, and 0 is the fallback. For example, thresholds 0, 33 and
	/// 67 with &gt;= and akqx 50 give 1. xba runs before every return.
	/// </summary>
	internal int FindThresholdIndex()
	{
		ScaleContext scaleContext = akqy();
		for (int num = Data.GetGradient().Count - 1; num > -1; num--)
		{
			ConditionalRule rule = Data.GetGradient()[num];
			if (rule.aydt() == null)
			{
				continue;
			}
			Cell2 threshold = rule.aydo(scaleContext);
			if (!threshold.shd())
			{
				continue;
			}
			double limit = ((NumberValue)threshold).axdv();
			if (rule.aydv())
			{
				if (akqx >= limit)
				{
					scaleContext.xba();
					return num;
				}
			}
			else if (akqx > limit)
			{
				scaleContext.xba();
				return num;
			}
		}
		scaleContext.xba();
		return 0;
	}

	public override ArrayList BuildLegendItems(RectangleF bounds)
	{
		int count = Data.GetGradient().Count;
		int num = FindThresholdIndex();
		if (num < 0)
		{
			return null;
		}
		MemoryStream memoryStream = null;
		// Custom sets use each item's own icon set and position, and None gives no image. Built-in
		// sets reverse the index when ShowValues is set, so with 3 rules index 0 becomes 2.
		if (Data.GetPalette() == ColorPalette2.CustomSet)
		{
			if (Data.GetItems()[num].tct() == ColorPalette2.None)
			{
				memoryStream = null;
			}
			else
			{
				memoryStream = RenderIcon(Data.GetItems()[num].tct(), Data.GetItems()[num].tcu());
			}
		}
		else
		{
			if (Data.ShowValues)
			{
				num = count - 1 - num;
			}
			memoryStream = RenderIcon(Data.GetPalette(), num);
		}
		// The list holds the stream, or null, followed by width and height 16.
		return new ArrayList { memoryStream, 16, 16 };
	}

	private static ImageElement CreateIconImage(ColorPalette2 iconSet, int index)
	{
		MemoryStream memoryStream = RenderIcon(iconSet, index);
		return ImageElement.atzd(new PointF(0f, 0f), new SizeF(12f, 12f), memoryStream);
	}

	public override DrawingGroup BuildLegendGraphic(RectangleF bounds, double[] scales, Alignment8 horizontal, Alignment8 vertical)
	{
		int count = Data.GetGradient().Count;
		int num = FindThresholdIndex();
		if (num < 0)
		{
			return null;
		}
		ImageElement icon = null;
		if (Data.GetPalette() == ColorPalette2.CustomSet)
		{
			if (Data.GetItems()[num].tct() == ColorPalette2.None)
			{
				icon = null;
			}
			else
			{
				icon = CreateIconImage(Data.GetItems()[num].tct(), Data.GetItems()[num].tcu());
			}
		}
		else
		{
			if (Data.ShowValues)
			{
				num = count - 1 - num;
			}
			icon = CreateIconImage(Data.GetPalette(), num);
		}
		DrawingGroup group = new DrawingGroup();
		DrawingGroup iconGroup = new DrawingGroup();
		if (icon != null)
		{
			iconGroup.aroh(icon);
			// Icons are 12 units square, scaled by the smaller factor times the format's
			// bmkp().tiz() over 11. Factors 1.5 and 2 with tiz 22 give a scale of 3, which makes a
			// 36-unit icon.
			float scale = (float)Math.Min(scales[0], scales[1]);
			if (cellFormat == null)
			{
				// The format is looked up once from the current context and then kept in
				// cellFormat.
				cellFormat = akqw.bkyd.workbook.bcxe().afmd(akqw.akpt.aihb(akqw.bkye, (int)akqw.bkyf));
			}
			scale *= cellFormat.bmkp().tiz() / 11f;
			float top = 0f;
			float left = bounds.Left;
			// Vertical placement is top, centered, or bottom with one unit of margin. Horizontal
			// alignment applies only without auto scale, which leaves the icon at the left edge.
			top = vertical switch
			{
				Alignment8.Top => bounds.Top, 
				Alignment8.Center => (bounds.Top + bounds.Bottom) / 2f - 6f * scale, 
				_ => bounds.Bottom - 12f * scale - 1f, 
			};
			if (!Data.GetAutoScale())
			{
				left = horizontal switch
				{
					Alignment8.Left => bounds.Left, 
					Alignment8.Right => bounds.Left + bounds.Width - 12f * scale, 
					Alignment8.Center => bounds.Left + bounds.Width / 2f - 6f * scale, 
					_ => bounds.Left + bounds.Width / 2f - 6f * scale, 
				};
			}
			iconGroup.SetTransform(new Matrix(scale, 0f, 0f, scale, left, top));
			// The outer group clips to bounds, so a scaled icon larger than the cell is cut off.
			group.SetClip(new ShapeElement4(bounds));
			group.aroh(iconGroup);
		}
		return group;
	}

	public override bool IsAligned()
	{
		return Data.GetAutoScale();
	}

	/// <summary>
	/// Any set not listed gives 0.
	/// </summary>
	internal static int GetIconCount(ColorPalette2 iconSet)
	{
		return iconSet switch
		{
			ColorPalette2.Arrows3 => 3, 
			ColorPalette2.Arrows4 => 4, 
			ColorPalette2.Arrows5 => 5, 
			ColorPalette2.ArrowsGray3 => 3, 
			ColorPalette2.ArrowsGray4 => 4, 
			ColorPalette2.ArrowsGray5 => 5, 
			ColorPalette2.Flags3 => 3, 
			ColorPalette2.Quarters5 => 5, 
			ColorPalette2.Rating4 => 4, 
			ColorPalette2.Rating5 => 5, 
			ColorPalette2.RedToBlack4 => 4, 
			ColorPalette2.Signs3 => 3, 
			ColorPalette2.Symbols3 => 3, 
			ColorPalette2.Symbols32 => 3, 
			ColorPalette2.TrafficLights31 => 3, 
			ColorPalette2.TrafficLights32 => 3, 
			ColorPalette2.TrafficLights4 => 4, 
			ColorPalette2.Boxes5 => 5, 
			ColorPalette2.Stars3 => 3, 
			ColorPalette2.Triangles3 => 3, 
			ColorPalette2.Smilies3 => 3, 
			ColorPalette2.ColorSmilies3 => 3, 
			_ => 0, 
		};
	}
}
