/*
 * Stores a square tridiagonal matrix as three equal-length diagonal arrays, exposes it as a dense
 * matrix through the indexer, solves linear systems with the Thomas algorithm and prints the full
 * matrix as text.
 */
using System;
using System.Text;

/// <summary>
/// Tridiagonal matrix
/// </summary>
internal sealed class TridiagonalMatrix
{
    /// <summary>
    /// The sub-diagonal (below the main diagonal).
    /// Element [0] is ignored.
    /// </summary>
    private double[] lowerDiagonal;

    /// <summary>
    /// The main diagonal.
    /// </summary>
    private double[] mainDiagonal;

    /// <summary>
    /// The sup-diagonal (above the main diagonal).
    /// Element [size - 1] is ignored.
    /// </summary>
    private double[] upperDiagonal;

    /// <summary>
    /// All three arrays get length size; Size() reads that length back from the lower diagonal.
    /// </summary>
    public TridiagonalMatrix(int size)
    {
        this.lowerDiagonal = new double[size];
        this.mainDiagonal = new double[size];
        this.upperDiagonal = new double[size];
    }

    public double[] GetLowerDiagonal()
    {
        return this.lowerDiagonal;
    }

    public double[] GetMainDiagonal()
    {
        return this.mainDiagonal;
    }

    public double[] GetUpperDiagonal()
    {
        return this.upperDiagonal;
    }

    public int Size()
    {
        if (this.lowerDiagonal == null)
        {
            return 0;
        }

        return this.lowerDiagonal.Length;
    }

    public double this[int row, int column]
    {
        get
        {
            // Off-diagonal entries are stored by row: (i, i+1) in upperDiagonal[i] and (i, i-1) in
            // lowerDiagonal[i], so (2, 3) reads upperDiagonal[2]; this is why lowerDiagonal[0] and
            // upperDiagonal[size-1] are never addressed.
            int diff = row - column;
            if (diff == 0)
            {
                return this.mainDiagonal[row];
            }
            else if (diff == -1)
            {
                return this.upperDiagonal[row];
            }
            else if (diff == 1)
            {
                return this.lowerDiagonal[row];
            }

            // Entries outside the band read as 0, but the setter rejects them.
            return 0.0;
        }

        set
        {
            int diff = row - column;
            if (diff == 0)
            {
                this.mainDiagonal[row] = value;
            }
            else if (diff == -1)
            {
                this.upperDiagonal[row] = value;
            }
            else if (diff == 1)
            {
                this.lowerDiagonal[row] = value;
            }
            else
            {
                throw new ArgumentException("Element is not inside the matrix band!");
            }
        }
    }

    public double[] Solve(double[] r)
    {
        if (r.Length != this.Size())
        {
            throw new ArgumentException("Wrong free element length!");
        }

        var size = this.Size();
        var c = new double[size];

        // Forward sweep without pivoting: c holds the eliminated upper coefficients, and a zero
        // pivot gives Infinity or NaN rather than an exception.
        c[0] = this.upperDiagonal[0] / this.mainDiagonal[0];
        for (var i = 1; i < size; i++)
        {
            c[i] = (this.upperDiagonal[i]) / (this.mainDiagonal[i] - c[i - 1] * this.lowerDiagonal[i]);
        }

        var rRed = new double[size];

        rRed[0] = r[0] / this.mainDiagonal[0];
        for (var i = 1; i < size; i++)
        {
            // Uses the same denominator as c[i], applied to the right-hand side.
            rRed[i] = (r[i] - rRed[i - 1] * this.lowerDiagonal[i]) / (this.mainDiagonal[i] - c[i - 1] * this.lowerDiagonal[i]);
        }

        var result = new double[size];

        // Back substitution from the last row. E.g. main [2,2], upper[0]=1, lower[1]=1, r=[3,3]:
        // c[0]=0.5, rRed=[1.5,1], result=[1,1].
        result[size - 1] = rRed[size - 1];
        for (var i = size - 2; i >= 0; i--)
        {
            result[i] = rRed[i] - c[i] * result[i + 1];
        }

        return result;
    }

    public string FormatWithSeparators(string formatter, string opening)
    {
        if (this.Size() > 0)
        {
            var sb = new StringBuilder();
            // The formatter is spliced into the composite format, e.g. ':F2' gives ' {0:F2}\t';
            // each row starts with opening and entries are separated by ';'.
            var format = " {0" + formatter + "}\t";
            for (var i = 0; i < this.Size(); i++)
            {
                sb.Append(opening);

                for (var j = 0; j < this.Size(); j++)
                {
                    sb.AppendFormat(format, this[i, j]);

                    if (j < this.Size() - 1)
                    {
                        sb.Append(";");
                    }
                }

                sb.AppendLine();
            }

            return sb.ToString();
        }

        // An empty matrix prints as opening followed by NULL.
        return opening + "NULL";
    }

    /// <summary>
    /// Empty formatter and opening, so values print in their default string form.
    /// </summary>
    public string Format()
    {
        return this.FormatWithSeparators(string.Empty, string.Empty);
    }
}
