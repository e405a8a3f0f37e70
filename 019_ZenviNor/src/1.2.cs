/*
 * Creates new IFC type and entity objects, wraps a raster image for partial pixel and raw-data
 * reads, and handles one document record. The factories each build a new instance of one IFC2X3,
 * IFC4 or IFC4X3 class and return it through IIfcTypeProvider or IEntityProvider2.
 * RasterImageLoader passes every read to its wrapped RasterImage and records whether disposing the
 * loader also disposes that image. ElementStyleVisitor writes a one-byte marker with no value
 * payload, and when applied it resets the state's current buffer entry and makes the state
 * visible.
 */
using System;
/// <summary>
/// Each call runs a new expression, so callers never get back a shared type object.
/// </summary>
internal sealed class PresentationStyleSelect2X3Factory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPresentationStyleSelect2X3();
    }
}
internal sealed class IsothermalMoistureCapacity2X3Factory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcIsothermalMoistureCapacityMeasure2X3();
    }
}
internal sealed class MinuteInHour2X3Factory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMinuteInHour2X3();
    }
}
/// <summary>
/// Entity factories follow the same pattern as the type factories above but return IIfcEntity. The
/// 4X3 or 4 suffix matches the schema namespace of the created entity.
/// </summary>
internal sealed class ElectricDistributionBoard4X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcElectricDistributionBoard4X3();
    }
}
internal sealed class PipeFitting4X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPipeFitting4X3();
    }
}
internal sealed class TendonAnchor4X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTendonAnchor4X3();
    }
}
internal sealed class TankType4X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTankType4X3();
    }
}
internal sealed class RelAssociatesMaterial4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRelAssociatesMaterial4();
    }
}
internal sealed class FixedReferenceSweptAreaSolid4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFixedReferenceSweptAreaSolid4();
    }
}
internal sealed class ProtectiveDeviceTrippingUnitType4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcProtectiveDeviceTrippingUnitType4();
    }
}
internal sealed class ArbitraryOpenProfileDef4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcArbitraryOpenProfileDef4();
    }
}
internal sealed class Fan4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFan4();
    }
}
/// <summary>
/// Adapts a RasterImage to the Argb32 pixel and raw-data loader interfaces by passing every call on
/// to the wrapped image. disposeImage decides whether disposing the loader also disposes that
/// image.
/// </summary>
internal sealed class RasterImageLoader : ZenviNor.DisposableObject, ZenviNor.IRasterImageArgb32PixelLoader, ZenviNor.IRasterImageRawDataLoader {
    private ZenviNor.RasterImage image;
    private bool disposeImage;
    /// <summary>
    /// An image loaded from a stream or path is created here, so the loader owns it and disposes
    /// it.
    /// </summary>
    public RasterImageLoader(System.IO.Stream stream) {
        Initialize(ZenviNor.Image.Load(stream), true);
    }
    public RasterImageLoader(string path) {
        Initialize(ZenviNor.Image.Load(path), true);
    }
    /// <summary>
    /// With ownsImage false, the caller keeps the job of disposing rasterImage after the loader is
    /// gone.
    /// </summary>
    public RasterImageLoader(ZenviNor.RasterImage rasterImage, bool ownsImage) {
        Initialize(rasterImage, ownsImage);
    }
    public ZenviNor.RasterImage GetRasterImage() {
        return image;
    }
    public bool IsRawDataAvailable {
        get {
            return image.IsRawDataAvailable;
        }
    }
    public ZenviNor.RawDataSettings RawDataSettings {
        get {
            return image.RawDataSettings;
        }
    }
    public void LoadRawData(ZenviNor.Rectangle rectangle, ZenviNor.RawDataSettings rawDataSettings, ZenviNor.IPartialRawDataLoader rawDataLoader) {
        image.LoadRawData(rectangle, rawDataSettings, rawDataLoader);
    }
    public void LoadPartialArgb32Pixels(ZenviNor.Rectangle rectangle, ZenviNor.IPartialArgb32PixelLoader partialPixelLoader) {
        image.LoadPartialArgb32Pixels(rectangle, partialPixelLoader);
    }
    /// <summary>
    /// Only an owned image is disposed; a borrowed one is left to its caller.
    /// </summary>
    protected override void ReleaseManagedResources() {
        if (disposeImage) {
            image.Dispose();
        }
        base.ReleaseManagedResources();
    }
    /// <summary>
    /// Rejects a null source and any Image that is not a RasterImage. On rejection an owned source
    /// is disposed before rethrowing, so an image loaded by the path or stream constructor with the
    /// wrong type is not left open. A borrowed source is left untouched.
    /// </summary>
    private void Initialize(ZenviNor.Image source, bool ownsImage) {
        if (source == null) {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923351470));
        }
        try {
            ZenviNor.RasterImage rasterImage = source as ZenviNor.RasterImage;
            if (rasterImage == null) {
                throw new System.ArgumentException(ResourceStrings2.GetString(-923411230));
            }
            // Fields are assigned only after the type check passes, so a failed call leaves image
            // unset.
            image = rasterImage;
            disposeImage = ownsImage;
        } catch {
            if (ownsImage) {
                source.Dispose();
            }
            throw;
        }
    }
}
/// <summary>
/// A record identified by marker byte 116. It has no value after the marker.
/// </summary>
internal sealed class ElementStyleVisitor : RecordBase4 {
    /// <summary>
    /// Casts state to IRecordBuffer, so a state that does not also implement that interface throws
    /// InvalidCastException.
    /// </summary>
    public override void Accept(IDocumentState state) {
        ((IRecordBuffer)state).GetCurrent().Reset();
        state.SetVisible(true);
    }
    public override string GetName() {
        return RecordBase4.ToHexString(116);
    }
    /// <summary>
    /// The byte written here is the same 116 that GetName formats, so the record's name and its
    /// written marker agree.
    /// </summary>
    public override void WriteMarker(ExtendedBinaryWriter writer) {
        writer.WriteByte(116);
    }
    /// <summary>
    /// Empty because nothing follows the marker.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 holder) {
    }
}
