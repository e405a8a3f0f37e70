using System;

/// <summary>
/// This class provides encoder to write data using LZW algorithm.
/// </summary>
/// <seealso cref="LzwCoder" />
/// <seealso cref="IBufferPipeline" />
/// <seealso cref="SelneNo.IAdvancedBufferProcessor" />
internal abstract partial class LzwEncoder : LzwCoder, IBufferPipeline, SelneNo.IAdvancedBufferProcessor, SelneNo.IBufferProcessor
{
	/// <summary>
	/// Container to hold current and parent char data during string tabular search
	/// </summary>
	internal struct SearchResult
	{
		/// <summary>
		/// Node is a stringTable offset, Position is the buffer index where matching stopped, and
		/// Distance is the summed color distance.
		/// </summary>
		public int Node, Position;
		public ulong Distance;
	}

	/// <summary>
	/// Container for cluster distance computation
	/// </summary>
	internal struct ColorOffset
	{
		/// <summary>
		/// Signed per-channel error carried along a string of merged colors.
		/// </summary>
		public short Red, Green, Blue;
	}
	private readonly int distanceThreshold;
	/// <summary>
	/// No byte value equals -1, so by default no index is treated as transparent.
	/// </summary>
	private readonly int alphaMask = -1;
	private readonly SelneNo.IColorPalette palette;
	private int codeCount = -1;
	private readonly int maxCode;
	private readonly int rootCount;
	private readonly int entrySize;
	private int[] stringTable;
	protected int nextEntryOffset;
	protected int currentOffset = -1;

	/// <summary>
	/// Outputs the specified code.
	/// </summary>
	/// <param name="code">The code.</param>
	protected abstract void OutputCode(int code);

	/// <summary>
	/// Initializes a new instance of the <see cref="LzwEncoder" /> class.
	/// </summary>
	/// <param name="tableSize">Size of the table.</param>
	/// <param name="encoderType">Type of the encoder.</param>
	protected LzwEncoder(int tableSize, EncoderKind encoderType)
		: base(tableSize, encoderType)
	{
		// Each entry has entrySize ints: slot 0 holds the code and slot c+1 holds the relative
		// offset to the child for byte c. With TableSize 8 that gives 256 roots and 257 ints per
		// entry.
		rootCount = 1 << TableSize;
		entrySize = rootCount + 1;
		maxCode = ComputeMaxCode(12);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="LzwEncoder" /> class.
	/// </summary>
	/// <param name="tableSize">Size of the table.</param>
	/// <param name="encoderType">Type of the encoder.</param>
	/// <param name="distanceThreshold">Pixel groping threshold distance</param>
	/// <param name="palette">Palette to calculate pixel distance</param>
	/// <param name="alphaMask">Mask for alpha channel bits</param>
	protected LzwEncoder(int tableSize, EncoderKind encoderType, int distanceThreshold, SelneNo.IColorPalette palette, int alphaMask)
		: this(tableSize, encoderType)
	{
		// The accepted range is 0..1000, scaled by 10, so 50 becomes 500 and is compared with
		// squared distances. A value of 0 keeps the exact path.
		if (distanceThreshold < 0 || distanceThreshold > 1000)
			throw new ArgumentException("Distance threshold way off");
		this.distanceThreshold = (int)(distanceThreshold * 10d);
		this.palette = palette;
		this.alphaMask = alphaMask;
	}

	/// <summary>
	/// Flushes the pending codes and resets the encoder state.
	/// </summary>
	public virtual void Flush()
	{
		// Resetting currentOffset makes the next ProcessBuffer emit a clear code and start a new
		// string.
		__n961f4beda49bb67f5deb1483();
		FlushCodes();
		currentOffset = -1;
	}

	/// <summary>
	/// Outputs the code of the current string.
	/// </summary>
	/// <param name="value">The value.</param>
	public virtual void Configure(int value)
	{
		// value is unused. Requires an open string, that is, currentOffset not -1.
		OutputCode(stringTable[currentOffset]);
	}

	/// <summary>
	/// Encodes the data.
	/// </summary>
	/// <param name="buf">The buf.</param>
	/// <param name="pixCount">The pix count.</param>
	public void Encode(byte[] buf, int pixCount)
	{
		ProcessBuffer(buf, pixCount);
	}

	/// <summary>
	/// Processes the next bitmap buffer.
	/// </summary>
	/// <param name="buffer">The buffer.</param>
	/// <param name="lineSize">Size of the line.</param>
	/// <exception cref="System.ArgumentNullException">bufffer</exception>
	/// <exception cref="SelneNo.CoreExceptions.Compressors.LzwCompressorException">Out of dictionary or clear code not assigned;stream is totally corrupted</exception>
	public virtual void ProcessBuffer(byte[] buffer, int lineSize)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException("bufffer");
		}

		// Encoding is refused while codeCount is still at its initial -1.
		if (codeCount == -1)
		{
			throw new SelneNo.CoreExceptions.Compressors.LzwCompressorException(
				"Out of dictionary or clear code not assigned;stream is totally corrupted");
		}

		if (lineSize <= 0)
		{
			return;
		}

		int c;
		int i = 0;
		// The open string survives between calls through currentOffset, so a line may be fed in
		// pieces. lineSize > 0 was checked above, so buffer[0] exists.
		if (currentOffset == -1)
		{
			OutputCode(ClearCode);
			currentOffset = buffer[0] * entrySize;
			i = 1;
		}

		var interruptMonitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;

		int n;
		var current = currentOffset;
		var theTable = stringTable;
		if (EncoderType == EncoderKind.Lossy && distanceThreshold > 0)
		{
			// find similar colors
			var thisClust = new ColorOffset();
			var first = true;
			SearchResult res;
			for (n = 0; ;)
			{
				// The first pass starts at i. Later passes start after n, because buffer[n] has
				// just become the new one-byte root.
				var p = first ? i : (n + 1);
				first = false;
				res = FindBestMatch(buffer, lineSize, p, current, 0, thisClust);
				n = res.Position;
				// When matching reaches the end, the string stays open for the next call rather
				// than being emitted.
				if (n >= lineSize)
					break;
				c = buffer[n];
				// Adds the unmatched byte as a child of the matched node, emits the matched node's
				// code, and starts again from that byte's root.
				var off = res.Node + c + 1;
				var id = nextEntryOffset - off;
				theTable[off] = id;
				theTable[nextEntryOffset] = IndexShift + codeCount++;
				nextEntryOffset = (rootCount + codeCount) * entrySize;
				OutputCode(theTable[res.Node]);
				if (codeCount > GetBitOffset())
					IncreaseCodeSize();
				else if (codeCount == maxCode)
				{
					OutputCode(ClearCode);
					__n961f4beda49bb67f5deb1483();
				}
				// store as the refpix
				current = (c * entrySize);
			}

			// Keeps the matched but not yet emitted string as the current one.
			current = res.Node;
		}
		else
		{
			// simple exact search
			while (i < lineSize)
			{
				if (interruptMonitor != null && interruptMonitor.IsInterrupted)
				{
					throw new SelneNo.CoreExceptions.OperationInterruptedException(StringDecoder.DecodeString(312610945));
				}

				c = buffer[i];

				// A slot value of 0 means no child. Otherwise it is the offset from the slot to
				// the child entry.
				int offsetOfNextChar = current + c + 1;

				// Check if next character is in the table and next char exists
				int offsetOfData = theTable[offsetOfNextChar];
				if (offsetOfData != 0)
				{
					// Set the next search character with offset from the char location which used to obtain the next char  
					current = offsetOfNextChar + offsetOfData;
				}
				else
				{
					// Links the new entry, stores its code and advances nextEntryOffset to the
					// next free entry.
					int ptr = nextEntryOffset - offsetOfNextChar;
					theTable[offsetOfNextChar] = ptr;
					theTable[nextEntryOffset] = IndexShift + codeCount++;
					nextEntryOffset = (rootCount + codeCount) * entrySize;
					OutputCode(theTable[current]);

					// The code width grows past GetBitOffset. At maxCode a clear code is written
					// and the table is refilled.
					if (codeCount > GetBitOffset())
					{
						IncreaseCodeSize();
					}
					else if (codeCount == maxCode)
					{
						OutputCode(ClearCode);
						__n961f4beda49bb67f5deb1483();
					}

					// Set the length of the string to search to a next character
					current = c * entrySize;
				}

				i++;
			}
		}

		currentOffset = current;
	}

	/// <summary>
	/// Finishes the row.
	/// </summary>
	/// <exception cref="System.NotSupportedException"></exception>
	public virtual void FinishRow()
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Finishes the rows.
	/// </summary>
	/// <param name="lastRow">The last row.</param>
	/// <exception cref="System.NotSupportedException"></exception>
	public virtual void FinishRows(int lastRow)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Fills the table.
	/// </summary>
	protected override void __n961f4beda49bb67f5deb1483()
	{
		base.__n961f4beda49bb67f5deb1483();
		__n0220947b93beeda162543b5a();
	}

	/// <summary>
	/// Computes the square color distance., decently fast. Alpha allowed to differ well by full range, contributes half to lesser channels
	/// </summary>
	/// <param name="c1">The first color</param>
	/// <param name="c2">The second color</param>
	/// <param name="nullA">suppress comparison if first is nullable</param>
	/// <param name="nullB">suppress comparison if second is nullable</param>
	/// <param name="pparOffset">rest vs. actual distance</param>
	/// <returns>
	/// The computed square distance
	/// </returns>
	private static uint ComputeDistance(int c1, int c2, bool nullA, bool nullB, ColorOffset pparOffset)
	{
		// Exactly one transparent index gives 0x2000000, above the largest scaled threshold of
		// 10000, so it never merges. Both transparent gives 0. Only the low 24 bits are compared.
		if (nullA != nullB)
			return 0x2000000;
		if (nullA)
			return 0;

		var a0 = (c1 >> 16) & 255;
		var a1 = (c1 >> 8) & 255;
		var a2 = (c1 >> 0) & 255;

		var b0 = (c2 >> 16) & 255;
		var b1 = (c2 >> 8) & 255;
		var b2 = (c2 >> 0) & 255;

		var d0 = (a0 - b0) + pparOffset.Red;
		var d1 = (a1 - b1) + pparOffset.Green;
		var d2 = (a2 - b2) + pparOffset.Blue;

		var thalf0 = ((a0 - b0) + (pparOffset.Red / 2));
		var thalf1 = ((a1 - b1) + (pparOffset.Green / 2));
		var thalf2 = ((a2 - b2) + (pparOffset.Blue / 2));

		var diff = (uint)(d0 * d0 + d1 * d1 + d2 * d2);
		var half = (uint)(thalf0 * thalf0 + thalf1 * thalf1 + thalf2 * thalf2);

		// Returns the smaller of the sums using the full offset and the half offset. Example: Red
		// diff 10 with offset -8 gives 4 against 36, so 4.
		return diff >= half ? half : diff;
	}

	private static ColorOffset ComputeOffset(int c1, int c2, bool nullA, bool nullB, ColorOffset pOffset)
	{
		if (nullA || nullB)
		{
			return new ColorOffset();
		}

		var a0 = (c1 >> 16) & 255;
		var a1 = (c1 >> 8) & 255;
		var a2 = (c1 >> 0) & 255;

		var b0 = (c2 >> 16) & 255;
		var b1 = (c2 >> 8) & 255;
		var b2 = (c2 >> 0) & 255;

		// Three quarters of the earlier error is carried, so it decays along the string: diff 8
		// with prior 4 gives 8+3=11.
		return new ColorOffset()
		{
			Red = (short)((a0 - b0) + (pOffset.Red * 3 / 4)),
			Green = (short)((a1 - b1) + (pOffset.Green * 3 / 4)),
			Blue = (short)((a2 - b2) + (pOffset.Blue * 3 / 4))
		};
	}

	/// <summary>
	/// DFS search that finds the best similarclusterI tree below the stringTable node
	/// </summary>
	/// <param name="src">The source data</param>
	/// <param name="maxsrc">The maximum src</param>
	/// <param name="pos">The position</param>
	/// <param name="parent">The parent</param>
	/// <param name="sparDist">Global distance</param>
	/// <param name="pOffset">Offset for all components to decide along the way how valuable it is</param>
	/// <returns>
	/// Best search result terminal node
	/// </returns>
	private SearchResult FindBestMatch(byte[] src, int maxsrc, int pos, int parent, ulong sparDist, in ColorOffset pOffset)
	{
		int m;

		var res = new SearchResult
		{
			Node = parent,
			Position = pos,
			Distance = sparDist
		};
		// Past the end, the parent is returned unchanged as the match.
		if (pos > maxsrc - 1)
			return res;

		var prevchar = src[pos];
		var parentValue = palette.GetArgb32Color(prevchar);
		for (m = 1; m < entrySize; m++)
		{
			var nextOne = stringTable[parent + m];
			if (nextOne == 0)
				continue;
			var nextOffset = parent + m + nextOne;
			var nextm = m - 1;
			var spnextval = palette.GetArgb32Color(nextm);

			// The same index costs nothing. Each step is checked against the threshold on its own,
			// not the running sum.
			var d = prevchar == nextm ? 0 : ComputeDistance(parentValue, spnextval, prevchar == alphaMask, nextm == alphaMask, pOffset);
			if (d > distanceThreshold)
				continue;
			// we're matching (too) valuable now
			var cOffset = ComputeOffset(parentValue, spnextval, prevchar == alphaMask, nextm == alphaMask, pOffset);

			var newres = FindBestMatch(src, maxsrc, pos + 1, nextOffset, sparDist + d, cOffset);
			// A longer match wins, then a lower total distance. On a full tie the lower byte value
			// stays.
			if (newres.Position > res.Position || (newres.Position == res.Position && newres.Distance < res.Distance))
			{
				res = newres;
			}
		}

		return res;
	}
}
