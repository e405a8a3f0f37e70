/*
 * Holds per-channel integer index arrays, integer scale arrays and floating value arrays in three
 * dictionaries keyed by channel number, which AddChannel fills together. The getters look a
 * channel up by number, reject numbers outside 0 to Count-1, and then either return the stored
 * array or sum it. Two methods turn a sum into a decibel-style figure.
 */
using System;
using System.Collections.Generic;

using SelneNo.CoreExceptions;

[Serializable]
internal sealed partial class ChannelData : ICloneable
{
    private readonly Dictionary<int, int[]> channelIndices;
    private readonly Dictionary<int, int[]> channelScales;
    private readonly Dictionary<int, double[]> channelValues;

    public ChannelData(int a)
    {
        channelIndices = new Dictionary<int, int[]>();
        channelScales = new Dictionary<int, int[]>();
        channelValues = new Dictionary<int, double[]>();
    }

    private ChannelData(Dictionary<int, int[]> a, Dictionary<int, int[]> b, Dictionary<int, double[]> c)
    {
        channelIndices = a;
        channelScales = b;
        channelValues = c;
    }

    public int ChannelsCount
    {
        get
        {
            return channelIndices.Count;
        }
    }

    /// <summary>
    /// Computes 20·log10(b) − 10·log10(sum of a); for b = 100 and a sum of 10 this gives 40 − 10 =
    /// 30. A non-positive b or sum throws, which keeps both logarithms defined.
    /// </summary>
    public static double CalculateDecibalraRex(double[] a, int b)
    {
        if (b <= 0)
        {
            throw new DataMissmatchError(StringDecoder.DecodeString(312993320));
        }

        double c = MathUtil2.Sum(a);
        if (c <= 0.0)
        {
            throw new DataMissmatchError(StringDecoder.DecodeString(312994260));
        }

        return 20.0 * System.Math.Log10(b) - 10.0 * System.Math.Log10(c);
    }

    public double GetScale(int a, int b)
    {
        if (b <= 0)
        {
            throw new DataMissmatchError(StringDecoder.DecodeString(312994207));
        }

        // The range checks assume channels were added with keys 0, 1, 2…; if there is a gap, a key
        // below Count can be missing and the dictionary lookup throws KeyNotFoundException.
        if (a < 0 || a >= channelScales.Count)
        {
            throw new DataMissmatchError(StringDecoder.DecodeString(312994126));
        }

        // The cast makes the division floating point: scales {2, 4, 6} with b = 4 give 12 / 4 =
        // 3.0.
        return (double)MathUtil2.Sum(channelScales[a]) / b;
    }

    public double GetValue(int a)
    {
        if (a < 0 || a >= channelValues.Count)
        {
            throw new DataMissmatchError(StringDecoder.DecodeString(312994126));
        }

        return MathUtil2.Sum(channelValues[a]);
    }

    public int[] GetIndices(int a)
    {
        if (a < 0 || a >= channelIndices.Count)
        {
            throw new DataMissmatchError(StringDecoder.DecodeString(312994126));
        }

        // Returns the stored array itself, so changes made by the caller alter this channel's
        // data.
        return channelIndices[a];
    }

    public byte[] GetIndexCopy(byte a)
    {
        // Because a is a byte, it is never negative, and only channels 0–255 can be reached
        // through this method.
        if (a < 0 || a >= channelIndices.Count)
        {
            throw new DataMissmatchError(StringDecoder.DecodeString(312994126));
        }

        var ac = new byte[channelIndices[a].Length];
        for (int i = 0; i < ac.Length; i++)
        {
            // In an unchecked context each int keeps only its low eight bits, so 300 becomes 44.
            ac[i] = (byte)channelIndices[a][i];
        }

        return ac;
    }

    public double CalculateDecibalraRexAt(int a, int b)
    {
        if (b <= 0)
        {
            throw new DataMissmatchError(StringDecoder.DecodeString(312993320));
        }

        if (a < 0 || a >= channelValues.Count)
        {
            throw new DataMissmatchError(StringDecoder.DecodeString(312994126));
        }

        var d = MathUtil2.Sum(channelValues[a]);
        if (d <= 0.0)
        {
            throw new DataMissmatchError(StringDecoder.DecodeString(312994260));
        }

        return 20.0 * System.Math.Log10(b) - 10.0 * System.Math.Log10(d);
    }

    internal void AddChannel(int a, int[] b, int[] c, double[] d)
    {
        // If the channel number is already in channelIndices, this first Add throws and nothing is
        // stored; the arrays are kept by reference, not copied.
        channelIndices.Add(a, b);
        channelScales.Add(a, c);
        channelValues.Add(a, d);
    }

    /// <summary>
    /// Copies each array into a new one of the same length, so element values are duplicated while
    /// null arrays stay null.
    /// </summary>
    private Dictionary<TKey, TValue[]> CloneDictionary<TKey, TValue>(Dictionary<TKey, TValue[]> a)
        where TKey : struct
        where TValue : struct
    {
        var result = new Dictionary<TKey, TValue[]>();
        foreach (var item in a)
        {
            TValue[] values = null;
            if (item.Value != null)
            {
                values = new TValue[item.Value.Length];
                System.Array.Copy(item.Value, 0, values, 0, values.Length);
            }

            result.Add(item.Key, values);
        }

        return result;
    }
}
