/*
 * Default counter-set base whose accessors return the stored startIndex, endIndex or level, or
 * fixed constants. The point variants set a point to (0, 0) or (1, 1). Derived classes fill the
 * three protected internal fields and implement the abstract accumulate, merge and scale members.
 */
using System;

namespace ZenbeMex.Internal
{
	internal abstract class SequenceBase2 : IExtendedCounterSet, ICounterSet
	{
		protected SequenceBase2()
		{
		}

		public virtual int Measure()
		{
			return this.startIndex;
		}

		public virtual int Offset()
		{
			return this.endIndex;
		}

		public virtual int Resize()
		{
			return this.startIndex;
		}

		public virtual int Clip()
		{
			return this.endIndex;
		}

		public virtual int Scale()
		{
			return this.startIndex;
		}

		public virtual int Rotate()
		{
			return this.endIndex;
		}

		public virtual int Skew()
		{
			return this.level;
		}

		public virtual int Fill()
		{
			return 0;
		}

		public virtual int Stroke()
		{
			return 0;
		}

		public virtual int Warp()
		{
			return 0;
		}

		public virtual int Reset()
		{
			return 0;
		}

		public virtual int Flush()
		{
			return 0;
		}

		public virtual int Measure(int d)
		{
			return 1;
		}

		public virtual int Offset(int d)
		{
			return 1;
		}

		/// <summary>
		/// Only d == 0 is accepted, and any other value throws InvalidOperationException; e is
		/// ignored.
		/// </summary>
		public virtual int Measure(int d, int e)
		{
			if (d != 0)
			{
				throw new InvalidOperationException(StringTable2.Lookup(-2076505730));
			}
			return this.startIndex;
		}

		public virtual int Offset(int d, int e)
		{
			if (d != 0)
			{
				throw new InvalidOperationException(StringTable2.Lookup(-2076505730));
			}
			return this.endIndex;
		}

		public virtual int Resize(int d)
		{
			return this.startIndex;
		}

		public virtual int Clip(int d)
		{
			return this.endIndex;
		}

		/// <summary>
		/// Only the pair (0, 0) is accepted, as a no-op; any other pair throws ArgumentException.
		/// </summary>
		public virtual void Resize(int d, int e)
		{
			if (d != 0 || e != 0)
			{
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// Throws InvalidDocumentStateException unless a subclass overrides it.
		/// </summary>
		public virtual void Commit()
		{
			throw new InvalidDocumentStateException();
		}

		/// <summary>
		/// A null point yields a new (0, 0). Otherwise the caller's instance is zeroed in place and
		/// returned, so the caller's object changes.
		/// </summary>
		public virtual GridPoint2 Measure(GridPoint2 point)
		{
			if (point == null)
			{
				return new GridPoint2(0, 0);
			}
			point.X = 0;
			point.Y = 0;
			return point;
		}

		public virtual int Rotate(int d)
		{
			return 0;
		}

		public virtual int Skew(int d)
		{
			return 0;
		}

		/// <summary>
		/// Same pattern as Measure(GridPoint2), but the point is set to (1, 1).
		/// </summary>
		public virtual GridPoint2 Offset(GridPoint2 point)
		{
			if (point == null)
			{
				return new GridPoint2(1, 1);
			}
			point.X = 1;
			point.Y = 1;
			return point;
		}

		public virtual int Release()
		{
			return 1;
		}

		public abstract void Accumulate();

		public abstract bool Merge(int cellIndex);

		public abstract int Accumulate(int cellIndex);

		public abstract PixelFormatBase Accumulate(PixelFormatBase result, int cellIndex);

		public abstract int Scale(int d);

		public abstract PixelFormatBase Merge(PixelFormatBase result, int cellIndex);

		/// <summary>
		/// Returned by Measure, Resize, Scale and the two-argument Measure; derived classes must
		/// set it.
		/// </summary>
		protected internal int startIndex;

		protected internal int endIndex;

		protected internal int level;
	}
}
