/*
 * Holds several unrelated helpers: generic larger/smaller selection over IComparable, a base class
 * for Collada readers that resolves draw or material colors and pulls typed parts out of elements,
 * in-place filters over packed 32-bit ARGB pixel arrays, and an element-and-attribute writer built
 * on an XmlEmitter. Every pixel filter unpacks alpha from bits 24-31, red from 16-23, green from
 * 8-15 and blue from 0-7, changes only the colour channels and writes alpha back unchanged.
 * ApplyAdaptiveThreshold calls ConvertToGrayscale first and then reads the gray level from the low
 * byte. ValueWriter13 wraps every WriteElement overload in a start and end tag, so callers must
 * keep their own start and end calls balanced, and it takes culture, line width, clipping and fill
 * colour from the shared render context.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// Both methods compare the first argument against the second and cast the chosen one back to T
/// through object; the arguments must really be of type T, or the cast throws InvalidCastException.
/// </summary>
internal sealed class ComparableExtremes
{
    /// <summary>
    /// Returns first only when it compares strictly greater, so on a tie (CompareTo == 0) the
    /// second argument is returned.
    /// </summary>
    public static T Maximum<T>(System.IComparable<T> first, System.IComparable<T> second)
    {
        return first.CompareTo((T)(object)second) > 0 ? (T)(object)first : (T)(object)second;
    }

    /// <summary>
    /// Returns first only when it compares strictly smaller; on a tie the second argument is
    /// returned, as in Maximum.
    /// </summary>
    public static T Minimum<T>(System.IComparable<T> first, System.IComparable<T> second)
    {
        return first.CompareTo((T)(object)second) < 0 ? (T)(object)first : (T)(object)second;
    }
}

/// <summary>
/// Subclasses supply ReadNode and TryReadInputs; the protected helpers test an element against a
/// holder interface or type and return null when it does not match, so callers must handle null.
/// </summary>
internal abstract class ColladaReaderBase
{
    internal abstract void ReadNode(ElementHolder element, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada);
    internal abstract bool TryReadInputs(ElementHolder element, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 first, out Vector3D2 second);

    /// <summary>
    /// Picks a colour in a fixed order: the builder's draw colour when its options ask for it, then
    /// the material bound to the element for the given target, and otherwise Black at every failed
    /// step (no material holder, no bind material, empty target, unresolved colour).
    /// </summary>
    protected ArgbColor3 ResolveTargetById(ColladaGeometryBuilder builder, ElementHolder element, string target, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada)
    {
        if (builder != null)
        {
            ColladaGeometryBuilder syncRoot = builder;
            // The options check and the draw-colour read happen under one lock on the builder, so
            // both come from the same moment for code that locks the same object.
            lock (syncRoot)
            {
                // When the draw type is UseDrawColor, the element and target are ignored entirely.
                if (builder.GetRasterizationOptions() != null && builder.GetRasterizationOptions().DrawType == ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseDrawColor)
                {
                    return builder.GetDrawColor();
                }
            }
        }

        // Elements that cannot carry a bind material always resolve to Black.
        IBindMaterialHolder holder = element as IBindMaterialHolder;
        if (holder == null)
        {
            return ArgbColor3.Black;
        }

        if (holder.GetBindMaterial() == null || string.IsNullOrEmpty(target))
        {
            return ArgbColor3.Black;
        }

        ArgbColor3 color;
        // The resolver may return null, which is mapped to Black below, so callers never receive a
        // null colour from this method.
        color = ColladaMaterialResolver.ResolveMaterialColor(holder.GetBindMaterial(), target, collada);

        if (color == (ArgbColor3)null)
        {
            return ArgbColor3.Black;
        }

        return color;
    }

    /// <summary>
    /// Returns the holder's content as a Matrix4, or null when the element is not an
    /// IPayloadHolder.
    /// </summary>
    protected Matrix4 GetControllerOf(ElementHolder element)
    {
        IPayloadHolder holder = element as IPayloadHolder;
        if (holder != null)
        {
            return holder.GetContent();
        }

        return null;
    }

    protected ZenviNor.FileFormats.Collada.FileParser.Elements.BindMaterial GetBindMaterial(ElementHolder element)
    {
        IBindMaterialHolder holder = element as IBindMaterialHolder;
        if (holder != null)
        {
            return holder.GetBindMaterial();
        }

        return null;
    }

    /// <summary>
    /// Unlike the other getters, this one tests for the concrete CurveSet type rather than an
    /// interface.
    /// </summary>
    protected ZenviNor.FileFormats.Collada.FileParser.Elements.Curves GetCurves(ElementHolder element)
    {
        CurveSet curveSet = element as CurveSet;
        if (curveSet != null)
        {
            return curveSet.GetCurves();
        }

        return null;
    }

    protected ZenviNor.FileFormats.Collada.FileParser.Elements.Surfaces GetSurfaces(ElementHolder element)
    {
        ISurfaceHolder holder = element as ISurfaceHolder;
        if (holder != null)
        {
            return holder.GetSurfaces();
        }

        return null;
    }
}

/// <summary>
/// All methods work in place on the array they are given; an empty array leaves every filter with
/// nothing to do, and ComputeOtsuThreshold then returns 0.
/// </summary>
internal static class PixelOperations
{
    /// <summary>
    /// Applies gamma correction separately to the red, green and blue channels, with 1f being normal.
    /// </summary>
    /// <param name="pixels">Pixels buffer to adjust</param>
    /// <param name="redGamma">Gamma of the red channel.</param>
    /// <param name="greenGamma">Gamma of the green channel.</param>
    /// <param name="blueGamma">Gamma of the blue channel.</param>
    public static void ApplyGammaCorrection(int[] pixels, float redGamma, float greenGamma, float blueGamma)
    {
        // Each channel gets its own 256-entry lookup table, built once, so the per-pixel loop only
        // indexes and does not call Math.Pow.
        byte[] redTable = new byte[256];
        byte[] greenTable = new byte[256];
        byte[] blueTable = new byte[256];

        int i, j;

        for (i = 0; i < 256; i++)
        {
            // Maps level i to 255*(i/255)^(1/gamma), rounded by adding 0.5 before truncation and
            // capped at 255; with gamma 2, level 64 gives 255*0.501 = 127.8, +0.5, which is 128,
            // and with gamma 1 every level maps to itself.
            redTable[i] = (byte)Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / redGamma)) + 0.5));
            greenTable[i] = (byte)Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / greenGamma)) + 0.5));
            blueTable[i] = (byte)Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / blueGamma)) + 0.5));
        }

        for (j = 0; j < pixels.Length; j++)
        {
            int pixel = pixels[j];

            int alpha = (pixel >> 24) & 0xff;
            int red = (pixel >> 16) & 0xff;
            int green = (pixel >> 8) & 0xff;
            int blue = pixel & 0xff;

            // Alpha is reassembled unchanged; only the three colour bytes go through their tables.
            pixels[j] = (alpha << 24) | (redTable[red] << 16) | (greenTable[green] << 8) | (blueTable[blue]);
        }
    }

    /// <summary>
    /// Lighten or darken scene. Input: [-255..255], 0 is normal.
    /// </summary>
    public static void AdjustBrightness(int[] pixels, int brightness)
    {
        // The offset is clamped to [-255, 255] first, since any larger shift would already
        // saturate every channel.
        if (brightness < -255)
        {
            brightness = -255;
        }

        if (brightness > 255)
        {
            brightness = 255;
        }

        for (int i = 0; i < pixels.Length; i++)
        {
            int pixel = pixels[i];
            int alpha = (pixel >> 24) & 0xff;
            int red, green, blue;
            // The offset is added to each channel and clamped to 0..255; red 200 with brightness
            // 80 gives 280, stored as 255.
            red = ((pixel >> 16) & 0xff) + brightness;
            if (red < 0)
            {
                red = 0;
            }

            if (red > 255)
            {
                red = 255;
            }

            green = ((pixel >> 8) & 0xff) + brightness;
            if (green < 0)
            {
                green = 0;
            }

            if (green > 255)
            {
                green = 255;
            }

            blue = (pixel & 0xff) + brightness;
            if (blue < 0)
            {
                blue = 0;
            }

            if (blue > 255)
            {
                blue = 255;
            }

            pixels[i] = (alpha << 24) | (red << 16) | (green << 8) | (blue);
        }
    }

    /// <summary>
    /// Change contrast of this scene. Input: [-100...100], 0 is normal.
    /// </summary>
    public static void AdjustContrast(int[] pixels, float contrast)
    {
        if (contrast < -100)
        {
            contrast = -100;
        }

        if (contrast > 100)
        {
            contrast = 100;
        }

        // Maps the clamped input to a squared factor: 50 gives 1.5 squared = 2.25, 0 gives 1, and
        // -100 gives 0, which pulls every channel to the midpoint.
        contrast = (100.0f + contrast) / 100.0f;
        contrast *= contrast;

        float red, green, blue;
        for (int i = 0; i < pixels.Length; i++)
        {
            int pixel = pixels[i];
            int alpha = (pixel >> 24) & 0xff;
            red = (((pixel >> 16) & 0xff) / 255.0f);
            green = (((pixel >> 8) & 0xff) / 255.0f);
            blue = ((pixel & 0xff) / 255.0f);

            // Stretches each channel about 0.5 on a 0..1 scale; red 200 (0.784) with factor 2.25
            // gives (0.284*2.25+0.5)*255 = 290, clamped below to 255.
            red = (((red - 0.5f) * contrast) + 0.5f) * 255.0f;
            green = (((green - 0.5f) * contrast) + 0.5f) * 255.0f;
            blue = (((blue - 0.5f) * contrast) + 0.5f) * 255.0f;

            if (red < 0)
            {
                red = 0;
            }

            if (red > 255)
            {
                red = 255;
            }

            if (green < 0)
            {
                green = 0;
            }

            if (green > 255)
            {
                green = 255;
            }

            if (blue < 0)
            {
                blue = 0;
            }

            if (blue > 255)
            {
                blue = 255;
            }

            // The byte casts truncate the fractional part, which is within range because every
            // channel was clamped to 0..255 just above.
            pixels[i] = (alpha << 24) | ((byte)red << 16) | ((byte)green << 8) | ((byte)blue);
        }
    }

    /// <summary>
    /// Builds a 256-bin luminance histogram and returns the level that maximizes the between-class
    /// variance when pixels at or below that level are treated as background.
    /// </summary>
    public static byte ComputeOtsuThreshold(int[] pixels)
    {
        int red = 0, green = 0;
        int foregroundWeight, backgroundWeight, level;
        int[] histogram = new int[256];

        foreach (int pixel in pixels)
        {
            red = (pixel >> 16) & 0xff;
            green = (pixel >> 8) & 0xff;
            int blue = pixel & 0xff;
            // Rec. 709 luma weights that sum to 1, so the result stays in 0..255 and can index the
            // histogram directly.
            int luminance = (int)((0.2126 * red) + (0.7152 * green) + (0.0722 * blue));
            histogram[luminance]++;
        }

        //calculate total number of pixels
        int total = pixels.Length;
        float backgroundSum, weightedSum;

        /* Sum of all darkness levels weighted by their occurrences */
        weightedSum = 0;
        for (level = 0; level < 256; level++)
        {
            weightedSum += (level * histogram[level]);
        }

        /* Find the maximum between class variance */
        backgroundSum = 0.0f;
        backgroundWeight = 0;
        float maxVariance = 0;
        int threshold = 0;

        // Each pass moves one more level into the background, updating its count and weighted sum
        // cumulatively, so the foreground figures come from the totals without a second scan.
        for (level = 0; level < 256; level++)
        {
            backgroundWeight = backgroundWeight + histogram[level];               //Weight Background 
            if (backgroundWeight != 0)
            {
                foregroundWeight = total - backgroundWeight;          //Weight Foreground 
                // Once every pixel is in the background there is nothing left to separate, so the
                // scan stops; an image of one single level ends here and returns 0.
                if (foregroundWeight == 0)
                {
                    break;
                }

                // Between-class variance is wB*wF*(mB-mF)^2; it is largest where the two class
                // means are far apart and both classes still hold many pixels.
                backgroundSum = backgroundSum + (level * (histogram[level]));
                float backgroundMean = backgroundSum / backgroundWeight;           //Mean Background 
                float foregroundMean = (weightedSum - backgroundSum) / foregroundWeight;         //Mean Foreground 

                // Calculate Between Class Variance
                float variance = (float)backgroundWeight * (float)foregroundWeight * (backgroundMean - foregroundMean) * (backgroundMean - foregroundMean);

                // Check if new maximum found
                if (variance > maxVariance)
                {
                    // The comparison is strict, so when several levels tie, the lowest one is
                    // kept.
                    maxVariance = variance;
                    threshold = level;
                }
            }
        }

        // Returns 0 when no level ever gives a positive variance, for example for an empty array.
        return (byte)threshold;
    }

    public static void ConvertToGrayscale(int[] pixels)
    {
        double redFactor = 0.2126;
        double greenFactor = 0.7152;
        double blueFactor = 0.0722;

        for (int i = 0; i < pixels.Length; i++)
        {
            int alpha = (pixels[i] >> 24) & 0xff;
            int red = (pixels[i] >> 16) & 0xff;
            int green = (pixels[i] >> 8) & 0xff;
            int blue = (pixels[i] & 0xff);

            // Uses the same Rec. 709 weights as the Otsu luminance; the byte cast truncates, so
            // (10, 10, 10) can come out as 9 or 10 depending on floating-point rounding.
            byte gray = (byte)((redFactor * red) + (greenFactor * green) + (blueFactor * blue));

            pixels[i] = (alpha << 24) | (gray << 16) | (gray << 8) | (gray);
        }
    }

    public static void ApplyAdaptiveThreshold(int[] pixels, ZenviNor.Size size, double threshold)
    {
        // Any fraction outside [0, 1] is replaced by 0.15, so a pixel must fall more than 15
        // percent below its window mean to turn black.
        threshold = (threshold < 0 || threshold > 1) ? 0.15 : threshold;

        int width = size.Width;
        int height = size.Height;

        int radius, x;
        // Division binds tighter than the bitwise OR, so the window side is width/8 forced odd, at
        // least 3, then halved: a width of 100 gives 12|1 = 13 and a radius of 6, and a width of
        // 16 gives a radius of 1.
        radius = (Math.Max(3, size.Width / 8 | 1)) / 2;

        // Grayscale conversion runs in place first, so the original colours are lost and all three
        // channels hold the same gray.
        ConvertToGrayscale(pixels);

        int[] gray = new int[pixels.Length];
        for (int q = 0; q < pixels.Length; q++)
        {
            // After the conversion the blue byte equals the gray level, so the low byte alone is
            // enough.
            gray[q] = pixels[q] & 0xff;
        }

        int sum = 0;
        int index;

        // Summed-area table: each entry holds the sum of gray over the rectangle from (0,0) to
        // that pixel, so any window sum takes four lookups.
        int[] integral = new int[pixels.Length];

        for (int column = 0; column < width; column++)
        {
            sum = 0;
            for (int row = 0; row < height; row++)
            {
                index = (row * width) + column;
                sum += gray[index];
                if (column == 0)
                {
                    integral[index] = sum;
                }
                else
                {
                    // Adds the running column total to the entry one column to the left in the
                    // same row; this works only because columns are filled left to right in the
                    // outer loop.
                    integral[index] = integral[index - 1] + sum;
                }
            }
        }

        int y;
        for (x = 0; x < width; x++)
        {
            // The window is clipped to the image edges, so border pixels use smaller windows.
            int left = ((x - radius) < 0) ? 0 : x - radius;
            int right = (x + radius >= width) ? width - 1 : x + radius;
            int top, bottom, value;
            int beforeLeft = (left - 1 < 0) ? 0 : left - 1;
            for (y = 0; y < height; y++)
            {
                index = (y * width) + x;
                top = ((y - radius) < 0) ? 0 : y - radius;
                bottom = (y + radius >= height) ? height - 1 : y + radius;
                int beforeTop = (top - 1 < 0) ? 0 : top - 1;
                // Inclusion-exclusion on the table gives the sum over rows beforeTop+1..bottom and
                // columns beforeLeft+1..right.
                sum = integral[(bottom * width) + right] - integral[(beforeTop * width) + right] - integral[(bottom * width) + beforeLeft] + integral[(beforeTop * width) + beforeLeft];
                // Comparing gray*count with sum*(1-threshold) tests against the window mean
                // without dividing; a window that covers only the first row or column gives count
                // 0, so such pixels become black.
                int count = (right - beforeLeft) * (bottom - beforeTop);
                // Example: a 3x3 window with sum 900 and fraction 0.15 gives a limit of 765, so a
                // pixel of gray 100 (900 > 765) turns white and one of gray 70 (630 <= 765) turns
                // black.
                value = gray[index] * count <= (long)(sum * (1 - threshold)) ? 0 : 255;

                // Alpha is carried over and the 0 or 255 result goes into all three colour
                // channels.
                pixels[index] = ((pixels[index] >> 24) & 0xff) << 24 | value << 16 | value << 8 | value;
            }
        }
    }
}

/// <summary>
/// Writes values as elements and attributes.
/// </summary>
internal sealed class ValueWriter13
{
    /// <summary>
    /// Inner text writer.
    /// </summary>
    private XmlEmitter writer;
    /// <summary>
    /// Shared render context that supplies the formatting culture, line width, clipping and fill
    /// colour, visibility, scope and layer renderer for every write.
    /// </summary>
    private StreamRenderContext context;

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueWriter13"/> class.
    /// </summary>
    /// <param name="exportContext">The ExportContext.</param>
    public ValueWriter13(StreamRenderContext exportContext, System.IO.Stream stream)
    {
        // The emitter is created over the caller's stream, and every write below goes through it
        // except font and byte-array indices, which go through the context's layer renderer.
        this.writer = new XmlEmitter(stream, true);
        this.context = exportContext;
    }

    /// <summary>
    /// Writes the start tag.
    /// </summary>
    public void WriteStartElement(string tag)
    {
        this.writer.WriteStartElement(tag);
    }

    /// <summary>
    /// Starts the section.
    /// </summary>
    public void WriteStartSection(string tag)
    {
        // Sections map to the emitter's document start and end, so each WriteStartSection needs a
        // matching WriteEndSection.
        this.writer.StartDocument(tag);
    }

    /// <summary>
    /// Writes the end tag.
    /// </summary>
    public void WriteEndElement()
    {
        this.writer.WriteEndElement();
    }

    /// <summary>
    /// Ends the section.
    /// </summary>
    public void WriteEndSection()
    {
        this.writer.EndDocument();
    }

    /// <summary>
    /// Writes the full block for named integer property.
    /// </summary>
    /// <param name="key">Property key.</param>
    /// <param name="value">Value.</param>
    public void WriteElement(string key, int value)
    {
        // Each WriteElement overload follows the same pattern: open the key tag, write attributes
        // or text, close the tag.
        this.WriteStartElement(key);
        this.WriteValue(value.ToString(this.context.Culture));
        this.WriteEndElement();
    }

    /// <summary>
    /// Writes the full block for named transform property.
    /// </summary>
    /// <param name="key">Property key.</param>
    /// <param name="value">Value.</param>
    public void WriteElement(string key, Transform2 value)
    {
        this.WriteStartElement(key);
        // The six transform components are each formatted with the shared numeric format and
        // culture, then placed into one resource format template as the element's text.
        this.WriteValue(string.Format(ResourceStrings2.GetString(-922774999), value.ayou().ToString(ResourceStrings2.GetString(-923392297), this.context.Culture), value.ayov().ToString(ResourceStrings2.GetString(-923392297), this.context.Culture), value.ayow().ToString(ResourceStrings2.GetString(-923392297), this.context.Culture), value.ayox().ToString(ResourceStrings2.GetString(-923392297), this.context.Culture), value.ayoy().ToString(ResourceStrings2.GetString(-923392297), this.context.Culture), value.ayoz().ToString(ResourceStrings2.GetString(-923392297), this.context.Culture)));
        this.WriteEndElement();
    }

    /// <summary>
    /// Writes the full block for named range property.
    /// </summary>
    /// <param name="key">Property key.</param>
    /// <param name="value">Value.</param>
    public void WriteElement(string key, ColorRange value)
    {
        this.WriteStartElement(key);
        // The range is written as two attributes, maximum first and then minimum.
        this.WriteAttribute(ResourceStrings2.GetString(-922775406), value.Max());
        this.WriteAttribute(ResourceStrings2.GetString(-922775454), value.Min());
        this.WriteEndElement();
    }

    /// <summary>
    /// Writes the full block for named margins property.
    /// </summary>
    /// <param name="key">Property key.</param>
    /// <param name="value">Value.</param>
    public void WriteElement(string key, Margins4 value)
    {
        this.WriteStartElement(key);
        this.WriteAttribute(ResourceStrings2.GetString(-922775344), value.GetLeft());
        this.WriteAttribute(ResourceStrings2.GetString(-922775391), value.GetTop());
        this.WriteAttribute(ResourceStrings2.GetString(-922775375), value.GetRight());
        this.WriteAttribute(ResourceStrings2.GetString(-922775421), value.GetBottom());
        this.WriteEndElement();
    }

    /// <summary>
    /// The node body is produced by a render context newly created from the shared context for this
    /// call, between this writer's start and end tags.
    /// </summary>
    public void WriteElement(string key, NodeBase5 value)
    {
        this.WriteStartElement(key);
        this.context.CreateRenderContext().cjdk(value);
        this.WriteEndElement();
    }

    public void WriteElement(string key, Brush3 value)
    {
        this.WriteStartElement(key);
        // A new BrushWriter4 is built for every brush, sharing only the export context.
        new BrushWriter4(this.context).WriteBrush(value);
        this.WriteEndElement();
    }

    public void WriteElement(string key, Enum value)
    {
        this.WriteStartElement(key);
        this.WriteValue(EnumRegistry.FormatEnum(value));
        this.WriteEndElement();
    }

    public void WriteElement(string key, float[] value)
    {
        this.WriteStartElement(key);

        var builder = new System.Text.StringBuilder();

        // Values are joined with single spaces and no trailing space; an empty array writes empty
        // text inside the element.
        for (int i = 0; i < value.Length; i++)
        {
            builder.Append(value[i].ToString(ResourceStrings2.GetString(-923392297), this.context.Culture));

            if (i != value.Length - 1)
            {
                builder.Append(' ');
            }
        }

        this.WriteValue(builder.ToString());
        this.WriteEndElement();
    }

    public void WriteElement(string key, LinkTarget value)
    {
        this.WriteStartElement(key);
        this.WriteAttribute(ResourceStrings2.GetString(-922775345), value.GetJump());
        // A page index of -1 means there is none, so the attribute is left out.
        if (value.GetPageIndex() != -1)
        {
            this.WriteAttribute(ResourceStrings2.GetString(-923307356), value.GetPageIndex());
        }

        // The target attribute is written only when BinaryUtil.IsNonEmpty accepts it.
        if (BinaryUtil.IsNonEmpty(value.GetTarget()))
        {
            this.WriteAttribute(ResourceStrings2.GetString(-923390581), value.GetTarget());
        }

        // The bounds go in as a nested rectangle element after all the link's attributes.
        this.WriteElement(ResourceStrings2.GetString(-922775312), value.GetBounds());
        this.WriteEndElement();
    }

    public void WriteElement(string key, FloatRect value)
    {
        this.WriteStartElement(key);

        this.WriteAttribute(ResourceStrings2.GetString(-923316904), value.GetX());
        this.WriteAttribute(ResourceStrings2.GetString(-923454721), value.GetY());
        this.WriteAttribute(ResourceStrings2.GetString(-923311213), value.GetWidth());
        this.WriteAttribute(ResourceStrings2.GetString(-923311257), value.GetHeight());

        this.WriteEndElement();
    }

    public void WriteElement(string key, Offset2D value)
    {
        this.WriteStartElement(key);

        this.WriteAttribute(ResourceStrings2.GetString(-923316904), value.GetX());
        this.WriteAttribute(ResourceStrings2.GetString(-923454721), value.GetY());

        this.WriteEndElement();
    }

    /// <summary>
    /// Only X and Y are written, under the same keys the Offset2D overload uses; no third component
    /// is emitted.
    /// </summary>
    public void WriteElement(string key, Vector3D2 value)
    {
        this.WriteStartElement(key);

        this.WriteAttribute(ResourceStrings2.GetString(-923316904), value.GetX());
        this.WriteAttribute(ResourceStrings2.GetString(-923454721), value.GetY());

        this.WriteEndElement();
    }

    public void WriteElement(string key, FloatPoint value)
    {
        this.WriteStartElement(key);

        // The point's X and Y are written under the same two keys the rectangle overload uses for
        // width and height.
        this.WriteAttribute(ResourceStrings2.GetString(-923311213), value.GetX());
        this.WriteAttribute(ResourceStrings2.GetString(-923311257), value.GetY());

        this.WriteEndElement();
    }

    public void WriteElement(string key, PenSettings value)
    {
        this.WriteStartElement(key);

        this.WriteAttribute(ResourceStrings2.GetString(-922775437), value.GetBrush());
        // The compound array is written only when it exists and has items; the dash pattern below
        // follows the same rule.
        if (value.GetCompoundArray() != null)
        {
            if (value.GetCompoundArray().Length != 0)
            {
                this.WriteAttribute(ResourceStrings2.GetString(-922775485), value.GetCompoundArray());
            }
        }

        this.WriteAttribute(ResourceStrings2.GetString(-922775457), value.GetPen());
        this.WriteAttribute(ResourceStrings2.GetString(-922799524), value.GetAlignment());
        if (value.GetDashPattern() != null && value.GetDashPattern().Length != 0)
        {
            this.WriteAttribute(ResourceStrings2.GetString(-922775519), value.GetDashPattern());
        }

        this.WriteAttribute(ResourceStrings2.GetString(-922775489), value.GetDashStyle());
        this.WriteAttribute(ResourceStrings2.GetString(-922775537), value.GetEndCap());
        this.WriteAttribute(ResourceStrings2.GetString(-923778464), value.GetCustomEndCap());
        this.WriteAttribute(ResourceStrings2.GetString(-923778488), value.GetMiterLimit());
        this.WriteAttribute(ResourceStrings2.GetString(-922775534), value.GetStartCap());

        // When the context line width differs from 1, the pen width is scaled by it: width 2 with
        // line width 1.5 is written as 3.
        if (Math.Abs(this.context.GetLineWidth() - 1.0f) > float.Epsilon)
        {
            this.WriteAttribute(ResourceStrings2.GetString(-923311213), value.GetWidth() * this.context.GetLineWidth());
        }
        else
        {
            this.WriteAttribute(ResourceStrings2.GetString(-923311213), value.GetWidth());
        }

        // The path is written as a nested element after every pen attribute.
        this.WriteElement(ResourceStrings2.GetString(-923453373), value.GetPath());

        this.WriteEndElement();
    }

    public void WriteElement(string key, TextFont2 value)
    {
        this.WriteStartElement(key);
        this.WriteAttribute(ResourceStrings2.GetString(-922775069), value.GetSize());
        this.WriteAttribute(ResourceStrings2.GetString(-923398848), value.GetStyle());
        this.WriteAttribute(ResourceStrings2.GetString(-923451180), value.GetFontName());
        this.WriteAttribute(ResourceStrings2.GetString(-922775054), value.GetCapsMode());

        // Font bytes are embedded only when the context reports visible; otherwise only the four
        // descriptive attributes are written.
        if (this.context.GetVisible())
        {
            using (var stream = value.GetFont().dwqo().__n26691eaa283880cb750ad791())
            {
                // The font stream is rewound before reading, so it must support seeking, and the
                // using block disposes it afterwards.
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                byte[] data;

                // A MemoryStream is copied directly with ToArray; any other stream is read through
                // BinaryUtil.ReadStreamBytes.
                if (stream is System.IO.MemoryStream memoryStream)
                {
                    data = memoryStream.ToArray();
                }
                else
                {
                    data = BinaryUtil.ReadStreamBytes(stream);
                }

                // The bytes are handed to the context's scope, and the index it returns is written
                // as an attribute through the layer renderer rather than through this writer.
                var idx = this.context.GetScope().flyb(data);

                this.context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922775101), idx);
            }
        }

        this.WriteEndElement();
    }

    public void WriteElement(string key, byte[] value)
    {
        this.WriteStartElement(key);

        // Unlike fonts, raw byte arrays are always registered, with no visibility check.
        var idx = this.context.GetScope().flyb(value);

        this.context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922775101), idx);

        this.WriteEndElement();
    }

    public void WriteElement(string key, string value)
    {
        this.WriteStartElement(key);
        this.WriteValue(value);
        this.WriteEndElement();
    }

    public void WriteElement(string key, string[] value)
    {
        this.WriteStartElement(key);

        // Each string becomes a child element under one fixed resource key; an empty array gives
        // an empty container.
        foreach (var item in value)
        {
            this.WriteElement(ResourceStrings2.GetString(-923465037), item);
        }

        this.WriteEndElement();
    }

    public void WriteEntries(KeyValueList entries)
    {
        // Nothing at all is written for an empty list; otherwise there is one container holding
        // one child per pair, with the pair's first and second values as attributes.
        if (entries.GetCount() != 0)
        {
            this.WriteStartElement(ResourceStrings2.GetString(-923341776));

            foreach (LabelPair pair in entries)
            {
                this.WriteStartElement(ResourceStrings2.GetString(-923347252));
                this.WriteAttribute(ResourceStrings2.GetString(-923398813), pair.GetFirst());
                this.WriteAttribute(ResourceStrings2.GetString(-922771689), pair.GetSecond());
                this.WriteEndElement();
            }

            this.WriteEndElement();
        }
    }

    /// <summary>
    /// Writes the named attribute for [double] property.
    /// </summary>
    /// <param name="key">Property key</param>
    /// <param name="value">Property value.</param>
    public void WriteAttribute(string key, double value)
    {
        // Doubles and floats use the shared resource format string plus the context culture,
        // matching the float-array element overload.
        this.WriteAttribute(key, value.ToString(ResourceStrings2.GetString(-923392297), this.context.Culture));
    }

    /// <summary>
    /// Writes the named attribute for [float] property.
    /// </summary>
    /// <param name="key">Property key</param>
    /// <param name="value">Property value.</param>
    public void WriteAttribute(string key, float value)
    {
        this.WriteAttribute(key, value.ToString(ResourceStrings2.GetString(-923392297), this.context.Culture));
    }

    /// <summary>
    /// Writes the named attribute for [int] property.
    /// </summary>
    /// <param name="key">Property key</param>
    /// <param name="value">Property value.</param>
    public void WriteAttribute(string key, int value)
    {
        this.WriteAttribute(key, value.ToString(this.context.Culture));
    }

    /// <summary>
    /// Writes the named attribute for [bool] property.
    /// </summary>
    /// <param name="key">Property key</param>
    /// <param name="value">Property value.</param>
    public void WriteAttribute(string key, bool value)
    {
        // Boolean.ToString ignores the format provider, so this writes True or False in every
        // culture.
        this.WriteAttribute(key, value.ToString(this.context.Culture));
    }

    /// <summary>
    /// Writes the named attribute for [string] property.
    /// </summary>
    /// <param name="key">Property key</param>
    /// <param name="value">Property value.</param>
    public void WriteAttribute(string key, string value)
    {
        this.writer.WriteAttribute(key, value);
    }

    public void WriteAttribute(string key, Transform2 value)
    {
        this.WriteAttribute(key, string.Format(ResourceStrings2.GetString(-922774999), value.ayou().ToString(ResourceStrings2.GetString(-923392297), this.context.Culture), value.ayov().ToString(ResourceStrings2.GetString(-923392297), this.context.Culture), value.ayow().ToString(ResourceStrings2.GetString(-923392297), this.context.Culture), value.ayox().ToString(ResourceStrings2.GetString(-923392297), this.context.Culture), value.ayoy().ToString(ResourceStrings2.GetString(-923392297), this.context.Culture), value.ayoz().ToString(ResourceStrings2.GetString(-923392297), this.context.Culture)));
    }

    public void WriteAttribute(string key, Enum value)
    {
        this.WriteAttribute(key, EnumRegistry.FormatEnum(value));
    }

    public void WriteAttribute(string key, ArgbColor3 data)
    {
        // While the context is clipped and has a fill colour, that fill colour is written in place
        // of the given colour; either way the ARGB integer is formatted by TextConversion into the
        // same template.
        if (this.context.GetClipped() && this.context.GetFillColor() != (ArgbColor3)null)
        {
            this.WriteAttribute(key, string.Format(ResourceStrings2.GetString(-923325517), TextConversion.FormatIntUndenary(this.context.GetFillColor().ToArgb())));
        }
        else
        {
            this.WriteAttribute(key, string.Format(ResourceStrings2.GetString(-923325517), TextConversion.FormatIntUndenary(data.ToArgb())));
        }
    }

    public void WriteAttribute(string key, float[] value)
    {
        var builder = new StringBuilder();

        for (int i = 0; i < value.Length; i++)
        {
            // Unlike the float-array element overload, attribute values use only the culture, with
            // no shared format string.
            builder.Append(value[i].ToString(this.context.Culture));

            if (i != value.Length - 1)
            {
                builder.Append(' ');
            }
        }

        this.WriteAttribute(key, builder.ToString());
    }

    public void WriteValue(string text)
    {
        // Text goes straight to the emitter as the content of the element that is currently open.
        this.writer.WriteText(text);
    }
}
