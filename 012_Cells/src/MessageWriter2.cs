/*
 * Encodes formula data through one of two encoders, chosen by the workbook's legacy-compatibility
 * flag: FormulaEncoder when the flag is set, FormulaCompiler2 otherwise. Both encoders are created
 * once in the constructor and reused, with Initialize called just before each Encode. BuildHeader
 * produces a byte header whose length and field offsets also depend on that flag. BuildFlags packs
 * three booleans into a bit mask.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class MessageWriter2
    {
        [Tracked]
        private Workbook workbook;
        private FormulaCompiler2 compiler;
        private FormulaEncoder encoder;

        internal MessageWriter2(Workbook3 book)
        {
            this.workbook = book.GetWorkbook();
            this.compiler = new FormulaCompiler2(book);
            this.encoder = new FormulaEncoder(book);
        }

        internal bool UsesExtendedEncoder()
        {
            // The flag is read on every call, so this method, Encode and BuildHeader always follow
            // its current value.
            if (this.workbook.IsLegacyCompatibility())
            {
                return this.encoder.IsOptional();
            }

            return this.compiler.IsOptional();
        }

        internal static int BuildFlags(bool ssqla, bool paraTopLa, bool textTopLa)
        {
            // Bits 0, 1 and 2 stand for the three arguments in order. For example, true, false,
            // true gives 1 | 4 = 5.
            int num = 0;
            if (ssqla)
            {
                num |= 1;
            }

            if (paraTopLa)
            {
                num |= 2;
            }

            if (textTopLa)
            {
                num |= 4;
            }

            return num;
        }

        internal byte[] Encode(InstructionNode writer, Workbook3 book, int f, int r, int c, int isStr, CellFlags ofunc, Counter currentFont, bool needPrepare)
        {
            if (this.workbook.IsLegacyCompatibility())
            {
                FormulaEncoder formulaEncoder = this.encoder;
                formulaEncoder.Initialize(f, r, c, isStr);
                return formulaEncoder.Encode(writer, ofunc, currentFont, needPrepare);
            }

            FormulaCompiler2 formulaCompiler = this.compiler;
            formulaCompiler.Initialize(f, r, c, isStr);
            return formulaCompiler.Encode(writer, ofunc, currentFont, needPrepare);
        }

        internal byte[] EncodeStandard(InstructionNode writer, Workbook3 book, int f, int r, int c, int isStr, CellFlags ofunc, Counter currentFont, bool needPrepare)
        {
            // Always uses FormulaCompiler2, whatever the compatibility flag says.
            FormulaCompiler2 formulaCompiler = this.compiler;
            formulaCompiler.Initialize(f, r, c, isStr);
            return formulaCompiler.Encode(writer, ofunc, currentFont, needPrepare);
        }

        internal byte[] BuildHeader(byte b, int pos, int cnt)
        {
            byte[] array;
            if (this.workbook.IsLegacyCompatibility())
            {
                // Legacy layout of 15 bytes: 7 at offset 0, b at 4, all four bytes of pos at 5 to
                // 8, and the first two bytes of cnt at 9 and 10. All other bytes stay zero.
                byte[] array2 = new byte[15];
                array = array2;
                array[0] = 7;
                array[4] = b;
                Array.Copy(BitConverter.GetBytes(pos), 0, array, 5, 4);
                Array.Copy(BitConverter.GetBytes(cnt), 0, array, 9, 2);
                return array;
            }

            // Short layout of 7 bytes: only the first two bytes BitConverter gives for pos are
            // kept. The byte cast keeps the low eight bits of cnt, so 300 is stored as 44.
            byte[] array3 = new byte[7];
            array = array3;
            array[0] = 5;
            array[2] = b;
            Array.Copy(BitConverter.GetBytes(pos), 0, array, 3, 2);
            array[5] = (byte) cnt;
            return array;
        }
    }
