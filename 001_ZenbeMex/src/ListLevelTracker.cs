/*
 * Tracks nested table levels with a stack of LevelState objects. current is the state being
 * filled, and the stack top supplies the depth that GetCurrentLevel reports. remaining counts the
 * levels still expected: SetSpan and PopLevel set it and SetRowIndex lowers it. Reset pushes the
 * root state, so each PopLevel needs an earlier PushLevel to leave a state below the top for Peek.
 */
using System.Collections.Generic;
using ZenbeMex.Tables;

internal sealed class ListLevelTracker
{
	private LevelState current;

	private int remaining;

	private readonly Stack<LevelState> levels = new Stack<LevelState>();

	internal ListLevelTracker()
	{
		Reset();
	}

	internal void Reset()
	{
		remaining = 0;
		current = new LevelState(1);
		levels.Push(LevelState.Root);
	}

	internal void PushLevel()
	{
		// When the top has a depth above zero, a new state one level deeper than current is
		// created. Otherwise current, as left by Reset or PopLevel, is pushed as is.
		if (GetCurrentLevel() > 0)
		{
			current = new LevelState(1 + current.GetDepth());
		}
		levels.Push(current);
	}

	internal void PopLevel()
	{
		levels.Pop();
		current = levels.Peek();
		// Popping back to a depth-zero top replaces current with a fresh depth-1 state. remaining
		// then equals the depth now on top.
		if (GetCurrentLevel() == 0)
		{
			current = new LevelState(1);
		}
		remaining = GetCurrentLevel();
	}

	internal void StartRow(int num)
	{
		current.SetStartRow(num);
		SetSpan(num);
	}

	internal void SetSpan(int num)
	{
		remaining = 1;
		current.SetSpan(num);
	}

	internal void SetRowIndex(int num)
	{
		DecrementRemaining(num);
		current.SetRowIndex(num);
	}

	internal void DecrementRemaining(int num)
	{
		// Decrements only when exactly one level remains and the span exceeds num. For example,
		// remaining 1, span 3 and num 2 gives remaining 0.
		if (remaining > 0 && !HasMultipleRemaining() && GetSpan() > num)
		{
			remaining--;
		}
	}

	internal void ClearRemaining()
	{
		remaining = 0;
	}

	internal void RestoreRemaining(int lastIlvl)
	{
		// Zero or negative values leave remaining unchanged.
		if (lastIlvl > 0)
		{
			remaining = lastIlvl;
		}
	}

	internal bool HasRemainingLevels()
	{
		return remaining > 0;
	}

	internal bool HasMultipleRemaining()
	{
		return remaining > 1;
	}

	internal bool IsDeeperThanRemaining()
	{
		return GetCurrentLevel() > remaining;
	}

	internal bool IsShallowerThanRemaining()
	{
		return GetCurrentLevel() < remaining;
	}

	internal RowFormat GetRowFormat()
	{
		return current.GetRowFormat();
	}

	internal RowFormat GetRowFormatAt(int num)
	{
		return current.GetRowFormatAt(num);
	}

	internal int GetRowIndex()
	{
		return current.GetRowIndex();
	}

	internal void SetCellIndex(int num)
	{
		current.SetCellIndex(num);
	}

	internal int GetCellIndex()
	{
		return current.GetCellIndex();
	}

	internal void SetDepth(int num)
	{
		current.SetDepth(num);
	}

	internal bool IsRowStarted()
	{
		return current.IsRowStarted();
	}

	internal void SetRowStarted(bool value)
	{
		current.SetRowStarted(value);
	}

	internal int GetSpan()
	{
		return current.GetSpan();
	}

	internal int GetColumnIndex()
	{
		return current.GetColumnIndex();
	}

	internal void SetColumnIndex(int num)
	{
		current.SetColumnIndex(num);
	}

	internal bool IsInRow()
	{
		return current.IsInRow();
	}

	internal void SetInRow(bool value)
	{
		current.SetInRow(value);
	}

	internal int GetCurrentLevel()
	{
		return levels.Peek().GetDepth();
	}

	internal bool IsInCell()
	{
		return current.IsInCell();
	}

	internal void SetInCell(bool value)
	{
		current.SetInCell(value);
	}

	internal Cell GetCell()
	{
		return current.GetCell();
	}

	internal void SetCell(Cell cell)
	{
		current.SetCell(cell);
	}
}
