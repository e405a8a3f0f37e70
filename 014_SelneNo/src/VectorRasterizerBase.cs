/*
 * Abstract base whose subclasses supply the page size, the shape-building step and Rasterize.
 * RasterizeImage calls Rasterize with the vector options taken from an ImageOptionsBase.
 * NormalizePageSize adjusts the requested page size in those options. BuildContainer starts a
 * shape group with an optional background fill. Two static helpers pass their arguments as an
 * object array to a function run through a bridge invoker over a resource stream.
 */
using SelneNo.ImageOptions;
using System;
using System.Drawing;
using System.IO;

internal abstract class VectorRasterizerBase : SelneNo.DisposableObject
{
    protected RasterMode renderFlags;

    protected abstract SelneNo.SizeF GetPageSize();

    public abstract PaperSettings Rasterize(SelneNo.ImageOptions.VectorRasterizationOptions p0, SelneNo.Rectangle p1, ShapeGroup2 p2);

    protected abstract ShapeGroup2 BuildShapes(SelneNo.ImageOptions.VectorRasterizationOptions p0, SelneNo.Rectangle p1);

    public static bool ExecuteRasterize(System.Drawing.SizeF sizeF, SelneNo.Image image, ArgbColor color, out string[] svgCharacterIds, out int firstCount, out int secondCount, out FontSpec svgViewPortInfo, out System.Drawing.SizeF viewBox, out System.Drawing.PointF[] points, out ArgbColor svgHostColor, out ArgbColor grayscaleColor)
    {
        // Slots 0..2 carry the inputs and slots 3..10 receive the outputs. Slots 4, 5 and 7 hold
        // defaults, so unboxing them works even when the call leaves them unset.
        object[] obj = new object[11]
        {
            sizeF,
            image,
            color,
            null,
            default(int),
            default(int),
            null,
            default(System.Drawing.SizeF),
            null,
            null,
            null
        };

        BridgeInvoker invoker = Resources.GetInvoker();
        Stream stream = Resources.OpenResource();
        try
        {
            return (bool)invoker.InvokeFunction(stream, "a>Pk41,CUG", obj);
        }
        finally
        {
            // The outputs are copied in finally, so the out parameters are read back from the
            // array even when the invoked function throws.
            svgCharacterIds = (string[])obj[3];
            firstCount = (int)obj[4];
            secondCount = (int)obj[5];
            svgViewPortInfo = (FontSpec)obj[6];
            viewBox = (System.Drawing.SizeF)obj[7];
            points = (System.Drawing.PointF[])obj[8];
            svgHostColor = (ArgbColor)obj[9];
            grayscaleColor = (ArgbColor)obj[10];
        }
    }

    public virtual PaperSettings RasterizeImage(SelneNo.ImageOptionsBase imageOptionsBase, SelneNo.Rectangle size, ShapeGroup2 list)
    {
        SelneNo.ImageOptions.VectorRasterizationOptions vectorRasterizationOptions = imageOptionsBase.VectorRasterizationOptions;
        SelneNo.Rectangle rectangleL = size;
        ShapeGroup2 list1 = list;
        PaperSettings emqResult = this.Rasterize(vectorRasterizationOptions, rectangleL, list1);
        return emqResult;
    }

    protected static void CallExternalWrite(PaperSettings emqResult, SelneNo.Image image, ArgbColor fpcL)
    {
        object[] objArray = new object[3]
        {
            emqResult,
            image,
            fpcL
        };

        BridgeInvoker invoker = Resources.GetInvoker();
        Stream stream = Resources.OpenResource();
        invoker.InvokeAction(stream, "JMo>B1,CU6", objArray);
    }

    protected virtual void NormalizePageSize(SelneNo.ImageOptions.VectorRasterizationOptions vectorRasterizationOptions)
    {
        SelneNo.SizeF pageSize = vectorRasterizationOptions.PageSize;
        if ((pageSize.Width >= 0f) && (pageSize.Height >= 0f))
        {
            // A size is passed through ComputeAspectSize, together with the subclass's page size,
            // only when both sides are non-negative; a negative side skips that step.
            pageSize = SelneNo.ImageOptions.VectorRasterizationOptions.ComputeAspectSize(pageSize, this.GetPageSize());
        }

        // A remaining side of zero or less is an error only with DefinedByOptions positioning. For
        // example, width -1 under another positioning is left as it is.
        if (((pageSize.Width <= 0f) || (pageSize.Height <= 0f)) && (vectorRasterizationOptions.Positioning == SelneNo.ImageOptions.PositioningTypes.DefinedByOptions))
        {
            throw new ArgumentOutOfRangeException("VectorRasterizationOptions.PageSize", "The size of produced vector image is uncertain because Height and/or Width is equal to zero.\n                    Set correct PageWidth and PageHeight in RasterizatoinOptions for vector image.");
        }

        // The options object is written back only when the size changed.
        if (pageSize != vectorRasterizationOptions.PageSize)
        {
            vectorRasterizationOptions.PageSize = pageSize;
        }
    }

    protected virtual ShapeGroup2 BuildContainer(int borderColor, System.Drawing.SizeF size)
    {
        ShapeGroup2 list = new ShapeGroup2();
        
        ArgbColor colorL = new ArgbColor(borderColor);
        // A full-size rectangle filled with the colour is added when GradientMaxBrush is set and
        // the colour is not white, or when GradientDefaultBrush is set and the colour is not
        // empty. Otherwise the group is returned empty.
        if ((((this.renderFlags & RasterMode.GradientMaxBrush) != 0) && (colorL != ArgbColor.White)) || (((this.renderFlags & RasterMode.GradientDefaultBrush) != 0) && !colorL.IsEmpty()))
        {
            CompositeShape brush = CompositeShape.FromRectangle(new RectangleF(0f, 0f, size.Width, size.Height));
            brush.SetBrush(new SolidFill(colorL));
            list.AddChild(brush);
        }

        return list;
    }
}
