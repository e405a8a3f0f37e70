/*
 * Helper mappings between CAD entity type names and entity objects. GetEntityTypeName gives a
 * resource display string for a handful of entity types. CreateEntity builds empty instances for
 * the three types that need their own class. AdoptEntity converts or adjusts a finished entity
 * before it is used.
 */
using System.Text;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

internal static class CadEntityHelper
{
    /// <summary>
    /// Returns an empty string when the object is not a CadEntityBase or its type has no case here.
    /// ARC and CIRCLE share one string.
    /// </summary>
    public static string GetEntityTypeName(CadObjectBase cadObjectBase)
    {
        if (cadObjectBase is CadEntityBase entityBase)
        {
            switch (entityBase.TypeName)
            {
                case CadEntityTypeName.INSERT:
                    return ResourceStrings2.GetString(-923319352);
                case CadEntityTypeName.ATTRIB:
                    return ResourceStrings2.GetString(-923319441);
                case CadEntityTypeName.LINE:
                    return ResourceStrings2.GetString(-923318845);
                case CadEntityTypeName.POINT:
                    return ResourceStrings2.GetString(-923318601);
                case CadEntityTypeName.ARC:
                case CadEntityTypeName.CIRCLE:
                    return ResourceStrings2.GetString(-923319506);
                case CadEntityTypeName.ATTDEF:
                    return ResourceStrings2.GetString(-923319440);
                case CadEntityTypeName.LWPOLYLINE:
                    return ResourceStrings2.GetString(-923318868);
                case CadEntityTypeName.TEXT:
                    return ResourceStrings2.GetString(-923319441);
                case CadEntityTypeName.POLYLINE:
                    return ResourceStrings2.GetString(-923318666);
                case CadEntityTypeName.VERTEX:
                    return ResourceStrings2.GetString(-923318513);
                case CadEntityTypeName.VIEWPORT:
                    return ResourceStrings2.GetString(-923313935);
                case CadEntityTypeName.DIMENSION:
                    return ResourceStrings2.GetString(-923319091);
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Only DIMENSION, POLYLINE and VERTEX produce an object, and every other type returns null, so
    /// callers must check for null.
    /// </summary>
    public static CadEntityBase CreateEntity(CadEntityTypeName entityType)
    {
        switch (entityType)
        {
            case CadEntityTypeName.DIMENSION:
                return new CadDimensionBaseR12();
            case CadEntityTypeName.POLYLINE:
                return new CadPolyline();
            case CadEntityTypeName.VERTEX:
                return new Cad3DVertex();
        }
        return null;
    }

    /// <summary>
    /// A dimension is replaced by whatever AdoptToDimension returns, so callers must use the return
    /// value. A viewport is adjusted in place and the same instance is returned, and any other
    /// entity passes through unchanged.
    /// </summary>
    public static CadEntityBase AdoptEntity(CadEntityBase entity)
    {
        switch (entity.TypeName)
        {
            case CadEntityTypeName.DIMENSION:
                return ((CadDimensionBaseR12)entity).AdoptToDimension();
            case CadEntityTypeName.VIEWPORT:
                var viewport = (CadViewport)entity;
                viewport.Adopt();
                return viewport;
            default:
                return entity;
        }
    }
}
