/*
 * Maps each CAD object kind to the class that handles it: every Create method builds a new handler
 * from the given stream container, object and DimensionData, passed through unchanged, while
 * CreateReader wraps the factory's own stream for header reading.
 */
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class EntityReaderFactory : CadObjectFactory3
{
    public override CadHeaderReader3 CreateReader()
    {
        // The wrapped stream is cast to System.IO.Stream and combined with GetEldeTix() and the
        // shared readContext.
        return new CadHeaderStreamReader((System.IO.Stream)this.wrappedStream, this.GetEldeTix(), this.readContext);
    }

    public override CadObjectRecord3 CreateAttDef(BitWriter5 streamContainer, CadAttDef attDef, DimensionData anonymizeTextDelegate)
    {
        // Attribute definitions go to TextEntityProcessor and attributes to CadMTextWriter, so the
        // two kinds use different handler classes.
        return new TextEntityProcessor(streamContainer, attDef, anonymizeTextDelegate);
    }

    public override CadObjectRecord3 CreateAttrib(BitWriter5 streamContainer, CadAttrib att, DimensionData anonymizeTextDelegate)
    {
        return new CadMTextWriter(streamContainer, att, anonymizeTextDelegate);
    }

    public override CadObjectRecord3 CreateMLineStyle(BitWriter5 streamContainer, CadMLineStyleObject objectToVectorize, DimensionData anonymizeTextDelegate)
    {
        return new MLineStyleWriter(streamContainer, objectToVectorize, anonymizeTextDelegate);
    }

    public override CadObjectRecord3 CreateDetailViewStyle(BitWriter5 streamContainer, DetailViewStyle detailViewStyle, DimensionData anonymizeTextDelegate)
    {
        // Detail and section view styles use the separate DefaultsApplier and DefaultsApplier2
        // classes.
        return new DefaultsApplier(streamContainer, detailViewStyle, anonymizeTextDelegate);
    }

    public override CadObjectRecord3 CreateMText(BitWriter5 streamContainer, CadMText mText, DimensionData anonymizeTextDelegate)
    {
        return new BackgroundFillEntryWriter(streamContainer, mText, anonymizeTextDelegate);
    }

    public override CadObjectRecord3 CreateSectionViewStyle(BitWriter5 streamContainer, CadSectionViewStyle tableEntry, DimensionData anonymizeTextDelegate)
    {
        return new DefaultsApplier2(streamContainer, tableEntry, anonymizeTextDelegate);
    }
}
