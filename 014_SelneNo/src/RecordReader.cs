/*
 * Parses text into one tree node and turns the node into a Context2 according to its name code. It
 * then wraps the context's number in a LengthValue whose second argument is chosen by the
 * context's kind. Unknown name codes or kinds raise errors.
 */
#pragma warning disable
using System;

sealed class RecordReader
{
	public ValueBase CreateRecord(String text)
	{
		ExpressionParser parser = new ExpressionParser(new EntryCollection2(new PathModels(new TextScanner(text))));
		ITreeNode node = parser.ParseNode();
		Context2 context = SelectDecoder(node);
		// Kinds 14 through 23 each map to a distinct second argument, e.g. kind 15 gives
		// LengthValue(value, 3).
		switch (context.Kind())
		{
		case 23:
			return new LengthValue(context.ToDecimal(), 2);
		case 15:
			return new LengthValue(context.ToDecimal(), 3);
		case 16:
			return new LengthValue(context.ToDecimal(), 4);
		case 17:
			return new LengthValue(context.ToDecimal(), 5);
		case 19:
			return new LengthValue(context.ToDecimal(), 6);
		case 20:
			return new LengthValue(context.ToDecimal(), 7);
		case 18:
			return new LengthValue(context.ToDecimal(), 8);
		case 21:
			return new LengthValue(context.ToDecimal(), 9);
		case 22:
			return new LengthValue(context.ToDecimal(), 10);
		case 14:
			return new LengthValue(context.ToDecimal(), 1);
		// Kind 13 reads its value with ToInteger instead of ToDecimal, but shares argument 1 with
		// kind 14.
		case 13:
			return new LengthValue(context.ToInteger(), 1);
		}
		throw ErrorFactory.CreateShortError(context.Kind());
	}

	internal Context2 SelectDecoder(ITreeNode node)
	{
		Context2 decoder = null;
		switch (node.GetName())
		{
		case 45:
			decoder = ExpressionNode.CreateIdentifier(null, node.GetLabel());
			break;
		case 105:
			decoder = ExpressionNode.CreateText(null, node.GetLabel());
			break;
		// Name codes 31, 87 and 79 all pass the whole node to ParseNumberLiteral, whereas 45 and
		// 105 pass only its label.
		case 31:
			decoder = ExpressionNode.ParseNumberLiteral(null, node);
			break;
		case 87:
			decoder = ExpressionNode.ParseNumberLiteral(null, node);
			break;
		case 79:
			decoder = ExpressionNode.ParseNumberLiteral(null, node);
			break;
		default:
			if (node.GetName() == 0)
			{
				throw new ParseException(node.GetLabel());
			}
			throw ErrorFactory.CreateUnexpectedTokenError(node.GetName(), node.GetLabel());
		}
		return decoder;
	}
}
