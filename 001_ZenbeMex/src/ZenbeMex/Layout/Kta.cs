/*
 * Holds an integer clamped to 0–255 that counts as empty when it is zero. Copies are shallow
 * member-wise clones.
 */
namespace ZenbeMex.Layout
{
	internal sealed class Kta : pP
	{
		public Kta()
		{
		}

		public override int GetHashCode()
		{
			return this.value.GetHashCode();
		}

		internal int c()
		{
			return this.value;
		}

		internal void d(int value)
		{
			// Out-of-range input is clamped rather than rejected: 300 becomes 255, and -5 becomes
			// 0.
			this.value = ((value > 255) ? 255 : ((value < 0) ? 0 : value));
		}

		public bool pP1RIa()
		{
			return false;
		}

		internal bool b()
		{
			return this.value == 0;
		}

		public pP pP1RIb()
		{
			return (pP)base.MemberwiseClone();
		}

		private int value;
	}
}
