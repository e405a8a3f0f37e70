/*
 * Holds one text value with an optional trailing terminator character taken from a
 * CodePairSettings. IndexOf reads the text from a string after its first two characters and
 * appends the terminator when the encoder's second value is 0, ToString rebuilds the string form
 * after a resource prefix, and Accept passes the text to the document body.
 */
using System.Text;

internal sealed class StepStringValue : NumericFormatBase
{
    private string text;
    private CodePairSettings encoder;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801391);
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public CodePairSettings GetEncoder()
    {
        return encoder;
    }

    public void SetEncoder(CodePairSettings value)
    {
        encoder = value;
    }

    public override int IndexOf (string str)
    {
        // str must have at least two characters, otherwise Substring throws. The encoder must be
        // set before this call, because it is used here without a null check.
        text = str.Substring (2);
        if (encoder.GetSecondValue() == 0)
        {
            text += ((char)encoder.GetFirstValue()).ToString();
        }

        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        state.GetBody().AddText(text);
    }

    public override string ToString()
    {
        if (encoder != null)
        {
            // The terminator is added only if the text does not already end with it. Example: if
            // the first value is the character code of c, second value is 0 and the text ends in
            // c, the prefix plus text is returned unchanged. When the second value is not 0, c is
            // always appended.
            if (encoder.GetSecondValue() == 0 && text.EndsWith(((char)encoder.GetFirstValue()).ToString()))
                return ResourceStrings2.GetString(-922801391) + text;
            else
                return ResourceStrings2.GetString(-922801391) + text + ((char)encoder.GetFirstValue()).ToString();
        }
        else
        {
            // Without an encoder, a different resource string is returned and the text is left out
            // entirely.
            return ResourceStrings2.GetString(-922801384);
        }
    }
}
