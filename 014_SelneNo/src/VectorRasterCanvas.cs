/*
 * Wraps a VectorTextStyle recorder and forwards each drawing, style, path and transform call to
 * one recorder method, adding no logic of its own. The size comes either from explicit arguments
 * or from a PaperSettings whose children are seeded into the recording as the first canvas.
 * CloneRecording returns an independent copy of the recorded root group by saving it to a
 * temporary stream and loading it back. Disposing the canvas disposes the recorder.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

/// <summary>
/// OptIn means only the three members marked JsonProperty are serialized: the recorder, Width and
/// Height.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class VectorRasterCanvas : DisposableObject
{
    /// <summary>
    /// Backing field for the recorder; this object owns it and disposes it in
    /// ReleaseManagedResources.
    /// </summary>
    private VectorTextStyle canvas;

    private int width;

    private int height;

    public VectorRasterCanvas(int width, int height, VectorRasterizationOptions rasterizationOptions)
    {
        Width = width;
        Height = height;
        GarmenixImageDeviceContextBase = new VectorTextStyle(rasterizationOptions);
    }

    public VectorRasterCanvas(PaperSettings paper, VectorRasterizationOptions rasterizationOptions)
    {
        // The recorder is created before the loop so the collected group can be appended to it
        // afterwards.
        GarmenixImageDeviceContextBase = new VectorTextStyle(rasterizationOptions);
        ShapeGroup2 group = new ShapeGroup2();
        // Adds each child of paper to a new group in index order; an empty paper gives an empty
        // group.
        for (int num = 0; num < paper.ChildCount(); num++)
        {
            group.AddChild(paper[num]);
        }
        // The casts truncate, so a width of 595.9 becomes 595.
        Width = (int)paper.GetWidth();
        Height = (int)paper.GetHeight();
        // Appends the seeded group only after Width and Height are set.
        GarmenixImageDeviceContextBase.AppendCanvas(group);
    }

    [JsonProperty]
    internal VectorTextStyle GarmenixImageDeviceContextBase
    {
        get
        {
            return canvas;
        }
        private set
        {
            canvas = value;
        }
    }

    [JsonProperty]
    internal int Width
    {
        get
        {
            return width;
        }
        private set
        {
            width = value;
        }
    }

    [JsonProperty]
    internal int Height
    {
        get
        {
            return height;
        }
        private set
        {
            height = value;
        }
    }

    public void DrawPoint(PointF location)
    {
        GarmenixImageDeviceContextBase.DrawUnderline(location);
    }

    public void DrawLine(PointF location, PointF size)
    {
        GarmenixImageDeviceContextBase.AddLine(location, size);
    }

    public void DrawRectangle(RectangleF rect)
    {
        GarmenixImageDeviceContextBase.AddRectangle(rect);
    }

    /// <summary>
    /// Records through AddRectangleOutline; no brush is set here, so the current brush is whatever
    /// DrawShape last set.
    /// </summary>
    public void FillRectangle(RectangleF rect)
    {
        GarmenixImageDeviceContextBase.AddRectangleOutline(rect);
    }

    public void DrawScaledRectangle(RectangleF rect, SizeF size)
    {
        GarmenixImageDeviceContextBase.AddRoundedRectangle(rect, size);
    }

    public void DrawRectangleTransformed(Rectangle destRect, Point srcPoint, Point srcSizePoint)
    {
        // This overload takes integer rectangle and points; the float overload below passes two
        // floats instead.
        GarmenixImageDeviceContextBase.AddArc(destRect, srcPoint, srcSizePoint);
    }

    public void DrawRectangleTransformed(RectangleF rect, float cx, float cy)
    {
        GarmenixImageDeviceContextBase.AddArc(rect, cx, cy);
    }

    public void ClipRectangle(RectangleF rect)
    {
        GarmenixImageDeviceContextBase.AddEllipse(rect);
    }

    public void ClipRectangleAt(Rectangle rect, Point point, Point sizePoint)
    {
        GarmenixImageDeviceContextBase.AddPie(rect, point, sizePoint);
    }

    public void ClipToRectangle(Rectangle rect, Point location, Point size)
    {
        GarmenixImageDeviceContextBase.AddFilledPie(rect, location, size);
    }

    public void ClipToRectangle(RectangleF rect, float cx, float cy)
    {
        GarmenixImageDeviceContextBase.AddFilledPie(rect, cx, cy);
    }

    public void DrawPolygon(PointF[] points)
    {
        GarmenixImageDeviceContextBase.AddCurve(points);
    }

    public void DrawCurve(PointF[] points)
    {
        GarmenixImageDeviceContextBase.AddPolyline(points);
    }

    internal void DrawPath(PointGroupHolder graphicsPath)
    {
        GarmenixImageDeviceContextBase.AddPolylines(graphicsPath);
    }

    internal void FillPath(PointGroupHolder path)
    {
        GarmenixImageDeviceContextBase.AddCurves(path);
    }

    public void FillPolygon(PointF[] points)
    {
        GarmenixImageDeviceContextBase.AddPolygon(points);
    }

    public void DrawImageAt(Image image, PointF location, SizeF size)
    {
        // The image is encoded as BMP into memory, and the target rectangle is built from the
        // location and size.
        MemoryStream stream = ImageConverter.ToMemoryStream(image, System.Drawing.Imaging.ImageFormat.Bmp);
        GarmenixImageDeviceContextBase.DrawImage(new RectangleF(location, size), stream);
    }

    public void DrawText(string s, PointF location)
    {
        // The third argument is always null here.
        GarmenixImageDeviceContextBase.DrawText(s, location, null);
    }

    public void DrawElement(StrokeStyle pen)
    {
        // Sets state rather than drawing; later shape calls use this pen until it is replaced.
        GarmenixImageDeviceContextBase.SetPen(pen);
    }

    public void DrawShape(BrushDescriptor brush)
    {
        GarmenixImageDeviceContextBase.SetBrush(brush);
    }

    public void ApplyStyle(FontSpec font)
    {
        GarmenixImageDeviceContextBase.SetFont(font);
    }

    public void ApplyFlags(int color)
    {
        GarmenixImageDeviceContextBase.SetTextColor(color);
    }

    /// <summary>
    /// These four methods map to the recorder's temp-path calls: BeginPage resets, EndPage begins,
    /// BeginLayer completes and EndLayer finishes a figure, so callers must call them in the order
    /// the recorder expects.
    /// </summary>
    public void BeginPage()
    {
        GarmenixImageDeviceContextBase.ResetTempPath();
    }

    public void EndPage()
    {
        GarmenixImageDeviceContextBase.BeginTempPath();
    }

    public void BeginLayer()
    {
        GarmenixImageDeviceContextBase.CompleteTempPath();
    }

    public void EndLayer()
    {
        GarmenixImageDeviceContextBase.FinishTempFigure();
    }

    public void CommitFrame()
    {
        GarmenixImageDeviceContextBase.FinishOutlinePath();
    }

    public void ResetState()
    {
        GarmenixImageDeviceContextBase.ApplyFill();
    }

    public void ClearState()
    {
        GarmenixImageDeviceContextBase.ApplyFillAndStroke();
    }

    public void SetTextOptions(TransformMatrix matrix)
    {
        // Pushes the matrix as a new canvas layer; ResetTransform pops it through RestoreCanvas.
        GarmenixImageDeviceContextBase.AddCanvasLayer(matrix);
    }

    public void ResetTransform()
    {
        GarmenixImageDeviceContextBase.RestoreCanvas();
    }

    public ShapeGroup2 CloneRecording()
    {
        ShapeGroup2 group = GarmenixImageDeviceContextBase.GetRootCanvas();
        // The cast assumes the loaded root is a ShapeGroup2; any other type throws
        // InvalidCastException.
        return (ShapeGroup2)CloneNode(group);
    }

    private SceneNode CloneNode(SceneNode node)
    {
        SceneNode clone;
        // The temporary stream is disposed in finally even if Save or Load throws.
        TempFileStream stream = new TempFileStream();
        try
        {
            ImageSerializer2 serializer = new ImageSerializer2();
            serializer.Save(stream, node);
            // Rewinds after writing; without this, Load would start reading at the end of the
            // stream.
            stream.Position = 0L;
            clone = serializer.Load(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
        return clone;
    }

    protected override void ReleaseManagedResources()
    {
        // Guards against a null recorder before disposing it, then lets the base class release its
        // own resources.
        if (GarmenixImageDeviceContextBase != null)
        {
            GarmenixImageDeviceContextBase.Dispose();
        }
        base.ReleaseManagedResources();
    }
}
