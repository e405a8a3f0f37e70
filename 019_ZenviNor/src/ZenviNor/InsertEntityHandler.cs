/*
 * Measures an INSERT entity by converting it and returning the min and max corners of the rendered
 * container. Private helpers find an image clip boundary by following the ACAD application code
 * 360 handle through two dictionary lookups to a spatial filter, whose points are projected into
 * pixel space. LoadExternalBlock resolves a .dxf or .dwg path against the drawing's folder, loads
 * it and renders it with a nested CadRenderer that has drawing suppressed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.ImageOptions;

namespace ZenviNor
{
    internal sealed class InsertEntityHandler : EntityRendererBase
    {
        public override ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName GetEntityType() => CadEntityTypeName.INSERT;
        public override bool GetIsClosed() => true;

        public override List<Vector3D2> GetPoints(CadEntityBase e, CadRenderer i)
        {
            // The hard cast throws if Convert returns a non-null object that is not a
            // ContainerElement. A null or childless result makes the method return null.
            ContainerElement renderedEntity = (ContainerElement)Convert(e, i, i.CreateEntityInput(e));
            if (renderedEntity != null && renderedEntity.ChildCount() != 0)
            {
                // Seeding min high and max low lets Recalculate widen them to the children's
                // extent; the two points returned are the opposite corners.
                Vector3D2 min = new Vector3D2(double.MaxValue, double.MaxValue);
                Vector3D2 max = new Vector3D2(double.MinValue, double.MinValue);
                renderedEntity.Recalculate(ref min, ref max, null, false);
                return new List<Vector3D2> { min, max };
            }
            else
            {
                return null;
            }
        }

        private static List<Vector3D2> GetImageClipPoints(ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject insert, CadRenderer container)
        {
            CadApplicationCodes appCodes = insert.ApplicationCodesContainer.GetCodes(string.Empty, "ACAD");
            if (appCodes == null)
            {
                return null;
            }
            string dictorionaryId = string.Empty;
            foreach (CadCodeValue appCode in appCodes.CodesList)
            {
                // Only the first code 360 value is used as the dictionary handle; without one the
                // handle stays empty.
                if (appCode.Code == 360)
                {
                    dictorionaryId = appCode.Value;
                    break;
                }
            }
            // read related dictionary object
            string dictImageDictId = FindDictionaryValue(container, dictorionaryId, CadObjectTypeName.DICTIONARY, "ACAD_IMAGE_DICT");
            string imageObjectId = FindDictionaryValue(container, dictImageDictId, CadObjectTypeName.DICTIONARY, "ImageDef");

            foreach (CadBaseObject cadObj in container.GetEldeTix().Objects)
            {
                if (cadObj.TypeName == CadObjectTypeName.SPATIAL_FILTER && cadObj.ObjectHandle == imageObjectId)
                {
                    return ProjectSpatialFilter(cadObj as CadSpatialFilter, container.GetTransform(), container.GetRasterizationQuality());
                }
            }
            return null;

        }

        private static List<Vector3D2> ProjectSpatialFilter(ZenviNor.FileFormats.Cad.CadObjects.CadSpatialFilter spatialFilter, Matrix4 pixelWorldTransformation, RasterizationQualityValue rasterizationQuality)
        {
            // The first 12 values are copied for the Matrix4 constructor, so
            // TransformationMatrices must hold at least 12 entries or indexing throws.
            double[] transformationMatricesArray = new double[12];
            for (int i = 0; i < 12; i++)
            {
                transformationMatricesArray[i] = spatialFilter.TransformationMatrices[i];
            }
            Matrix4 transformationMatrix = new Matrix4(transformationMatricesArray, false);
            List<Vector3D2> target = new List<Vector3D2>();
            List<Cad2DPoint> workingTargetPoints = spatialFilter.PointDefinitions;
            // Two points are treated as opposite corners and expanded to four in the order
            // (min,min), (min,max), (max,max), (max,min). For example, (5,1) and (2,4) become
            // (2,1), (2,4), (5,4), (5,1).
            if (workingTargetPoints.Count == 2) // generate bounding box points
            {
                double min_x = Math.Min(workingTargetPoints[0].X, workingTargetPoints[1].X);
                double min_y = Math.Min(workingTargetPoints[0].Y, workingTargetPoints[1].Y);
                double max_x = Math.Max(workingTargetPoints[0].X, workingTargetPoints[1].X);
                double max_y = Math.Max(workingTargetPoints[0].Y, workingTargetPoints[1].Y);
                workingTargetPoints = new List<Cad2DPoint>() { new Cad2DPoint(min_x, min_y), new Cad2DPoint(min_x, max_y), new Cad2DPoint(max_x, max_y), new Cad2DPoint(max_x, min_y) };
            }
            // Each point is projected with z = 0 through the pixel transform multiplied by the
            // filter's own matrix.
            Matrix4 pixelToModel = pixelWorldTransformation * transformationMatrix;
            foreach (Cad2DPoint pt in workingTargetPoints)
            {
                target.Add(EntityRendererBase.ProjectPoint(pt.X, pt.Y, 0, pixelToModel, rasterizationQuality));
            }

            return target;
        }

        private static string FindDictionaryValue(CadRenderer container, string dictionaryId, CadObjectTypeName objectTypeName, string attributeName)
        {
            foreach (CadBaseObject cadDict in container.GetEldeTix().Objects)
            {
                if (cadDict.TypeName == objectTypeName)
                {
                    // The cast assumes objects with the requested type name are CadDictionary. A
                    // match needs the handle, the entry and the Cad360 attribute together;
                    // otherwise the empty string comes back.
                    ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionary cadObjectDictionary = (ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionary)cadDict;
                    CadEntityAttribute attr;
                    string value;
                    if (cadObjectDictionary.ObjectHandle == dictionaryId && cadObjectDictionary.TryGetValue(attributeName, out attr, out value) && attr == CadEntityAttribute.Cad360)
                    {
                        return value;
                    }
                }
            }
            return string.Empty;
        }

        private static ZenviNor.VisitableNode2 LoadExternalBlock(string cadImgPath, CadRenderer container, string dictImageFileName)
        {
            // The extension is lower-cased, so .DXF and .Dwg are accepted too; a null or empty
            // name returns null.
            if (string.IsNullOrEmpty(dictImageFileName) || (!string.Equals(Path.GetExtension(dictImageFileName).ToLower(), ".dxf") && !string.Equals(Path.GetExtension(dictImageFileName).ToLower(), ".dwg")))
            {
                return null;
            }
            if (!Path.IsPathRooted(dictImageFileName))
            {
                dictImageFileName = Path.Combine(Path.GetDirectoryName(cadImgPath) ?? string.Empty, dictImageFileName);
            }

            // If the resolved path is missing, the bare file name in the drawing's own folder is
            // tried next.
            if (!File.Exists(dictImageFileName))
            {
                dictImageFileName = Path.Combine(Path.GetDirectoryName(cadImgPath) ?? string.Empty, Path.GetFileName(dictImageFileName));
            }

            // try find it on his name
            if (File.Exists(dictImageFileName))
            {
                // The loaded drawing is disposed when the using block ends. The renderer takes the
                // container's options, falling back to default DXF R11 rasterization options, and
                // the first child of GetOptions is returned.
                using (EldeTix dictImage = (ZenviNor.FileFormats.Cad.EldeTix)ZenviNor.Image.Load(dictImageFileName))
                {
                    // read this image same way we read original
                    CadRenderer handler = new CadRenderer(dictImage, default(FillMode), container);
                    handler.useCtbPlacement = false;
                    handler.SetDrawingSuppressed(true);
                    handler.Initialize(container.GetOptions2() ?? FormatHandlerRegistry2.CreateOptions(FileFormat.DXFCadR11, new ZenviNor.ImageOptions.CadRasterizationOptions()), 0);
                    if (handler.GetOptions() != null && handler.GetOptions().ChildCount() > 0)
                        return (ZenviNor.VisitableNode2)handler.GetOptions()[0];
                    return null;
                }
            }

            return null;
        }
    }
}
