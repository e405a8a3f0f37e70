/*
 * NamedOrIndexedFinder returns the first provider item matching a set name or position, or null.
 * FastFourierTransform works in place on a list of complex values: SetValues loads integers, and
 * SetVisible runs a radix-2 transform, reordering with SetLevel first and scaling with SetCount
 * last.
 */
using System;
using System.Collections.Generic;

internal sealed class NamedOrIndexedFinder : IFrameFactory
{
    private string name;
    /// <summary>
    /// The flags let a null name or index 0 still be searched for.
    /// </summary>
    private bool hasName;
    private int index;
    private bool hasIndex;

    public NamedOrIndexedFinder()
    { }
    public NamedOrIndexedFinder(string name)
    {
        this.SetName(name);
    }
    public NamedOrIndexedFinder(int index)
    {
        this.SetIndex(index);
    }

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
        this.hasName = true;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
        this.hasIndex = true;
    }

    public ImageSource CreateFrame(IItemProvider provider)
    {
        int num = 0;
        foreach (ImageSource source in provider.GetItems())
        {
            // Name is tested before index on each item, so the earliest match of either wins: with
            // name b and index 0, items a then b return a.
            if (this.hasName && source.ucb() == this.name)
            {
                return source;
            }
            if (this.hasIndex && num == this.index)
            {
                return source;
            }
            num++;
        }
        return null;
    }
}

internal sealed class FastFourierTransform : IBitFlags
{
    private readonly IList<Complex2> items;
    /// <summary>
    /// When false, SetCount skips scaling.
    /// </summary>
    private bool enabled;

    public FastFourierTransform(IList<Complex2> items)
    {
        this.items = items;
        this.SetEnabled(true);
    }

    public bool IsEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    public void SetValues(IList<int> values, int offset)
    {
        // 10 values, offset 4 and 8 items: slots 0 to 5 are filled, 6 and 7 keep their values.
        int num = Math.Min(values.Count - offset, this.items.Count);
        IList<Complex2> list = this.items;
        if (values is int[] array)
        {
            for (int i = 0; i < num; i++)
            {
                list[i] = eju.adlg(array[i + offset]);
            }
            return;
        }

        for (int j = 0; j < num; j++)
        {
            list[j] = eju.adlg(values[j + offset]);
        }
    }

    public void SetVisible(bool forward)
    {
        int count = this.items.Count;
        // Rejects counts that are not powers of two; zero passes.
        if ((count & count - 1) != 0)
        {
            throw new ArgumentException(StringTable.DecodeString(2109691554) + count + StringTable.DecodeString(2109691601));
        }
        if (count > 1)
        {
            this.SetLevel(count / 2);
        }
        double num = (forward ? 1 : -1);
        int num2 = 1;
        IList<Complex2> list = this.items;
        while (count > num2)
        {
            int num3 = num2 * 2;
            // Forward gives a positive angle; 4 items pair 0-1 and 2-3 with factor 1, then 0-2
            // with 1 and 1-3 with a quarter turn.
            double num4 = num * 3.141592653589793 / num2;
            double wr = 1;
            double wi = 0;
            double num6 = Math.Cos(num4);
            double num7 = Math.Sin(num4);
            for (int i = 0; i < num3 / 2; i++)
            {
                for (int j = i; j < count; j += num3)
                {
                    int num8 = j + num3 / 2;
                    Complex2 odd = list[num8];
                    Complex2 even = list[j];
                    double num9 = wr * odd.zea - wi * odd.zeb;
                    double num10 = wi * odd.zea + wr * odd.zeb;
                    list[j] = new Complex2(even.zea + num9, even.zeb + num10);
                    list[num8] = new Complex2(even.zea - num9, even.zeb - num10);
                }
                // Rotates the factor by the step angle; num11 keeps the old real part for the
                // second line.
                double num11 = wr;
                wr = wr * num6 - wi * num7;
                wi = wi * num6 + num11 * num7;
            }
            num2 = num3;
        }
        this.SetCount(count);
    }

    public void SetLevel(int half)
    {
        IList<Complex2> list = this.items;
        int i = 0;
        int num = 0;
        int num2 = half / 2;
        while (true)
        {
            // i is num in reversed bit order; the i > num test makes each pair swap once. For 8
            // items this swaps 1 with 4 and 3 with 6.
            int num3 = i + 1;
            int num4 = num + half;
            Complex2 temp = list[num4];
            list[num4] = list[num3];
            list[num3] = temp;
            if (i > num)
            {
                temp = list[num];
                list[num] = list[i];
                list[i] = temp;
                num3 = i + half + 1;
                num4 = num + half + 1;
                temp = list[num4];
                list[num4] = list[num3];
                list[num3] = temp;
            }
            num += 2;
            if (num >= half)
            {
                return;
            }
            int num5;
            // Adds 2 to i in reversed bit order.
            for (num5 = num2; i >= num5; num5 /= 2)
            {
                i -= num5;
            }
            i += num5;
        }
    }

    public void SetCount(int count)
    {
        if (!this.IsEnabled())
        {
            return;
        }
        // Scales by 1 / sqrt(count): 4 items are halved.
        double num = Math.Pow(count, -0.5);
        IList<Complex2> list = this.items;
        for (int i = 0; i < list.Count; i++)
        {
            list[i] = list[i] * num;
        }
    }
}
