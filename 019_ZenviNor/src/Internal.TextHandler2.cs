/*
 * Turns a CGM circle command into 361 points sampled around its circumference, each transformed by
 * the matrix from CreateState with z set to zero. Depending on isCircle, it either only enlarges
 * the converter's bounds with those points, or builds a shape group from them and applies the
 * default line style.
 */
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
using ZenviNor.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Represents the generator for <see cref="CircleElement"/> command in DXF format
/// </summary>
internal sealed class TextHandler2 : CgmCommandBase
{
    /// <inheritdoc/>
    public override Dictionary<ClassCode, int> ClassCodeCounts() { return new Dictionary<ClassCode, int> { { ClassCode.GraphicalPrimitiveElements, 12 } }; }
    /// <inheritdoc/>
    public override ShapeGroup ConvertCircleElement(Command command, CgmRenderer converter, bool isCircle)
    {
        // Any other command type yields null.
        if (!(command is CircleElement _sourceCommand)) return null;
        // i runs from 0 to 360 inclusive, so the last sample ends back at the starting angle and
        // closes the outline. Before transformation, i = 90 lands at (cx, cy + radius).
        int _arcPointsCount = 360;
        var _matrix = CreateState(converter);
        List<Vector3D2> _ymiPoints = new List<Vector3D2>();
        double _cx = _sourceCommand.Center.X,
               _cy = _sourceCommand.Center.Y,
               _radius = _sourceCommand.Radius;

        for (int i = 0; i <= _arcPointsCount; i++)
        {
            double _x = ((Math.Cos(2 * Math.PI * i / _arcPointsCount) * _radius) + _cx),
                   _y = ((Math.Sin(2 * Math.PI * i / _arcPointsCount) * _radius) + _cy);

            Point3D _point3D = new Point3D(_x, _y, 0);
            _point3D.Transform(_matrix);
            _ymiPoints.Add(new Vector3D2(_point3D.X, _point3D.Y, _point3D.Z));
        }

        if (isCircle)
        {
            converter.ExpandBounds(_ymiPoints);
            // In the bounds-only pass nothing is returned to draw.
            return null;
        }

        var _plineResult = ShapeGroup.FromShapes(_ymiPoints.ToArray(), false);
        ApplyDefaultLineStyle(_plineResult, converter, command);
        return _plineResult;
    }
}
