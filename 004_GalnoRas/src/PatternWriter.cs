/*
 * Writes PostScript fill-colour code for a brush, choosing the output by brush kind. Solid brushes
 * become setrgbcolor. Linear gradients become a type 2 shading pattern whose sampled function data
 * is written as an ASCII85 stream. Hatch and texture brushes become type 1 tiling patterns painted
 * by a form. Path gradients are rasterized into another brush and written again. All output goes
 * to the PostScriptWriter2 owned by the shared SortedEntryWriter, which also supplies the numbers
 * used in resource names.
 */
using System.Drawing;
using System.IO;

internal sealed class PatternWriter
{
    private readonly SortedEntryWriter entryWriter;

    internal PatternWriter(SortedEntryWriter entryWriter)
    {
        this.entryWriter = entryWriter;
    }

    internal void WritePattern(Brush2 brush)
    {
        // Each case casts the brush to the type for its kind. A kind not listed writes nothing.
        switch (brush.GetKind())
        {
            case BrushKind.Solid:
                WriteSolid((TargetHolder)brush);
                return;
            case BrushKind.Hatch:
                WriteHatch((HatchBrushSettings)brush);
                return;
            case BrushKind.Texture:
                WriteTexture((ElementNode5)brush);
                return;
            case BrushKind.LinearGradient:
                WriteLinearGradient((BoundedElement2)brush);
                return;
            case BrushKind.PathGradient:
                WritePathGradient((PatternBrush)brush);
                return;
            default:
                return;
        }
    }

    private void WriteLinearGradient(BoundedElement2 brush)
    {
        // One number serves both names, so for example the data stream Gradient5 pairs with the
        // pattern Pattern5.
        int id = entryWriter.NextValue();
        string gradientName = string.Format("Gradient{0}", id);
        string patternName = string.Format("Pattern{0}", id);
        SampledFunction function = SampledFunction.CreateFromSpec(brush);
        // The samples are written first as a named stream, so the function's /DataSource below can
        // refer to them by gradientName.
        GetWriter().WriteAscii85Stream(GetSampleData(function), null, gradientName);
        GetWriter().BeginDictionary();
        GetWriter().Write("/PatternType", 2);
        GetWriter().WriteLine();
        GetWriter().WriteToken("/Shading");
        GetWriter().BeginDictionary();
        GetWriter().Write("/ShadingType", 2);
        PointF[] points = LineGeometry.GetLinePoints(brush);
        // The axial shading axis runs from the first line point to the second, given as x0 y0 x1
        // y1.
        GetWriter().Write("/Coords", new float[] { points[0].X, points[0].Y, points[1].X, points[1].Y });
        // Extending both ends keeps the end colours painted beyond the axis endpoints.
        GetWriter().Write("/Extend", new bool[] { true, true });
        GetWriter().Write("/AntiAlias", false);
        GetWriter().WriteLine("/ColorSpace", "/DeviceRGB");
        GetWriter().WriteLine("/Function");
        GetWriter().BeginDictionary();
        GetWriter().Write("/FunctionType", 0);
        GetWriter().Write("/Domain", function.GetDomainBounds());
        GetWriter().Write("/Range", function.GetRangeBounds());
        // /Size holds a single entry, so the sampled function has one input dimension.
        GetWriter().Write("/Size", new int[] { function.GetFunctionCount() });
        GetWriter().Write("/BitsPerSample", function.GetBitsPerSample());
        GetWriter().WriteLine("/DataSource", gradientName);
        GetWriter().EndDictionary();
        GetWriter().EndDictionary();
        GetWriter().EndDictionary();
        GetWriter().Write("[");
        // When the brush has no matrix, a default-constructed TransformMatrix is written instead.
        GetWriter().Write(brush.GetBrush() == null ? new TransformMatrix() : brush.GetBrush());
        GetWriter().WriteToken("]");
        // makepattern turns the dictionary and matrix on the stack into a pattern. The pattern is
        // then bound to patternName and selected as the current colour.
        GetWriter().WriteLine("makepattern");
        GetWriter().WriteToken("/{0} exch def", patternName);
        GetWriter().WriteLine("/Pattern setcolorspace");
        GetWriter().WriteToken("{0} setcolor", patternName);
    }

    private static byte[] GetSampleData(SampledFunction function)
    {
        // Samples are rendered through a separate writer into memory, so the bytes can then be
        // encoded as one ASCII85 stream.
        using (MemoryStream stream = new MemoryStream())
        {
            PostScriptWriter2 writer = new PostScriptWriter2(stream);
            function.WriteSamples(writer);
            return stream.ToArray();
        }
    }

    private void WritePathGradient(PatternBrush brush)
    {
        // The rasterized result goes back through WritePattern, so its own kind decides the
        // output.
        WritePattern(BrushConverter.RasterizePathGradientDefault(brush));
    }

    private void WriteHatch(HatchBrushSettings brush)
    {
        byte[] imageData = HatchMasks.CreatePatternImage(brush);
        // Empty bounds make WriteTilingPattern size the tile from the image's own width and
        // height.
        WriteTilingPattern(imageData, RectangleF.Empty, null);
    }

    private void WriteTexture(ElementNode5 brush)
    {
        WriteTilingPattern(brush.GetImageData(), brush.GetBounds(), brush.GetBrush());
    }

    private void WriteTilingPattern(byte[] imageData, RectangleF bounds, TransformMatrix matrix)
    {
        string patternName = string.Format("Pattern{0}", entryWriter.NextValue());
        // The form that paints the tile is named by the entry writer for this image data.
        string formName = entryWriter.GetCachedResult(imageData, null);
        RasterMetrics metrics = ImageDecoder.ReadMetrics(imageData);
        GetWriter().BeginDictionary();
        GetWriter().Write("/PatternType", 1);
        GetWriter().Write("/PaintType", 1);
        GetWriter().Write("/TilingType", 1);
        if (bounds.IsEmpty)
        {
            // For example, an 8 by 8 image gives a BBox of 0 0 8 8. XStep and YStep always follow
            // the image size, whatever the bounds are.
            bounds = new RectangleF(0f, 0f, metrics.GetWidth(), metrics.GetHeight());
        }
        GetWriter().Write("/BBox", bounds);
        GetWriter().Write("/XStep", metrics.GetWidth());
        GetWriter().Write("/YStep", metrics.GetHeight());
        // PaintProc runs the form once for each tile.
        GetWriter().WriteLine("/PaintProc", "{ " + formName + " execform } bind");
        GetWriter().EndDictionary();
        GetWriter().Write("[");
        GetWriter().Write(matrix == null ? new TransformMatrix() : matrix);
        GetWriter().WriteToken("]");
        GetWriter().WriteLine("makepattern");
        GetWriter().WriteLine(string.Format("/{0} exch def", patternName));
        GetWriter().WriteLine("/Pattern setcolorspace");
        GetWriter().WriteLine(string.Format("{0} setcolor", patternName));
    }

    private void WriteSolid(TargetHolder brush)
    {
        // FormatColor gives the target colour as the operands that setrgbcolor consumes.
        GetWriter().WriteToken(PdfWriter.FormatColor(brush.GetTarget()));
        GetWriter().WriteLine("setrgbcolor");
    }

    private PostScriptWriter2 GetWriter()
    {
        return entryWriter.GetOwner();
    }
}
