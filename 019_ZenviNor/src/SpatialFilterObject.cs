/*
 * Reads a spatial filter record into a CadSpatialFilter and registers it in the document's object
 * table. ReadBody decodes the handle, extended data, boundary points, clipping settings and matrix
 * values in stream order. Subclasses can add steps through the two empty hooks.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class SpatialFilterObject : DwgObjectReader
{
    private CadSpatialFilter spatialFilter;

    public SpatialFilterObject(CadSpatialFilter spatialFilter, AcDbObjectType objectType, DimensionData data)
        : base(spatialFilter, objectType, data)
    {
        this.spatialFilter = spatialFilter;
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        CadObjectList objectTable = document.GetObjectTable();
        objectTable.Add(spatialFilter);
    }

    public override void ReadBody()
    {
        long handle = GetHandle2();
        spatialFilter.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(spatialFilter.XdataContainer);
        // ReadPrefix and ReadSuffix do nothing here, and the integer read between them is
        // discarded.
        ReadPrefix();
        ReadInt();
        ReadSuffix();
        GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
        // The short count sets how many 2D boundary points follow; a count of zero or less adds
        // none.
        int pointCount = ReadShort();
        for (int index = 0; index < pointCount; index++)
        {
            Cad2DPoint cad2DPoint = new Cad2DPoint();
            ReadPoint2DInto(cad2DPoint);
            spatialFilter.PointDefinitions.Add(cad2DPoint);
        }
        Read3DPointInto(spatialFilter.ExtrusionDirection);
        // This point is read only to move past it and is not stored.
        Read3DPoint();
        spatialFilter.DisplayEnabledFlag = ReadShort();
        spatialFilter.FrontClippingPlaneFlag = ReadShort();
        // A distance follows only when the flag is exactly 1; for any other value no distance is
        // read.
        if (spatialFilter.FrontClippingPlaneFlag == 1)
        {
            spatialFilter.FrontClippingPlaneDistance = ReadDoubleField();
        }
        spatialFilter.BackClippingPlaneFlag = ReadShort();
        if (spatialFilter.BackClippingPlaneFlag == 1)
        {
            spatialFilter.BackClippingPlaneDistance = ReadDoubleField();
        }
        // Twenty-four doubles are appended to TransformationMatrices, after any entries already
        // there.
        for (int index = 0; index < 24; index++)
        {
            spatialFilter.TransformationMatrices.Add(ReadDoubleField());
        }
    }

    protected virtual void ReadPrefix()
    {
    }

    protected virtual void ReadSuffix()
    {
    }
}
