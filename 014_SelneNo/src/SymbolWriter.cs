/// <summary>
/// Replaces the glyph at a position with a profile context built from the symbol table entry
/// matching that glyph's profile, and advances the position by one. A lookup result of -1 returns
/// false and leaves the position unchanged.
/// </summary>
internal sealed class SymbolWriter : Binding
{
    internal SymbolWriter(SymbolTable2 table, BuildContext buildContext)
    {
        symbolTable = table;
        context = buildContext;
    }

    public bool TryWriteNext(GlyphRun2 run, ref int position)
    {
        var index = symbolTable.arth().bwla(run.GetGlyph(position).GetProfile());
        if (index == -1)
        {
            return false;
        }
        else
        {
            return WriteSymbol(run, ref position, index);
        }
    }

    private bool WriteSymbol(GlyphRun2 run, ref int position, int index)
    {
        // The loop returns on its first pass, so it only checks that index is below arti(), and
        // otherwise throws.
        for (var i = index; i <= symbolTable.arti() - 1; ++i)
        {
            run.GetGlyphs()[position] = new ProfileContext(new PackedColor(symbolTable.artj()[i]));
            position = position + 1;
            return true;
        }

        throw new ArgumentError(string.Format(StringDecoder.DecodeString(312504867), symbolTable.__nd0c16804cceaaf90fd091a74()));
    }

    private SymbolTable2 symbolTable;
    private BuildContext context;
}
