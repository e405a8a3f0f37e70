/// <summary>
/// Collects appended doubles into a growable array instead of producing cells, so every append
/// returns null. Callers read the values back through GetSamples and GetSampleCount, and only the
/// first count entries are valid.
/// </summary>
internal class DoubleSink : Accumulator {
    protected double[] samples;
    protected int count;

    public DoubleSink(bool first, bool second, bool third) : base(first, second, third) {
        samples = new double[64];
    }

    public DoubleSink(int capacity, bool first, bool second, bool third) : base(first, second, third) {
        samples = new double[capacity];
    }

    internal double[] GetSamples() {
        return samples;
    }

    internal int GetSampleCount() {
        return count;
    }

    /// <summary>
    /// Only the count is reset: row and column are ignored, and old values stay in the array until
    /// they are overwritten.
    /// </summary>
    public override void Clear(int row, int column) {
        count = 0;
    }

    public override Cell2 Target() {
        return null;
    }

    protected override bool IsDirect() {
        return false;
    }

    protected override bool IsFinal() {
        return false;
    }

    protected override Cell2 AppendZero() {
        return this.AppendValue(0.0, false);
    }

    protected override Cell2 AppendZeros(int repeat) {
        return this.AppendValues(0.0, repeat);
    }

    protected override Cell2 AppendValue(double value, bool flag) {
        if (count == samples.Length) {
            // Grows by half the current count, but by at least 32: 64 slots become 96, and 100
            // become 150.
            double[] grown = new double[count + System.Math.Max(32, count >> 1)];
            System.Array.Copy(samples, 0, grown, 0, count);
            samples = grown;
        }
        samples[count] = value;
        count++;
        return null;
    }

    protected override Cell2 AppendValues(double value, int repeat) {
        if (count + repeat > samples.Length) {
            // Grows enough for the whole run: adding 100 values to a full array of 64 gives 164
            // slots.
            double[] grown = new double[count + System.Math.Max(repeat, System.Math.Max(32, count >> 1))];
            System.Array.Copy(samples, 0, grown, 0, count);
            samples = grown;
        }
        if (repeat > 1) {
            ArrayHelper.Fill(samples, count, count + repeat, value);
            count += repeat;
        } else {
            samples[count] = value;
            count++;
        }
        return null;
    }
}
