/*
 * Groups the parts of a shape's style: group info, paragraph alignment, fill, line, transform, the
 * one- and two-dimensional flags, a 1D border box, type info and names. There is no Equals
 * override, so the style comparer reads each public property by reflection and compares the values
 * one by one, not the style object as a whole.
 */
using System;

namespace GalnoRas.Comparison.Diagram
{
	internal class ComparisonShapeStyle : ShapeStyle2, ComparisonStyle2
	{
		private ShapeGroupInfo groupInfo;

		private IBounds alignerParagraph;

		private IShapeFillFormat backgroundStyle;

		private ComparisonLineBase line;

		private IShapeCoordinates xForm;

		private bool twoD;

		private bool oneD;

		private IBorderMetrics xForm1D;

		private ShapeTypeInfo type;

		private INamed3 names;

		public ShapeGroupInfo GroupInfo
		{
			get
			{
				return groupInfo;
			}
			set
			{
				groupInfo = value;
			}
		}

		public IBounds AlignerParagraph
		{
			get
			{
				return alignerParagraph;
			}
			set
			{
				alignerParagraph = value;
			}
		}

		public IShapeFillFormat BackgroundStyle
		{
			get
			{
				return backgroundStyle;
			}
			set
			{
				backgroundStyle = value;
			}
		}

		public ComparisonLineBase Line
		{
			get
			{
				return line;
			}
			set
			{
				line = value;
			}
		}

		public IShapeCoordinates XForm
		{
			get
			{
				return xForm;
			}
			set
			{
				xForm = value;
			}
		}

		public bool TwoD
		{
			get
			{
				return twoD;
			}
			set
			{
				twoD = value;
			}
		}

		public bool OneD
		{
			get
			{
				return oneD;
			}
			set
			{
				oneD = value;
			}
		}

		public IBorderMetrics XForm1D
		{
			get
			{
				return xForm1D;
			}
			set
			{
				xForm1D = value;
			}
		}

		public ShapeTypeInfo Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		public INamed3 Names
		{
			get
			{
				return names;
			}
			set
			{
				names = value;
			}
		}

		/// <summary>
		/// Names, alignment, fill and line always get fresh defaults, while GroupInfo and Type stay
		/// null. When both flags are true, the second ComparisonShapeCoordinates replaces the
		/// first. When neither is true, XForm and XForm1D stay null.
		/// </summary>
		internal ComparisonShapeStyle(bool oned, bool twod)
		{
			OneD = oned;
			TwoD = twod;
			Names = new ShapeNameList();
			AlignerParagraph = new ParagraphAlignment2();
			BackgroundStyle = new ComparisonBackgroundStyle();
			Line = new ComparisonLine();
			if (oned)
			{
				XForm1D = new BoundingBox2();
				XForm = new ComparisonShapeCoordinates();
			}
			if (twod)
			{
				XForm = new ComparisonShapeCoordinates();
			}
		}
	}
}
