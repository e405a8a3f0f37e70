/*
 * Holds static lookup data for turning annotation styles into Aspose.Cells values: alignment and
 * pen-dash maps, default colors, and a size and index list that callers read and replace through
 * static methods. Nothing here is per instance, so any change made through a setter is seen by
 * every caller.
 */
using Aspose.Cells.Drawing;
using GalnoRas.Annotation.Models;
using System.Collections.Generic;
using System.Drawing;
using TextAlignmentType = Aspose.Cells.TextAlignmentType;

internal sealed class StyleMaps
{

		public static readonly Color DefaultForeColor = Color.Black;

		public static readonly Color DefaultBackColor = Color.Black;

		public static readonly Dictionary<HorizontalAlignment, TextAlignmentType> TextAlignments = new Dictionary<HorizontalAlignment, TextAlignmentType>()
		{
				{ HorizontalAlignment.Left, TextAlignmentType.Left },
				{ HorizontalAlignment.Center, TextAlignmentType.Center },
				{ HorizontalAlignment.Right, TextAlignmentType.Right }
        };

		private static Size size = Size.Empty;

		/// <summary>
		/// GetIndices hands out this same list, so changes to it alter the shared state without any
		/// call to SetIndices.
		/// </summary>
		private static List<int> indices = new List<int>();

		public static Size GetSize()
		{
				return size;
		}

		public static void SetSize(Size value)
		{
				size = value;
		}

		public static List<int> GetIndices()
		{
				return indices;
		}

		public static void SetIndices(List<int> value)
		{
				indices = value;
		}

		/// <summary>
		/// Only six pen styles are mapped, and indexing with any other style throws
		/// KeyNotFoundException. Each call to BuildPenDashStyles returns a new dictionary, separate
		/// from this field.
		/// </summary>
		public static readonly Dictionary<PenStyle, MsoLineDashStyle> PenDashStyles = BuildPenDashStyles();
		public static Dictionary<PenStyle, MsoLineDashStyle> BuildPenDashStyles()
		{
				return new Dictionary<PenStyle, MsoLineDashStyle>()
				{
						[PenStyle.Solid] = MsoLineDashStyle.Solid,
						[PenStyle.Dash] = MsoLineDashStyle.Dash,
						[PenStyle.DashDot] = MsoLineDashStyle.DashDot,
						[PenStyle.Dot] = MsoLineDashStyle.RoundDot,
						[PenStyle.LongDash] = MsoLineDashStyle.DashLongDash,
						[PenStyle.DashDotDot] = MsoLineDashStyle.DashDotDot
		        };
		}
}
