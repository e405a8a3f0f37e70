/// <summary>
/// Base for PLT command parsers, where Find tries the parsers in the static table in their listed
/// order and returns r from the first TryMatch that succeeds, so earlier entries win; when none
/// succeeds, r is whatever the last TryMatch assigned. TryParse reads tokens and shares its elapsed
/// and position counters with the caller by ref. RequiresPayload defaults to false.
/// </summary>
abstract internal class CommandParserBase
{
    internal virtual bool RequiresPayload() { return false; }

    internal abstract int GetCommandCode();

    abstract internal bool TryParse(
        global::System.Collections.Generic.IEnumerator<
            ByteFlagValue
        > gen, 
        NumberDecoder g, 
        ref int elapsed, 
        ref int p, 
        ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties t);

    private static readonly CommandParserBase[] parsers = new CommandParserBase[]
    {
        new PltPenCommand(),
        new SevenTokenMatcher(),
        new PltPlotCommand4(),
        new LessThanTokenHandler(),
        new PltColonToken()
    };

    static internal CommandParserBase Find(int ly)
    {
        CommandParserBase r = null;
        foreach (var x in parsers)
        {
            if (x.TryMatch(ly, out r))
                break;
        }
        return r;
    }

    protected abstract bool TryMatch(int ly, out CommandParserBase r);

}
