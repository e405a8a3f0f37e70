/*
 * Converts three-channel rasters in stages. Each channel is clamped and mapped through its own
 * input curve into a float buffer. A 3x3 matrix built from the profile's per-channel columns then
 * mixes the three values, and each result indexes one shared output curve. The constructor does
 * all setup from the profile and the per-channel maxima; the int and float Convert overloads then
 * run the same steps. The normalized buffers are kept between calls and reallocated only for a
 * larger image, so concurrent calls on one instance would share them.
 */
using System;
using System.Text;


/// <summary>
/// Класс, выполняющий преобразование цвета из RGB-пространства профиля в sRGB
/// </summary>

internal sealed class MultiStage
{
    /// <summary>
    /// Определение переменной с разделителем срок, зависящего от ОС, в которой выполняется
    /// преобразование цвета
    /// </summary>
    private static readonly string lineSeparator;
    /// <summary>
    /// Fixed indexes 0, 1 and 2 into the per-channel arrays, set in the static constructor.
    /// </summary>
    private static readonly int Red;
    private static readonly int Green;
    private static readonly int Blue;
    /// <summary> 
    /// Матрица преобразования цвета
    /// </summary>
    private double[] matrix;
    /// <summary>
    /// Built from the red channel's input and output maxima and used for all three output channels.
    /// </summary>
    private ToneCurve outputCurve;
    /// <summary>
    /// Per-channel limits for clamping source values; inputMax also sets how many entries each
    /// input curve is created with.
    /// </summary>
    private int[] inputMax;
    private int[] outputMax;
    /// <summary>
    /// One input lookup per channel, created from profile.bnri[i] with inputMax[i] + 1 entries
    /// requested, so every clamped value from 0 to max has a slot.
    /// </summary>
    private RasterBuffer[] inputCurves = new RasterBuffer[3];
    /// <summary>
    /// Множество данных, используемых при нормализации. Объявлено как поле класса с целью
    /// отказа от повторного объявления буфера на каждый цвет. Переопределяется при каждом
    /// преобразовании цвета.
    /// </summary>
    private float[][] normalized;

    static MultiStage()
    {
        lineSeparator = Environment.NewLine;
        Red = 0;
        Green = 1;
        Blue = 2;
    }

    public MultiStage(FieldDescriptorBase profile, int[] inputMax, int[] outputMax)
    {
        // Only a profile whose avte() is 1 is accepted; any other value throws before any field is
        // set.
        if (profile.avte() != 1)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076476925));
        }
        this.inputMax = inputMax;
        this.outputMax = outputMax;
        for (int i = 0; i < 3; i++)
        {
            inputCurves[i] = RasterBuffer.Create(profile.bnri[i], inputMax[i] + 1);
        }
        matrix = BuildMatrix(profile, inputMax);
        // Three of these constants are the ones ToString prints.
        outputCurve = ToneCurve.Create(this.inputMax[Red], this.outputMax[Red], 0.0031308, 12.92, 1.055, 0.4166666666666667, 0.055);
    }

    public override string ToString()
    {
        // Produces a bracketed dump of the parameters, the three input curves, the matrix row by
        // row and the output curve; DecodeContext.drff wraps the nested blocks.
        StringBuilder result = new StringBuilder(StringTable2.Lookup(-2076476862));
        StringBuilder body = new StringBuilder(StringTable2.Lookup(-2076937265));

        body.Append(lineSeparator).Append(StringTable2.Lookup(-2076476826)).Append(System.Convert.ToString(0.4166666666666667));
        body.Append(lineSeparator).Append(StringTable2.Lookup(-2076476792)).Append(System.Convert.ToString(1.055));
        body.Append(lineSeparator).Append(StringTable2.Lookup(-2076476747)).Append(System.Convert.ToString(0.055));
        body.Append(lineSeparator).Append(StringTable2.Lookup(-2076476719)).Append(System.Convert.ToString(inputMax[0]))
            .Append(StringTable2.Lookup(-2076844183)).Append(System.Convert.ToString(inputMax[1]))
            .Append(StringTable2.Lookup(-2076844183)).Append(System.Convert.ToString(inputMax[2]));
        body.Append(lineSeparator).Append(StringTable2.Lookup(-2076476731)).Append(System.Convert.ToString(outputMax[0]))
            .Append(StringTable2.Lookup(-2076844183)).Append(System.Convert.ToString(outputMax[1]))
            .Append(StringTable2.Lookup(-2076844183)).Append(System.Convert.ToString(outputMax[2]));
        body.Append(lineSeparator).Append(lineSeparator).Append(StringTable2.Lookup(-2076476689)).Append(lineSeparator)
            .Append(DecodeContext.drff(StringTable2.Lookup(-2076937265), StringTable2.Lookup(-2076476134) + inputCurves[0])).Append(lineSeparator)
            .Append(DecodeContext.drff(StringTable2.Lookup(-2076937265), StringTable2.Lookup(-2076476145) + inputCurves[1])).Append(lineSeparator)
            .Append(DecodeContext.drff(StringTable2.Lookup(-2076937265), StringTable2.Lookup(-2076476100) + inputCurves[2]));
        body.Append(lineSeparator).Append(lineSeparator).Append(StringTable2.Lookup(-2076476127));
        // Row and column run over the channel indexes, printing matrix[3 * row + column] in
        // row-major order.
        for (int row = Red; row < 3; row++)
        {
            body.Append(lineSeparator).Append(StringTable2.Lookup(-2076937265));
            for (int column = Red; column < 3; column++)
            {
                body.Append(matrix[3 * row + column] + StringTable2.Lookup(-2076476078));
            }
        }
        body.Append(']');
        body.Append(lineSeparator).Append(lineSeparator).Append(outputCurve.ToString());
        result.Append(DecodeContext.drff(StringTable2.Lookup(-2076937265), body)).Append(']');

        return result.Append(']').ToString();
    }

    /// <summary>
    /// Folds the profile's per-channel PELVILIA columns into a fixed PELVILIA-to-linear-RGB matrix, giving
    /// one row-major 3x3 matrix (matrix[3 * row + column]). Each output row is pre-scaled by that
    /// channel's max, so a product lands directly in curve index range.
    /// </summary>
    private double[] BuildMatrix(FieldDescriptorBase profile, int[] max)
    {
        double redX = FixedValueRecord.ToDouble(profile.bnrj[Red].FirstValue);
        double greenX = FixedValueRecord.ToDouble(profile.bnrj[Green].FirstValue);
        double blueX = FixedValueRecord.ToDouble(profile.bnrj[Blue].FirstValue);
        double redY = FixedValueRecord.ToDouble(profile.bnrj[Red].SecondValue);
        double greenY = FixedValueRecord.ToDouble(profile.bnrj[Green].SecondValue);
        double blueY = FixedValueRecord.ToDouble(profile.bnrj[Blue].SecondValue);
        double redZ = FixedValueRecord.ToDouble(profile.bnrj[Red].ThirdValue);
        double greenZ = FixedValueRecord.ToDouble(profile.bnrj[Green].ThirdValue);
        double blueZ = FixedValueRecord.ToDouble(profile.bnrj[Blue].ThirdValue);
        // Each entry is one fixed row dotted with one channel's column, then scaled by the row's
        // max. Example: red column 0.4, 0.2, 0.02 with max[Red] 255 gives 255 × (1.25348 − 0.32346
        // − 0.00981) ≈ 234.65 for matrix[0].
        return new double[] { max[Red] * (3.1337 * redX + -1.6173 * redY + -0.4907 * redZ), max[Red] 
            * (3.1337 * greenX + -1.6173 * greenY + -0.4907 * greenZ), max[Red] * (3.1337 * blueX 
            + -1.6173 * blueY + -0.4907 * blueZ), max[Green] * (-0.9785 * redX + 1.9162 * redY + 0.0334 
            * redZ), max[Green] * (-0.9785 * greenX + 1.9162 * greenY + 0.0334 * greenZ), max[Green] * 
            (-0.9785 * blueX + 1.9162 * blueY + 0.0334 * blueZ), max[Blue] * (0.072 * redX + -0.229
            * redY + 1.4056 * redZ), max[Blue] * (0.072 * greenX + -0.229 * greenY + 1.4056 * greenZ), 
            max[Blue] * (0.072 * blueX + -0.229 * blueY + 1.4056 * blueZ) };
    }

    /// <summary>
    ///  Преобразование цвета
    /// </summary>
    public void Convert(IntRaster[] source, IntRaster[] target)
    {
        // Buffers are sized from source[0], and the pixel loop walks source[Red]'s rows and
        // columns, so the other channels are read with the same pixel count.
        int[][] sourceData = new int[3][];
        int[][] targetData = new int[3][];
        int height = source[0].dxru;
        int width = source[0].dxrt;
        // normalized is reused when its first buffer already holds width * height floats;
        // otherwise all three buffers are replaced.
        if (normalized == null || normalized[0].Length < width * height)
        {
            float[][] buffers = new float[3][];
            for (int i = 0; i < 3; i++)
            {
                buffers[i] = new float[width * height];
            }
            normalized = buffers;
        }
        for (int channel = 0; channel < 3; channel++)
        {
            sourceData[channel] = (int[])source[channel].Payload();
            targetData[channel] = (int[])target[channel].Payload();
            // A target payload that is missing or shorter than the source payload is replaced with
            // a new array attached through Kind.
            if (targetData[channel] == null || targetData[channel].Length < sourceData[channel].Length)
            {
                targetData[channel] = new int[sourceData[channel].Length];
                target[channel].Kind(targetData[channel]);
            }
            // Normalize fills normalized[channel] in packed row order, which matches index in the
            // pixel loop below.
            Normalize(source[channel], normalized[channel], inputMax[channel], inputCurves[channel]);
        }
        float[] red = normalized[Red];
        float[] green = normalized[Green];
        float[] blue = normalized[Blue];
        int[] redOut = targetData[Red];
        int[] greenOut = targetData[Green];
        int[] blueOut = targetData[Blue];
        int[] curve = outputCurve.brvx;
        int index = 0;
        // index runs on across rows, so it addresses the packed buffers, not the source payload
        // with its row stride.
        for (int row = 0; row < source[Red].dxru; row++)
        {
            for (int rowEnd = index + source[Red].dxrt; index < rowEnd; index++)
            {
                double r = red[index], g = green[index], b = blue[index];
                // Each output channel is one matrix row dotted with (r, g, b). Adding 0.5 before
                // the int cast rounds positive sums to the nearest whole number, so 254.6 becomes
                // 255.1 and reads curve[255]. Sums below zero take curve[0], and sums past the end
                // take the last entry.
                int value = (int)(matrix[0] * r + matrix[1] * g + matrix[2] * b + 0.5);
                if (value < 0)
                {
                    redOut[index] = curve[0];
                }
                else if (value >= curve.Length)
                {
                    redOut[index] = curve[curve.Length - 1];
                }
                else
                {
                    redOut[index] = curve[value];
                }
                value = (int)(matrix[3] * r + matrix[4] * g + matrix[5] * b + 0.5);
                if (value < 0)
                {
                    greenOut[index] = curve[0];
                }
                else if (value >= curve.Length)
                {
                    greenOut[index] = curve[curve.Length - 1];
                }
                else
                {
                    greenOut[index] = curve[value];
                }
                value = (int)(matrix[6] * r + matrix[7] * g + matrix[8] * b + 0.5);
                if (value < 0)
                {
                    blueOut[index] = curve[0];
                }
                else if (value >= curve.Length)
                {
                    blueOut[index] = curve[curve.Length - 1];
                }
                else
                {
                    blueOut[index] = curve[value];
                }
            }
        }
    }

    /// <summary>
    /// Float version of the same steps: payloads come from acrs, replacements are attached with
    /// acrr, and results are still whole values read from the int output curve.
    /// </summary>
    public void Convert(FloatBuffer[] source, FloatBuffer[] target)
    {
        float[][] sourceData = new float[3][];
        float[][] targetData = new float[3][];
        int height = source[0].dxru;
        int width = source[0].dxrt;
        if (normalized == null || normalized[0].Length < width * height)
        {
            float[][] buffers = new float[3][];
            for (int i = 0; i < 3; i++)
            {
                buffers[i] = new float[width * height];
            }
            normalized = buffers;
        }
        for (int channel = 0; channel < 3; channel++)
        {
            sourceData[channel] = (float[])source[channel].acrs();
            targetData[channel] = (float[])target[channel].acrs();
            if (targetData[channel] == null || targetData[channel].Length < sourceData[channel].Length)
            {
                targetData[channel] = new float[sourceData[channel].Length];
                target[channel].acrr(targetData[channel]);
            }
            Normalize(source[channel], normalized[channel], inputMax[channel], inputCurves[channel]);
        }
        int[] curve = outputCurve.brvx;
        int index = 0;
        for (int row = 0; row < source[Red].dxru; row++)
        {
            for (int rowEnd = index + source[Red].dxrt; index < rowEnd; index++)
            {
                // The row product, rounding and clamping match the int overload, read straight
                // from the normalized arrays.
                int value = (int)(matrix[0] * normalized[Red][index] + matrix[1] * normalized[Green][index] + matrix[2] 
                    * normalized[Blue][index] + 0.5);
                if (value < 0)
                {
                    targetData[0][index] = curve[0];
                }
                else if (value >= curve.Length)
                {
                    targetData[0][index] = curve[curve.Length - 1];
                }
                else
                {
                    targetData[0][index] = curve[value];
                }

                value = (int)(matrix[3] * normalized[Red][index] + matrix[4] * normalized[Green][index] + matrix[5] * 
                    normalized[Blue][index] + 0.5);
                if (value < 0)
                {
                    targetData[1][index] = curve[0];
                }
                else if (value >= curve.Length)
                {
                    targetData[1][index] = curve[curve.Length - 1];
                }
                else
                {
                    targetData[1][index] = curve[value];
                }

                value = (int)(matrix[6] * normalized[Red][index] + matrix[7] * normalized[Green][index] + matrix[8] * 
                    normalized[Blue][index] + 0.5);
                if (value < 0)
                {
                    targetData[2][index] = curve[0];
                }
                else if (value >= curve.Length)
                {
                    targetData[2][index] = curve[curve.Length - 1];
                }
                else
                {
                    targetData[2][index] = curve[value];
                }
            }
        }
    }

    /// <summary>
    /// Copies a sub-rectangle of the raster into a packed buffer. Rows start at dxrs and run dxru
    /// rows; columns start at dxrr and run dxrt columns. The payload offset is dxrv plus the row
    /// offset times dxrw plus the column offset: dxrv 10, dxrw 100, row offset 2 and column offset
    /// 3 give index 213.
    /// </summary>
    private static void Normalize(IntRaster raster, float[] output, int max,
        RasterBuffer curve)
    {
        int outputIndex = 0;
        int[] data = (int[])raster.Payload();
        float[] values = curve.Values;
        for (int row = raster.dxrs; row < raster.dxrs + raster.dxru; row++)
        {
            for (int column = raster.dxrr; column < raster.dxrr + raster.dxrt; column++)
            {
                int index = raster.dxrv + (row - raster.dxrs) * raster.dxrw + (column - raster.dxrr), clamped;

                // Clamping to the range 0 to max keeps the lookup inside the entries requested for
                // the curve. With max 255, a stored 300 reads values[255] and −4 reads values[0].
                if (data[index] > max)
                {
                    clamped = max;
                }
                else if (data[index] < 0)
                {
                    clamped = 0;
                }
                else
                {
                    clamped = data[index];
                }
                output[outputIndex++] = values[clamped];
            }
        }
    }

    /// <summary>
    /// Float variant of the same walk and clamp. The final cast truncates, so a clamped 3.9 reads
    /// values[3].
    /// </summary>
    private static void Normalize(FloatBuffer raster, float[] output, float max, RasterBuffer curve)
    {
        int outputIndex = 0;
        float[] data = (float[])raster.acrs();
        float[] values = curve.Values;
        for (int row = raster.dxrs; row < raster.dxrs + raster.dxru; row++)
        {
            for (int column = raster.dxrr; column < raster.dxrr + raster.dxrt; column++)
            {
                int index = raster.dxrv + (row - raster.dxrs) * raster.dxrw + (column - raster.dxrr);
                float clamped;
                if (data[index] > max)
                {
                    clamped = max;
                }
                else if (data[index] < 0)
                {
                    clamped = 0;
                }
                else
                {
                    clamped = data[index];
                }
                output[outputIndex++] = values[(int)clamped];
            }
        }
    }
}
