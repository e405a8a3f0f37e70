/*
 * Builds a byte-keyed table of byte arrays from a static preset plus an extended set chosen by a
 * seed, together with a three-byte key array. The stream constructor first builds this default,
 * then hands the table to a ShapeFontReader and adopts the tables that reader produces. Any
 * exception during that step resets to the seed-built tables and leaves no reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed partial class ObjectTable
{
    private Dictionary<byte, byte[]> m_entryMap;
    private byte[] m_keyBytes;
    private short m_version;
    private ShapeFontReader m_reader;

    public ObjectTable(int handseed)
    {
        Initialize(handseed);
    }

    public ObjectTable(int handseed, Stream stream) : this(handseed)
    {
        try
        {
            // A null stream keeps the seed-built tables and a null reader.
            if (stream != null)
            {
                ShapeFontReader ocdshd = new ShapeFontReader(stream, GetEntryMap());
                SetReader(ocdshd);
                SetEntryMap(GetReader().m_headerTable);
                SetKeyBytes(GetReader().m_dwgTable);
            }
        }
        catch
        {
            // The catch takes every exception and rebuilds both tables from handseed, so a partly
            // read stream does not leave one table replaced and the other not.
            Initialize(handseed);
            SetReader(null);
        }
    }

    private static Dictionary<byte, byte[]> s_mDwgTablePreset = GetMDwgPresetTable();
    private static Dictionary<int, Dictionary<byte, byte[]>> s_mDwgTablesExtended = GetMDwgContainerTable();
    private static Dictionary<byte, byte[]> s_mDwgTableEmptyValues = GetMDwgEmptyValueTable();

    internal static byte[] PadBytes = new byte[3];

    public Dictionary<byte, byte[]> GetEntryMap()
    {
        return m_entryMap;
    }

    private void SetEntryMap(Dictionary<byte, byte[]> value)
    {
        m_entryMap = value;
    }

    public byte[] GetKeyBytes()
    {
        return m_keyBytes;
    }

    private void SetKeyBytes(byte[] value)
    {
        m_keyBytes = value;
    }

    public short GetVersion()
    {
        return m_version;
    }

    public void SetVersion(short value)
    {
        m_version = value;
    }

    public ShapeFontReader GetReader()
    {
        return m_reader;
    }

    private void SetReader(ShapeFontReader value)
    {
        m_reader = value;
    }

    private void Initialize(int handseed)
    {
        byte[] keyBytes;
        SetEntryMap(BuildEntryMap(handseed, out keyBytes));

        SetKeyBytes(keyBytes);
    }

    private static Dictionary<byte, byte[]> BuildEntryMap(int handseed, out byte[] abdByteArrayStreamSizeAndDataSize)
    {
        abdByteArrayStreamSizeAndDataSize = new byte[3];
        var tmpDwgTable = new Dictionary<byte, byte[]>();
        // Entries are copied into a new dictionary, so later changes do not alter the shared
        // preset. The byte arrays themselves are still shared.
        foreach (KeyValuePair<byte, byte[]> abdKeyValue in s_mDwgTablePreset)
        {
            tmpDwgTable.Add(abdKeyValue.Key, abdKeyValue.Value);
        }
        foreach (KeyValuePair<byte, byte[]> abdKeyValue in GetExtendedEntries(handseed))
        {
            // Extended keys are shifted by 250 with byte wrap-around, so 3 becomes 253 and 10
            // becomes 4. Add throws if a shifted key collides with a preset key.
            tmpDwgTable.Add((byte)(abdKeyValue.Key + (byte)250), abdKeyValue.Value);
        }

        return tmpDwgTable;
    }

    private static Dictionary<byte, byte[]> GetExtendedEntries(int handseed)
    {
        // handseed | 0xFF000000 is evaluated as a long. On little-endian platforms its first four
        // bytes give an int whose high byte is 0xFF, so handseed 0x12 looks up key 0xFF000012,
        // which is -16777198.
        Int32 handseedKey = BitConverter.ToInt32(BitConverter.GetBytes(handseed | 0xFF000000), 0);
        Dictionary<byte, byte[]> abdMDwgTable;
        if (!s_mDwgTablesExtended.TryGetValue(handseedKey, out abdMDwgTable))
        {
            // Unknown seeds fall back to the shared empty-values table, which is returned as is
            // and not copied.
            abdMDwgTable = s_mDwgTableEmptyValues;
        }

        return abdMDwgTable;
    }
}
