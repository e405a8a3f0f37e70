/*
 * Style is a public view over one CellFormat. Every property reads or writes that format object in
 * place, so changes made through a Style reach whatever else holds the same format. A Style is
 * built from a bare format, from a CellPainter (using the painter's Format), or from a grid's
 * default format. FromCell picks between the first two from the worksheet's painter setting and
 * the cell's number format. Colors going in or out lose their alpha through ToOpaqueColor.
 * Alignment and border values are translated between the public enums, the internal CellAlignment
 * and BorderSides values, small integer codes, and GDI+ dash styles with pen widths. Clone,
 * DeepCopy and ApplyFormatting put a new CellFormat on the same owner, so their results do not
 * share format state with this Style.
 */
using Aspose.Cells.GridDesktop.Data;
using System.Diagnostics;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
 
namespace Aspose.Cells.GridDesktop
{
	public class Style
	{
		/// <summary>
		/// Holds the CellFormat reference handed to the constructor, not a copy made here, so every
		/// setter below writes into that object.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CellFormat format;

		/// <summary>
		/// Assigned only by the CellPainter constructor; in every other construction path it stays
		/// null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CellPainter wrapper;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GridDesktop grid;

		/// <summary>
		/// Wraps the given format as it is; wrapper stays null, so GetWrapper returns null for such
		/// styles.
		/// </summary>
		internal Style(CellFormat format)
		{
			this.format = format;
		}

		/// <summary>
		/// Stores whatever the painter's Format returns, so property edits go to that format, and
		/// keeps the painter for GetWrapper.
		/// </summary>
		internal Style(CellPainter wrapper)
		{
			this.wrapper = wrapper;
			format = this.wrapper.Format;
		}

		/// <summary>
		/// The grid is used only to fetch its default format; neither the grid nor a painter is
		/// kept.
		/// </summary>
		public Style(GridDesktop gridDesktop)
		{
			CellFormat defaultFormat = gridDesktop.GetDefaultFormat();
			format = defaultFormat;
		}

		/// <summary>
		/// Built once, when the class is first used, by resolving table keys. Several entries
		/// repeat the same key, so different indexes can hold equal strings.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static string[] FormatStrings = new string[]
		{
			StringTable.Get(-1669518809),
			StringTable.Get(-1669482472),
			StringTable.Get(-1669581430),
			StringTable.Get(-1669581471),
			StringTable.Get(-1669581459),
			StringTable.Get(-1669397562),
			StringTable.Get(-1669397534),
			StringTable.Get(-1669397755),
			StringTable.Get(-1669397721),
			StringTable.Get(-1669581446),
			StringTable.Get(-1669576059),
			StringTable.Get(-1669576308),
			StringTable.Get(-1669576291),
			StringTable.Get(-1669576279),
			StringTable.Get(-1669397685),
			StringTable.Get(-1669397672),
			StringTable.Get(-1669397655),
			StringTable.Get(-1669397643),
			StringTable.Get(-1669576401),
			StringTable.Get(-1669576386),
			StringTable.Get(-1669398400),
			StringTable.Get(-1669398387),
			StringTable.Get(-1669398373),
			StringTable.Get(-1669398353),
			StringTable.Get(-1669576340),
			StringTable.Get(-1669398324),
			StringTable.Get(-1669398285),
			StringTable.Get(-1669398504),
			StringTable.Get(-1669398504),
			StringTable.Get(-1669398504),
			StringTable.Get(-1669398487),
			StringTable.Get(-1669398476),
			StringTable.Get(-1669398449),
			StringTable.Get(-1669398434),
			StringTable.Get(-1669398409),
			StringTable.Get(-1669398134),
			StringTable.Get(-1669398105),
			StringTable.Get(-1669398086),
			StringTable.Get(-1669398062),
			StringTable.Get(-1669398031),
			StringTable.Get(-1669398257),
			StringTable.Get(-1669398224),
			StringTable.Get(-1669398167),
			StringTable.Get(-1669396841),
			StringTable.Get(-1669396787),
			StringTable.Get(-1669575591),
			StringTable.Get(-1669398387),
			StringTable.Get(-1669575563),
			StringTable.Get(-1669575293),
			StringTable.Get(-1669575280),
			StringTable.Get(-1669398105),
			StringTable.Get(-1669398504),
			StringTable.Get(-1669398105),
			StringTable.Get(-1669398504),
			StringTable.Get(-1669398504),
			StringTable.Get(-1669398409),
			StringTable.Get(-1669398134),
			StringTable.Get(-1669398105),
			StringTable.Get(-1669398504)
		};

		/// <summary>
		/// Returns null unless this Style came from the CellPainter constructor, directly or
		/// through FromCell.
		/// </summary>
		internal CellPainter GetWrapper()
		{
			return wrapper;
		}

		/// <summary>
		/// Hands the format of the style argument to the cell; this instance's own format plays no
		/// part in the call.
		/// </summary>
		internal void ApplyToCell(Cell cell, Style style)
		{
			cell.SetFormat(style.format);
		}

		/// <summary>
		/// If the worksheet uses painters, the cell's painter is always wrapped. Otherwise the
		/// plain format is wrapped, unless the number type is 6, 8, 38 or 40 or the custom string
		/// contains a certain table string; those cases also go through the painter. Example:
		/// UsePainter false and number type 38 gives a painter-based Style, while number type 1
		/// with a custom string lacking that text gives a format-based one.
		/// </summary>
		internal static Style FromCell(Cell cell, Worksheet worksheet)
		{
			if (!worksheet.UsePainter)
			{
				CellFormat cellFormat = cell.GetFormat();
				int numberType = cellFormat.GetNumberType();
				string custom = cellFormat.GetCustom();
				if (numberType == 6 || numberType == 8 || numberType == 38 || numberType == 40 || custom.Contains(StringTable.Get(-1669544479)))
				{
					return new Style(cell.GetPainter());
				}
				return new Style(cellFormat);
			}
			else
			{
				return new Style(cell.GetPainter());
			}
		}

		internal static Style Wrap(CellFormat format)
		{
			return new Style(format);
		}

		/// <summary>
		/// A fresh MemberFlags with only the extended-info switch set on controls how much of the
		/// style's format the column record takes.
		/// </summary>
		internal static void ExportTo(ColumnRecord record, Style style)
		{
			MemberFlags flags = new MemberFlags();
			flags.SetExtendedInfo(true);
			record.ApplyFormat(style.format, flags);
		}

		/// <summary>
		/// Copies into this style's existing format object instead of swapping the reference, so
		/// any cell or painter sharing that object sees the new values.
		/// </summary>
		internal void CopyFrom(Style style)
		{
			format.CopyFrom(style.format);
		}

		/// <summary>
		/// The getter wraps the live font in a new GridFont on each read. The setter copies name,
		/// size, color, bold, italic, strikeout and underline one by one into the existing font.
		/// Underline becomes only Single or None.
		/// </summary>
		public GridFont Font
		{
			get
			{
				return new GridFont(format.GetFont());
			}
			set
			{
				format.GetFont().SetName(value.Font.Name);
				format.GetFont().SetSize((double)value.Font.Size);
				format.GetFont().SetColor(value.GetColorValue());
				format.GetFont().SetBold(value.Font.Bold);
				format.GetFont().SetItalic(value.Font.Italic);
				format.GetFont().SetStrikeout(value.Font.Strikeout);
				format.GetFont().SetUnderline(value.Font.Underline ? FontUnderline.Single : FontUnderline.None);
			}
		}

		/// <summary>
		/// Passed straight through to the format. FromCell reads this same value to decide whether
		/// a cell gets a painter-based Style.
		/// </summary>
		public int NumberType
		{
			get
			{
				return format.GetNumberType();
			}
			set
			{
				format.SetNumberType(value);
			}
		}

		public string Custom
		{
			get
			{
				return format.GetCustom();
			}
			set
			{
				format.SetCustom(value);
			}
		}

		/// <summary>
		/// Converts between GridBackgroundType and AlignmentMode by numeric value in both
		/// directions, so the two enums must keep matching numbers for each pattern.
		/// </summary>
		public GridBackgroundType Pattern
		{
			get
			{
				return (GridBackgroundType)format.GetPattern();
			}
			set
			{
				format.SetPattern((AlignmentMode)value);
			}
		}

		internal AlignmentMode GetPattern()
		{
			return format.GetPattern();
		}

		internal bool IsFlagSet()
		{
			return format.Flags.IsSet();
		}

		/// <summary>
		/// The getter picks a field from the pattern: None gives Color.Empty, Solid reads
		/// ForegroundColor, and any other pattern reads BackgroundColor. The setter has no None
		/// case, so with pattern None the value lands in BackgroundColor. Set Pattern before Color,
		/// as ApplyFormatting does, because the pattern decides which field is written.
		/// </summary>
		public System.Drawing.Color Color
		{
			get
			{
				if (format.GetPattern() == AlignmentMode.None)
				{
					return Color.Empty;
				}
				if (format.GetPattern() == AlignmentMode.Solid)
				{
					return ToOpaqueColor(ForegroundColor);
				}
				return ToOpaqueColor(BackgroundColor);
			}
			set
			{
				if (format.GetPattern() == AlignmentMode.Solid)
				{
					ForegroundColor = ToOpaqueColor(value);
					return;
				}
				BackgroundColor = ToOpaqueColor(value);
			}
		}

		/// <summary>
		/// Alpha is stripped on both read and write, so a translucent color set here reads back
		/// fully opaque.
		/// </summary>
		public System.Drawing.Color BackgroundColor
		{
			get
			{
				return ToOpaqueColor(format.GetBackgroundColor());
			}
			set
			{
				format.SetBackgroundColor(ToOpaqueColor(value));
			}
		}

		/// <summary>
		/// Same opaque conversion as BackgroundColor; this is the field Color uses when the pattern
		/// is Solid.
		/// </summary>
		public System.Drawing.Color ForegroundColor
		{
			get
			{
				return ToOpaqueColor(format.GetForegroundColor());
			}
			set
			{
				format.SetForegroundColor(ToOpaqueColor(value));
			}
		}

		/// <summary>
		/// Color.Empty passes through unchanged, so "no color" survives the round trip. Any other
		/// color is rebuilt from its RGB parts with alpha 255, which also drops a known-color name.
		/// Example: ARGB(128, 10, 20, 30) becomes ARGB(255, 10, 20, 30).
		/// </summary>
		internal static System.Drawing.Color ToOpaqueColor(System.Drawing.Color color)
		{
			if (color.IsEmpty)
			{
				return color;
			}
			return System.Drawing.Color.FromArgb(color.R, color.G, color.B);
		}

		/// <summary>
		/// Uses the small code scale from VerticalCode: 0 top, 1 center, 2 bottom.
		/// </summary>
		internal int GetVAlignCode()
		{
			return VerticalCode(format.GetVerticalAlignment());
		}

		internal void SetVAlignCode(int code)
		{
			format.SetVerticalAlignment(VerticalFromCode(code));
		}

		/// <summary>
		/// Uses the small code scale from HorizontalCode: 0 general, 1 left, 2 center, 3 right.
		/// </summary>
		internal int GetHAlignCode()
		{
			return HorizontalCode(format.GetHorizontalAlignment());
		}

		internal void SetHAlignCode(int code)
		{
			format.SetHorizontalAlignment(HorizontalFromCode(code));
		}

		/// <summary>
		/// Top, Distributed and Justify share code 0, Bottom is 2, and everything else, Center
		/// included, is 1. The mapping loses detail: Justify read here and written back through
		/// SetVAlignCode becomes Top.
		/// </summary>
		internal static int VerticalCode(CellAlignment alignment)
		{
			switch (alignment)
			{
			case CellAlignment.Top:
			case CellAlignment.Distributed:
			case CellAlignment.Justify:
				return 0;
			case CellAlignment.Bottom:
				return 2;
			default:
				return 1;
			}
		}

		/// <summary>
		/// Left is 1 and Right is 3. The centered, fill, justify and distributed kinds all give 2,
		/// and General or any other value gives 0. Example: Fill gives 2, which HorizontalFromCode
		/// turns back into Center.
		/// </summary>
		internal static int HorizontalCode(CellAlignment alignment)
		{
			switch (alignment)
			{
			case CellAlignment.Left:
				return 1;
			case CellAlignment.Right:
				return 3;
			case CellAlignment.Distributed:
			case CellAlignment.Fill:
			case CellAlignment.CenterAcross:
			case CellAlignment.Center:
			case CellAlignment.Justify:
				return 2;
			default:
				return 0;
			}
		}

		/// <summary>
		/// Any code outside 0 to 2 falls back to Center.
		/// </summary>
		private CellAlignment VerticalFromCode(int code)
		{
			switch (code)
			{
			case 0:
				return CellAlignment.Top;
			case 1:
				return CellAlignment.Center;
			case 2:
				return CellAlignment.Bottom;
			default:
				return CellAlignment.Center;
			}
		}

		/// <summary>
		/// Any code outside 0 to 3 falls back to General.
		/// </summary>
		private CellAlignment HorizontalFromCode(int code)
		{
			switch (code)
			{
			case 0:
				return CellAlignment.General;
			case 1:
				return CellAlignment.Left;
			case 2:
				return CellAlignment.Center;
			case 3:
				return CellAlignment.Right;
			default:
				return CellAlignment.General;
			}
		}

		public bool CellLocked
		{
			get
			{
				return format.IsLocked();
			}
			set
			{
				format.SetLocked(value);
			}
		}

		public bool TextWrapped
		{
			get
			{
				return format.IsTextWrapped();
			}
			set
			{
				format.SetTextWrapped(value);
			}
		}

		/// <summary>
		/// Each BorderType picks the matching BorderSides entry of the format's border collection.
		/// Types not listed return None without reading the borders.
		/// </summary>
		internal BorderLineStyle GetBorderLine(BorderType borderType)
		{
			switch (borderType)
			{
			case BorderType.Left:
				return format.GetBorders()[BorderSides.LeftBorder].GetLineStyle();
			case BorderType.Right:
				return format.GetBorders()[BorderSides.RightBorder].GetLineStyle();
			case BorderType.Bottom:
				return format.GetBorders()[BorderSides.BottomBorder].GetLineStyle();
			case BorderType.DiagonalUp:
				return format.GetBorders()[BorderSides.DiagonalUp].GetLineStyle();
			case BorderType.DiagonalDown:
				return format.GetBorders()[BorderSides.DiagonalDown].GetLineStyle();
			case BorderType.Top:
				return format.GetBorders()[BorderSides.TopBorder].GetLineStyle();
			default:
				return BorderLineStyle.None;
			}
		}

		/// <summary>
		/// Uses the same side selection as GetBorderLine; the stored color is returned with alpha
		/// forced to 255, and unlisted types give Color.Empty.
		/// </summary>
		internal System.Drawing.Color GetBorderColor(BorderType borderType)
		{
			switch (borderType)
			{
			case BorderType.Left:
				return ToOpaqueColor(format.GetBorders()[BorderSides.LeftBorder].GetColor());
			case BorderType.Right:
				return ToOpaqueColor(format.GetBorders()[BorderSides.RightBorder].GetColor());
			case BorderType.Bottom:
				return ToOpaqueColor(format.GetBorders()[BorderSides.BottomBorder].GetColor());
			case BorderType.DiagonalUp:
				return ToOpaqueColor(format.GetBorders()[BorderSides.DiagonalUp].GetColor());
			case BorderType.DiagonalDown:
				return ToOpaqueColor(format.GetBorders()[BorderSides.DiagonalDown].GetColor());
			case BorderType.Top:
				return ToOpaqueColor(format.GetBorders()[BorderSides.TopBorder].GetColor());
			default:
				return System.Drawing.Color.Empty;
			}
		}

		/// <summary>
		/// Casts BorderLineType to BorderLineStyle by number, so the two enums must agree value for
		/// value.
		/// </summary>
		public void SetBorderLine(BorderType borderType, BorderLineType borderLineType)
		{
			ApplyBorderLine(borderType, (BorderLineStyle)borderLineType);
		}

		/// <summary>
		/// Writes the line style onto the chosen side's border in place. Border types without a
		/// case are ignored silently.
		/// </summary>
		internal void ApplyBorderLine(BorderType borderType, BorderLineStyle lineStyle)
		{
			switch (borderType)
			{
			case BorderType.Left:
				format.GetBorders()[BorderSides.LeftBorder].SetLineStyle(lineStyle);
				return;
			case BorderType.Right:
				format.GetBorders()[BorderSides.RightBorder].SetLineStyle(lineStyle);
				return;
			case BorderType.Bottom:
				format.GetBorders()[BorderSides.BottomBorder].SetLineStyle(lineStyle);
				return;
			case BorderType.DiagonalUp:
				format.GetBorders()[BorderSides.DiagonalUp].SetLineStyle(lineStyle);
				return;
			case BorderType.DiagonalDown:
				format.GetBorders()[BorderSides.DiagonalDown].SetLineStyle(lineStyle);
				return;
			case BorderType.Top:
				format.GetBorders()[BorderSides.TopBorder].SetLineStyle(lineStyle);
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Stores the color with alpha removed, matching what GetBorderColor returns. Unlisted
		/// border types are ignored.
		/// </summary>
		public void SetBorderColor(BorderType borderType, System.Drawing.Color colorvalue)
		{
			switch (borderType)
			{
			case BorderType.Left:
				format.GetBorders()[BorderSides.LeftBorder].SetColor(ToOpaqueColor(colorvalue));
				return;
			case BorderType.Right:
				format.GetBorders()[BorderSides.RightBorder].SetColor(ToOpaqueColor(colorvalue));
				return;
			case BorderType.Bottom:
				format.GetBorders()[BorderSides.BottomBorder].SetColor(ToOpaqueColor(colorvalue));
				return;
			case BorderType.DiagonalUp:
				format.GetBorders()[BorderSides.DiagonalUp].SetColor(ToOpaqueColor(colorvalue));
				return;
			case BorderType.DiagonalDown:
				format.GetBorders()[BorderSides.DiagonalDown].SetColor(ToOpaqueColor(colorvalue));
				return;
			case BorderType.Top:
				format.GetBorders()[BorderSides.TopBorder].SetColor(ToOpaqueColor(colorvalue));
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Sets the GDI+ dash style and pen width used to draw a border line. Hair and any unlisted
		/// style exit without assigning, so the caller's ref values keep whatever they held before.
		/// Double and SlantedDashDot get no pattern of their own here and become solid lines of
		/// width 1 and 3. Example: MediumDashDot gives DashDot with width 2.
		/// </summary>
		internal static void MapBorderLine(BorderLineStyle lineStyle, ref DashStyle dashStyle, ref float width)
		{
			switch (lineStyle)
			{
			case BorderLineStyle.None:
				dashStyle = DashStyle.Solid;
				width = 0f;
				return;
			case BorderLineStyle.Hair:
				break;
			case BorderLineStyle.Thin:
				dashStyle = DashStyle.Solid;
				width = 1f;
				return;
			case BorderLineStyle.Medium:
				dashStyle = DashStyle.Solid;
				width = 2f;
				return;
			case BorderLineStyle.Dashed:
				dashStyle = DashStyle.Dash;
				width = 1f;
				return;
			case BorderLineStyle.Dotted:
				dashStyle = DashStyle.Dot;
				width = 1f;
				return;
			case BorderLineStyle.Thick:
				dashStyle = DashStyle.Solid;
				width = 3f;
				return;
			case BorderLineStyle.Double:
				dashStyle = DashStyle.Solid;
				width = 1f;
				return;
			case BorderLineStyle.MediumDashed:
				dashStyle = DashStyle.Dash;
				width = 2f;
				return;
			case BorderLineStyle.DashDot:
				dashStyle = DashStyle.DashDot;
				width = 1f;
				return;
			case BorderLineStyle.MediumDashDot:
				dashStyle = DashStyle.DashDot;
				width = 2f;
				return;
			case BorderLineStyle.DashDotDot:
				dashStyle = DashStyle.DashDotDot;
				width = 1f;
				return;
			case BorderLineStyle.MediumDashDotDot:
				dashStyle = DashStyle.DashDotDot;
				width = 2f;
				return;
			case BorderLineStyle.SlantedDashDot:
				dashStyle = DashStyle.Solid;
				width = 3f;
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Reverses MapBorderLine after truncating the width to int, so 1.9 counts as 1. Widths 0
		/// and 1 give the thin variant of each dash style and 2 gives the medium one; Solid also
		/// takes 3 as Thick. Other widths and dash styles give None. Example: Dash at 2.5 truncates
		/// to 2 and returns MediumDashed, while None mapped out as (Solid, 0) comes back as Thin.
		/// </summary>
		internal static BorderLineStyle MapDashStyle(DashStyle dashStyle, float width)
		{
			BorderLineStyle result = BorderLineStyle.None;
			int num = (int)width;
			switch (dashStyle)
			{
			case DashStyle.Solid:
				if (num == 0)
				{
					return BorderLineStyle.Thin;
				}
				if (num == 1)
				{
					return BorderLineStyle.Thin;
				}
				if (num == 2)
				{
					return BorderLineStyle.Medium;
				}
				if (num == 3)
				{
					return BorderLineStyle.Thick;
				}
				break;
			case DashStyle.Dash:
				if (num == 0)
				{
					return BorderLineStyle.Dashed;
				}
				if (num == 1)
				{
					return BorderLineStyle.Dashed;
				}
				if (num == 2)
				{
					return BorderLineStyle.MediumDashed;
				}
				break;
			case DashStyle.Dot:
				if (num == 0)
				{
					return BorderLineStyle.Dotted;
				}
				if (num == 1)
				{
					return BorderLineStyle.Dotted;
				}
				if (num == 2)
				{
					return BorderLineStyle.MediumDashed;
				}
				break;
			case DashStyle.DashDot:
				if (num == 0)
				{
					return BorderLineStyle.DashDot;
				}
				if (num == 1)
				{
					return BorderLineStyle.DashDot;
				}
				if (num == 2)
				{
					return BorderLineStyle.MediumDashDot;
				}
				break;
			case DashStyle.DashDotDot:
				if (num == 0)
				{
					return BorderLineStyle.DashDotDot;
				}
				if (num == 1)
				{
					return BorderLineStyle.DashDotDot;
				}
				if (num == 2)
				{
					return BorderLineStyle.MediumDashDotDot;
				}
				break;
			}
			return result;
		}

		public bool Shrink
		{
			get
			{
				return format.IsShrinkToFit();
			}
			set
			{
				format.SetShrinkToFit(value);
			}
		}

		public int Indent
		{
			get
			{
				return format.GetIndent();
			}
			set
			{
				format.SetIndent(value);
			}
		}

		public int Rotation
		{
			get
			{
				return format.GetRotation();
			}
			set
			{
				format.SetRotation(value);
			}
		}

		/// <summary>
		/// The getter accepts only the eight horizontal CellAlignment values. Anything else, such
		/// as a vertical value stored as horizontal, throws ArgumentException with the value's name
		/// appended. The setter maps each public value to its CellAlignment and throws for
		/// undefined enum values.
		/// </summary>
		public HorizontalAlignmentType HAlignment
		{
			get
			{
				CellAlignment alignment = format.GetHorizontalAlignment();
				switch (alignment)
				{
				case CellAlignment.Left:
					return HorizontalAlignmentType.Left;
				case CellAlignment.Right:
					return HorizontalAlignmentType.Right;
				case CellAlignment.Distributed:
					return HorizontalAlignmentType.Distributed;
				case CellAlignment.Fill:
					return HorizontalAlignmentType.Filled;
				case CellAlignment.General:
					return HorizontalAlignmentType.General;
				case CellAlignment.Center:
					return HorizontalAlignmentType.Centred;
				case CellAlignment.Justify:
					return HorizontalAlignmentType.Justified;
				case CellAlignment.CenterAcross:
					return HorizontalAlignmentType.CentredAcross;
				default:
					throw new ArgumentException(StringTable.Get(-1669396982) + format.GetHorizontalAlignment().ToString());
				}
			}
			set
			{
				switch (value)
				{
				case HorizontalAlignmentType.General:
					format.SetHorizontalAlignment(CellAlignment.General);
					return;
				case HorizontalAlignmentType.Left:
					format.SetHorizontalAlignment(CellAlignment.Left);
					return;
				case HorizontalAlignmentType.Centred:
					format.SetHorizontalAlignment(CellAlignment.Center);
					return;
				case HorizontalAlignmentType.Right:
					format.SetHorizontalAlignment(CellAlignment.Right);
					return;
				case HorizontalAlignmentType.Filled:
					format.SetHorizontalAlignment(CellAlignment.Fill);
					return;
				case HorizontalAlignmentType.Justified:
					format.SetHorizontalAlignment(CellAlignment.Justify);
					return;
				case HorizontalAlignmentType.CentredAcross:
					format.SetHorizontalAlignment(CellAlignment.CenterAcross);
					return;
				case HorizontalAlignmentType.Distributed:
					format.SetHorizontalAlignment(CellAlignment.Distributed);
					return;
				default:
					throw new ArgumentException(StringTable.Get(-1669396982) + value.ToString());
				}
			}
		}

		/// <summary>
		/// Only Top, Bottom, Center, Justify and Distributed are valid vertical values. Anything
		/// else, General included, makes both the getter and the setter throw ArgumentException.
		/// </summary>
		public VerticalAlignmentType VAlignment
		{
			get
			{
				CellAlignment alignment = format.GetVerticalAlignment();
				switch (alignment)
				{
				case CellAlignment.Top:
					return VerticalAlignmentType.Top;
				case CellAlignment.Bottom:
					return VerticalAlignmentType.Bottom;
				case CellAlignment.Center:
					return VerticalAlignmentType.Centred;
				case CellAlignment.Justify:
					return VerticalAlignmentType.Justified;
				case CellAlignment.Distributed:
					return VerticalAlignmentType.Distributed;
				}
				throw new ArgumentException(StringTable.Get(-1669396936) + format.GetVerticalAlignment().ToString());
			}
			set
			{
				switch (value)
				{
				case VerticalAlignmentType.Top:
					format.SetVerticalAlignment(CellAlignment.Top);
					return;
				case VerticalAlignmentType.Centred:
					format.SetVerticalAlignment(CellAlignment.Center);
					return;
				case VerticalAlignmentType.Bottom:
					format.SetVerticalAlignment(CellAlignment.Bottom);
					return;
				case VerticalAlignmentType.Justified:
					format.SetVerticalAlignment(CellAlignment.Justify);
					return;
				case VerticalAlignmentType.Distributed:
					format.SetVerticalAlignment(CellAlignment.Distributed);
					return;
				default:
					throw new ArgumentException(StringTable.Get(-1669396936) + value.ToString());
				}
			}
		}

		/// <summary>
		/// The property's own name hides the TextDirection enum inside this class, so the enum is
		/// reached with global::. Values other than the three listed throw in either direction.
		/// </summary>
		public TextDirectionType TextDirection
		{
			get
			{
				switch (format.GetTextDirection())
				{
				case global::TextDirection.LeftToRight:
					return TextDirectionType.LeftToRight;
				case global::TextDirection.RightToLeft:
					return TextDirectionType.RightToLeft;
				case global::TextDirection.Context:
					return TextDirectionType.Context;
				default:
					throw new ArgumentException(StringTable.Get(-1669396892) + format.GetTextDirection().ToString());
				}
			}
			set
			{
				switch (value)
				{
				case TextDirectionType.LeftToRight:
					format.SetTextDirection(global::TextDirection.LeftToRight);
					return;
				case TextDirectionType.RightToLeft:
					format.SetTextDirection(global::TextDirection.RightToLeft);
					return;
				case TextDirectionType.Context:
					format.SetTextDirection(global::TextDirection.Context);
					return;
				default:
					throw new ArgumentException(StringTable.Get(-1669396892) + value.ToString());
				}
			}
		}

		/// <summary>
		/// Returns the same custom format string as the Custom property.
		/// </summary>
		internal string GetCustomText()
		{
			return format.GetCustom();
		}

		/// <summary>
		/// Copies this format into a new CellFormat on the same owner, so later edits to the clone
		/// leave this Style alone. The clone has no painter wrapper.
		/// </summary>
		public Style Clone()
		{
			CellFormat cellFormat = new CellFormat(format.GetOwner());
			cellFormat.CopyFrom(format);
			return new Style(cellFormat);
		}

		/// <summary>
		/// Builds a new Style from the snapshot; this instance supplies only the format owner. When
		/// the snapshot color is not empty, the pattern is set to Solid before Color, so the Color
		/// setter writes the foreground. An empty color leaves the new format's starting pattern in
		/// place. snapshot.ApplyTo runs last, so anything it sets overrides the values assigned
		/// above.
		/// </summary>
		internal Style ApplyFormatting(StyleSnapshot snapshot)
		{
			Style style = new Style(new CellFormat(format.GetOwner()));
			style.NumberType = snapshot.NumberType;
			style.Custom = snapshot.Custom;
			style.TextWrapped = snapshot.TextWrapped;
			style.HAlignment = snapshot.HAlignment;
			style.VAlignment = snapshot.VAlignment;
			if (snapshot.Color != System.Drawing.Color.Empty)
			{
				style.Pattern = GridBackgroundType.Solid;
			}
			style.Color = snapshot.Color;
			style.Shrink = snapshot.Shrink;
			snapshot.ApplyTo(style);
			return style;
		}

		/// <summary>
		/// Gives the same result as Clone, reached through CopyFrom on a new format with the same
		/// owner. No painter wrapper is carried over.
		/// </summary>
		internal Style DeepCopy()
		{
			Style style = new Style(new CellFormat(format.GetOwner()));
			style.CopyFrom(this);
			return style;
		}
	}
}
