/*
 * Serialises an xdata container into the bit writer through Close. Each entry gets a scope, an
 * optional application handle, an optional name, then one type byte and a payload per group code,
 * with MapGroupCode turning codes into those types. The entry's payload size in bytes is measured
 * after the handle and passed back through the scope. The first entry uses the start marker and
 * later entries use the end marker. A zero end marker closes the list, while an empty container
 * writes only a zero start marker.
 */
using System;
using System.Globalization;
using ZenviNor.FileFormats.Cad.CadObjects;

internal class XdataWriter : CadObjectWriter, ICloseable
{
    private readonly ZenviNor.FileFormats.Cad.CadObjects.CadXdataContainer xdataContainer;

    public  XdataWriter(DimensionData settings, BitWriter5 buffer, ZenviNor.FileFormats.Cad.CadObjects.CadXdataContainer container) :
            base(settings)
    {
        this.SetBuffer(buffer);
        this.xdataContainer = container;
    }

    public override void Close()
    {
        bool isFirst = true;
        // An empty container writes only a zero start size, with no closing end marker.
        if (this.xdataContainer.Xdatas.Count == 0)
        {
            this.WriteStartXdata(((short) 0));
            return;
        }
        foreach (CadXdata cadXdata in this.xdataContainer.Xdatas)
        {
            this.GetBuffer().BeginScope();
            if (cadXdata.ApplicationHandle != null)
                this.WriteApplicationHandle(cadXdata.ApplicationHandle);
            // The position is taken after the application handle, so the size covers only the name
            // and the values.
            var posBeforeXdata = this.GetBuffer().GetPosition();
            if (cadXdata.Name != null)
            {
                // A name is preceded by a marker byte of 1.
                this.WriteByte(1);
                this.WriteName2(cadXdata.Name);
            }
            for (int index = 0; index < cadXdata.DataList.Count; index++)
            {
                ZenviNor.FileFormats.Cad.CadCodeValue cadCodeValue = cadXdata.DataList[index];
                CadCodeType valueType = this.MapGroupCode(cadCodeValue.Code);
                this.WriteByte((byte) valueType);
                switch (valueType)
                {
                    case CadCodeType.String:
                        this.WriteString(cadCodeValue.Value, ZenviNor.CodePages.Default);
                        break;
                    case CadCodeType.ControlString:
                        this.WriteBoolean(cadCodeValue.Value);
                        break;
                    case CadCodeType.LayerName:
                        this.WriteHandleString(cadCodeValue.Value);
                        break;
                    case CadCodeType.Handle:
                        this.WriteHexHandle(cadCodeValue.Value);
                        break;
                    case CadCodeType.BinaryChunk:
                        this.WriteBinaryChunk(cadCodeValue.Value);
                        break;
                    // A point code consumes this value and the next two list items as X, Y and Z,
                    // moving the index two extra places, so two more values must follow it.
                    case CadCodeType.Point:
                    case CadCodeType.WorldPosition:
                    case CadCodeType.WorldDisplacement:
                    case CadCodeType.WorldDirection:
                        this.WriteReal(double.Parse(cadCodeValue.Value, (IFormatProvider) CultureInfo.InvariantCulture));
                        var cadCodeValue2 = cadXdata.DataList[++index];
                        this.WriteReal(double.Parse(cadCodeValue2.Value, (IFormatProvider) CultureInfo.InvariantCulture));
                        cadCodeValue2 = cadXdata.DataList[++index];
                        this.WriteReal(double.Parse(cadCodeValue2.Value, (IFormatProvider) CultureInfo.InvariantCulture));
                        break;
                    case CadCodeType.Real:
                    case CadCodeType.Distance:
                    case CadCodeType.ScaleFactor:
                        this.WriteReal(double.Parse(cadCodeValue.Value, (IFormatProvider) CultureInfo.InvariantCulture));
                        break;
                    case CadCodeType.Integer16:
                        // Integer16 parses with the current culture, unlike the invariant-culture
                        // reals; Integer32 is parsed as int but written with WriteInt64.
                        this.WriteShortFlagged(short.Parse(cadCodeValue.Value));
                        break;
                    case CadCodeType.Integer32:
                        this.WriteInt64(int.Parse(cadCodeValue.Value));
                        break;
                }
            }
            // Bits written since posBeforeXdata are divided by eight, so a 100-bit payload gives
            // 12 and the partial byte is dropped.
            short num = (short) ((this.GetBuffer().GetPosition() - posBeforeXdata) / 8L);
            this.GetBuffer().WithScope(new BitWriter5.BitWriterScope(() =>
            {
                // isFirst is captured by the lambda, so only the first callback that runs writes
                // the start marker, and each later one writes an end marker.
                if (isFirst)
                {
                    this.WriteStartXdata(num);
                    isFirst = false;
                    return;
                }
                this.WriteEndXdata(num);
            }
            ));
        }
        this.WriteEndXdata(((short) 0));
    }

    protected virtual void WriteName2(string name)
    {
        this.WriteString(name, ZenviNor.CodePages.Default);
    }

    protected virtual void WriteString(string val1, ZenviNor.CodePages codePage)
    {
        byte[] encoded = ByteConverter.EncodeString(val1, EncodingProvider.GetStyle(), codePage);
        // In an unchecked context the byte cast wraps long encodings: 300 bytes gives a length of
        // 44, and only the first 44 bytes are appended after the code page value.
        byte lenght = (byte) encoded.Length;
        this.WriteByte(lenght);
        this.WriteShortFlagged(CodePageMapper2.ToCodePageValue(codePage));
        BitBuffer bits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(encoded, false), 0L, lenght), false);
        this.GetBuffer().AppendBits(bits);
    }

    protected virtual void WriteStartXdata(short width)
    {
        this.WriteSmallInt(width);
    }

    protected virtual void WriteEndXdata(short width)
    {
        this.WriteSmallInt(width);
    }

    protected CadCodeType MapGroupCode(int groupCode)
    {
        // Any unmapped group code falls back to ApplicationName, which has no case in Close, so
        // only its type byte is written.
        CadCodeType valueType = CadCodeType.ApplicationName;
        switch (groupCode)
        {
            case 1000:
                valueType = CadCodeType.String;
                break;
            case 1001:
                valueType = CadCodeType.ApplicationName;
                break;
            case 1002:
                valueType = CadCodeType.ControlString;
                break;
            case 1003:
                valueType = CadCodeType.LayerName;
                break;
            case 1004:
                valueType = CadCodeType.BinaryChunk;
                break;
            case 1005:
                valueType = CadCodeType.Handle;
                break;
            case 1010:
                valueType = CadCodeType.Point;
                break;
            case 1011:
                valueType = CadCodeType.WorldPosition;
                break;
            case 1012:
                valueType = CadCodeType.WorldDisplacement;
                break;
            case 1013:
                valueType = CadCodeType.WorldDirection;
                break;
            case 1040:
                valueType = CadCodeType.Real;
                break;
            case 1041:
                valueType = CadCodeType.Distance;
                break;
            case 1042:
                valueType = CadCodeType.ScaleFactor;
                break;
            case 1070:
                valueType = CadCodeType.Integer16;
                break;
            case 1071:
                valueType = CadCodeType.Integer32;
                break;
        }
        return valueType;
    }

    /// <summary>
    /// Writes 0 or 1 when the value equals one of two resource strings; any other value writes
    /// nothing after the type byte.
    /// </summary>
    protected void WriteBoolean(string value)
    {
        if (value == ResourceStrings2.GetString(-923326331))
            this.WriteByte(((byte) 0));
        if (value == ResourceStrings2.GetString(-923316977))
            this.WriteByte(((byte) 1));
    }

    protected virtual void WriteHandleString(string value)
    {
        // Layer names are written as hex handles, so the value must parse as hexadecimal.
        this.WriteHexHandle(value);
    }

    protected virtual void WriteHexHandle(string value)
    {
        // This is always 8 bytes; on a little-endian machine the reversal puts them in big-endian
        // order, so 1A ends as seven zero bytes and then 0x1A.
        byte[] bytes = BitConverter.GetBytes(Convert.ToInt64(value, 16));
        System.Array.Reverse(bytes);
        this.GetBuffer().AppendBits(new BitBuffer(bytes, true));
    }

    protected void WriteBinaryChunk(string value)
    {
        byte[] numArray = ByteConverter.FromHexString(value);
        // The length byte wraps as in WriteString, but no code page is written.
        byte lenght = (byte) numArray.Length;
        this.WriteByte(lenght);
        this.GetBuffer().AppendBits(new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(numArray, false), 0L, ((int) lenght)), false));
    }
}
