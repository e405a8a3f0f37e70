/*
 * Turns a tree of InstructionNode tokens into a flat byte array. Encode first calls MeasureSize,
 * which totals the tree's bytes and, as it goes, rewrites some token bytes and sets Offset on
 * framed memory nodes. It then allocates the buffer and calls WriteNode, which writes those
 * changed bytes and reads those offsets back, so both passes must run in that order over the same
 * tree. WriteSequence and WriteAlternation lay out two kinds of function node with control and
 * jump tokens whose sizes MeasureSize must predict exactly. ParseGroupReference is a separate
 * parser for letter-and-digit references.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

internal abstract class PatternNode
{
	/// <summary>
	/// Sum of the chunk lengths in extraData; Encode sizes its buffer from this value, and after
	/// appending the chunks under a header it resets both.
	/// </summary>
	internal int extraLength;

	internal ArrayList extraData;

	[TrackedAttribute]
	internal Workbook3 workbook;

	internal int offset;

	internal int size;

	internal int tokenIndex;

	/// <summary>
	/// Bits read by the accessors below: 1 marked, 2 nested, 4 variadic, 16 optional, 32 padding;
	/// each setter clears its bit with the complementary mask, e.g. 254 for bit 1.
	/// </summary>
	internal byte flags;

	internal static string DefaultText = StringPool.Lookup(-187800974);

	internal PatternNode(Workbook3 workbook)
	{
		this.workbook = workbook;
		extraLength = 0;
		extraData = new ArrayList();
	}

	internal abstract bool UsesLongOffsets();

	internal abstract int[] GetOperandIndices(string name, bool flag);

	internal virtual FunctionInfo ResolveNodeInfo(InstructionNode node, string name, Counter counter)
	{
		return null;
	}

	/// <summary>
	/// The base returns null, which MeasureSize reads as every child expecting Reference.
	/// </summary>
	internal virtual CellFlags[] GetSymbols(InstructionNode node, CellFlags kind, Counter counter)
	{
		return null;
	}

	public int GetOffset()
	{
		return offset;
	}

	public void SetOffset(int value)
	{
		offset = value;
	}

	public int GetSize()
	{
		return size;
	}

	public void SetSize(int value)
	{
		size = value;
	}

	internal void Initialize(int index, int offsetValue, int sizeValue, int flagValue)
	{
		tokenIndex = index;
		offset = offsetValue;
		size = sizeValue;
		flags = (byte)flagValue;
		extraLength = 0;
		extraData = new ArrayList();
	}

	internal bool IsMarked()
	{
		return (flags & 1) != 0;
	}

	internal void SetMarked(bool value)
	{
		if (value)
		{
			flags |= 1;
			return;
		}
		flags &= 254;
	}

	internal bool IsNested()
	{
		return (flags & 2) != 0;
	}

	internal void SetNested(bool value)
	{
		if (value)
		{
			flags |= 2;
			return;
		}
		flags &= 253;
	}

	internal bool IsVariadic()
	{
		return (flags & 4) != 0;
	}

	internal void SetVariadic(bool value)
	{
		if (value)
		{
			flags |= 4;
			return;
		}
		flags &= 251;
	}

	internal bool IsOptional()
	{
		return (flags & 16) != 0;
	}

	internal void SetOptional(bool value)
	{
		if (value)
		{
			flags |= 16;
			return;
		}
		flags &= 239;
	}

	internal bool HasPadding()
	{
		return (flags & 32) != 0;
	}

	internal void SetPadding(bool value)
	{
		if (value)
		{
			flags |= 32;
			return;
		}
		flags &= 223;
	}

	/// <summary>
	/// Layout: an optional length header holding the body size (4 bytes with long offsets, else 2,
	/// so only the low 2 bytes survive), an optional 4-byte padding token, the tree, then, with a
	/// header, the extra chunks, preceded in long mode by their 4-byte total. Example in short
	/// mode: body 10 and extraLength 6 give 10 + 2 + 6 = 18 bytes.
	/// </summary>
	internal byte[] Encode(InstructionNode node, CellFlags kind, Counter counter, bool withHeader)
	{
		int bodySize = MeasureSize(node, kind, counter, false, false);
		if (HasPadding())
		{
			bodySize += 4;
		}
		int lengthBytes = 4;
		int total;
		if (UsesLongOffsets())
		{
			total = bodySize + (withHeader ? 8 + extraLength : 0);
		}
		else
		{
			total = bodySize + (withHeader ? 2 + extraLength : 0);
			lengthBytes = 2;
		}
		byte[] result = new byte[total];
		int pos = 0;
		int extraPos = bodySize;
		if (withHeader)
		{
			Array.Copy(BitConverter.GetBytes(bodySize), 0, result, 0, lengthBytes);
			pos = lengthBytes;
			extraPos += lengthBytes;
		}
		if (HasPadding())
		{
			// The padding token is 25, 1 and two zero bytes; clearing the flag keeps a later
			// Encode from adding it again.
			result[pos++] = 25;
			result[pos++] = 1;
			pos += 2;
			SetPadding(false);
		}
		WriteNode(node, result, pos);
		if (withHeader && extraLength != 0)
		{
			if (UsesLongOffsets())
			{
				Array.Copy(BitConverter.GetBytes(extraLength), 0, result, extraPos, 4);
				extraPos += 4;
			}
			for (int i = 0; i < extraData.Count; i++)
			{
				byte[] chunk = (byte[])extraData[i];
				Array.Copy(chunk, 0, result, extraPos, chunk.Length);
				extraPos += chunk.Length;
			}
			extraData = null;
			extraLength = 0;
		}
		return result;
	}

	/// <summary>
	/// Returns the byte count WriteNode will produce for node and its subtree: children, own bytes
	/// and the fixed control bytes of its mode. kind is what the parent expects, asArray marks
	/// array context, and nested is the parent's special-prefix state.
	/// </summary>
	internal int MeasureSize(InstructionNode node, CellFlags kind, Counter counter, bool asArray, bool nested)
	{
		int childrenSize = 0;
		bool special = false;
		if (node.GetBytes() != null)
		{
			CellFlags[] symbols = GetSymbols(node, kind, counter);
			special = node.IsSpecialPrefix();
			// In array context, a node not expected as Array has a first byte in 65 to 73 or 90 to
			// 93 raised by 32, e.g. 66 becomes 98. The change stays in the tree, but every shifted
			// value lands outside both ranges, so measuring again never shifts twice.
			if (kind != CellFlags.Array && asArray)
			{
				byte code = node.GetBytes()[0];
				if ((code >= 65 && code <= 73) || (code >= 90 && code <= 93))
				{
					node.GetBytes()[0] = (byte)(node.GetBytes()[0] + 32);
				}
			}
			if (node.GetMode() != TokenKind.Operand && node.GetChildren() != null && node.GetChildren().Count > 0)
			{
				for (int i = 0; i < node.GetChildren().Count; i++)
				{
					InstructionNode child = (InstructionNode)node.GetChildren()[i];
					CellFlags childKind;
					// Missing kinds default to Reference and children past the list reuse its last
					// kind, so [Value, Array] gives Value, Array, Array for three children.
					if (symbols == null || symbols.Length == 0)
					{
						childKind = CellFlags.Reference;
					}
					else if (i >= symbols.Length)
					{
						childKind = symbols[symbols.Length - 1];
					}
					else
					{
						childKind = symbols[i];
					}
					bool childAsArray = asArray;
					// Outside array context a child enters it by counter: for Cell only when it
					// expects Array, for Name and Condition when it expects Array or Reference,
					// never for other counters.
					if (!childAsArray)
					{
						switch (counter)
						{
						case Counter.Cell:
							childAsArray = childKind == CellFlags.Array;
							break;
						case Counter.Name:
						case Counter.Condition:
							childAsArray = childKind == CellFlags.Array || childKind == CellFlags.Reference;
							break;
						}
					}
					else if (childKind == CellFlags.Value && node.GetMode() == TokenKind.Function)
					{
						if (node.GetLabel() == StringPool.Lookup(-187801013))
						{
							childAsArray = false;
						}
						else
						{
							childKind = CellFlags.Array;
						}
					}
					// special is passed on as nested, so a special-prefix memory node directly
					// under another gets no frame of its own.
					childrenSize += MeasureSize(child, childKind, counter, childAsArray, special);
				}
			}
		}
		else
		{
			CellFlags childKind = CellFlags.Value;
			if (asArray)
			{
				childKind = CellFlags.Array;
			}
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				InstructionNode child = (InstructionNode)node.GetChildren()[i];
				childrenSize += MeasureSize(child, childKind, counter, asArray, false);
			}
		}
		int total = childrenSize + (node.GetBytes() == null ? 0 : node.GetBytes().Length);
		switch (node.GetMode())
		{
		case TokenKind.External:
			total += 4;
			break;
		case TokenKind.Function:
		{
			string label = node.GetLabel();
			if (label == StringPool.Lookup(-187800993))
			{
				total += node.GetChildren().Count * 4;
			}
			else if (label == StringPool.Lookup(-187801050))
			{
				// Alternation: a 4-byte control, a table of 2 bytes per child, and a 4-byte jump
				// after each child but the first; three children add 4 + 6 + 8 = 18.
				total += 4 + node.GetChildren().Count * 2 + (node.GetChildren().Count - 1) * 4;
			}
			break;
		}
		case TokenKind.Memory:
			// A framed node takes 3 bytes (Offset byte and 2-byte length), plus 4 more that move
			// the length field when the stack effect is not 9. The effect is combined into Offset
			// with 32, 64 or 96 by context, and WriteNode reads it back from the low four bits, so
			// both agree only while it is below 16.
			if (special && !nested)
			{
				total += 3;
				int effect = node.ComputeStackEffect();
				if (effect != 9)
				{
					total += 4;
				}
				if (asArray)
				{
					node.Offset = 96 | effect;
				}
				else if (kind == CellFlags.Reference)
				{
					node.Offset = 32 | effect;
				}
				else if (kind == CellFlags.Value)
				{
					node.Offset = 64 | effect;
				}
				else if (kind == CellFlags.Array)
				{
					node.Offset = 96 | effect;
				}
			}
			break;
		}
		return total;
	}

	/// <summary>
	/// Writes node at start and returns the position after it. External nodes put their own bytes
	/// before their children; all other modes put them after.
	/// </summary>
	internal int WriteNode(InstructionNode node, byte[] buffer, int start)
	{
		int pos = start;
		switch (node.GetMode())
		{
		case TokenKind.External:
			Array.Copy(node.GetBytes(), 0, buffer, pos, node.GetBytes().Length);
			pos += node.GetBytes().Length;
			if (node.GetChildren() != null && node.GetChildren().Count > 0)
			{
				for (int i = 0; i < node.GetChildren().Count; i++)
				{
					InstructionNode child = (InstructionNode)node.GetChildren()[i];
					pos = WriteNode(child, buffer, pos);
				}
			}
			// Trailer: 98 when the first own byte is 99, else 66, then child count plus one, then
			// 255; the fourth byte keeps whatever the buffer held.
			if (node.GetBytes()[0] == 99)
			{
				buffer[pos] = 98;
			}
			else
			{
				buffer[pos] = 66;
			}
			if (node.GetChildren() == null)
			{
				buffer[pos + 1] = 1;
			}
			else
			{
				buffer[pos + 1] = (byte)(node.GetChildren().Count + 1);
			}
			buffer[pos + 2] = 255;
			pos += 4;
			break;
		case TokenKind.Operand:
			Array.Copy(node.GetBytes(), 0, buffer, pos, node.GetBytes().Length);
			pos += node.GetBytes().Length;
			break;
		case TokenKind.Function:
			if (node.GetChildren() != null && node.GetChildren().Count > 0)
			{
				string label = node.GetLabel();
				if (label == StringPool.Lookup(-187800993))
				{
					pos = WriteSequence(node, buffer, start);
				}
				else if (label == StringPool.Lookup(-187801050))
				{
					pos = WriteAlternation(node, buffer, start);
				}
				else
				{
					for (int i = 0; i < node.GetChildren().Count; i++)
					{
						InstructionNode child = (InstructionNode)node.GetChildren()[i];
						pos = WriteNode(child, buffer, pos);
					}
				}
			}
			Array.Copy(node.GetBytes(), 0, buffer, pos, node.GetBytes().Length);
			pos += node.GetBytes().Length;
			break;
		case TokenKind.Memory:
			if (node.Offset >= 32)
			{
				int lengthPos = pos + 1;
				buffer[pos] = (byte)node.Offset;
				pos += 3;
				if ((node.Offset & 15) != 9)
				{
					pos += 4;
					lengthPos += 4;
				}
				int bodyStart = pos;
				if (node.GetChildren() != null && node.GetChildren().Count > 0)
				{
					for (int i = 0; i < node.GetChildren().Count; i++)
					{
						InstructionNode child = (InstructionNode)node.GetChildren()[i];
						pos = WriteNode(child, buffer, pos);
					}
				}
				Array.Copy(node.GetBytes(), 0, buffer, pos, node.GetBytes().Length);
				pos += node.GetBytes().Length;
				Array.Copy(BitConverter.GetBytes(pos - bodyStart), 0, buffer, lengthPos, 2);
			}
			else
			{
				if (node.GetChildren() != null && node.GetChildren().Count > 0)
				{
					for (int i = 0; i < node.GetChildren().Count; i++)
					{
						InstructionNode child = (InstructionNode)node.GetChildren()[i];
						pos = WriteNode(child, buffer, pos);
					}
				}
				Array.Copy(node.GetBytes(), 0, buffer, pos, node.GetBytes().Length);
				pos += node.GetBytes().Length;
			}
			break;
		default:
			if (node.GetChildren() != null && node.GetChildren().Count > 0)
			{
				for (int i = 0; i < node.GetChildren().Count; i++)
				{
					InstructionNode child = (InstructionNode)node.GetChildren()[i];
					pos = WriteNode(child, buffer, pos);
				}
			}
			Array.Copy(node.GetBytes(), 0, buffer, pos, node.GetBytes().Length);
			pos += node.GetBytes().Length;
			break;
		}
		return pos;
	}

	/// <summary>
	/// First child, a control token (25, 4, choice count), a table of choiceCount + 1 two-byte
	/// slots, then each later child followed by a jump token (25, 8, distance). Slot i-1 holds
	/// where child i starts relative to the table, and the last slot the end. With three 2-byte
	/// children at 0: table at 6, slots 6, 12, 18, jumps at 14 and 20 get 9 and 3, and 24 is
	/// returned.
	/// </summary>
	internal int WriteAlternation(InstructionNode node, byte[] buffer, int start)
	{
		int choiceCount = node.GetChildren().Count - 1;
		int pos = start;
		int tableStart = 0;
		int[] jumpPositions = new int[choiceCount];
		for (int i = 0; i < node.GetChildren().Count; i++)
		{
			if (i != 0)
			{
				Array.Copy(BitConverter.GetBytes(pos - tableStart), 0, buffer, tableStart + (i - 1) * 2, 2);
			}
			InstructionNode child = (InstructionNode)node.GetChildren()[i];
			pos = WriteNode(child, buffer, pos);
			if (i == 0)
			{
				buffer[pos] = 25;
				buffer[pos + 1] = 4;
				Array.Copy(BitConverter.GetBytes(choiceCount), 0, buffer, pos + 2, 2);
				int tableLength = choiceCount * 2 + 2;
				tableStart = pos + 4;
				pos += 4 + tableLength;
			}
			else
			{
				jumpPositions[i - 1] = pos;
				pos += 4;
			}
		}
		// The end slot and every jump distance depend on the final position, so they are patched
		// only after all children are written.
		Array.Copy(BitConverter.GetBytes(pos - tableStart), 0, buffer, tableStart + choiceCount * 2, 2);
		for (int i = 0; i < jumpPositions.Length; i++)
		{
			int jump = jumpPositions[i];
			buffer[jump] = 25;
			buffer[jump + 1] = 8;
			Array.Copy(BitConverter.GetBytes(pos - jump - 1), 0, buffer, jump + 2, 2);
		}
		return pos;
	}

	/// <summary>
	/// Each of the first three children is followed by a 4-byte token: 25, 2 after the first, 25, 8
	/// after the second and third. The first token's last two bytes get the distance from its end
	/// to the end of the second token. With three children, the second token gets the distance to
	/// the third token's end plus 3. With 2-byte children at 0, two children give patch 6 and 12
	/// bytes, three give 6 and 9 and 18 bytes.
	/// </summary>
	internal int WriteSequence(InstructionNode node, byte[] buffer, int start)
	{
		int pos = start;
		int jumpStart = 0;
		for (int i = 0; i < node.GetChildren().Count; i++)
		{
			InstructionNode child = (InstructionNode)node.GetChildren()[i];
			pos = WriteNode(child, buffer, pos);
			if (i == 0)
			{
				buffer[pos] = 25;
				buffer[pos + 1] = 2;
				pos += 4;
				jumpStart = pos;
			}
			else if (i == 1)
			{
				buffer[pos] = 25;
				buffer[pos + 1] = 8;
				if (node.GetChildren().Count > 2)
				{
					pos += 4;
					Array.Copy(BitConverter.GetBytes((ushort)(pos - jumpStart)), 0, buffer, jumpStart - 2, 2);
					jumpStart = pos;
				}
				else
				{
					buffer[pos + 2] = 3;
					buffer[pos + 3] = 0;
					pos += 4;
					Array.Copy(BitConverter.GetBytes((ushort)(pos - jumpStart)), 0, buffer, jumpStart - 2, 2);
				}
			}
			else if (i == 2)
			{
				buffer[pos] = 25;
				buffer[pos + 1] = 8;
				buffer[pos + 2] = 3;
				buffer[pos + 3] = 0;
				pos += 4;
				Array.Copy(BitConverter.GetBytes((ushort)(pos - jumpStart + 3)), 0, buffer, jumpStart - 2, 2);
			}
		}
		return pos;
	}

	/// <summary>
	/// Parses letters then digits, each optionally after '$', into {row, column, rowAbsolute,
	/// columnAbsolute, columnMissing, rowMissing} with zero-based row and column; "$B$12" gives
	/// {11, 1, 1, 1, 0, 0}. With allowPartial, letters alone or digits alone are accepted, leaving
	/// the missing part at -1 with its flag 1. Otherwise null is returned, as it is for empty text,
	/// a leading 0, digits before letters, more than three letters, or values past maxRow or
	/// maxColumn.
	/// </summary>
	internal static int[] ParseGroupReference(string text, bool allowPartial, int maxRow, int maxColumn)
	{
		int row = -1;
		int column = -1;
		int rowAbsolute = 0;
		int columnAbsolute = 0;
		int columnMissing = 0;
		int rowMissing = 0;
		if (text.Length == 0)
		{
			return null;
		}
		char[] chars = text.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			switch (chars[i])
			{
			case '$':
				break;
			case '1':
			case '2':
			case '3':
			case '4':
			case '5':
			case '6':
			case '7':
			case '8':
			case '9':
				if (column == -1)
				{
					if (allowPartial)
					{
						columnMissing = 1;
					}
					else
					{
						return null;
					}
				}
				if (i != 0 && chars[i - 1] == '$')
				{
					rowAbsolute = 1;
				}
				row = chars[i] - 48;
				i++;
				for (; i < chars.Length; i++)
				{
					if (char.IsDigit(chars[i]))
					{
						row = row * 10 + chars[i] - 48;
					}
					else
					{
						return null;
					}
				}
				row--;
				if (row > maxRow)
				{
					return null;
				}
				break;
			default:
				if (!char.IsLetter(chars[i]))
				{
					return null;
				}
				if (column != -1)
				{
					return null;
				}
				int end = i + 1;
				while (end < chars.Length && char.IsLetter(chars[end]))
				{
					end++;
				}
				if (end == chars.Length)
				{
					if (allowPartial)
					{
						rowMissing = 1;
					}
					else
					{
						return null;
					}
				}
				if (end - i > 3)
				{
					return null;
				}
				if (i != 0 && chars[i - 1] == '$')
				{
					columnAbsolute = 1;
				}
				// Letters count in base 26, ignoring case, with A as 1: AB is 1 * 26 + 2 = 28,
				// made zero-based as 27.
				column = (chars[i] | 32) - 97 + 1;
				i++;
				for (; i < end; i++)
				{
					column = column * 26 + (chars[i] | 32) - 97 + 1;
				}
				i--;
				column--;
				if (column > maxColumn)
				{
					return null;
				}
				break;
			}
		}
		return new int[] { row, column, rowAbsolute, columnAbsolute, columnMissing, rowMissing };
	}
}
