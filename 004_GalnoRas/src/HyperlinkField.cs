/*
 * A document node that splits its children's text into two strings: text outside field markers and
 * text nested inside them. It also records a field result found inside a field. Both strings are
 * built lazily on first access and then cached; a null display text marks the cache as stale.
 */
using System.Collections.Generic;
using System.Text;
using GalnoRas.Comparison.Options;

internal sealed class HyperlinkField : DocumentNodeItem, BreakNode, IStyledChange
{
	private string displayText;

	private string resultText;

	private bool hasFieldResult;

	private FieldResult fieldResult;

	public override ChangeType ChangeKind()
	{
		return base.ChangeKind();
	}

	public override void SetChangeKind(ChangeType changeType)
	{
		base.SetChangeKind(changeType);
	}

	internal override int GetLevel()
	{
		return base.GetLevel();
	}

	internal override void Level(int level)
	{
		base.Level(level);
	}

	internal override void ReplaceChildren(List<IStyledChange> children)
	{
		Children(children);
		// Clearing the cached text makes the next getter rebuild it from the new children.
		displayText = null;
	}

	public override string Label()
	{
		return "HyperLink";
	}

	public string GetResultText()
	{
		if (displayText == null)
		{
			BuildText();
		}
		return resultText;
	}

	public FieldResult GetFieldResult()
	{
		if (displayText == null)
		{
			BuildText();
		}
		return fieldResult;
	}

	public bool HasFieldResultValue()
	{
		if (displayText == null)
		{
			BuildText();
		}
		return hasFieldResult;
	}

	public override string GetDisplayText()
	{
		if (displayText == null)
		{
			BuildText();
		}
		return displayText;
	}

	private void BuildText()
	{
		// Both strings start empty, so a node with no children still counts as built and is not
		// rebuilt on every call.
		displayText = "";
		resultText = "";
		StringBuilder stringBuilder = new StringBuilder();
		StringBuilder stringBuilder2 = new StringBuilder();
		// num is the field nesting depth. For named children a, begin, b, end, c, this gives
		// display text "ac" and result text "b".
		int num = 0;
		hasFieldResult = false;
		for (int i = 0; i < Children().Count; i++)
		{
			if (num == 0)
			{
				if (Children()[i] is INamedNode2)
				{
					stringBuilder.Append(((INamedNode2)Children()[i]).Label2());
				}
				else if (Children()[i] is FieldBeginNode)
				{
					num++;
				}
			}
			else if (Children()[i] is INamedNode2)
			{
				stringBuilder2.Append(((INamedNode2)Children()[i]).Label2());
			}
			else if (Children()[i] is FieldBeginNode)
			{
				num++;
			}
			else if (Children()[i] is FieldEnd2)
			{
				num--;
			}
			else if (Children()[i] is FieldResult)
			{
				// A field result is kept only inside a field, and a later one replaces an earlier
				// one.
				hasFieldResult = true;
				fieldResult = Children()[i] as FieldResult;
			}
		}
		displayText = stringBuilder.ToString();
		resultText = stringBuilder2.ToString();
	}
}
