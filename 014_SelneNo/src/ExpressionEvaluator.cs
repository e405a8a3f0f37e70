internal sealed partial class ExpressionEvaluator
{
    /// <summary>
    /// ErrorUnexpectedCharacter, ErrorUnknownFunction and ErrorUnknownVariable are used as
    /// string.Format templates with one argument; the others are thrown as they are.
    /// </summary>
    protected string ErrorUnmatchedParenthesis = StringTable.GetString(1522909167);
    protected string ErrorInvalidNumber = StringTable.GetString(1522909128);
    protected string ErrorDuplicateDecimal = StringTable.GetString(1522909094);
    protected string ErrorMissingOperand = StringTable.GetString(1522908791);
    protected string ErrorUnexpectedToken = StringTable.GetString(1522908780);
    protected string ErrorUnknownFunction = StringTable.GetString(1522908740);
    protected string ErrorUnknownVariable = StringTable.GetString(1522908709);
    protected string ErrorUnexpectedCharacter = StringTable.GetString(1522908696);
    protected string ErrorUnmatchedClose = StringTable.GetString(1522908911);
    protected string ErrorInvalidArgument = StringTable.GetString(1522908835);
    /// <summary>
    /// This comes from the same invariant culture that TryParseDouble uses. That way the digit scan
    /// in Tokenize and ReadNumber accepts exactly the separator that EvaluateRpn can parse back.
    /// </summary>
    readonly char decimalSeparator = System.Convert.ToChar(InvariantCulture.NumberFormat.NumberDecimalSeparator);

    /// <summary>
    /// A multicast delegate. ResolveVariable invokes every subscriber in turn on one shared args
    /// object, so the last handler to write the value and state decides the result.
    /// </summary>
    VariableResolver variableResolver;

    /// <summary>
    /// Lock-free update: it combines the handler with a snapshot and stores the result only if the
    /// field still holds that snapshot. If another thread changed the field first, it retries with
    /// the newer value, so concurrent adds and removes don't lose each other's handlers.
    /// </summary>
    public void AddVariableResolver(VariableResolver handler)
    {
        VariableResolver current = variableResolver;
        VariableResolver previous;
        do
        {
            previous = current;
            VariableResolver combined = (VariableResolver)System.Delegate.Combine(previous, handler);
            current = System.Threading.Interlocked.CompareExchange(ref variableResolver, combined, previous);
        }
        while (current != previous);
    }

    /// <summary>
    /// The same compare-and-swap loop as AddVariableResolver. Removing a handler that isn't
    /// subscribed leaves the list as it was, and removing the last one sets the field to null.
    /// </summary>
    public void RemoveVariableResolver(VariableResolver handler)
    {
        VariableResolver current = variableResolver;
        VariableResolver previous;
        do
        {
            previous = current;
            VariableResolver remaining = (VariableResolver)System.Delegate.Remove(previous, handler);
            current = System.Threading.Interlocked.CompareExchange(ref variableResolver, remaining, previous);
        }
        while (current != previous);
    }

    /// <summary>
    /// Filled and read like variableResolver. CallFunction takes one snapshot of it per call.
    /// </summary>
    FunctionResolver functionResolver;

    public void AddFunctionResolver(FunctionResolver handler)
    {
        FunctionResolver current = functionResolver;
        FunctionResolver previous;
        do
        {
            previous = current;
            FunctionResolver combined = (FunctionResolver)System.Delegate.Combine(previous, handler);
            current = System.Threading.Interlocked.CompareExchange(ref functionResolver, combined, previous);
        }
        while (current != previous);
    }

    public void RemoveFunctionResolver(FunctionResolver handler)
    {
        FunctionResolver current = functionResolver;
        FunctionResolver previous;
        do
        {
            previous = current;
            FunctionResolver remaining = (FunctionResolver)System.Delegate.Remove(previous, handler);
            current = System.Threading.Interlocked.CompareExchange(ref functionResolver, remaining, previous);
        }
        while (current != previous);
    }
    public static readonly System.Globalization.CultureInfo InvariantCulture = new System.Globalization.CultureInfo(StringTable.GetString(1522907509));

    /// <summary>
    /// Accepts a leading sign, one decimal point and an exponent. Whitespace and group separators
    /// make the parse fail.
    /// </summary>
    public static bool TryParseFloat(string text, out float result)
    {
        return float.TryParse(text, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, InvariantCulture, out result);
    }

    public static bool TryParseDouble(string text, out double result)
    {
        return double.TryParse(text, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, InvariantCulture, out result);
    }

    /// <summary>
    /// Works in two phases. Tokenize converts the infix text to a postfix token list, and
    /// EvaluateRpn reduces that list to one number. Variables and function calls are resolved
    /// during tokenizing, and their values enter the list as plain numeric tokens.
    /// </summary>
    public double Evaluate(string expression)
    {
        return EvaluateRpn(Tokenize(expression));
    }

    protected System.Collections.Generic.List<string> Tokenize(string expression)
    {
        var output = new System.Collections.Generic.List<string>();
        var stack = new System.Collections.Generic.Stack<string>();
        // The state records what may come next. kz.atNumber is the start, atOperand follows a
        // binary operator, atSign follows a unary sign, and atOperator follows a complete value.
        kz state = kz.atNumber;
        // Counts the open parentheses. It catches a ')' that has no opener and, after the loop,
        // any '(' that was never closed.
        int depth = 0;

        var scanner = new ExpressionScanner(expression);
        while (!scanner.bevm())
        {
            if (!char.IsWhiteSpace(scanner.bevo()))
            {
                if (scanner.bevo() == '(')
                {
                    // A '(' directly after a value, as in "2(3)", is rejected rather than read as
                    // multiplication.
                    if (state == kz.atOperator)
                    {
                        throw new SelneNo.Evalute.EvalException(ErrorUnexpectedToken, scanner.bevk());
                    }

                    // After a sign, the parenthesis starts its operand. Moving to atOperand lets
                    // another sign follow inside it, as in "-(-x)".
                    if (state == kz.atSign)
                    {
                        state = kz.atOperand;
                    }

                    // The pushed "(" has precedence 0 in GetPrecedence, so the operator-popping
                    // loop below stops at it for any operator with positive precedence.
                    stack.Push(scanner.bevo().ToString(InvariantCulture));
                    depth++;
                }
                else if (scanner.bevo() == ')')
                {
                    // ')' must close a complete value, so "()" and an operator followed by ')' are
                    // rejected.
                    if (state != kz.atOperator)
                    {
                        throw new SelneNo.Evalute.EvalException(ErrorMissingOperand, scanner.bevk());
                    }

                    if (depth == 0)
                    {
                        throw new SelneNo.Evalute.EvalException(ErrorUnmatchedClose, scanner.bevk());
                    }

                    // Operators pushed since the opening parenthesis go to the output in reverse
                    // order. The loop consumes the entry that ends it without emitting it.
                    var token = stack.Pop();
                    while (token != StringTable.GetString(1522931819))
                    {
                        output.Add(token);
                        token = stack.Pop();
                    }

                    depth--;
                }
                else if (StringTable.GetString(1522907513).Contains(scanner.bevo().ToString(InvariantCulture)))
                {
                    // An operator after a value is binary. It first pops every stacked operator of
                    // equal or higher precedence, so equal levels evaluate left to right. A
                    // pending negation has precedence 10 and so always leaves first: "-a", then an
                    // operator, then "b" gives a, negation, b, operator.
                    if (state == kz.atOperator)
                    {
                        int precedence = this.GetPrecedence(scanner.bevo().ToString(InvariantCulture));
                        while (stack.Count > 0 && this.GetPrecedence(stack.Peek()) >= precedence)
                        {
                            output.Add(stack.Pop());
                        }

                        stack.Push(scanner.bevo().ToString(InvariantCulture));
                        state = kz.atOperand;
                    }
                    else if (state == kz.atSign)
                    {
                        throw new SelneNo.Evalute.EvalException(ErrorMissingOperand, scanner.bevk());
                    }
                    else if (scanner.bevo() == '-')
                    {
                        // Unary minus is pushed as a negation token and applied when it is popped
                        // after its operand.
                        stack.Push(StringTable.GetString(1522907490));
                        state = kz.atSign;
                    }
                    else if (scanner.bevo() == '+')
                    {
                        // Unary plus only changes the state and adds nothing to the output.
                        state = kz.atSign;
                    }
                    else
                    {
                        // Any other operator character in prefix position is rejected.
                        throw new SelneNo.Evalute.EvalException(ErrorMissingOperand, scanner.bevk());
                    }
                }
                else if (char.IsDigit(scanner.bevo()) || scanner.bevo() == decimalSeparator)
                {
                    if (state == kz.atOperator)
                    {
                        throw new SelneNo.Evalute.EvalException(ErrorUnexpectedToken, scanner.bevk());
                    }

                    // ReadNumber leaves the scanner on the first character after the number, so
                    // the continue skips the shared advance at the bottom of the loop.
                    var number = this.ReadNumber(scanner);
                    output.Add(number);
                    state = kz.atOperator;
                    continue;
                }
                else
                {
                    if (state == kz.atOperator)
                    {
                        throw new SelneNo.Evalute.EvalException(ErrorUnexpectedToken, scanner.bevk());
                    }

                    // A name must start with a letter or an underscore.
                    if (!char.IsLetter(scanner.bevo()) && scanner.bevo() != '_')
                    {
                        var message = string.Format(ErrorUnexpectedCharacter, scanner.bevo());
                        throw new SelneNo.Evalute.EvalException(message, scanner.bevk());
                    }

                    var position = scanner.bevk();
                    string name = this.ReadName(scanner);
                    scanner.bevu();
                    double value;
                    if (scanner.bevo() == '(')
                    {
                        value = this.CallFunction(scanner, name, position);
                    }
                    else
                    {
                        value = this.ResolveVariable(name, position);
                    }

                    // A negative resolved value is emitted as its absolute value plus a stacked
                    // negation. For -3 the output gets "3", and the negation goes out right after
                    // it, when the next binary operator or the final flush pops it.
                    if (value < 0)
                    {
                        stack.Push(StringTable.GetString(1522907490));
                        value = System.Math.Abs(value);
                    }

                    // The value is rounded to 10 decimal places and formatted in the invariant
                    // culture, so EvaluateRpn's TryParseDouble reads it back.
                    output.Add(System.Math.Round(value, 10).ToString(StringTable.GetString(1522907498) + new string('#', 20), InvariantCulture));
                    state = kz.atOperator;
                    continue;
                }
            }

            // Only whitespace, parentheses and operator characters reach this advance; the number
            // and name branches have already moved past their text.
            scanner.bevq();
        }

        // A trailing operator or sign is an error. An empty or all-whitespace expression passes
        // both checks, produces no tokens and evaluates to 0.
        if (state == kz.atOperand || state == kz.atSign)
        {
            throw new SelneNo.Evalute.EvalException(ErrorMissingOperand, scanner.bevk());
        }

        if (depth > 0)
        {
            throw new SelneNo.Evalute.EvalException(ErrorUnmatchedParenthesis, scanner.bevk());
        }

        // Flushes the operators still pending, last pushed first.
        while (stack.Count > 0)
        {
            output.Add(stack.Pop());
        }

        return output;
    }

    /// <summary>
    /// Accepts digits and at most one decimal separator; a sign or exponent is not part of the
    /// number. A second separator throws at its own position.
    /// </summary>
    protected string ReadNumber(ExpressionScanner scanner)
    {
        bool hasSeparator = false;
        int start = scanner.bevk();
        while (char.IsDigit(scanner.bevo()) || scanner.bevo() == decimalSeparator)
        {
            if (scanner.bevo() == decimalSeparator)
            {
                if (hasSeparator)
                {
                    throw new SelneNo.Evalute.EvalException(ErrorDuplicateDecimal, scanner.bevk());
                }

                hasSeparator = true;
            }

            scanner.bevq();
        }

        string number = scanner.bevp(start, scanner.bevk());

        // A number equal to this table string is rejected. The error position points at its last
        // character.
        if (number == StringTable.GetString(1522932884))
        {
            throw new SelneNo.Evalute.EvalException(ErrorInvalidNumber, scanner.bevk() - 1);
        }

        return number;
    }

    /// <summary>
    /// Consumes letters, digits and underscores. The caller has already checked the first
    /// character.
    /// </summary>
    protected string ReadName(ExpressionScanner scanner)
    {
        int start = scanner.bevk();
        while (char.IsLetterOrDigit(scanner.bevo()) || scanner.bevo() == '_')
        {
            scanner.bevq();
        }

        return scanner.bevp(start, scanner.bevk());
    }

    /// <summary>
    /// Arguments are read and evaluated before any handler runs. Handlers receive the name, the
    /// argument values, an initial result of 0 and the status early. With no handler, or when the
    /// status ends as failed, the function is unknown. When it ends as proceed, the arguments are
    /// invalid. Any other status returns the result the handlers left.
    /// </summary>
    protected double CallFunction(ExpressionScanner scanner, string name, int position)
    {
        double result = 0;
        var arguments = ReadArguments(scanner);
        CallStatus status = CallStatus.failed;
        FunctionResolver resolver = functionResolver;
        if (resolver != null)
        {
            var args = new DataEventArgs();
            args.SetLabel(name);
            args.SetValues(arguments);
            args.SetScale(result);
            args.SetSourceItem(CallStatus.early);
            resolver(this, args);
            result = args.GetScale();
            status = args.GetSourceItem();
        }

        if (status == CallStatus.failed)
        {
            throw new SelneNo.Evalute.EvalException(string.Format(ErrorUnknownFunction, name), position);
        }

        if (status == CallStatus.proceed)
        {
            throw new SelneNo.Evalute.EvalException(ErrorInvalidArgument, position);
        }

        return result;
    }

    /// <summary>
    /// Starts on the function's '(' and returns with the scanner just past the matching ')'. Commas
    /// split arguments only at nesting level 1, so "max(a, g(b,c))" yields the two slices "a" and "
    /// g(b,c)". "f()" yields an empty list, and an empty slice, as in "f(1,)", evaluates to 0.
    /// </summary>
    protected System.Collections.Generic.List<double> ReadArguments(ExpressionScanner scanner)
    {
        scanner.bevq();

        var values = new System.Collections.Generic.List<double>();
        scanner.bevu();
        if (scanner.bevo() != ')')
        {
            int start = scanner.bevk();
            int level = 1;
            while (!scanner.bevm())
            {
                if (scanner.bevo() == ',' && level == 1)
                {
                    values.Add(this.ParseArgument(scanner, start));
                    start = scanner.bevk() + 1;
                }

                if (scanner.bevo() == ')')
                {
                    level--;
                    if (level == 0)
                    {
                        values.Add(this.ParseArgument(scanner, start));
                        break;
                    }
                }
                else if (scanner.bevo() == '(')
                {
                    level++;
                }

                scanner.bevq();
            }
        }

        // Reached only when the input ended before the matching ')'.
        if (scanner.bevo() != ')')
        {
            throw new SelneNo.Evalute.EvalException(ErrorUnmatchedParenthesis, scanner.bevk());
        }

        scanner.bevq();

        return values;
    }

    /// <summary>
    /// Each argument is a full expression and is evaluated through Evaluate with the same
    /// resolvers. If it throws, the error position is shifted by start so it points into the whole
    /// expression, not the slice.
    /// </summary>
    protected double ParseArgument(ExpressionScanner scanner, int start)
    {
        string text = string.Empty;
        try
        {
            text = scanner.bevp(start, scanner.bevk());
            return this.Evaluate(text);
        }
        catch (SelneNo.Evalute.EvalException ex)
        {
            ex.djyu(ex.djyt() + start);
            throw ex;
        }
    }

    /// <summary>
    /// Numeric tokens are pushed. Each binary operator pops two values, the second popped being the
    /// left operand, so the tokens 7, 2 and the subtraction token leave 5. Negation pops one value.
    /// Tokens that match nothing are skipped, and an empty list returns 0.
    /// </summary>
    protected double EvaluateRpn(System.Collections.Generic.List<string> tokens)
    {
        var values = new System.Collections.Generic.Stack<double>();
        foreach (string token in tokens)
        {
            double number;
            if (TryParseDouble(token, out number))
            {
                values.Push(number);
            }
            else if (token == StringTable.GetString(1522907485))
            {
                values.Push(values.Pop() + values.Pop());
            }
            else if (token == StringTable.GetString(1522985990))
            {
                double right = values.Pop();
                double left = values.Pop();
                values.Push(left - right);
            }
            else if (token == StringTable.GetString(1522930764))
            {
                values.Push(values.Pop() * values.Pop());
            }
            else if (token == StringTable.GetString(1522870010))
            {
                double divisor = values.Pop();
                double dividend = values.Pop();
                values.Push(dividend / divisor);
            }
            else if (token == StringTable.GetString(1522907490))
            {
                values.Push(-values.Pop());
            }
        }

        if (values.Count > 0)
        {
            return values.Pop();
        }

        return 0;
    }

    /// <summary>
    /// Works like CallFunction with one resolver call: the name goes in, the value and state come
    /// back. Only the failed state throws; with no handler the state stays failed.
    /// </summary>
    protected double ResolveVariable(string name, int position)
    {
        double result = 0;
        RenderState3 state = RenderState3.failed;
        VariableResolver resolver = variableResolver;
        if (resolver != null)
        {
            var args = new ProgressEventArgs();
            args.SetMessage(name);
            args.SetPercent(result);
            args.SetState(RenderState3.early);
            resolver(this, args);
            result = args.GetPercent();
            state = args.GetState();
        }

        if (state == RenderState3.failed)
        {
            throw new SelneNo.Evalute.EvalException(string.Format(ErrorUnknownVariable, name), position);
        }

        return result;
    }

    /// <summary>
    /// Binary operators rank 1 or 2, the token checked at 728 ranks 3, and negation ranks 10. Every
    /// other string, including a stacked "(", ranks 0.
    /// </summary>
    protected int GetPrecedence(string token)
    {
        if (token == StringTable.GetString(1522907485) || token == StringTable.GetString(1522985990))
        {
            return 1;
        }

        if (token == StringTable.GetString(1522930764) || token == StringTable.GetString(1522870010))
        {
            return 2;
        }

        if (token == StringTable.GetString(1522907461))
        {
            return 3;
        }

        if (token == StringTable.GetString(1522907490))
        {
            return 10;
        }

        return 0;
    }
    /// <summary>
    /// Handlers read the name from the args and write back the value and the state that
    /// CallFunction and ResolveVariable check.
    /// </summary>
    public delegate void VariableResolver(object sender, ProgressEventArgs e);

    public delegate void FunctionResolver(object sender, DataEventArgs e);
}
