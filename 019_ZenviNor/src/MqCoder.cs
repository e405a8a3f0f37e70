/*
 * Codes binary symbols arithmetically into a byte list, keeping one state per context taken from a
 * fixed linked table. InitContextTable must run first to build the 94-entry table. InitStateTables
 * or ResetContexts then points each context slot at an entry, and StartEncoding binds the output
 * list. Each symbol goes through LoadContext and then DecodeSymbol, which chooses CodeMps or
 * CodeLps, narrows the interval, moves the context to a linked entry and renormalizes. Bytes leave
 * through ByteOut, which handles carries and 0xFF bytes. PutBits writes raw bits through the same
 * register and counter, and FlushEncoder or FlushBits ends a run.
 */
using System.Collections.Generic;

internal sealed class MqCoder
{
    /// <summary>
    /// Low end of the coding interval. ByteOut takes the next byte from bit 19 upward, or from bit
    /// 20 after a 0xFF byte, and treats bit 27 as a carry into the byte already written.
    /// </summary>
    private uint codeRegister;

    /// <summary>
    /// Width of the current interval; Renormalize doubles it until bit 15 is set, so after each
    /// coded symbol bit 15 is set.
    /// </summary>
    private uint interval;

    /// <summary>
    /// Number of shifts left before the next byte is due. Each shift in Renormalize or PutBits
    /// decrements it, and reaching zero triggers output, after which it restarts at 8, or at 7
    /// after a 0xFF byte.
    /// </summary>
    private uint bitCounter;

    /// <summary>
    /// Bytes are stored through the indexer at position rather than appended, so the list must
    /// already be long enough for everything the coder emits.
    /// </summary>
    private IList<byte> output;

    /// <summary>
    /// Index of the last byte written; it is the byte a carry may still increment, and its value
    /// decides whether the next byte gets 7 or 8 bits.
    /// </summary>
    private int position;

    private IList<byte> outputStart;

    private byte[] buffer;

    /// <summary>
    /// Current table entry for each context number. Coding a symbol replaces the slot with the
    /// entry the coder moves to.
    /// </summary>
    private TreeNode2[] primaryContexts;

    /// <summary>
    /// Built by InitContextTable; the two entries of each even/odd pair share their first
    /// constructor argument and differ only in the second, 0 or 1.
    /// </summary>
    private TreeNode2[] stateTable;

    /// <summary>
    /// Entry used by the next DecodeSymbol. It is not looked up from the context argument, so
    /// LoadContext must select the same context first.
    /// </summary>
    private TreeNode2 currentState;

    public TreeNode2[] GetPrimaryContexts()
    {
        
        return primaryContexts;
    }

    public void SetPrimaryContexts(TreeNode2[] value)
    {
        primaryContexts = value;
    }

    private TreeNode2[] GetStateTable()
    {
        
        return stateTable;
    }

    private void SetStateTable(TreeNode2[] value)
    {
        stateTable = value;
    }

    private TreeNode2 GetCurrentState()
    {
        
        return currentState;
    }

    private void SetCurrentState(TreeNode2 state)
    {
        currentState = state;
    }

    /// <summary>
    /// Creates all 94 entries first, then links each one: the left child is taken after a CodeMps
    /// that renormalizes, and the right child after CodeLps. For example, entry 0 moves to 2 after
    /// CodeMps and to 3, the entry with the other second argument, after CodeLps. Entries 90 and 91
    /// stay put after CodeMps, and 92 and 93 link only to themselves, so a context holding either
    /// of those never changes.
    /// </summary>
    public void InitContextTable()
    {
        SetStateTable(new TreeNode2[94]);
        GetStateTable()[0] = new TreeNode2(22017u, 0u);
        GetStateTable()[1] = new TreeNode2(22017u, 1u);
        GetStateTable()[2] = new TreeNode2(13313u, 0u);
        GetStateTable()[3] = new TreeNode2(13313u, 1u);
        GetStateTable()[4] = new TreeNode2(6145u, 0u);
        GetStateTable()[5] = new TreeNode2(6145u, 1u);
        GetStateTable()[6] = new TreeNode2(2753u, 0u);
        GetStateTable()[7] = new TreeNode2(2753u, 1u);
        GetStateTable()[8] = new TreeNode2(1313u, 0u);
        GetStateTable()[9] = new TreeNode2(1313u, 1u);
        GetStateTable()[10] = new TreeNode2(545u, 0u);
        GetStateTable()[11] = new TreeNode2(545u, 1u);
        GetStateTable()[12] = new TreeNode2(22017u, 0u);
        GetStateTable()[13] = new TreeNode2(22017u, 1u);
        GetStateTable()[14] = new TreeNode2(21505u, 0u);
        GetStateTable()[15] = new TreeNode2(21505u, 1u);
        GetStateTable()[16] = new TreeNode2(18433u, 0u);
        GetStateTable()[17] = new TreeNode2(18433u, 1u);
        GetStateTable()[18] = new TreeNode2(14337u, 0u);
        GetStateTable()[19] = new TreeNode2(14337u, 1u);
        GetStateTable()[20] = new TreeNode2(12289u, 0u);
        GetStateTable()[21] = new TreeNode2(12289u, 1u);
        GetStateTable()[22] = new TreeNode2(9217u, 0u);
        GetStateTable()[23] = new TreeNode2(9217u, 1u);
        GetStateTable()[24] = new TreeNode2(7169u, 0u);
        GetStateTable()[25] = new TreeNode2(7169u, 1u);
        GetStateTable()[26] = new TreeNode2(5633u, 0u);
        GetStateTable()[27] = new TreeNode2(5633u, 1u);
        GetStateTable()[28] = new TreeNode2(22017u, 0u);
        GetStateTable()[29] = new TreeNode2(22017u, 1u);
        GetStateTable()[30] = new TreeNode2(21505u, 0u);
        GetStateTable()[31] = new TreeNode2(21505u, 1u);
        GetStateTable()[32] = new TreeNode2(20737u, 0u);
        GetStateTable()[33] = new TreeNode2(20737u, 1u);
        GetStateTable()[34] = new TreeNode2(18433u, 0u);
        GetStateTable()[35] = new TreeNode2(18433u, 1u);
        GetStateTable()[36] = new TreeNode2(14337u, 0u);
        GetStateTable()[37] = new TreeNode2(14337u, 1u);
        GetStateTable()[38] = new TreeNode2(13313u, 0u);
        GetStateTable()[39] = new TreeNode2(13313u, 1u);
        GetStateTable()[40] = new TreeNode2(12289u, 0u);
        GetStateTable()[41] = new TreeNode2(12289u, 1u);
        GetStateTable()[42] = new TreeNode2(10241u, 0u);
        GetStateTable()[43] = new TreeNode2(10241u, 1u);
        GetStateTable()[44] = new TreeNode2(9217u, 0u);
        GetStateTable()[45] = new TreeNode2(9217u, 1u);
        GetStateTable()[46] = new TreeNode2(8705u, 0u);
        GetStateTable()[47] = new TreeNode2(8705u, 1u);
        GetStateTable()[48] = new TreeNode2(7169u, 0u);
        GetStateTable()[49] = new TreeNode2(7169u, 1u);
        GetStateTable()[50] = new TreeNode2(6145u, 0u);
        GetStateTable()[51] = new TreeNode2(6145u, 1u);
        GetStateTable()[52] = new TreeNode2(5633u, 0u);
        GetStateTable()[53] = new TreeNode2(5633u, 1u);
        GetStateTable()[54] = new TreeNode2(5121u, 0u);
        GetStateTable()[55] = new TreeNode2(5121u, 1u);
        GetStateTable()[56] = new TreeNode2(4609u, 0u);
        GetStateTable()[57] = new TreeNode2(4609u, 1u);
        GetStateTable()[58] = new TreeNode2(4353u, 0u);
        GetStateTable()[59] = new TreeNode2(4353u, 1u);
        GetStateTable()[60] = new TreeNode2(2753u, 0u);
        GetStateTable()[61] = new TreeNode2(2753u, 1u);
        GetStateTable()[62] = new TreeNode2(2497u, 0u);
        GetStateTable()[63] = new TreeNode2(2497u, 1u);
        GetStateTable()[64] = new TreeNode2(2209u, 0u);
        GetStateTable()[65] = new TreeNode2(2209u, 1u);
        GetStateTable()[66] = new TreeNode2(1313u, 0u);
        GetStateTable()[67] = new TreeNode2(1313u, 1u);
        GetStateTable()[68] = new TreeNode2(1089u, 0u);
        GetStateTable()[69] = new TreeNode2(1089u, 1u);
        GetStateTable()[70] = new TreeNode2(673u, 0u);
        GetStateTable()[71] = new TreeNode2(673u, 1u);
        GetStateTable()[72] = new TreeNode2(545u, 0u);
        GetStateTable()[73] = new TreeNode2(545u, 1u);
        GetStateTable()[74] = new TreeNode2(321u, 0u);
        GetStateTable()[75] = new TreeNode2(321u, 1u);
        GetStateTable()[76] = new TreeNode2(273u, 0u);
        GetStateTable()[77] = new TreeNode2(273u, 1u);
        GetStateTable()[78] = new TreeNode2(133u, 0u);
        GetStateTable()[79] = new TreeNode2(133u, 1u);
        GetStateTable()[80] = new TreeNode2(73u, 0u);
        GetStateTable()[81] = new TreeNode2(73u, 1u);
        GetStateTable()[82] = new TreeNode2(37u, 0u);
        GetStateTable()[83] = new TreeNode2(37u, 1u);
        GetStateTable()[84] = new TreeNode2(21u, 0u);
        GetStateTable()[85] = new TreeNode2(21u, 1u);
        GetStateTable()[86] = new TreeNode2(9u, 0u);
        GetStateTable()[87] = new TreeNode2(9u, 1u);
        GetStateTable()[88] = new TreeNode2(5u, 0u);
        GetStateTable()[89] = new TreeNode2(5u, 1u);
        GetStateTable()[90] = new TreeNode2(1u, 0u);
        GetStateTable()[91] = new TreeNode2(1u, 1u);
        GetStateTable()[92] = new TreeNode2(22017u, 0u);
        GetStateTable()[93] = new TreeNode2(22017u, 1u);
        LinkState(0, 2, 3);
        LinkState(1, 3, 2);
        LinkState(2, 4, 12);
        LinkState(3, 5, 13);
        LinkState(4, 6, 18);
        LinkState(5, 7, 19);
        LinkState(6, 8, 24);
        LinkState(7, 9, 25);
        LinkState(8, 10, 58);
        LinkState(9, 11, 59);
        LinkState(10, 76, 66);
        LinkState(11, 77, 67);
        LinkState(12, 14, 13);
        LinkState(13, 15, 12);
        LinkState(14, 16, 28);
        LinkState(15, 17, 29);
        LinkState(16, 18, 28);
        LinkState(17, 19, 29);
        LinkState(18, 20, 28);
        LinkState(19, 21, 29);
        LinkState(20, 22, 34);
        LinkState(21, 23, 35);
        LinkState(22, 24, 36);
        LinkState(23, 25, 37);
        LinkState(24, 26, 40);
        LinkState(25, 27, 41);
        LinkState(26, 58, 42);
        LinkState(27, 59, 43);
        LinkState(28, 30, 29);
        LinkState(29, 31, 28);
        LinkState(30, 32, 28);
        LinkState(31, 33, 29);
        LinkState(32, 34, 30);
        LinkState(33, 35, 31);
        LinkState(34, 36, 32);
        LinkState(35, 37, 33);
        LinkState(36, 38, 34);
        LinkState(37, 39, 35);
        LinkState(38, 40, 36);
        LinkState(39, 41, 37);
        LinkState(40, 42, 38);
        LinkState(41, 43, 39);
        LinkState(42, 44, 38);
        LinkState(43, 45, 39);
        LinkState(44, 46, 40);
        LinkState(45, 47, 41);
        LinkState(46, 48, 42);
        LinkState(47, 49, 43);
        LinkState(48, 50, 44);
        LinkState(49, 51, 45);
        LinkState(50, 52, 46);
        LinkState(51, 53, 47);
        LinkState(52, 54, 48);
        LinkState(53, 55, 49);
        LinkState(54, 56, 50);
        LinkState(55, 57, 51);
        LinkState(56, 58, 52);
        LinkState(57, 59, 53);
        LinkState(58, 60, 54);
        LinkState(59, 61, 55);
        LinkState(60, 62, 56);
        LinkState(61, 63, 57);
        LinkState(62, 64, 58);
        LinkState(63, 65, 59);
        LinkState(64, 66, 60);
        LinkState(65, 67, 61);
        LinkState(66, 68, 62);
        LinkState(67, 69, 63);
        LinkState(68, 70, 64);
        LinkState(69, 71, 65);
        LinkState(70, 72, 66);
        LinkState(71, 73, 67);
        LinkState(72, 74, 68);
        LinkState(73, 75, 69);
        LinkState(74, 76, 70);
        LinkState(75, 77, 71);
        LinkState(76, 78, 72);
        LinkState(77, 79, 73);
        LinkState(78, 80, 74);
        LinkState(79, 81, 75);
        LinkState(80, 82, 76);
        LinkState(81, 83, 77);
        LinkState(82, 84, 78);
        LinkState(83, 85, 79);
        LinkState(84, 86, 80);
        LinkState(85, 87, 81);
        LinkState(86, 88, 82);
        LinkState(87, 89, 83);
        LinkState(88, 90, 84);
        LinkState(89, 91, 85);
        LinkState(90, 90, 86);
        LinkState(91, 91, 87);
        LinkState(92, 92, 92);
        LinkState(93, 93, 93);
    }

    /// <summary>
    /// Points contexts 0 to 18 at entry 0. The state table must already exist, and primaryContexts
    /// must have at least 19 slots.
    /// </summary>
    public void ResetContexts()
    {
        for (int index = 0; index < 19; index++)
        {
            GetPrimaryContexts()[index] = GetStateTable()[0];
        }
    }

    /// <summary>
    /// Sets a context to the even entry at baseIndex plus twice stateIndex; baseIndex 0 with
    /// stateIndex 46 gives entry 92.
    /// </summary>
    public void CopyContextState(int context, int baseIndex, int stateIndex)
    {
        GetPrimaryContexts()[context] = GetStateTable()[baseIndex + (stateIndex << 1)];
    }

    /// <summary>
    /// Sets the interval to 0x8000 and the register to zero, then binds the output list. ByteOut
    /// advances position before storing, so emitted bytes start at index 1. LoadContext(0) reads
    /// primaryContexts, so the contexts must be set first.
    /// </summary>
    public void StartEncoding(IList<byte> data)
    {
        LoadContext(0);
        interval = 32768u;
        codeRegister = 0u;
        output = data;
        position = 0;
        // The first output byte is held back: 12 shifts must pass before it is emitted, or 13 when
        // the byte before it is 255.
        bitCounter = 12u;
        if (output[position] == byte.MaxValue)
        {
            bitCounter = 13u;
        }
        outputStart = data;
    }

    /// <summary>
    /// Makes the entry stored for this context the current one; the DecodeSymbol call for that
    /// context must follow before another LoadContext.
    /// </summary>
    public void LoadContext(int context)
    {
        SetCurrentState(GetPrimaryContexts()[context]);
    }

    /// <summary>
    /// Writes one raw bit with no interval arithmetic, placing it at bit bitCounter-1 of the
    /// register. After ResetRegister, PutBits(1) then PutBits(0) leaves 0x80 in the register and
    /// the counter at 6. When the counter reaches zero, the register's low byte is stored, and the
    /// next byte gets only 7 bits if this one is 0xFF.
    /// </summary>
    public void PutBits(uint bits)
    {
        bitCounter--;
        codeRegister += bits << (int)bitCounter;
        if (bitCounter == 0)
        {
            position++;
            output[position] = (byte)codeRegister;
            bitCounter = 8u;
            if (output[position] == byte.MaxValue)
            {
                bitCounter = 7u;
            }
            codeRegister = 0u;
        }
    }

    /// <summary>
    /// A symbol equal to the current entry's GetRangeEnd value takes the CodeMps path, and any
    /// other symbol takes the CodeLps path. The context argument only names the slot that receives
    /// the new entry.
    /// </summary>
    public void DecodeSymbol(uint symbol, int context)
    {
        if (GetCurrentState().GetRangeEnd() == symbol)
        {
            CodeMps(context);
        }
        else
        {
            CodeLps(context);
        }
    }

    /// <summary>
    /// Codes the symbols 1, 0, 1, 0 in context 18, because i runs from 1 to 4 and i % 2 alternates.
    /// After InitStateTables, context 18 holds entry 92, which links only to itself.
    /// </summary>
    public void DecodeRun()
    {
        LoadContext(18);
        for (int i = 1; i < 5; i++)
        {
            DecodeSymbol((uint)(i % 2), 18);
        }
    }

    /// <summary>
    /// SetBits fills the register's low bits, and each ByteOut pushes out a byte after the register
    /// is shifted by the pending count. Position then moves past the last byte unless that byte is
    /// 0xFF.
    /// </summary>
    public void FlushEncoder()
    {
        SetBits();
        codeRegister <<= (int)bitCounter;
        ByteOut();
        codeRegister <<= (int)bitCounter;
        ByteOut();
        if (output[position] != byte.MaxValue)
        {
            position++;
        }
    }

    /// <summary>
    /// Prepares for PutBits with an empty register and a full 8-bit byte to fill.
    /// </summary>
    public void ResetRegister()
    {
        codeRegister = 0u;
        bitCounter = 8u;
    }

    /// <summary>
    /// Starts a new segment in the same output list. The interval and register are reset as in
    /// StartEncoding, but position steps back one, so the byte there chooses 12 or 13 initial
    /// shifts, as output[0] did.
    /// </summary>
    public void RestartDecoder()
    {
        LoadContext(0);
        interval = 32768u;
        codeRegister = 0u;
        bitCounter = 12u;
        position--;
        if (output[position] == byte.MaxValue)
        {
            bitCounter = 13u;
        }
    }

    /// <summary>
    /// Position minus one cast to uint, so a position of 0 gives uint.MaxValue.
    /// </summary>
    public static uint GetBytePosition(MqCoder coder)
    {
        return (uint)(coder.position - 1);
    }

    /// <summary>
    /// Sets contexts 0 to 18 to entry 0, then overrides three of them: context 18 gets entry 92
    /// (46*2), context 17 gets entry 6 (3*2) and context 0 gets entry 8 (4*2).
    /// </summary>
    public void InitStateTables()
    {
        ResetContexts();
        CopyContextState(18, 0, 46);
        CopyContextState(17, 0, 3);
        CopyContextState(0, 0, 4);
    }

    /// <summary>
    /// Starts with remaining at 12 minus the counter, then repeatedly shifts the register by the
    /// pending count and emits a byte until remaining is used up. With the counter at 8, remaining
    /// is 4, one ByteOut runs, and its new counter of 8 takes remaining to -4. A final ByteOut
    /// follows unless the last byte is 0xFF.
    /// </summary>
    public void FlushBits()
    {
        for (int remaining = 11 - (int)bitCounter + 1; remaining > 0; remaining -= (int)bitCounter)
        {
            codeRegister <<= (int)bitCounter;
            bitCounter = 0u;
            ByteOut();
        }
        if (output[position] != byte.MaxValue)
        {
            ByteOut();
        }
    }

    /// <summary>
    /// Sets the register's low 16 bits to ones and subtracts 0x8000 if that reaches register plus
    /// interval. With register 0x10000 and interval 0x8000, the limit is 0x18000; ORing gives
    /// 0x1FFFF, which is not below the limit, so the result is 0x17FFF.
    /// </summary>
    private void SetBits()
    {
        uint limit = codeRegister + interval;
        codeRegister |= 65535u;
        if (codeRegister >= limit)
        {
            codeRegister -= 32768u;
        }
    }

    /// <summary>
    /// Stores references to the shared table entries as children. Linking has to wait until every
    /// entry exists, because many links point to later indices.
    /// </summary>
    private void LinkState(int index, int left, int right)
    {
        TreeNode2[] table = GetStateTable();
        int slot = index;
        table[slot].SetLeftChild(GetStateTable()[left]);
        GetStateTable()[index].SetRightChild(GetStateTable()[right]);
    }

    /// <summary>
    /// Subtracts GetRangeStart from the interval. If the remainder is smaller than GetRangeStart,
    /// the interval keeps the remainder and the register gains GetRangeStart; otherwise the
    /// interval becomes GetRangeStart. For example, 0x8000 minus 0x5000 leaves 0x3000, which is
    /// smaller, so the register gains 0x5000. The context then always moves to the right child, and
    /// Renormalize always runs.
    /// </summary>
    private void CodeLps(int context)
    {
        interval -= GetCurrentState().GetRangeStart();
        if (interval < GetCurrentState().GetRangeStart())
        {
            codeRegister += GetCurrentState().GetRangeStart();
        }
        else
        {
            interval = GetCurrentState().GetRangeStart();
        }
        SetCurrentState(GetCurrentState().GetRightChild());
        GetPrimaryContexts()[context] = GetCurrentState();
        Renormalize();
    }

    /// <summary>
    /// If bit 15 survives the subtraction, only the register grows and the state stays; for
    /// example, 0xA000 minus 0x1000 leaves 0x9000. Otherwise the exchange is mirrored from CodeLps:
    /// 0x8000 minus 0x5000 leaves 0x3000, so the interval becomes 0x5000, and the context moves to
    /// the left child.
    /// </summary>
    private void CodeMps(int context)
    {
        interval -= GetCurrentState().GetRangeStart();
        if ((interval & 0x8000) == 0)
        {
            if (interval < GetCurrentState().GetRangeStart())
            {
                interval = GetCurrentState().GetRangeStart();
            }
            else
            {
                codeRegister += GetCurrentState().GetRangeStart();
            }
            SetCurrentState(GetCurrentState().GetLeftChild());
            GetPrimaryContexts()[context] = GetCurrentState();
            Renormalize();
        }
        else
        {
            codeRegister += GetCurrentState().GetRangeStart();
        }
    }

    /// <summary>
    /// Doubles the interval and register together until bit 15 of the interval is set, emitting a
    /// byte whenever the counter reaches zero; the do loop shifts at least once.
    /// </summary>
    private void Renormalize()
    {
        do
        {
            interval <<= 1;
            codeRegister <<= 1;
            bitCounter--;
            if (bitCounter == 0)
            {
                ByteOut();
            }
        }
        while ((interval & 0x8000) == 0);
    }

    /// <summary>
    /// After a 0xFF byte, the next byte takes bits 20 to 27 and counts only 7 bits. Without a carry
    /// in bit 27, it takes bits 19 to 26. With a carry, the previous byte is incremented first.
    /// </summary>
    private void ByteOut()
    {
        if (output[position] == byte.MaxValue)
        {
            position++;
            output[position] = (byte)(codeRegister >> 20);
            codeRegister &= 1048575u;
            bitCounter = 7u;
        }
        else if ((codeRegister & 0x8000000) == 0)
        {
            position++;
            output[position] = (byte)(codeRegister >> 19);
            codeRegister &= 524287u;
            bitCounter = 8u;
        }
        else
        {
            // This branch runs only when the previous byte is not 0xFF, so the increment cannot
            // wrap it.
            output[position]++;
            if (output[position] == byte.MaxValue)
            {
                // Clears bit 27 so it does not land in the top bit of the 7-bit byte taken from
                // bit 20 upward.
                codeRegister &= 134217727u;
                position++;
                output[position] = (byte)(codeRegister >> 20);
                codeRegister &= 1048575u;
                bitCounter = 7u;
            }
            else
            {
                position++;
                output[position] = (byte)(codeRegister >> 19);
                codeRegister &= 524287u;
                bitCounter = 8u;
            }
        }
    }
}
