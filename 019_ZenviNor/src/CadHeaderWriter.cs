/*
 * Reads drawing header variables from a bit stream into the header's property table.
 * ReadHeaderBody copies the payload out of the raw header bytes into a bit vector. ReadVersionInfo
 * then reads a count, opens the optional string buffer and creates the record accessor. Text
 * values come from that string buffer through a running index, and handle references come from the
 * record accessor. The Read overrides add their properties in a fixed sequence, so that sequence
 * must match the layout of the stream.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using CadConsts = ZenviNor.FileFormats.Cad.CadConsts;
using CadParameters = ZenviNor.FileFormats.Cad.CadParameters;

internal class CadHeaderWriter : CadHeaderWriter3
{
    /// <summary>
    /// Created in ReadVersionInfo. ReadObjectRef and AddHandleReferenceProperty depend on it, so
    /// they must run after that method.
    /// </summary>
    private RecordAccessor recordAccessor;

    internal override string ReadText()
    {
        CompressedDataBuffer vt = GetColor();
        int num = GetColorIndex();
        // The post-increment returns the current entry and stores the next index. For example,
        // index 3 returns entry 3 and leaves 4 for the following call.
        string t = vt[num++];
        SetColorIndex(num);
        return t;
    }

    internal override HandleEntry ReadObjectRef()
    {
        return recordAccessor.ReadEntry();
    }

    protected override void AddHandleReferenceProperty(CadConsts.CadHeaderAttribute attrib, CadEntityAttribute valType)
    {
        List<CadParameters.CadParameter> param = new List<CadParameters.CadParameter>();
        // The empty list is registered under the attribute before the handle is read and is filled
        // afterwards.
        GetHeader().HeaderProperties.Add(attrib, param);
        HandleEntry entry = ReadObjectRef();
        long handle = entry.GetHandle();
        // The handle number is turned into text with a resource-supplied format before the
        // parameter is created.
        CadParameters.CadParameter item = CadParameterFactory.CreateParameter(valType, (object)handle.ToString(ResourceStrings2.GetString(-923316904)));
        param.Add(item);
    }

    protected override void ReadHeaderBody()
    {
        byte[] headerData = GetHeaderData();
        // The payload length is a 32-bit integer at byte 16. The payload itself starts at byte 24
        // when the encoding version is above 3, and at byte 20 otherwise.
        int PixelBufferSize = ByteConverter.ReadInt32At(headerData, 16);
        int s = GetEncoding().GetVersion() > 3 ? 24 : 20;
        // These checks keep Array.Copy in range. For example, with 100 header bytes and a start of
        // 24, a length of 76 is accepted and 77 throws.
        if (PixelBufferSize < 0 || s > headerData.Length || PixelBufferSize > headerData.Length - s)
        {
            throw new ArgumentOutOfRangeException(nameof(PixelBufferSize));
        }
        byte[] arr = new byte[PixelBufferSize];
        Array.Copy(headerData, s, arr, 0, PixelBufferSize);
        SetStream(ByteConverter.BitVectorFromBytes(arr, 0, null));
    }

    protected override void ReadVersionInfo()
    {
        int count = ReadCount();
        SetColor(new CompressedDataBuffer());
        // The bit at the last index tells whether a string buffer is present. The buffer is opened
        // at that same position.
        int lastIndex = count - 1;

        if (GetStream()[lastIndex])
        {
            GetColor().Open(GetStream(), lastIndex, GetEncoding());
            GetColor().ReadStrings();
        }

        // The record accessor is created over the same stream and count as the string buffer.
        CreateRecordAccessor(count);
    }

    protected override void ReadTextStyleSettings()
    {
        AddHandleReferenceProperty(CadConsts.CadHeaderAttribute.CMATERIAL, CadEntityAttribute.Cad005);
    }

    protected override void ReadDimensionTextSettings()
    {
        AddDoubleProperty(CadConsts.CadHeaderAttribute.DIMFXL, CadEntityAttribute.Cad040);
        AddDoubleProperty(CadConsts.CadHeaderAttribute.DIMJOGANG, CadEntityAttribute.Cad040);

        AddShortProperty(CadConsts.CadHeaderAttribute.DIMTFILL);
        AddColorProperty(CadConsts.CadHeaderAttribute.DIMTFILLCLR, CadEntityAttribute.Cad070);
    }

    protected override void ReadStyleRecords()
    {
        AddHandleReferenceProperty(CadConsts.CadHeaderAttribute.DIMLTYPE, CadEntityAttribute.Cad005);
        AddHandleReferenceProperty(CadConsts.CadHeaderAttribute.DIMLTEX1, CadEntityAttribute.Cad005);
        AddHandleReferenceProperty(CadConsts.CadHeaderAttribute.DIMLTEX2, CadEntityAttribute.Cad005);
    }

    protected override void ReadEndSettings()
    {
        // CAMERADISPLAY is stored as a single bit.
        bool cameraDisplay = ReadBit();
        AddObjectProperty(cameraDisplay, CadConsts.CadHeaderAttribute.CAMERADISPLAY, CadEntityAttribute.Cad290);

        // These two integers and the double that follows are read only to advance the stream past
        // them; their values are discarded.
        ReadInt();
        ReadInt();

        ReadDoubleField();

        AddDoubleProperty(CadConsts.CadHeaderAttribute.STEPSPERSEC, CadEntityAttribute.Cad040);
        AddDoubleProperty(CadConsts.CadHeaderAttribute.STEPSIZE, CadEntityAttribute.Cad040);
        AddDoubleProperty(CadConsts.CadHeaderAttribute._3DDWFPREC, CadEntityAttribute.Cad040);
        AddDoubleProperty(CadConsts.CadHeaderAttribute.LENSLENGTH, CadEntityAttribute.Cad040);
        AddDoubleProperty(CadConsts.CadHeaderAttribute.CAMERAHEIGHT, CadEntityAttribute.Cad040);

        AddWordProperty(CadConsts.CadHeaderAttribute.SOLIDHIST, CadEntityAttribute.Cad280);
        AddWordProperty(CadConsts.CadHeaderAttribute.SHOWHIST, CadEntityAttribute.Cad280);

        AddDoubleProperty(CadConsts.CadHeaderAttribute.PSOLWIDTH, CadEntityAttribute.Cad040);
        AddDoubleProperty(CadConsts.CadHeaderAttribute.PSOLHEIGHT, CadEntityAttribute.Cad040);

        AddDoubleProperty(CadConsts.CadHeaderAttribute.LOFTANG1, CadEntityAttribute.Cad040);
        AddDoubleProperty(CadConsts.CadHeaderAttribute.LOFTANG2, CadEntityAttribute.Cad040);
        AddDoubleProperty(CadConsts.CadHeaderAttribute.LOFTMAG1, CadEntityAttribute.Cad040);
        AddDoubleProperty(CadConsts.CadHeaderAttribute.LOFTMAG2, CadEntityAttribute.Cad040);
        AddShortProperty(CadConsts.CadHeaderAttribute.LOFTPARAM);
        AddWordProperty(CadConsts.CadHeaderAttribute.LOFTNORMALS, CadEntityAttribute.Cad280);
        AddDoubleProperty(CadConsts.CadHeaderAttribute.LATITUDE, CadEntityAttribute.Cad040);
        AddDoubleProperty(CadConsts.CadHeaderAttribute.LONGITUDE, CadEntityAttribute.Cad040);
        AddDoubleProperty(CadConsts.CadHeaderAttribute.NORTHDIRECTION, CadEntityAttribute.Cad040);

        // The time zone is read as an int but stored as a short, so values beyond the short range
        // wrap. For example, 70000 would be stored as 4464.
        int temp = ReadInt();
        AddObjectProperty((short)temp, CadConsts.CadHeaderAttribute.TIMEZONE, CadEntityAttribute.Cad070);

        AddWordProperty(CadConsts.CadHeaderAttribute.LIGHTGLYPHDISPLAY, CadEntityAttribute.Cad280);
        AddWordProperty(CadConsts.CadHeaderAttribute.TILEMODELIGHTSYNCH, CadEntityAttribute.Cad280);
        AddWordProperty(CadConsts.CadHeaderAttribute.DWFFRAME, CadEntityAttribute.Cad280);
        AddWordProperty(CadConsts.CadHeaderAttribute.DGNFRAME, CadEntityAttribute.Cad280);

        // This bit is skipped so that the color that follows is read from the right position.
        ReadBit();
        AddColorProperty(CadConsts.CadHeaderAttribute.INTERFERECOLOR);
        AddHandleReferenceProperty(CadConsts.CadHeaderAttribute.INTERFEREOBJVS, CadEntityAttribute.Cad345);

        AddHandleReferenceProperty(CadConsts.CadHeaderAttribute.INTERFEREVPVS, CadEntityAttribute.Cad346);
        AddHandleReferenceProperty(CadConsts.CadHeaderAttribute.DRAGVS, CadEntityAttribute.Cad349);

        AddWordProperty(CadConsts.CadHeaderAttribute.CSHADOW, CadEntityAttribute.Cad280);
        AddDoubleProperty(CadConsts.CadHeaderAttribute.SHADOWPLANELOCATION, CadEntityAttribute.Cad040);
    }

    protected override void ReadDimensionLeaderSettings()
    {
        AddShortProperty(CadConsts.CadHeaderAttribute.DIMARCSYM);
    }

    protected override void ReadControlObjects()
    {
        AddFlagProperty(CadConsts.CadHeaderAttribute.DIMFXLON);
    }

    protected override void ReadBlockRecords()
    {
        AddFlagProperty(CadConsts.CadHeaderAttribute.DIMTXTDIRECTION);
        AddDoubleProperty(CadConsts.CadHeaderAttribute.DIMALTMZF, CadEntityAttribute.Cad040);
        ReadDimensionAltMZS(CadConsts.CadHeaderAttribute.DIMALTMZS, CadEntityAttribute.Cad001);
        AddDoubleProperty(CadConsts.CadHeaderAttribute.DIMMZF, CadEntityAttribute.Cad040);
        ReadDimensionAltMZS(CadConsts.CadHeaderAttribute.DIMMZS, CadEntityAttribute.Cad001);
    }

    protected override void SkipRecords()
    {
        // The base records must be consumed first, because the visual style dictionary handle
        // follows them in the stream.
        base.SkipRecords();
        AddHandleReferenceProperty(CadConsts.CadHeaderAttribute.DICTIONARY_VISUALSTYLE, CadEntityAttribute.Cad005);
    }

    private void CreateRecordAccessor(long v)
    {
        recordAccessor = new RecordAccessor(GetStream(), v);
    }
}
