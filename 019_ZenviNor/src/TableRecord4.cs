/*
 * Holds the fields of a table chunk and writes them in a fixed binary layout after the index,
 * version and owner inherited from Chunk2. The getter and setter order does not follow the write
 * order, which WriteBody alone sets, so any reader of this chunk must follow WriteBody.
 */
using System.IO;

internal sealed class TableRecord4 : Chunk2
{
	private int leftIndex;

	private int rightIndex;

	/// <summary>
	/// Stored as a HandleKind but written as a 32-bit integer.
	/// </summary>
	private HandleKind ownerHandle;

	private int flagBits;

	private int countValue;

	private int sizeValue;

	private int extraValueA;

	private int extraValueB;

	public int GetSizeValue()
	{
		return sizeValue;
	}

	public void SetSizeValue(int value)
	{
		sizeValue = value;
	}

	public int GetFlagBits()
	{
		return flagBits;
	}

	public void SetFlagBits(int value)
	{
		flagBits = value;
	}

	public HandleKind GetOwnerHandle()
	{
		return ownerHandle;
	}

	public void SetOwnerHandle(HandleKind value)
	{
		ownerHandle = value;
	}

	public int GetCountValue()
	{
		return countValue;
	}

	public void SetCountValue(int value)
	{
		countValue = value;
	}

	public int GetExtraValueA()
	{
		return extraValueA;
	}

	public void SetExtraValueA(int value)
	{
		extraValueA = value;
	}

	public int GetExtraValueB()
	{
		return extraValueB;
	}

	public void SetExtraValueB(int value)
	{
		extraValueB = value;
	}

	public int GetRightIndex()
	{
		return rightIndex;
	}

	public void SetRightIndex(int value)
	{
		rightIndex = value;
	}

	public int GetLeftIndex()
	{
		return leftIndex;
	}

	public void SetLeftIndex(int value)
	{
		leftIndex = value;
	}

	/// <summary>
	/// The order is index, size, flag bits, version, owner, owner handle, count, the two extra
	/// values, then the right index before the left. The owner is cast to short, so it takes 2
	/// bytes, and a value outside the Int16 range wraps.
	/// </summary>
	internal override void WriteBody(BinaryWriter writer)
	{
		writer.Write(GetIndex());
		writer.Write(sizeValue);
		writer.Write(flagBits);
		writer.Write(GetVersion());
		writer.Write((short)GetOwner());
		writer.Write((int)ownerHandle);
		writer.Write(countValue);
		writer.Write(extraValueA);
		writer.Write(extraValueB);
		writer.Write(rightIndex);
		writer.Write(leftIndex);
	}
}
