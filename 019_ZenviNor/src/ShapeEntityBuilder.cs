/*
 * Turns a SHAPE entity into drawable path geometry using the loaded SHX fonts. Convert finds the
 * shape's outline in one of two ways: by name, searching the fonts of every SHX text style, or by
 * index, in the font of the style whose handle matches the entity. It then scales the outline by
 * size and font unit multiplier, rotates it about Z and adds one path per polyline to a
 * dashed-line node. Any lookup that finds nothing makes Convert return null.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class ShapeEntityBuilder : EntityRendererBase
{
    [global::System.Runtime.CompilerServices.SpecialName]
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.SHAPE;
    }

    public override NodeBase5 Convert(CadEntityBase cadObject, CadRenderer cadFont, TransformEntry imgOptions)
    {
        // With no SHX fonts loaded, there is nothing to look a shape up in.
        if (cadFont.shxFonts == null || cadFont.shxFonts.Length == 0)
            return null;
        
        var cadShape = (CadShape) cadObject;
        PolylineBounds shape;
        Matrix4 textTransformMatrix;
        byte multiplayForUnit;

        var entity = DashPatternHelper.CreateLineWithDashes(imgOptions, cadShape.LineTypeName, cadShape.LayerName, cadShape.LineScale, cadFont);
        textTransformMatrix = cadFont.GetTransform();
        shape = null;
        multiplayForUnit = 1;
        var shxFonts = cadFont.shxFonts;

        if (!string.IsNullOrEmpty(cadShape.Name))
        {
            var shapeName = cadShape.Name;
            foreach (var cadTableStyleShxType in GetShxStyles(cadFont.GetEldeTix().Styles, string.Empty))
            {
                // The inner break only leaves the font loop; this check stops the style loop once
                // a shape is found.
                if (shape != null) break;
                foreach (var cadShxFont in shxFonts)
                {
                    // On this path, style and font names are compared case-insensitively.
                    if (cadTableStyleShxType.PrimaryFontName.ToLower() == cadShxFont.GetName().ToLower())
                    {
                        shape = cadShxFont.GetLinetypeByName(shapeName,1.0, 1.0);
                        if (shape!=null)
                        {
                            multiplayForUnit = cadShxFont.GetDefinition().GetUnitMultiplier();
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            var shapeIndex = (uint) cadShape.ShapeIndex;
            // GetShxStyles returns only the style whose handle matches or, failing that, every SHX
            // style; the first one is used.
            var styles = GetShxStyles(cadFont.GetEldeTix().Styles, cadShape.StyleHandle);
            if (styles.Count == 0) return null;
            var style = styles[0].PrimaryFontName;
            foreach (var cadShxFont in shxFonts)
            {
                // Unlike the named path, this comparison is case-sensitive.
                if (cadShxFont.GetName() == style)
                {
                    shape = cadShxFont.GetLinetype(shapeIndex, 1.0, 1.0);
                    if (shape != null)
                    {
                        multiplayForUnit = cadShxFont.GetDefinition().GetUnitMultiplier();
                        break;
                    }
                }
            }
        }
        
        if (shape == null)
            return null;
        
        var position = cadFont.GetPageOffset() + new Vector3D2(cadShape.InsertionPoint.X, cadShape.InsertionPoint.Y, cadShape.InsertionPoint.Z);
        // Font units scale the size: for example, Size 2.5 with multiplier 1 gives 2.5 on each
        // axis.
        var textScaler = cadShape.Size * multiplayForUnit;
        var rotation = cadShape.RotationAngle;
        // This negated insertion position is passed, with the page offset, to OffsetPoints for
        // each polyline.
        var zeroOffset = new Vector3D2() - position;

        textTransformMatrix *= Matrix4.Translation(textScaler, textScaler, textScaler);
        textTransformMatrix *= Matrix4.RotationZ(rotation);

        foreach (var shapeVertices in shape.GetPolylines())
        {
            var transformedShape = LineEntityConverter2.OffsetPoints(shapeVertices, zeroOffset, cadFont.GetPageOffset(), textTransformMatrix);
            var spline = new PathGeometry3();
            spline.AddPolyline(transformedShape.ToArray());
            entity.AddChild(spline);
        }

        return entity;
    }

    /// <summary>
    /// Always returns null for shapes.
    /// </summary>
    public override List<Vector3D2> GetPoints(CadEntityBase cadObject, CadRenderer fonts)
    {
        return null;
    }

    /// <summary>
    /// A handle match returns a one-item list at once, dropping any styles already collected.
    /// Otherwise, a style is kept when bit 0 of StyleFlag is set and its font name ends in .shx in
    /// any case.
    /// </summary>
    private static List<CadStyleTableObject> GetShxStyles(CadStylesList cadStylesList, string style)
    {
        var styles = new List<CadStyleTableObject>();
        foreach (var cadStyleTable in cadStylesList)
        {
            var cadTableStyleShxType = cadStyleTable;
            if (cadTableStyleShxType.ObjectHandle == style)
                return new List<CadStyleTableObject>{cadTableStyleShxType};
            if ((cadTableStyleShxType.StyleFlag & 1) == 1)
            {
                if (cadTableStyleShxType.PrimaryFontName.ToLower().EndsWith(".shx"))
                    styles.Add(cadTableStyleShxType);
            }
        }

        return styles;
    }
}
