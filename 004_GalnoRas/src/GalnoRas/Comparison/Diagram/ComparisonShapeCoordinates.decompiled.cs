/*
 * Holds one shape's placement: size, pin point, local pin, flips, rotation angle, the Del flag and
 * a resize mode, all as plain get/set properties with no validation. The style comparer reaches
 * its Equals when it compares XForm values with object.Equals. There, doubles match when
 * ValueHelpers2.AreNearlyEqual accepts them, and the resize mode and flags must match by their own
 * Equals. The comparer's pin-tolerance check instead reads these properties by reflection and
 * compares the boxed values exactly, so the two checks can disagree on the same pair.
 */
using System;

namespace GalnoRas.Comparison.Diagram
{
	internal class ComparisonShapeCoordinates : IShapeCoordinates, IShapeGeometry, ComparisonStyle2
	{
		private IResizeMode resizeValue;

		private double height;

		private double width;

		private double pinX;

		private double pinY;

		private double locPinX;

		private double locPinY;

		private IFlag flipX;

		private IFlag flipY;

		private double angle;

		private IFlag del;

		public IResizeMode ResizeValue
		{
			get
			{
				return resizeValue;
			}
			set
			{
				resizeValue = value;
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

		public double PinX
		{
			get
			{
				return pinX;
			}
			set
			{
				pinX = value;
			}
		}

		public double PinY
		{
			get
			{
				return pinY;
			}
			set
			{
				pinY = value;
			}
		}

		public double LocPinX
		{
			get
			{
				return locPinX;
			}
			set
			{
				locPinX = value;
			}
		}

		public double LocPinY
		{
			get
			{
				return locPinY;
			}
			set
			{
				locPinY = value;
			}
		}

		public IFlag FlipX
		{
			get
			{
				return flipX;
			}
			set
			{
				flipX = value;
			}
		}

		public IFlag FlipY
		{
			get
			{
				return flipY;
			}
			set
			{
				flipY = value;
			}
		}

		public double Angle
		{
			get
			{
				return angle;
			}
			set
			{
				angle = value;
			}
		}

		public IFlag Del
		{
			get
			{
				return del;
			}
			set
			{
				del = value;
			}
		}

		public override bool Equals(object obj)
		{
			// Comparing runtime types rather than using a type test means an instance of a derived
			// type never equals a base instance, which keeps the comparison symmetric.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			ComparisonShapeCoordinates other = (ComparisonShapeCoordinates)obj;
			// All eleven checks are filled in before the result is taken, so every member is
			// compared even after an earlier mismatch. ResizeValue, FlipX, FlipY and Del on this
			// instance must be non-null, or the call throws NullReferenceException.
			bool[] checks = new bool[11];
			checks[0] = ResizeValue.Equals(other.ResizeValue);
			checks[1] = ValueHelpers2.AreNearlyEqual(Height, other.Height);
			checks[2] = FlipX.Equals(other.FlipX);
			checks[3] = FlipY.Equals(other.FlipY);
			checks[4] = ValueHelpers2.AreNearlyEqual(Width, other.Width);
			checks[5] = ValueHelpers2.AreNearlyEqual(PinX, other.PinX);
			checks[6] = ValueHelpers2.AreNearlyEqual(PinY, other.PinY);
			checks[7] = ValueHelpers2.AreNearlyEqual(LocPinX, other.LocPinX);
			checks[8] = ValueHelpers2.AreNearlyEqual(LocPinY, other.LocPinY);
			checks[9] = ValueHelpers2.AreNearlyEqual(Angle, other.Angle);
			checks[10] = Del.Equals(other.Del);
			// Equal only when every entry is true, so a single differing pin, size or flag makes
			// the whole result false.
			return BoolArrays.AllTrue(checks);
		}

		public override int GetHashCode()
		{
			// Seeded with 391 and multiplied by 23 after each member, so reordering these lines
			// changes every hash. Overflow wraps in the default unchecked context. The sizes, pins
			// and angle are left out because Equals compares them within a tolerance.
			int hash = 391;
			hash = (hash + ResizeValue.GetHashCode()) * 23;
			hash = (hash + FlipX.GetHashCode()) * 23;
			hash = (hash + FlipY.GetHashCode()) * 23;
			return hash + Del.GetHashCode();
		}
	}
}
