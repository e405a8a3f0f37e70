/*
 * All callers share one expression engine whose two handlers supply what it reports as not found:
 * one constant, named by a string table entry and matched ignoring case, evaluates to π, and eight
 * extra functions are matched the same way. A known function given the wrong number of arguments
 * reports uvIllegalArgument, and any other unknown name reports uvElementNotFound or
 * uvIllegalFunction.
 */
using System;

/// <summary>
/// Evaluates mathematical expressions with a set of predefined functions.
/// </summary>
internal static class MathEvaluator
{
    /// <summary>
    /// The static constructor runs before the first Evaluate, so every expression sees both
    /// handlers.
    /// </summary>
    static MathEvaluator()
    {
        _exprEngin = new MathematicalExpression();
        _exprEngin.AddHandler(new MathematicalExpression.ElementNotFoundHandler(ElementNotFound));
        _exprEngin.AddHandler(new MathematicalExpression.FunctionNotFoundHandler(FunctionNotFound));
    }

    internal static double Evaluate(string expr)
    {
        return _exprEngin.Execute(expr);
    }

    private static void ElementNotFound(object sender, ElementNotFoundEventArgs args)
    {

        // string.Compare with ignoreCase true matches regardless of letter case, using the current
        // culture.
        if (string.Compare(args.Name, StringTable.Get(2013319824), true) == 0)
        {
            args.Value = Math.PI;
            return;
        }
        // Any other unresolved name is reported as an error rather than given a default value.
        args.Error = MathElementErrors.uvElementNotFound;
        return;
    }
    private static void FunctionNotFound(object sender, FunctionNotFoundEventArgs args)
    {
        if (string.Compare(args.Name, StringTable.Get(2013343640), true) == 0)
        {
            // Each branch sets either Value or Error and returns, so a matched name never falls
            // through to uvIllegalFunction.
            if (args.Arguments.Count == 1)
            {
                args.Value = Math.Abs(args.Arguments[0]);
                return;
            }
            args.Error = MathExprErrors.uvIllegalArgument;
            return;
        }
        else if (string.Compare(args.Name, StringTable.Get(2013451287), true) == 0)
        {
            if (args.Arguments.Count == 2)
            {
                args.Value = Math.Pow(args.Arguments[0], args.Arguments[1]);
                return;
            }
            args.Error = MathExprErrors.uvIllegalArgument;
            return;
        }
        else if (string.Compare(args.Name, StringTable.Get(2013451293), true) == 0)
        {
            if (args.Arguments.Count == 1)
            {
                // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
                args.Value = Math.Round(args.Arguments[0]);
                return;
            }
            args.Error = MathExprErrors.uvIllegalArgument;
            return;
        }
        else if (string.Compare(args.Name, StringTable.Get(2013343281), true) == 0)
        {
            if (args.Arguments.Count == 1)
            {
                args.Value = Math.Sqrt(args.Arguments[0]);
                return;
            }
            args.Error = MathExprErrors.uvIllegalArgument;
            return;
        }
        else if (string.Compare(args.Name, StringTable.Get(2013451265), true) == 0)
        {
            if (args.Arguments.Count == 1)
            {
                args.Value = Math.Cos(args.Arguments[0]);
                return;
            }
            args.Error = MathExprErrors.uvIllegalArgument;
            return;
        }
        else if (string.Compare(args.Name, StringTable.Get(2013451511), true) == 0)
        {
            if (args.Arguments.Count == 1)
            {
                args.Value = Math.Sin(args.Arguments[0]);
                return;
            }
            args.Error = MathExprErrors.uvIllegalArgument;
            return;
        }
        else if (string.Compare(args.Name, StringTable.Get(2013451517), true) == 0)
        {
            if (args.Arguments.Count == 2)
            {
                // The first argument is the y coordinate: (1, 0) gives π/2.
                args.Value = Math.Atan2(args.Arguments[0], args.Arguments[1]);
                return;
            }
            args.Error = MathExprErrors.uvIllegalArgument;
            return;
        }
        else if (string.Compare(args.Name, StringTable.Get(2013451489), true) == 0)
        {
            // Conditional choice: a nonzero first argument selects the second, zero selects the
            // third; e.g. (0, 5, 7) gives 7 and (2, 5, 7) gives 5.
            if (args.Arguments.Count == 3)
            {
                if (args.Arguments[0] != 0)
                {
                    args.Value = args.Arguments[1];
                    return;
                }
                args.Value = args.Arguments[2];
                return;
            }
            args.Error = MathExprErrors.uvIllegalArgument;
            return;
        }
        args.Error = MathExprErrors.uvIllegalFunction;
        return;
    }
    #region Fields

    private readonly static MathematicalExpression _exprEngin;

    #endregion
}
