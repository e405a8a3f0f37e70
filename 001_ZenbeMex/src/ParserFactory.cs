/*
 * Turns space-separated text, a name followed by further tokens, into an ExpressionBase2. The text
 * is tokenised, and the first token picks one of seventeen operation objects together with its
 * wrapper kind: ExpressionFunction, RangeFunction or TextValueEvaluator. The whole token array
 * goes to that wrapper, and the result is labelled with the untouched input text. An unknown name,
 * or input with no accepted tokens, ends in ArgumentOutOfRangeException.
 */
using System;

internal sealed class ParserFactory : IStyleLocator
{
    public ParserFactory()
    {
    }

    public ExpressionBase2 FindStyle(string text)
    {
        // SplitTokens never returns an empty array, so parts[0] below always exists; a null text
        // throws from Split instead.
        string[] parts = SplitTokens(text);
        string name = parts[0];
        ExpressionBase2 expression;
        // Names are matched in this fixed order with ordinal, case-sensitive equality, and the
        // first match wins.
        if (name == StringTable2.Lookup(-2076792594))
        {
            // parts still holds the name at index 0, so each wrapper receives the name along with
            // the tokens after it.
            expression = new ExpressionFunction(parts, new MultiplyDivide());
        }
        else if (name == StringTable2.Lookup(-2076792603))
        {
            expression = new ExpressionFunction(parts, new AddSubtract());
        }
        else if (name == StringTable2.Lookup(-2076792036))
        {
            expression = new ExpressionFunction(parts, new AddDivide());
        }
        else if (name == StringTable2.Lookup(-2076729372))
        {
            expression = new ExpressionFunction(parts, new SelectByPositive());
        }
        else if (name == StringTable2.Lookup(-2076792053))
        {
            expression = new TextValueEvaluator(parts, new AbsoluteValue());
        }
        else if (name == StringTable2.Lookup(-2076792063))
        {
            expression = new RangeFunction(parts, new PolarAngleCalculator());
        }
        else if (name == StringTable2.Lookup(-2076791977))
        {
            expression = new ExpressionFunction(parts, new CosineArcTangent());
        }
        else if (name == StringTable2.Lookup(-2076792001))
        {
            expression = new RangeFunction(parts, new CosineMultiplier());
        }
        else if (name == StringTable2.Lookup(-2076906731))
        {
            expression = new RangeFunction(parts, new MinFunction());
        }
        else if (name == StringTable2.Lookup(-2076906749))
        {
            expression = new RangeFunction(parts, new MaxFunction());
        }
        else if (name == StringTable2.Lookup(-2076792011))
        {
            expression = new ExpressionFunction(parts, new VectorMath());
        }
        else if (name == StringTable2.Lookup(-2076792029))
        {
            expression = new ExpressionFunction(parts, new Clamper());
        }
        else if (name == StringTable2.Lookup(-2076791988))
        {
            expression = new ExpressionFunction(parts, new TrigScaler());
        }
        else if (name == StringTable2.Lookup(-2076791975))
        {
            expression = new RangeFunction(parts, new SineMultiplier());
        }
        else if (name == StringTable2.Lookup(-2076791943))
        {
            expression = new TextValueEvaluator(parts, new MathHelper());
        }
        else if (name == StringTable2.Lookup(-2076885789))
        {
            expression = new RangeFunction(parts, new TrigHelper());
        }
        else if (name == StringTable2.Lookup(-2076800189))
        {
            expression = new TextValueEvaluator(parts, new IdentityTransform());
        }
        else
        {
            // A first token not matched above ends here, before anything is created or labelled.
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076791946), string.Format(StringTable2.Lookup(-2076791965), name));
        }

        // The label is the original text with its spacing intact, not the filtered tokens.
        expression.SetLabel(text);
        return expression;
    }

    private static string[] SplitTokens(string text)
    {
        // Splitting "x  y" on single spaces yields "x", "", "y"; only the entries that
        // StringHelper.IsValid accepts are kept, in their original order.
        string[] tokens = FilterValid(text.Split(' '));
        if (tokens.Length == 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076791935), string.Format(StringTable2.Lookup(-2076791874), text));
        }

        return tokens;
    }

    private static string[] FilterValid(string[] tokens)
    {
        // The first pass counts accepted tokens so the result array has an exact size, and the
        // second pass copies them. IsValid must give the same answer both times, or the copy
        // overruns or leaves null slots.
        int count = 0;
        foreach (string token in tokens)
        {
            if (StringHelper.IsValid(token))
            {
                count++;
            }
        }

        string[] result = new string[count];
        int index = 0;
        foreach (string token in tokens)
        {
            if (StringHelper.IsValid(token))
            {
                result[index++] = token;
            }
        }

        return result;
    }
}
