/*
 * Turns parsed formula nodes into compact byte tokens, writing each node's encoding onto the node
 * itself and returning the classes its children should be encoded with. GetSymbols is the single
 * entry point per node: it looks up the node's label in a static table of operators and built-in
 * functions, and otherwise routes it to helpers for literals, array constants, cell and area
 * references, sheet-qualified and multi-sheet areas, unions, structured references and defined or
 * external names. Most tokens start with a class byte built by SetTokenClass from a base code plus
 * 0, 32 or 64, depending on whether a reference, value or array result was requested. Reference
 * helpers share inherited state: the workbook's link, reference and name tables (which they may
 * grow), the current sheet index, the row and column offsets applied to relative references when
 * the compiler is marked, and a side buffer that collects trailing data for array constants and
 * structured references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Works on inherited state (workbook, tokenIndex, offset, columnOffset, extraData, extraSize,
/// IsMarked, IsNested), so results for the same label can differ between a plain formula and a
/// marked or nested context.
/// </summary>
internal sealed class FormulaCompiler2 : PatternNode
{
    /// <summary>
    /// Used as the upper bound for functions that take any number of arguments; no int child count
    /// can exceed it, so only Min is checked for those rows.
    /// </summary>
    private const int Unlimited = int.MaxValue;

    /// <summary>
    /// Chooses which branch of GetSymbols encodes a table entry: Fixed and Variable pick the header
    /// shape, Operator kinds write a single byte, and Condition, Padded, DefaultArgument and Sum
    /// get their own handling.
    /// </summary>
    private enum EntryKind
    {
        Fixed,
        Variable,
        Operator,
        SignOperator,
        ReferenceOperator,
        Parenthesis,
        Condition,
        Padded,
        DefaultArgument,
        Sum
    }

    /// <summary>
    /// One row of the function table. Id is the code written to the token; UnaryId is only read for
    /// SignOperator rows when the node has one child; Min and Max bound the child count
    /// inclusively; AllowNull decides whether a node with no child list at all is accepted.
    /// </summary>
    private sealed class FunctionEntry
    {
        internal readonly EntryKind Kind;
        internal readonly ushort Id;
        internal readonly ushort UnaryId;
        internal readonly int Min;
        internal readonly int Max;
        internal readonly bool AllowNull;

        internal FunctionEntry(EntryKind kind, ushort id, ushort unaryId, int min, int max, bool allowNull)
        {
            Kind = kind;
            Id = id;
            UnaryId = unaryId;
            Min = min;
            Max = max;
            AllowNull = allowNull;
        }
    }

    /// <summary>
    /// Built once, when the type is first used. Keys come from StringPool and the dictionary uses
    /// the default string comparer, so a label must match a key exactly, including case.
    /// </summary>
    private static readonly Dictionary<string, FunctionEntry> functionTable = CreateFunctionTable();

    internal override bool UsesLongOffsets()
    {
        return false;
    }

    /// <summary>
    /// Order of checks matters: custom-function and array-constant modes are handled before the
    /// label is read, a null label becomes a one-byte token, literals come before the table lookup,
    /// and labels missing from the table become either custom functions or operands. The returned
    /// array gives the classes the caller should request for the node's children.
    /// </summary>
    internal override CellFlags[] GetSymbols(InstructionNode node, CellFlags flags, Counter counter)
    {
        if (node.GetMode() == TokenKind.CustomFunction)
        {
            // A missing child list counts as zero arguments.
            int count = node.GetChildren() == null ? 0 : node.GetChildren().Count;
            // The count written below is children plus one and must fit a byte: 254 children gives
            // 255, while 255 children is rejected.
            if (count > 254)
                throw CreateError();

            // Four-byte header built on base code 34: class byte, argument count, then 255 in the
            // third byte with the fourth left zero. With two children the count byte is 3.
            node.SetBytes(new byte[4]);
            byte[] header = node.GetBytes();
            SetTokenClass(header, flags, 34);
            header[1] = (byte)(count + 1);
            header[2] = 255;
            return FunctionInfo.NoArguments;
        }

        if (node.GetMode() == TokenKind.ArrayConstant)
            return EncodeArrayConstant(node, flags);

        string label = node.GetLabel();
        if (label == null)
        {
            // A node with no label is written as the single byte 22 and takes no arguments.
            node.SetBytes(new byte[1]);
            node.GetBytes()[0] = 22;
            return FunctionInfo.NoArguments;
        }

        if (node.GetMode() == TokenKind.Literal)
            return EncodeLiteral(node, label, flags);

        FunctionEntry entry;
        // Only labels that are exact table keys reach the table-driven encoders below.
        if (!functionTable.TryGetValue(label, out entry))
        {
            // Function-style names unknown to the table go through FunctionInfo resolution and may
            // end up as name tokens.
            if (node.GetMode() == TokenKind.Function || node.GetMode() == TokenKind.CustomFunction)
                return EncodeCustomFunction(node, flags, counter);

            // Anything else is treated as an operand: quoted text, a number, a reference, a union
            // or a name.
            EncodeOperand(node, flags);
            return FunctionInfo.ValueArguments;
        }

        // Throws before any bytes are written when the child count is outside the entry's bounds,
        // so no encoder below sees an invalid argument count.
        CheckArguments(node, entry);

        CellFlags[] result;
        switch (entry.Kind)
        {
            case EntryKind.Fixed:
                return EncodeFixedFunction(node, entry.Id, flags, counter);
            case EntryKind.Variable:
                return EncodeVariableFunction(node, entry.Id, flags, counter);
            case EntryKind.Operator:
                WriteOperator(node, entry.Id);
                return FunctionInfo.ValueArguments;
            case EntryKind.SignOperator:
                // Sign operators accept one or two children; with one child UnaryId is written
                // instead. For the row added by AddSign with 3 and 18, a single child writes 18
                // and two children write 3.
                WriteOperator(node, node.GetChildren().Count == 1 ? entry.UnaryId : entry.Id);
                return FunctionInfo.ValueArguments;
            // Reference operators return NoArguments, whereas plain operators ask for value
            // arguments.
            case EntryKind.ReferenceOperator:
                WriteOperator(node, entry.Id);
                return FunctionInfo.NoArguments;
            // Parenthesis passes the caller's requested class straight through to its single
            // operand.
            case EntryKind.Parenthesis:
                WriteOperator(node, entry.Id);
                return new CellFlags[] { flags };
            // Encoded like a variable-argument function; the argument classes are replaced when
            // the first child is an operator whose label is one of the four keys registered at ids
            // 3, 4, 5 and 6.
            case EntryKind.Condition:
                result = EncodeVariableFunction(node, entry.Id, flags, counter);
                InstructionNode test = (InstructionNode)node.GetChildren()[0];
                if (test.GetMode() == TokenKind.Operator)
                {
                    string text = test.GetLabel();
                    if (text == StringPool.Lookup(-187705453) || text == StringPool.Lookup(-187815500)
                        || text == StringPool.Lookup(-187752008) || text == StringPool.Lookup(-187744852))
                    {
                        result = FunctionInfo.ReferenceArguments;
                    }
                }
                return result;
            // After the usual variable-function encoding, turns on the compiler's padding state,
            // which is shared by the whole compile.
            case EntryKind.Padded:
                result = EncodeVariableFunction(node, entry.Id, flags, counter);
                SetPadding(true);
                return result;
            // Table bounds for these rows are 0 to Unlimited, so CheckArguments only rejects a
            // missing child list; the real rule is enforced here. One child gets a literal child
            // appended, so one or two children pass, while zero or three children throw.
            case EntryKind.DefaultArgument:
                if (node.GetChildren().Count == 1)
                {
                    InstructionNode argument = new InstructionNode();
                    argument.SetLabel(StringPool.Lookup(-187721598));
                    argument.SetMode(TokenKind.Literal);
                    node.AddChild(argument);
                }
                if (node.GetChildren().Count != 2)
                    throw CreateError();
                return EncodeFixedFunction(node, entry.Id, flags, counter);
            // Sum is the only kind left, and EncodeSum ignores the table id.
            default:
                return EncodeSum(node, flags);
        }
    }

    /// <summary>
    /// Each row gives the pooled key, the kind, the code written, the minimum and maximum child
    /// count, and whether a missing child list is accepted. Rows are stored through the indexer, so
    /// a repeated key would replace the earlier row.
    /// </summary>
    private static Dictionary<string, FunctionEntry> CreateFunctionTable()
    {
        Dictionary<string, FunctionEntry> table = new Dictionary<string, FunctionEntry>();

        // Operator rows: two-operand rows use bounds 2..2, while rows with bounds 0..Unlimited and
        // AllowNull accept any child list, including none.
        Add(table, -187746057, EntryKind.ReferenceOperator, 15, 2, 2, false);
        AddSign(table, -187705453, 3, 18);
        AddSign(table, -187815500, 4, 19);
        Add(table, -187752008, EntryKind.Operator, 5, 2, 2, false);
        Add(table, -187744852, EntryKind.Operator, 6, 2, 2, false);
        Add(table, -187800416, EntryKind.Operator, 7, 2, 2, false);
        Add(table, -187752016, EntryKind.Operator, 8, 2, 2, false);
        Add(table, -187725979, EntryKind.ReferenceOperator, 16, 0, Unlimited, true);
        Add(table, -187745934, EntryKind.ReferenceOperator, 17, 2, 2, false);
        Add(table, -187807336, EntryKind.Operator, 20, 0, Unlimited, true);
        Add(table, -187799606, EntryKind.Parenthesis, 21, 0, Unlimited, true);
        Add(table, -187698629, EntryKind.Operator, 9, 0, Unlimited, true);
        Add(table, -187751041, EntryKind.Operator, 11, 0, Unlimited, true);
        Add(table, -187797897, EntryKind.Operator, 10, 0, Unlimited, true);
        Add(table, -187797890, EntryKind.Operator, 12, 0, Unlimited, true);
        Add(table, -187698678, EntryKind.Operator, 13, 0, Unlimited, true);
        Add(table, -187794871, EntryKind.Operator, 14, 0, Unlimited, true);

        // Fixed rows get the three-byte header that carries no argument count, and Variable rows
        // get the four-byte header that does; Min and Max only drive CheckArguments.
        Add(table, -187807501, EntryKind.Fixed, 24, 1, 1, false);
        Add(table, -187806759, EntryKind.Fixed, 99, 1, 1, false);
        Add(table, -187807099, EntryKind.Fixed, 233, 1, 1, false);
        Add(table, -187795138, EntryKind.Variable, 219, 0, Unlimited, true);
        Add(table, -187809321, EntryKind.Fixed, 214, 1, 1, false);
        Add(table, -187806764, EntryKind.Fixed, 98, 1, 1, false);
        Add(table, -187807055, EntryKind.Fixed, 232, 1, 1, false);
        Add(table, -187805914, EntryKind.Variable, 36, 1, Unlimited, false);
        Add(table, -187809319, EntryKind.Variable, 18, 1, 1, false);
        Add(table, -187807683, EntryKind.Fixed, 18, 1, 1, false);
        Add(table, -187806784, EntryKind.Fixed, 97, 2, 2, false);
        Add(table, -187807095, EntryKind.Fixed, 234, 1, 1, false);
        Add(table, -187809364, EntryKind.Variable, 269, 1, Unlimited, false);
        Add(table, -187806551, EntryKind.Variable, 5, 1, Unlimited, false);
        Add(table, -187809451, EntryKind.Variable, 361, 1, Unlimited, false);
        Add(table, -187806035, EntryKind.Variable, 270, 3, 5, false);
        Add(table, -187806030, EntryKind.Variable, 272, 3, 5, false);
        Add(table, -187806355, EntryKind.Fixed, 273, 4, 4, false);
        Add(table, -187806124, EntryKind.Variable, 125, 1, 2, false);
        Add(table, -187806339, EntryKind.Fixed, 288, 2, 2, false);
        Add(table, -187806794, EntryKind.Fixed, 111, 1, 1, false);
        Add(table, -187806397, EntryKind.Fixed, 274, 2, 2, false);
        Add(table, -187806383, EntryKind.Fixed, 275, 2, 2, false);
        Add(table, -187809357, EntryKind.Fixed, 306, 2, 2, false);
        Add(table, -187801050, EntryKind.Variable, 100, 2, Unlimited, false);
        Add(table, -187809407, EntryKind.Fixed, 162, 1, 1, false);
        Add(table, -187809387, EntryKind.Fixed, 121, 1, 1, false);
        Add(table, -187806581, EntryKind.Variable, 9, 0, 1, true);
        Add(table, -187806750, EntryKind.Fixed, 77, 1, 1, false);
        Add(table, -187809378, EntryKind.Fixed, 276, 2, 2, false);
        Add(table, -187806058, EntryKind.Variable, 336, 1, Unlimited, false);
        Add(table, -187809683, EntryKind.Fixed, 277, 3, 3, false);
        Add(table, -187806319, EntryKind.Fixed, 307, 2, 2, false);
        Add(table, -187807711, EntryKind.Fixed, 16, 1, 1, false);
        Add(table, -187807013, EntryKind.Fixed, 230, 1, 1, false);
        Add(table, -187805873, EntryKind.Variable, 0, 1, Unlimited, false);
        Add(table, -187805869, EntryKind.Variable, 169, 1, Unlimited, false);
        Add(table, -187806689, EntryKind.Fixed, 347, 1, 1, false);
        Add(table, -187806711, EntryKind.Fixed, 346, 2, 2, false);
        Add(table, -187809668, EntryKind.Fixed, 308, 2, 2, false);
        Add(table, -187809728, EntryKind.Fixed, 278, 3, 3, false);
        Add(table, -187806866, EntryKind.Fixed, 65, 3, 3, false);
        Add(table, -187807301, EntryKind.Fixed, 351, 3, 3, false);
        Add(table, -187807351, EntryKind.Fixed, 352, 1, 1, false);
        Add(table, -187807200, EntryKind.Fixed, 140, 1, 1, false);
        Add(table, -187809712, EntryKind.Fixed, 42, 3, 3, false);
        Add(table, -187805959, EntryKind.Variable, 220, 2, 3, false);
        Add(table, -187809759, EntryKind.Fixed, 40, 3, 3, false);
        Add(table, -187809740, EntryKind.Fixed, 199, 3, 3, false);
        Add(table, -187806903, EntryKind.Fixed, 67, 1, 1, false);
        Add(table, -187809734, EntryKind.Variable, 247, 4, 5, false);
        Add(table, -187806119, EntryKind.Variable, 144, 4, 5, false);
        Add(table, -187809779, EntryKind.Fixed, 235, 3, 3, false);
        Add(table, -187806661, EntryKind.Fixed, 343, 1, 1, false);
        Add(table, -187809770, EntryKind.Variable, 318, 0, Unlimited, false);
        Add(table, -187809766, EntryKind.Fixed, 44, 3, 3, false);
        Add(table, -187809553, EntryKind.Fixed, 43, 3, 3, false);
        Add(table, -187805983, EntryKind.Variable, 204, 1, 2, false);
        Add(table, -187809552, EntryKind.Fixed, 189, 3, 3, false);
        Add(table, -187809599, EntryKind.Fixed, 45, 3, 3, false);
        Add(table, -187809580, EntryKind.Fixed, 195, 3, 3, false);
        Add(table, -187809574, EntryKind.Fixed, 41, 3, 3, false);
        Add(table, -187809617, EntryKind.Fixed, 47, 3, 3, false);
        Add(table, -187809616, EntryKind.Fixed, 196, 3, 3, false);
        Add(table, -187809660, EntryKind.Fixed, 261, 1, 1, false);
        Add(table, -187806428, EntryKind.Fixed, 279, 1, 1, false);
        Add(table, -187806833, EntryKind.Fixed, 117, 2, 2, false);
        Add(table, -187807726, EntryKind.Fixed, 21, 1, 1, false);
        Add(table, -187806423, EntryKind.Fixed, 280, 3, 3, false);
        Add(table, -187809641, EntryKind.Fixed, 184, 1, 1, false);
        // Bounds 0..0 with AllowNull accept either no child list or an empty one, and nothing
        // else.
        Add(table, -187751061, EntryKind.Fixed, 35, 0, 0, true);
        Add(table, -187806407, EntryKind.Fixed, 281, 3, 3, false);
        Add(table, -187806451, EntryKind.Fixed, 282, 3, 3, false);
        Add(table, -187806141, EntryKind.Variable, 124, 2, 3, false);
        Add(table, -187809640, EntryKind.Variable, 205, 2, 3, false);
        Add(table, -187805836, EntryKind.Variable, 14, 1, 3, false);
        Add(table, -187806442, EntryKind.Fixed, 285, 2, 2, false);
        Add(table, -187806620, EntryKind.Fixed, 309, 3, 3, false);
        Add(table, -187807075, EntryKind.Fixed, 252, 2, 2, false);
        Add(table, -187808916, EntryKind.Fixed, 310, 2, 2, false);
        Add(table, -187805705, EntryKind.Variable, 57, 3, 5, false);
        Add(table, -187806438, EntryKind.Fixed, 286, 4, 4, false);
        Add(table, -187806230, EntryKind.Fixed, 287, 3, 3, false);
        Add(table, -187808912, EntryKind.Fixed, 271, 1, 1, false);
        Add(table, -187806080, EntryKind.Variable, 319, 0, Unlimited, false);
        Add(table, -187808954, EntryKind.Variable, 358, 2, Unlimited, false);
        Add(table, -187808941, EntryKind.Variable, 320, 0, Unlimited, false);
        Add(table, -187805796, EntryKind.Variable, 101, 3, 4, false);
        Add(table, -187806936, EntryKind.Fixed, 71, 1, 1, false);
        Add(table, -187809467, EntryKind.Variable, 359, 1, 2, false);
        Add(table, -187808991, EntryKind.Fixed, 289, 4, 4, false);
        Add(table, -187800993, EntryKind.Variable, 1, 2, 3, false);
        Add(table, -187801013, EntryKind.Condition, 29, 2, 4, false);
        Add(table, -187806173, EntryKind.Padded, 148, 1, 2, false);
        Add(table, -187808973, EntryKind.Variable, 244, 1, 1, false);
        Add(table, -187807547, EntryKind.Fixed, 25, 1, 1, false);
        Add(table, -187809020, EntryKind.Fixed, 311, 2, 2, false);
        Add(table, -187806160, EntryKind.Variable, 167, 4, 6, false);
        Add(table, -187805730, EntryKind.Variable, 62, 1, 2, false);
        Add(table, -187807150, EntryKind.Fixed, 129, 1, 1, false);
        Add(table, -187807126, EntryKind.Fixed, 126, 1, 1, false);
        Add(table, -187809004, EntryKind.Fixed, 198, 1, 1, false);
        Add(table, -187807674, EntryKind.Fixed, 3, 1, 1, false);
        Add(table, -187807619, EntryKind.Fixed, 2, 1, 1, false);
        Add(table, -187807204, EntryKind.Fixed, 190, 1, 1, false);
        Add(table, -187807155, EntryKind.Fixed, 128, 1, 1, false);
        Add(table, -187808796, EntryKind.Fixed, 350, 4, 4, false);
        Add(table, -187806814, EntryKind.Fixed, 105, 1, 1, false);
        Add(table, -187807106, EntryKind.Fixed, 127, 1, 1, false);
        Add(table, -187808792, EntryKind.Variable, 322, 0, Unlimited, false);
        Add(table, -187745545, EntryKind.Fixed, 325, 2, 2, false);
        Add(table, -187745387, EntryKind.Variable, 115, 1, 2, false);
        Add(table, -187808771, EntryKind.Variable, 208, 1, 2, false);
        Add(table, -187807565, EntryKind.Fixed, 32, 1, 1, false);
        Add(table, -187808831, EntryKind.Fixed, 211, 1, 1, false);
        Add(table, -187805901, EntryKind.Variable, 49, 1, 4, false);
        Add(table, -187807516, EntryKind.Fixed, 22, 0, Unlimited, true);
        Add(table, -187808822, EntryKind.Variable, 109, 1, 2, false);
        Add(table, -187807505, EntryKind.Fixed, 23, 1, 1, false);
        Add(table, -187808804, EntryKind.Fixed, 290, 3, 3, false);
        Add(table, -187808850, EntryKind.Fixed, 291, 3, 3, false);
        Add(table, -187805942, EntryKind.Variable, 51, 1, 4, false);
        Add(table, -187808835, EntryKind.Fixed, 292, 3, 3, false);
        Add(table, -187805832, EntryKind.Variable, 28, 2, 3, false);
        Add(table, -187808882, EntryKind.Fixed, 112, 1, 1, false);
        Add(table, -187805792, EntryKind.Variable, 64, 2, 3, false);
        Add(table, -187806591, EntryKind.Variable, 7, 1, Unlimited, false);
        Add(table, -187809446, EntryKind.Variable, 362, 1, Unlimited, false);
        Add(table, -187806001, EntryKind.Variable, 227, 1, Unlimited, false);
        Add(table, -187808878, EntryKind.Variable, 163, 1, 1, false);
        Add(table, -187809184, EntryKind.Variable, 164, 1, 1, false);
        Add(table, -187807575, EntryKind.Fixed, 31, 3, 3, false);
        Add(table, -187809167, EntryKind.Fixed, 210, 3, 3, false);
        Add(table, -187806529, EntryKind.Variable, 6, 1, Unlimited, false);
        Add(table, -187809489, EntryKind.Variable, 363, 1, Unlimited, false);
        Add(table, -187806915, EntryKind.Fixed, 72, 1, 1, false);
        Add(table, -187809158, EntryKind.Fixed, 61, 3, 3, false);
        Add(table, -187809201, EntryKind.Fixed, 165, 2, 2, false);
        Add(table, -187807597, EntryKind.Fixed, 39, 2, 2, false);
        Add(table, -187809197, EntryKind.Variable, 330, 0, Unlimited, false);
        Add(table, -187806893, EntryKind.Fixed, 68, 1, 1, false);
        Add(table, -187809244, EntryKind.Fixed, 131, 0, Unlimited, true);
        Add(table, -187807660, EntryKind.Fixed, 10, 0, Unlimited, true);
        Add(table, -187806213, EntryKind.Fixed, 293, 4, 4, false);
        Add(table, -187806264, EntryKind.Fixed, 294, 1, 1, false);
        Add(table, -187806248, EntryKind.Fixed, 295, 3, 3, false);
        Add(table, -187806290, EntryKind.Fixed, 296, 1, 1, false);
        Add(table, -187807607, EntryKind.Fixed, 38, 1, 1, false);
        Add(table, -187806953, EntryKind.Fixed, 74, 0, 0, true);
        Add(table, -187809236, EntryKind.Fixed, 353, 2, 2, false);
        Add(table, -187805698, EntryKind.Variable, 58, 3, 5, false);
        Add(table, -187806562, EntryKind.Variable, 11, 2, Unlimited, false);
        Add(table, -187809223, EntryKind.Fixed, 298, 1, 1, false);
        Add(table, -187805766, EntryKind.Variable, 78, 3, 5, false);
        Add(table, -187805912, EntryKind.Variable, 37, 1, Unlimited, false);
        Add(table, -187806603, EntryKind.Fixed, 312, 2, 2, false);
        Add(table, -187806643, EntryKind.Fixed, 328, 2, 2, false);
        Add(table, -187809277, EntryKind.Variable, 329, 2, 3, false);
        Add(table, -187809251, EntryKind.Fixed, 299, 2, 2, false);
        Add(table, -187809056, EntryKind.Fixed, 360, 1, 1, false);
        Add(table, -187807738, EntryKind.Fixed, 19, 0, 0, true);
        Add(table, -187805757, EntryKind.Variable, 59, 3, 5, false);
        Add(table, -187806273, EntryKind.Fixed, 300, 3, 3, false);
        Add(table, -187806687, EntryKind.Fixed, 337, 2, 2, false);
        Add(table, -187806203, EntryKind.Variable, 168, 4, 6, false);
        Add(table, -187809039, EntryKind.Variable, 317, 3, 4, false);
        Add(table, -187812894, EntryKind.Variable, 183, 1, Unlimited, false);
        Add(table, -187809030, EntryKind.Fixed, 114, 1, 1, true);
        Add(table, -187805716, EntryKind.Variable, 56, 3, 5, false);
        Add(table, -187809079, EntryKind.Fixed, 327, 2, 2, false);
        Add(table, -187806667, EntryKind.Fixed, 342, 1, 1, false);
        Add(table, -187806861, EntryKind.Fixed, 63, 0, 0, true);
        Add(table, -187805964, EntryKind.Variable, 216, 2, 3, false);
        Add(table, -187805739, EntryKind.Variable, 60, 3, 6, false);
        Add(table, -187807132, EntryKind.Fixed, 119, 4, 4, false);
        Add(table, -187809058, EntryKind.Fixed, 207, 4, 4, false);
        Add(table, -187807580, EntryKind.Fixed, 30, 2, 2, false);
        Add(table, -187745683, EntryKind.Variable, 116, 1, 2, false);
        Add(table, -187809105, EntryKind.Variable, 209, 1, 2, false);
        Add(table, -187809102, EntryKind.Variable, 354, 1, 2, false);
        // Handled by the DefaultArgument branch, which supplies a missing second argument.
        Add(table, -187807536, EntryKind.DefaultArgument, 27, 0, Unlimited, false);
        Add(table, -187806990, EntryKind.DefaultArgument, 213, 0, Unlimited, false);
        Add(table, -187806996, EntryKind.DefaultArgument, 212, 0, Unlimited, false);
        Add(table, -187795148, EntryKind.Variable, 8, 0, 1, true);
        Add(table, -187806951, EntryKind.Fixed, 76, 1, 1, false);
        Add(table, -187806597, EntryKind.Fixed, 313, 2, 2, false);
        Add(table, -187805815, EntryKind.Variable, 82, 2, 3, false);
        Add(table, -187809146, EntryKind.Variable, 206, 2, 3, false);
        Add(table, -187806976, EntryKind.Fixed, 73, 1, 1, false);
        Add(table, -187807537, EntryKind.Fixed, 26, 1, 1, false);
        Add(table, -187807649, EntryKind.Fixed, 15, 1, 1, false);
        Add(table, -187807018, EntryKind.Fixed, 229, 1, 1, false);
        Add(table, -187809132, EntryKind.Variable, 323, 0, Unlimited, false);
        Add(table, -187807232, EntryKind.Fixed, 142, 3, 3, false);
        Add(table, -187745565, EntryKind.Fixed, 326, 2, 2, false);
        Add(table, -187807735, EntryKind.Fixed, 20, 1, 1, false);
        Add(table, -187809127, EntryKind.Fixed, 297, 3, 3, false);
        Add(table, -187805856, EntryKind.Variable, 12, 1, Unlimited, false);
        Add(table, -187808405, EntryKind.Variable, 366, 1, Unlimited, false);
        Add(table, -187806194, EntryKind.Variable, 193, 1, Unlimited, false);
        Add(table, -187809488, EntryKind.Variable, 364, 1, Unlimited, false);
        Add(table, -187808386, EntryKind.Fixed, 314, 2, 2, false);
        Add(table, -187806096, EntryKind.Variable, 120, 3, 4, false);
        Add(table, -187809440, EntryKind.Variable, 344, 2, Unlimited, false);
        // The id is not used, because EncodeSum writes its own codes.
        Add(table, -187807637, EntryKind.Sum, 0, 1, Unlimited, false);
        Add(table, -187805998, EntryKind.Variable, 228, 1, Unlimited, false);
        Add(table, -187809423, EntryKind.Variable, 345, 2, 3, false);
        // The only variable row capped at 30 children, with a missing child list also allowed.
        Add(table, -187808446, EntryKind.Variable, 321, 0, 30, true);
        Add(table, -187808426, EntryKind.Fixed, 304, 2, 2, false);
        Add(table, -187808473, EntryKind.Fixed, 305, 2, 2, false);
        Add(table, -187808460, EntryKind.Fixed, 303, 2, 2, false);
        Add(table, -187807222, EntryKind.Fixed, 143, 4, 4, false);
        Add(table, -187808454, EntryKind.Fixed, 130, 1, 1, false);
        Add(table, -187807701, EntryKind.Fixed, 17, 1, 1, false);
        Add(table, -187807060, EntryKind.Fixed, 231, 1, 1, false);
        Add(table, -187806323, EntryKind.Fixed, 301, 3, 3, false);
        Add(table, -187806875, EntryKind.Fixed, 48, 2, 2, false);
        Add(table, -187806908, EntryKind.Fixed, 66, 3, 3, false);
        Add(table, -187807184, EntryKind.Fixed, 141, 1, 1, false);
        Add(table, -187806628, EntryKind.Fixed, 332, 2, 2, false);
        Add(table, -187807038, EntryKind.Fixed, 221, 0, 0, true);
        Add(table, -187806736, EntryKind.Fixed, 83, 1, 1, false);
        Add(table, -187805946, EntryKind.Variable, 50, 1, 4, false);
        Add(table, -187806829, EntryKind.Fixed, 118, 1, 1, false);
        Add(table, -187808510, EntryKind.Fixed, 331, 2, 2, false);
        Add(table, -187751066, EntryKind.Fixed, 34, 0, 0, true);
        Add(table, -187806179, EntryKind.Variable, 197, 1, 2, false);
        Add(table, -187808493, EntryKind.Fixed, 316, 4, 4, false);
        Add(table, -187794999, EntryKind.Fixed, 86, 1, 1, false);
        Add(table, -187806789, EntryKind.Fixed, 113, 1, 1, false);
        Add(table, -187807611, EntryKind.Fixed, 33, 1, 1, false);
        Add(table, -187808281, EntryKind.Variable, 46, 1, Unlimited, false);
        Add(table, -187808279, EntryKind.Variable, 367, 1, Unlimited, false);
        Add(table, -187808270, EntryKind.Variable, 194, 1, Unlimited, false);
        Add(table, -187808313, EntryKind.Variable, 365, 1, Unlimited, false);
        Add(table, -187808309, EntryKind.Variable, 222, 1, Unlimited, false);
        Add(table, -187806110, EntryKind.Variable, 102, 3, 4, false);
        Add(table, -187805772, EntryKind.Variable, 70, 1, 2, false);
        Add(table, -187808291, EntryKind.Variable, 302, 4, 4, false);
        Add(table, -187808349, EntryKind.Fixed, 215, 1, 1, false);
        Add(table, -187806937, EntryKind.Fixed, 69, 1, 1, false);
        Add(table, -187808336, EntryKind.Variable, 324, 2, 3, false);

        return table;
    }

    /// <summary>
    /// Plain rows never use UnaryId, so it is stored as 0.
    /// </summary>
    private static void Add(Dictionary<string, FunctionEntry> table, int key, EntryKind kind, ushort id, int min, int max, bool allowNull)
    {
        table[StringPool.Lookup(key)] = new FunctionEntry(kind, id, 0, min, max, allowNull);
    }

    /// <summary>
    /// Sign rows always accept one or two children and store both the two-operand and the
    /// one-operand code.
    /// </summary>
    private static void AddSign(Dictionary<string, FunctionEntry> table, int key, ushort binaryId, ushort unaryId)
    {
        table[StringPool.Lookup(key)] = new FunctionEntry(EntryKind.SignOperator, binaryId, unaryId, 1, 2, false);
    }

    /// <summary>
    /// The generic invalid-formula error. Most encoding failures, including exceptions caught from
    /// helpers, are reported as this one error.
    /// </summary>
    private static FormulaException CreateError()
    {
        return new FormulaException(ErrorKind.Formula, PatternNode.InvalidFormulaMessage);
    }

    /// <summary>
    /// With a child list, the count must lie in Min..Max inclusive: for bounds 3..5, two children
    /// throw and four pass. Without a child list, AllowNull alone decides.
    /// </summary>
    private static void CheckArguments(InstructionNode node, FunctionEntry entry)
    {
        var children = node.GetChildren();
        bool valid = children == null
            ? entry.AllowNull
            : children.Count >= entry.Min && children.Count <= entry.Max;
        if (!valid)
            throw CreateError();
    }

    private static void WriteOperator(InstructionNode node, ushort opcode)
    {
        // One-byte operator token; the ushort code is narrowed to a byte, which holds for the
        // operator codes in the table (3 to 21).
        node.SetBytes(new byte[1]);
        node.GetBytes()[0] = (byte)opcode;
    }

    /// <summary>
    /// Adds 0, 32 or 64 to the base code for a reference, value or array request; base 36 gives 36,
    /// 68 or 100. Any other flags value leaves the first byte untouched.
    /// </summary>
    private static void SetTokenClass(byte[] data, CellFlags flags, byte referenceCode)
    {
        switch (flags)
        {
            case CellFlags.Reference:
                data[0] = referenceCode;
                break;
            case CellFlags.Value:
                data[0] = (byte)(referenceCode + 32);
                break;
            case CellFlags.Array:
                data[0] = (byte)(referenceCode + 64);
                break;
        }
    }

    /// <summary>
    /// Maps seven pooled texts to the codes 0, 7, 15, 23, 29, 36 and 42. The first text returns
    /// true with code 0, so callers must use the return value rather than the code to detect a
    /// match.
    /// </summary>
    private static bool TryGetErrorCode(string text, out byte code)
    {
        code = 0;
        if (text == StringPool.Lookup(-187722294))
            return true;
        if (text == StringPool.Lookup(-187722255))
        {
            code = 7;
            return true;
        }
        if (text == StringPool.Lookup(-187750722))
        {
            code = 15;
            return true;
        }
        if (text == StringPool.Lookup(-187722323))
        {
            code = 23;
            return true;
        }
        if (text == StringPool.Lookup(-187722297))
        {
            code = 29;
            return true;
        }
        if (text == StringPool.Lookup(-187722279))
        {
            code = 36;
            return true;
        }
        if (text == StringPool.Lookup(-187720498))
        {
            code = 42;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Two shapes are handled: a null first child encodes an empty array, and a jagged array of
    /// element nodes encodes a full constant. The element payload goes to the shared side buffer,
    /// so extraData must be emitted in the same order the constants were met.
    /// </summary>
    private CellFlags[] EncodeArrayConstant(InstructionNode node, CellFlags flags)
    {
        // An array constant with no children is rejected.
        if (node.GetChildren() == null || node.GetChildren().Count == 0)
            throw CreateError();

        object first = node.GetChildren()[0];
        if (first == null)
        {
            // Eight-byte token with first byte 96, plus three zero bytes of side data (columns
            // minus one, then rows minus one, both zero).
            node.SetBytes(new byte[8]);
            node.GetBytes()[0] = 96;
            extraSize += 3;
            extraData.Add(new byte[3]);
            return FunctionInfo.ArrayArguments;
        }

        InstructionNode[][] rows = first as InstructionNode[][];
        if (rows != null)
        {
            node.SetBytes(new byte[8]);
            // Only a value request gives 64; reference and array requests both give 96.
            // SetTokenClass is not used here.
            node.GetBytes()[0] = flags == CellFlags.Value ? (byte)64 : (byte)96;

            ArrayList parts = new ArrayList();
            // Side data starts with a three-byte header: one byte for columns minus one and two
            // bytes for rows minus one.
            int size = 3;
            for (int i = 0; i < rows.Length; i++)
            {
                for (int j = 0; j < rows[i].Length; j++)
                {
                    InstructionNode item = rows[i][j];
                    // Each element is encoded into its own node first, so its byte length is known
                    // before the side buffer is sized.
                    EncodeArrayElement(item);
                    parts.Add(item.GetBytes());
                    size += item.GetBytes().Length;
                }
            }

            byte[] data = new byte[size];
            extraData.Add(data);
            extraSize += size;
            // The column count is taken from the first row. For two rows of three values the
            // header bytes are 2 followed by 1 as a two-byte value.
            data[0] = (byte)(rows[0].Length - 1);
            Array.Copy(BitConverter.GetBytes((ushort)(rows.Length - 1)), 0, data, 1, 2);

            // Element bytes follow the header in row-major order, matching the order in which they
            // were collected.
            int position = 3;
            for (int i = 0; i < parts.Count; i++)
            {
                byte[] part = (byte[])parts[i];
                Array.Copy(part, 0, data, position, part.Length);
                position += part.Length;
            }
        }
        return FunctionInfo.ArrayArguments;
    }

    /// <summary>
    /// Handles literal-mode nodes: empty text, error texts, a parenthesis marker, four texts that
    /// map to the two one-byte values of code 29, and anything else as an ordinary operand.
    /// </summary>
    private CellFlags[] EncodeLiteral(InstructionNode node, string label, CellFlags flags)
    {
        byte code;
        // Empty text, or the pooled text that also marks an empty quoted string, becomes the
        // three-byte code-23 token with zero length.
        if (label.Length == 0 || label == StringPool.Lookup(-187751711))
        {
            node.SetBytes(new byte[3]);
            node.GetBytes()[0] = 23;
            return FunctionInfo.ValueArguments;
        }
        // A recognised error text becomes two bytes: code 28 and the error code.
        if (TryGetErrorCode(label, out code))
        {
            node.SetBytes(new byte[2]);
            node.GetBytes()[0] = 28;
            node.GetBytes()[1] = code;
            return FunctionInfo.ValueArguments;
        }
        // The same key as the table's Parenthesis row; it is written as the one-byte code 21 and
        // passes the caller's class through.
        if (label == StringPool.Lookup(-187799606))
        {
            node.SetBytes(new byte[1]);
            node.GetBytes()[0] = 21;
            return new CellFlags[] { flags };
        }

        // These two keys are also table rows (ids 34 and 35), but literal mode reaches this method
        // before the table lookup. Each becomes code 29 with a second byte of 1 or 0.
        if (label == StringPool.Lookup(-187751066))
        {
            node.SetBytes(new byte[2]);
            node.GetBytes()[0] = 29;
            node.GetBytes()[1] = 1;
        }
        else if (label == StringPool.Lookup(-187751061))
        {
            node.SetBytes(new byte[2]);
            node.GetBytes()[0] = 29;
        }
        else if (StringHelpers.EqualsIgnoreCase(label, StringPool.Lookup(-187809282)))
        {
            node.SetBytes(new byte[2]);
            node.GetBytes()[0] = 29;
            node.GetBytes()[1] = 1;
        }
        else if (StringHelpers.EqualsIgnoreCase(label, StringPool.Lookup(-187809341)))
        {
            node.SetBytes(new byte[2]);
            node.GetBytes()[0] = 29;
        }
        else
        {
            // Any other literal is encoded as an operand, and the node reports that it takes no
            // arguments.
            EncodeOperand(node, flags);
        }
        return FunctionInfo.NoArguments;
    }

    /// <summary>
    /// Array elements use fixed nine-byte records (a type byte plus eight data bytes), except for
    /// strings, whose length varies.
    /// </summary>
    private void EncodeArrayElement(InstructionNode node)
    {
        string text = node.GetLabel();
        // A missing or empty element becomes nine zero bytes.
        if (text == null || text.Length == 0)
        {
            node.SetBytes(new byte[9]);
            return;
        }

        // Quoted text loses its first and last characters. An empty quoted string becomes four
        // bytes: type 2 followed by a zero length and a zero flag.
        if (text[0] == '"')
        {
            text = text.Substring(1, text.Length - 2);
            if (text.Length == 0)
            {
                node.SetBytes(new byte[4]);
                node.GetBytes()[0] = 2;
                return;
            }
        }
        else if (ColorConverter.IsErrorValue(text))
        {
            node.SetBytes(new byte[9]);
            node.GetBytes()[0] = 16;
            byte code;
            if (TryGetErrorCode(text, out code))
                node.GetBytes()[1] = code;
            return;
        }
        else if (NumericText.IsNumericFormat(text))
        {
            // Numbers are parsed with the invariant culture and stored as type 1 followed by the
            // eight bytes of the double.
            double number = double.Parse(text, CultureInfo.InvariantCulture);
            node.SetBytes(new byte[9]);
            node.GetBytes()[0] = 1;
            Array.Copy(BitConverter.GetBytes(number), 0, node.GetBytes(), 1, 8);
            return;
        }
        else if (text.ToUpper().Equals(StringPool.Lookup(-187751066)))
        {
            node.SetBytes(new byte[9]);
            node.GetBytes()[0] = 4;
            node.GetBytes()[1] = 1;
            return;
        }
        else if (text.ToUpper().Equals(StringPool.Lookup(-187751061)))
        {
            node.SetBytes(new byte[9]);
            node.GetBytes()[0] = 4;
            return;
        }

        // Remaining text, quoted or not, is stored as type 2, then two length bytes, a flag of 1,
        // and the UTF-16 characters. For "ab" that is 8 bytes: 2, 2, 0, 1, then four bytes of
        // character data.
        node.SetBytes(new byte[4 + text.Length * 2]);
        byte[] data = node.GetBytes();
        data[0] = 2;
        Array.Copy(BitConverter.GetBytes(text.Length), 0, data, 1, 2);
        data[3] = 1;
        Array.Copy(Encoding.Unicode.GetBytes(text), 0, data, 4, text.Length * 2);
    }

    /// <summary>
    /// Decides how to encode an operand from the shape of its label, in this order: quoted string,
    /// number, text without commas (link, owner name, bracketed structured reference, or cell or
    /// range), then comma-separated unions. The label must be non-empty, since its first character
    /// is read without a check.
    /// </summary>
    private void EncodeOperand(InstructionNode node, CellFlags flags)
    {
        string label = node.GetLabel();
        if (label[0] == '"' && label[label.Length - 1] == '"')
        {
            // The limit counts the characters between the quotes, because the length is stored in
            // one byte.
            if (label.Length - 2 > 255)
                throw CreateError();
            if (label == StringPool.Lookup(-187751711))
            {
                node.SetBytes(new byte[3]);
                node.GetBytes()[0] = 23;
                return;
            }

            node.SetLabel(label.Substring(1, label.Length - 2));
            // Each occurrence of one pooled sequence is replaced by another before the text is
            // measured and encoded.
            node.SetLabel(node.GetLabel().Replace(StringPool.Lookup(-187751711), StringPool.Lookup(-187751795)));
            string text = node.GetLabel();
            byte[] encoded = StringCodec.EncodeSingleByte(text);
            // When the single-byte encoder yields one byte per character, the flag byte stays 0;
            // otherwise the text is stored as UTF-16 with flag 1. The length byte always counts
            // characters: "abc" gives 23, 3, 0 followed by the three bytes.
            if (encoded.Length == text.Length)
            {
                node.SetBytes(new byte[encoded.Length + 3]);
            }
            else
            {
                encoded = Encoding.Unicode.GetBytes(text);
                node.SetBytes(new byte[encoded.Length + 3]);
                node.GetBytes()[2] = 1;
            }
            byte[] data = node.GetBytes();
            data[1] = (byte)text.Length;
            Array.Copy(encoded, 0, data, 3, encoded.Length);
            data[0] = 23;
            return;
        }

        if (NumericText.IsNumericFormat(label))
        {
            double number = double.Parse(label, CultureInfo.InvariantCulture);
            // Whole numbers from 0 to 65535 use the three-byte code-30 form; anything else uses
            // the nine-byte code-31 form with a double. "42" gives 30, 42, 0; "3.5" leaves 0.5
            // after truncation and "-1" fails the range check, so both take nine bytes. The range
            // test runs first, so the ushort cast only sees in-range values.
            if (number < 0d || number > 65535d || number - (ushort)number > double.Epsilon)
            {
                node.SetBytes(new byte[9]);
                node.GetBytes()[0] = 31;
                Array.Copy(BitConverter.GetBytes(number), 0, node.GetBytes(), 1, 8);
                return;
            }
            ushort integer = (ushort)number;
            node.SetBytes(new byte[3]);
            node.GetBytes()[0] = 30;
            Array.Copy(BitConverter.GetBytes(integer), 0, node.GetBytes(), 1, 2);
            return;
        }

        // With no comma, a '|' outside a leading quote makes a link reference. If the workbook has
        // an owner, the label is always treated as an owner name. Otherwise bracketed text is a
        // structured reference, and anything else is a cell or range.
        if (label.IndexOf(',') == -1)
        {
            if (HasLinkSeparator(label))
            {
                EncodeLinkReference(node, label, flags);
                return;
            }
            if (workbook.GetOwner() != null)
            {
                EncodeOwnerName(node, label);
                return;
            }
            if (IsBracketed(label))
            {
                EncodeStructuredReference(node, label, flags);
                return;
            }
            EncodeCellOrRange(node, flags);
            return;
        }

        // If the comma does not split into several parts, the single-part rules apply again, but
        // here an owner no longer diverts the label to an owner name.
        string[] parts = ReferenceFormatter.SplitUnion(label);
        if (parts == null || parts.Length == 1)
        {
            if (HasLinkSeparator(label))
            {
                EncodeLinkReference(node, label, flags);
                return;
            }
            if (workbook.GetOwner() == null && IsBracketed(label))
            {
                EncodeStructuredReference(node, label, flags);
                return;
            }
            EncodeCellOrRange(node, flags);
            return;
        }

        // Each part is encoded in turn through the node itself, which temporarily takes the part
        // as its label. Parts that produce no bytes are skipped.
        ArrayList encodedParts = new ArrayList();
        int size = 2;
        for (int i = 0; i < parts.Length; i++)
        {
            node.SetLabel(parts[i]);
            node.SetBytes((byte[])null);
            EncodeCellOrRange(node, flags);
            if (node.GetBytes() != null)
            {
                encodedParts.Add(node.GetBytes());
                size += node.GetBytes().Length + 1;
            }
        }

        // Union layout: code 41, a two-byte payload length, then the parts with byte 16 after each
        // part from the second on. Two five-byte parts give size 2 + 6 + 6 = 14: a three-byte
        // header, 5 + 5 bytes and one separator, with 11 stored as the payload length.
        node.SetBytes(new byte[size]);
        byte[] union = node.GetBytes();
        union[0] = 41;
        Array.Copy(BitConverter.GetBytes((ushort)(size - 3)), 0, union, 1, 2);
        int position = 3;
        for (int i = 0; i < encodedParts.Count; i++)
        {
            byte[] part = (byte[])encodedParts[i];
            Array.Copy(part, 0, union, position, part.Length);
            position += part.Length;
            if (i > 0)
            {
                union[position] = 16;
                position++;
            }
        }
    }

    /// <summary>
    /// Labels that IsSingleCell accepts go straight to EncodeReference; others go through range
    /// parsing.
    /// </summary>
    private void EncodeCellOrRange(InstructionNode node, CellFlags flags)
    {
        if (!IsSingleCell(node.GetLabel()))
            node.SetBytes(EncodeRangeOperand(node, flags));
        else
            node.SetBytes(EncodeReference(node, node.GetLabel(), flags));
    }

    /// <summary>
    /// Seven-byte token on base code 57, holding the two values returned by the link parser as
    /// two-byte fields.
    /// </summary>
    private void EncodeLinkReference(InstructionNode node, string label, CellFlags flags)
    {
        int[] link = LinkCollection.ParseReference(workbook, label);
        node.SetBytes(new byte[7]);
        byte[] data = node.GetBytes();
        SetTokenClass(data, flags, 57);
        Array.Copy(BitConverter.GetBytes((ushort)link[0]), 0, data, 1, 2);
        Array.Copy(BitConverter.GetBytes((ushort)link[1]), 0, data, 3, 2);
    }

    /// <summary>
    /// Names are resolved against the owner. EntryBase owners only look names up and throw if the
    /// name is missing, while CellFormula owners can add it. Both throw a PivotTable-kind error
    /// when the index is -1.
    /// </summary>
    private void EncodeOwnerName(InstructionNode node, string label)
    {
        object owner = workbook.GetOwner();
        EntryBase entry = owner as EntryBase;
        if (entry != null)
        {
            int index = entry.IndexOfName(label);
            if (index != -1)
            {
                WriteNameIndex(node, index);
                return;
            }
            throw new FormulaException(ErrorKind.PivotTable, StringPool.Lookup(-187808380));
        }

        CellFormula formula = owner as CellFormula;
        if (formula != null)
        {
            int index = formula.FindOrAddName(label);
            if (index != -1)
            {
                WriteNameIndex(node, index);
                return;
            }
            throw new FormulaException(ErrorKind.PivotTable, StringPool.Lookup(-187808684));
        }
    }

    /// <summary>
    /// Six bytes: 24 and 29, followed by the four-byte name index.
    /// </summary>
    private static void WriteNameIndex(InstructionNode node, int index)
    {
        byte[] data = new byte[6];
        data[0] = 24;
        data[1] = 29;
        Array.Copy(BitConverter.GetBytes(index), 0, data, 2, 4);
        node.SetBytes(data);
    }

    /// <summary>
    /// The codec fills a 14-byte token in place. Any extra bytes it returns go to the shared side
    /// buffer, and a nested result turns on the compiler's optional state.
    /// </summary>
    private void EncodeStructuredReference(InstructionNode node, string label, CellFlags flags)
    {
        node.SetBytes(new byte[14]);
        bool nested;
        byte[] extra = SignatureCodec.EncodeSymbolEntry(node.GetBytes(), workbook, tokenIndex, offset, columnOffset, label, flags, out nested);
        if (extra != null)
        {
            extraSize += extra.Length;
            extraData.Add(extra);
        }
        if (nested)
            SetOptional(true);
    }

    /// <summary>
    /// When marked, relative rows are stored as offsets from the current row and wrap below it.
    /// With offset 5, row 10 stores 5 and row 3 stores 65535 - 5 + 3 + 1 = 65534. Absolute rows,
    /// and all rows when not marked, are stored unchanged.
    /// </summary>
    private void WriteRow(byte[] data, int index, int row, bool absolute)
    {
        ushort value;
        if (IsMarked() && !absolute)
            value = row >= offset ? (ushort)(row - offset) : (ushort)(65535 - offset + row + 1);
        else
            value = (ushort)row;
        Array.Copy(BitConverter.GetBytes(value), 0, data, index, 2);
    }

    /// <summary>
    /// Same rule for columns, wrapping at 256: with columnOffset 4, column 2 stores 255 - 4 + 2 + 1
    /// = 254.
    /// </summary>
    private byte GetColumnByte(int column, bool absolute)
    {
        if (IsMarked() && !absolute)
            return column >= columnOffset ? (byte)(column - columnOffset) : (byte)(255 - columnOffset + column + 1);
        return (byte)column;
    }

    /// <summary>
    /// Area layout from index at: first row (2 bytes), last row (2 bytes), first column, first
    /// flags, last column, last flags. Flag bit 128 marks a relative row and 64 a relative column.
    /// A whole-row start sets the last column to 255, and a whole-column start sets the last row to
    /// 65535, so these areas span the full width or height.
    /// </summary>
    private void WriteAreaStart(byte[] data, int at, int row, int column, bool rowAbsolute, bool columnAbsolute, bool rowOnly, bool columnOnly)
    {
        if (rowOnly)
        {
            WriteRow(data, at, row, rowAbsolute);
            data[at + 6] = 255;
            if (!rowAbsolute)
                data[at + 5] |= 128;
        }
        else if (columnOnly)
        {
            data[at + 2] = 255;
            data[at + 3] = 255;
            data[at + 4] = GetColumnByte(column, columnAbsolute);
            if (!columnAbsolute)
                data[at + 5] |= 64;
        }
        else
        {
            WriteRow(data, at, row, rowAbsolute);
            data[at + 4] = GetColumnByte(column, columnAbsolute);
            if (!rowAbsolute)
                data[at + 5] |= 128;
            if (!columnAbsolute)
                data[at + 5] |= 64;
        }
    }

    /// <summary>
    /// Fills the second half of the area layout; the rowOnly and columnOnly cases leave in place
    /// the 255 bytes that WriteAreaStart wrote.
    /// </summary>
    private void WriteAreaEnd(byte[] data, int at, int row, int column, bool rowAbsolute, bool columnAbsolute, bool rowOnly, bool columnOnly)
    {
        if (rowOnly)
        {
            WriteRow(data, at + 2, row, rowAbsolute);
            if (!rowAbsolute)
                data[at + 7] |= 128;
        }
        else if (columnOnly)
        {
            data[at + 6] = GetColumnByte(column, columnAbsolute);
            if (!columnAbsolute)
                data[at + 7] |= 64;
        }
        else
        {
            WriteRow(data, at + 2, row, rowAbsolute);
            data[at + 6] = GetColumnByte(column, columnAbsolute);
            if (!rowAbsolute)
                data[at + 7] |= 128;
            if (!columnAbsolute)
                data[at + 7] |= 64;
        }
    }

    /// <summary>
    /// Encodes one cell, optionally sheet-qualified, into a 5-byte local or 7-byte sheet token.
    /// Anything that cannot be read as a cell becomes a name token, and any exception, including a
    /// parse overflow, falls back to EncodeName.
    /// </summary>
    internal byte[] EncodeReference(InstructionNode node, string text, CellFlags flags)
    {
        if (workbook != null && workbook.GetExternalLinks() != null && workbook.GetExternalLinks().Count != 0)
            workbook.GetSelfLinkIndex();

        int row = 0;
        int column = 0;
        bool columnAbsolute = false;
        bool rowAbsolute = false;
        try
        {
            int bang = text.LastIndexOf('!');
            // A lone "!" becomes the two bytes 28, 23.
            if (bang == 0 && text.Length == 1)
                return new byte[] { 28, 23 };
            // When '!' is the last character, the first '!' is used as the separator instead: for
            // "S!X!" the split falls at index 1.
            if (bang == text.Length - 1)
                bang = text.IndexOf('!');

            // Unqualified text outside nested mode gives a five-byte token: class, two-byte row,
            // column, flags.
            if (bang == -1 && !IsNested())
            {
                bool rowOnly = false;
                bool columnOnly = false;
                text = text.ToUpper();
                if (!TryParseCellToken(text, out row, out column, false, ref rowAbsolute, ref columnAbsolute, ref rowOnly, ref columnOnly))
                    return EncodeName(node, text, flags);

                byte[] cell = new byte[5];
                WriteCellAddress(cell, 1, row, column, rowAbsolute, columnAbsolute);
                // Base 44 is used when marked and either part is relative; otherwise 36.
                SetTokenClass(cell, flags, IsMarked() && (!columnAbsolute || !rowAbsolute) ? (byte)44 : (byte)36);
                return cell;
            }

            string cellText;
            int sheetRef;
            int linkIndex;
            int firstSheet;
            if (bang != -1)
            {
                // The sheet part has its quotes removed before being resolved into a reference
                // index, a link index and the first sheet.
                string sheetName = Unquote(text.Substring(0, bang));
                cellText = text.Substring(bang + 1).ToUpper();
                int[] range = ReferenceFormatter.ResolveSheetRange(workbook, sheetName, false, -1);
                sheetRef = range[0];
                linkIndex = range[1];
                firstSheet = range[2];
            }
            else
            {
                // Nested mode without a sheet prefix refers to the current sheet through the
                // workbook's own link.
                linkIndex = workbook.GetSelfLinkIndex();
                firstSheet = tokenIndex;
                sheetRef = workbook.GetReferences().IndexOf(linkIndex, tokenIndex, tokenIndex, false);
                cellText = text;
            }

            // An unknown sheet turns the whole text into a name.
            if (sheetRef == -1)
                return EncodeName(node, text, flags);

            bool isRowOnly = false;
            bool isColumnOnly = false;
            if (!TryParseCellToken(cellText, out row, out column, false, ref rowAbsolute, ref columnAbsolute, ref isRowOnly, ref isColumnOnly))
            {
                // One pooled error text after the sheet gives a seven-byte token on base 60 that
                // carries only the sheet reference; any other non-cell text becomes a name in that
                // sheet or link.
                if (cellText == StringPool.Lookup(-187722323))
                {
                    byte[] error = new byte[7];
                    SetTokenClass(error, flags, 60);
                    Array.Copy(BitConverter.GetBytes((ushort)sheetRef), 0, error, 1, 2);
                    return error;
                }
                return BuildNameToken(workbook, linkIndex, sheetRef, firstSheet, cellText, node.GetMode(), flags);
            }

            byte[] data = new byte[7];
            if (IsNested())
                rowAbsolute = columnAbsolute = true;
            WriteCellAddress(data, 3, row, column, rowAbsolute, columnAbsolute);
            // Seven-byte layout on base 58: class, two-byte sheet reference, two-byte row, column,
            // flags.
            SetTokenClass(data, flags, 58);
            Array.Copy(BitConverter.GetBytes((ushort)sheetRef), 0, data, 1, 2);
            return data;
        }
        catch (Exception)
        {
            return EncodeName(node, text, flags);
        }
    }

    /// <summary>
    /// Four bytes from index: two-byte row, then column, then a flags byte with 64 for a relative
    /// column and 128 for a relative row.
    /// </summary>
    internal void WriteCellAddress(byte[] data, int index, int row, int column, bool rowAbsolute, bool columnAbsolute)
    {
        WriteRow(data, index, row, rowAbsolute);
        data[index + 2] = GetColumnByte(column, columnAbsolute);
        if (!columnAbsolute)
            data[index + 3] |= 64;
        if (!rowAbsolute)
            data[index + 3] |= 128;
    }

    /// <summary>
    /// Splits a label with colons into an area, a sheet-qualified area, a chain of areas, or a
    /// multi-sheet area. Without a colon it is encoded as a single reference.
    /// </summary>
    private byte[] EncodeRangeOperand(InstructionNode node, CellFlags flags)
    {
        string label = node.GetLabel();
        int colon = label.IndexOf(':');
        if (colon == -1)
            return EncodeReference(node, label, flags);

        int lastColon = label.LastIndexOf(':');
        // A backslash right after the first colon makes the last colon the split point, so only
        // one split is made.
        if (colon != label.Length - 1 && label[colon + 1] == '\\')
            colon = lastColon;

        int bang = label.LastIndexOf('!');
        // With exactly one split point, a '!' in the start text makes a sheet-qualified area;
        // otherwise it is a plain area.
        if (colon == lastColon)
        {
            string start = label.Substring(0, colon);
            string end = label.Substring(colon + 1).TrimEnd();
            bang = start.LastIndexOf('!');
            if (bang == -1)
                return EncodeArea(node, start, end, flags);
            return EncodeSheetArea(node, start, end, bang, flags);
        }

        // Several colons without a sheet are taken in pairs, "A1:B2:C3" becoming the area A1:B2
        // plus the reference C3. Byte 17 follows every part after the first, so a 9-byte area and
        // a 5-byte reference give 15 bytes.
        if (bang == -1)
        {
            string[] parts = label.Split(new char[] { ':' });
            ArrayList encoded = new ArrayList();
            int size = 0;
            for (int i = 0; i < parts.Length; i += 2)
            {
                byte[] part;
                if (i + 1 >= parts.Length)
                    part = EncodeReference(node, parts[i], flags);
                else
                    part = EncodeArea(node, parts[i], parts[i + 1], flags);
                encoded.Add(part);
                size += part.Length;
                if (i != 0)
                    size++;
            }

            byte[] data = new byte[size];
            int position = 0;
            for (int i = 0; i < encoded.Count; i++)
            {
                byte[] part = (byte[])encoded[i];
                Array.Copy(part, 0, data, position, part.Length);
                position += part.Length;
                if (i != 0)
                    data[position++] = 17;
            }
            return data;
        }

        // "First:Last!A1:B2" shape: the first sheet is before the first colon, the last sheet runs
        // up to '!', and the cell ends surround the last colon.
        string firstSheet = label.Substring(0, colon);
        string lastSheet = label.Substring(colon + 1, bang - colon - 1);
        string first = label.Substring(bang + 1, lastColon - bang - 1);
        string last = label.Substring(lastColon + 1);
        return EncodeSheetRangeArea(node, firstSheet, lastSheet, first, last, flags);
    }

    /// <summary>
    /// Builds a nine-byte area token on base 37 (45 when marked), or an eleven-byte sheet area on
    /// base 59 in nested mode. Parse exceptions surface as the generic error.
    /// </summary>
    internal byte[] EncodeArea(InstructionNode node, string start, string end, CellFlags flags)
    {
        byte[] data = new byte[9];
        bool rowAbsolute1 = false;
        bool columnAbsolute1 = false;
        bool rowOnly1 = false;
        bool columnOnly1 = false;
        bool rowAbsolute2 = false;
        bool columnAbsolute2 = false;
        bool rowOnly2 = false;
        bool columnOnly2 = false;
        try
        {
            int row1, column1, row2, column2;
            bool firstValid = TryParseCellToken(start, out row1, out column1, true, ref rowAbsolute1, ref columnAbsolute1, ref rowOnly1, ref columnOnly1);
            bool secondValid = TryParseCellToken(end, out row2, out column2, true, ref rowAbsolute2, ref columnAbsolute2, ref rowOnly2, ref columnOnly2);

            // If either end is not a full cell, or the ends disagree on being whole-row or
            // whole-column, each end is encoded as its own reference and byte 17 is appended.
            // Value requests are downgraded to reference for both ends.
            if (!firstValid || !secondValid || rowOnly1 != rowOnly2 || columnOnly1 != columnOnly2)
            {
                if (flags != CellFlags.Array)
                    flags = CellFlags.Reference;
                node.SetLabel(start);
                node.SetBytes((byte[])null);
                byte[] first = EncodeReference(node, node.GetLabel(), flags);
                node.SetLabel(end);
                node.SetBytes((byte[])null);
                byte[] second = EncodeReference(node, node.GetLabel(), flags);
                data = new byte[first.Length + second.Length + 1];
                Array.Copy(first, 0, data, 0, first.Length);
                Array.Copy(second, 0, data, first.Length, second.Length);
                data[data.Length - 1] = 17;
                return data;
            }

            if (IsNested())
            {
                // Nested mode stores every coordinate as absolute.
                rowAbsolute1 = true;
                columnAbsolute1 = true;
                rowAbsolute2 = true;
                columnAbsolute2 = true;
            }

            WriteAreaStart(data, 1, row1, column1, rowAbsolute1, columnAbsolute1, rowOnly1, columnOnly1);
            WriteAreaEnd(data, 1, row2, column2, rowAbsolute2, columnAbsolute2, rowOnly2, columnOnly2);
        }
        catch (Exception)
        {
            throw CreateError();
        }

        if (IsNested())
        {
            // Nested areas widen to eleven bytes: the current sheet's reference goes in bytes 1
            // and 2, and the area bytes shift to start at 3.
            byte[] extended = new byte[data.Length + 2];
            int sheetRef = workbook.GetReferences().IndexOf(workbook.GetSelfLinkIndex(), tokenIndex, tokenIndex, false);
            Array.Copy(BitConverter.GetBytes(sheetRef), 0, extended, 1, 2);
            Array.Copy(data, 1, extended, 3, data.Length - 1);
            data = extended;
            SetTokenClass(data, flags, 59);
            return data;
        }

        SetTokenClass(data, flags, IsMarked() ? (byte)45 : (byte)37);
        return data;
    }

    /// <summary>
    /// Strips surrounding single quotes only when both are present, then replaces one pooled
    /// sequence with another; unquoted names come back unchanged.
    /// </summary>
    private string Unquote(string name)
    {
        string result = name;
        if (result[0] == '\'')
        {
            if (result[result.Length - 1] == '\'')
            {
                result = result.Substring(1, result.Length - 2);
                result = result.Replace(StringPool.Lookup(-187721590), StringPool.Lookup(-187750150));
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the index of the first external link marked internal, or 0 when there is none or the
    /// list is empty or missing.
    /// </summary>
    private int FindInternalLinkIndex()
    {
        int linkIndex = 0;
        if (workbook.GetExternalLinks() != null)
        {
            if (workbook.GetExternalLinks().Count != 0)
            {
                for (int i = 0; i < workbook.GetExternalLinks().Count; i++)
                {
                    if (workbook.GetExternalLinks()[i].IsInternal())
                    {
                        linkIndex = i;
                        break;
                    }
                }
            }
        }
        return linkIndex;
    }

    /// <summary>
    /// Writes both ends of an area starting at index 3 of an eleven-byte sheet token; the ends must
    /// agree on whole-row and whole-column form.
    /// </summary>
    private void WriteSheetArea(byte[] data, string start, string end)
    {
        int row, column;
        bool rowAbsolute = false;
        bool columnAbsolute = false;
        bool rowOnly = false;
        bool columnOnly = false;
        if (!TryParseCellToken(start, out row, out column, true, ref rowAbsolute, ref columnAbsolute, ref rowOnly, ref columnOnly))
            throw CreateError();
        if (IsNested())
            rowAbsolute = columnAbsolute = true;
        WriteAreaStart(data, 3, row, column, rowAbsolute, columnAbsolute, rowOnly, columnOnly);

        bool startRowOnly = rowOnly;
        bool startColumnOnly = columnOnly;
        // The ref flags are reset before parsing the second end, because TryParseCellToken only
        // ever sets them to true.
        rowAbsolute = false;
        columnAbsolute = false;
        rowOnly = false;
        columnOnly = false;
        if (!TryParseCellToken(end, out row, out column, true, ref rowAbsolute, ref columnAbsolute, ref rowOnly, ref columnOnly))
            throw CreateError();
        if (IsNested())
            rowAbsolute = columnAbsolute = true;
        if (startRowOnly != rowOnly || startColumnOnly != columnOnly)
            throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187808516));
        WriteAreaEnd(data, 3, row, column, rowAbsolute, columnAbsolute, rowOnly, columnOnly);
    }

    /// <summary>
    /// Resolves both sheet names by case-insensitive comparison of their upper-case forms; the last
    /// sheet must not come before the first. It then finds or adds the link-and-sheet-span
    /// reference, so the workbook's reference table may grow here.
    /// </summary>
    private byte[] EncodeSheetRangeArea(InstructionNode node, string firstSheet, string lastSheet, string start, string end, CellFlags flags)
    {
        int linkIndex = FindInternalLinkIndex();
        try
        {
            string name = Unquote(firstSheet).ToUpper();
            bool found = false;
            int firstIndex = 0;
            int lastIndex = 0;
            for (int i = 0; i < workbook.Count; i++)
            {
                if (workbook[i].GetName().ToUpper() == name)
                {
                    found = true;
                    firstIndex = i;
                    break;
                }
            }
            if (!found)
                throw new FormulaException(ErrorKind.Formula, string.Concat(StringPool.Lookup(-187800974), node.GetLabel()));

            name = Unquote(lastSheet).ToUpper();
            found = false;
            for (int i = 0; i < workbook.Count; i++)
            {
                if (workbook[i].GetName().ToUpper() == name)
                {
                    lastIndex = i;
                    found = true;
                    break;
                }
            }
            // For example, a range whose first sheet is at index 2 and last sheet at index 1 is
            // refused.
            if (!found || lastIndex < firstIndex)
                throw new FormulaException(ErrorKind.Formula, string.Concat(StringPool.Lookup(-187808539), DateConverter3.ToCellName(this.GetOffset(), GetSize())));

            int sheetRef = workbook.GetReferences().IndexOf(linkIndex, firstIndex, lastIndex, false);
            if (sheetRef == -1)
                sheetRef = workbook.GetReferences().Add((int)(ushort)linkIndex, (int)(ushort)firstIndex, (int)(ushort)lastIndex);

            byte[] data = new byte[11];
            Array.Copy(BitConverter.GetBytes((ushort)sheetRef), 0, data, 1, 2);
            try
            {
                WriteSheetArea(data, start, end);
            }
            catch (Exception)
            {
                throw CreateError();
            }
            // The class byte is written directly as 59 rather than through SetTokenClass.
            data[0] = 59;
            return data;
        }
        catch (Exception)
        {
            throw CreateError();
        }
    }

    private byte[] EncodeSheetArea(InstructionNode node, string start, string end, int bang, CellFlags flags)
    {
        // When the end text carries its own sheet, both ends are encoded as separate reference
        // tokens joined by byte 17.
        if (end.IndexOf('!') != -1)
        {
            byte[] first = EncodeReference(node, start, CellFlags.Reference);
            byte[] second = EncodeReference(node, end, CellFlags.Reference);
            byte[] combined = new byte[first.Length + second.Length + 1];
            Array.Copy(first, combined, first.Length);
            Array.Copy(second, 0, combined, first.Length, second.Length);
            combined[combined.Length - 1] = 17;
            return combined;
        }

        int linkIndex = FindInternalLinkIndex();
        try
        {
            string sheetName = Unquote(start.Substring(0, bang));
            int[] range = ReferenceFormatter.ResolveSheetRange(workbook, sheetName, false, -1);
            int sheetRef = range[0];
            // An unresolved sheet falls back to a reference looked up from the internal link
            // alone.
            if (sheetRef == -1)
                sheetRef = workbook.GetReferences().IndexOf(linkIndex, -1);

            byte[] data = new byte[11];
            Array.Copy(BitConverter.GetBytes((ushort)sheetRef), 0, data, 1, 2);
            string cellText = start.Substring(bang + 1);
            try
            {
                WriteSheetArea(data, cellText, end);
            }
            catch (Exception)
            {
                throw CreateError();
            }
            SetTokenClass(data, flags, 59);
            return data;
        }
        catch (Exception)
        {
            throw CreateError();
        }
    }

    /// <summary>
    /// With no arguments this gives four bytes 25, 16, 0, 0. Otherwise it writes 98 for an array
    /// request or 66 for anything else, then the argument count and 4.
    /// </summary>
    private CellFlags[] EncodeSum(InstructionNode node, CellFlags flags)
    {
        if (node.GetChildren() == null || node.GetChildren().Count == 0)
        {
            node.SetBytes(new byte[4]);
            node.GetBytes()[0] = 25;
            node.GetBytes()[1] = 16;
            return FunctionInfo.NoArguments;
        }

        // The argument count is stored in one byte, so 255 is the largest allowed.
        if (node.GetChildren().Count > 255)
            throw CreateError();
        node.SetBytes(new byte[4]);
        byte[] data = node.GetBytes();
        data[0] = flags == CellFlags.Array ? (byte)98 : (byte)66;
        data[1] = (byte)node.GetChildren().Count;
        data[2] = 4;
        return FunctionInfo.NoArguments;
    }

    /// <summary>
    /// Four bytes on base 34: class, argument count (left 0 when there are no children) and the
    /// two-byte function id.
    /// </summary>
    private static void WriteVariableHeader(InstructionNode node, ushort id, CellFlags flags)
    {
        node.SetBytes(new byte[4]);
        byte[] data = node.GetBytes();
        SetTokenClass(data, flags, 34);
        if (node.GetChildren() != null && node.GetChildren().Count != 0)
            data[1] = (byte)node.GetChildren().Count;
        Array.Copy(BitConverter.GetBytes(id), 0, data, 2, 2);
    }

    /// <summary>
    /// Three bytes: class and two-byte id. Marked compiles always write 33. A value request writes
    /// 97 only when the function returns an array and the node has a parent, and 65 otherwise.
    /// </summary>
    private void WriteFixedHeader(InstructionNode node, ushort id, CellFlags flags, bool returnsArray)
    {
        node.SetBytes(new byte[3]);
        byte[] data = node.GetBytes();
        if (IsMarked())
        {
            data[0] = 33;
        }
        else
        {
            switch (flags)
            {
                case CellFlags.Reference:
                    data[0] = 33;
                    break;
                case CellFlags.Value:
                    data[0] = returnsArray && node.GetParent() != null ? (byte)97 : (byte)65;
                    break;
                case CellFlags.Array:
                    data[0] = 97;
                    break;
            }
        }
        Array.Copy(BitConverter.GetBytes(id), 0, data, 1, 2);
    }

    /// <summary>
    /// The header comes first; the argument classes come from the function's signature for this
    /// node.
    /// </summary>
    private CellFlags[] EncodeVariableFunction(InstructionNode node, ushort id, CellFlags flags, Counter counter)
    {
        WriteVariableHeader(node, id, flags);
        return ReferenceFormatter.GetArgumentClasses((int)id, counter, node);
    }

    private CellFlags[] EncodeFixedFunction(InstructionNode node, ushort id, CellFlags flags, Counter counter)
    {
        // Only unmarked value requests check whether the function returns an array, which decides
        // between 97 and 65 in the header.
        bool returnsArray = !IsMarked() && flags == CellFlags.Value
            && ReferenceFormatter.GetReturnClass((int)id, counter) == CellFlags.Array;
        WriteFixedHeader(node, id, flags, returnsArray);
        return ReferenceFormatter.GetArgumentClasses((int)id, counter, node);
    }

    /// <summary>
    /// Seven-byte base-57 token holding the sheet reference and the one-based name index, so name 0
    /// is stored as 1; the node is switched to name mode.
    /// </summary>
    private void EncodeExternalNameToken(InstructionNode node, string name, CellFlags flags)
    {
        int[] reference = workbook.ResolveExternalName(name, true);
        int sheetRef = reference[0];
        int nameIndex = reference[1];
        byte[] data = new byte[7];
        Array.Copy(BitConverter.GetBytes((ushort)sheetRef), 0, data, 1, 2);
        Array.Copy(BitConverter.GetBytes((ushort)(nameIndex + 1)), 0, data, 3, 2);
        SetTokenClass(data, flags, 57);
        node.SetMode(TokenKind.Name);
        node.SetBytes(data);
    }

    /// <summary>
    /// Looks up the function by name; five specific indices (480 to 484) are refused, with null
    /// returned and a pooled text left in node.Annotation for the name-token path to use.
    /// </summary>
    internal override FunctionInfo ResolveNodeInfo(InstructionNode node, string name, Counter counter)
    {
        FunctionInfo info = FunctionInfo.Find(name, counter);
        if (info != null)
        {
            switch (info.Index)
            {
                case 480:
                    info = null;
                    node.Annotation = StringPool.Lookup(-187808555);
                    break;
                case 481:
                    info = null;
                    node.Annotation = StringPool.Lookup(-187808629);
                    break;
                case 482:
                    info = null;
                    node.Annotation = StringPool.Lookup(-187808607);
                    break;
                case 483:
                    info = null;
                    node.Annotation = StringPool.Lookup(-187807898);
                    break;
                case 484:
                    info = null;
                    node.Annotation = StringPool.Lookup(-187808590);
                    break;
            }
        }
        return info;
    }

    /// <summary>
    /// Strips one of two pooled prefixes (six or five characters), the second marking an add-in.
    /// Unresolved functions become name tokens built from node.Annotation. Index 255 becomes an
    /// external name token, and other functions get a variable or fixed header depending on whether
    /// their argument bounds differ.
    /// </summary>
    private CellFlags[] EncodeCustomFunction(InstructionNode node, CellFlags flags, Counter counter)
    {
        string name = node.GetLabel();
        bool isAddIn = false;
        if (name.StartsWith(StringPool.Lookup(-187807876)))
        {
            name = name.Substring(6);
        }
        else if (name.StartsWith(StringPool.Lookup(-187807933)))
        {
            name = name.Substring(5);
            isAddIn = true;
        }

        FunctionInfo info = ResolveNodeInfo(node, name, counter);
        if (info == null)
        {
            if (isAddIn)
            {
                node.SetMode(TokenKind.Name);
                // For add-ins, the first five characters of the annotation are dropped before the
                // external name is resolved.
                node.Annotation = node.Annotation.Substring(5);
                EncodeExternalNameToken(node, node.Annotation, flags);
                return FunctionInfo.NoArguments;
            }
            node.SetMode(TokenKind.Name);
            node.SetBytes(EncodeExternalName(node, node.Annotation, flags));
            return FunctionInfo.NoArguments;
        }

        if (info.Index == 255)
        {
            node.SetMode(TokenKind.Name);
            EncodeExternalNameToken(node, node.Annotation, flags);
        }
        else if (info.MinArgs != info.MaxArgs)
        {
            WriteVariableHeader(node, (ushort)info.Index, flags);
        }
        else
        {
            bool returnsArray = !IsMarked() && flags == CellFlags.Value && info.ReturnType == CellFlags.Array;
            WriteFixedHeader(node, (ushort)info.Index, flags, returnsArray);
        }
        // The resolved function's own argument classes are returned, even when an external name
        // token was written.
        return info.ArgumentTypes;
    }

    /// <summary>
    /// Function-mode nodes become names directly; other nodes first try the codec's named-entry
    /// encoding. After that the name is found or added in the workbook's name table, which may
    /// grow.
    /// </summary>
    private byte[] EncodeName(InstructionNode node, string name, CellFlags flags)
    {
        workbook.GetSelfLinkIndex();
        try
        {
            if (node.GetMode() == TokenKind.Function)
            {
                node.SetMode(TokenKind.Name);
            }
            else
            {
                byte[] named = SignatureCodec.EncodeNamedEntry(workbook, name, flags);
                if (named != null)
                    return named;
            }

            int[] found = workbook.GetNames().FindOrAdd(tokenIndex, name, node.GetMode() == TokenKind.Name, true);
            int sheetRef = found[0];
            int nameIndex = found[1];
            byte[] data;
            // A sheet reference of -1 means a local name: five bytes on base 35 with the one-based
            // index. Otherwise seven bytes on base 57 that also carry the sheet reference.
            if (sheetRef == -1)
            {
                data = new byte[5];
                Array.Copy(BitConverter.GetBytes((ushort)(nameIndex + 1)), 0, data, 1, 2);
                SetTokenClass(data, flags, 35);
                return data;
            }

            data = new byte[7];
            Array.Copy(BitConverter.GetBytes((ushort)sheetRef), 0, data, 1, 2);
            Array.Copy(BitConverter.GetBytes((ushort)(nameIndex + 1)), 0, data, 3, 2);
            SetTokenClass(data, flags, 57);
            return data;
        }
        catch (Exception)
        {
            throw CreateError();
        }
    }

    /// <summary>
    /// Tries the workbook's external names first, then finds or adds a local name; the token layout
    /// follows the same local or sheet-scoped split as EncodeName.
    /// </summary>
    private byte[] EncodeExternalName(InstructionNode node, string name, CellFlags flags)
    {
        node.SetMode(TokenKind.Name);
        workbook.GetSelfLinkIndex();
        try
        {
            int[] found = workbook.ResolveExternalName(name, false);
            if (found == null)
                found = workbook.GetNames().FindOrAdd(tokenIndex, name, true, true);

            int sheetRef = found[0];
            int nameIndex = found[1];
            byte[] data;
            if (sheetRef != -1)
            {
                data = new byte[7];
                Array.Copy(BitConverter.GetBytes((ushort)sheetRef), 0, data, 1, 2);
                Array.Copy(BitConverter.GetBytes((ushort)(nameIndex + 1)), 0, data, 3, 2);
                SetTokenClass(data, flags, 57);
                return data;
            }

            data = new byte[5];
            Array.Copy(BitConverter.GetBytes((ushort)(nameIndex + 1)), 0, data, 1, 2);
            switch (flags)
            {
                case CellFlags.Reference:
                    data[0] = 35;
                    break;
                case CellFlags.Value:
                    data[0] = node.GetMode() == TokenKind.Name ? (byte)35 : (byte)67;
                    break;
                case CellFlags.Array:
                    data[0] = 99;
                    break;
            }
            return data;
        }
        catch (Exception)
        {
            throw CreateError();
        }
    }

    private bool IsBracketed(string text)
    {
        // True only for text that starts with '[' and ends with ']'.
        return text.Length > 0 && text[0] == '[' && text[text.Length - 1] == ']';
    }

    private bool HasLinkSeparator(string text)
    {
        // Quoted text is excluded even when it contains '|'.
        return text.Length > 0 && text[0] != '\'' && text.IndexOf('|') != -1;
    }

    /// <summary>
    /// Scans from the end: a '!' met before any ':' means one cell, a ':' first means a range, and
    /// text with neither counts as one cell. "A1:B2" gives false and "S!A1" gives true.
    /// </summary>
    private bool IsSingleCell(string text)
    {
        for (int i = text.Length - 1; i >= 0; i--)
        {
            char c = text[i];
            if (c == '!')
                return true;
            if (c == ':')
                return false;
        }
        return true;
    }

    /// <summary>
    /// Within the workbook's own link the name is looked up by sheet. For an external link,
    /// surrounding quotes are stripped and the name is upper-cased, then matched without regard to
    /// case against the link's names, keeping the last match; a missing name is added to the link.
    /// The token is seven bytes on base 57 with the one-based index.
    /// </summary>
    internal static byte[] BuildNameToken(Workbook3 workbook, int linkIndex, int sheetRef, int sheetIndex, string name, TokenKind mode, CellFlags flags)
    {
        int selfLink = workbook.GetSelfLinkIndex();
        int nameIndex = -1;
        if (linkIndex == selfLink)
        {
            nameIndex = workbook.GetNames().IndexOf(sheetIndex, name);
        }
        else
        {
            if (name.Length > 2 && name[0] == '\'')
                name = name.Substring(1, name.Length - 2);
            name = name.ToUpper();

            NameDefinition link = workbook.GetExternalLinks()[linkIndex];
            if (link.GetExternalNames().Count > 0)
            {
                for (int i = 0; i < link.GetExternalNames().Count; i++)
                {
                    if (((CellReference3)link.GetExternalNames()[i]).GetName().ToUpper() == name)
                        nameIndex = i;
                }
            }
            if (nameIndex == -1)
            {
                CellReference3 entry = new CellReference3(link);
                entry.SetName(name);
                nameIndex = link.GetExternalNames().Add(entry);
            }
        }

        byte[] data = new byte[7];
        SetTokenClass(data, flags, 57);
        Array.Copy(BitConverter.GetBytes((ushort)sheetRef), 0, data, 1, 2);
        Array.Copy(BitConverter.GetBytes((ushort)(nameIndex + 1)), 0, data, 3, 2);
        return data;
    }

    internal override int[] GetOperandIndices(string text, bool flag)
    {
        // Delegates to the base parser with this compiler's fixed row and column limits.
        return PatternNode.ParseGroupReference(text, flag, 1048575, 16383);
    }

    /// <summary>
    /// Parses A1-style text into zero-based row and column. A '$' before the letters or digits
    /// marks them absolute, and whole-row or whole-column forms succeed only when allowPartial is
    /// set. The ref flags are only ever set to true, so callers must pass them in as false.
    /// int.Parse throws on malformed digits after '$', which the calling encoders catch.
    /// </summary>
    internal static bool TryParseCellToken(string text, out int row, out int column, bool allowPartial, ref bool rowAbsolute, ref bool columnAbsolute, ref bool rowOnly, ref bool columnOnly)
    {
        row = 0;
        column = 0;
        if (text == string.Empty)
            return false;

        int digitIndex = 0;
        string letters;
        if (text[0] == '$')
        {
            // "$5" is a whole row: row 4, row absolute, accepted only when allowPartial.
            if (char.IsDigit(text, 1))
            {
                rowAbsolute = true;
                rowOnly = true;
                row = int.Parse(text.Substring(1)) - 1;
                return allowPartial;
            }

            columnAbsolute = true;
            for (int i = 2; i < text.Length; i++)
            {
                if (char.IsDigit(text, i))
                {
                    digitIndex = i;
                    break;
                }
            }

            // '$' followed by letters with no digits is a whole column of at most three letters;
            // "$C" passes and "$ABCD" is refused.
            if (digitIndex == 0)
            {
                if (text.Length > 4 || text.Length == 1)
                    return false;
                columnOnly = true;
                column = DateConverter3.ToColumnIndex(text.Substring(1));
                return allowPartial;
            }

            // For "$B$12", the digits start at index 3 with '$' just before them, so the letters
            // are "B", the row is absolute and the row index is 11.
            if (text[digitIndex - 1] == '$')
            {
                letters = text.Substring(1, digitIndex - 2);
                rowAbsolute = true;
            }
            else
            {
                letters = text.Substring(1, digitIndex - 1);
            }

            row = int.Parse(text.Substring(digitIndex)) - 1;
            column = DateConverter3.ToColumnIndex(letters);
            // Columns beyond 255 are refused.
            if (column > 255)
                return false;
            return true;
        }

        // Text starting with a digit is a relative whole row; "7" gives row 6.
        if (char.IsDigit(text, 0))
        {
            rowOnly = true;
            row = int.Parse(text) - 1;
            return allowPartial;
        }

        for (int i = 1; i < text.Length; i++)
        {
            if (char.IsDigit(text, i))
            {
                digitIndex = i;
                break;
            }
        }

        // Letters alone (one to three) make a relative whole column.
        if (digitIndex == 0)
        {
            if (text.Length > 3 || text.Length == 0)
                return false;
            columnOnly = true;
            column = DateConverter3.ToColumnIndex(text);
            return allowPartial;
        }

        // "B$12" finds its digits at index 2, so the letters are "B" and the row is absolute.
        if (text[digitIndex - 1] == '$')
        {
            letters = text.Substring(0, digitIndex - 1);
            rowAbsolute = true;
        }
        else
        {
            letters = text.Substring(0, digitIndex);
        }

        if (letters.Length > 3)
            return false;

        string digits = text.Substring(digitIndex);
        // Every character after the first digit must be a digit, so "A1B" is refused.
        for (int i = 0; i < digits.Length; i++)
        {
            if (!char.IsDigit(digits, i))
                return false;
        }

        row = int.Parse(digits) - 1;
        // A row number of 0 ("A0") gives -1 and is refused.
        if (row < 0)
            return false;
        column = DateConverter3.ToColumnIndex(letters);
        if (column > 255)
            return false;
        return true;
    }
}
