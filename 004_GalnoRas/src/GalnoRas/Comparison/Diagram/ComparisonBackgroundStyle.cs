/*
 * Keeps a style's background fill and shadow values in plain get/set properties and gives the type
 * value equality. Equals accepts only an object of exactly the same runtime type and needs all
 * seven values to match, comparing transparency within the tolerance of
 * ValueHelpers2.AreNearlyEqual and the others exactly. GetHashCode mixes the six exactly compared
 * values, so any two objects Equals accepts hash alike and the type can serve as a dictionary or
 * set key.
 */
namespace GalnoRas.Comparison.Diagram
{
	internal partial class ComparisonBackgroundStyle : StyleBase, IBackgroundStyle
	{
		private string backgroundColor;

		private int fillPattern;

		private string fillBackground;

		private double fillBackgroundTrans;

		private ShadowShowState shapeShadowShow;

		private ShadowKind shapeShadowType;

		private string shadowBackground;

		public string BackgroundColor
		{
			get
			{
				return backgroundColor;
			}
			set
			{
				backgroundColor = value;
			}
		}

		public int FillPattern
		{
			get
			{
				return fillPattern;
			}
			set
			{
				fillPattern = value;
			}
		}

		public string FillBackground
		{
			get
			{
				return fillBackground;
			}
			set
			{
				fillBackground = value;
			}
		}

		public double FillBackgroundTrans
		{
			get
			{
				return fillBackgroundTrans;
			}
			set
			{
				fillBackgroundTrans = value;
			}
		}

		public ShadowShowState ShapeShadowShow
		{
			get
			{
				return shapeShadowShow;
			}
			set
			{
				shapeShadowShow = value;
			}
		}

		public ShadowKind ShapeShadowType
		{
			get
			{
				return shapeShadowType;
			}
			set
			{
				shapeShadowType = value;
			}
		}

		public string ShadowBackground
		{
			get
			{
				return shadowBackground;
			}
			set
			{
				shadowBackground = value;
			}
		}

		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			ComparisonBackgroundStyle comparisonBackgroundStyle = (ComparisonBackgroundStyle)obj;
			// All seven comparisons run before BoolArrays.AllTrue combines them; string.Equals is
			// ordinal and treats two nulls as equal, so two unset colours match.
			bool[] results = new bool[7];
			results[0] = string.Equals(BackgroundColor, comparisonBackgroundStyle.BackgroundColor);
			results[1] = FillPattern.Equals(comparisonBackgroundStyle.FillPattern);
			results[2] = ValueHelpers2.AreNearlyEqual(FillBackgroundTrans, comparisonBackgroundStyle.FillBackgroundTrans);
			results[3] = ShapeShadowShow.Equals(comparisonBackgroundStyle.ShapeShadowShow);
			results[4] = ShapeShadowType.Equals(comparisonBackgroundStyle.ShapeShadowType);
			results[5] = string.Equals(ShadowBackground, comparisonBackgroundStyle.ShadowBackground);
			results[6] = string.Equals(FillBackground, comparisonBackgroundStyle.FillBackground);
			return BoolArrays.AllTrue(results);
		}

		public override int GetHashCode()
		{
			// Each step adds one value and multiplies by 23, with null strings adding 0; for a
			// null BackgroundColor the first step gives 391 * 23 = 8993.
			int hash = (391 + ((BackgroundColor != null) ? BackgroundColor.GetHashCode() : 0)) * 23;
			hash = (hash + FillPattern.GetHashCode()) * 23;
			// Transparency is left out of the hash because Equals compares it within a tolerance.
			hash = hash * 23;
			hash = ((hash + ShapeShadowShow.GetHashCode()) * 23 + ShapeShadowType.GetHashCode()) * 23;
			hash = (hash + ((ShadowBackground != null) ? ShadowBackground.GetHashCode() : 0)) * 23;
			return hash + ((FillBackground != null) ? FillBackground.GetHashCode() : 0);
		}
	}
}
