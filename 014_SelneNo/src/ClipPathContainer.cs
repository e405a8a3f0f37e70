/*
 * Builds a clipping Region by walking this element's children depth-first and merging each shape's
 * geometry into one cached GraphicsPath. BuildRegion owns that cache: it fills tempPath on first
 * use or while isModify is set, then reuses it. Only members marked JsonProperty are serialized,
 * with both GraphicsPath fields carried through SerializablePathData wrappers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GraphicsPath = System.Drawing.Drawing2D.GraphicsPath;
using Matrix = System.Drawing.Drawing2D.Matrix;
using Region = System.Drawing.Region;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ClipPathContainer : SvgElement2
{
    private GraphicsPath tempPath;
    [JsonProperty]
    private FillRule clipRule;
    [JsonProperty]
    bool isModify = true;
    private GraphicsPath graphicsPath = new GraphicsPath();

    [JsonConstructor]
    public ClipPathContainer()
    {
    }

    public Region BuildRegion(SvgElement2 shape)
    {
        // The cached path is rebuilt only when absent or flagged; clearing isModify afterwards
        // lets later calls skip the walk, though each call still returns a new Region.
        if (this.tempPath == null || isModify)
        {
            this.tempPath = new GraphicsPath();
            foreach (SvgElement2 sh in this.GetChildren().Values)
            {
                ProcessGraphicsPath(sh, this.tempPath);
            }
            isModify = false;
        }

        return new Region(this.tempPath);
    }

    private void ProcessGraphicsPath(SvgElement2 shape, GraphicsPath path)
    {
        if (shape != null)
        {
            if (shape.GetGeometryPath() != null)
            {
                // FillMode belongs to the whole combined path, so each shape with geometry
                // overwrites it and the last one visited decides the fill mode.
                path.FillMode = shape.GetClipRule() == FillRule.NonZero
                                    ? System.Drawing.Drawing2D.FillMode.Winding
                                    : System.Drawing.Drawing2D.FillMode.Alternate;
                GraphicsPath addPath = shape.GetGeometryPath();
                if (shape.Transformations != null)
                {
                    // Matrices are applied one after another in the order the Transformations
                    // collection enumerates them.
                    foreach (KeyValuePair<object, Matrix> transformation in shape.Transformations)
                    {
                        addPath.Transform(transformation.Value);
                    }
                }

                // Passing false keeps each added figure separate instead of joining it to the
                // previous one.
                path.AddPath(addPath, false);
            }

            foreach (SvgElement2 childShape in shape.GetChildren().Values)
            {
                ProcessGraphicsPath(childShape, path);
            }
        }
    }

    public override FillRule GetClipRule()
    {
        return this.clipRule;
    }

    public override GraphicsPath GetGeometryPath()
    {
        return this.graphicsPath;
    }

    [JsonProperty]
    private SerializablePathData SerializablePath
    {
        get
        {
            return new SerializablePathData(this.graphicsPath);
        }
        set
        {
            this.graphicsPath = value.GetPath();
        }
    }

    [JsonProperty]
    private SerializablePathData SerializableTempPath
    {
        get
        {
            return new SerializablePathData(this.tempPath);
        }
        set
        {
            this.tempPath = value.GetPath();
        }
    }
}
