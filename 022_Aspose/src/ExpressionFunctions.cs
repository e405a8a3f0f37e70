/// <summary>
/// Evaluates an expression string to a double through one parser shared by all callers, built once
/// in the static constructor with a constant callback and a function callback. Names reach the
/// callbacks through their event arguments: one constant name, matched without regard to case,
/// gives pi, and a fixed set of function names maps to absolute value, power, rounding, square
/// root, cosine, sine, two-argument arctangent and a three-way select. Unknown names and wrong
/// argument counts are reported back through the event arguments.
/// </summary>
internal static class ExpressionFunctions
{
    private static readonly ExpressionParser parser;

    static ExpressionFunctions()
    {
        parser = new ExpressionParser();

        parser.AddHandler(new ExpressionParser.ConstantHandler(ResolveConstant));
        parser.AddHandler(new ExpressionParser.FunctionHandler(ResolveFunction));
    }

    internal static double Evaluate(string expression)
        => parser.Evaluate(expression);

    private static void ResolveConstant(object sender, ConstantRequestEventArgs e)
    {
        // The third argument true makes the comparison ignore case, using the current culture.
        if (string.Compare(e.GetName(), StringTable.DecodeString(2109473291), true) == 0)
        {
            e.SetValue(System.Math.PI);
        }
        else
        {
            // Any other constant name is flagged as unknown rather than given a value.
            e.SetError(ConstantError.UnknownConstant);
        }
    }

    private static void ResolveFunction(object sender, WarpChangeEventArgs e)
    {
        if (string.Compare(e.GetLabel(), StringTable.DecodeString(2109505025), true) == 0)
        {
            // Each function branch checks the argument count first and reports
            // InvalidArgumentCount on a mismatch, so the index reads below stay in range.
            if (e.GetValues().Count == 1)
            {
                e.SetAmount(System.Math.Abs(e.GetValues()[0]));
            }
            else
            {
                e.SetSource(WarpSourceInfo.InvalidArgumentCount);
            }
        }
        else if (string.Compare(e.GetLabel(), StringTable.DecodeString(2109628572), true) == 0)
        {
            if (e.GetValues().Count == 2)
            {
                // The first argument is the base and the second the exponent, so values 2 and 10
                // give 1024.
                e.SetAmount(System.Math.Pow(e.GetValues()[0], e.GetValues()[1]));
            }
            else
            {
                e.SetSource(WarpSourceInfo.InvalidArgumentCount);
            }
        }
        else if (string.Compare(e.GetLabel(), StringTable.DecodeString(2109504936), true) == 0)
        {
            if (e.GetValues().Count == 1)
            {
                // Math.Round without a mode rounds halves to the even neighbour: 2.5 gives 2 and
                // 3.5 gives 4.
                e.SetAmount(System.Math.Round(e.GetValues()[0]));
            }
            else
            {
                e.SetSource(WarpSourceInfo.InvalidArgumentCount);
            }
        }
        else if (string.Compare(e.GetLabel(), StringTable.DecodeString(2109504962), true) == 0)
        {
            if (e.GetValues().Count == 1)
            {
                // A negative argument yields NaN rather than an error.
                e.SetAmount(System.Math.Sqrt(e.GetValues()[0]));
            }
            else
            {
                e.SetSource(WarpSourceInfo.InvalidArgumentCount);
            }
        }
        else if (string.Compare(e.GetLabel(), StringTable.DecodeString(2109505106), true) == 0)
        {
            if (e.GetValues().Count == 1)
            {
                // The angle is taken in radians.
                e.SetAmount(System.Math.Cos(e.GetValues()[0]));
            }
            else
            {
                e.SetSource(WarpSourceInfo.InvalidArgumentCount);
            }
        }
        else if (string.Compare(e.GetLabel(), StringTable.DecodeString(2109504980), true) == 0)
        {
            if (e.GetValues().Count == 1)
            {
                e.SetAmount(System.Math.Sin(e.GetValues()[0]));
            }
            else
            {
                e.SetSource(WarpSourceInfo.InvalidArgumentCount);
            }
        }
        else if (string.Compare(e.GetLabel(), StringTable.DecodeString(2109628554), true) == 0)
        {
            if (e.GetValues().Count == 2)
            {
                // Math.Atan2 takes y then x, so arguments 1 and 0 give pi/2.
                e.SetAmount(System.Math.Atan2(e.GetValues()[0], e.GetValues()[1]));
            }
            else
            {
                e.SetSource(WarpSourceInfo.InvalidArgumentCount);
            }
        }
        else if (string.Compare(e.GetLabel(), StringTable.DecodeString(2109504869), true) == 0)
        {
            if (e.GetValues().Count == 3)
            {
                // The first argument picks the result: values 0, 5, 7 give 7 and 1, 5, 7 give 5;
                // NaN compares unequal to zero, so it picks the second argument.
                if (e.GetValues()[0] != 0)
                {
                    e.SetAmount(e.GetValues()[1]);
                }
                else
                {
                    e.SetAmount(e.GetValues()[2]);
                }
            }
            else
            {
                e.SetSource(WarpSourceInfo.InvalidArgumentCount);
            }
        }
        else
        {
            // Names matched by no branch are reported as UnknownFunction.
            e.SetSource(WarpSourceInfo.UnknownFunction);
        }
    }
}
