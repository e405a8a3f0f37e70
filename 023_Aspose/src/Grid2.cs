using System;
using System.Text;

/// <summary>
/// Table of components holding double values
/// </summary>
internal sealed class Grid2 {
    /// <summary>
    /// Number of components
    /// </summary>
    private readonly int componentCount;

    /// <summary>
    /// Length of each component
    /// </summary>
    private readonly int componentLength;

    /// <summary>
    /// Table values
    /// </summary>
    private double[][] cells;

    ///  <summary>
    /// Initialises a table
    ///  
    ///  count     Number of components in the table
    ///  length    Length of each component of the table
    ///  </summary>
    public Grid2(int count, int length) {
        this.SetCells(new double[count][]);
        for (int i = 0; i < count; i++) {
            // Every component gets the same length, which later loops rely on.
            this.GetCells()[i] = new double[length];
        }
        componentCount = count;
        componentLength = length;
    }

    /// <summary>
    /// Gets the table values.
    /// </summary>
    public double[][] GetCells() {
        return this.cells;
    }

    /// <summary>
    /// Sets the table values.
    /// </summary>
    private void SetCells(double[][] values) {
        this.cells = values;
    }

    /// <summary>
    /// Get biggest double value from the arrays
    /// </summary>
    public double GetMaxValue() {
        double max = componentCount > 0 && componentLength > 0 ? this.GetCells()[0][0] : 0;
        for (int row = 0; row < this.GetCells().GetLength(0); row++) {
            // Every component has the same length, so the length of row 0 bounds every row.
            for (int col = 0; col < this.GetCells()[0].Length; col++) {
                if (this.GetCells()[row][col] > max) {
                    max = this.GetCells()[row][col];
                }
            }
        }
        return max;
    }

    /// <summary>
    /// Count a sum value of the arrays
    /// </summary>
    public double GetTotal() {
        double total = 0;
        for (int row = 0; row < this.GetCells().GetLength(0); row++) {
            for (int col = 0; col < this.GetCells()[0].Length; col++) {
                total += this.GetCells()[row][col];
            }
        }
        return total;
    }

    ///  <summary>
    /// Sets a table entry
    /// 
    /// component   Index of required component of the table
    /// index       Index of required value within the component
    /// value       Value to set
    /// divisor     Divisor applied to the value
    ///  </summary>
    public void SetScaledValue(int component, int index, double value, int divisor) {
        if (component > componentCount) {
            throw new IndexOutOfRangeException(ResourceStrings.GetString(-1405870150));
        }
        if (index > componentLength) {
            throw new IndexOutOfRangeException(ResourceStrings.GetString(-1405870108));
        }
        
        // Division by a zero divisor is floating-point, so it stores infinity or NaN rather than
        // throwing.
        this.GetCells()[component][SeriesMath.StepBack(index)] = value / divisor;
    }

    /// <summary>
    /// Computes the weighted square of the remainder of a value.
    /// </summary>
    public double ComputeSquaredTerm(double value, int numerator, int weight, int step) {
        // step << 1 is 2 * step, and integer division truncates. For example, numerator 7 and step
        // 2 give quotient 7 / 4 = 1 and remainder value - 2. A step of 0 throws
        // DivideByZeroException.
        int quotient = numerator / (step << 1);
        double remainder = value - step * quotient;
        return weight * remainder * remainder;
    }

    /// <summary>
    /// Gets values using specified indexes 
    /// </summary>
    /// <param name="keys"><c>int[]</c> based array of indexes</param>
    /// <returns><c>double[]</c> based array of retrieved values</returns>
    public double[] GetValuesAt(int[] keys) {
        double[] array = new double[keys.Length];

        for (int i = 0; i < keys.Length; i++) {
            int index = SeriesMath.StepBack(keys[i]);

            // Key i always reads from component i. Entries whose component or index is out of
            // range stay 0.
            if (i < componentCount && index < componentLength) {
                array[i] = this.GetCells()[i][index];
            }
        }

        return array;
    }

    /// <summary>
    /// Converts from double to integer
    /// </summary>
    public int[][] FindIntegerScaling() {
        int[][] result = new int[componentCount][];

        for (int i = 0; i < componentCount; i++) {
            result[i] = new int[componentLength];
        }

        // Multipliers 5000, 4000, 3000, 2000, 1000 and 0 are tried in turn, largest first, and the
        // first one that succeeds is kept.
        for (int multiplier = 5000; multiplier >= 0; multiplier -= 1000) {
            if (this.TryScale(ref result, multiplier)) {
                return result;
            }
        }

        // Reached only when even a multiplier of 1 gives a negative value.
        throw new ImageFormatException(ResourceStrings.GetString(-1405870320));
    }

    ///  <summary>
    /// Converts from double to integer
    /// 
    /// target       Array of integers to fill
    /// multiplier   Proposed multiplier
    ///  </summary>
    private bool TryScale(ref int[][] target, int multiplier) {
        // A multiplier of 0 is raised to 1, so the last attempt copies the values unscaled instead
        // of zeroing them.
        if (multiplier == 0) {
            multiplier++;
        }
        for (int row = 0; row < componentCount; row++) {
            for (int col = 0; col < componentLength; col++) {
                int scaled = (int)(this.GetCells()[row][col] * multiplier);
                // Any negative product rejects this multiplier. Cells already written stay in
                // target, but the next attempt overwrites every cell it reaches.
                if (scaled < 0) {
                    return false;
                }
                target[row][col] = scaled;
            }
        }
        return true;
    }
}
