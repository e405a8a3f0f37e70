/*
 * Serializes drawing header variables into a bit buffer, with each overridden step writing a fixed
 * sequence of header properties and always taking the first value stored under each attribute.
 * Handle references skip the main buffer: they are parsed from hex strings and recorded through a
 * RecordAccessor into a separate bit buffer, which WriteTrailerSection appends to the main one.
 * Strings go to a compressed context rather than the buffer directly. WriteVersionPrefix must run
 * before any handle reference is written, since only it creates the accessor; it also reserves a
 * 64-bit slot that WriteNamedObjects later fills with a size. WriteTrailerSection and
 * WriteFooterSection then patch a second size and append a CRC.
 */
using System;
using System.IO;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;

internal class CadHeaderWriter2 : CadHeaderReader4
{
    /// <summary>
    /// Assigned only in CreateRecordAccessor, which only WriteVersionPrefix calls, so it is null
    /// until then.
    /// </summary>
    private RecordAccessor writer;
    /// <summary>
    /// Receives every handle entry, and its bits join the main buffer only when WriteTrailerSection
    /// runs.
    /// </summary>
    private BitWriter5 _dictInfo;

    public CadHeaderWriter2(Stream stream, EldeTix eldeTix, DimensionData config)
        : base(stream, eldeTix, config)
    {
        _dictInfo = new BitWriter5();
    }

    protected override void WriteStyleSection()
    {
        WriteHeaderReference(EldeTix.Header.HeaderProperties[CadHeaderAttribute.CMATERIAL][0], CadHeaderAttribute.CMATERIAL);
    }

    protected override void WriteTextDimensions()
    {
        WriteShortHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMARCSYM][0]);
    }

    protected override void WriteLayerTableHeader()
    {
        WriteBoolHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMFXLON][0]);
    }

    protected override void WriteDimensionLinear()
    {
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMFXL][0]);
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMJOGANG][0]);
        WriteShortHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMTFILL][0]);
        WriteColorHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMTFILLCLR][0]);
    }

    protected override void WriteSectionEnd()
    {
        WriteBoolHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMTXTDIRECTION][0]);
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMALTMZF][0]);
        // The CadParameter string overload writes nothing for a value that is not a
        // CadStringParameter, so a skipped DIMALTMZS leaves DIMMZF directly after DIMALTMZF.
        WriteString(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMALTMZS][0]);
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMMZF][0]);
        WriteString(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMMZS][0]);
    }

    protected override void WriteObjectTables()
    {
        // All three line-type references map to type code 5.
        WriteHeaderReference(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMLTYPE][0], CadHeaderAttribute.DIMLTYPE);
        WriteHeaderReference(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMLTEX1][0], CadHeaderAttribute.DIMLTEX1);
        WriteHeaderReference(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMLTEX2][0], CadHeaderAttribute.DIMLTEX2);
    }

    protected override void WriteLineTypeRecords()
    {
        // The camera-display flag is written only when the first value is a CadBoolParameter;
        // otherwise nothing is written in its place.
        CadBoolParameter param = EldeTix.Header.HeaderProperties[CadHeaderAttribute.CAMERADISPLAY][0] as CadBoolParameter;
        if (param != null)
        {
            WriteFlag(param.Value);
        }

        // These are fixed values that do not depend on the header: the integers 0 and 10, then the
        // double 1.
        WriteInteger(0);
        WriteInteger(10);
        WriteDouble(1);

        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.STEPSPERSEC][0]);
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.STEPSIZE][0]);
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute._3DDWFPREC][0]);
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.LENSLENGTH][0]);
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.CAMERAHEIGHT][0]);

        WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.SOLIDHIST][0]);
        WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.SHOWHIST][0]);

        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.PSOLWIDTH][0]);
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.PSOLHEIGHT][0]);

        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.LOFTANG1][0]);
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.LOFTANG2][0]);
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.LOFTMAG1][0]);
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.LOFTMAG2][0]);
        WriteShortHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.LOFTPARAM][0]);
        WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.LOFTNORMALS][0]);

        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.LATITUDE][0]);
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.LONGITUDE][0]);
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.NORTHDIRECTION][0]);

        // A time zone that is not a CadShortParameter is written as -8000.
        if (EldeTix.Header.HeaderProperties[CadHeaderAttribute.TIMEZONE][0] is CadShortParameter timeZone)
            WriteInteger(timeZone.Value);
        else
            WriteInteger(-8000);

        WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.LIGHTGLYPHDISPLAY][0]);
        WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.TILEMODELIGHTSYNCH][0]);

        WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DWFFRAME][0]);
        WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DGNFRAME][0]);

        // A constant false flag always precedes the interference color.
        WriteFlag(false);
        WriteColorHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.INTERFERECOLOR][0]);

        WriteHeaderReference(EldeTix.Header.HeaderProperties[CadHeaderAttribute.INTERFEREOBJVS][0], CadHeaderAttribute.INTERFEREOBJVS);
        WriteHeaderReference(EldeTix.Header.HeaderProperties[CadHeaderAttribute.INTERFEREVPVS][0], CadHeaderAttribute.INTERFEREVPVS);
        WriteHeaderReference(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DRAGVS][0], CadHeaderAttribute.DRAGVS);

        WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.CSHADOW][0]);
        WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.SHADOWPLANELOCATION][0]);
    }

    protected override void WriteHeaderReference(CadParameter value, CadHeaderAttribute parameterName)
    {
        // The value must be a CadStringParameter holding a hexadecimal handle. Otherwise the cast
        // throws InvalidCastException, and a non-hex string throws FormatException during the
        // parse. For example, "1F" becomes 31.
        long parameterValue = Convert.ToInt64(((CadStringParameter)value).Value, 16);

        int type = getTypeCode(parameterName);
        // The entry goes to the accessor over _dictInfo, not to the main buffer.
        writer.WriteEntry(type, parameterValue);
    }

    public override void write(CadParameter value)
    {
        // This uses the same hex parse as WriteHeaderReference, but the entry always carries type
        // code 0, whatever attribute the value came from.
        long parameterValue = Convert.ToInt64(((CadStringParameter)value).Value, 16);

        writer.WriteEntry(0, parameterValue);
    }

    protected override void WriteVersionPrefix()
    {
        // Installs the compressed context that both WriteString overloads append to.
        SetContext(new CompressedDataBuffer());
        CreateRecordAccessor();
        // Remembers where the 64-bit zero placeholder starts, so that WriteNamedObjects can seek
        // back and overwrite it with the real size.
        ReservedOffset = GetBuffer().GetPosition();
        WriteInt64(0L);
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();
        // Adds the visual-style dictionary handle (type code 5) after whatever the base
        // initialization writes.
        WriteHeaderReference(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DICTIONARY_VISUALSTYLE][0], CadHeaderAttribute.DICTIONARY_VISUALSTYLE);
    }

    public override void WriteString(string str)
    {
        GetContext().AppendString(str);
    }

    internal override void WriteString(CadParameter str)
    {
        CadStringParameter param;

        // A value that is not a CadStringParameter is skipped, leaving no placeholder in the
        // stream.
        if ((param = str as CadStringParameter) != null)
        {
            GetContext().AppendString(param.Value);
        }
    }

    protected override void WriteNamedObjects()
    {
        // The size is taken from the position after SyncContextState. For example, position 1000
        // gives 1000 + 1 - 192 = 809, which is written into the slot at ReservedOffset before the
        // position is restored.
        SyncContextState();
        long currentPosition = GetBuffer().GetPosition();
        long size = GetBuffer().GetPosition() + 1L - 192L;
        GetBuffer().SetPosition(ReservedOffset);
        WriteInt64(size);
        GetBuffer().SetPosition(currentPosition);
    }

    protected override void WriteTrailerSection()
    {
        // Appends the collected handle entries, then measures the whole buffer in bytes. For
        // example, 124 bytes give a size of 124 - 20 - 4 = 100, which is written at SizeOffset.
        GetBuffer().WriteBits(_dictInfo.GetWrittenBits());
        byte[] bytes = ByteConverter.ToByteArray(GetBuffer().GetWrittenBits(), 0L);
        int size = bytes.Length - 20 - 4;
        GetBuffer().SetPosition(SizeOffset);
        WriteInt64(size);
        // Moves to the last bit of the final byte, for example bit 991 for 124 bytes.
        GetBuffer().SetPosition(bytes.Length * 8 - 1);
    }

    protected override void WriteFooterSection()
    {
        // The CRC16 skips the first 16 bytes of everything written so far, so 100 bytes give a
        // checksum over bytes 16 to 99. Fewer than 16 bytes make the array length negative, which
        // throws.
        byte[] entityBytes = ByteConverter.ToByteArray(GetBuffer().GetWrittenBits(), 0L);
        byte[] entityBytesWithoutHead = new byte[entityBytes.Length - 16];
        Array.Copy(entityBytes, 16, entityBytesWithoutHead, 0, entityBytesWithoutHead.Length);
        ushort crc = new Crc16Calculator().UpdateChecksum(entityBytesWithoutHead, 0L, entityBytesWithoutHead.Length);

        // The unsigned checksum is reinterpreted as a signed short with the same bits, so values
        // above 32767 come out negative.
        WriteShortFlagged((short)crc);
    }

    private void CreateRecordAccessor()
    {
        writer = new RecordAccessor(_dictInfo);
    }

    private int getTypeCode(CadHeaderAttribute value)
    {
        // The first two lists map to 5, the control objects and NAMED_OBJECTS map to 3, and any
        // other attribute maps to 0. For example, CLAYER gives 5 and BLOCK_CONTROL_OBJECT gives 3.
        if (value == CadHeaderAttribute.DRAGVS
            || value == CadHeaderAttribute.CLAYER
            || value == CadHeaderAttribute.TEXTSTYLE
            || value == CadHeaderAttribute.CELTYPE
            || value == CadHeaderAttribute.DIMBLK
            || value == CadHeaderAttribute.DIMBLK1
            || value == CadHeaderAttribute.DIMBLK2
            || value == CadHeaderAttribute.DIMSTYLE
            || value == CadHeaderAttribute.DIMTXSTY
            || value == CadHeaderAttribute.DIMLDRBLK
            || value == CadHeaderAttribute.DIMLTYPE
            || value == CadHeaderAttribute.DIMLTEX1
            || value == CadHeaderAttribute.DIMLTEX2)
            return 5;

        if (value == CadHeaderAttribute.UCSBASE
            || value == CadHeaderAttribute.UCSNAME
            || value == CadHeaderAttribute.UCSORTHOREF
            || value == CadHeaderAttribute.PUCSBASE
            || value == CadHeaderAttribute.PUCSNAME
            || value == CadHeaderAttribute.PUCSORTHOREF
            || value == CadHeaderAttribute.CMLSTYLE
            || value == CadHeaderAttribute.CMATERIAL
            || value == CadHeaderAttribute.INTERFEREOBJVS
            || value == CadHeaderAttribute.INTERFEREVPVS
            || value == CadHeaderAttribute.ACAD_GROUP
            || value == CadHeaderAttribute.ACAD_MLINESTYLE
            || value == CadHeaderAttribute.LTYPE_BLOCK_RECORD_PAPER_SPACE
            || value == CadHeaderAttribute.LTYPE_BLOCK_RECORD_MODEL_SPACE
            || value == CadHeaderAttribute.LTYPE_BYLAYER
            || value == CadHeaderAttribute.LTYPE_BYBLOCK
            || value == CadHeaderAttribute.LTYPE_CONTINUOUS
            || value == CadHeaderAttribute.DICTIONARY_LAYOUTS
            || value == CadHeaderAttribute.DICTIONARY_PLOTSETTINGS
            || value == CadHeaderAttribute.DICTIONARY_PLOTSTYLES
            || value == CadHeaderAttribute.DICTIONARY_MATERIALS
            || value == CadHeaderAttribute.DICTIONARY_COLORS
            || value == CadHeaderAttribute.DICTIONARY_VISUALSTYLE
            || value == CadHeaderAttribute.DICTIONARY_LIGHTLIST)
            return 5;

        if (value == CadHeaderAttribute.BLOCK_CONTROL_OBJECT
            || value == CadHeaderAttribute.LAYER_CONTROL_OBJECT
            || value == CadHeaderAttribute.STYLE_CONTROL_OBJECT
            || value == CadHeaderAttribute.LINETYPE_CONTROL_OBJECT
            || value == CadHeaderAttribute.VIEW_CONTROL_OBJECT
            || value == CadHeaderAttribute.UCS_CONTROL_OBJECT
            || value == CadHeaderAttribute.VPORT_CONTROL_OBJECT
            || value == CadHeaderAttribute.APPID_CONTROL_OBJECT
            || value == CadHeaderAttribute.DIMSTYLE_CONTROL_OBJECT
            || value == CadHeaderAttribute.NAMED_OBJECTS
            )
            return 3;

        // Attributes that appear in no list, such as TIMEZONE, fall through to 0.
        return 0;
    }
}
