using System;

/// <summary>
/// Quantization class
/// </summary>
internal sealed class QuantizerTable
{
    private short[] coefficients;
    private short[] shifts;
    private int[] offsets;
    private int[] limits;
    private short[] residuals;

    /// <summary>
    /// Initializes a new instance of the <see cref="QuantizerTable"/> class.
    /// </summary>
    public QuantizerTable()
    {
        SetCoefficients(new short[16]);
        SetShifts(new short[16]);
        SetOffsets(new int[16]);
        SetLimits(new int[16]);
        SetResiduals(new short[16]);
    }

    /// <summary>
    /// Gets or sets quantization steps
    /// </summary>
    public short[] GetCoefficients()
    {
        return coefficients;
    }

    /// <summary>
    /// Gets or sets quantization steps
    /// </summary>
    public void SetCoefficients(short[] value)
    {
        coefficients = value;
    }

    /// <summary>
    /// Gets or sets quantization inverse steps times 2^17, minus 1
    /// </summary>
    public short[] GetShifts()
    {
        return shifts;
    }

    /// <summary>
    /// Gets or sets quantization inverse steps times 2^17, minus 1
    /// </summary>
    public void SetShifts(short[] value)
    {
        shifts = value;
    }

    /// <summary>
    /// Gets or sets radius of dead zone
    /// </summary>
    public int[] GetOffsets()
    {
        return offsets;
    }

    /// <summary>
    /// Gets or sets radius of dead zone
    /// </summary>
    public void SetOffsets(int[] value)
    {
        offsets = value;
    }

    /// <summary>
    /// Gets or sets (2^17-1-deadzone)/(quant inverse steps)
    /// </summary>
    public int[] GetLimits()
    {
        return limits;
    }

    /// <summary>
    /// Gets or sets (2^17-1-deadzone)/(quant inverse steps)
    /// </summary>
    public void SetLimits(int[] value)
    {
        limits = value;
    }

    /// <summary>
    /// Gets or sets quantization bias array
    /// </summary>
    public short[] GetResiduals()
    {
        return residuals;
    }

    /// <summary>
    /// Gets or sets quantization bias array
    /// </summary>
    public void SetResiduals(short[] value)
    {
        residuals = value;
    }

    /// <summary>
    /// Fills entries 0 and 1 from the table row kind, copies entry 1 into 2 through 15, then
    /// returns the rounded mean of the 16 coefficients.
    /// </summary>
    public int ComputeScale(int kind)
    {
        int index = 0;
        while (index < 2)
        {
            // Column 0 for the first entry and column 1 for every later one.
            int column = Convert.ToInt32(index > 0);
            int value = ArithmeticTables.bkue[kind][column];
            // 131072 is 2^17; a coefficient of 0 throws DivideByZeroException, and a shift of 0
            // does the same on the next line but one.
            GetShifts()[index] = (short)(131072 / GetCoefficients()[index]);
            GetOffsets()[index] = BinaryHelpers2.ShiftLeftNine(value);
            // Example: offset 512 and shift 4096 give (131071-512)/4096 = 31.
            GetLimits()[index] = (131071 - GetOffsets()[index]) / GetShifts()[index];
            index++;
        }

        while (index < 16)
        {
            // Entries 2 to 15 duplicate entry 1, so only the first two coefficients need setting
            // beforehand.
            GetCoefficients()[index] = GetCoefficients()[1];
            GetShifts()[index] = GetShifts()[1];
            GetOffsets()[index] = GetOffsets()[1];
            GetLimits()[index] = GetLimits()[1];
            index++;
        }

        int sum = 0;
        for (index = 0; index < 16; index++)
        {
            if (kind == 0)
            {
                // Residuals are non-zero only for kind 0; every other kind clears them.
                GetResiduals()[index] = (short)((ArithmeticTables.bkuf[index] * GetCoefficients()[index]) >> 11);
            }
            else
            {
                GetResiduals()[index] = 0;
            }

            sum += GetCoefficients()[index];
        }

        // Rounded division by 16: a sum of 24 gives (24+8)>>4 = 2.
        return (sum + 8) >> 4;
    }
}
