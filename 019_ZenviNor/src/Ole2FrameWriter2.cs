/*
 * Writes an OLE2 frame entity. The output is the version, a header hook, a length, then for
 * version 2 only a space code, four corners, extents and a tile descriptor, and after that the
 * binary payload and a trailer hook. Both hooks are empty here so that subclasses can add data.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;

internal class Ole2FrameWriter2 : EntityHandlerBase
{
    protected readonly CadOle2Frame ole2Frame;

    public Ole2FrameWriter2(BitWriter5 cadStreamReader, CadOle2Frame cadOleObject, DimensionData offsetController) : base(cadStreamReader, cadOleObject, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.OLE2FRAME, offsetController)
    {
        this.ole2Frame = cadOleObject;
    }

    protected override bool HasExtraData()
    {
        this.WriteSmallInt(this.ole2Frame.VersionNumber);

        this.WriteFrameHeaderExtras();

        // For version 2 the written length is BinaryDataLength2 plus 106, so 500 becomes 606.
        // Other versions write the length unchanged.
        int plusVar = this.ole2Frame.VersionNumber == 2 ? this.ole2Frame.BinaryDataLength2 + 106 : this.ole2Frame.BinaryDataLength2;

        this.WriteInteger(plusVar);

        if (this.ole2Frame.VersionNumber == 2)
        {
            switch (this.ole2Frame.SpaceMode)
            {
                case CadEntitySpaceMode.ModelSpace:
                    this.WriteShortFlagged((short)0x5580); //21888
                    break;
                case CadEntitySpaceMode.PaperSpace:
                    this.WriteShortFlagged((short)0x5581); //21889
                    break;
                default:
                    // This returns false after the version, header extras and length are already
                    // written, with no payload or trailer following.
                    return false;
            }
            this.WritePoint3DCoords(this.ole2Frame.UpperLeftCorner);
            this.WritePoint3DCoords(this.ole2Frame.UpperRightCorner);
            this.WritePoint3DCoords(this.ole2Frame.LowerRightCorner);
            this.WritePoint3DCoords(this.ole2Frame.LowerLeftCorner);
            this.WriteInt64(this.ole2Frame.Extents);
            this.WriteInt64(this.ole2Frame.TileModeDescriptor);
        }
        // BinaryData is written for every version, and its size is not checked against
        // BinaryDataLength2.
        this.WriteBytes(this.ole2Frame.BinaryData);

        this.WriteFrameTrailerExtras();

        return true;
    }

    public override void WriteString(string source)
    {
        this.WriteStringField(source);
    }

    protected virtual void WriteFrameHeaderExtras()
    {
    }

    protected virtual void WriteFrameTrailerExtras()
    {
    }
}
