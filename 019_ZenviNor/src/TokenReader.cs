/*
 * Builds one plain word from the lexer's characters until it reaches end of input, whitespace, a
 * line break or an operator. It then adds the word as a text value and switches the lexer to the
 * next state.
 */
using System.Text;

internal sealed class TokenReader : TokenReaderBase2 {
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsRequired() {
        return false;
    }
    public override void ReadToken() {
        System.Text.StringBuilder buffer = new System.Text.StringBuilder();
        while (true) {
            int ch = Lexer().ReadChar();
            // End of input still emits the buffered text, even when it is empty.
            if (ch == -1) {
                Lexer().AddValue(new TextValueKey(buffer.ToString()));
                Lexer().SetState(new FlaggedPathItem(Lexer(), false));
                return;
            }
            if (Lexer().IsWhitespace(ch) || Lexer().IsLineBreak(ch)) {
                Lexer().AddValue(new TextValueKey(buffer.ToString()));
                // Here -1 tells the next state that there is no pending character.
                Lexer().SetState(new FormulaTokenizer(Lexer(), -1));
                return;
            }
            if (Lexer().IsOperator(ch)) {
                Lexer().AddValue(new TextValueKey(buffer.ToString()));
                // The operator has already been consumed, so it is passed on to the next state.
                Lexer().SetState(new FormulaTokenizer(Lexer(), ch));
                return;
            }
            buffer.Append((char)ch);
        }
    }
}
