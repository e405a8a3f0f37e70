/*
 * Builds the predictor stream for a filter and writes its parameters through an IndexWriter. Both
 * paths first call UpdatePredictor, which derives the predictor from the optimum flag and the
 * colour count. A setter that receives its default value leaves its field and flag unchanged, so
 * only non-default values are written.
 */
using System.IO;

internal sealed class PredictorStreamOptions : StreamFilter2
{
    private bool colorsSet;
    private bool bitsPerComponentSet;
    private bool columnsSet;
    private bool optimum;
    private bool optimumSet;
    /// <summary>
    /// When no setter has run, UpdatePredictor leaves this at PngNone. That is not None, so the
    /// parameterised stream and the parameter group are still produced.
    /// </summary>
    private PngFilterType2 predictor = PngFilterType2.PngNone;
    private int colors = 1;
    private int bitsPerComponent = 1;
    private int columns = 8;

    public PredictorStreamOptions()
    {
    }

    internal override Stream __n90f856f23a34c56beaa4f1d2(Stream a)
    {
        UpdatePredictor();
        if (predictor != PngFilterType2.None)
        {
            return new PredictorStream(a, predictor, colors, bitsPerComponent, columns);
        }
        return new PredictorStream(a);
    }

    internal override void Configure(IndexWriter a)
    {
        UpdatePredictor();
        // Writes one entry unconditionally. Between bfeo and bfep it writes the predictor value
        // and only those of colors, bits per component and columns whose flag was set.
        a.bfeq(StringDecoder.DecodeString(312835239), StringDecoder.DecodeString(312836039));
        if (predictor != PngFilterType2.None)
        {
            a.bfek(StringDecoder.DecodeString(312836052));
            a.bfeo();
            a.bfeq(StringDecoder.DecodeString(312836067), (int)predictor);
            if (colorsSet)
            {
                a.bfeq(StringDecoder.DecodeString(312836080), colors);
            }
            if (bitsPerComponentSet)
            {
                a.bfeq(StringDecoder.DecodeString(312835170), bitsPerComponent);
            }
            if (columnsSet)
            {
                a.bfeq(StringDecoder.DecodeString(312835970), columns);
            }
            a.bfep();
        }
    }

    /// <summary>
    /// Does nothing until some setter has taken effect. With optimum, three or more colours give
    /// PngPaeth; without it they give PngOptimum; fewer colours give None either way.
    /// </summary>
    private void UpdatePredictor()
    {
        if (optimumSet || colorsSet || columnsSet || bitsPerComponentSet)
        {
            if (optimum)
            {
                if (colors >= 3)
                {
                    predictor = PngFilterType2.PngPaeth;
                    return;
                }
                predictor = PngFilterType2.None;
                return;
            }
            if (colors >= 3)
            {
                predictor = PngFilterType2.PngOptimum;
                return;
            }
            predictor = PngFilterType2.None;
        }
    }

    internal int GetColors()
    {
        return colors;
    }

    /// <summary>
    /// Setting 1 is ignored, so colorsSet stays false and the colours entry is not written.
    /// </summary>
    internal void SetColors(int a)
    {
        if (a != 1)
        {
            colors = a;
            colorsSet = true;
        }
    }

    internal int GetBitsPerComponent()
    {
        return bitsPerComponent;
    }

    internal void SetBitsPerComponent(int a)
    {
        if (a != 1)
        {
            bitsPerComponent = a;
            bitsPerComponentSet = true;
        }
    }

    internal int GetColumns()
    {
        return columns;
    }

    internal void SetColumns(int a)
    {
        if (a != 8)
        {
            columns = a;
            columnsSet = true;
        }
    }

    public void SetOptimum(bool a)
    {
        optimum = a;
        optimumSet = true;
    }
}
