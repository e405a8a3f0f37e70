/*
 * Decodes symbols from an rANS-style stream that is read backwards from its end.
 * BuildFrequencyTables must run first to fill the slot-to-symbol table and the per-symbol
 * frequency and cumulative values. LoadInput then sets the initial state from the stream's last
 * bytes. Each DecodeSymbol call refills the state from earlier bytes and maps it to one symbol.
 * IsAtStart reports a state below lowerBound with no bytes left, and IsAtLimit a state exactly
 * equal to lowerBound.
 */
using ZenviNor.FileFormats.Cad.Dwg.CadSpatialFilter.Geometry;
using ZenviNor.FileFormats.Cad.Dwg.CadSpatialFilter.Meshing;
using ZenviNor.FileFormats.Cad.Dwg.CadSpatialFilter.Primitives;
using ZenviNor.Internal.Geometry;

internal sealed class FrequencyRangeDecoder
{
    private readonly int lowerBound;
    private readonly int totalFrequency;
    private readonly int precisionBits;
    private uint[] symbolTable;
    private FrequencyEntry[] frequencyEntries;
    private ByteCursor input;
    private int position;
    private uint state;


    public FrequencyRangeDecoder(int bits)
    {
        precisionBits = bits;
        // With bits = 12, totalFrequency is 4096 and lowerBound is 16384, so a loaded state lies
        // in [16384, 4194304).
        totalFrequency = 1 << bits;
        lowerBound = totalFrequency * 4;
    }


    public int LoadInput(ByteCursor data, int length)
    {
        if (length < 1)
        {
            return 1;
        }
        input = data;
        // The top two bits of the last byte choose how far position moves back (1 to 4 bytes) and
        // how many low bits of the initial state are kept: 6, 14, 22 or 30.
        var prefix = (uint)(data[length - 1] >> 6);
        if (prefix == 0)
        {
            position = length - 1;
            state = data[length - 1] & 63u;
        }
        else if (prefix == 1)
        {
            if (length < 2)
            {
                return 1;
            }
            position = length - 2;
            state = data.ReadUInt16(length - 2) & 16383u;
        }
        else if (prefix == 2)
        {
            if (length < 3)
            {
                return 1;
            }
            position = length - 3;
            state = data.ReadUInt32(length - 3) & 4194303u;
        }
        else if (prefix == 3)
        {
            if (length < 4)
            {
                return 1;
            }
            position = length - 4;
            state = data.ReadUInt32Swapped(length - 4) & 1073741823u;
        }
        else
        {
            return 1;
        }
        // The stored value is offset by lowerBound and must stay below lowerBound * 256. The
        // method returns 0 on success and 1 for input that is too short or out of range.
        state += (uint)lowerBound;
        if (state >= lowerBound * 256)
        {
            return 1;
        }
        return 0;
    }


    public bool IsAtLimit()
    {
        var self = this;
        return self.state == self.lowerBound;
    }


    public bool IsAtStart()
    {
        var self = this;
        if (self.state < self.lowerBound)
        {
            return self.position == 0;
        }
        return false;
    }


    public int DecodeSymbol()
    {
        int next;
        var range = default(SymbolRange);
        // Pulls bytes from the back, moving position toward 0, until the state reaches lowerBound
        // or no input is left.
        while (state < lowerBound &&
               position > 0)
        {
            state = (state * 256) + (uint)input[next = position - 1];
            position = next;
        }
        var quotient = (uint)(state / totalFrequency);
        var remainder = (uint)(state % totalFrequency);
        LookupSymbol(ref range, (int)remainder);
        // Example with totalFrequency 4096: state 18500 gives quotient 4 and slot 2116. A symbol
        // with frequency 1024 and cumulative 2048 then yields a new state of 4*1024 + 2116 - 2048
        // = 4164.
        state = ((quotient * range.rangeSize) + remainder) - range.rangeBase;
        return (int)range.symbol;
    }


    public bool BuildFrequencyTables(uint[] frequencies, int count)
    {
        uint cumulative = 0;
        symbolTable = new uint[totalFrequency];
        frequencyEntries = new FrequencyEntry[count];
        var previous = 0u;
        for (var symbolIndex = 0; symbolIndex < count; symbolIndex++)
        {
            var entry = default(FrequencyEntry);
            entry.frequency = frequencies[symbolIndex];
            entry.cumulative = cumulative;
            frequencyEntries[symbolIndex] = entry;
            cumulative += frequencies[symbolIndex];
            // Frequencies must sum to exactly totalFrequency; otherwise the method returns false
            // and leaves partly built tables. For example, bits 2 with frequencies {1, 3} gives
            // slots {0, 1, 1, 1}. A zero-frequency symbol gets no slot.
            if (cumulative > totalFrequency)
            {
                return false;
            }
            for (var slot = (int)previous; slot < cumulative; slot++)
            {
                symbolTable[slot] = (uint)symbolIndex;
            }
            previous = cumulative;
        }
        if (cumulative !=
            totalFrequency)
        {
            return false;
        }
        return true;
    }


    private void LookupSymbol(ref SymbolRange range, int slot)
    {
        var symbolValue = symbolTable[slot];
        range.symbol = symbolValue;
        range.rangeSize = frequencyEntries[symbolValue].frequency;
        range.rangeBase = frequencyEntries[symbolValue].cumulative;
    }


    private struct SymbolRange
    {
        internal uint symbol;
        internal uint rangeSize;
        internal uint rangeBase;
    }


    private struct FrequencyEntry
    {
        internal uint frequency;
        internal uint cumulative;
    }
}
