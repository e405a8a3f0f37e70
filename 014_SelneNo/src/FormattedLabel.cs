/// <summary>
/// A color operation of four operands shown as text.
/// </summary>
internal sealed class FormattedLabel : ColorOperation
{
    /// <summary>
    /// Builds the display text from the four operands in order, from first to fourth. Each
    /// operand's own display string sits between decoded pieces: one opening piece, the same
    /// separator three times, and one closing piece.
    /// </summary>
    public override string ToDisplayString()
    {
        // The array order is the output order, so moving an entry moves that piece of text.
        return string.Concat(new string[]
        {
            StringDecoder.DecodeString(312674998),
            FirstOperand.ToDisplayString(),
            StringDecoder.DecodeString(312690111),
            SecondOperand.ToDisplayString(),
            StringDecoder.DecodeString(312690111),
            ThirdOperand.ToDisplayString(),
            StringDecoder.DecodeString(312690111),
            FourthOperand.ToDisplayString(),
            StringDecoder.DecodeString(312689988)
        });
    }

    public override void AssignText(string text)
    {
        // Setting from text is not supported and always throws CodedException with code 15. This
        // label can be turned into text but never read back from it.
        throw new CodedException(15);
    }
}
