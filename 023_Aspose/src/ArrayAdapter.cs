/// <summary>
/// Fills the wrapped Complex buffer with values made from a run of ints.
/// </summary>
internal sealed class ArrayAdapter : BufferBase, IFillable, IBufferControl
{
    public ArrayAdapter(Complex[] d) : base(d)
    {
    }

    public void Fill(System.Collections.Generic.IList<int> d, int v)
    {
        // The copy count runs to the end of d and is capped by the buffer length. For example,
        // a Count of 10 with v at 2 copies 8 items.
        int count = System.Math.Min(d.Count - v, this.items.Length);
        Complex[] target = this.items;
        // A plain int[] is indexed directly rather than through the IList interface.
        if (d is int[])
        {
            int[] arrayD = (int[])d;
            for (int i = 0; i < count; i++)
            {
                target[i] = ItemFactory2.Create(arrayD[i + v]);
            }
            return;
        }
        for (int i = 0; i < count; i++)
        {
            target[i] = ItemFactory2.Create(d[i + v]);
        }
    }
}
