/*
 * Pairs an inner handle with an indexed source whose count acts as a multiplier. Bounds come
 * straight from the inner handle, while the scaled size multiplies the inner size by that count.
 * Equality and hashing depend on both parts.
 */
using System;

internal sealed class ScaledLayout : IntSetMap, ILayout, Handle
	{
		protected readonly Handle inner;
		protected readonly IIndexedSource scale;

		#region Конструктор

		internal ScaledLayout(Handle colorStop, IIndexedSource fill)
		{
			inner = colorStop;
			scale = fill;
		}

		#endregion

		[System.Runtime.CompilerServices.SpecialName]
		public BigNumber2 GetBounds()
		{
			return inner.GetBounds();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetScaledSize()
		{
			// The inner size is multiplied by the scale count, for example 8 × 3 = 24.
			return inner.GetScaledSize() * scale.GetCount();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public Handle GetInner()
		{
			return inner;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetScaleFactor()
		{
			return scale.GetCount();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public IIndexedSource GetScale()
		{
			return scale;
		}

		#region Equality members

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
				return true;

			ScaledLayout other = obj as ScaledLayout;
			if (other == null)
				return false;

			// Two instances are equal when both the inner handles and the scale sources are equal;
			// other types never compare equal.
			return inner.Equals(other.inner) &&
			       scale.Equals(other.scale);
		}

		public override int GetHashCode()
		{
			// Rotating the scale hash by 16 bits before XOR keeps equal inner and scale hashes
			// from cancelling to zero.
			return inner.GetHashCode() ^ BitOperations.RotateLeft(scale.GetHashCode(), 16);
		}

		#endregion
	}
