/*
 * Computes one fixed RGB colour and a lit alpha for each pixel of the target's size, and packs
 * them as alpha << 24 | rgb. The colour comes from the source's GetPoints. The alpha comes from
 * surface normals dotted with light directions, raised to _exponent and scaled by _intensity. The
 * source picks one of three paths: a source that is not closed samples each row, a closed
 * SpotLight also weights each pixel, and any other closed source uses one fixed light direction.
 */
using System;

internal sealed class GradientColorizer
{
    private RasterImage3 _image;
    private double _stepX;
    private double _stepY;
    private double _intensity;
    private double _exponent;
    private RgbColorSource _source;
    private IntRectangle _bounds;
    private bool _pointsFlag;

    public GradientColorizer(RasterImage3 image, IntRectangle bounds, double intensity, double exponent, RgbColorSource source, double stepX, double stepY, bool pointsFlag)
    {
        _image = image;
        _bounds = bounds;
        _stepX = stepX;
        _intensity = intensity;
        _exponent = exponent;
        _source = source;
        _stepY = stepY;
        _pointsFlag = pointsFlag;
    }

    public void FillColors(RasterImage3 target)
    {
        float[] color = _source.GetPoints(_pointsFlag);
        int width = target.GetWidth();
        int height = target.GetHeight();
        double stepX = _stepX;
        double stepY = _stepY;
        int originX = 0;
        int originY = 0;

        // The buffer starts as the target's current pixels in hex form, and each path then
        // overwrites its entries in row order.
        int[] pixels = new int[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                pixels[y * width + x] = PixelGridHelper.ToHexValue(target.GetPixel(x, y));
            }
        }

        int index = 0;
        // rowSkip is zero because width is the target's own width, so index moves on exactly one
        // row per row.
        int rowSkip = target.GetWidth() - width;
        double startX = stepX * originX;
        double startY = stepY * originY;

        // The colour is scaled so its strongest channel becomes 255. For example, (0.5, 0.25, 0)
        // gives scale 510 and rgb 0xFF8000, since 127.5 + 0.5 truncates to 128.
        double max = color[0] > color[1] ? color[0] : color[1];
        max = max > color[2] ? max : color[2];
        double scale = 255d / max;
        int rgb = (int)(color[0] * scale + 0.5);
        rgb = rgb << 8 | (int)(color[1] * scale + 0.5);
        rgb = rgb << 8 | (int)(color[2] * scale + 0.5);
        // max becomes the alpha ceiling: a peak of 0.5 with intensity 2 gives 255, so a factor of
        // 1 yields full alpha.
        max *= 255d * _intensity;

        float[][][] normals = new float[height][][];
        for (int row = 0; row < height; row++)
        {
            normals[row] = new float[width][];
            for (int column = 0; column < width; column++)
            {
                normals[row][column] = new float[3];
            }
        }

        // Sources that are not closed supply normals and directions row by row through SampleRow,
        // and the normal rows are reallocated with four components first.
        if (!_source.IsClosed())
        {
            float[][] directions = new float[width][];
            for (int column = 0; column < width; column++)
            {
                directions[column] = new float[4];
            }

            for (int row = 0; row < height; row++)
            {
                float[][] rowNormals = normals[row];
                for (int column = 0; column < width; column++)
                {
                    rowNormals[column] = new float[4];
                }

                _source.SampleRow((float)startX, (float)(startY + row * stepY), (float)stepX, width, rowNormals, directions);

                for (int column = 0; column < width; column++)
                {
                    float[] normal = rowNormals[column];
                    float[] direction = directions[column];
                    // z is raised by 1 before the length is taken, and the dot product is divided
                    // by this length alone, not by the normal's length.
                    direction[2]++;
                    float length = direction[0] * direction[0] + direction[1] * direction[1] + direction[2] * direction[2];
                    length = (float)Math.Sqrt(length);
                    float factor = (float)Math.Pow((double)(normal[0] * direction[0] + normal[1] * direction[1] + normal[2] * direction[2]) / length, _exponent);
                    int alpha = (int)(max * factor + 0.5);
                    // Any bit above the low eight means alpha lies outside 0..255, so 300 clamps
                    // to 255 and -4 clamps to 0.
                    if ((alpha & ~0xFF) != 0)
                    {
                        alpha = alpha < 0 ? 0 : 255;
                    }

                    pixels[index++] = alpha << 24 | rgb;
                }

                index += rowSkip;
            }

            return;
        }

        // A spot light also gives a per-pixel weight in direction[3], and a zero weight gives
        // alpha 0 without computing the power.
        if ((object)_source is SpotLight spotLight)
        {
            float[][] directions = new float[width][];
            for (int row = 0; row < height; row++)
            {
                float[][] rowNormals = normals[row];
                spotLight.SampleRow((float)startX, (float)(startY + row * stepY), (float)stepX, width, rowNormals, directions);

                for (int column = 0; column < width; column++)
                {
                    float[] normal = rowNormals[column];
                    float[] direction = directions[column];
                    double weight = direction[3];
                    int alpha;
                    if (weight == 0d)
                    {
                        alpha = 0;
                    }
                    else
                    {
                        direction[2]++;
                        float length = direction[0] * direction[0] + direction[1] * direction[1] + direction[2] * direction[2];
                        length = (float)Math.Sqrt(Convert.ToDouble(length));
                        double dot = normal[0] * direction[0] + normal[1] * direction[1] + normal[2] * direction[2];
                        weight *= Math.Pow(dot / length, _exponent);
                        alpha = (int)(max * weight + 0.5);
                        if ((alpha & ~0xFF) != 0)
                        {
                            alpha = alpha < 0 ? 0 : 255;
                        }
                    }

                    pixels[index++] = alpha << 24 | rgb;
                }

                index += rowSkip;
            }

            return;
        }

        // Any other closed source uses one direction sampled at the origin, shifted by 1 in z and
        // normalised unless its length is zero, and every pixel shares it.
        float[] light = new float[3];
        _source.AppendArc(0f, 0f, 0f, light);
        light[2]++;
        float lightLength = (float)Math.Sqrt(light[0] * light[0] + light[1] * light[1] + light[2] * light[2]);
        if (lightLength > 0f)
        {
            light[0] /= lightLength;
            light[1] /= lightLength;
            light[2] /= lightLength;
        }

        for (int row = 0; row < height; row++)
        {
            float[][] rowNormals = normals[row];
            for (int column = 0; column < width; column++)
            {
                float[] normal = rowNormals[column];
                // The dot product is used directly here because the light vector is already unit
                // length.
                int alpha = (int)(max * Math.Pow(normal[0] * light[0] + normal[1] * light[1] + normal[2] * light[2], _exponent) + 0.5);
                if ((alpha & ~0xFF) != 0)
                {
                    alpha = alpha < 0 ? 0 : 255;
                }

                pixels[index++] = alpha << 24 | rgb;
            }

            index += rowSkip;
        }
    }
}
