/*
 * Reads, holds and writes a versioned binary record: a header, optional property entries, two tag
 * bytes, and then one or two nested objects or a raw byte tail. The reading constructor accepts
 * versions 2 and 3, which carry their fields as fixed integers, and version 4, which carries them
 * as two length-prefixed entry lists that the limit and lifetime are taken from. The other
 * constructors set the fields directly. Serialize and WriteContent turn the fields back into bytes
 * in two different layouts, and both scale the lifetime down by 1000 for the integer they write.
 */
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Versioned binary record with a header, property entries and nested payload objects.
/// </summary>
internal sealed class SecureEnvelope2 : ChunkBase
{
    /// <summary>
    /// Parses the record.
    /// </summary>
    internal SecureEnvelope2(ISourceRecord r)
    {
        // The first integer is the version, and it decides the layout of everything after it.
        m_elementType = r.ReadInt32();
        if (m_elementType == 3 || m_elementType == 2)
        {
            // Versions 2 and 3 have an integer here that is read and discarded. The stored length
            // is multiplied by 1000, so a stored 7 becomes a lifetime of 7000. The position read
            // next becomes the limit.
            r.ReadInt32();
            m_documentElement = r.ReadInt32();
            m_elementLength = BinaryStreamUtil.ReadLength(r) * 1000L;
            m_plcId = (long)BinaryStreamUtil.ReadPosition(r);
            m_shapeType = (IStreamTarget)r.ReadInt32();
            m_wrapType = (ChunkKind)r.ReadInt32();
        }
        else if (m_elementType == 4)
        {
            m_documentElement = r.ReadInt32();
            m_shapeType = (IStreamTarget)r.ReadInt32();
            m_wrapType = (ChunkKind)r.ReadInt32();
            List<BinaryBlobBase> results;
            ElementReader prlReader;
            BinaryBlobBase prl;
            // Version 4 stores its properties as a block whose length comes first. The block is
            // parsed on its own stream, one element at a time, until ReadElement returns null.
            byte[] propertyArray = new byte[(int)BinaryStreamUtil.ReadBlockLength((Stream)r)];
            r.ReadFully(propertyArray);
            prlReader = new ElementReader(new MemoryStream(propertyArray, false));
            results = new List<BinaryBlobBase>();
            while ((prl = prlReader.ReadElement()) != null)
                results.Add(prl);
            m_properties = results.ToArray();
            // Entries of known types override the header fields: an Int64Value2 sets the limit and
            // a LifetimeValue sets the lifetime. When several are present, the last one wins.
            foreach (BinaryBlobBase prl1 in m_properties)
            {
                Int64Value2 longValue = prl1 as Int64Value2;
                if (longValue != null)
                {
                    m_plcId = longValue.DecodeLong();
                    continue;
                }
                LifetimeValue lifetimeValue = prl1 as LifetimeValue;
                if (lifetimeValue != null)
                    m_elementLength = SeedSource.ToInt64(lifetimeValue.GetValue());
            }

            byte[] data = new byte[(int)BinaryStreamUtil.ReadBlockLength((Stream)r)];
            r.ReadFully(data);
            prlReader = new ElementReader(new MemoryStream(data, false));
            // The list is reused for the second block. ToArray already copied the first block, so
            // clearing the list leaves m_properties intact.
            results.Clear();
            while ((prl = prlReader.ReadElement()) != null)
                results.Add(prl);
            m_arrayProperties = results.ToArray();
            // Only Int64Value2 entries matter in the second block, and they override any limit
            // taken from the first block.
            foreach (BinaryBlobBase prl2 in m_arrayProperties)
            {
                Int64Value2 longValue = prl2 as Int64Value2;
                if (longValue != null)
                    m_plcId = longValue.DecodeLong();
            }
        }
        else
        {
            // The rest of the stream is consumed before the exception for an unknown version is
            // thrown.
            StreamUtilities.DrainStream((Stream)r);
            throw new AppException(StringTable.GetString(1246069041) + m_elementType.ToString());
        }

        // Every version ends its header with two tag bytes, which GetTag returns as a copy.
        m_array = new byte[2];
        r.ReadFully(m_array);

        // The shape type fixes what follows: one nested object for the single kinds and two for
        // the pair kinds. A value without a named case that lies from 100 to 110 keeps the whole
        // remaining stream as raw bytes; any other value throws IOException.
        switch (m_shapeType)
        {
            case IStreamTarget.Single:
            case IStreamTarget.SingleAlternate:
                WrappedObject document = new WrappedObject(r);
                m_documents = new WrappedObject[]{document};
                break;
            case IStreamTarget.Pair:
            case IStreamTarget.PairAlternate:
            case IStreamTarget.PairExtended:
                WrappedObject mainDoc = new WrappedObject(r);
                WrappedObject secondDoc = new WrappedObject(r);
                m_documents = new WrappedObject[]{mainDoc, secondDoc};
                break;
            case IStreamTarget.SecondaryPair:
            case IStreamTarget.SecondaryPairAlternate:
                WrappedObject @and = new WrappedObject(r);
                WrappedObject doc = new WrappedObject(r);
                m_documents = new WrappedObject[]{@and, doc};
                break;
            default:
                if ((int)m_shapeType < 100 || (int)m_shapeType > 110)
                    throw new IOException(StringTable.GetString(1246069021) + m_shapeType.ToString());
                m_documents = null;
                m_bytes = StreamUtilities.ReadAllBytes((Stream)r);
                break;
        }
    }

    /// <summary>
    /// Initializes new instance of version 4.
    /// </summary>
    public SecureEnvelope2(int documentElement, long plcId, IStreamTarget type, ChunkKind wrap, BinaryBlobBase[] properties, BinaryBlobBase[] arrayProperties, byte[] array, WrappedObject[] documents)
        : this(4, documentElement, plcId, type, wrap, properties, arrayProperties, array, documents) { }

    /// <summary>
    /// Initializes new instance without property entries.
    /// </summary>
    public SecureEnvelope2(int elementType, int documentElement, long plcId, IStreamTarget type, ChunkKind wrap, long lifetime, byte[] array, WrappedObject[] documents)
        : this(elementType, documentElement, plcId, type, wrap, null, null, array, documents)
    {
        // The main constructor receives null properties here, so it skips SetShapeBind; the
        // lifetime is then set from the argument.
        m_elementLength = lifetime;
    }

    /// <summary>
    /// Initializes new instance.
    /// </summary>
    public SecureEnvelope2(int elementType, int documentElement, long plcId, IStreamTarget shapeType, ChunkKind wrapType, BinaryBlobBase[] properties, BinaryBlobBase[] arrayProperties, byte[] array, WrappedObject[] documents)
    {
        m_elementType = elementType;
        m_documentElement = documentElement;
        m_plcId = plcId;

        m_shapeType = shapeType;
        m_wrapType = wrapType;

        m_properties = properties;
        m_arrayProperties = arrayProperties;

        m_array = array;
        m_documents = documents;

        // When property entries are given, the lifetime comes from the first LifetimeValue among
        // them. Without one it stays 0.
        if (properties != null)
            SetShapeBind();
    }

    public int GetVersion()
    {
        return m_elementType;
    }

    public int GetMode()
    {
        return m_documentElement;
    }

    public long GetLimit()
    {
        return m_plcId;
    }

    /// <summary>
    /// Copy of the two tag bytes.
    /// </summary>
    public byte[] GetTag()
    {
        return ByteUtil.Copy(m_array);
    }

    /// <summary>
    /// Serializes the header and property entries.
    /// </summary>
    public byte[] Serialize()
    {
        // Versions 2 and 3 serialize to 5 bytes: the mode, then the lifetime divided by 1000 as a
        // 32-bit value. A lifetime of 7000 is written as 7.
        if (m_elementType == 3 || m_elementType == 2)
        {
            long length = m_elementLength / 1000L;
            byte[] result = new byte[5];
            result[0] = (byte)m_documentElement;
            ByteWordConverter.WriteUInt32((uint)length, result, 1);
            return result;
        }

        // Any version other than 2 or 3 uses this layout: four header bytes, a two-byte big-endian
        // length placeholder, the entries, and then a six-byte trailer made of the version, 255
        // and the big-endian offset where the trailer starts.
        MemoryStream stream = new MemoryStream();
        stream.WriteByte((byte)GetVersion());
        stream.WriteByte((byte)GetMode());
        stream.WriteByte((byte)GetAlgorithm());
        stream.WriteByte((byte)GetScheme());
        long lengthPosition = stream.Position;
        stream.WriteByte(0);
        stream.WriteByte(0);
        BinaryBlobBase[] entries = GetEntries();
        for (int i = 0; i != entries.Length; i++)
            entries[i].WriteTo(stream);
        // Example: the header fills bytes 0 to 3 and the placeholder bytes 4 and 5. If the entries
        // are 10 bytes long they end at 16, so the length is 16 - 4 - 2 = 10 and the trailer
        // records offset 16. Convert.ToUInt16 throws OverflowException when the entries exceed
        // 65535 bytes.
        ushort entriesLength = Convert.ToUInt16(stream.Position - lengthPosition - 2L);
        uint position = Convert.ToUInt32(stream.Position);
        stream.WriteByte((byte)GetVersion());
        stream.WriteByte(255);
        stream.WriteByte((byte)(position >> 24));
        stream.WriteByte((byte)(position >> 16));
        stream.WriteByte((byte)(position >> 8));
        stream.WriteByte((byte)position);
        // Seeking back overwrites only the two placeholder bytes, and ToArray still returns the
        // whole stream, trailer included.
        stream.Position = lengthPosition;
        stream.WriteByte((byte)(entriesLength >> 8));
        stream.WriteByte((byte)entriesLength);
        return stream.ToArray();
    }

    public IStreamTarget GetAlgorithm()
    {
        return m_shapeType;
    }

    public ChunkKind GetScheme()
    {
        return m_wrapType;
    }

    public WrappedObject[] GetSteps()
    {
        return m_documents;
    }

    /// <summary>
    /// Binary data of the nested objects, or the raw payload when there are none.
    /// </summary>
    public byte[] GetPayload()
    {
        // The raw tail is cloned, so callers cannot change the stored bytes. Otherwise the nested
        // objects are written one after another into a new buffer.
        if (m_bytes != null)
            return (byte[])m_bytes.Clone();

        MemoryStream textStream = new MemoryStream();
        using (BlockStreamWriter binaryWriter = new BlockStreamWriter(textStream))
        {
            foreach (WrappedObject doc in m_documents)
            {
                try
                {
                    binaryWriter.WriteItem(doc);
                }
                catch (IOException ex)
                {
                    // An IOException while writing an object is rethrown as a plain Exception
                    // whose message includes the original exception's text.
                    throw new Exception(StringTable.GetString(1246068981) + ex);
                }
            }
        }

        return textStream.ToArray();
    }

    public BinaryBlobBase[] GetEntries()
    {
        return m_properties;
    }

    public BinaryBlobBase[] GetSecondaryEntries()
    {
        return m_arrayProperties;
    }

    public long GetLifetime()
    {
        return m_elementLength;
    }

    /// <summary>
    /// Writes the record into given writer.
    /// </summary>
    public override void WriteContent(BlockStreamWriter writer)
    {
        // The record is built in memory first, so it can be written as a single tagged Envelope
        // chunk.
        MemoryStream memWriter = new MemoryStream();
        using (BlockStreamWriter binWriter = new BlockStreamWriter(memWriter))
        {
            binWriter.WriteByte((byte)m_elementType);

            if (m_elementType == 3 || m_elementType == 2)
            {
                // For versions 2 and 3, the version byte is followed by a byte 5 and the mode,
                // then the lifetime divided by 1000 as an Int32, the limit as an Int64, and the
                // shape and wrap types as one byte each.
                binWriter.Write(new byte[] { 5, (byte)m_documentElement });
                binWriter.WriteInt32((int)(m_elementLength / 1000L));
                binWriter.WriteInt64(m_plcId);
                binWriter.Write(new byte[] { (byte)m_shapeType, (byte)m_wrapType });
            }
            else if (m_elementType == 4)
            {
                binWriter.Write(new byte[] { (byte)m_documentElement, (byte)m_shapeType, (byte)m_wrapType });
                // Each entry list is written as a 16-bit length followed by the bytes that
                // GetBlockBytes produced.
                WriteBlock(binWriter, GetBlockBytes(m_properties));
                WriteBlock(binWriter, GetBlockBytes(m_arrayProperties));
            }
            else
            {
                throw new IOException(StringTable.GetString(1246068958) + m_elementType.ToString());
            }

            binWriter.Write(m_array);

            // The nested objects are written when they exist; otherwise the raw byte tail is
            // written.
            if (m_documents != null)
                binWriter.WriteItems(m_documents);
            else
                binWriter.Write(m_bytes);
        }

        writer.WriteTaggedBytes(ChunkKind2.Envelope, memWriter.ToArray());
    }

    /// <summary>
    /// Writes a length-prefixed block into given output.
    /// </summary>
    private static void WriteBlock(BlockStreamWriter writer, byte[] data)
    {
        writer.WriteInt16((short)data.Length);
        writer.Write(data);
    }

    /// <summary>
    /// Converts entries into byte array.
    /// </summary>
    private static byte[] GetBlockBytes(BinaryBlobBase[] entries)
    {
        MemoryStream memoryStream = new MemoryStream();

        foreach (BinaryBlobBase entry in entries)
            entry.WriteTo(memoryStream);

        return memoryStream.ToArray();
    }

    /// <summary>
    /// Takes the lifetime from the first entry that holds one.
    /// </summary>
    private void SetShapeBind()
    {
        // This method stops at the first lifetime entry, whereas the reading constructor keeps
        // overwriting until the last one.
        foreach (BinaryBlobBase prl in m_properties)
        {
            LifetimeValue lifetimeValue = prl as LifetimeValue;
            if (lifetimeValue != null)
            {
                m_elementLength = SeedSource.ToInt64(lifetimeValue.GetValue());
                return;
            }
        }
    }

    public static SecureEnvelope2 Deserialize(byte[] data)
    {
        // Parses a complete record from a byte array through the reading constructor.
        return new SecureEnvelope2(ISourceRecord.FromStream(new MemoryStream(data)));
    }

    /// <summary>
    /// Holds the record version; reading and WriteContent support only 2, 3 and 4.
    /// </summary>
    private int m_elementType;
    private int m_documentElement;
    /// <summary>
    /// Holds the lifetime in its scaled form; the integer written out is this value divided by
    /// 1000.
    /// </summary>
    private long m_elementLength;
    private long m_plcId;
    private IStreamTarget m_shapeType;
    private ChunkKind m_wrapType;
    /// <summary>
    /// After reading, only one of m_documents and m_bytes is set, and m_bytes is set only for shape
    /// types from 100 to 110.
    /// </summary>
    private WrappedObject[] m_documents;
    private byte[] m_array;
    private BinaryBlobBase[] m_properties;
    private BinaryBlobBase[] m_arrayProperties;
    private byte[] m_bytes;
}
