/*
 * Resolves the names that a shared ExpressionEvaluator cannot resolve by itself. The static
 * constructor builds one evaluator and registers ResolveVariable and ResolveFunction as its
 * callbacks, and Evaluate passes each expression string to it. The evaluator raises a callback
 * with the name it found and, for functions, the argument values it has already computed. Each
 * callback either writes a result into the event arguments or marks the name as unknown or the
 * argument count as wrong. Names are matched case-insensitively against StringTable strings, and
 * every caller of Evaluate shares the one evaluator held in the static field.
 */
using System;

internal static class FormulaFunctions
{
    /// <summary>
    /// Runs once before the class is first used, so both resolvers are attached before any Evaluate
    /// call can reach the evaluator.
    /// </summary>
    static FormulaFunctions()
    {
        Evaluator = new ExpressionEvaluator();
        Evaluator.AddVariableResolver(new ExpressionEvaluator.VariableResolver(ResolveVariable));
        Evaluator.AddFunctionResolver(new ExpressionEvaluator.FunctionResolver(ResolveFunction));
    }

    /// <summary>
    /// Returns the evaluator's numeric result; ExpressionEvaluator decides how parse errors or the
    /// unknown-name markers set below reach the caller.
    /// </summary>
    internal static double Evaluate(string expression)
    {
        return Evaluator.Evaluate(expression);
    }

    /// <summary>
    /// Recognizes exactly one variable name: GetMessage carries the name, and SetPercent receives
    /// the value.
    /// </summary>
    private static void ResolveVariable(object sender, ProgressEventArgs args)
    {
        // The true third argument of string.Compare makes the match ignore case, so any casing of
        // the name resolves.
        bool isPi = string.Compare(args.GetMessage(), StringTable.GetString(1523050180), true) == 0;
        if (isPi)
        {
            // 3.141592653589793 is the same double as Math.PI.
            args.SetPercent(3.141592653589793);
        }
        else
        {
            // Any other name is flagged instead of getting a default such as zero, which leaves it
            // to the evaluator to decide what an unknown variable means.
            args.SetState(RenderState3.UnknownVariable);
        }
    }

    /// <summary>
    /// Dispatches on the name from GetLabel through a chain of case-insensitive comparisons, and
    /// the first match wins. Each branch checks how many values GetValues holds before computing,
    /// then writes the result with SetScale or a CallStatus with SetSourceItem.
    /// </summary>
    private static void ResolveFunction(object sender, DataEventArgs args)
    {
        bool isAbs = string.Compare(args.GetLabel(), StringTable.GetString(1523040361), true) == 0;
        if (isAbs)
        {
            // Arguments arrive as evaluated numbers, so the only requirement is a count of exactly
            // one; an empty list and a list of two both report InvalidArgumentCount.
            bool hasOneArgument = args.GetValues().Count == 1;
            if (hasOneArgument)
            {
                args.SetScale(Math.Abs(args.GetValues()[0]));
            }
            else
            {
                args.SetSourceItem(CallStatus.InvalidArgumentCount);
            }
        }
        else
        {
            bool isPow = string.Compare(args.GetLabel(), StringTable.GetString(1522907450), true) == 0;
            if (isPow)
            {
                bool hasTwoArguments = args.GetValues().Count == 2;
                if (hasTwoArguments)
                {
                    // Math.Pow takes the first value as base and the second as exponent, so values
                    // 2 and 10 give 1024.
                    args.SetScale(Math.Pow(args.GetValues()[0], args.GetValues()[1]));
                }
                else
                {
                    args.SetSourceItem(CallStatus.InvalidArgumentCount);
                }
            }
            else
            {
                bool isRound = string.Compare(args.GetLabel(), StringTable.GetString(1522927364), true) == 0;
                if (isRound)
                {
                    bool hasOneArgument = args.GetValues().Count == 1;
                    if (hasOneArgument)
                    {
                        // Math.Round with no mode rounds halves to even, so 2.5 gives 2 and 3.5
                        // gives 4.
                        args.SetScale(Math.Round(args.GetValues()[0]));
                    }
                    else
                    {
                        args.SetSourceItem(CallStatus.InvalidArgumentCount);
                    }
                }
                else
                {
                    bool isSqrt = string.Compare(args.GetLabel(), StringTable.GetString(1523040286), true) == 0;
                    if (isSqrt)
                    {
                        bool hasOneArgument = args.GetValues().Count == 1;
                        if (hasOneArgument)
                        {
                            // A negative argument yields NaN from Math.Sqrt, not an error status.
                            args.SetScale(Math.Sqrt(args.GetValues()[0]));
                        }
                        else
                        {
                            args.SetSourceItem(CallStatus.InvalidArgumentCount);
                        }
                    }
                    else
                    {
                        bool isCos = string.Compare(args.GetLabel(), StringTable.GetString(1522907436), true) == 0;
                        if (isCos)
                        {
                            bool hasOneArgument = args.GetValues().Count == 1;
                            if (hasOneArgument)
                            {
                                // Math.Cos here and Math.Sin below take their angle in radians.
                                args.SetScale(Math.Cos(args.GetValues()[0]));
                            }
                            else
                            {
                                args.SetSourceItem(CallStatus.InvalidArgumentCount);
                            }
                        }
                        else
                        {
                            bool isSin = string.Compare(args.GetLabel(), StringTable.GetString(1522907414), true) == 0;
                            if (isSin)
                            {
                                bool hasOneArgument = args.GetValues().Count == 1;
                                if (hasOneArgument)
                                {
                                    args.SetScale(Math.Sin(args.GetValues()[0]));
                                }
                                else
                                {
                                    args.SetSourceItem(CallStatus.InvalidArgumentCount);
                                }
                            }
                            else
                            {
                                bool isAtan2 = string.Compare(args.GetLabel(), StringTable.GetString(1522907416), true) == 0;
                                if (isAtan2)
                                {
                                    bool hasTwoArguments = args.GetValues().Count == 2;
                                    if (hasTwoArguments)
                                    {
                                        // Math.Atan2 takes y first and x second, so values 1 and 0
                                        // give 1.5707963267948966, which is half of π.
                                        args.SetScale(Math.Atan2(args.GetValues()[0], args.GetValues()[1]));
                                    }
                                    else
                                    {
                                        args.SetSourceItem(CallStatus.InvalidArgumentCount);
                                    }
                                }
                                else
                                {
                                    bool isCondition = string.Compare(args.GetLabel(), StringTable.GetString(1522907404), true) == 0;
                                    if (isCondition)
                                    {
                                        bool hasThreeArguments = args.GetValues().Count == 3;
                                        if (hasThreeArguments)
                                        {
                                            // Any nonzero first value counts as true, and so does
                                            // NaN, because NaN != 0.0 is true; values 0, 5, 7 give
                                            // 7.
                                            bool conditionHolds = args.GetValues()[0] != 0.0;
                                            if (conditionHolds)
                                            {
                                                // Both candidate values were evaluated before this
                                                // callback ran, so picking one does not skip
                                                // evaluating the other.
                                                args.SetScale(args.GetValues()[1]);
                                            }
                                            else
                                            {
                                                args.SetScale(args.GetValues()[2]);
                                            }
                                        }
                                        else
                                        {
                                            args.SetSourceItem(CallStatus.InvalidArgumentCount);
                                        }
                                    }
                                    else
                                    {
                                        // Reached only when none of the names above matched.
                                        args.SetSourceItem(CallStatus.UnknownFunction);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    private static readonly ExpressionEvaluator Evaluator;
}
