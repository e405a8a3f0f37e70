/*
 * Three small, independent types. StringFormatter passes its stored format and parameters, plus
 * the call's arguments, to NumberFormatter.ResolveFormat. EmptyNode is one shared expression node
 * that reports itself empty and is returned unchanged by Rewrite. ByteBuffer4 keeps its own copy
 * of a byte array beside an inner item.
 */
using System;

internal sealed class StringFormatter : FormatterBase
{
	public StringFormatter()
	{
	}

	internal override string FormatText(FormatArgs args)
	{
		return NumberFormatter.ResolveFormat(GetFormat(), GetParameters(), args);
	}
}

internal sealed class EmptyNode : ExpressionNode
{
	/// <summary>
	/// The private constructor together with this static field makes GetInstance always return the
	/// same object.
	/// </summary>
	private static readonly EmptyNode _instance = new EmptyNode();

	private EmptyNode()
	{
	}

	public override void AcceptVisitor(ExpressionVisitor visitor)
	{
		visitor.VisitEmpty();
	}

	public override ExpressionNode Rewrite(TransformMatrix matrix)
	{
		return this;
	}

	public override bool IsEmpty()
	{
		return true;
	}

	public static EmptyNode GetInstance()
	{
		return _instance;
	}
}

internal sealed class ByteBuffer4 : BinaryItemBase
{
	private readonly BinaryItemBase _inner;
	private readonly byte[] _data;

	public ByteBuffer4(BinaryItemBase inner, byte[] data)
	{
		if (data == null)
			throw new ArgumentNullException(StringTable.GetString(1246148473));
		_inner = inner;
		_data = (byte[])data.Clone();
	}

	public ByteBuffer4(BinaryItemBase inner, byte[] data, int offset, int count)
	{
		if (data == null)
			throw new ArgumentNullException(StringTable.GetString(1246148470));
		_inner = inner;
		_data = new byte[count];
		Array.Copy(data, offset, _data, 0, count);
	}

	/// <summary>
	/// Returns a new ByteBlock, not a ByteBuffer4, when data is given, and otherwise returns inner
	/// itself.
	/// </summary>
	internal static BinaryItemBase Wrap(BinaryItemBase inner, byte[] data)
	{
		if (data != null)
			return new ByteBlock(inner, data);
		return inner;
	}

	/// <summary>
	/// count must equal the stored length exactly, so partial copies are refused.
	/// </summary>
	public void CopyTo(byte[] destination, int offset, int count)
	{
		if (_data.Length != count)
			throw new ArgumentOutOfRangeException(StringTable.GetString(1246148440));
		Array.Copy(_data, 0, destination, offset, count);
	}

	/// <summary>
	/// Returns a fresh copy so callers cannot alter the stored bytes.
	/// </summary>
	public byte[] ToArray()
	{
		return (byte[])_data.Clone();
	}

	public int GetLength()
	{
		return _data.Length;
	}

	public BinaryItemBase GetInner()
	{
		return _inner;
	}
}
