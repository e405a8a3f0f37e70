/*
 * Reads a sky light background object into a CadSkyLightBackGround. ReadBody takes the header
 * fields and class version, then ReadTail gathers every remaining object reference into the
 * reactors list. ReadExtraData later resolves those handles against the document to fill the soft
 * owner and sun handle. ReadCommonData adds the object to the document's object table.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class SkyLightBackgroundWriter : DwgObjectReader
{
    private readonly CadSkyLightBackGround skyLightBackground;
    private List<HandleEntry> reactors;

    public SkyLightBackgroundWriter(CadSkyLightBackGround cadObject, AcDbObjectType dxfType, DimensionData acDbFile)
        : base(cadObject, dxfType, acDbFile)
    {
        this.skyLightBackground = cadObject;
        // Starts with an empty list so ReadTail can add to it directly.
        this.SetReactors(new List<HandleEntry>());
    }

    public override void ReadBody()
    {
        this.skyLightBackground.ObjectHandle = this.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        this.ReadExtendedData(this.skyLightBackground.XdataContainer);
        this.GetHelpReader().ReadReserved();
        this.skyLightBackground.Numreactors = this.ReadInt();
        // The XDictionary and storage flags are read only to advance the stream; their values are
        // discarded.
        this.GetHelpReader().ReadXDictionaryMissing();
        this.GetHelpReader().ReadStorageFlag();

        this.skyLightBackground.SetClassVersion(this.ReadInt());
        this.ReadTail();
    }

    public override void ReadExtraData(EntityCollection document)
    {
        foreach (HandleEntry handle in this.GetReactors())
        {
            long id = this.ComputeRelativeHandle(handle);
            // While IsSoftOwnerSet reports false, any handle that resolves to a document object is
            // written as the soft owner, in list order.
            if (!this.skyLightBackground.IsSoftOwnerSet)
            {
                var obj = document.FindByHandle(id);
                if (obj != null)
                {
                    this.skyLightBackground.SoftOwner = obj.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
                }
            }

            // Handles with code 5 set the sun handle only if they resolve to a CadSunObject2.
            if (handle.GetCode() == 5)
            {
                var obj = document.FindByHandle(id) as CadSunObject2;
                if (obj != null)
                {
                    this.skyLightBackground.SetSunHandle(obj.GetHandle2().ToString(ResourceStrings2.GetString(-923316904)));
                }
            }
        }
    }

    public override void ReadCommonData(CadDocument2 semanticDocument)
    {
        semanticDocument.GetObjectTable().Add(this.skyLightBackground);
    }

    protected List<HandleEntry> GetReactors()
    {
        return this.reactors;
    }

    protected void SetReactors(List<HandleEntry> value)
    {
        this.reactors = value;
    }

    protected override void ReadTail()
    {
        // Handles are read until fewer than 24 bits remain, so their count comes from the stream
        // length, not from Numreactors.
        while (this.GetPosition() < this.GetStream().GetBitLength() - 24)
        {
            this.GetReactors().Add(this.ReadObjectRef());
        }
    }
}
