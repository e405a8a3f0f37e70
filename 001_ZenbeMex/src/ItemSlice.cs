/*
 * Holds its own copy of length items from a TreeNode4 array, beginning at start; Array.Copy throws
 * for a range outside the source. GetElement indexes into the copy, while GetReadOnlyElement
 * always throws NotSupportedException.
 */
using System;

internal sealed class ItemSlice : PackedBase
{
    private readonly TreeNode4[] items;

    public ItemSlice(TreeNode4[] source, int start, int length)
    {
        items = CopyRange(source, start, length);
    }

    private static TreeNode4[] CopyRange(TreeNode4[] source, int start, int length)
    {
        TreeNode4[] t = new TreeNode4[length];
        Array.Copy(source, start, t, 0, length);
        return t;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int Count()
    {
        return items.Length;
    }

    public override TreeNode4 GetReadOnlyElement(int index)
    {
        throw new NotSupportedException(StringTable.Get(1246135297));
    }

    public override TreeNode4 GetElement(int index)
    {
        return items[index];
    }
}
