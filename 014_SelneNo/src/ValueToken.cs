/// <summary>
/// Takes its text either from the operand stack or from a given string. Layout moves to the text's
/// right and bottom edges only when the width or height is positive. It adds half the width when
/// the text contains either of two decoded strings.
/// </summary>
internal class ValueToken : TextOperatorBase
{
    public ValueToken(PostScriptContext operator1)
        : base(operator1)
    {
        this.SetText(operator1.Operands.PopString());
    }

    public ValueToken(string fontMatrix, PostScriptContext operator1)
        : base(operator1)
    {
        this.SetText(fontMatrix);
    }

    protected override void LayoutText(BoundedText state)
    {
        float ft = state.GetWidth();

        if (ft > 0.0f || state.GetHeight() > 0.0f)
        {
            float fs = 0.0f;
            if (state.GetText().Contains(StringDecoder.DecodeString(312641819)) || state.GetText().Contains(StringDecoder.DecodeString(312642000)))
            {
                // adding font width/2
                fs = ft / 2.0f;
            }

            GetPsState().Translate(state.GetRight() + fs, state.GetBottom());
        }
    }
}
