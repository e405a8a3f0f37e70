/*
 * Represents a named operand that carries an optional text value and, for one constructor only, a
 * line number. Store, load, store-address, constant and range operands are built by static
 * factories. Each factory passes its kind to the base class and then appends its arguments in a
 * fixed order: the archive entry, range bounds or name, as its case needs. GetLine and GetText
 * read back the two private fields.
 */
using System.Diagnostics;

internal sealed class LiteralOperand : NamedOperandBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int line;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string text;

    /// <summary>
    /// The flag picks between only two kinds: true gives Store and false gives StoreAddress. This
    /// is the only constructor that sets line, so operands from the factories report 0 from
    /// GetLine.
    /// </summary>
    internal LiteralOperand(string name, bool isStore, int argument, int line, ArchiveEntry entry, string text)
        : base(name, isStore ? OperandKind.Store : OperandKind.StoreAddress)
    {
        AddArgument(argument);
        AddArgument(entry);
        this.line = line;
        this.text = text;
    }

    internal LiteralOperand(string name, OperandKind kind) : base(name, kind)
    {
    }

    internal LiteralOperand()
    {
    }

    /// <summary>
    /// Text is assigned after construction because the field is not readonly and the two-argument
    /// constructor does not take it.
    /// </summary>
    internal static LiteralOperand CreateStore(string name, ArchiveEntry entry, string text)
    {
        LiteralOperand operand = new LiteralOperand(name, OperandKind.Store);
        operand.AddArgument(entry);
        operand.text = text;
        return operand;
    }

    internal static LiteralOperand CreateLoad(string name, ArchiveEntry entry, string text)
    {
        LiteralOperand operand = new LiteralOperand(name, OperandKind.Load);
        operand.AddArgument(entry);
        operand.text = text;
        return operand;
    }

    internal static LiteralOperand CreateStoreAddress(string name, ArchiveEntry entry, string text)
    {
        LiteralOperand operand = new LiteralOperand(name, OperandKind.StoreAddress);
        operand.AddArgument(entry);
        operand.text = text;
        return operand;
    }

    internal static LiteralOperand CreateConstant(string name, string text)
    {
        return new LiteralOperand(name, OperandKind.Constant) { text = text };
    }

    internal static LiteralOperand CreateRawConstant(string name, string text)
    {
        return new LiteralOperand(name, OperandKind.RawConstant) { text = text };
    }

    /// <summary>
    /// Unlike the other factories, the name is also added as the first argument, followed by the
    /// entry, start and end. Only end goes through AddFinalArgument, which marks it as the last of
    /// the four. No text is set, so GetText returns null.
    /// </summary>
    internal static LiteralOperand CreateRange(string name, ArchiveEntry entry, long start, long end)
    {
        LiteralOperand operand = new LiteralOperand(name, OperandKind.Range);
        operand.AddArgument(name);
        operand.AddArgument(entry);
        operand.AddArgument(start);
        operand.AddFinalArgument(end);
        return operand;
    }

    public int GetLine()
    {
        return line;
    }

    public string GetText()
    {
        return text;
    }
}
