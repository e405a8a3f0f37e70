/*
 * Performs one level of an integer pair-average and half-difference wavelet transform on a 2-D int
 * array. The constructor decomposes the input into four bands, each ceil(height/2) by
 * ceil(width/2): rows are split into pair averages and half-differences, and then each resulting
 * column is split the same way. Reconstruct reverses this with Merge, first along columns and then
 * along rows, and trims the result to the original size. GetBand and SetBand let callers read or
 * replace a band by name between the two steps.
 */
using System;
using SelneNo.CoreExceptions;

internal sealed class WaveletTransform3 {
    internal WaveletTransform3 NextLevel;
    private readonly int width;
    private readonly int height;
    private int[,] lowLow = new int[0, 0];
    private int[,] lowHigh = new int[0, 0];
    private int[,] highLow = new int[0, 0];
    private int[,] highHigh = new int[0, 0];

    internal WaveletTransform3(int[,] buffer) {
        this.width = buffer.GetLength(1);
        this.height = buffer.GetLength(0);
        // Arguments are columns then rows; AllocateBands creates [rows, columns] arrays that
        // replace the empty field initialisers.
        this.AllocateBands(this.HalfLength(buffer.GetLength(1)), this.HalfLength(buffer.GetLength(0)));
        this.Decompose(buffer);
    }

    protected internal int[,] Reconstruct() {
        int[,] numArray = new int[this.height, this.width];
        int length1 = this.lowLow.GetLength(1);
        int length2 = this.lowLow.GetLength(0);
        // The column merge doubles the row count, which can exceed height by one when height is
        // odd. The row loop below stops at height, and SetRow keeps only the first width values,
        // dropping the padding.
        int[,] buffer1 = new int[length2 * 2, length1];
        int[,] buffer2 = new int[length2 * 2, length1];
        for (int column = 0; column < this.lowLow.GetLength(1); ++column) {
            int[] array = this.Merge(this.GetColumn(this.lowLow, column), this.GetColumn(this.lowHigh, column));
            this.SetColumn(buffer1, column, array);
            array = this.Merge(this.GetColumn(this.highLow, column), this.GetColumn(this.highHigh, column));
            this.SetColumn(buffer2, column, array);
        }
        for (int index = 0; index < this.height; ++index) {
            int[] buffer = this.Merge(this.GetRow(buffer1, index), this.GetRow(buffer2, index));
            this.SetRow(numArray, index, buffer);
        }
        return numArray;
    }

    protected internal int[,] GetBand(string name) {
        if (name == StringTable.GetString(1522830615))
            return this.lowLow;
        if (name == StringTable.GetString(1522772947))
            return this.lowHigh;
        if (name == StringTable.GetString(1522772954))
            return this.highLow;
        if (name == StringTable.GetString(1522772941))
            return this.highHigh;
        throw new DigitalSignatureException(StringTable.GetString(1522772916) + name);
    }

    protected internal void SetBand(int[,] buffer, string name) {
        // A replacement must have exactly the band shape; it is checked against lowLow because all
        // four bands share that shape.
        if (buffer.GetLength(0) != this.lowLow.GetLength(0) || buffer.GetLength(1) != this.lowLow.GetLength(1))
            throw new DigitalSignatureException(StringTable.GetString(1522772904));
        if (name == StringTable.GetString(1522830615)) {
            this.lowLow = buffer;
            return;
        }
        if (name == StringTable.GetString(1522772947)) {
            this.lowHigh = buffer;
            return;
        }
        if (name == StringTable.GetString(1522772954)) {
            this.highLow = buffer;
            return;
        }
        if (name == StringTable.GetString(1522772941)) {
            this.highHigh = buffer;
            return;
        }
        throw new DigitalSignatureException(StringTable.GetString(1522772916) + name);
    }

    private void AllocateBands(int length1, int length2) {
        this.highHigh = new int[length2, length1];
        this.highLow = new int[length2, length1];
        this.lowHigh = new int[length2, length1];
        this.lowLow = new int[length2, length1];
    }

    private void Decompose(int[,] data) {
        int length = data.GetLength(1);
        int rowCount = data.GetLength(0);
        var numArray1 = new int[rowCount,  this.HalfLength(length)];
        var numArray2 = new int[rowCount,  this.HalfLength(length)];
        for (int index = 0; index < rowCount; ++index) {
            this.SplitPairs(this.GetRow(data, index), out var buffer, out var dBuffer);
            this.SetRow(numArray1, index, buffer);
            this.SetRow(numArray2, index, dBuffer);
        }

        // Each half-width intermediate is split again by column: averages of averages go to lowLow
        // and their differences to lowHigh, while the difference image gives highLow and highHigh.
        for (int column = 0; column < numArray1.GetLength(1); ++column) {
            this.SplitPairs(this.GetColumn(numArray1, column), out var buffer, out var dBuffer);
            this.SetColumn(this.lowLow, column, buffer);
            this.SetColumn(this.lowHigh, column, dBuffer);
            this.SplitPairs(this.GetColumn(numArray2, column), out buffer, out dBuffer);
            this.SetColumn(this.highLow, column, buffer);
            this.SetColumn(this.highHigh, column, dBuffer);
        }
    }

    private int[] Merge(int[] data1, int[] data2) {
        if (data1.Length != data2.Length)
            throw new DigitalSignatureException(StringTable.GetString(1522772872));
        int[] buffer = new int[data1.Length * 2];
        for (int index = 0; index < data1.Length; ++index) {
            // Inverts SplitPairs as a + d and a − d; for example, a of 7 and d of 3 give 10 and 4.
            buffer[2 * index] = data1[index] + data2[index];
            buffer[2 * index + 1] = data1[index] - data2[index];
        }
        return buffer;
    }

    private void SplitPairs(
        int[] interleaveBuffer,
        out int[] buffer,
        out int[] dBuffer) {
        int length = this.HalfLength(interleaveBuffer.Length);
        buffer = new int[length];
        dBuffer = new int[length];
        for (int index = 0; index < length; ++index) {
            // In an odd-length input the last element has no partner and is paired with itself,
            // giving average = element and difference 0; [10, 4, 7] yields averages [7, 7] and
            // differences [3, 0].
            int num = 2 * index + 1 >= interleaveBuffer.Length ? interleaveBuffer[2 * index] : interleaveBuffer[2 * index + 1];
            // Integer division truncates toward zero, so pairs with an odd sum do not come back
            // exactly: [3, 4] gives 3 and 0, which merge back as [3, 3].
            buffer[index] += (interleaveBuffer[2 * index] + num) / 2;
            dBuffer[index] += (interleaveBuffer[2 * index] - num) / 2;
        }
    }

    private int[] GetRow(int[,] data, int row) {
        int length = data.GetLength(1);
        int[] buffer = new int[length];
        for (int index = 0; index < length; ++index)
            buffer[index] = data[row, index];
        return buffer;
    }

    private void SetRow(int[,] data, int row, int[] buffer) {
        int length = data.GetLength(1);
        // Longer buffers are accepted and truncated; shorter ones throw.
        if (buffer.Length < length)
            throw new DigitalSignatureException(StringTable.GetString(1522772535));
        for (int column = 0; column < length; ++column)
            data[row, column] = buffer[column];
    }

    private int[] GetColumn(int[,] data, int column) {
        int length = data.GetLength(0);
        int[] buffer = new int[length];
        for (int index = 0; index < length; ++index)
            buffer[index] = data[index, column];
        return buffer;
    }

    private void SetColumn(int[,] data, int column, int[] buffer) {
        int length = data.GetLength(0);
        if (buffer.Length < length)
            throw new DigitalSignatureException(StringTable.GetString(1522772535));
        for (int row = 0; row < length; ++row)
            data[row, column] = buffer[row];
    }

    private int HalfLength(int length) {
        // Rounds up, so 5 gives 3 and 4 gives 2.
        return (int) Math.Ceiling(length / 2.0);
    }
}
