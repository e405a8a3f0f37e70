/*
 * Reads and writes an 8-byte record: a 16-bit instruction word, a 32-bit operand and a 16-bit
 * selector, read in that order by the BinaryReader constructor. The operand is either kept as read
 * or unpacked from a shifted form, depending on bit 30 and on whether CompatHelper reports the
 * settings as wide. The selector picks the OperandValue, either built from the StandardOpcodes
 * table or taken from the caller's rgxst list. A second constructor builds a record from explicit
 * values with an empty OperandValue. WriteTo emits the same 2 + 4 + 2 byte layout, but writes only
 * the operand back.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class ParagraphStyleRecord : IBinarySerializable
{
    // Set SPRM operational characteristics.
    readonly BitSet mRange;

    // Set value for operation.  This field's size and meaning depend in the above fields.
    internal readonly int operandValue;
    /// <summary>
    /// True only when the settings are not wide and operand bit 30 was clear; WriteTo uses it to
    /// choose between writing operandValue unchanged or packing it again.
    /// </summary>
    internal readonly bool usesDirectValue;

    /// <summary>
    /// Taken from bit 0 of the instruction word; WriteTo does not write it back.
    /// </summary>
    internal readonly bool isCompact;

    // Length of to be expanded value in bytes.
    internal static int ExpandedValueLength = 8;

    // Opcodes that can't appear in for and styles.
    static readonly SprmCode[] StandardOpcodes = new SprmCode[] {
                                            SprmCode.Noop,           SprmCode.Noop,            SprmCode.Noop,            SprmCode.Noop,           SprmCode.PIncLvl,        SprmCode.PJc80,          SprmCode.PFSideBySide,   SprmCode.PFKeep,         SprmCode.PFKeepFollow,   SprmCode.PFPageBreakBefore,
                                            SprmCode.PBrcl,          SprmCode.PBrcp,           SprmCode.PIlvl,           SprmCode.Noop,           SprmCode.PFNoLineNumb,   SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,
                                            SprmCode.Noop,           SprmCode.Noop,            SprmCode.Noop,            SprmCode.Noop,           SprmCode.PFInTable,      SprmCode.PFTtp,          SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,           SprmCode.PPc,
                                            SprmCode.Noop,           SprmCode.Noop,            SprmCode.Noop,            SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,           SprmCode.PWr,            SprmCode.Noop,           SprmCode.Noop,
                                            SprmCode.Noop,           SprmCode.Noop,            SprmCode.Noop,            SprmCode.Noop,           SprmCode.PFNoAutoHyph,   SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,
                                            SprmCode.PFLockAnchor,   SprmCode.PFWidowControl,  SprmCode.Noop,            SprmCode.PFKinsoku,      SprmCode.PFWordWrap,     SprmCode.PFOverflowPunct, SprmCode.PFTopLinePunct, SprmCode.PFAutoSpaceDE, SprmCode.PFAutoSpaceDN, SprmCode.Noop,
                                            SprmCode.Noop,           SprmCode.PISnapBaseLine,  SprmCode.Noop,            SprmCode.Noop,           SprmCode.Noop,           SprmCode.CFStrike,       SprmCode.CFRMarkIns,     SprmCode.CFFldVanish,    SprmCode.Noop,           SprmCode.Noop,
                                            SprmCode.Noop,           SprmCode.CFData,          SprmCode.Noop,            SprmCode.Noop,           SprmCode.Noop,           SprmCode.CFOle2,         SprmCode.Noop,           SprmCode.CHighlight,     SprmCode.CFEmboss,       SprmCode.CSfxText,
                                            SprmCode.Noop,           SprmCode.Noop,            SprmCode.Noop,            SprmCode.CPlain,         SprmCode.Noop,           SprmCode.CFBold,         SprmCode.CFItalic,       SprmCode.CFStrike,       SprmCode.CFOutline,      SprmCode.CFShadow,
                                            SprmCode.CFSmallCaps,    SprmCode.CFCaps,          SprmCode.CFVanish,        SprmCode.Noop,           SprmCode.CKul,           SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,           SprmCode.CIco,           SprmCode.Noop,
                                            SprmCode.CHpsInc,        SprmCode.Noop,            SprmCode.CHpsPosAdj,      SprmCode.Noop,           SprmCode.CIss,           SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,
                                            SprmCode.Noop,           SprmCode.Noop,            SprmCode.Noop,            SprmCode.Noop,           SprmCode.Noop,           SprmCode.CFDStrike,      SprmCode.CFImprint,      SprmCode.CFSpec,         SprmCode.CFObj,          SprmCode.PicBrcl,
                                            SprmCode.POutLvl,        SprmCode.Noop,            SprmCode.Noop,            SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop,           SprmCode.Noop
                                            };

    /// <summary>
    /// Reads a Sprm from a stream.
    /// </summary>
    internal ParagraphStyleRecord(BinaryReader reader, int WordDocVer, int bMac, IList<OperandValue> rgxst, CompatSettings dop)
    {
        // The range depends only on the two version arguments, not on the bytes read.
        mRange = new BitSet(WordDocVer, bMac);

        var instruction = reader.ReadInt16();
        isCompact = ((instruction & 1) != 0);

        // Get operand
        var operand = reader.ReadInt32();

        // Example: operand 0x00000010 with non-wide settings has bit 30 clear, so it is direct and
        // stored as 16.
        usesDirectValue = !CompatHelper.IsWide(dop) &&
               (operand & 0x40000000) == 0;

        // Packed form: 0x40000006 masks to 6 and halves to 3. With wide settings the raw operand
        // is kept whatever bit 30 holds.
        operandValue = usesDirectValue || CompatHelper.IsWide(dop) ? operand : (operand & 0x3fffffff) / 2;

        var country = reader.ReadInt16();

        // Get the xst the Sprm refers to.
        // If standard form, use a lookup.
        OperandValue xst;
        // Bit 0 of the selector decides where the OperandValue comes from.
        if ((country & 0x1) == 0)
        {
            // Bits 1 to 7 index StandardOpcodes, which has an entry for each of the 128 indexes.
            var index = (country & 0xfe) >> 1;
            var opc = StandardOpcodes[index];
            // The opcode's enum value is split into two bytes, low byte first.
            var low = (byte)opc;
            var high = (byte)((int)opc >> 8);
            // The selector's high byte becomes the third byte; for example, selector 0x0504 gives
            // table index 2 and an extra byte of 0x05.
            var extra = (byte)(country >> 8);
            xst = new OperandValue(new[] { low, high, extra });
        }
        else
        {
            // Clearing bit 0 and shifting right by one gives the list index; selector 0x0007 picks
            // rgxst[3]. The 0xfffe mask also drops the sign-extended bits of a negative short,
            // which keeps the index in the range 0 to 32767.
            var index = (country & 0xfffe) >> 1;
            xst = rgxst[index];
        }

        mOperand = xst;
    }

    /// <summary>
    /// Constructs a Sprm from explicit values
    /// </summary>
    internal ParagraphStyleRecord(int WordDocVer, int bMac, int oper, bool fSpec)
    {
        mRange = new BitSet(WordDocVer, bMac);
        operandValue = oper;
        usesDirectValue = fSpec;
        isCompact = false;
        // Records built from explicit values carry an empty OperandValue and a cleared compact
        // flag.
        mOperand = new OperandValue();
    }

    void IBinarySerializable.WriteTo(BinaryWriter writer)
    {
        // The instruction and selector words are both written as zero, so the compact flag and the
        // selector read earlier are lost on output.
        var instruction = (ushort)0;

        // Write instruction
        writer.Write(instruction);

        if (usesDirectValue)
        {
            // Write short operand
            writer.Write(operandValue);
        }
        else
        {
            // Write long operand
            var operand = operandValue * 2 | 0x40000000;
            // This reverses the packed decoding: 3 becomes 3 * 2 | 0x40000000 = 0x40000006.
            writer.Write(operand);
        }

        // Write bit field0
        writer.Write((ushort)0);
    }

    internal BitSet GetRange()
    {
        return this.mRange;
    }

    /// <summary>
    /// Returns an xst for this operation.
    /// </summary>
    internal OperandValue GetOperand()
    {
        // Returns the value fixed at construction, either built from the table or taken from
        // rgxst.
        return mOperand;
    }

    /// <summary>
    /// Text that this operation executes.
    /// </summary>
    private readonly OperandValue mOperand;
}
