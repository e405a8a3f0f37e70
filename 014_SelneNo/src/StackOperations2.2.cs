/*
 * Applies stack operators to the operand stack returned by GetTextStyles, covering pop, swap,
 * duplicate, pick, roll, rotation of a top range, clear, depth and marks; PushMark pushes a
 * TextLabel2 as the mark that CountToMark looks for.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Stack manipulation operators.
/// </summary>
internal sealed class StackOperations2 : ElementBase2
{
    /// <summary>
    /// The base gets a StackValueFilter, which matches only one fixed operator string and only when
    /// the item at position 0 is neither an ObjectArrayList nor a ByteText.
    /// </summary>
    public StackOperations2() : base(new StackValueFilter())
    {
    }

    public void Pop2()
    {
        GetTextStyles().Pop();
    }

    public void Swap()
    {
        // Popping a then b and pushing a then b leaves b on top, so the two top items trade
        // places.
        object object1 = GetTextStyles().Pop();
        object object2 = GetTextStyles().Pop();
        GetTextStyles().Push(object1);
        GetTextStyles().Push(object2);
    }

    public void Dup()
    {
        GetTextStyles().DuplicateItem(1);
    }

    public void Pick()
    {
        GetTextStyles().DuplicateItem(GetTextStyles().PopInt());
    }

    public void Roll()
    {
        GetTextStyles().PushItemAt(GetTextStyles().PopInt());
    }

    public void SortTop()
    {
        // The shift is popped before the count, so it must be the top operand; when either is zero
        // both are still consumed and the stack is otherwise unchanged.
        int shift = GetTextStyles().PopInt();
        int count = GetTextStyles().PopInt();
        if (count == 0 || shift == 0)
        {
            return;
        }
        List<object> items = new List<object>(GetTextStyles().PopRange(count));
        // A positive shift rotates the popped range right by that amount, a negative one rotates
        // it left by its absolute value, and the range is pushed back.
        if (shift > 0)
        {
            CollectionExtensions2.RotateRight<object>(items, shift);
        }
        else
        {
            CollectionExtensions2.RotateLeft<object>(items, Math.Abs(shift));
        }
        GetTextStyles().PushRange(new ObjectArrayList(items.ToArray()));
    }

    public void Clear2()
    {
        GetTextStyles().Clear();
    }

    public void PushDepth()
    {
        GetTextStyles().Push(GetTextStyles().Count);
    }

    public void PushMark()
    {
        GetTextStyles().Push(new TextLabel2(null));
    }

    public void Compact()
    {
        GetTextStyles().PopUntilMark();
    }

    public void CountToMark()
    {
        // Counts items in enumeration order up to the first TextLabel2, or all items when none is
        // present, and pushes the count without removing anything.
        int index = 0;
        foreach (object @object in GetTextStyles())
        {
            if (@object is TextLabel2)
            {
                break;
            }
            ++index;
        }
        GetTextStyles().Push(index);
    }
}
