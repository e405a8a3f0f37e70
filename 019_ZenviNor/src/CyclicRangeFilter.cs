/// <summary>
/// Predicts integers inside a wrapping range bounded by minimum and maximum, which are learned from
/// the data by Configure or read from a stream. RecalculateWindow derives the range width and a
/// signed residual window from those bounds. A scratch buffer of Count entries holds predictors
/// clamped into the range. Subtract folds residuals into the window, and Add wraps reconstructed
/// values back into the range.
/// </summary>
internal sealed class CyclicRangeFilter : VectorOps {
    private int minimum;
    private int maximum;
    private int range;
    private int upperLimit;
    private int lowerLimit;
    private IntView buffer;

    /// <summary>
    /// For minimum -3 and maximum 4: range is 8, upperLimit is 4 then 3 because the range is even,
    /// and lowerLimit is -4. The window -4..3 then holds exactly 8 values. For a range of 5 the
    /// window is -2..2.
    /// </summary>
    protected void RecalculateWindow() {
        range = 1 + maximum - minimum;
        upperLimit = range / 2;
        lowerLimit = -upperLimit;
        if ((range & 1) == 0) {
            upperLimit--;
        }
    }

    public override ClassKind GetCode() {
        return ClassKind.Cyclic;
    }

    public override void Configure(IntView values, int count) {
        base.Configure(values, count);
        // With no values, the previous extremes, window and buffer size are kept.
        if (values.GetLength() == 0) {
            return;
        }

        minimum = values[0];
        maximum = values[0];
        // Using else-if is sound here because the first value seeds both extremes, and no value
        // can be both below the minimum and above the maximum.
        for (int i = 1; i < values.GetLength(); i++) {
            if (values[i] < minimum) {
                minimum = values[i];
            } else if (values[i] > maximum) {
                maximum = values[i];
            }
        }
        RecalculateWindow();
        buffer = IntView.Resize(buffer, count);
    }

    public override void SetCount(int count) {
        base.SetCount(count);
        IntView resized = IntView.Resize(buffer, count);
        buffer = resized;
    }

    public override void Subtract(IntView source, int sourceOffset, IntView predictor, int predictorOffset, IntView target, int targetOffset, int shift) {
        base.Subtract(source, sourceOffset, ClampToRange(predictor, predictorOffset), 0, target, targetOffset, shift);
        for (int i = 0; i < Count; i++) {
            int index = targetOffset + shift + i;
            // A residual outside the window is shifted by one range. With range 8 and window
            // -4..3, 5 becomes -3 and -6 becomes 2.
            int value = target[index];
            if (value < lowerLimit) {
                target[index] = value + range;
            } else if (value > upperLimit) {
                target[index] = value - range;
            }
        }
    }

    public override void Add(IntView source, int sourceOffset, IntView delta, int deltaOffset, IntView target, int targetOffset) {
        // source now refers to the clamped buffer, so it is read from index 0 instead of
        // sourceOffset.
        source = ClampToRange(source, sourceOffset);
        for (int i = 0; i < Count; i++) {
            int j = i + targetOffset;
            target[j] = source[i] + delta[i + deltaOffset];
            // Sums past either bound wrap by one range. With minimum 0 and maximum 7, 6 plus 3
            // gives 9, which becomes 1.
            if (target[j] > maximum) {
                target[j] -= range;
            } else if (target[j] < minimum) {
                target[j] += range;
            }
        }
    }

    /// <summary>
    /// Copies Count values, starting at offset, into the shared buffer, each clamped into
    /// minimum..maximum. Every call overwrites the previous result, and the buffer must already
    /// hold Count entries.
    /// </summary>
    private IntView ClampToRange(IntView source, int offset) {
        for (int i = 0; i < Count; i++) {
            int j = source[i + offset];
            if (j > maximum) {
                buffer[i] = maximum;
            } else if (j < minimum) {
                buffer[i] = minimum;
            } else {
                buffer[i] = j;
            }
        }
        return buffer;
    }

    /// <summary>
    /// Writes minimum and then maximum, the same order in which the reading overload restores them.
    /// </summary>
    public override bool Accepts(BitWriter9 writer) {
        writer.Write(minimum);
        writer.Write(maximum);
        return true;
    }

    public override bool Accepts(ByteReader reader) {
        if (!reader.Read(out minimum)) {
            return false;
        }
        if (!reader.Read(out maximum)) {
            return false;
        }
        RecalculateWindow();
        return true;
    }
}
