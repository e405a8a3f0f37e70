/*
 * Base for CF2 text elements whose subclasses decide how text splits into lines. CreateStyle and
 * BuildPoints build the same placement matrix from the context, the element's upper-left corner
 * and rotation angle. They then give each line an extra vertical offset that grows by 1.5 times
 * the font size. CreateStyle turns each line into text shapes inside one group, while BuildPoints
 * gathers the text's points through a fresh renderer with no fill. Both must use matching
 * placement so shapes and points line up.
 */
using ZenviNor.FileFormats.CF2;
using System.Collections.Generic;

internal abstract class TextLayoutBase : CF2ElementRenderer
{
    public abstract List<string> SplitLines(CF2Image image);

    public override NodeBase5 CreateStyle(Cf2ImageRenderer renderer)
    {
        CF2OutputDescribing Entity = (CF2OutputDescribing)this.element;
        ShapeGroup group = new ShapeGroup();

        // The same matrix is built in BuildPoints; a change here must be mirrored there.
        Matrix4 tm = this.context
            * Matrix4.Translation(1, -1, 1)
            * Matrix4.Scaling(Entity.UpperLeftCorner.X, Entity.UpperLeftCorner.Y, 0)
            * Matrix4.RotationZ(Entity.RotationAngle);
        List<string> lines = this.SplitLines(renderer.CurrentImage());

        float vertInterval = 0;
        // Line spacing is 1.5 times the font size; font size 10 puts lines at offsets 0, 15 and
        // 30.
        float vertIntervalStep = Entity.FontSize * 1.5f;

        foreach (string str in lines)
        {
            group.AddChild(TextGeometryHelper.CreateTextShapes((CadPageRenderer)renderer,
                new TransformEntry(Entity.GetWidthFactor(), 0f), Entity.FontName, str, (double)Entity.FontSize, tm *
                Matrix4.Scaling(0, vertInterval, 0), true));
            vertInterval += vertIntervalStep;
        }
        return group;
    }

    public override List<Vector3D2> BuildPoints(CF2Image image)
    {
        CF2OutputDescribing Entity = (CF2OutputDescribing)this.element;

        List<Vector3D2> res = new List<Vector3D2>();

        Matrix4 tm = this.context
            * Matrix4.Translation(1, -1, 1)
            * Matrix4.Scaling(Entity.UpperLeftCorner.X, Entity.UpperLeftCorner.Y, 0)
            * Matrix4.RotationZ(Entity.RotationAngle);

        List<string> lines = this.SplitLines(image);

        float vertInterval = 0;
        float vertIntervalStep = Entity.FontSize * 1.5f;

        foreach (string str in lines)
        {
            // A new renderer with FillMode.None is created for the image on each line; the cast
            // requires it to be a CadPageRenderer.
            res.AddRange(TextGeometryHelper.CreateTextPoints((CadPageRenderer)new Cf2ImageRenderer(image, FillMode.None),
                Entity.FontName,
                str,
                (double)Entity.FontSize,
                true,
                tm *
                Matrix4.Scaling(0, vertInterval, 0)));
            vertInterval += vertIntervalStep;
        }

        return res;
    }
}
