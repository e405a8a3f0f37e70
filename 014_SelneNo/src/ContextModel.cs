/*
 * An adaptive context that accumulates signed errors and their magnitudes over a window whose
 * length, count, grows up to a limit the caller supplies. Update moves a state counter bounded to
 * -128..127 and leaves the accumulator between -count + 1 and 0. GetProbability returns 0 for any
 * nonzero bit and otherwise maps 2 * accumulator + count - 1 through SignBits.
 */
using System;

internal sealed class ContextModel
{
    private int magnitude;
    private int accumulator;
    private int state;
    private int count;

    public ContextModel()
        : this(0)
    {
    }

    public ContextModel(int initialMagnitude)
    {
        this.magnitude = initialMagnitude;
        this.accumulator = 0;
        this.state = 0;
        this.count = 1;
    }

    public int GetState()
    {
        return this.state;
    }

    public int GetProbability(int bit)
    {
        if (bit != 0)
        {
            return 0;
        }

        return SignBits.GetSignMask(2 * this.accumulator + this.count - 1);
    }

    public void Update(int error, int sign, int limit)
    {
        this.magnitude += Math.Abs(error);
        this.accumulator += error * (2 * sign + 1);
        // When count reaches the limit, the window halves; for limit 64, count 64 becomes 32, then
        // 33 after the increment.
        if (this.count == limit)
        {
            this.magnitude >>= 1;
            this.accumulator >>= 1;
            this.count >>= 1;
        }

        this.count++;
        if (this.accumulator <= -this.count)
        {
            this.accumulator += this.count;
            if (this.state > -128)
            {
                this.state--;
            }

            if (this.accumulator <= -this.count)
            {
                this.accumulator = -this.count + 1;
            }
        }
        else if (this.accumulator > 0)
        {
            this.accumulator -= this.count;
            if (this.state < 127)
            {
                this.state++;
            }

            if (this.accumulator > 0)
            {
                this.accumulator = 0;
            }
        }
    }

    /// <summary>
    /// Finds the smallest shift at which count shifted left reaches magnitude; count 3 and
    /// magnitude 20 gives 3, since 24 is the first shifted value not below 20.
    /// </summary>
    public int ComputeBitCount()
    {
        int bits = 0;
        while (this.count << bits < this.magnitude)
        {
            bits++;
        }

        return bits;
    }
}
