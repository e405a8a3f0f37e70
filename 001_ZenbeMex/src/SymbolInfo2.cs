/// <summary>
/// Immutable record of a character symbol, its name and whether it is required, all set once in the
/// constructor.
/// </summary>
internal sealed class SymbolInfo2 {
    private readonly char symbol;
    private readonly string name;
    private readonly bool isRequired;
    internal SymbolInfo2(char symbol, string name, bool isRequired) {
        this.symbol = symbol;
        this.name = name;
        this.isRequired = isRequired;
    }
    internal char GetSymbol() {
        return this.symbol;
    }

    internal string GetName() {
        return this.name;
    }

    internal bool IsRequiredSymbol() {
        return this.isRequired;
    }
}
