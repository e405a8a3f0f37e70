/// <summary>
/// Maps a symbol name to a resolved string through ResolveSymbol.
/// </summary>
internal interface ISymbolResolver {
    string ResolveSymbol(string name);
}
