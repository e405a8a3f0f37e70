/*
 * Holds an immutable pair of 32-bit words and translates between single-bit values of the low word
 * and one-byte codes. The static constructor fills two tables with the same pairs in opposite
 * directions. GetCode looks up a code from the whole low word, and WithFlag turns a code back into
 * a bit and ORs it into a new instance. Equality and hashing use both words, but only the low word
 * takes part in code lookups.
 */
using System;

internal sealed class FlagSet
{
    private readonly uint lowWord;
    private readonly uint highWord;

    private static readonly UIntByteMap HPart_Table;
    private static readonly FlagLookupTable LPart_Table;

    public static readonly FlagSet EmptyPart;

    public FlagSet(uint lowWord, uint highWord)
    {
        this.lowWord = lowWord;
        this.highWord = highWord;
    }

    /// <summary>
    /// Reads eight bytes from start, low word first, in the machine's byte order, so the array
    /// needs at least start + 8 bytes.
    /// </summary>
    public FlagSet(byte[] current, int start)
    {
        lowWord = BitConverter.ToUInt32( current, start );
        highWord = BitConverter.ToUInt32( current, start + 4 );
    }

    static FlagSet()
    {
        // Both tables must exist before the AddMaps calls below fill them.
        HPart_Table = new UIntByteMap();
        LPart_Table = new FlagLookupTable();
        EmptyPart = new FlagSet( 0u, 0u );

        AddMaps( 0x00000001, 0 );
        AddMaps( 0x00000002, 0xEE );
        AddMaps( 0x00000004, 0xCC );
        AddMaps( 0x00000008, 0xA1 );
        AddMaps( 0x00000010, 0xA2 );
        AddMaps( 0x00000020, 0xB1 );
        AddMaps( 0x00000040, 0xB2 );
        AddMaps( 0x00000080, 0xBA );
        AddMaps( 0x00000100, 0xA3 );
        AddMaps( 0x00010000, 0xDE );
        AddMaps( 0x00020000, 0x80 );
        AddMaps( 0x00040000, 0x86 );
        AddMaps( 0x00080000, 0x81 );
        AddMaps( 0x00100000, 0x88 );
        AddMaps( 0x00200000, 0x82 );
        AddMaps( 0x20000000, 0x4D );
        AddMaps( 0x40000000, 0xFF );
        AddMaps( 0x80000000, 0x02 );
    }

    public uint GetLowWord()
    {
        return lowWord;
    }

    public uint GetHighWord()
    {
        return highWord;
    }

    public bool IsTopBitSet()
    {
        return BitHelper.IsSet( lowWord, 0x80000000u );
    }

    /// <inheritdoc />
    public override bool Equals(object part)
    {
        if( part == null )
            return false;
        if( ReferenceEquals( this, part ) )
            return true;
        if( part.GetType() != GetType() )
            return false;
        return Equals( (FlagSet)part );
    }

    private bool Equals(FlagSet part)
    {
        return lowWord == part.lowWord && highWord == part.highWord;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Multiplying the low word by 397 before the XOR makes the pairs (a, b) and (b, a) usually
        // hash differently.
        return (int)( ( lowWord * 397u ) ^ highWord );
    }

    private static void AddMaps(uint hex, byte part)
    {
        HPart_Table.Add( hex, part );
        LPart_Table.Add( part, hex );
    }

    public byte GetCode()
    {
        // Only an exact low-word match is found: a low word of 0x00000003 holds two mapped bits
        // but is no key, so 0x01 is returned.
        if( HPart_Table.ContainsKey( lowWord ) )
        {
            return HPart_Table[lowWord];
        }

        return 0x01;
    }

    public FlagSet WithFlag(byte value)
    {
        if( !LPart_Table.ContainsKey( value ) )
        {
            // An unknown code returns this same instance rather than a copy.
            return this;
        }

        var current = LPart_Table[value];

        // For example, code 0xEE on low word 0x00000001 gives 0x00000003, with the high word kept.
        return new FlagSet( lowWord | current, highWord );
    }
}
