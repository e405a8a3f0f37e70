/*
 * Holds the default style of empty cells in a GridDesktop grid: number format, wrapping,
 * alignments, colors, shrink, a custom string and six borders. LoadFrom copies these from a
 * CellStyleData, turning alignments into small integer codes and back. It also records whether
 * color and custom came from that data. FillMissingFrom then fills color and custom from a Style
 * only where those flags are unset, so it belongs after LoadFrom. GetFormBordersStyle writes the
 * stored borders into a Style.
 */
using System.Diagnostics;
using System.Security;
using System.Windows.Forms;
using System.Drawing;

namespace Aspose.Cells.GridDesktop.Data
{
	public class DefaultEmptyStyle
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GridDesktop grid;

		public int NumberFormat;

		public bool TextWrapped;

		public HorizontalAlignmentType HAlignment;

		public VerticalAlignmentType VAlignment;

		public Color PatternColor;

		public Color Color;

		public bool Shrink;

		public string Custom;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool colorOverridden;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool customOverridden;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BorderInfo[] borders = new BorderInfo[6];

		public DefaultEmptyStyle(GridDesktop gridDesktop)
		{
			// Shrink, Custom and both override flags keep their field defaults, so FillMissingFrom
			// on a fresh instance takes both Color and Custom from the style.
			grid = gridDesktop;
			NumberFormat = 0;
			TextWrapped = false;
			HAlignment = HorizontalAlignmentType.General;
			VAlignment = VerticalAlignmentType.Centred;
			PatternColor = Color.Empty;
			Color = Color.Empty;
		}

		internal int GetHorizontalAlignmentCode()
		{
			int result = ToHorizontalCode(HAlignment);
			return result;
		}

		internal void SetHorizontalAlignmentCode(int code)
		{
			HAlignment = FromHorizontalCode(code);
		}

		internal int GetVerticalAlignmentCode()
		{
			int result = ToVerticalCode(VAlignment);
			return result;
		}

		internal void SetVerticalAlignmentCode(int code)
		{
			VAlignment = FromVerticalCode(code);
		}

		/// <summary>
		/// Lossy mapping: Justified and Distributed become 0, which FromVerticalCode turns back
		/// into Top; any unlisted value gives 1, the centred code.
		/// </summary>
		private int ToVerticalCode(VerticalAlignmentType alignment)
		{
			
			switch (alignment)
			{
			case VerticalAlignmentType.Top:
			case VerticalAlignmentType.Justified:
			case VerticalAlignmentType.Distributed:
                return 0;
			case VerticalAlignmentType.Centred:
                return 1;
			case VerticalAlignmentType.Bottom:
                return 2;
			}
            return 1;
        }

		/// <summary>
		/// General and any unlisted value give 0, and five alignments share code 2, so Filled goes
		/// to 2 and returns from FromHorizontalCode as Centred.
		/// </summary>
		private int ToHorizontalCode(HorizontalAlignmentType alignment)
		{
			switch (alignment)
			{
			default:
				return 0;
			case HorizontalAlignmentType.Left:
				return 1;
			case HorizontalAlignmentType.Centred:
			case HorizontalAlignmentType.Filled:
			case HorizontalAlignmentType.Justified:
			case HorizontalAlignmentType.CentredAcross:
			case HorizontalAlignmentType.Distributed:
				return 2;
			case HorizontalAlignmentType.Right:
				return 3;
			}
		}

		private VerticalAlignmentType FromVerticalCode(int code)
		{
			// Only 0 and 2 are special, so a code such as 7 reads back as Centred.
			switch (code)
			{
			case 0:
				return VerticalAlignmentType.Top;
			default:
				return VerticalAlignmentType.Centred;
			case 2:
				return VerticalAlignmentType.Bottom;
			}
		}

		private HorizontalAlignmentType FromHorizontalCode(int code)
		{
			// Codes outside 1 to 3, including negatives, read back as General.
			switch (code)
			{
			default:
				return HorizontalAlignmentType.General;
			case 1:
				return HorizontalAlignmentType.Left;
			case 2:
				return HorizontalAlignmentType.Centred;
			case 3:
				return HorizontalAlignmentType.Right;
			}
		}

		internal void ApplyBorders(CellStyleData data)
		{
			// Copies exactly six entries, so the returned array needs at least six elements.
			BorderInfo[] array = data.bmov();
			for (int i = 0; i < 6; i++)
			{
				borders[i] = array[i];
			}
		}

		public void GetFormBordersStyle(Style style)
		{
			for (int i = 0; i < 6; i++)
			{
				style.bxse((BorderType)i, borders[i].bjoe);
				style.SetBorderColor((BorderType)i, borders[i].bjof);
			}
		}

		/// <summary>
		/// NumberFormat is not touched here and keeps its current value.
		/// </summary>
		internal void LoadFrom(CellStyleData data)
		{
			SetColorOverridden(data.bmno);
			Color = data.bmog();
			PatternColor = data.bmof();
			SetHorizontalAlignmentCode(data.bmnx());
			SetVerticalAlignmentCode(data.bmny());
			TextWrapped = data.bmoi();
			Shrink = data.bmoa();
			ApplyBorders(data);
			// The override flag is true whenever the data holds any non-null custom value, which
			// stops FillMissingFrom from replacing it.
			SetCustomOverridden(data.bmoe() != null);
			Custom = data.bmoe();
		}

		internal void SetColorOverridden(bool value)
		{
			colorOverridden = value;
		}

		internal void SetCustomOverridden(bool value)
		{
			customOverridden = value;
		}

		internal void FillMissingFrom(Style style)
		{
			if (!colorOverridden)
			{
				Color = style.Color;
			}
			if (!customOverridden)
			{
				Custom = style.Custom;
			}
		}
	}
}
