/*
 * Parses a tokenized expression made of an optional step, the variable N and an optional signed
 * offset, such as 3N+1. It can format that expression back to text and test whether an integer
 * index satisfies it. Parse fills three presence flags and two integers, and both Format and
 * Matches read only those fields. Tokens 5 and 6 are handled by recursively parsing resource
 * strings instead of the input.
 */
using System.Text;

internal sealed class ComponentSpec
{
    private bool _hasStep;
    private bool _hasVariable;
    private bool _hasOffset;
    private int _step;
    private int _offset;

    public static ComponentSpec Parse(string text)
    {
        ComponentSpec spec = new ComponentSpec();
        using (NumericTokenizer tokenizer = new NumericTokenizer(text))
        {
            // Token 1 or 2 sets the sign to +1 or -1 and marks that a factor was given. This is
            // why "-N" ends up with a step of -1 rather than no step.
            bool hasFactor = false;
            int factor = 1;
            int token = tokenizer.ReadToken();

            switch (token)
            {
                case 1:
                    hasFactor = true;
                    factor = 1;
                    token = tokenizer.ReadToken();
                    break;
                case 2:
                    hasFactor = true;
                    factor = -1;
                    token = tokenizer.ReadToken();
                    break;
                case 5:
                    // Returning inside the using block disposes this tokenizer before its
                    // replacement text is parsed.
                    return Parse(ResourceStrings2.GetString(-923581266));
                case 6:
                    return Parse(ResourceStrings2.GetString(-923581261));
            }

            if (token == 3)
            {
                hasFactor = true;
                factor *= int.Parse(tokenizer.GetTokenText());
                token = tokenizer.ReadToken();
            }

            // When a number is followed by end of input, it is a plain constant. For example, "5"
            // yields offset 5 with no variable, and "-5" yields offset -5.
            if (token == -1)
            {
                spec._offset = factor;
                spec._hasOffset = true;
                return spec;
            }

            // A factor stored before N becomes the step. A bare "N" leaves _hasStep false, which
            // Matches treats as a step of 1.
            if (token == 4)
            {
                if (hasFactor)
                {
                    spec._step = factor;
                    spec._hasStep = true;
                }
                spec._hasVariable = true;
                token = tokenizer.ReadToken();
            }

            if (token == -1)
            {
                return spec;
            }

            switch (token)
            {
                // After the sign token, the next token is read and its text is parsed as the
                // offset. In "3N+1", for instance, this gives offset 1 alongside step 3.
                case 1:
                    spec._hasOffset = true;
                    tokenizer.ReadToken();
                    spec._offset = int.Parse(tokenizer.GetTokenText());
                    break;
                case 2:
                    spec._hasOffset = true;
                    tokenizer.ReadToken();
                    spec._offset = -int.Parse(tokenizer.GetTokenText());
                    break;
            }

            return spec;
        }
    }

    public string Format()
    {
        StringBuilder builder = new StringBuilder();
        if (_hasStep)
        {
            builder.Append(_step);
        }
        if (_hasVariable)
        {
            builder.Append('N');
        }
        if (_hasOffset)
        {
            // A non-negative offset needs an explicit '+', while a negative one already prints its
            // own '-'. So step 3 with offset -2 formats as "3N-2", and offset 0 gives "+0".
            if (_offset >= 0)
            {
                builder.Append('+');
            }
            builder.Append(_offset);
        }
        return builder.ToString();
    }

    public bool Matches(int index)
    {
        // Without N, the index must equal the offset, which defaults to 0 when none was parsed.
        if (!_hasVariable)
        {
            return index == _offset;
        }
        if (_hasStep && _step == 0)
        {
            return _hasOffset && index == _offset;
        }
        // Otherwise the index matches when (index - offset) / step is a whole number that is not
        // negative. For 3N+1: index 7 gives 2 and matches, 5 gives 4/3 and fails, 0 gives -1/3 and
        // fails. For -N+3, index 2 gives 1 and matches.
        float value = index;
        if (_hasOffset)
        {
            value -= _offset;
        }
        if (_hasStep)
        {
            value /= _step;
        }
        if (value < 0f)
        {
            return false;
        }
        return value - (int)value == 0f;
    }
}
