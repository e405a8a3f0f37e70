/*
 * Parses, prints and tests expressions of the form step N plus offset, each part optional. Parse
 * reads tokens from an any tokenizer and sets three has-flags with the step and offset. Format
 * writes them back as text such as 2N+1. Matches checks whether an integer is reached by a
 * non-negative whole N.
 */
using System;
using System.Linq;
using System.Text;

internal sealed class LinearExpression
{
    private bool _hasStep;
    private bool _hasVariable;
    private bool _hasOffset;
    private int _step;
    private int _offset;

    ///  <summary>
    /// Initializes a new instance of the <see cref="LinearExpression" /> class.
    ///  </summary>
    public LinearExpression()
    {
    }

    public static LinearExpression Parse(string expr)
    {
        LinearExpression expression = new LinearExpression();
        any tokenizer = new any(expr);

        int token;

        try
        {
            token = 0;

            var hasStep = false;

            var step = 1;

            var first = token = tokenizer.dehb();

            // Tokens 1 and 2 act as a leading sign, setting the step to 1 or -1; tokens 5 and 6
            // re-parse fixed expressions from the string table.
            switch (first)
            {
            case 1:
                hasStep = true;
                step = 1;

                token = tokenizer.dehb();
                break;

            case 2:
                hasStep = true;
                step = -1;

                token = tokenizer.dehb();
                break;

            case 5:
                return Parse(StringTable.GetString(1522999978));

            case 6:
                return Parse(StringTable.GetString(1522999967));
            }

            // Token 3 carries a number, read with deha, that scales the signed step: a minus sign
            // then 3 gives -3.
            if (token == 3)
            {
                hasStep = true;
                step *= int.Parse(tokenizer.deha());

                token = tokenizer.dehb();
            }

            // Input ending without the variable is a constant stored as the offset: -5 gives
            // offset -5.
            if (token == -1)
            {
                expression._offset = step;
                expression._hasOffset = true;
                return expression;
            }

            if (token == 4)
            {
                if (hasStep)
                {
                    expression._step = step;
                    expression._hasStep = true;
                }

                expression._hasVariable = true;

                token = tokenizer.dehb();
            }

            if (token == -1)
            {
                return expression;
            }

            switch (token)
            {
            case 1:
                expression._hasOffset = true;
                // The token after the sign is consumed before deha reads the offset text.
                tokenizer.dehb();

                expression._offset = int.Parse(tokenizer.deha());
                break;

            case 2:
                expression._hasOffset = true;
                tokenizer.dehb();

                expression._offset = -int.Parse(tokenizer.deha());
                break;
            }

            return expression;
        }
        finally
        {
            ((IDisposable)tokenizer).Dispose();
        }
    }

    public string Format()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();

        if (this._hasStep)
        {
            builder.Append(this._step);
        }

        if (this._hasVariable)
        {
            builder.Append('N');
        }

        if (this._hasOffset)
        {
            if (this._offset >= 0)
            {
                builder.Append('+');
            }

            builder.Append(this._offset);
        }

        return builder.ToString();
    }

    public bool Matches(int value)
    {
        if (!this._hasVariable)
        {
            return value == this._offset;
        }

        if (this._hasStep && this._step == 0)
        {
            return this._hasOffset && value == this._offset;
        }

        float expression = value;
        if (this._hasOffset)
        {
            expression -= this._offset;
        }

        if (this._hasStep)
        {
            expression /= this._step;
        }

        // For 2N+1, value 7 gives (7-1)/2 = 3 and matches, 4 gives 1.5 and fails, and -1 gives -1,
        // rejected as a negative N.
        if (expression < 0f)
        {
            return false;
        }

        return expression - (int)expression == 0f;
    }
}
