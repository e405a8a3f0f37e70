/*
 * Writes a raster image definition's fields in a fixed sequence, then finishes through
 * OnInitialize, which runs OnUpdate before the base step. Strings bypass the base writer and go to
 * AddStringValue.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class HeaderWriter2 : RasterImageDefEntity
{
    public override void Close()
    {
        InitializeDataList();
        WriteXData(rasterImageDef.XdataContainer);
        WriteInteger(rasterImageDef.Numreactors);
        GetObjectReader().WriteBit(true);
        GetObjectReader().WriteStorageFlag(rasterImageDef.StorageFlag);
        WriteInteger(0);
        Cad2DPoint vector2DPoint = new Cad2DPoint()
        {
            X = rasterImageDef.ImageSizeU,
            Y = rasterImageDef.ImageSizeV
        };
        WritePoint2DCoords(vector2DPoint);
        WriteString(rasterImageDef.FileName);
        WriteFlag(rasterImageDef.IsLoaded);
        WriteByte((byte)rasterImageDef.ResolutionUnits);
        Cad2DPoint vector2DPoint1 = new Cad2DPoint()
        {
            X = rasterImageDef.DefaultSize1PixelU ?? default(double),
            Y = rasterImageDef.DefaultSize1PixelV ?? default(double)
        };
        WritePoint2DCoords(vector2DPoint1);
        OnInitialize();
    }

    public override void WriteString(string value)
    {
        AddStringValue(value);
    }

    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
