/*
 * Mesh drawable that reads its geometry and fallback color from the MeshBuilder2 it is attached
 * to. GetPoints turns the container's flat weight array into points. The Color getter falls back
 * to the container's knot values when no color was set. Clone5 builds a copy bound to the same
 * container.
 */
using System.Collections.Generic;

sealed partial class DwfMeshDrawable : BoundedDrawable2
{
    protected override DrawableKind GetFlags()
    {
        return DrawableKind.Mesh;
    }

    public override ZenviNor.Color Color
    {
        get
        {
            var color = base.Color;
            if (color == ZenviNor.Color.Empty)
            {
                // Knot values are read as 0..1 channel fractions, and truncated rather than
                // rounded: 0.5 becomes (int)127.5 = 127. Null or fewer than three values leave the
                // color empty.
                float[] rd = ((MeshBuilder2)GetContainer()).GetKnots();
                if (rd != null)
                {
                    if (rd.Length >= 3)
                    {
                        int r = (int)(rd[0] * 255);
                        int g = (int)(rd[1] * 255);
                        int b = (int)(rd[2] * 255);
                        color = ZenviNor.Color.FromArgb(r, g, b);
                    }
                }
            }
            return color;
        }
    }

    internal override IDwfDrawableVisitor CreateRenderer()
    {
        return new PointListUtility();
    }

    public override List<ZenviNor.Primitives.Point3D> GetPoints()
    {
        List<ZenviNor.Primitives.Point3D> p = new List<ZenviNor.Primitives.Point3D>();

        var dw = (MeshBuilder2)GetContainer();
        // Three floats make one point, each with w = 1, and a trailing one or two values are
        // ignored, so 7 floats give 2 points.
        for (int i = 0; i < dw.GetWeights().Length / 3; i++)
        {
            p.Add(new ZenviNor.Primitives.Point3D(dw.GetWeights()[i * 3], dw.GetWeights()[i * 3 + 1], dw.GetWeights()[i * 3 + 2], 1));
        }

        return p;
    }

    internal override ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable Clone5()
    {
        DwfMeshDrawable dw = new DwfMeshDrawable(GetContainer() as MeshBuilder2);

        FillClone(dw);

        return dw;
    }
}
