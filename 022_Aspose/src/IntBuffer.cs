/*
 * Wraps an int array with a separate count of used items; ToString prints only the counted items,
 * separated by single spaces.
 */
using System;

internal sealed partial class IntBuffer
{
    private int[] items;

    private int size;

    public IntBuffer()
    {
        items = new int[16];
    }

    public IntBuffer(int count)
    {
        // Negative capacity throws, while zero gives an empty backing array.
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1625562494));
        }

        items = new int[count];
    }

    public override string ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < GetCount(); i++)
        {
            sb.Append(this[i]);
            // The space is added only between items, so the output has no trailing space.
            if (i < GetCount() - 1)
            {
                sb.Append(' ');
            }
        }

        return sb.ToString();
    }
}
