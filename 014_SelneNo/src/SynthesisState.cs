/// <summary>
/// Holds the per-component step tables computed for a mode.
/// </summary>
internal sealed class SynthesisState
{
    /// <summary>
    /// The delta scale.
    /// </summary>
    private short[] deltaScale;

    /// <summary>
    /// The delta step.
    /// </summary>
    private short[] deltaStep;

    /// <summary>
    /// The offset table.
    /// </summary>
    private int[] offsetTable;

    /// <summary>
    /// The limit table.
    /// </summary>
    private int[] limitTable;

    /// <summary>
    /// The output table.
    /// </summary>
    private short[] outputTable;

    /// <summary>
    /// Initializes a new instance of the <see cref="SynthesisState"/> class.
    /// </summary>
    public SynthesisState()
    {
        // Every table has 16 slots because ComputeStepTables indexes 0 to 15. The caller must fill
        // delta scales 0 and 1 before computing.
        this.SetDeltaScale(new short[16]);
        this.SetDeltaStep(new short[16]);
        this.SetOffsetTable(new int[16]);
        this.SetLimitTable(new int[16]);
        this.SetOutputTable(new short[16]);
    }

    /// <summary>
    /// Gets the delta scale.
    /// </summary>
    public short[] GetDeltaScale()
    {
        return this.deltaScale;
    }

    /// <summary>
    /// Sets the delta scale.
    /// </summary>
    public void SetDeltaScale(short[] value)
    {
        this.deltaScale = value;
    }

    /// <summary>
    /// Gets the delta step.
    /// </summary>
    public short[] GetDeltaStep()
    {
        return this.deltaStep;
    }

    /// <summary>
    /// Sets the delta step.
    /// </summary>
    public void SetDeltaStep(short[] value)
    {
        this.deltaStep = value;
    }

    /// <summary>
    /// Gets the offset table.
    /// </summary>
    public int[] GetOffsetTable()
    {
        return this.offsetTable;
    }

    /// <summary>
    /// Sets the offset table.
    /// </summary>
    public void SetOffsetTable(int[] value)
    {
        this.offsetTable = value;
    }

    /// <summary>
    /// Gets the limit table.
    /// </summary>
    public int[] GetLimitTable()
    {
        return this.limitTable;
    }

    /// <summary>
    /// Sets the limit table.
    /// </summary>
    public void SetLimitTable(int[] value)
    {
        this.limitTable = value;
    }

    /// <summary>
    /// Gets the output table.
    /// </summary>
    public short[] GetOutputTable()
    {
        return this.outputTable;
    }

    /// <summary>
    /// Sets the output table.
    /// </summary>
    public void SetOutputTable(short[] value)
    {
        this.outputTable = value;
    }

    /// <summary>
    /// Computes the step tables for the specified mode.
    /// </summary>
    /// <param name="mode">The mode.</param>
    /// <returns>The rounded sum of the delta scales divided by 16.</returns>
    public int ComputeStepTables(int mode)
    {
        int i = 0;
        while (i < 2)
        {
            // Slot 0 reads column 0 of the mode's ByteMatrix row and slot 1 reads column 1.
            int component = System.Convert.ToInt32(i > 0);
            int order = CodecTables.ByteMatrix[mode][component];
            // 131072 is 2^17, so the delta scale must be nonzero. For example, a scale of 1024
            // gives a step of 128.
            this.GetDeltaStep()[i] = (short)(131072 / this.GetDeltaScale()[i]);
            this.GetOffsetTable()[i] = ByteOrderConverter2.ShiftLeft9(order);
            // With offset 0 and step 128, the limit is 131071 / 128 = 1023.
            this.GetLimitTable()[i] = (131071 - this.GetOffsetTable()[i]) / this.GetDeltaStep()[i];
            i++;
        }

        // Slots 2 to 15 copy slot 1, including its delta scale, so only slots 0 and 1 are really
        // computed.
        i = 2;
        while (i < 16)
        {
            this.GetDeltaScale()[i] = this.GetDeltaScale()[1];
            this.GetDeltaStep()[i] = this.GetDeltaStep()[1];
            this.GetOffsetTable()[i] = this.GetOffsetTable()[1];
            this.GetLimitTable()[i] = this.GetLimitTable()[1];
            i++;
        }

        int firstLength = 0;

        i = 0;
        while (i < 16)
        {
            if (mode == 0)
            {
                // This applies to mode 0 only. The shift right by 11 divides by 2048 and rounds
                // toward negative infinity.
                this.GetOutputTable()[i] = (short)((CodecTables.PaddingTable[i] * this.GetDeltaScale()[i]) >> 11);
            }
            else
            {
                this.GetOutputTable()[i] = 0;
            }

            firstLength += this.GetDeltaScale()[i];
            i++;
        }

        // Addition binds tighter than the shift, so this is (sum + 8) >> 4, the sum divided by 16
        // rounded to nearest. A sum of 24 gives 2 and a sum of 23 gives 1.
        return firstLength + 8 >> 4;
    }
}
