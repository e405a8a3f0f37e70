/*
 * Holds a page's scale, shadow, visibility and background settings and decides whether two such
 * sets match. Equals checks ten values, the interface-typed ones through their own Equals and the
 * doubles through ValueHelpers2.AreNearlyEqual. GetHashCode uses only three of the interface-typed
 * values, so pages whose doubles differ slightly can still share a hash.
 */
using System;

namespace GalnoRas.Comparison.Diagram.ComparisonPageStyleElement
{
	internal class ComparisonPageProperties : IPageSettings, ComparisonStyle2
	{
		public IDrawingResizeType DrawingResizeTypeValue
		{
			get;
			set;
		}

		public double DrawingScaleValue
		{
			get;
			set;
		}

		public IDrawingScaleType DrawingScaleTypeValue
		{
			get;
			set;
		}

		public double PageScaleValue
		{
			get;
			set;
		}

		/// <summary>
		/// HaveBackPage, BackPage and Background are stored but not compared, so two pages that
		/// differ only in these count as equal.
		/// </summary>
		public bool HaveBackPage
		{
			get;
			set;
		}

		public ComparisonNodeBase BackPage
		{
			get;
			set;
		}

		public double ShadowObliqueAngleValue
		{
			get;
			set;
		}

		public double ShadowOffsetXValue
		{
			get;
			set;
		}

		public double ShadowOffsetYValue
		{
			get;
			set;
		}

		public double ShadowScaleFactorValue
		{
			get;
			set;
		}

		public IShadowType ShadowTypeValue
		{
			get;
			set;
		}

		public IUIVisibility UIVisibilityValue
		{
			get;
			set;
		}

		public IFlag Background
		{
			get;
			set;
		}

		/// <summary>
		/// The exact type check means an instance of a derived class never equals a base one, and
		/// the reverse.
		/// </summary>
		public override bool Equals(object obj)
		{
			if ((object)obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			ComparisonPageProperties comparisonPageProperties = (ComparisonPageProperties)obj;
			// The array is built in full before the results are combined, so all ten comparisons
			// run, with none of the short-circuiting of the && chains elsewhere.
			return BoolArrays.AllTrue(new bool[] { DrawingResizeTypeValue.Equals(comparisonPageProperties.DrawingResizeTypeValue), ValueHelpers2.AreNearlyEqual(DrawingScaleValue, comparisonPageProperties.DrawingScaleValue), DrawingScaleTypeValue.Equals(comparisonPageProperties.DrawingScaleTypeValue), ValueHelpers2.AreNearlyEqual(PageScaleValue, comparisonPageProperties.PageScaleValue), ValueHelpers2.AreNearlyEqual(ShadowObliqueAngleValue, comparisonPageProperties.ShadowObliqueAngleValue), ValueHelpers2.AreNearlyEqual(ShadowOffsetXValue, comparisonPageProperties.ShadowOffsetXValue), ValueHelpers2.AreNearlyEqual(ShadowOffsetYValue, comparisonPageProperties.ShadowOffsetYValue), ValueHelpers2.AreNearlyEqual(ShadowScaleFactorValue, comparisonPageProperties.ShadowScaleFactorValue), ShadowTypeValue.Equals(comparisonPageProperties.ShadowTypeValue), UIVisibilityValue.Equals(comparisonPageProperties.UIVisibilityValue) });
		}

		public override int GetHashCode()
		{
			// Covers the fields of Equals except UI visibility and the double values, which Equals
			// compares within a tolerance; the back page fields are left out here as well.
			return ((((6749 ^ DrawingResizeTypeValue.GetHashCode()) * 397) ^ DrawingScaleTypeValue.GetHashCode()) * 397) ^ ShadowTypeValue.GetHashCode();
		}
	}
}
