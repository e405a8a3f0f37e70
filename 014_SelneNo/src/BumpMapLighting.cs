/*
 * Fills an output bitmap with a lighting layer: every pixel gets the light's colour, scaled so its
 * brightest channel is 255, while the brightness goes into alpha from a dot-product term raised to
 * a power. RenderLighting picks one of three paths from the light object. A non-constant light is
 * sampled row by row. A constant SurfaceLight also supplies a per-pixel intensity. Any other
 * constant light is read once as a single direction. Each path fills a packed ARGB buffer that
 * WritePixels writes over every pixel of the image, with ClampToByte keeping each alpha in 0 to
 * 255.
 */
using System;
using Newtonsoft.Json;
using System.Drawing;

///<summary>
/// Helper class used to simulate bump map filter.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class BumpMapLighting
{
    [JsonProperty]
    private Bitmap bumpMap;

    /// <summary>
    /// Horizontal sample step: passed to SampleRow as the x spacing between neighbouring pixels,
    /// and multiplied by the start column to get each row's first x.
    /// </summary>
    [JsonProperty]
    private double scaleXaxis;

    /// <summary>
    /// Vertical sample step: row r is sampled at originY + r * scaleYaxis.
    /// </summary>
    [JsonProperty]
    private double scaleYaxis;

    /// <summary>
    /// Multiplies the brightest light component (times 255) to set the alpha that a dot-product
    /// term of 1 produces.
    /// </summary>
    [JsonProperty]
    private double lightConst;

    /// <summary>
    /// Power applied to the normalized dot product before it becomes alpha.
    /// </summary>
    [JsonProperty]
    private double exponent;

    [JsonProperty]
    private ColorSetBase light;

    [JsonProperty]
    private Rectangle litRegion;

    [JsonProperty]
    private bool linear;


    /// <summary>
    /// No argument is checked; a null lightSource only fails later, when RenderLighting first reads
    /// it.
    /// </summary>
    public BumpMapLighting(
        Bitmap bumpMap,
        Rectangle litRegion,
        double lightConstant,
        double exponent,
        ColorSetBase lightSource,
        double scaleX,
        double scaleY,
        bool linear)
    {
        this.bumpMap = bumpMap;
        this.litRegion = litRegion;
        scaleXaxis = scaleX;
        lightConst = lightConstant;
        this.exponent = exponent;
        light = lightSource;
        scaleYaxis = scaleY;
        this.linear = linear;
    }

    public void RenderLighting(Bitmap outImage)
    {
        // Elements 0, 1 and 2 of this array are packed below into the red, green and blue bytes,
        // in that order.
        float[] lightColor = light.__n10474bbad75dccdbd5713ff1(linear);
        int width = outImage.Width;
        int height = outImage.Height;
        double scaleX = scaleXaxis;
        double scaleY = scaleYaxis;
        int startX = 0;
        int startY = 0;

        int[] pixels = new int[width * height];
        for (int row = 0; row < height; row++)
        {
            for (int col = 0; col < width; col++)
            {
                pixels[row * width + col] = ColorPacker.bdnm(outImage.GetPixel(col, row));
            }
        }

        int scanlineGap = outImage.Width - width;
        int index = 0;
        double originX = scaleX * startX;
        double originY = scaleY * startY;

        // Scales the colour so its largest component becomes 255; e.g. (0.5, 0.25, 0) gives scale
        // 510 and bytes 255, 128, 0, packed as 0xFF8000.
        double maxComponent = lightColor[0] > lightColor[1] ? lightColor[0] : lightColor[1];
        maxComponent = maxComponent > lightColor[2] ? maxComponent : lightColor[2];
        double colorScale = 255d / maxComponent;
        int rgb = (int)(lightColor[0] * colorScale + 0.5);
        rgb = rgb << 8 | (int)(lightColor[1] * colorScale + 0.5);
        rgb = rgb << 8 | (int)(lightColor[2] * colorScale + 0.5);
        // The brightness taken out of rgb moves into alpha: for the same light with lightConst 2,
        // maxComponent becomes 0.5 * 255 * 2 = 255, so a term of 1 gives alpha 255.
        maxComponent *= 255d * lightConst;

        // Each row starts with zero-filled three-element normals; the non-constant path replaces
        // them with four-element arrays before sampling.
        float[][][] normals = new float[height][][];
        for (int row = 0; row < height; row++)
        {
            normals[row] = new float[width][];
            for (int col = 0; col < width; col++)
            {
                normals[row][col] = new float[3];
            }
        }

        // SampleRow runs once per row with that row's y, and its vectors are used at once, so the
        // same lightVectors arrays serve every row.
        if (!light.IsConstant)
        {
            float[][] lightVectors = new float[width][];
            for (int col = 0; col < width; col++)
            {
                lightVectors[col] = new float[4];
            }

            for (int row = 0; row < height; row++)
            {
                float[][] rowNormals = normals[row];
                for (int col = 0; col < width; col++)
                {
                    rowNormals[col] = new float[4];
                }
                light.SampleRow((float)originX, (float)(originY + row * scaleY), (float)scaleX, width, rowNormals, lightVectors);
                for (int col = 0; col < width; col++)
                {
                    float[] normal = rowNormals[col];
                    float[] lightVector = lightVectors[col];
                    // 1 is added to z before normalizing; e.g. a sampled (0, 0, 0) becomes (0, 0,
                    // 1) with length 1, so the term is the normal's z raised to exponent.
                    lightVector[2]++;
                    float length = lightVector[0] * lightVector[0] + lightVector[1] * lightVector[1] + lightVector[2] * lightVector[2];
                    length = (float)Math.Sqrt(length);
                    float intensity = (float)Math.Pow((normal[0] * lightVector[0] + normal[1] * lightVector[1] + normal[2] * lightVector[2]) / (double)length, exponent);
                    int alpha = ClampToByte((int)(maxComponent * intensity + 0.5));
                    // Alpha fills the top byte and the shared colour fills the low three.
                    pixels[index++] = alpha << 24 | rgb;
                }
                index += scanlineGap;
            }
            WritePixels(outImage, pixels, width, height);
            return;
        }

        // Reached only for a constant light; a SurfaceLight also reports a per-pixel intensity in
        // element 3 of each light vector.
        SurfaceLight surfaceLight = (object)light as SurfaceLight;
        if (surfaceLight != null)
        {
            // Entries are not allocated here; the loop reads lightVectors[col] after SampleRow, so
            // that call must set each entry.
            float[][] lightVectors = new float[width][];
            for (int row = 0; row < height; row++)
            {
                float[][] rowNormals = normals[row];
                surfaceLight.SampleRow((float)originX, (float)(originY + row * scaleY), (float)scaleX, width, rowNormals, lightVectors);
                for (int col = 0; col < width; col++)
                {
                    float[] normal = rowNormals[col];
                    float[] lightVector = lightVectors[col];
                    double intensity = lightVector[3];
                    int alpha;
                    // A zero intensity gives a fully transparent pixel and skips the normalization
                    // and power.
                    if (intensity == 0d)
                    {
                        alpha = 0;
                    }
                    else
                    {
                        lightVector[2]++;
                        float length = lightVector[0] * lightVector[0] + lightVector[1] * lightVector[1] + lightVector[2] * lightVector[2];
                        length = (float)Math.Sqrt(length);
                        double dot = normal[0] * lightVector[0] + normal[1] * lightVector[1] + normal[2] * lightVector[2];
                        intensity *= Math.Pow(dot / length, exponent);
                        alpha = ClampToByte((int)(maxComponent * intensity + 0.5));
                    }
                    pixels[index++] = alpha << 24 | rgb;
                }
                index += scanlineGap;
            }
            WritePixels(outImage, pixels, width, height);
            return;
        }

        // For any other constant light, one direction is used for every pixel: WriteColor at the
        // origin, plus 1 on z, scaled to unit length. A zero-length result is left unscaled.
        float[] direction = new float[3];
        light.WriteColor(0f, 0f, 0f, direction);
        direction[2]++;
        float norm = (float)Math.Sqrt(direction[0] * direction[0] + direction[1] * direction[1] + direction[2] * direction[2]);
        if (norm > 0f)
        {
            direction[0] /= norm;
            direction[1] /= norm;
            direction[2] /= norm;
        }

        for (int row = 0; row < height; row++)
        {
            float[][] rowNormals = normals[row];
            for (int col = 0; col < width; col++)
            {
                float[] normal = rowNormals[col];
                int alpha = ClampToByte((int)(maxComponent * Math.Pow(normal[0] * direction[0] + normal[1] * direction[1] + normal[2] * direction[2], exponent) + 0.5));
                pixels[index++] = alpha << 24 | rgb;
            }
            index += scanlineGap;
        }
        WritePixels(outImage, pixels, width, height);
    }

    private static void WritePixels(Bitmap outImage, int[] pixels, int width, int height)
    {
        for (int row = 0; row < height; row++)
        {
            for (int col = 0; col < width; col++)
            {
                // Color.FromArgb(int) reads the packed value as alpha, red, green and blue from
                // the high byte down.
                outImage.SetPixel(col, row, Color.FromArgb(pixels[row * width + col]));
            }
        }
    }

    /// <summary>
    /// Any bit above the low eight means the value lies outside 0 to 255; e.g. 300 maps to 255 and
    /// -5 maps to 0.
    /// </summary>
    private static int ClampToByte(int value)
    {
        if ((value & ~0xFF) != 0)
            return value < 0 ? 0 : 255;
        return value;
    }
}
