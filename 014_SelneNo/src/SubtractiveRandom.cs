/*
 * Produces pseudo-random ints and doubles from a 56-slot table in which slots 1 to 55 are used.
 * The constructor seeds and mixes the table, and each NextSample subtracts one slot from a slot 21
 * positions away and stores the result back. The public methods all draw from NextSample, so one
 * instance gives one shared sequence, and equal seeds give equal sequences.
 */
using System;

internal sealed class SubtractiveRandom
{
    private int _index;
    private int _lagIndex;
    private int[] _seedArray = new int[56];

    internal SubtractiveRandom(int intSeed = 1)
    {
        int index;
        int previous;
        int step;
        int current;
        // Math.Abs throws on Int32.MinValue, so that seed is mapped to Int32.MaxValue instead.
        int seed = intSeed == Int32.MinValue ? Int32.MaxValue : Math.Abs(intSeed);
        current = 161803398 - seed;
        _seedArray[0x37] = current;
        previous = 1;
        // Stepping by 21 modulo 55 reaches each slot from 1 to 54 once, and slot 55 is set just
        // above.
        for (step = 1; step < 0x37; step++)
        {
            index = (0x15 * step) % 0x37;
            _seedArray[index] = previous;
            previous = current - previous;
            if (previous < 0)
                previous += 0x7fffffff;
            current = _seedArray[index];
        }
        // Four mixing passes; adding 0x7fffffff after any negative difference keeps every slot
        // nonnegative.
        for (int pass = 1; pass < 5; pass++)
        {
            for (int i = 1; i < 0x38; i++)
            {
                _seedArray[i] -= _seedArray[1 + (i + 30) % 0x37];
                if (_seedArray[i] < 0)
                    _seedArray[i] += 0x7fffffff;
            }
        }
        _index = 0;
        // Starting at 0 and 21 makes the first sample use slots 1 and 22.
        _lagIndex = 0x15;
    }

    internal static SubtractiveRandom CreateDefault()
    {
        return new SubtractiveRandom();
    }

    protected double NextUnit()
    {
        return (double) NextSample() * 4.6566128752457969E-10;
    }

    private int NextSample()
    {
        int index1 = _index;
        int index2 = _lagIndex;
        int num;
        if (++index1 >= 0x38)
            index1 = 1;
        if (++index2 >= 0x38)
            index2 = 1;
        // A difference equal to int.MaxValue is lowered by one, and a negative one is wrapped up,
        // so samples stay in 0 to int.MaxValue - 1.
        if ((num = _seedArray[index1] - _seedArray[index2]) == int.MaxValue)
            --num;
        if (num < 0)
            num += int.MaxValue;
        _seedArray[index1] = num;
        _index = index1;
        _lagIndex = index2;
        return num;
    }

    internal int NextInt()
    {
        return NextSample();
    }

    /// <summary>
    /// The scaled product is truncated toward zero by the int cast.
    /// </summary>
    internal int NextIntBelow(int maxValue)
    {
        return (int) (NextUnit() * maxValue);
    }

    internal double NextDouble()
    {
        return NextUnit();
    }
}
