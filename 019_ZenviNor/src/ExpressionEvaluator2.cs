/*
 * Evaluates numeric expression strings through one shared ExpressionEvaluator. Its variable and
 * function lookups go to two handlers registered in the static constructor. Names are compared
 * case-insensitively against strings from ResourceStrings2. The variable handler supplies π for
 * one name and marks every other name undefined. The function handler computes a one- or
 * two-argument math result or a three-argument choice. It reports a wrong argument count or an
 * unknown name through status codes instead of exceptions.
 */
using System;
using System.Text;
using ZenviNor.Internal.Serialization;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.FileFormats.Ps.Decode;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.Internal.Ionic.Zlib;
using P = ZenviNor.PatternsOptions;
using ZenviNor.FileFormats.Dwf.Package;
using ZenviNor.FileFormats.Cgm.Generators.ImageGenerator;


internal static class ExpressionEvaluator2
{
    /// <summary>
    /// Created once and shared by every Evaluate call. The resolvers are attached before first use,
    /// because the static constructor completes before any static member runs.
    /// </summary>
    private static readonly ExpressionEvaluator evaluator = new ExpressionEvaluator();

    static ExpressionEvaluator2()
    {
        evaluator.AddVariableResolver(new ExpressionEvaluator.VariableHandler(ExpressionEvaluator2.ResolveVariable));
        evaluator.AddFunctionResolver(new ExpressionEvaluator.FunctionHandler(ExpressionEvaluator2.ResolveFunction));
    }

    internal static double Evaluate(string a)
    {
        return evaluator.Evaluate(a);
    }

    /// <summary>
    /// Called for a variable name. A match sets the value to Math.PI, and any other name is flagged
    /// ValueKind10.Undefined and left without a value.
    /// </summary>
    private static void ResolveVariable(object a, StatusEventArgs b)
    {
        if (string.Compare(b.GetLabel(), ResourceStrings2.GetString(-923450390), true) == 0)
        {
            b.SetAmount(Math.PI);
            return;
        }
        b.SetSource(ValueKind10.Undefined);
    }

    /// <summary>
    /// Tests the name against each known function in turn, and the first case-insensitive match
    /// decides. Its argument count must match exactly; otherwise CallStatus.InvalidArgumentCount is
    /// set and no result is stored.
    /// </summary>
    private static void ResolveFunction(object a, PropertyChangeArgs b)
    {
        if (string.Compare(b.GetName(), ResourceStrings2.GetString(-923718023), true) == 0)
        {
            if (b.GetValues().Count == 1)
            {
                b.SetThreshold(System.Math.Abs(b.GetValues()[0]));
                return;
            }
            b.SetTarget(CallStatus.InvalidArgumentCount);
            return;
        }
        else
        {
            if (string.Compare(b.GetName(), ResourceStrings2.GetString(-923694386), true) == 0)
            {
                if (b.GetValues().Count == 2)
                {
                    // Math.Pow follows IEEE rules: 2 and 10 give 1024, and 0 raised to -1 gives
                    // positive infinity.
                    b.SetThreshold(System.Math.Pow(b.GetValues()[0], b.GetValues()[1]));
                    return;
                }
                b.SetTarget(CallStatus.InvalidArgumentCount);
                return;
            }
            else
            {
                if (string.Compare(b.GetName(), ResourceStrings2.GetString(-923367600), true) == 0)
                {
                    if (b.GetValues().Count == 1)
                    {
                        // Math.Round with one argument rounds halves to the even neighbour: 2.5
                        // gives 2, 3.5 gives 4, and -2.5 gives -2.
                        b.SetThreshold(System.Math.Round(b.GetValues()[0]));
                        return;
                    }
                    b.SetTarget(CallStatus.InvalidArgumentCount);
                    return;
                }
                else
                {
                    if (string.Compare(b.GetName(), ResourceStrings2.GetString(-923718105), true) == 0)
                    {
                        if (b.GetValues().Count == 1)
                        {
                            // Math.Sqrt returns NaN for a negative argument instead of throwing.
                            b.SetThreshold(System.Math.Sqrt(b.GetValues()[0]));
                            return;
                        }
                        b.SetTarget(CallStatus.InvalidArgumentCount);
                        return;
                    }
                    else
                    {
                        if (string.Compare(b.GetName(), ResourceStrings2.GetString(-923436858), true) == 0)
                        {
                            if (b.GetValues().Count == 1)
                            {
                                // Cos and Sin take radians, so an argument of π gives -1 here.
                                b.SetThreshold(System.Math.Cos(b.GetValues()[0]));
                                return;
                            }
                            b.SetTarget(CallStatus.InvalidArgumentCount);
                            return;
                        }
                        else
                        {
                            if (string.Compare(b.GetName(), ResourceStrings2.GetString(-923431972), true) == 0)
                            {
                                if (b.GetValues().Count == 1)
                                {
                                    b.SetThreshold(System.Math.Sin(b.GetValues()[0]));
                                    return;
                                }
                                b.SetTarget(CallStatus.InvalidArgumentCount);
                                return;
                            }
                            else
                            {
                                if (string.Compare(b.GetName(), ResourceStrings2.GetString(-923694380), true) == 0)
                                {
                                    if (b.GetValues().Count == 2)
                                    {
                                        // The first argument is y and the second is x: 1 and 0
                                        // give π/2, and 0 and -1 give π.
                                        b.SetThreshold(System.Math.Atan2(b.GetValues()[0], b.GetValues()[1]));
                                        return;
                                    }
                                    b.SetTarget(CallStatus.InvalidArgumentCount);
                                    return;
                                }
                                else
                                {
                                    if (string.Compare(b.GetName(), ResourceStrings2.GetString(-923435140), true) == 0)
                                    {
                                        if (b.GetValues().Count == 3)
                                        {
                                            // Any nonzero first value, including negatives and
                                            // NaN, selects the second value, and only 0 or -0
                                            // selects the third. Example: 0, 5, 7 gives 7, while
                                            // -1, 5, 7 gives 5.
                                            if (b.GetValues()[0] != 0)
                                            {
                                                b.SetThreshold(b.GetValues()[1]);
                                                return;
                                            }
                                            b.SetThreshold(b.GetValues()[2]);
                                            return;
                                        }
                                        b.SetTarget(CallStatus.InvalidArgumentCount);
                                        return;
                                    }
                                    else
                                    {
                                        // Reached only when no name matched, so the caller sees
                                        // CallStatus.UnknownFunction and no result.
                                        b.SetTarget(CallStatus.UnknownFunction);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
