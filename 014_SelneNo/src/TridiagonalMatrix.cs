/*
 * Stores a square tridiagonal matrix as three equal-length diagonal arrays and solves linear
 * systems with it. The indexer maps a row and column to the right array. Solve runs a forward
 * sweep and back substitution over the same arrays, and Format prints the full dense grid through
 * the indexer.
 */
using System;

[Tag]
internal sealed class TridiagonalMatrix
{
    private double[] lowerDiagonal;
    private double[] mainDiagonal;
    private double[] upperDiagonal;

    public TridiagonalMatrix(int n)
    {
       lowerDiagonal = new double[n];
        mainDiagonal = new double[n];
        upperDiagonal = new double[n];
    }

    public double[] GetLower()
    {
       return lowerDiagonal;
    }

    public double[] GetDiagonal()
    {
        return mainDiagonal;
    }

    public double[] GetUpper()
    {
        return upperDiagonal;
    }

    public int GetSize()
    {
       if (lowerDiagonal == null) return 0;
        else return lowerDiagonal.Length;
    }

    /// <summary>
    /// Entry (i, i+1) is stored in upper[i] and entry (i, i-1) in lower[i]. Reads off the band
    /// return 0, and writes off the band throw.
    /// </summary>
    public double this[int i, int j]
    {
        get
        {
            switch (i - j)
            {
                case ((0)):
                    return mainDiagonal[i];
                case ((-1)):
                    return upperDiagonal[i];
                case (+1):
                    return lowerDiagonal[i];
                default:
                    return 0.0;
            }
        }
        set
        {
            switch (i - j)
            {
                case ((0)):
                    mainDiagonal[i] = value;
                    break;
                case ((-1)):
                    upperDiagonal[i] = value;
                    break;
                case (+1):
                    lowerDiagonal[i] = value;
                    break;
                default:
                    throw new ArgumentException("Specified indexes are invalid");
            }
        }
    }

    /// <summary>
    /// Uses the Thomas algorithm without pivoting, so a zero pivot gives infinity or NaN rather
    /// than an exception. An empty matrix throws at index 0.
    /// </summary>
    public double[] Solve(double[] rhs)
    {
        int n = GetSize();
        if (rhs.Length != n) 
            throw new ArgumentException("Specified vector has an invalid length");

        // The forward sweep computes c'[i] = c[i] / (b[i] - c'[i-1] a[i]), and lower[0] is never
        // read.
        double[] upperSweepCoeffs = new double[n]; upperSweepCoeffs[0] = upperDiagonal[0] / mainDiagonal[0];
        for (int i = 1; i < n; i++)
        {
            upperSweepCoeffs[i] = upperDiagonal[i] / (mainDiagonal[i] - upperSweepCoeffs[i - 1] * lowerDiagonal[i]);
        }

        double[] lowerSweepCoeffs = new double[n];
        lowerSweepCoeffs[0] = rhs[0] / mainDiagonal[0];
        for (int i = 1; i < n; i++)
        {
            lowerSweepCoeffs[i] = (rhs[i] - lowerSweepCoeffs[i - 1] * lowerDiagonal[i]) / (mainDiagonal[i] - upperSweepCoeffs[i - 1] * lowerDiagonal[i]);
        }

        double[] result = new double[n];
        // Back substitution, for example: main diagonal 2, 2, off-diagonals 1 and rhs 3, 3 give
        // sweep values 0.5 and 1.5, then 1. The result is 1, then 1.5 - 0.5 * 1 = 1.
        result[n - 1] = lowerSweepCoeffs[n - 1];
        for (int i = n - 2; i >= 0; i--)
        {
            result[i] = lowerSweepCoeffs[i] - upperSweepCoeffs[i] * result[i + 1];
        }

        return result;
    }

    public string Format(string @string, string indent)
    {
       if (GetSize() > 0)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            // The caller's format text is wrapped by two decoded fragments and applied to each
            // entry.
            string shortFormat = StringDecoder.DecodeString(312938373) + @string + StringDecoder.DecodeString(312678069);
            for (int i = 0; i < GetSize(); i++)
            {
                stringBuilder.Append(indent);
                for (int j = 0; j < GetSize(); j++)
                {
                    // Zero entries off the band are printed too, so the output grows as n squared.
                    stringBuilder.AppendFormat(shortFormat, this[i, j]);
                    if (j < GetSize() - 1)
                    {
                        stringBuilder.Append(", ");
                    }
                }
                stringBuilder.AppendLine();
            }
            return stringBuilder.ToString();
        }
        else
        {
            return indent + "Empty tridiagonal matrix";
        }
    }

    public string FormatDefault()
    {
        return Format(string.Empty, string.Empty);
    }
}
