/*
 * Builds parse tokens of five kinds through static factories. Each factory fixes the kind in the
 * private constructor and then sets only the values that kind uses: an offset for integer tokens,
 * an offset and a node for indexed ones, and a node with start and end for ranges. Name and string
 * tokens carry just their name.
 */
using System;

internal sealed class ExpressionToken : ParseEventArgs
{
	internal ExpressionToken()
	{
	}
	private ExpressionToken(string name, FieldKind2 type) : base(name, type)
	{
	}
	internal static ExpressionToken CreateIntegerToken(string name, int offset)
	{
		ExpressionToken token = new ExpressionToken(name, FieldKind2.Integer);
		token.SetOffset(offset);
		return token;
	}
	internal static ExpressionToken CreateIndexedToken(string name, ElementNode node, int offset)
	{
		ExpressionToken token = new ExpressionToken(name, FieldKind2.Indexed);
		token.SetOffset(offset);
		token.SetNode(node);
		return token;
	}
	internal static ExpressionToken CreateNameToken(string name)
	{
		return new ExpressionToken(name, FieldKind2.Name);
	}
	internal static ExpressionToken CreateRangeToken(string name, ElementNode node, long start, long end)
	{
		ExpressionToken token = new ExpressionToken(name, FieldKind2.Range);
		token.SetNode(node);
		token.SetStart(start);
		token.SetEnd(end);
		return token;
	}
	internal static ExpressionToken CreateStringToken(string name)
	{
		return new ExpressionToken(name, FieldKind2.String);
	}
}
