/*
 * Reads one DWG object's body into a RapidRtRenderSettings and registers that object with the
 * document. ReadBody fills the settings field by field from the bit stream, then ReadTail gathers
 * the trailing object references as reactors. ReadExtraData picks the soft owner from those
 * reactors, and ReadCommonData adds the settings to the object table. The settings instance passed
 * to the constructor is also handed to the base reader and kept here, so every read lands in the
 * object that gets registered.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class DwgReactorObject : DwgObjectReader
{
    private readonly RapidRtRenderSettings renderSettings;
    private List<HandleEntry> reactors;

    public DwgReactorObject(RapidRtRenderSettings settings, AcDbObjectType objectType, DimensionData data)
        : base(settings, objectType, data)
    {
        this.renderSettings = settings;
        this.SetReactors(new List<HandleEntry>());
    }

    public override void ReadBody()
    {
        // The handle is stored as upper-case hexadecimal text, so 255 becomes "FF".
        long alignedHandle = (long) this.GetHandle2();
        this.renderSettings.ObjectHandle = alignedHandle.ToString("X");
        this.ReadExtendedData(this.renderSettings.XdataContainer);
        this.GetHelpReader().__na8c07b4a13cb67cb80e58eac();
        // Numreactors is only stored; ReadTail bounds its loop by stream position, not by this
        // count.
        this.renderSettings.Numreactors = this.ReadInt();
        this.GetHelpReader().__nafba8b74e603200b51aadd67();
        this.GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
        // Everything that follows comes from one stream in a fixed order, so reordering, adding or
        // dropping a read shifts every later value.
        this.renderSettings.SetSampleCount(this.ReadInt());
        this.renderSettings.SetOutputFolder(this.ReadText());
        this.renderSettings.SetEnableShadows(this.ReadBit());
        this.renderSettings.SetEnableReflections(this.ReadBit());
        this.renderSettings.SetEnableRefraction(this.ReadBit());
        this.renderSettings.SetUseGlobalIllumination(this.ReadBit());
        this.renderSettings.SetBackground(this.ReadText());
        this.renderSettings.SetEnvironment(this.ReadText());
        this.renderSettings.SetMaxBounces(this.ReadInt());
        this.renderSettings.SetQuality(this.ReadInt());
        this.renderSettings.SetShadowMode(this.ReadShort());
        this.renderSettings.SetThreadCount(this.ReadInt());
        this.renderSettings.SetToneMapping(this.ReadInt());
        this.renderSettings.SetFilterType(this.ReadShort());
        this.renderSettings.SetDisplayMode(this.ReadShort());
        this.renderSettings.SetGamma(this.ReadDoubleField());
        this.renderSettings.SetBrightness(this.ReadDoubleField());
        this.renderSettings.SetEnableDenoise(this.ReadBit());
        this.ReadTail();
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        foreach (HandleEntry entry in this.GetReactors())
        {
            // Only entries with code 4 count, and SoftOwner is set only while it is empty, so the
            // first such handle wins.
            if (entry.GetCode() != 4)
                continue;
            if (string.IsNullOrEmpty(this.renderSettings.SoftOwner))
            {
                long handle = entry.GetHandle();
                this.renderSettings.SoftOwner = handle.ToString("X");
            }
        }
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add((CadBaseObject) this.renderSettings);
    }

    protected List<HandleEntry> GetReactors()
    {
        return this.reactors;
    }

    protected void SetReactors(List<HandleEntry> value)
    {
        this.reactors = value;
    }

    protected virtual void OnWritingFields()
    {
    }

    protected override void ReadTail()
    {
        // Appends object references to the reactor list until the position reaches 24 below the
        // stream's czfd() value; the list is only added to here.
        while (this.GetPosition() < this.GetStream().czfd() - 24L)
        {
            this.GetReactors().Add(this.ReadObjectRef());
        }
    }
}
