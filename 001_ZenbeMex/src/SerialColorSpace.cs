/*
 * A ShapeBase4 subclass fixed to the constants 163, 3, 6 and 7. They are passed to the base
 * constructor and returned again by TypeCode, GetTotalSize, GetRank, GetDepth and GetStride. The
 * constructor fills egdg through egdk from parsed looked-up numbers, wrapping egdg and egdh as
 * LineSegment4 through WrapValue. CreatePackedData flattens the two LineSegment4 elements of each
 * item into one ulong array that PackedBuffer holds with its owner and count.
 */
using System;

internal sealed class SerialColorSpace : ShapeBase4
{
    protected readonly BindingInfo2 ContextWrapper;

    /// <summary>
    /// Initializes a new instance of the <see cref="SerialColorSpace"/> class.
    /// </summary>
    public SerialColorSpace() : base(163, 3, 6, 7)
	{
		// The Context binding has null for both elements; CreateBinding and CreateBindingWithArgs
		// build bindings with real elements.
		this.ContextWrapper = new BindingInfo2(this, null, null);
		this.egdg = this.WrapValue(new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077935622))));
		this.egdh = this.WrapValue(new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077936119))));
		this.egdi = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077936040)));
		this.egdj = BigNumber.axie;
		this.egdk = 6;
	}

	private static readonly FieldElement[] DefaultElements = {new LineSegment4(BigNumber.axid)};

	protected override ExpressionContext CreateNew()
	{
		return new SerialColorSpace();
	}

	/// <summary>
	/// Only code 6 is accepted, which matches the value stored in egdk.
	/// </summary>
	public override bool MatchesCodeSix(int code)
	{
		if (code == 6)
		{
			return true;
		}

		return false;
	}

	public override Expression3 Context
	{
		get { return this.ContextWrapper; }
	}

	public override int TypeCode
	{
		get { return 163; }
	}

	public override FieldElement WrapValue(BigNumber value)
	{
		return new LineSegment4(value);
	}

	protected internal override Expression3 CreateBinding(FieldElement first, FieldElement second)
	{
		return new BindingInfo2(this, first, second);
	}

	protected internal override Expression3 CreateBindingWithArgs(FieldElement first, FieldElement second, FieldElement[] arguments)
	{
		return new BindingInfo2(this, first, second, arguments);
	}

	public override bool IsExtended
	{
		get { return false; }
	}

	public int GetTotalSize()
	{
		return 163;
	}

	public bool IsCompact()
	{
		return false;
	}

	public int GetRank()
	{
		return 3;
	}

	public int GetDepth()
	{
		return 6;
	}

	public int GetStride()
	{
		return 7;
	}

	public override BatchResult CreatePackedData(Expression3[] items, int offset, int count)
	{
		// Each item takes two elements of three words each, so count 2 gives 12 words: item 0 at
		// positions 0 and 3, item 1 at 6 and 9.
		ulong[] packed = new ulong[count * 3 * 2];
		int position = 0;

		for (int i = 0; i < count; i++)
		{
			Expression3 item = items[offset + i];

			// Both elements must be LineSegment4, or the cast throws InvalidCastException. Their
			// deiv words are written starting at position, which then moves on by 3.
			ArrayUtil.crqs(((LineSegment4)item.bwou()).deiv, 0, packed, position);
			position += 3;

			ArrayUtil.crqs(((LineSegment4)item.bwov()).deiv, 0, packed, position);
			position += 3;
		}

		return new SerialColorSpace.PackedBuffer(this, packed, count);
	}

	private sealed class PackedBuffer : ItemListBase
	{
		private readonly SerialColorSpace owner;
		private readonly ulong[] data;
		private readonly int count;

		internal PackedBuffer(SerialColorSpace owner, ulong[] data, int count)
		{
			this.owner = owner;
			this.data = data;
			this.count = count;
		}
	}
}
