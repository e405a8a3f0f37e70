/*
 * Supports reading and writing CAD data. Helpers merge a preview document's styles and entities
 * into a drawing and keep its hexadecimal handle seed ahead of what was added. An LZ-style decoder
 * picks a variant by output size, copies an opening literal run, then reads opcodes that each give
 * a back-reference and a following literal run until opcode 17 ends the stream. The material
 * record must have CollectReferences called before Close, because Close writes the reactor count
 * and hard-owner flag that collection sets, and it emits the collected handles last.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// A plain mutable settings object: every field is public with an initializer, and the constructor
/// adds nothing.
/// </summary>
internal sealed class RenderSettings3
{
    public bool ShowGrid = false;
    public uint Precision = 0;
    public uint MaxSteps = 0;
    public uint MinSteps = 0;
    public uint StepCount = 0;
    public uint Depth = 0;
    public uint Quality = 0;
    public bool IsSmooth = true;
    public long Timestamp = 0;
    public long Bias = -100;
    public long Scale = 50;
    public int Mode = 0;
    public int Order = 2;
    public AffineMatrix Transform = null;
    /// <summary>
    /// Shared by every instance; its first and fourth entries are 0.001 and the other four are
    /// zero.
    /// </summary>
    public static AffineMatrix DefaultTransform = new AffineMatrix(new double[] { 0.001d, 0d, 0d, 0.001d, 0d, 0d });
    /// <summary>
    /// This long field and several below start at long.MinValue, while the remaining longs start at
    /// zero or a fixed number.
    /// </summary>
    public long Tolerance = long.MinValue;
    public Vector42 Bounds = new Vector42(0, 0, 0, 0);
    public double[] Coefficients = new double[0];
    public long OffsetA = 0;
    public long OffsetB = 0;
    public long OffsetC = 0;
    public long StartTime = long.MinValue;
    public long EndTime = long.MinValue;
    public long Duration = long.MinValue;
    public long Interval = long.MinValue;
    public uint ColorIndex = 0;
    public uint LineWeight = 0;
    public uint Handle = 0;
    public uint Layer = 0;
    public uint Style = 0;
    public long Limit = long.MinValue;
    public long RangeMin = 0;
    public long RangeMax = 0;
    public long Elevation = 0;
    /// <summary>
    /// Starts at 8720 (560 + 8160).
    /// </summary>
    public long Seed = 560 + 8160;
    public long ValueA = long.MinValue;
    public long ValueB = long.MinValue;
    public long ValueC = long.MinValue;
    public uint Version = 0;

    internal RenderSettings3()
    {
    }
}

internal static partial class EldeTixHelpers
{
    /// <summary>
    /// Compares only the runtime type's simple name, without its namespace, against three resource
    /// strings; a match with any of them gives true.
    /// </summary>
    internal static bool IsEldeTixType(Image img)
    {
        string fmtName = img.GetType().Name;
        if (fmtName == ResourceStrings2.GetString(-923300630))
        {
            return true;
        }

        if (fmtName == ResourceStrings2.GetString(-923300613) || fmtName == ResourceStrings2.GetString(-923300660))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The current handle seed becomes the preview's version, line types are handed over, and
    /// styles are processed so that the number of newly added styles can be measured.
    /// </summary>
    internal static CadEntityBase AppendEntities(this EldeTix eldeTix, ICadDocument preview)
    {
        int handleSeed = eldeTix.GetHandleSeed();
        preview.SetVersion(handleSeed);
        preview.SetLineTypes(eldeTix.LineTypes);
        // This holds the style count before processing; after the subtraction below it holds how
        // many styles processing added, which can be zero or negative.
        int previousThickness = eldeTix.Styles.Count;
        eldeTix.Styles = preview.ProcessStyles(eldeTix.Styles);
        previousThickness = eldeTix.Styles.Count - previousThickness;
        // Only a growth in styles moves the seed here, so the header already holds the raised seed
        // while GetEntities runs.
        if (previousThickness > 0)
        {
            eldeTix.SetHandleSeed(handleSeed + previousThickness);
        }

        List<CadEntityBase> data = preview.GetEntities(EntityContext.SAMPLE_PREVIEW_LINES_FOR_OBJECT);
        // The seed is set from the original value plus the added styles and the entity count;
        // with seed 0x100, two added styles and five entities it ends at 0x107.
        eldeTix.SetHandleSeed(handleSeed + Math.Max(previousThickness, 0) + data.Count);
        // The block entry whose name comes from the resource string receives the preview's version
        // after the entities are collected.
        eldeTix.BlockEntities[ResourceStrings2.GetString(-923316741)].folu(preview.GetVersion());
        return ToEntityList(data);
    }

    /// <summary>
    /// Sets Entmode to 2 and makes XDirMissingFlag true exactly when HardOwner is null or empty.
    /// </summary>
    private static void InitializeEntity(CadEntityBase baseEntity)
    {
        baseEntity.Entmode = 2;
        baseEntity.XDirMissingFlag = string.IsNullOrEmpty(baseEntity.HardOwner);
    }

    /// <summary>
    /// Reads the first HANDSEED header parameter as hexadecimal text, so "1A0" gives 416. A missing
    /// key throws CadException, and Convert.ToInt32 throws on text that is not hex or does not fit
    /// an int.
    /// </summary>
    internal static int GetHandleSeed(this EldeTix eldeTix)
    {
        if (!eldeTix.Header.HeaderProperties.ContainsKey(CadHeaderAttribute.HANDSEED))
        {
            throw new CadException(ResourceStrings2.GetString(-923300688));
        }

        return Convert.ToInt32(((CadStringParameter)eldeTix.Header.HeaderProperties[CadHeaderAttribute.HANDSEED][0]).Value, 16);
    }

    /// <summary>
    /// Writes the seed back into that same first parameter, formatted with a format string from the
    /// resources; it throws like GetHandleSeed when HANDSEED is absent and never creates the key.
    /// </summary>
    internal static void SetHandleSeed(this EldeTix eldeTix, long seed)
    {
        if (!eldeTix.Header.HeaderProperties.ContainsKey(CadHeaderAttribute.HANDSEED))
        {
            throw new CadException(ResourceStrings2.GetString(-923300688));
        }

        ((CadStringParameter)eldeTix.Header.HeaderProperties[CadHeaderAttribute.HANDSEED][0]).Value = seed.ToString(ResourceStrings2.GetString(-923316904));
    }
}

/// <summary>
/// A list of entries that can also be indexed by GetThirdValue. Only entries added with the flag
/// set go into the index, so ContainsId is false for the others even though they are in the list.
/// </summary>
internal sealed class IndexedEntityList : List<LongFieldGroup>
{
    private Dictionary<long, LongFieldGroup> entriesById = new Dictionary<long, LongFieldGroup>();
    private List<LongFieldGroup> pendingEntries = new List<LongFieldGroup>();
    /// <summary>
    /// Starts true and changes only through SetIndexed.
    /// </summary>
    private bool isIndexed = true;

    public void AddEntry(LongFieldGroup ent, bool putToDictionary)
    {
        if (putToDictionary)
        {
            // Dictionary.Add throws ArgumentException on a repeated key before the list Add runs,
            // so a duplicate is not appended to the list either.
            entriesById.Add(ent.GetThirdValue(), ent);
        }

        Add(ent);
    }

    public bool ContainsId(long handle)
    {
        return entriesById.ContainsKey(handle);
    }

    public bool IsIndexed()
    {
        return isIndexed;
    }

    public void SetIndexed(bool value)
    {
        isIndexed = value;
    }
}

/// <summary>
/// Decompresses into an output array the caller supplies; call Decompress, then GetOutputLength to
/// learn how many bytes were written.
/// </summary>
internal sealed class LzDecompressor
{
    private StandardDecoder decoder = null;

    public LzDecompressor(byte[] compressedBytes, byte[] dstBytes)
    {
        // Outputs longer than 36864 bytes get the decoder in which opcodes 24–31 carry the larger
        // 0x7FFF distance bias; an output of exactly 36864 still uses the standard one.
        if (dstBytes.Length > 36864)
        {
            decoder = new LargeWindowDecoder(compressedBytes, dstBytes);
            return;
        }

        decoder = new StandardDecoder(compressedBytes, dstBytes);
    }

    public int GetOutputLength()
    {
        return decoder.GetOutputPosition();
    }

    public void Decompress()
    {
        decoder.DecodeAll();
    }

    internal class StandardDecoder
    {
        private byte[] source = null;
        private byte[] destination = null;
        /// <summary>
        /// The read and write cursors only ever move forward.
        /// </summary>
        private int sourcePosition = 0;
        private int destinationPosition = 0;
        public StandardDecoder(byte[] compressedBytes, byte[] dstBytes)
        {
            sourcePosition = 0;
            destinationPosition = 0;
            source = compressedBytes;
            destination = dstBytes;
        }

        public int GetOutputPosition()
        {
            return destinationPosition;
        }

        /// <summary>
        /// Starts with one literal run, then loops: each opcode yields a match copied from output
        /// already written, followed by an optional literal run, until opcode 17 stops the loop.
        /// </summary>
        public void DecodeAll()
        {
            int literalLength = ReadHeaderLength();
            CopyLiterals(literalLength);
            while (true)
            {
                var opCode = ReadNextByte();
                if (opCode == 17)
                {
                    break;
                }

                int length, back;
                DecodeToken(opCode, out length, out back, out literalLength);
                CopyMatch(length, back);
                if (literalLength > 0)
                {
                    CopyLiterals(literalLength);
                }
            }
        }

        /// <summary>
        /// Turns one opcode into a match length, a match distance and the length of the literal run
        /// after the match; opcodes 0–15 are rejected with an exception.
        /// </summary>
        protected virtual void DecodeToken(byte opCode, out int compressedDataLength, out int distanceToCopyFrom, out int literalLength)
        {
            if (opCode <= 15)
            {
                throw new Exception(string.Format(ResourceStrings2.GetString(-923298278), opCode));
            }

            if (opCode == 16)
            {
                // For opcode 16 the length is an extended count plus 9, and the distance carries a
                // 0x3FFF bias.
                compressedDataLength = ReadExtendedLength() + 9;
                distanceToCopyFrom = ReadDistance(out literalLength) + 0x3FFF;
                if (literalLength == 0)
                {
                    literalLength = ReadLength();
                }

                return;
            }

            if (opCode == 17)
            {
                compressedDataLength = 0;
                distanceToCopyFrom = 0;
                literalLength = 0;
                return;
            }

            if (opCode >= 18 && opCode <= 31)
            {
                // Opcode 20 (0x14) gives length 6, and the distance gets the same 0x3FFF bias as
                // opcode 16.
                compressedDataLength = (opCode & 0x0F) + 2;
                distanceToCopyFrom = ReadDistance(out literalLength) + 0x3FFF;
                if (literalLength == 0)
                {
                    literalLength = ReadLength();
                    return;
                }

                return;
            }

            if (opCode == 32)
            {
                // This is the extended-length form of the 33–63 range, with no bias: bytes 00 04
                // make ReadExtendedLength return 259, so the length is 292.
                compressedDataLength = ReadExtendedLength() + 33;
                distanceToCopyFrom = ReadDistance(out literalLength);
                if (literalLength == 0)
                {
                    literalLength = ReadLength();
                    return;
                }

                return;
            }

            if (opCode >= 33 && opCode <= 63)
            {
                // Opcode 40 gives length 10.
                compressedDataLength = opCode - 30;
                distanceToCopyFrom = ReadDistance(out literalLength);
                if (literalLength == 0)
                {
                    literalLength = ReadLength();
                    return;
                }

                return;
            }

            // Opcodes 64–255 pack everything into the opcode plus one more byte. With opcode 0x46
            // and next byte 0x10, the length is 4 − 1 = 3, the distance is (16 << 2) | 1 = 65 and
            // the literal length is 2.
            compressedDataLength = ((opCode & 0xF0) >> 4) - 1;
            var byte1 = ReadNextByte();
            distanceToCopyFrom = (byte1 << 2) | ((opCode & 0x0C) >> 2);
            literalLength = (opCode & 0x03);
            if (literalLength == 0)
            {
                literalLength = ReadLength();
            }
        }

        /// <summary>
        /// Each zero byte adds 255, and the first non-zero byte ends the count and is added to it:
        /// bytes 00 00 05 give 515.
        /// </summary>
        protected int ReadExtendedLength()
        {
            int result = 0;
            int data = ReadNextByte();
            while (data == 0)
            {
                result += 0xFF;
                data = ReadNextByte();
            }

            result += data;
            return result;
        }

        /// <summary>
        /// Peeks at the next byte. Above 15 it returns 0 without consuming it, so that byte is read
        /// as the next opcode. Otherwise a 0 starts a run of 15 plus 255 per further zero, and the
        /// final byte plus 3 is added: 05 gives 8, and 00 00 07 gives 280.
        /// </summary>
        protected int ReadLength()
        {
            var result = 0;
            int opcode = source[sourcePosition];
            if (opcode <= 15)
            {
                sourcePosition++;
                if (opcode == 0)
                {
                    result += 15;
                    opcode = ReadNextByte();
                    while (opcode == 0)
                    {
                        result += 0xFF;
                        opcode = ReadNextByte();
                    }
                }

                result += opcode + 3;
            }

            return result;
        }

        /// <summary>
        /// The top six bits of the first byte and all of the second form the distance, and the low
        /// two bits of the first byte give a short literal count. Bytes 0x0D 0x02 give distance 3 |
        /// 128 = 131 and literal count 1.
        /// </summary>
        protected int ReadDistance(out int literalLength)
        {
            int byte1 = ReadNextByte();
            int byte2 = ReadNextByte();
            int result = (byte1 >> 2) | (byte2 << 6);
            literalLength = (byte1 & 0x03);
            return result;
        }

        /// <summary>
        /// Copies raw input bytes to the output and throws when either array lacks room; a length
        /// of zero or less copies nothing.
        /// </summary>
        protected void CopyLiterals(int length)
        {
            if (length > 0)
            {
                if (length > source.Length - sourcePosition || length > destination.Length - destinationPosition)
                {
                    throw new Exception("Compressed data is corrupted: literal run exceeds buffer bounds.");
                }

                Buffer.BlockCopy(source, sourcePosition, destination, destinationPosition, length);
                sourcePosition += length;
                destinationPosition += length;
            }
        }

        /// <summary>
        /// Copies from offset + 1 bytes behind the write cursor, so offset 0 repeats the last byte.
        /// Copying byte by byte lets the source run into bytes written in this same call: after
        /// output "AB", offset 1 with length 4 appends "ABAB".
        /// </summary>
        protected void CopyMatch(int comprLength, int offset)
        {
            int copyFrom = destinationPosition - (offset + 1);
            int copyTo = destinationPosition;
            // The distance and the remaining output room are checked before anything is written.
            if (offset < 0 || copyFrom < 0 || comprLength < 0 || comprLength > destination.Length - destinationPosition)
            {
                throw new Exception("Compressed data is corrupted: match exceeds buffer bounds.");
            }

            for (int i = 0; i < comprLength; ++i)
            {
                byte value;
                if (copyFrom < copyTo)
                {
                    value = destination[copyFrom++];
                }
                else
                {
                    copyFrom = copyTo - (offset + 1);
                    value = destination[copyFrom++];
                }

                destination[copyTo++] = value;
            }

            destinationPosition = copyTo;
        }

        /// <summary>
        /// Advances the read cursor; reading past the end of the input raises
        /// IndexOutOfRangeException.
        /// </summary>
        protected byte ReadNextByte()
        {
            return source[sourcePosition++];
        }

        /// <summary>
        /// A leading 0x89 byte is consumed and the first literal run is set to the input length
        /// minus 4; otherwise the first length comes from ReadLength and may be 0.
        /// </summary>
        protected int ReadHeaderLength()
        {
            if (source[sourcePosition] == 0x89)
            {
                sourcePosition++;
                return source.Length - 4;
            }

            return ReadLength();
        }
    }

    /// <summary>
    /// Behaves like the standard decoder except that opcodes 24–31 use a 0x7FFF distance bias
    /// instead of 0x3FFF; opcodes 16 and 18–23 are unchanged.
    /// </summary>
    internal sealed class LargeWindowDecoder : StandardDecoder
    {
        public LargeWindowDecoder(byte[] compressedBytes, byte[] dstBytes)
            : base(compressedBytes, dstBytes)
        {
        }

        protected override void DecodeToken(byte opCode, out int compressedDataLength, out int distanceToCopyFrom, out int literalLength)
        {
            if (opCode <= 15)
            {
                throw new Exception(string.Format(ResourceStrings2.GetString(-923298278), opCode));
            }

            if (opCode == 16)
            {
                compressedDataLength = ReadExtendedLength() + 9;
                distanceToCopyFrom = ReadDistance(out literalLength) + 0x3FFF;
                if (literalLength == 0)
                {
                    literalLength = ReadLength();
                }

                return;
            }

            if (opCode == 24)
            {
                // Opcode 24 mirrors opcode 16, with an extended length plus 9, but applies the
                // larger bias.
                compressedDataLength = ReadExtendedLength() + 9;
                distanceToCopyFrom = ReadDistance(out literalLength) + 0x7FFF;
                if (literalLength == 0)
                {
                    literalLength = ReadLength();
                }

                return;
            }

            if (opCode == 17)
            {
                compressedDataLength = 0;
                distanceToCopyFrom = 0;
                literalLength = 0;
                return;
            }

            if (opCode >= 25 && opCode <= 31)
            {
                // Opcode 25 gives length 3, and opcode 31 gives length 9.
                compressedDataLength = opCode - 25 + 3;
                distanceToCopyFrom = ReadDistance(out literalLength) + 0x7FFF;
                if (literalLength == 0)
                {
                    literalLength = ReadLength();
                }

                return;
            }

            if (opCode >= 18 && opCode <= 23)
            {
                compressedDataLength = (opCode & 0x0F) + 2;
                distanceToCopyFrom = ReadDistance(out literalLength) + 0x3FFF;
                if (literalLength == 0)
                {
                    literalLength = ReadLength();
                    return;
                }

                return;
            }

            if (opCode == 32)
            {
                compressedDataLength = ReadExtendedLength() + 33;
                distanceToCopyFrom = ReadDistance(out literalLength);
                if (literalLength == 0)
                {
                    literalLength = ReadLength();
                    return;
                }

                return;
            }

            if (opCode >= 33 && opCode <= 63)
            {
                compressedDataLength = opCode - 30;
                distanceToCopyFrom = ReadDistance(out literalLength);
                if (literalLength == 0)
                {
                    literalLength = ReadLength();
                    return;
                }

                return;
            }

            compressedDataLength = ((opCode & 0xF0) >> 4) - 1;
            var byte1 = ReadNextByte();
            distanceToCopyFrom = (byte1 << 2) | ((opCode & 0x0C) >> 2);
            literalLength = (opCode & 0x03);
            if (literalLength == 0)
            {
                literalLength = ReadLength();
            }
        }
    }
}

internal class ObjectFlagsWriter : DictionaryWithDefaultWriter
{
    /// <summary>
    /// Writes the dictionary's CloningFlag as a small integer and then its HardOwnerFlag as a
    /// single byte, in that order.
    /// </summary>
    protected override void WriteNameIndex()
    {
        WriteSmallInt(GetDictionary().CloningFlag);
        WriteByte((byte)(GetDictionary().HardOwnerFlag));
    }
}

internal sealed class SplineFlagsHandler : CadBlockObjectLoader
{
    /// <summary>
    /// Runs the base logic but discards its result. It then writes SplineFlag and fqgt(), and
    /// returns 1 when fqgt() is 15 or bit 0 of SplineFlag is clear, otherwise 2: SplineFlag 3 with
    /// fqgt() 10 gives 2, while SplineFlag 2 gives 1.
    /// </summary>
    protected override int ComputeSplineOrder(int dataBit)
    {
        base.ComputeSplineOrder(dataBit);
        WriteInteger(arhp.SplineFlag);
        WriteInteger(arhp.fqgt());
        if (arhp.fqgt() == 15 || ((arhp.SplineFlag & 1) != 1))
        {
            return 1;
        }

        return 2;
    }
}

internal class DefaultFlagWriter : MLineStyleRecord
{
    /// <summary>
    /// The owner data here is a single false flag and nothing else.
    /// </summary>
    protected override void WriteOwnerData()
    {
        WriteFlag(false);
    }
}

internal sealed class ArcDimension : DimensionEntityConverter
{
    [System.Runtime.CompilerServices.SpecialName]
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.ARC_DIMENSION;
    }
}

internal sealed class BasicObjectRecord : CadEllipseObject
{
    public override void Close()
    {
        // InitializeDataList has to run before the base close, and SyncContextState after it.
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    public override void WriteString(string v)
    {
        // Strings go to AddStringValue instead of the base writer.
        AddStringValue(v);
    }

    protected override void OnInitialize()
    {
        // OnUpdate runs before the base initialization.
        OnUpdate();
        base.OnInitialize();
    }
}

internal sealed class ViewportCornerWriter : Face3DEntityHandler
{
    protected override void PrepareFaceData()
    {
        // Writes the four corners from first to fourth, then the edge visibility value.
        WritePoint3DCoords(face3D.FirstCorner);
        WritePoint3DCoords(face3D.SecondCorner);
        WritePoint3DCoords(face3D.ThirdCorner);
        WritePoint3DCoords(face3D.FourthCorner);
        WriteSmallInt(face3D.EdgesVisible);
    }
}

/// <summary>
/// Serializes a CadMaterial: CollectReferences builds the handle list, Close writes the object
/// data, and OnInitialize, called at the end of Close, writes the collected handles.
/// </summary>
internal class CadMaterialRecord : CadObjectRecord3
{
    protected readonly CadMaterial Material;
    private List<HandleEntry> references;
    /// <summary>
    /// Stays true unless CollectReferences finds a hard owner; Close writes it, so collection has
    /// to come first.
    /// </summary>
    private bool hasNoHardOwner = true;
    public CadMaterialRecord(BitWriter5 writer, CadMaterial material, DimensionData handles)
        : base(AcDbObjectType.MATERIAL, handles)
    {
        SetBuffer(writer);
        Material = material;
        // Each record starts with its own empty reference list.
        SetReferences(new List<HandleEntry>());
    }

    public override void Close()
    {
        WriteXData(Material.XdataContainer);
        GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
        WriteInteger(Material.Numreactors);
        GetObjectReader().__n235b4e91d08112807962a08f(hasNoHardOwner);
        GetObjectReader().__ne7c4a80647f50e22ac669485(Material.StorageFlag);
        WriteString(Material.MaterialName);
        WriteString(Material.Description);
        WriteColor(Material.AmbientColor);
        WriteColor(Material.DiffuseColor);
        WriteMap(Material.DiffuseMap);
        WriteColor(Material.SpecularColor);
        WriteMap(Material.SpecularMap);
        // Missing numeric properties fall back to fixed values: 0.5 for gloss, and 1 for opacity
        // and refraction index.
        WriteDouble(Material.SpecularGlossFactor ?? 0.5d);
        WriteMap(Material.ReflectionMap);
        WriteDouble(Material.OpacityPercent ?? 1d);
        WriteMap(Material.OpacityMap);
        WriteMap(Material.BumpMap);
        WriteDouble(Material.RefractionIndex ?? 1d);
        WriteMap(Material.RefractionMap);
        // A hook for subclasses, placed after the refraction map and before the handles.
        WriteExtraData();
        OnInitialize();
    }

    public override void __n50a15a5892e24166dec6cd72(ItemCollection12 rw)
    {
        // Clears the Name of every XData entry on the material; nothing changes when there is no
        // XData.
        if (Material.XdataContainer != null && Material.XdataContainer.Xdatas.Count > 0)
        {
            foreach (var cadXdata in Material.XdataContainer.Xdatas)
            {
                cadXdata.Name = null;
            }
        }
    }

    public override void CollectReferences(ItemCollection12 rw)
    {
        // The soft owner is parsed as hexadecimal, so "1F" gives 31. When it does not parse, a
        // code-4 record with an empty handle takes its place, so each call adds exactly one owner
        // entry before the reactors.
        if (long.TryParse(Material.SoftOwner, System.Globalization.NumberStyles.HexNumber, null, out long softOwnerHandle))
        {
            GetReferences().Add(CreateOffsetRecord(softOwnerHandle, true, false));
        }
        else
        {
            GetReferences().Add(CreateHexHandleRecord(4, string.Empty));
        }

        // Each reactor adds a code-4 record, and Numreactors is then set to the reactor count so
        // that the number Close writes matches.
        foreach (string reactor in Material.Reactors)
        {
            GetReferences().Add(CreateHexHandleRecord(4, reactor));
        }

        Material.Numreactors = Material.Reactors.Count;
        // A hard owner is added last, with code 3, and clears the flag that Close writes.
        if (!string.IsNullOrEmpty(Material.HardOwner))
        {
            hasNoHardOwner = false;
            GetReferences().Add(CreateHexHandleRecord(3, Material.HardOwner));
        }
    }

    protected virtual void WriteExtraData()
    {
    }

    protected List<HandleEntry> GetReferences()
    {
        return references;
    }

    protected void SetReferences(List<HandleEntry> value)
    {
        references = value;
    }

    protected override void OnInitialize()
    {
        foreach (var item in GetReferences())
        {
            __n93c0563273cdad678246dfe8(item);
        }
    }

    private void WriteColor(CadMaterialColor color)
    {
        CadMaterialColorMethod? method = color.Method;
        // An unset method is written as the enum's default value, and the factor defaults to 1;
        // the integer value follows only when the method is Override.
        CadMaterialColorMethod m = method ?? default;
        WriteByte((byte)m);
        double? factor = color.Factor;
        WriteDouble(factor ?? 1d);
        method = color.Method;
        if (method.GetValueOrDefault() == CadMaterialColorMethod.Override & method != null)
        {
            WriteInteger(color.Value);
        }
    }

    private void WriteMap(CadMaterialMap map)
    {
        double? blendFactor = map.BlendFactor;
        WriteDouble(blendFactor ?? 1d);
        CadMaterialMapProjection? projection = map.Projection;
        // Projection, tiling and auto-transform each write 1 when unset.
        WriteByte(projection.HasValue ? (byte)projection.GetValueOrDefault() : (byte)1);
        CadMaterialMapSource? source;
        CadMaterialMapTiling? tiling = map.Tiling;
        WriteByte(tiling.HasValue ? (byte)tiling.GetValueOrDefault() : (byte)1);
        CadMaterialMapAutoTransform? autoTransform = map.AutoTransform;
        WriteByte(autoTransform.HasValue ? (byte)autoTransform.GetValueOrDefault() : (byte)1);
        // Uses the map's matrix only when it has exactly sixteen entries, otherwise
        // CadMaterialMap.IdentityMatrix.
        foreach (double number in map.TransformMatrix.Count == 16 ? map.TransformMatrix : CadMaterialMap.IdentityMatrix)
        {
            WriteDouble(number);
        }

        source = map.Source;
        // An unset source counts as File, and only File writes a filename, with null written as an
        // empty string.
        CadMaterialMapSource s = source ?? CadMaterialMapSource.File;
        WriteByte((byte)s);
        if (s == CadMaterialMapSource.File)
        {
            WriteString(map.FileName ?? string.Empty);
        }
    }
}

internal sealed class RasterImageDefReactorFactory : IBaseObjectProvider
{
    /// <summary>
    /// Each call returns a new instance.
    /// </summary>
    public CadBaseObject GetBaseObject()
    {
        return new CadRasterImageDefReactor();
    }
}

internal sealed class PolylineFactory : ICadEntityProvider
{
    /// <summary>
    /// Each call returns a new instance.
    /// </summary>
    public CadEntityBase GetCadEntity()
    {
        return new CadPolyline();
    }
}
