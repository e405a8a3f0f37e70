using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Runtime.CompilerServices;
using global::System.Text;
using global::System.Threading.Tasks;
using global::Aspose.PSD.Extensions;
using GdiMatrix = global::System.Drawing.Drawing2D.Matrix;

#pragma warning disable 649

internal sealed class RotationMatrixFactory
{
    public RotationMatrixFactory()
    { }

    public static GdiMatrix CreateRotation( global::Aspose.PSD.PointF origin, global::Aspose.PSD.PointF target,
        global::Aspose.PSD.PointF reference )
    {
        double angle;
        var appendMatrix = 
            new GdiMatrix();
        // A target straight to the right, or a zero distance, gives the identity. From (0,0), a
        // target at (0,1) gives 90 degrees and one at (-1,0) gives 180.
        if (!(origin.X < target.X) || origin.Y != target.Y)
        {
            var ab = GeometryHelper2.Distance( origin, target );
            var ac = GeometryHelper2.Distance( origin, reference );
            if (ab > 0 && ac > 0)
            {
                var sin = target.Y - origin.Y;
                angle = Math.Asin( sin / ab );
                if (target.X < origin.X)
                    angle = Math.PI - angle;
                appendMatrix.RotateAt( (float)GeometryHelper2.RadiansToDegrees( angle ), origin.ToGdiPoint() );
            }
        }
        return appendMatrix;
    }
}
