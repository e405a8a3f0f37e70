	/*
	 * Hands out a byte array drawn from a RandomSource3 through RandomSource3.agec. The source and
	 * byte count come from a BitLayout, passed either through Bind or built by GetBytes on its
	 * first call from blockSize. Initialize runs once on either path, because both clear pending
	 * first.
	 */
	using Aspose.Cells;
	using System;
	using Aspose.Cells.GridDesktop;

	internal class BlockStreamBase2
	{
		protected internal RandomSource3 source;

		protected internal int ByteCount;

		private int blockSize;

		private bool pending = true;

		public BlockStreamBase2()
		{
		}

		internal BlockStreamBase2(int blockSize)
		{
			if (blockSize < 1)
			{
				throw new ArgumentException(StringPool.Lookup(-188389639), StringPool.Lookup(-188389727));
			}
			this.blockSize = blockSize;
		}

		public int GetBlockSize()
		{
			return blockSize;
		}

		public void Bind(BitLayout layout)
		{
			if (layout == null)
			{
				throw new ArgumentNullException(StringPool.Lookup(-188389718));
			}
			pending = false;
			Initialize(layout);
		}

		protected virtual void Initialize(BitLayout layout)
		{
			source = layout.ajgq();
			// Rounds up to whole groups of eight: 12 gives (12+7)/8 = 2, 16 gives 2, 17 gives 3.
			ByteCount = (layout.ajgr() + 7) / 8;
		}

		public byte[] GetBytes()
		{
			// Runs only when Bind was never called. The parameterless constructor leaves blockSize
			// at 0, so that path throws here.
			if (pending)
			{
				if (blockSize < 1)
				{
					throw new InvalidOperationException(StringPool.Lookup(-188389697));
				}
				pending = false;
				Initialize(new BitLayout(new RandomSource3(), blockSize));
			}
			return BuildBytes();
		}

		protected virtual byte[] BuildBytes()
		{
			return RandomSource3.agec(source, ByteCount);
		}
	}
