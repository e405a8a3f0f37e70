/*
 * Represents one node in a tree of instruction bytes, with a label, annotation, mode and offset.
 * Children are normally other nodes, but AddChildGroup can also store jagged arrays of nodes, and
 * those do not get their parent set. ComputeStackEffect returns a category code (6, 7 or 9) taken
 * from the first child that has bytes.
 */
using System.Collections;

internal sealed class InstructionNode
{
	[Tracked]
	private Workbook3 workbook;

	private string label;

	internal string Annotation;

	[Tracked]
	private InstructionNode parent;

	private ArrayList children;

	private byte[] bytes;

	internal int Offset;

	private TokenKind mode = TokenKind.arch;

	internal InstructionNode()
	{
	}

	internal InstructionNode(Workbook3 workbook)
	{
		this.workbook = workbook;
	}

	internal bool MatchesMarker()
	{
		if (bytes != null)
		{
			// Only the first byte is tested, so a non-null but empty array throws.
			return bytes[0] == 22;
		}
		return false;
	}

	internal void AddChild(InstructionNode child)
	{
		if (children == null)
		{
			children = new ArrayList();
		}
		children.Add(child);
		// The back link set here is what IndexInParent and GetParent rely on.
		child.parent = this;
	}

	internal void AddChildGroup(InstructionNode[][] group)
	{
		if (children == null)
		{
			children = new ArrayList();
		}
		children.Add(group);
	}

	internal string GetLabel()
	{
		return label;
	}

	internal void SetLabel(string value)
	{
		label = value;
	}

	internal InstructionNode GetParent()
	{
		return parent;
	}

	internal void SetParent(InstructionNode value)
	{
		parent = value;
	}

	internal ArrayList GetChildren()
	{
		return children;
	}

	internal void SetChildren(ArrayList value)
	{
		children = value;
	}

	internal int IndexInParent()
	{
		// Requires a parent. Returns -1 when this node is not one of the parent's children, for
		// example after SetParent without AddChild.
		for (int i = 0; i < parent.GetChildren().Count; i++)
		{
			if (parent.GetChildren()[i] == this)
			{
				return i;
			}
		}
		return -1;
	}

	internal byte[] GetBytes()
	{
		return bytes;
	}

	internal void SetBytes(byte[] value)
	{
		bytes = value;
	}

	internal bool IsSpecialPrefix()
	{
		if (bytes != null)
		{
			switch (bytes[0])
			{
			case 15:
			case 16:
			case 17:
				return true;
			}
		}
		return false;
	}

	internal int ComputeStackEffect()
	{
		// Every entry must be a non-null InstructionNode here, since each one is cast and
		// dereferenced. Children without bytes are skipped.
		for (int i = 0; i < children.Count; i++)
		{
			InstructionNode child = (InstructionNode)children[i];
			if (child.bytes == null)
			{
				continue;
			}
			switch (child.bytes[0])
			{
			case 15:
			case 16:
			case 17:
			{
				// Prefix codes 15–17 look into their own children; a result of 6 means "keep
				// scanning", while 7 or 9 ends the search.
				int num = child.ComputeStackEffect();
				if (num != 6)
				{
					return num;
				}
				break;
			}
			case 33:
			case 34:
			case 35:
			case 57:
			case 58:
			case 59:
			case 65:
			case 66:
			case 67:
			case 89:
			case 90:
			case 91:
			case 97:
			case 98:
			case 99:
			case 121:
			case 122:
			case 123:
				return 9;
			case 28:
			case 42:
			case 43:
			case 60:
			case 61:
			case 74:
			case 75:
			case 92:
			case 93:
			case 106:
			case 107:
			case 124:
			case 125:
				return 7;
			default:
				// Any other first byte ends the scan with 6, so only the first child with bytes is
				// examined unless it is a prefix.
				return 6;
			}
		}
		return 6;
	}

	internal TokenKind GetMode()
	{
		return mode;
	}

	internal void SetMode(TokenKind value)
	{
		mode = value;
	}

	internal int GetOffset()
	{
		return Offset;
	}

	internal void SetOffset(int value)
	{
		Offset = value;
	}
}
