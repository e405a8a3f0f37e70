/// <summary>
/// Builds a half-resolution field of projected motion vectors for the current frame from vectors
/// stored for reference frames. Both InitializeBuffers and ComputeCoefficients allocate eight
/// planes of two-component cells preset to -32768. ComputeCoefficients then projects selected
/// reference slots through ProjectReference, which scales each stored vector by order distances in
/// ScaleVector, moves the cell with TryPlaceBlock, and writes rescaled vectors into planes 1 to 7
/// at the landing cell. The row and column fields carry that landing cell from TryPlaceBlock to the
/// writes that follow it.
/// </summary>
sealed class PredictionBuffer
{
    private readonly CodecContext context;
    /// <summary>
    /// Scaling factors indexed by reference distance; ScaleVector reads entries up to index 31, so
    /// the table must hold at least 32.
    /// </summary>
    private readonly int[] scaleTable;
    private int[][][][] buffers;
    private int column;
    private int row;

    public int[][][][] GetBuffer ()
    {
        return buffers;
    }

    private void SetBuffer (int[][][][] value)
    {
        buffers = value;
    }

    private int GetColumn ()
    {
        return column;
    }

    private void SetColumn (int value)
    {
        column = value;
    }

    private int GetRow ()
    {
        return row;
    }

    private void SetRow (int value)
    {
        row = value;
    }

    public void InitializeBuffers (FrameHeader header)
    {
        int plane;
        int y;
        int x;
        int component;
        // Cells are half the block size on each axis, so a block width of 64 gives 32 columns of
        // cells.
        int width = header.BlockWidth >> 1;
        int height = header.BlockHeight >> 1;
        SetBuffer(new int[8][][][]);

        for (plane = 0; plane <= 7; plane = checked(plane + 1))
        {
            GetBuffer()[plane] = new int[height][][];

            for (y = 0; y < height; y = checked(y + 1))
            {
                GetBuffer()[plane][y] = new int[width][];

                for (x = 0; x < width; x = checked(x + 1))
                {
                    GetBuffer()[plane][y][x] = new int[2];

                    for (component = 0; component < 2; component = checked(component + 1))
                    {
                        // -32768 marks an unfilled cell, and ScaleVector clamps every written
                        // component to ±16383, so a projected vector can never equal it.
                        GetBuffer()[plane][y][x][component] = -32768;
                    }
                }
            }
        }
    }

    public void ComputeCoefficients (FrameHeader header, DecoderState4 state)
    {
        int remaining;
        int plane;
        int y;
        int x;
        int component;
        int width = header.BlockWidth >> 1;
        int height = header.BlockHeight >> 1;
        // Reallocating discards vectors from any earlier call, so each frame starts from unfilled
        // cells.
        SetBuffer(new int[8][][][]);

        for (plane = 0; plane <= 7; plane = checked(plane + 1))
        {
            GetBuffer()[plane] = new int[height][][];

            for (y = 0; y < height; y = checked(y + 1))
            {
                GetBuffer()[plane][y] = new int[width][];

                for (x = 0; x < width; x = checked(x + 1))
                {
                    GetBuffer()[plane][y][x] = new int[2];

                    for (component = 0; component < 2; component = checked(component + 1))
                    {
                        GetBuffer()[plane][y][x][component] = -32768;
                    }
                }
            }
        }

        int reference = header.ReferenceIndices[0];
        int order = header.FrameOrders[4];

        // Slot 1 is projected backwards unless the reference's stored order at index 7 already
        // equals FrameOrders[4]; its result does not touch the budget below.
        if (state.GetPixelGrid()[reference, 7] != order)
        {
            ProjectReference(1, -1, header, state);
        }

        // This is a budget for slots 5, 6, 7 and 2: each success takes one, and slots 7 and 2 run
        // only while the budget is not negative. For example, if slot 5 succeeds (0), slot 6 fails
        // and slot 7 succeeds (-1), slot 2 is skipped; had slot 7 failed, slot 2 would run.
        remaining = 1;

        // Slots 5 to 7 are projected forwards, and only when their order lies after the current
        // one.
        if (context.OrderCounter.Difference(header.FrameOrders[5], header.CurrentOrder) > 0 && ProjectReference(5, 1, header, state))
        {
            remaining = checked(remaining - 1);
        }

        if (context.OrderCounter.Difference(header.FrameOrders[6], header.CurrentOrder) > 0 && ProjectReference(6, 1, header, state))
        {
            remaining = checked(remaining - 1);
        }

        if (context.OrderCounter.Difference(header.FrameOrders[7], header.CurrentOrder) > 0 && remaining >= 0 && ProjectReference(7, 1, header, state))
        {
            remaining = checked(remaining - 1);
        }

        if (remaining >= 0)
        {
            ProjectReference(2, -1, header, state);
        }
    }

    private bool ProjectReference (int slot, int direction, FrameHeader header, DecoderState4 state)
    {
        int reference = header.ReferenceIndices[checked(slot - 1)];
        int y;
        int x;
        int target;
        int referenceDistance;
        int sampleRow;
        int sampleColumn;
        int[] vector;
        int blockReference;
        int distance;
        int vertical;
        int horizontal;
        int width = header.BlockWidth >> 1;
        int height = header.BlockHeight >> 1;

        // A reference whose stored height or width differs from the current block size, or whose
        // raw-buffer state is 0 or 2, is skipped and counts as a failure.
        if (state.GetSymbolOrder()[reference] != header.BlockHeight || (state.GetCodeLengths()[reference] != header.BlockWidth || state.GetRawBuffer()[reference] == 2 || state.GetRawBuffer()[reference] == 0))
        {
            return false;
        }

        for (y = 0; y < height; y = checked(y + 1))
        {
            for (x = 0; x < width; x = checked(x + 1))
            {
                // Each cell samples the full-resolution reference grids at its odd position; for
                // example, cell x 3, y 1 reads column 7, row 3.
                sampleRow = checked(2 * y + 1);
                sampleColumn = checked(2 * x + 1);
                blockReference = state.GetVolumeA()[reference, sampleRow, sampleColumn];

                if (blockReference > 0)
                {
                    distance = checked((int) context.OrderCounter.Difference(header.FrameOrders[slot], header.CurrentOrder));
                    referenceDistance = checked((int) context.OrderCounter.Difference(header.FrameOrders[slot], state.GetPixelGrid()[reference, blockReference]));

                    // Both distances must lie within ±31 and the reference distance must be
                    // positive, which keeps ScaleVector's table index between 1 and 31.
                    if (System.Math.Abs(distance) <= 31 && System.Math.Abs(referenceDistance) <= 31 && referenceDistance > 0)
                    {
                        vertical = state.GetVolumeB()[reference, sampleRow, sampleColumn, 0];
                        horizontal = state.GetVolumeB()[reference, sampleRow, sampleColumn, 1];
                        vector = ScaleVector(vertical, horizontal, checked(distance * direction), referenceDistance);

                        if (TryPlaceBlock(x, y, direction, vector, header))
                        {
                            for (target = 1; target <= 7; target = checked(target + 1))
                            {
                                // Every target plane gets the same stored vector, rescaled to that
                                // target's own order distance from the current frame.
                                int targetDistance = checked((int) context.OrderCounter.Difference(header.CurrentOrder, header.FrameOrders[target]));
                                vector = ScaleVector(vertical, horizontal, targetDistance, referenceDistance);
                                GetBuffer()[target][GetRow()][GetColumn()] = vector;
                            }
                        }
                    }
                }
            }
        }

        // True only means the reference passed the checks above, even if no cell was written.
        return true;
    }

    /// <summary>
    /// Multiplies each component by the clamped distance and by the table factor for the reference
    /// distance, shifts the product right by 14 bits through BitMath, and clamps the result to
    /// ±16383. The checked product throws OverflowException if it overflows.
    /// </summary>
    private int[] ScaleVector (int vertical, int horizontal, int distance, int referenceDistance)
    {
        int index = System.Math.Min(31, referenceDistance);
        int clamped = BitMath.Clamp(-31, 31, distance);
        int[] result = new int[2];

        for (int component = 0; component < 2; component = checked(component + 1))
        {
            int scaled = BitMath.SignedRoundedShiftRight(checked((component == 0 ? vertical : horizontal) * clamped * scaleTable[index]), 14);
            result[component] = BitMath.Clamp(-16383, 16383, scaled);
        }

        return result;
    }

    private bool TryPlaceBlock (int x, int y, int direction, int[] vector, FrameHeader header)
    {
        ValidityFlag flag;
        flag.valid = true;
        // Rows may not leave the 8-row band of the start cell (margin 0), while columns may move
        // up to 8 cells beyond their 8-column band. Both calls share one flag, so a failure on
        // either axis makes the move invalid.
        SetRow(OffsetCoordinate(y, vector[0], direction, header.BlockHeight >> 1, 0, ref flag));
        SetColumn(OffsetCoordinate(x, vector[1], direction, header.BlockWidth >> 1, 8, ref flag));
        return flag.valid;
    }

    private static int OffsetCoordinate (int position, int component, int direction, int limit, int margin, ref ValidityFlag flag)
    {
        int blockStart = position >> 3 << 3;
        int offset;

        if (component >= 0)
        {
            offset = component >> 6;
        }
        else
        {
            // Negative components are shifted as magnitudes, so the division by 64 truncates
            // toward zero: -130 gives -2, where a plain shift would give -3.
            offset = checked(0 - (0 - component >> 6));
        }

        position = checked(position + direction * offset);

        // The band start is the position rounded down to a multiple of 8. For example, column 10
        // has band start 8, and with margin 8 it stays valid for results from 0 to 23 that are
        // also below the limit.
        if (checked(position < 0 || position >= limit || position < blockStart - margin || position >= blockStart + 8 + margin))
        {
            flag.valid = false;
        }

        return position;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    private struct ValidityFlag
    {
        public bool valid;
    }
}
