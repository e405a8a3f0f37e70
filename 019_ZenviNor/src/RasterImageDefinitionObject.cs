/*
 * Reads and writes a raster image definition object through the CadRasterImageDef it holds. On
 * reading, ReadBody stores the handle, extended data and reactor count, then calls HasExtendedData
 * for the image fields. ReadExtraData then turns the referenced handles into the soft owner and
 * reactor list. On writing, Process emits the same prefix with zero reactors and a false flag,
 * then HasExtraData writes the image fields. ApplyObjectHandle binds an existing definition for
 * writing and parses its handle as hexadecimal.
 */
using AcDbObjectType = ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType;
using CadBaseObject = ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject;
using CadOwnedObjectBase = ZenviNor.FileFormats.Cad.CadObjects.CadOwnedObjectBase;
using CadRasterImageDef = ZenviNor.FileFormats.Cad.CadObjects.CadRasterImageDef;
using Cad2DPoint = ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint;

internal class RasterImageDefinitionObject : CadEntityHandler2
{
    private CadRasterImageDef rasterImageDef;

    public RasterImageDefinitionObject(
      CadRasterImageDef rasterImageDef,
      AcDbObjectType acDbObjectType,
      DimensionData dimensionData)
      : base(null, acDbObjectType, dimensionData)
    {
      SetRasterImageDef(rasterImageDef);
    }

    protected CadRasterImageDef GetRasterImageDef() => this.rasterImageDef;

    protected void SetRasterImageDef(CadRasterImageDef cadRasterImageDef) => this.rasterImageDef = cadRasterImageDef;

    public override void ReadCommonData(CadDocument2 document)
    {
        // The definition is added to the document's object table only when this object is enabled.
        if (IsEnabled())
            document.GetObjectTable().Add((CadBaseObject)this.GetRasterImageDef());
    }

    public override void ReadBody()
    {
        long handle = this.GetHandle2();
        this.GetRasterImageDef().ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        this.ReadExtendedData(this.GetRasterImageDef().XdataContainer);
        this.GetHelpReader().ReadBeforeReactors();
        this.GetRasterImageDef().Numreactors = this.ReadInt();
        this.GetHelpReader().ReadAfterReactors();
        // The return value is ignored. The call is made for its side effect of reading the image
        // fields that follow the reactors.
        this.HasExtendedData();
    }

    public override void Process(BitWriter5 a)
    {
        this.reader.WriteXData(this.GetRasterImageDef().XdataContainer);
        this.GetHelpWriter().WriteBeforeReactors(0);
        this.reader.WriteInteger(0);
        this.GetHelpWriter().WriteAfterReactorsFlag(false);
        this.HasExtraData(a);
    }

    public override bool HasExtendedData()
    {
        // A leading integer is read and discarded. The writer puts 0 in its place.
        this.ReadInt();
        Cad2DPoint cad2DPoint1 = new Cad2DPoint();
        this.ReadPoint2DInto(cad2DPoint1);
        this.GetRasterImageDef().ImageSizeU = cad2DPoint1.X;
        this.GetRasterImageDef().ImageSizeV = cad2DPoint1.Y;
        this.GetRasterImageDef().FileName = this.ReadText();
        this.GetRasterImageDef().IsLoaded = this.ReadBit();
        this.GetRasterImageDef().ResolutionUnits = this.ReadByteValue();
        Cad2DPoint cad2DPoint2 = new Cad2DPoint();
        this.ReadPoint2DInto(cad2DPoint2);
        // The default pixel sizes are stored as nullable values. On writing, a missing value
        // becomes 0.
        this.GetRasterImageDef().DefaultSize1PixelU = new double?(cad2DPoint2.X);
        this.GetRasterImageDef().DefaultSize1PixelV = new double?(cad2DPoint2.Y);
        return true;
    }

    protected override bool HasExtraData(BitWriter5 a)
    {
        this.reader.WriteInteger(0);
        this.reader.WriteReal(this.GetRasterImageDef().ImageSizeU);
        this.reader.WriteReal(this.GetRasterImageDef().ImageSizeV);
        this.WriteText(this.GetRasterImageDef().FileName);
        // The loaded flag is written as false whatever IsLoaded holds.
        this.reader.WriteFlag(false);
        this.reader.WriteByte((byte)this.GetRasterImageDef().ResolutionUnits);
        kbs writer = this.reader;
        // GetValueOrDefault writes 0 when no pixel size is set.
        double? defaultSize1PixelU = this.GetRasterImageDef().DefaultSize1PixelU;
        double num1 = defaultSize1PixelU.GetValueOrDefault();
        writer.WriteReal(num1);
        kbs writer1 = this.reader;
        double? defaultSize1PixelV = this.GetRasterImageDef().DefaultSize1PixelV;
        double num2 = defaultSize1PixelV.GetValueOrDefault();
        writer1.WriteReal(num2);
        return true;
    }

    public override void ReadExtraData(EntityCollection a)
    {
        foreach (HandleEntry entry in this.GetReferences())
        {
            long handle = this.ComputeRelativeHandle(entry);
            // Each handle goes to SoftOwner while IsSoftOwnerSet reports false, and to Reactors
            // once it reports true.
            if (!this.GetRasterImageDef().IsSoftOwnerSet)
                this.GetRasterImageDef().SoftOwner = handle.ToString(ResourceStrings2.GetString(-923316904));
            else
                this.GetRasterImageDef().Reactors.Add(handle.ToString(ResourceStrings2.GetString(-923316904)));
        }
    }

    internal override string ReadText() => this.ReadLabel();

    internal override void WriteText(string a) => this.WriteLabel(a);

    public override void ApplyObjectHandle(CadOwnedObjectBase cadOwnedObjectBase)
    {
        // ObjectHandle must be hexadecimal text. Any other text makes long.Parse throw a
        // FormatException.
        this.SetHandle(long.Parse(cadOwnedObjectBase.ObjectHandle, System.Globalization.NumberStyles.HexNumber));
        this.SetRasterImageDef((CadRasterImageDef)cadOwnedObjectBase);
    }

    public override CadOwnedObjectBase GetOwnerObject() => this.GetRasterImageDef();
}
