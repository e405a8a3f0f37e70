/*
 * Acts as a matrix source with a single slot backed by one buffer object: GetBuffer and
 * GetBufferFor return that same buffer for every index and key, and capacity and limit are both 1.
 * Byte, length and position reads and writes go to the buffer, and the index argument is ignored.
 * Border data comes in through IntersectWith, IntersectWithAll, CombineWith and CopyFrom, which
 * store it in the buffer's bzkw field. Most other queries return fixed values such as 0, -1 or
 * false.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Resources;
using System.Runtime.Versioning;
using System.Security;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Windows.Forms.Design;

internal sealed class BufferedSource : IMatrixSource
{
	private jqh buffer = new jqh();

	public BufferedSource()
	{
	}

	/// <summary>
	/// The sheet is not used, and each call gets a fresh buffer of its own rather than sharing this
	/// one.
	/// </summary>
	public override CursorContext CreateInstance(Worksheet2 sheet)
	{
		return new BufferedSource();
	}

	public override int GetCapacity()
	{
		return 1;
	}

	public override int GetValueAt(int index)
	{
		return buffer.Capacity();
	}

	public override int GetIndexOf(int index)
	{
		return 0;
	}

	public override int GetRange(int start, int end)
	{
		return 0;
	}

	public override int GetRangeWithLength(int start, int end, int length)
	{
		return 0;
	}

	public override bool IsZero(int index)
	{
		return index == 0;
	}

	public override int CountMatches(int start, int end)
	{
		return 0;
	}

	public override int GetFlags(int index)
	{
		return 0;
	}

	public override int GetMask(int index)
	{
		return 0;
	}

	/// <summary>
	/// This always returns -1, so CopyFrom fed by another BufferedSource with a negative
	/// sourceIndex copies nothing and returns 0.
	/// </summary>
	public override int GetSign(int index, bool forward)
	{
		return -1;
	}

	public override Cursor CreateEmptyState()
	{
		return new bsw(0, -2);
	}

	public override Cursor CreateState(int start, int end, bool inclusive)
	{
		// Non-inclusive states use -2, the same value CreateEmptyState gives, and inclusive ones
		// use -1.
		return new bsw(0, inclusive ? (-1) : (-2));
	}

	public override int GetLimit()
	{
		return 1;
	}

	public override void SetFirst(int index)
	{
	}

	public override void SetPair(int first, int second)
	{
	}

	public override int GetPairIndex(int first, int second)
	{
		return 0;
	}

	public override int CompareAtMost(int index, int limit)
	{
		return (index <= 0) ? 1 : 0;
	}

	/// <summary>
	/// Only index 0 or below reaches the buffer, and positive indexes are dropped. This matches
	/// CompareAtMost, which returns 1 only for those same indexes.
	/// </summary>
	public override void AppendValue(int index, int value)
	{
		if (index <= 0)
		{
			buffer.bzkx(value);
		}
	}

	public override void Reset(int index)
	{
	}

	public override bool IsEnabled(int index, int value)
	{
		return false;
	}

	public override void SetSize(int rows, int columns)
	{
	}

	public override int IntersectWith(int index, BorderInfo border, int mode)
	{
		buffer.bzkw.CopyFrom(border);
		return 0;
	}

	/// <summary>
	/// Only the first border is read, so the array must hold at least one element.
	/// </summary>
	public override int IntersectWithAll(int index, BorderInfo[] borders, int mode)
	{
		buffer.bzkw.CopyFrom(borders[0]);
		return 0;
	}

	public override int CombineWith(int index, ValueBuffer source, int mode)
	{
		// When GetBit returns a different object, modes 2 and 4 adopt it by reference. Other modes
		// copy its contents into the existing bzkw object, so anything already holding that
		// reference sees the change.
		BorderInfo merged = source.GetBit(buffer.bzkw, 15);
		if ((object)merged != buffer.bzkw)
		{
			if (mode == 2 || mode == 4)
			{
				buffer.bzkw = merged;
			}
			else
			{
				buffer.bzkw.CopyFrom(merged);
			}
		}
		buffer.CopyFrom(index, source, -1, source.mwt(), mode);
		return 0;
	}

	public override int CopyFrom(int index, IMatrixSource source, int sourceIndex, int count, int mode)
	{
		// A negative sourceIndex asks the source to pick one through GetSign(-1, false), and if
		// the result is still negative nothing is combined.
		if (sourceIndex < 0)
		{
			sourceIndex = source.GetSign(-1, false);
		}
		if (sourceIndex > -1)
		{
			return CombineWith(index, source.GetBuffer(sourceIndex), mode);
		}
		return 0;
	}

	public override ValueBuffer GetBuffer(int index)
	{
		return buffer;
	}

	public override ValueBuffer GetBufferFor(object key)
	{
		return buffer;
	}

	public override void Fill(int startRow, int startColumn, int endRow, int endColumn)
	{
	}

	public override BorderInfo FindOrAdd(int index, BorderInfo border, int mode)
	{
		if ((object)border != buffer.bzkw)
		{
			buffer.GetBit(border, mode);
			return buffer.bzkw;
		}
		return border;
	}

	public override void StoreNode(int index, BorderInfo border, int mode)
	{
		buffer.SetBit(border, mode);
	}

	public override int GetPosition(int index)
	{
		return buffer.Version();
	}

	public override void SetPosition(int index, int position)
	{
		buffer.Remove(position);
	}

	public override byte ReadByte(int index, int offset)
	{
		return buffer.GetByte(offset);
	}

	public override void WriteByte(int index, int offset, byte value)
	{
		buffer.SetByte(offset, value);
	}

	public override int GetLength(int index)
	{
		return buffer.Size();
	}

	public override void SetLength(int index, int length)
	{
		buffer.RemoveAt2(length);
	}
}
