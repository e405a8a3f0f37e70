/*
 * Holds a key as a ByteSource2 together with the ExpressionContext that can turn its bytes back
 * into an expression; it is built from an Expression3 or from a raw key.
 */
using System;

internal sealed class PackedKey : NodeBase2
{
	public PackedKey(Expression3 expression, bool includeCurrent)
	{
		_context = expression.bwoo();
		_expression = expression.bwoy();
		// The key bytes come from the expression itself, with includeCurrent passed straight
		// through.
		_key = new ByteSequence(expression.aisy(includeCurrent));
	}

	public PackedKey(ExpressionContext context, byte[] buffer) : this(context, (ByteSource2)ByteSequence.FromBytes(buffer))
	{
	}

	public PackedKey(ExpressionContext context, ByteSource2 key)
	{
		// Null checks exist only on this path; the byte-array constructor also routes through
		// here.
		_context = context ?? throw new ArgumentNullException(StringTable2.Lookup(-2077982635));
		_expression = null;
		_key = key ?? throw new ArgumentNullException(StringTable2.Lookup(-2077982654));
	}

	public byte[] ToBytes()
	{
		return ByteArrayHelper.achy(_key.cqyw());
	}

	public ByteSource2 GetKey()
	{
		return _key;
	}

	public bool HasFormatMarker()
	{
		byte[] data = _key.cqyw();
		// An empty key gives false; a key starting {3, ...} gives true, one starting {4, ...}
		// false.
		return data.Length != 0 && (data[0] == 2 || data[0] == 3);
	}

	public override AsnObject zip()
	{
		return _key;
	}

	private Expression3 ResolveExpression()
	{
		return _context.aafm(_key.cqyw());
	}

	private readonly ByteSource2 _key;
	private readonly ExpressionContext _context;
	private Expression3 _expression;
}
