using System;

namespace GalnoRas.Comparison.Diagram.ComparisonPageStyleElement
{
	internal class ComparisonPageCoordinates : ICoordinates, ComparisonStyle2
	{
		private IXForm xForm;

		private IPageOrientation pageOrientation;

		private double height;

		private double width;

		internal ComparisonPageCoordinates()
		{
			XForm = new PageXForm();
		}

		public IXForm XForm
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

		public IPageOrientation PageOrientation
		{
			get
			{
				return pageOrientation;
			}
			set
			{
				pageOrientation = value;
			}
		}

		public double Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		public double Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		/// <summary>
		/// Equal only for the exact same runtime type, equal transform and orientation, and height
		/// and width within the near-equality tolerance.
		/// </summary>
		public override bool Equals(object obj)
		{
			if ((object)obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			ComparisonPageCoordinates comparisonPageCoordinates = (ComparisonPageCoordinates)obj;
			if (XForm.Equals(comparisonPageCoordinates.XForm) && PageOrientation.Equals(comparisonPageCoordinates.PageOrientation) && ValueHelpers2.AreNearlyEqual(Height, comparisonPageCoordinates.Height))
			{
				return ValueHelpers2.AreNearlyEqual(Width, comparisonPageCoordinates.Width);
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Seed 6749 and multiplier 397 mix the fields in order, and a null transform counts as
			// 0, so the first step then gives 6749 * 397 = 2679353. Height and width are left out
			// because Equals compares them within a tolerance.
			return ((6749 ^ ((XForm != null) ? XForm.GetHashCode() : 0)) * 397) ^ PageOrientation.GetHashCode();
		}
	}
}
