/// <summary>
/// Matches command code '7' and sets the parser state to 7; TryParse returns false whether or not
/// the state was already 7.
/// </summary>
internal sealed class SevenTokenMatcher : CommandParserBase {
    internal override int GetCommandCode() {
        // The character '7' converts to 55, so codes are compared with the character's value, not
        // with the number 7.
        return System.Convert.ToByte('7');
    }
    internal override bool TryParse(System.Collections.Generic.IEnumerator<ByteFlagValue> tokens, NumberDecoder decoder, ref int state, ref int position, ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties) {
        if (state == 7) {
            return false;
        }
        state = 7;
        return false;
    }
    protected override bool TryMatch(int code, out CommandParserBase parser) {
        parser = null;
        if (GetCommandCode() == code) {
            // A match yields a fresh matcher instance.
            parser = new SevenTokenMatcher();
            return true;
        }
        return false;
    }
}
