/*
 * Holds a byte array and offers it as a single entry provider built over that same array. The
 * array reference is stored as passed in, not copied.
 */
using System.Collections.Generic;

internal sealed class ByteContentSource : FontSourceBase2
	{
		private readonly byte[] data;

		public ByteContentSource(byte[] A_0)
		{
			this.data = A_0;
		}

		public ByteContentSource(byte[] A_0, int A_1)
			: base(A_1)
		{
			this.data = A_0;
		}

		public byte[] GetData()
		{
			return this.data;
		}

		public override IEnumerable<IEntryProvider> __n0d97debae13647f96895b576()
		{
			return new IEntryProvider[1]
			{
				new cjf(this.data)
			};
		}
	}
