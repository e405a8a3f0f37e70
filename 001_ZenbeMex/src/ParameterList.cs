/*
 * A key made of 1 to 15 CompositeKey3 items under a fixed KeyKind. Two lists are equal when the
 * base parts match and the items match in the same order. The hash combines bofu() with the items.
 */
using System;
using System.Diagnostics;
using System.Linq;

internal sealed class ParameterList : KeyBase, IEquatable<ParameterList>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CompositeKey3[] items;

    public ParameterList(CompositeKey3[] items) : this(items, (ResourceKind) 0)
    {
    }

    public ParameterList(CompositeKey3[] items, ResourceKind kind) : base((KeyKind) 0x636c7274, kind)
    {
        Guard.dhlr<CompositeKey3[]>(items, "组成处理步骤（未找到指定参数的循环）是必需的。");
        // The item count goes to Guard.dhlx with bounds 1 and 15, and the array is stored as
        // given, so later changes to it change equality and hashing.
        Guard.dhlx<int>(items.Length, 1, 15, "Compositions处理程序的数目，由于安全原因，为了避免昂贵的计算机有必要施加限制");
        this.items = items;
    }

    public CompositeKey3[] GetItems()
    {
        return this.items;
    }

    public override bool Equals(KeyBase other)
    {
        ParameterList list = other as ParameterList;
        return ((list != null) && this.Equals(list));
    }

    public bool Equals(ParameterList other)
    {
        if (other == null)
        {
            return false;
        }
        if (this == other)
        {
            return true;
        }
        // SequenceEqual compares position by position using CompositeKey3's own equality, so the
        // same items in another order are not equal.
        return (base.Equals(other) && this.GetItems().SequenceEqual<CompositeKey3>(other.GetItems()));
    }

    public override bool Equals(object obj)
    {
        ParameterList list = obj as ParameterList;
        return ((list != null) && this.Equals(list));
    }

    public override int GetHashCode()
    {
        return HashHelper2.zti<KeyKind, CompositeKey3[]>(this.bofu(), this.GetItems());
    }
}
