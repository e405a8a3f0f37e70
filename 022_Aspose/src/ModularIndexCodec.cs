using System;

/// <summary>
/// Near-lossless codec that maps sample errors onto a quantized modular range.
/// </summary>
internal sealed class ModularIndexCodec : BitWidthCodec
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ModularIndexCodec"/> class.
    /// </summary>
    /// <param name="maxValue">The maximal sample value.</param>
    /// <param name="tolerance">The allowed error.</param>
    public ModularIndexCodec(int maxValue, int tolerance)
        : this(maxValue, tolerance, 64)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ModularIndexCodec"/> class.
    /// </summary>
    /// <param name="maxValue">The maximal sample value.</param>
    /// <param name="tolerance">The allowed error.</param>
    /// <param name="limit">The limit value.</param>
    public ModularIndexCodec(int maxValue, int tolerance, int limit)
    {
        this.SetPrecision(maxValue);
        // The offset is the count of quantized levels plus one. For example, maxValue 255 and
        // tolerance 2 give (255 + 4) / 5 + 1 = 52.
        this.SetOffset((maxValue + 2 * tolerance) / (2 * tolerance + 1) + 1);
        this.SetStride(tolerance);
        this.SetLength(BitWidthCodec.CeilLog2(this.GetOffset()));
        this.SetShift(BitWidthCodec.CeilLog2(maxValue));
        this.SetMask(2 * (this.GetShift() + Math.Max(8, this.GetShift())));
        this.SetLimit(limit);
    }

    /// <inheritdoc />
    public override int Encode(int value)
    {
        // The error is quantized first and then folded into the modular range.
        return this.Decode(this.Quantize(value));
    }

    /// <inheritdoc />
    public override int AddModular(int prediction, int error)
    {
        return this.Reconstruct(prediction + this.Dequantize(error));
    }

    /// <inheritdoc />
    public override bool IsNear(int first, int second)
    {
        return Math.Abs(first - second) <= this.GetStride();
    }

    /// <inheritdoc />
    public override int Pack(int value)
    {
        if ((value & this.GetPrecision()) == value)
        {
            return value;
        }

        // A value with bits outside the precision is clamped. value >> 31 is -1 for negatives, so
        // a negative value gives 0 and a too-large one gives the precision. With precision 255, -3
        // becomes 0 and 300 becomes 255.
        return ~(value >> 31) & this.GetPrecision();
    }

    /// <inheritdoc />
    public override int Decode(int value)
    {
        // This folds a value in (-offset, offset) into [-(offset+1)/2, (offset+1)/2 - 1]. For
        // example, with offset 52, 30 becomes -22 and -30 becomes 22.
        if (value < 0)
        {
            value += this.GetOffset();
        }

        if (value >= (this.GetOffset() + 1) / 2)
        {
            value -= this.GetOffset();
        }

        return value;
    }

    private int Quantize(int value)
    {
        if (value > 0)
        {
            // Rounds to the nearest multiple of 2·tolerance+1, symmetric around zero. For example,
            // with tolerance 2, 7 gives 1 and -7 gives -1.
            return (value + this.GetStride()) / (2 * this.GetStride() + 1);
        }

        return -(this.GetStride() - value) / (2 * this.GetStride() + 1);
    }

    private int Dequantize(int value)
    {
        return value * (2 * this.GetStride() + 1);
    }

    private int Reconstruct(int value)
    {
        // A sum more than tolerance outside [0, precision] is moved back by one full modular
        // period, offset × (2·tolerance+1), and then clamped by Pack.
        if (value < -this.GetStride())
        {
            value += this.GetOffset() * (2 * this.GetStride() + 1);
        }
        else if (value > this.GetPrecision() + this.GetStride())
        {
            value -= this.GetOffset() * (2 * this.GetStride() + 1);
        }

        return this.Pack(value);
    }
}
