using System;

/// <summary>
/// Provides math functions for evaluating expressions.
/// </summary>
internal static class Calculator
{
    /// <summary>
    /// One evaluator is built once and shared by every call to Evaluate, so the handlers attached
    /// here serve all callers.
    /// </summary>
    private static readonly c8 evaluator;

    static Calculator()
    {
        evaluator = new c8();
        // Both handlers are registered before any expression is evaluated; the overload picked
        // depends on the delegate type, one for named values and one for functions.
        evaluator.d(new c8.alh(OnEvaluate));
        evaluator.d(new c8.alg(OnEvaluate));
    }

    /// <summary>
    /// Evaluates the provided expression using the built-in math functions.
    /// </summary>
    /// <param name="expression">An math expression.</param>
    /// <returns>The result of evaluating the expression.</returns>
    internal static double Evaluate(string expression)
    {
        return evaluator.d(expression);
    }

    /// <summary>
    /// Evaluates a variable by name.
    /// </summary>
    /// <param name="sender">An object that identifies the variable being evaluated.</param>
    /// <param name="e">The event data that contains the name of the variable.</param>
    private static void OnEvaluate(object sender, NamedValueArgs e)
    {
        // Names are compared ignoring case, so the constant matches in any letter case.
        if (string.Compare(e.Name(), ResourceStrings.GetString(-1405740733), true) == 0)
        {
            e.Value(Math.PI);
            return;
        }

        // Any other name is reported as unknown instead of getting a value, so the evaluator
        // decides how to fail.
        e.Node(DataNode.UnknownVariable);
    }

    /// <summary>
    /// Evaluates a math function.
    /// </summary>
    /// <param name="sender">An object that contains the name of the function.</param>
    /// <param name="e">The event data that contains the parameters to the function.</param>
    private static void OnEvaluate(object sender, B8 e)
    {
        // Function names are matched ignoring case, and each function checks its exact argument
        // count before computing.
        if (string.Compare(e.d(), ResourceStrings.GetString(-1405632949), true) == 0)
        {
            if (e.hwi().Count == 1)
            {
                e.d(Math.Abs(e.hwi()[0]));
                return;
            }

            // A known function called with the wrong number of arguments reports
            // InvalidArgumentCount rather than throwing.
            e.d(b8.InvalidArgumentCount);
            return;
        }

        if (string.Compare(e.d(), ResourceStrings.GetString(-1405627714), true) == 0)
        {
            if (e.hwi().Count == 2)
            {
                e.d(Math.Pow(e.hwi()[0], e.hwi()[1]));
                return;
            }

            e.d(b8.InvalidArgumentCount);
            return;
        }

        if (string.Compare(e.d(), ResourceStrings.GetString(-1405627708), true) == 0)
        {
            if (e.hwi().Count == 1)
            {
                e.d(Math.Round(e.hwi()[0]));
                return;
            }

            e.d(b8.InvalidArgumentCount);
            return;
        }

        if (string.Compare(e.d(), ResourceStrings.GetString(-1405632608), true) == 0)
        {
            if (e.hwi().Count == 1)
            {
                e.d(Math.Sqrt(e.hwi()[0]));
                return;
            }

            e.d(b8.InvalidArgumentCount);
            return;
        }

        if (string.Compare(e.d(), ResourceStrings.GetString(-1405627704), true) == 0)
        {
            if (e.hwi().Count == 1)
            {
                e.d(Math.Cos(e.hwi()[0]));
                return;
            }

            e.d(b8.InvalidArgumentCount);
            return;
        }

        if (string.Compare(e.d(), ResourceStrings.GetString(-1405627682), true) == 0)
        {
            if (e.hwi().Count == 1)
            {
                e.d(Math.Sin(e.hwi()[0]));
                return;
            }

            e.d(b8.InvalidArgumentCount);
            return;
        }

        if (string.Compare(e.d(), ResourceStrings.GetString(-1405627676), true) == 0)
        {
            if (e.hwi().Count == 2)
            {
                e.d(Math.Atan2(e.hwi()[0], e.hwi()[1]));
                return;
            }

            e.d(b8.InvalidArgumentCount);
            return;
        }

        // Three-argument conditional: any nonzero first argument picks the second, and exactly
        // zero picks the third.
        if (string.Compare(e.d(), ResourceStrings.GetString(-1405627672), true) == 0)
        {
            if (e.hwi().Count == 3)
            {
                if (e.hwi()[0] != 0)
                {
                    e.d(e.hwi()[1]);
                }
                else
                {
                    e.d(e.hwi()[2]);
                }

                return;
            }

            e.d(b8.InvalidArgumentCount);
            return;
        }

        // A name that matches none of the functions above is reported as UnknownFunction.
        e.d(b8.UnknownFunction);
    }
}
