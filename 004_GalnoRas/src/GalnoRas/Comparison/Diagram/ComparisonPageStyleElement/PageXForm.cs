using System;

namespace GalnoRas.Comparison.Diagram.ComparisonPageStyleElement
{
	internal class PageXForm : IXForm, IShapeGeometry, ComparisonStyle2
	{
		public IResizeMode ResizeValue
		{
			get;
			set;
		}

		public double Height
		{
			get;
			set;
		}

		public double Width
		{
			get;
			set;
		}

		public double PinX
		{
			get;
			set;
		}

		public double PinY
		{
			get;
			set;
		}

		public double LocPinX
		{
			get;
			set;
		}

		public double LocPinY
		{
			get;
			set;
		}

		public IFlag FlipX
		{
			get;
			set;
		}

		public IFlag FlipY
		{
			get;
			set;
		}

		public double Angle
		{
			get;
			set;
		}

		public IFlag Del
		{
			get;
			set;
		}

		/// <summary>
		/// Height and Width take no part in equality, so transforms that differ only in size are
		/// equal; pins and angle match within the near-equality tolerance.
		/// </summary>
		public override bool Equals(object obj)
		{
			if ((object)obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			PageXForm pageXForm = (PageXForm)obj;
			return BoolArrays.AllTrue(new bool[] { ResizeValue.Equals(pageXForm.ResizeValue), ValueHelpers2.AreNearlyEqual(PinX, pageXForm.PinX), ValueHelpers2.AreNearlyEqual(PinY, pageXForm.PinY), ValueHelpers2.AreNearlyEqual(LocPinX, pageXForm.LocPinX), ValueHelpers2.AreNearlyEqual(LocPinY, pageXForm.LocPinY), FlipX.Equals(pageXForm.FlipX), FlipY.Equals(pageXForm.FlipY), ValueHelpers2.AreNearlyEqual(Angle, pageXForm.Angle), Del.Equals(pageXForm.Del) });
		}

		public override int GetHashCode()
		{
			// Hashes the fields that Equals compares exactly, in the same order, with seed 6749 and
			// multiplier 397. The pins and the angle, which Equals compares within a tolerance, are
			// left out, and so is size.
			return ((((((6749 ^ ResizeValue.GetHashCode()) * 397) ^ FlipX.GetHashCode()) * 397) ^ FlipY.GetHashCode()) * 397) ^ Del.GetHashCode();
		}
	}
}
