using System;
using System.Collections.Generic;

/// <summary>
/// PostScript stack commands.
/// </summary>
internal sealed class SourceModelS : OperationBase
{
    /// <summary>
    /// Removes the top element from the operand stack.
    /// </summary>
    public void DiscardTop()
    {
        GetOperands().Pop();
    }

    /// <summary>
    /// Exchanges the top two elements on the operand stack.
    /// </summary>
    public void SwapTopTwo()
    {
        // After both pops, the old top is pushed first, so the old second ends up on top. For a
        // stack of a b with b on top, the result has a on top.
        var top = this.GetOperands().Pop();
        var secondTop = this.GetOperands().Pop();
        this.GetOperands().Push(top);
        this.GetOperands().Push(secondTop);
    }

    /// <summary>
    /// Repeats one element on the operand stack.
    /// </summary>
    public void RollStack()
    {
        this.GetOperands().PushRepeated(1);
    }

    /// <summary>
    /// Repeats as many elements as the number taken from the operand stack.
    /// </summary>
    public void DuplicateTop()
    {
        // The count is popped first, so it is not among the repeated elements.
        GetOperands().PushRepeated(GetOperands().PopInt());
    }

    /// <summary>
    /// Pushes the element at the index taken from the operand stack.
    /// </summary>
    public void TruncateStack()
    {
        // The index is popped before the lookup, so it does not count the index itself.
        GetOperands().PushValueAt(GetOperands().PopInt());
    }

    /// <summary>
    /// Rotates a number of elements on the stack by the given amount.
    /// </summary>
    public void SortStackRange()
    {
        // The shift is on top, so it is popped before the count. When either is zero, both have
        // still been consumed and nothing else changes.
        int shift = GetOperands().PopInt();
        int n = GetOperands().PopInt();
        if (n == 0 || shift == 0)
        {
            return;
        }
        var copiedElements = new List<object>(GetOperands().PopMultiple(n));
        // A positive shift rotates right. A negative shift rotates left by its magnitude, so -2
        // rotates left by 2.
        if (shift > 0)
        {
            CollectionHelpers.RotateRight(copiedElements, shift);
        }
        else
        {
            CollectionHelpers.RotateLeft(copiedElements, Math.Abs(shift));
        }

        GetOperands().PushAll(new ArrayValue(copiedElements.ToArray()));
    }

    /// <summary>
    /// Clears the operand stack.
    /// </summary>
    public void ClearStack()
    {
        GetOperands().Clear();
    }

    /// <summary>
    /// Counts the elements on the operand stack.
    /// </summary>
    public void PushStackCount()
    {
        // The count is taken before the push, so it excludes the pushed value.
        GetOperands().Push(GetOperands().Count);
    }

    /// <summary>
    /// Pushes the mark object to the stack.
    /// </summary>
    public void PushNullMarker()
    {
        // A TextHolder with a null value serves as the mark.
        GetOperands().Push(new TextHolder(null));
    }

    /// <summary>
    /// Takes the objects placed on the stack down to the mark.
    /// </summary>
    public void TakeStackItems()
    {
        object[] elements = GetOperands().PopUntilMarker();
    }

    /// <summary>
    /// Counts elements on the stack back to the mark.
    /// </summary>
    public void CountItemsBeforeMarker()
    {
        int count = 0;
        // Counting stops at the first TextHolder of any value, and the mark stays on the stack.
        // With no mark, every element is counted.
        foreach (var element in GetOperands())
        {
            if (element is TextHolder)
            {
                break;
            }

            count++;
        }

        GetOperands().Push(count);
    }
}
