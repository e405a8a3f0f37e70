/*
 * Builds a field inside a node tree as consecutive children of one parent: a field start, a run
 * holding the field code, optionally a separator and a result run, then a field end. Only the
 * first node uses the caller's anchor and direction. Each later node goes directly after the
 * previous one, so the parts stay contiguous and in order. Every node gets run attributes passed
 * through zw.d, and all placement goes through InsertNode.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal static class FieldInserter
{
	internal static Field InsertField(FieldType fieldType, bool update, qCF runAttributes, CompositeNode parent, Node anchor, bool insertAfter)
	{
		string fieldTypeName = vUk.y(fieldType);
		runAttributes = zw.d(runAttributes);
		lCF.e3(runAttributes);
		// The code text comes from formatting the type name into the YFP.O string, and no result
		// text is passed, so any result appears only if Update runs.
		Field field = InsertField(string.Format(YFP.O(-746051298), fieldTypeName), null, runAttributes, parent, anchor, insertAfter);
		if (update)
		{
			field.Update();
		}
		return field;
	}

	internal static Field InsertAndUpdateField(string fieldCode, qCF runAttributes, CompositeNode parent, Node anchor, bool insertAfter)
	{
		Field field = InsertField(fieldCode, null, runAttributes, parent, anchor, insertAfter);
		field.Update();
		return field;
	}

	internal static Field InsertField(string fieldCode, string fieldResult, qCF runAttributes, CompositeNode parent, Node anchor, bool insertAfter)
	{
		Node refNode = anchor;
		FieldType fieldType = vUk.F(fieldCode);
		FieldStart fieldStart = InsertFieldStart(fieldType, runAttributes, parent, refNode, insertAfter);
		refNode = fieldStart;
		// From here on, each part is anchored on the node just inserted, with insertAfter forced
		// to true whatever the caller asked for.
		refNode = InsertFieldCode(fieldCode, runAttributes, parent, refNode, true);
		FieldSeparator fieldSeparator;
		FieldEnd fieldEnd;
		// Only this branch adds a separator; otherwise fieldResult is ignored even when it is not
		// null.
		if (vUk.r(fieldType) == YUW.H)
		{
			fieldSeparator = InsertFieldSeparator(fieldType, runAttributes, parent, refNode, true);
			refNode = fieldSeparator;
			if (fieldResult != null)
			{
				refNode = InsertRun(fieldResult, runAttributes, parent, refNode, true);
			}
			// The hasSeparator flag given to FieldEnd always matches whether a separator was
			// inserted: true here, false in the other branch.
			fieldEnd = InsertFieldEnd(fieldType, true, runAttributes, parent, refNode, true);
		}
		else
		{
			fieldSeparator = null;
			fieldEnd = InsertFieldEnd(fieldType, false, runAttributes, parent, refNode, true);
		}
		return HUh.d(fieldStart, fieldSeparator, fieldEnd);
	}

	internal static FieldStart InsertFieldStart(FieldType fieldType, qCF runAttributes, CompositeNode parent, Node anchor, bool insertAfter)
	{
		FieldStart fieldStart = new FieldStart(parent.Document, zw.d(runAttributes), fieldType);
		InsertNode(fieldStart, parent, anchor, insertAfter);
		return fieldStart;
	}

	internal static Run InsertFieldCode(string fieldCode, qCF runAttributes, CompositeNode parent, Node anchor, bool insertAfter)
	{
		return InsertRun(fieldCode, runAttributes, parent, anchor, insertAfter);
	}

	internal static FieldSeparator InsertFieldSeparator(FieldType fieldType, qCF runAttributes, CompositeNode parent, Node anchor, bool insertAfter)
	{
		FieldSeparator fieldSeparator = new FieldSeparator(parent.Document, zw.d(runAttributes), fieldType);
		InsertNode(fieldSeparator, parent, anchor, insertAfter);
		return fieldSeparator;
	}

	internal static FieldEnd InsertFieldEnd(FieldType fieldType, bool hasSeparator, qCF runAttributes, CompositeNode parent, Node anchor, bool insertAfter)
	{
		FieldEnd fieldEnd = new FieldEnd(parent.Document, zw.d(runAttributes), fieldType, hasSeparator);
		InsertNode(fieldEnd, parent, anchor, insertAfter);
		return fieldEnd;
	}

	private static Run InsertRun(string text, qCF runAttributes, CompositeNode parent, Node anchor, bool insertAfter)
	{
		Run run = new Run(parent.Document, text, zw.d(runAttributes));
		InsertNode(run, parent, anchor, insertAfter);
		return run;
	}

	private static void InsertNode(Node node, CompositeNode parent, Node anchor, bool insertAfter)
	{
		if (insertAfter)
		{
			// A null anchor with insertAfter appends the node as the parent's last child.
			if (anchor == null)
			{
				parent.AppendChild(node);
			}
			else
			{
				parent.InsertAfter(node, anchor);
			}
		}
		else
		{
			// A null anchor here places the node before the current last child, not at the start:
			// with children A and B, the result is A, node, B.
			parent.InsertBefore(node, anchor ?? parent.LastChild);
		}
	}
}
