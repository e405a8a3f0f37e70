/*
 * Encodes bytes against a trie of codes stored in one int array, handing each output code to
 * EnqueueSymbol. Each node spans stride ints: slot 0 holds its code and slot s+1 holds a relative
 * offset to the child for symbol s, with 0 meaning none. Flush2 builds the table and must run
 * before WriteBytes; the node reached is kept in state between writes, and Seek emits its code. In
 * Lossy mode with a positive tolerance, a symbol may follow a child whose palette color is close
 * enough, which gives longer matches at some color error.
 */
using System;

internal abstract partial class MatchEncoderBase : BaseCoder, IStreamController, IFlushable, IByteWriter
{
	internal struct ColorDelta
	{
		public short Red;

		public short Green;

		public short Blue;
	}

	internal struct MatchResult
	{
		public int Node;

		public int Position;

		public ulong Cost;
	}

	/// <summary>
	/// Largest accepted squared color distance per step: tolerance times 10, so from 0 to 10000.
	/// </summary>
	private readonly int maxError;

	private readonly ColorPalette3 palette;

	private readonly int resetCode;

	private readonly int alphabetSize;

	private readonly int stride;

	private int[] table;

	protected int nodeOffset;

	private readonly int transparentIndex = -1;

	private int nextCode = -1;

	protected int state = -1;

	protected MatchEncoderBase(int bits, BlockFlags flags)
		: base(bits, flags)
	{
		// With alphabetSize 256, each node spans 257 ints: one code slot plus one child slot per
		// symbol.
		alphabetSize = 1 << t();
		stride = alphabetSize + 1;
		resetCode = boiFd(12);
	}

	protected MatchEncoderBase(int bits, BlockFlags flags, int tolerance, ColorPalette3 palette, int transparentIndex)
		: this(bits, flags)
	{
		if (tolerance < 0 || tolerance > 1000)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405624514));
		}
		maxError = tolerance * 10;
		this.palette = palette;
		this.transparentIndex = transparentIndex;
	}

	protected abstract void EnqueueSymbol(int symbol);

	public virtual void Flush2()
	{
		Initialize();
		boiFc();
		state = -1;
	}

	public virtual void Seek(int position)
	{
		EnqueueSymbol(table[state]);
	}

	public void Write(byte[] data, int length)
	{
		WriteBytes(data, length);
	}

	public virtual void WriteBytes(byte[] data, int length)
	{
		if (data == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405624469));
		}
		if (nextCode == -1)
		{
			throw new DataException2(ResourceStrings.GetString(-1405624450));
		}
		if (length <= 0)
		{
			return;
		}
		int index = 0;
		// A new stream emits the code from v() first and starts at the root node of the first
		// byte.
		if (state == -1)
		{
			EnqueueSymbol(v());
			state = data[0] * stride;
			index = 1;
		}
		ICancelCheck cancel = CancelProvider.d();
		int[] codes = table;
		int node = state;
		if (d() == BlockFlags.Lossy && maxError > 0)
		{
			ColorDelta error = new ColorDelta
			{
				Red = 0,
				Green = 0,
				Blue = 0
			};
			int position = index - 1;
			MatchResult match;
			while (true)
			{
				// Each pass follows the match as far as the tolerance allows; the symbol at the
				// returned position has no acceptable child.
				match = FindBestMatch(data, length, position + 1, node, 0uL, error);
				position = match.Position;
				// Input ended inside a match, so its node stays in state for the next write or
				// Seek.
				if (position >= length)
				{
					break;
				}
				int symbol = data[position];
				int slot = match.Node + symbol + 1;
				codes[slot] = nodeOffset - slot;
				codes[nodeOffset] = boiFc() + nextCode++;
				nodeOffset = (alphabetSize + nextCode) * stride;
				EnqueueSymbol(codes[match.Node]);
				if (nextCode > b())
				{
					laq();
				}
				else if (nextCode == resetCode)
				{
					EnqueueSymbol(v());
					Initialize();
				}
				node = symbol * stride;
			}
			node = match.Node;
		}
		else
		{
			while (index < length)
			{
				if (cancel != null && cancel.RViFd())
				{
					throw new ChainedException(ResourceStrings.GetString(-1405730447));
				}
				int symbol = data[index];
				int slot = node + symbol + 1;
				int link = codes[slot];
				if (link != 0)
				{
					node = slot + link;
				}
				else
				{
					// Adds a node for the unmatched symbol: the parent's child slot stores the
					// offset to it, its code slot gets a code, and nodeOffset moves to the next
					// free node. The parent's code is then emitted and matching restarts at the
					// symbol's root.
					codes[slot] = nodeOffset - slot;
					codes[nodeOffset] = boiFc() + nextCode++;
					nodeOffset = (alphabetSize + nextCode) * stride;
					EnqueueSymbol(codes[node]);
					if (nextCode > b())
					{
						laq();
					}
					else if (nextCode == resetCode)
					{
						EnqueueSymbol(v());
						Initialize();
					}
					node = symbol * stride;
				}
				index++;
			}
		}
		state = node;
	}

	protected override void Initialize()
	{
		base.Initialize();
		InitializeTables();
	}

	/// <summary>
	/// Squared RGB distance with the carried error added in full and at half weight, keeping the
	/// smaller. With only a red gap of 10 and a carried error of 20, the two give 900 and 400, so
	/// 400 is returned. A transparency mismatch returns 33554432, which is above any maxError.
	/// </summary>
	private static uint ColorDistance(int color, int candidate, bool isTransparent, bool candidateTransparent, ColorDelta error)
	{
		if (isTransparent != candidateTransparent)
		{
			return 33554432u;
		}
		if (isTransparent)
		{
			return 0u;
		}
		int red = (color >> 16) & 0xFF;
		int green = (color >> 8) & 0xFF;
		int blue = color & 0xFF;
		int candidateRed = (candidate >> 16) & 0xFF;
		int candidateGreen = (candidate >> 8) & 0xFF;
		int candidateBlue = candidate & 0xFF;
		int fullRed = red - candidateRed + error.Red;
		int fullGreen = green - candidateGreen + error.Green;
		int fullBlue = blue - candidateBlue + error.Blue;
		int halfRed = red - candidateRed + error.Red / 2;
		int halfGreen = green - candidateGreen + error.Green / 2;
		int halfBlue = blue - candidateBlue + error.Blue / 2;
		uint full = (uint)(fullRed * fullRed + fullGreen * fullGreen + fullBlue * fullBlue);
		uint half = (uint)(halfRed * halfRed + halfGreen * halfGreen + halfBlue * halfBlue);
		if (full >= half)
		{
			return half;
		}
		return full;
	}

	/// <summary>
	/// Error handed to the next symbol is this gap plus three quarters of the incoming error, so a
	/// gap of 10 with an error of 20 gives 25; transparency on either side clears it.
	/// </summary>
	private static ColorDelta CarryError(int color, int candidate, bool isTransparent, bool candidateTransparent, ColorDelta error)
	{
		if (isTransparent | candidateTransparent)
		{
			return new ColorDelta
			{
				Red = 0,
				Green = 0,
				Blue = 0
			};
		}
		int red = (color >> 16) & 0xFF;
		int green = (color >> 8) & 0xFF;
		int blue = color & 0xFF;
		int candidateRed = (candidate >> 16) & 0xFF;
		int candidateGreen = (candidate >> 8) & 0xFF;
		int candidateBlue = candidate & 0xFF;
		ColorDelta result = default(ColorDelta);
		result.Red = (short)(red - candidateRed + error.Red * 3 / 4);
		result.Green = (short)(green - candidateGreen + error.Green * 3 / 4);
		result.Blue = (short)(blue - candidateBlue + error.Blue * 3 / 4);
		return result;
	}

	protected virtual void InitializeTables()
	{
		if (table == null)
		{
			// Room for 4095 nodes; later calls clear the array instead of reallocating it.
			table = new int[4095 * stride];
		}
		else
		{
			ArrayHelpers.ClearArray(table);
		}
		for (int i = 0; i < alphabetSize; i++)
		{
			table[stride * i] = i;
		}
		nextCode = 0;
		nodeOffset = alphabetSize * stride;
	}

	/// <summary>
	/// Tries every child whose palette color is close enough, recursing with added cost and carried
	/// error. The furthest position wins, and among equal positions the lowest cost wins.
	/// </summary>
	private MatchResult FindBestMatch(byte[] data, int length, int position, int node, ulong cost, ColorDelta error)
	{
		MatchResult result = default(MatchResult);
		result.Node = node;
		result.Position = position;
		result.Cost = cost;
		if (position > length - 1)
		{
			return result;
		}
		int symbol = data[position];
		int color = palette.w0iFv(symbol);
		for (int i = 1; i < stride; i++)
		{
			int link = table[node + i];
			if (link == 0)
			{
				continue;
			}
			int child = node + i + link;
			int candidate = i - 1;
			int candidateColor = palette.w0iFv(candidate);
			uint distance = symbol == candidate ? 0u : ColorDistance(color, candidateColor, symbol == transparentIndex, candidate == transparentIndex, error);
			if (distance <= maxError)
			{
				ColorDelta carried = CarryError(color, candidateColor, symbol == transparentIndex, candidate == transparentIndex, error);
				MatchResult match = FindBestMatch(data, length, position + 1, child, cost + distance, carried);
				if (match.Position > result.Position || (match.Position == result.Position && match.Cost < result.Cost))
				{
					result = match;
				}
			}
		}
		return result;
	}
}
