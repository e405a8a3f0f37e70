/*
 * Sets up a fixed instance of its base class with the parameters 163, 3, 6 and 7 and with four
 * big-number values built from pooled strings. It creates its elements as ElementRecord and its
 * points as igy, and its getters report constant answers. Pack copies the two coordinates of each
 * point into a flat ulong array wrapped in a VertexBatch.
 */
namespace Aspose.Cells.GridDesktop
{
	sealed class PathShape : BlockCipherBase
	{
		protected readonly igy owner;
		private static readonly FieldElement2[] defaultElements = new FieldElement2[] {new ElementRecord(BigNumber2.anva)};
		public PathShape() : base(163, 3, 6, 7)
		{
			// The owner point is built with null for both coordinates, and Context returns this
			// same object.
			owner = new igy((FieldContext) this, (FieldElement2) null, (FieldElement2) null);
			this.bhhv = this.Wrap(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188317775))));
			this.bhhw = this.Wrap(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188318112))));
			this.bhhx = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188318208)));
			this.bhhy = BigNumber2.anvb;
			this.bhhz = 6;
		}
		protected override FieldContext CreateInstance()
		{
			return new PathShape();
		}
		/// <summary>
		/// Only code 6 is supported; every other value yields false.
		/// </summary>
		public override bool IsSupported(int code)
		{
			if (code == 6)
			{
				return true;
			}
			return false;
		}
		public override IPoint Context()
		{
			return owner;
		}
		public override int Code()
		{
			return 163;
		}
		public override FieldElement2 Wrap(BigNumber2 value)
		{
			return new ElementRecord(value);
		}
		protected internal override IPoint Combine(FieldElement2 x, FieldElement2 y, bool compressed)
		{
			return new igy(this, x, y, compressed);
		}
		protected internal override IPoint CombineWithExtras(FieldElement2 x, FieldElement2 y, FieldElement2[] extras, bool compressed)
		{
			return new igy(this, x, y, extras, compressed);
		}
		public override bool IsEmpty()
		{
			return false;
		}
		/// <summary>
		/// GetCode, GetMinCount, GetMaxCount and GetDefaultWidth return the same constants passed
		/// to the base constructor.
		/// </summary>
		public int GetCode()
		{
			return 163;
		}
		public bool IsHollow()
		{
			return false;
		}
		public int GetMinCount()
		{
			return 3;
		}
		public int GetMaxCount()
		{
			return 6;
		}
		public int GetDefaultWidth()
		{
			return 7;
		}
		public override Buffers Pack(IPoint[] points, int offset, int count)
		{
			// Six ulongs are reserved per point, three per coordinate, so a count of 4 needs 24
			// entries. position advances by 3 after each qjf call.
			ulong[] data = new ulong[count * 3 * 2];
			int position = 0;
			for (int i = 0; i < count; i++)
			{
				// points is read from offset onward, so offset + count must not exceed its length.
				IPoint point = points[offset + i];
				ArrayOps3.qjf(((ElementRecord) point.brqz()).bgwk, 0, data, position);
				position += 3;
				ArrayOps3.qjf(((ElementRecord) point.brra()).bgwk, 0, data, position);
				position += 3;
			}
			return new PathShape.VertexBatch(this, data, count);
		}
		/// <summary>
		/// Keeps the packed array, the point count and the shape that produced them.
		/// </summary>
		private sealed class VertexBatch : DataSourceBase
		{
			private readonly PathShape parent;
			private readonly ulong[] values;
			private readonly int count;
			internal VertexBatch(PathShape parent, ulong[] values, int count)
			{
				this.parent = parent;
				this.values = values;
				this.count = count;
			}
		}
	}
}
