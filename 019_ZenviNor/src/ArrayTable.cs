/*
 * Holds three dictionaries keyed by the same integer: one of integer entries, one of integer
 * counts and one of double powers. Lookups return the array stored under a key, or a value summed
 * or converted from it. AddEntry fills all three under one key, while Create adopts three
 * caller-supplied dictionaries as they are. Each lookup first compares the index with the size of
 * the dictionary it reads, then reads it by key, and reports bad input as DataMissmatchError with
 * a resource message.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class ArrayTable
{
    private readonly Dictionary<int, int[]> entries;
    private readonly Dictionary<int, int[]> counts;
    private readonly Dictionary<int, double[]> powers;

    public ArrayTable(int capacity)
    {
        this.entries = new Dictionary<int, int[]>();
        this.counts = new Dictionary<int, int[]>();
        this.powers = new Dictionary<int, double[]>();
    }

    private ArrayTable(Dictionary<int, int[]> entries, Dictionary<int, int[]> counts, Dictionary<int, double[]> powers)
    {
        this.entries = entries;
        this.counts = counts;
        this.powers = powers;
    }

    public int CountEntries()
    {
        return this.entries.Count;
    }

    public static ArrayTable Create(Dictionary<int, int[]> entries, Dictionary<int, int[]> counts, Dictionary<int, double[]> powers)
    {
        return new ArrayTable(entries, counts, powers);
    }

    /// <summary>
    /// Returns 20·log10(reference) − 10·log10(sum of values); for reference 10 and values summing
    /// to 100 this gives 20 − 20 = 0. Both checks run first, so neither Log10 call sees zero or a
    /// negative number.
    /// </summary>
    public static double ComputeDecibels(double[] values, int reference)
    {
        if (reference <= 0)
        {
            throw new ZenviNor.CadExceptions.DataMissmatchError(ResourceStrings2.GetString(-923678816));
        }
        double num = MathUtils.Sum(values);
        if (num <= 0.0)
        {
            throw new ZenviNor.CadExceptions.DataMissmatchError(ResourceStrings2.GetString(-923678820));
        }
        return 20.0 * System.Math.Log10((double)reference) - 10.0 * System.Math.Log10(num);
    }

    public double GetScaledValue(int index, int divisor)
    {
        if (divisor <= 0)
        {
            throw new ZenviNor.CadExceptions.DataMissmatchError(ResourceStrings2.GetString(-923678891));
        }
        // The test is against the number of keys, so only indexes from 0 to Count − 1 pass,
        // whatever keys are actually stored.
        if (index < 0 || index >= this.counts.Count)
        {
            throw new ZenviNor.CadExceptions.DataMissmatchError(ResourceStrings2.GetString(-923678970));
        }
        // Sums the counts under the key and divides as doubles, so counts {2, 4} with divisor 4
        // give 1.5 rather than an integer 1.
        return (double)MathUtils.Sum(this.counts[index]) / (double)divisor;
    }

    public double GetDoubleValue(int index)
    {
        if (index < 0 || index >= this.powers.Count)
        {
            throw new ZenviNor.CadExceptions.DataMissmatchError(ResourceStrings2.GetString(-923678970));
        }
        return (double)MathUtils.Sum(this.powers[index]);
    }

    public int[] GetIntArray(int index)
    {
        if (index < 0 || index >= this.entries.Count)
        {
            throw new ZenviNor.CadExceptions.DataMissmatchError(ResourceStrings2.GetString(-923678970));
        }
        return this.entries[index];
    }

    public byte[] GetBytes(byte index)
    {
        if ((int)index < 0 || (int)index >= this.entries.Count)
        {
            throw new ZenviNor.CadExceptions.DataMissmatchError(ResourceStrings2.GetString(-923678970));
        }
        // Each integer is narrowed to a byte; in the default unchecked context only its low 8 bits
        // survive, so 300 becomes 44.
        byte[] array = new byte[this.entries[(int)index].Length];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = (byte)this.entries[(int)index][i];
        }
        return array;
    }

    public double ComputeDecibelsAt(int index, int reference)
    {
        if (reference <= 0)
        {
            throw new ZenviNor.CadExceptions.DataMissmatchError(ResourceStrings2.GetString(-923678816));
        }
        if (index < 0 || index >= this.powers.Count)
        {
            throw new ZenviNor.CadExceptions.DataMissmatchError(ResourceStrings2.GetString(-923678970));
        }
        double num = MathUtils.Sum(this.powers[index]);
        if (num <= 0.0)
        {
            throw new ZenviNor.CadExceptions.DataMissmatchError(ResourceStrings2.GetString(-923678820));
        }
        return 20.0 * System.Math.Log10((double)reference) - 10.0 * System.Math.Log10(num);
    }

    /// <summary>
    /// A duplicate key makes Add throw; because the three adds run in sequence, a key already
    /// present only in a later dictionary leaves the earlier ones updated.
    /// </summary>
    internal void AddEntry(int key, int[] entry, int[] count, double[] power)
    {
        this.entries.Add(key, entry);
        this.counts.Add(key, count);
        this.powers.Add(key, power);
    }

    /// <summary>
    /// Copies one level down: each array is copied element by element into a new array, and a null
    /// array stays null under its key.
    /// </summary>
    private Dictionary<TKey, TValue[]> CloneDictionary<TKey, TValue>(Dictionary<TKey, TValue[]> source) where TKey : struct where TValue : struct
    {
        Dictionary<TKey, TValue[]> dictionary = new Dictionary<TKey, TValue[]>();
        foreach (KeyValuePair<TKey, TValue[]> keyValuePair in source)
        {
            TValue[] array = null;
            if (keyValuePair.Value != null)
            {
                array = new TValue[keyValuePair.Value.Length];
                Array.Copy(keyValuePair.Value, 0, array, 0, array.Length);
            }
            dictionary.Add(keyValuePair.Key, array);
        }
        return dictionary;
    }
}
