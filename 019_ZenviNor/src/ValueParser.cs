/*
 * Abstract base for parsers of NamedValueBase entities. ReadEntity reads a label and, in one form,
 * a description from the state's header. ProcessEntity looks up a WhipNode by that label and adds
 * it as a child of the node on top of the stack.
 */
using System;

internal abstract class ValueParser : CodecBase4
{
	internal override bool ReadEntity(IRenderState2 state, StyledElement entity)
	{
		if (state == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923393497));
		}
		NamedValueBase value = entity as NamedValueBase;
		if (value == null)
		{
			return false;
		}
		if (state.GetHeader() == null)
		{
			return false;
		}
		try
		{
			byte b = state.GetHeader().ReadBytes(1)[0];
			int num;
			// A non-zero first byte is the label length, and no description follows. A zero byte
			// means the next byte is the label length, followed by a one-byte description length
			// and the description. For example, 00 03 "abc" 02 "xy" reads "abc" as the label and
			// "xy" as the description.
			if (b == 0)
			{
				byte b2 = state.GetHeader().ReadBytes(1)[0];
				num = b2;
			}
			else
			{
				num = b;
			}
			value.SetLabel(state.GetHeader().ReadString(num));
			if (b == 0)
			{
				byte b3 = state.GetHeader().ReadBytes(1)[0];
				value.SetDescription(state.GetHeader().ReadString(b3));
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	internal override bool ProcessEntity(IRenderState2 state, StyledElement entity)
	{
		// A false result from the base stops processing before any lookup.
		if (!base.ProcessEntity(state, entity) || state == null)
		{
			return false;
		}
		NamedValueBase value = entity as NamedValueBase;
		if (value == null)
		{
			return false;
		}
		WhipNode node;
		// The lookup order is the named-items map by exact key, then the parsed nodes, then the
		// stack. The last two are searched with FindNode. When nothing matches, the method still
		// returns true but adds nothing.
		if (state.GetNamedItems().ContainsKey(value.GetLabel()))
		{
			node = state.GetNamedItems()[value.GetLabel()];
		}
		else if (!FindNode(value.GetLabel(), state.GetParsedNodes().ToArray(), out node) && !FindNode(value.GetLabel(), state.GetStack().ToArray(), out node))
		{
			return true;
		}
		// A null value stored in the named-items map is skipped.
		if (node != null)
		{
			state.GetStack().Peek().GetChildren().Add(node);
		}
		return true;
	}

	private bool FindNode(string name, WhipNode[] nodes, out WhipNode found)
	{
		found = null;
		// A null or empty name matches nothing.
		if (string.IsNullOrEmpty(name))
		{
			return false;
		}
		if (nodes == null)
		{
			return false;
		}
		WhipNode[] array = nodes;
		foreach (WhipNode node in array)
		{
			// The search is depth-first and ignores case under the invariant culture. Each node is
			// checked before its children, and the first match in array order wins.
			if (string.Compare(node.GetName(), name, StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				found = node;
				return true;
			}
			if (node.GetChildren() != null && FindNode(name, node.GetChildren().ToArray(), out found))
			{
				return true;
			}
		}
		return false;
	}
}
