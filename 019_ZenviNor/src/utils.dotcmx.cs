/*
 * Abstract base that keeps a colour as three channels scaled to 0–1 and returns them raw or
 * linearized, plus grid helpers that call a per-point hook. Until SetColor runs the channel array
 * is empty and GetPoints returns zeros. Subdivide steps y once per row and hands each row to
 * SubdivideRow, which steps x per column and calls AppendArc, whose base body does nothing.
 */
using System;

internal abstract class RgbColorSource : IGeometryHelper
{
    private float[] channels = new float[0];

    public RgbColorSource()
    {
    }

    public RgbColorSource(Color2 color)
    {
        SetColor(color);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual void SetColor(Color2 color)
    {
        channels = new float[3];
        channels[0] = color.GetRed() / 255f;
        channels[1] = color.GetGreen() / 255f;
        channels[2] = color.GetBlue() / 255f;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual bool IsClosed()
    {
        return true;
    }

    public void AppendArc(float x, float y, float step, float[] output)
    {
    }

    public static float LinearizeChannel(float value)
    {
        if (value <= 0.03928)
        {
            // At or below 0.03928 the value is divided by 12.92, so 0.02 gives about 0.00155;
            // above it a 2.4 power curve applies, so 1 stays 1.
            return value / 12.92f;
        }

        return (float)Math.Pow((value + 0.055f) / 1.055f, 2.4000000953674316);
    }

    public virtual float[] GetPoints(bool linear)
    {
        float[] array = new float[3];
        if (channels.Length == 3)
        {
            if (!linear)
            {
                array[0] = channels[0];
                array[1] = channels[1];
                array[2] = channels[2];
            }
            else
            {
                array[0] = LinearizeChannel(channels[0]);
                array[1] = LinearizeChannel(channels[1]);
                array[2] = LinearizeChannel(channels[2]);
            }
        }

        return array;
    }

    public virtual float[][][] Subdivide(float x, float y, float stepX, float stepY, int columns, int rows, float[][][] source)
    {
        float[][][] array = new float[rows][][];
        for (int l = 0; l < rows; l++)
        {
            array[l] = SubdivideRow(x, y, stepX, columns, source[l], null);
            y += stepY;
        }

        return array;
    }

    public virtual float[][] SubdivideRow(float x, float y, float stepX, int columns, float[][] source, float[][] target)
    {
        float[][] array = target;
        if (array == null)
        {
            // With no target, a columns×3 jagged array is allocated. Index 3 is read from each
            // source entry, so every entry needs at least four elements.
            array = JaggedArrayFactory.CreateJagged(columns, 3);
        }
        for (int k = 0; k < columns; k++)
        {
            AppendArc(x, y, source[k][3], array[k]);
            x += stepX;
        }

        return array;
    }
}
