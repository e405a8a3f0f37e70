/*
 * Parses a Dirm directory chunk in two phases. ParseBody reads a flags byte, a component count and
 * one 32-bit offset per component, then notes where the following compressed section starts and
 * how long it is, and skips over it. GetComponents reads that section lazily on first call,
 * filling in each component's size, flags, id and optional name and title. The opt-in JSON fields
 * keep the lazy state, so a deserialized block can still load its details later.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonObject( MemberSerialization.OptIn )]
internal sealed class CompressedDataBlock
: DjvuChunk
{
    /// <summary>
    /// False from ParseBody until ReadComponentDetails finishes; GetComponents reads the section
    /// only while this is false.
    /// </summary>
    [JsonProperty]
    private bool isInitialized;

    [JsonProperty]
    private long dataLocation;

    /// <summary>
    /// Byte count of the section starting at dataLocation, computed in ReadComponentOffsets.
    /// </summary>
    [JsonProperty]
    private int compressedSectionLength;

    [JsonProperty]
    private bool isBundled;

    [JsonProperty]
    private int version;

    [JsonProperty]
    private PageInfo2[] components;

    public override BlockKind2 GetFormKind()
    {
        return BlockKind2.Dirm;
    }

    public bool GetIsBundled()
    {
        return isBundled;
    }

    /// <summary>
    /// Both private setters skip the assignment when the value is unchanged.
    /// </summary>
    private void SetIsBundled( bool value )
    {
        if ( GetIsBundled() == value )
        {
            return;
        }

        isBundled = value;
    }

    public int GetVersion()
    {
        return version;
    }

    private void SetVersion( int value )
    {
        if ( GetVersion() == value )
        {
            return;
        }

        version = value;
    }

    public PageInfo2[] GetComponents()
    {
        // ParseBody must run first: components is null before it, so components.Length would throw
        // NullReferenceException.
        if ( !isInitialized )
        {
            using ( SerializableBinaryReader reader = GetReader().ReadSegmentAt( dataLocation, GetLength() ) )
            {
                ReadComponentDetails( reader, components.Length, compressedSectionLength );
            }
        }

        return components;
    }

    protected override void ParseBody( SerializableBinaryReader reader )
    {
        sbyte flags = reader.ReadSByte();
        // Bit 7 is the bundled flag and the low seven bits are the version. Example: byte 0x81 is
        // sbyte -127; -127 >> 7 is -1 and -1 & 1 is 1, so bundled is true; -127 & 0x7F is 1, so
        // version is 1.
        SetIsBundled( ( ( flags >> 7 ) & 1 ) == 1 );
        SetVersion( flags & 0x7F );
        int count = reader.ReadInt16BigEndian();
        ReadComponentOffsets( reader, count );
    }

    private void ReadComponentOffsets( SerializableBinaryReader reader, int count )
    {
        var list = new List<PageInfo2>();
        for ( int i = 0; i < count; i++ )
        {
            int offset = reader.ReadInt32BigEndian();
            list.Add( new PageInfo2( offset ) );
        }

        dataLocation = reader.CurrentPosition();
        isInitialized = false;
        // Assumes the body starts 12 bytes after GetOffset(). Example: offset 100, length 50, two
        // components: after 1+2+8 bytes the position is 123, so 11 bytes are used and the section
        // is 39 bytes long.
        compressedSectionLength = (int)( GetLength() - ( reader.CurrentPosition() - GetOffset() - 12L ) );
        // Skipping the section leaves the reader at the end of this chunk, ready for the next one.
        reader.SeekTo( reader.CurrentPosition() + compressedSectionLength );
        components = list.ToArray();
    }

    private void ReadComponentDetails( SerializableBinaryReader reader, int count, int length )
    {
        // The section is stored column-wise: every 24-bit size, then every flag byte, then each
        // component's strings. The three loops must run in this order.
        SerializableBinaryReader section = reader.ReadSubStream( length );
        for ( int i = 0; i < count; i++ )
        {
            components[i].SetSize( section.ReadInt24BigEndian() );
        }

        for ( int i = 0; i < count; i++ )
        {
            components[i].ParseFlags( section.ReadSByte() );
        }

        for ( int i = 0; i < count; i++ )
        {
            components[i].SetId( section.ReadNullTerminatedString() );
            // The name and title strings are present only when the flags parsed earlier say so;
            // they follow the id in that order.
            if ( components[i].GetHasName() )
            {
                components[i].SetName( section.ReadNullTerminatedString() );
            }

            if ( components[i].GetHasTitle() )
            {
                components[i].SetTitle( section.ReadNullTerminatedString() );
            }
        }

        // Set only after every read succeeds, so a read that throws partway leaves the next
        // GetComponents call to try again.
        isInitialized = true;
    }
}
