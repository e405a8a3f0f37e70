using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

/// <summary>
/// Provides functionality for evaluating string expressions.
/// </summary>
internal sealed partial class ExpressionEvaluator
{
    private VariableResolver variableResolvers;
    private FunctionResolver functionResolvers;

    protected string MissingCloseParenMessage = ResourceCache.Lookup(596716997);

    protected string MissingOperandMessage = ResourceCache.Lookup(596716832);

    protected string RepeatedDecimalMessage = ResourceCache.Lookup(596716826);

    protected string UnexpectedOperatorMessage = ResourceCache.Lookup(596716909);

    protected string MisplacedTokenMessage = ResourceCache.Lookup(596716868);

    protected string UnknownFunctionMessage = ResourceCache.Lookup(596716732);

    protected string UnknownVariableMessage = ResourceCache.Lookup(596716703);

    protected string UnexpectedCharacterMessage = ResourceCache.Lookup(596716784);

    protected string UnmatchedCloseParenMessage = ResourceCache.Lookup(596716741);

    protected string ArgumentCountMessage = ResourceCache.Lookup(596716569);

    /// <summary>
    /// Convert.ToChar throws unless the culture's decimal separator is exactly one character.
    /// Culture is static, so it is set before this instance field runs.
    /// </summary>
    private readonly char decimalSeparator =
        Convert.ToChar(Culture.NumberFormat.NumberDecimalSeparator);

    /// <summary>
    /// Both parsing and formatting use this one culture, so numbers written into the token list in
    /// ToPostfix read back the same way in EvaluatePostfix.
    /// </summary>
    public static readonly CultureInfo Culture = new CultureInfo(ResourceCache.Lookup(596716655));

    /// <summary>
    /// Registers a handler that supplies variable values.
    /// </summary>
    public void AddVariableResolver(VariableResolver handler)
    {
        // Lock-free update. If another thread replaced the list between the read and the exchange,
        // the loop retries, so a concurrent registration is not lost.
        VariableResolver current = variableResolvers;
        VariableResolver previous;
        do
        {
            previous = current;
            var combined = (VariableResolver)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref variableResolvers, combined, previous);
        }
        while (!ReferenceEquals(current, previous));
    }

    /// <summary>
    /// Unregisters a handler that supplies variable values.
    /// </summary>
    public void RemoveVariableResolver(VariableResolver handler)
    {
        // Same retry loop as AddVariableResolver. Removing a handler that was never added leaves
        // the list unchanged.
        VariableResolver current = variableResolvers;
        VariableResolver previous;
        do
        {
            previous = current;
            var combined = (VariableResolver)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref variableResolvers, combined, previous);
        }
        while (!ReferenceEquals(current, previous));
    }

    /// <summary>
    /// Registers a handler that evaluates custom functions.
    /// </summary>
    public void AddFunctionResolver(FunctionResolver handler)
    {
        FunctionResolver current = functionResolvers;
        FunctionResolver previous;
        do
        {
            previous = current;
            var combined = (FunctionResolver)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref functionResolvers, combined, previous);
        }
        while (!ReferenceEquals(current, previous));
    }

    /// <summary>
    /// Unregisters a handler that evaluates custom functions.
    /// </summary>
    public void RemoveFunctionResolver(FunctionResolver handler)
    {
        FunctionResolver current = functionResolvers;
        FunctionResolver previous;
        do
        {
            previous = current;
            var combined = (FunctionResolver)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref functionResolvers, combined, previous);
        }
        while (!ReferenceEquals(current, previous));
    }

    /// <summary>
    /// Parses a <see cref="string" /> into a <see cref="float" /> value.
    /// If the operation is successful the resulting float value will contain a representation of the specified string value
    /// </summary>
    /// <param name="s">
    /// The <see cref="string" /> to parse.
    /// </param>
    /// <param name="x">
    /// A <see cref="float" /> that contains a representation of the
    /// specified string value when the method returns.
    /// </param>
    /// <returns>
    /// True on success, False otherwise.
    /// </returns>
    public static bool TryParseFloat(string s, out float x)
    {
        // Thousands separators and surrounding whitespace are not allowed, so "1,000" and " 1"
        // fail to parse.
        return float.TryParse(s,
            NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent,
            Culture,
            out x);
    }

    /// <summary>
    /// Parses a <see cref="string" /> into a <see cref="double" /> value.
    /// If the operation is successful the resulting double value will contain a representation of the specified string value
    /// </summary>
    /// <param name="s">
    /// The <see cref="string" /> to parse.
    /// </param>
    /// <param name="y">
    /// A <see cref="double" /> that contains a representation of the
    /// specified string value when the method returns.
    /// </param>
    /// <returns>
    /// True on success, False otherwise.
    /// </returns>
    public static bool TryParseDouble(string s, out double y)
    {
        return double.TryParse(s,
            NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent,
            Culture,
            out y);
    }

    /// <summary>
    /// Takes a string expression and parses it into a double value
    /// </summary>
    /// <param name="expr">The expression to parse</param>
    public double Evaluate(string expr)
    {
        // Variables and functions are resolved while ToPostfix runs, so every handler runs before
        // any arithmetic starts.
        return EvaluatePostfix(ToPostfix(expr));
    }

    /// <summary>
    /// Parse the expression into a token-list for the function calculator.
    /// </summary>
    /// <param name="expr">The expression to be parsed.</param>
    protected List<string> ToPostfix(string expr)
    {
        TextScanner rdr;
        Stack<string> kj;
        TokenState psc;
        var result = new List<string>();
        kj = new Stack<string>();
        // The state tracks what the last token was. After an operand, only an operator or ')' may
        // follow. A sign cannot follow another sign.
        psc = TokenState.start;
        // Counts the '(' entries still on the stack.
        var num = 0;
        rdr = new TextScanner(expr);
        while (!rdr.IsAtEnd())
        {
            if (char.IsWhiteSpace(rdr.Peek()))
            {
                rdr.Advance();
                continue;
            }

            if (rdr.Peek() == '(')
            {
                // An operand followed by '(' is rejected, so "2(3)" does not mean multiplication.
                if (psc == TokenState.pass)
                {
                    throw new ParseException5(MisplacedTokenMessage, rdr.GetPosition());
                }

                // Going back to the expect state lets a sign come right after '(', as in "-(-2)".
                if (psc == TokenState.sign)
                {
                    psc = TokenState.expect;
                }

                kj.Push(rdr.Peek().ToString(Culture));
                num++;
            }
            else if (rdr.Peek() == ')')
            {
                if (psc != TokenState.pass)
                {
                    throw new ParseException5(UnexpectedOperatorMessage, rdr.GetPosition());
                }

                // Checking first keeps a stray ')' from popping an empty stack.
                if (num == 0)
                {
                    throw new ParseException5(UnmatchedCloseParenMessage, rdr.GetPosition());
                }

                string pop = kj.Pop();
                while (pop != ResourceCache.Lookup(596694324))
                {
                    result.Add(pop);
                    pop = kj.Pop();
                }

                num--;
            }
            else if (ResourceCache.Lookup(596716627).Contains(rdr.Peek().ToString(Culture)))
            {
                // An operand came just before, so this is a binary operator. Popping entries of
                // equal precedence makes operators left-associative: "8-3-2" becomes 8 3 - 2 - =
                // 3.
                if (psc == TokenState.pass)
                {
                    var token = GetOperatorPrecedence(rdr.Peek().ToString(Culture));

                    // Stack entries that match no operator rank 0, so the loop stops at them.
                    while (kj.Count > 0 && GetOperatorPrecedence(kj.Peek()) >= token)
                    {
                        result.Add(kj.Pop());
                    }

                    kj.Push(rdr.Peek().ToString(Culture));
                    psc = TokenState.expect;
                }
                else
                {
                    // Two signs in a row are rejected. For example "--3" throws here.
                    if (psc == TokenState.sign)
                    {
                        throw new ParseException5(UnexpectedOperatorMessage, rdr.GetPosition());
                    }

                    // A unary minus pushes the negation token, which ranks 10, so it binds tighter
                    // than any binary operator: "-2*3" becomes 2 neg 3 * = -6. A unary plus only
                    // changes the state.
                    if (rdr.Peek() == '-')
                    {
                        kj.Push(ResourceCache.Lookup(596716614));
                        psc = TokenState.sign;
                    }
                    else if (rdr.Peek() == '+')
                    {
                        psc = TokenState.sign;
                    }
                    else
                    {
                        throw new ParseException5(UnexpectedOperatorMessage, rdr.GetPosition());
                    }
                }
            }
            else if (char.IsDigit(rdr.Peek()) || rdr.Peek() == decimalSeparator)
            {
                if (psc == TokenState.pass)
                {
                    throw new ParseException5(MisplacedTokenMessage, rdr.GetPosition());
                }

                // ReadNumber has already advanced past the digits. That is why continue skips the
                // Advance at the end of the loop.
                result.Add(ReadNumber(rdr));
                psc = TokenState.pass;
                continue;
            }
            else
            {
                if (psc == TokenState.pass)
                {
                    throw new ParseException5(MisplacedTokenMessage, rdr.GetPosition());
                }

                if (!char.IsLetter(rdr.Peek()) && rdr.Peek() != '_')
                {
                    throw new ParseException5(string.Format(UnexpectedCharacterMessage, rdr.Peek()), rdr.GetPosition());
                }

                // The start position is saved before the name is read, so errors from resolving
                // point at the name.
                var num2 = rdr.GetPosition();
                string text = ReadIdentifier(rdr);
                // Whitespace between a name and '(' is allowed, as in "abs (2)".
                rdr.SkipWhitespace();
                double num3;
                if (rdr.Peek() == '(')
                {
                    num3 = CallFunction(rdr, text, num2);
                }
                else
                {
                    num3 = ResolveVariable(text, num2);
                }

                // A negative value goes into the output as its absolute value, and the negation
                // token is pushed onto the operator stack, where it is applied like a unary minus.
                if (num3 < 0.0)
                {
                    kj.Push(ResourceCache.Lookup(596716614));
                    num3 = Math.Abs(num3);
                }

                // Rounding to 10 places removes binary noise, so 0.30000000000000004 becomes 0.3.
                // The format ends in 20 optional digits. The text must read back through
                // TryParseDouble.
                result.Add(Math.Round(num3, 10).ToString(ResourceCache.Lookup(596716622) + new string('#', 20), Culture));
                psc = TokenState.pass;
                continue;
            }

            rdr.Advance();
        }

        // A trailing operator or sign is rejected. For example "2+" throws here.
        if (psc == TokenState.expect || psc == TokenState.sign)
        {
            throw new ParseException5(UnexpectedOperatorMessage, rdr.GetPosition());
        }

        if (num > 0)
        {
            throw new ParseException5(MissingCloseParenMessage, rdr.GetPosition());
        }

        // Operators still on the stack are flushed in pop order, highest on the stack first.
        while (kj.Count > 0)
        {
            result.Add(kj.Pop());
        }

        return result;
    }

    /// <summary>
    /// Extracts a number from the current position of the scanner.
    /// </summary>
    /// <param name="rdr">The scanner to use during parsing.</param>
    protected string ReadNumber(TextScanner rdr)
    {
        var hasDecSep = false;
        var value = rdr.GetPosition();
        while (char.IsDigit(rdr.Peek()) || rdr.Peek() == decimalSeparator)
        {
            if (rdr.Peek() == decimalSeparator)
            {
                if (hasDecSep)
                {
                    throw new ParseException5(RepeatedDecimalMessage, rdr.GetPosition());
                }

                hasDecSep = true;
            }

            rdr.Advance();
        }

        var text = rdr.Slice(value, rdr.GetPosition());
        if (text == ResourceCache.Lookup(596694476))
        {
            throw new ParseException5(MissingOperandMessage, rdr.GetPosition() - 1);
        }

        return text;
    }

    /// <summary>
    /// Extracts a function or variable name from the string. Ex. ABS(...) will return ABS.
    /// </summary>
    /// <param name="scanner">The scanner to use in extracting the name.</param>
    protected string ReadIdentifier(TextScanner scanner)
    {
        // Digits are allowed after the first character. The caller has already made sure the first
        // one is a letter or '_'.
        var num = scanner.GetPosition();
        while (char.IsLetterOrDigit(scanner.Peek()) || scanner.Peek() == '_')
        {
            scanner.Advance();
        }

        return scanner.Slice(num, scanner.GetPosition());
    }

    /// <summary>
    /// Processes a call to a user defined function. This function will use the given scanner to
    /// extract the parameters of the function, and requests the output of the function from the
    /// registered function resolvers.
    /// </summary>
    /// <param name="scanner">The scanner to use during the call</param>
    /// <param name="name">the name of the function being called</param>
    /// <param name="position">the position of the function name in the expression</param>
    protected double CallFunction(TextScanner scanner, string name, int position)
    {
        var result = 0.0;
        // All arguments are evaluated before any handler is called.
        var list = ReadArguments(scanner);
        FunctionResultState mn = FunctionResultState.UnknownFunction;
        var resolvers = functionResolvers;
        if (resolvers != null)
        {
            FunctionEventArgs eventArgument = new FunctionEventArgs();
            eventArgument.SetName(name);
            eventArgument.SetArguments(list);
            eventArgument.SetResult(result);
            // The state is preset to Success with a result of 0. A handler must set
            // UnknownFunction or InvalidArgumentCount to reject the call. Every handler shares one
            // argument object, so the last one to write wins.
            eventArgument.SetState(FunctionResultState.Success);
            resolvers(this, eventArgument);
            result = eventArgument.GetResult();
            mn = eventArgument.GetState();
        }

        if (mn == FunctionResultState.UnknownFunction)
        {
            throw new ParseException5(string.Format(UnknownFunctionMessage, name), position);
        }

        if (mn == FunctionResultState.InvalidArgumentCount)
        {
            throw new ParseException5(ArgumentCountMessage, position);
        }

        return result;
    }

    /// <summary>
    /// Processes parameters found in the expression and returns them as a list
    /// </summary>
    /// <param name="scanner">The scanner to use in extracting the parameters.</param>
    protected List<double> ReadArguments(TextScanner scanner)
    {
        // Skips the '(' that the caller checked.
        scanner.Advance();
        var list = new List<double>();
        scanner.SkipWhitespace();
        if (scanner.Peek() != ')')
        {
            var value = scanner.GetPosition();
            // count is the nesting depth. A comma splits arguments only at depth 1, so
            // "f(g(1,2),3)" gives two arguments.
            var count = 1;
            while (!scanner.IsAtEnd())
            {
                if (scanner.Peek() == ',' && count == 1)
                {
                    list.Add(EvaluateSpan(scanner, value));
                    // The +1 skips the comma. An empty argument such as the second one in "f(1,)"
                    // evaluates to 0.
                    value = scanner.GetPosition() + 1;
                }

                if (scanner.Peek() == ')')
                {
                    count--;
                    if (count == 0)
                    {
                        list.Add(EvaluateSpan(scanner, value));
                        break;
                    }
                }
                else if (scanner.Peek() == '(')
                {
                    count++;
                }

                scanner.Advance();
            }
        }

        // Reached when the text ends before the matching ')'.
        if (scanner.Peek() != ')')
        {
            throw new ParseException5(MissingCloseParenMessage, scanner.GetPosition());
        }

        scanner.Advance();
        return list;
    }

    /// <summary>
    /// Evaluates the text of the scanner from the given start position up to its current position.
    /// </summary>
    /// <param name="scanner">The scanner to read from</param>
    /// <param name="start">The start location to read the expression from</param>
    protected double EvaluateSpan(TextScanner scanner, int start)
    {
        // Parses each argument separately through a recursive Evaluate.
        var text = string.Empty;
        try
        {
            text = scanner.Slice(start, scanner.GetPosition());
            return Evaluate(text);
        }
        catch (ParseException5 ex)
        {
            // Positions inside the slice start at 0. Adding start makes them positions in the
            // enclosing text, and each nesting level adds its own offset.
            ex.SetPosition(ex.GetPosition() + start);
            throw ex;
        }
    }

    /// <summary>
    /// Obtains the value of the specified variable by invoking the
    /// registered variable resolvers.
    /// </summary>
    /// <returns>The variables value</returns>
    protected double ResolveVariable(string name, int position)
    {
        var result = 0.0;
        ValueTarget mn = ValueTarget.Unresolved;
        // With no handler registered, every variable is reported as unknown.
        var resolvers = variableResolvers;
        if (resolvers != null)
        {
            ValueChangedEventArgs eventArgument = new ValueChangedEventArgs();
            eventArgument.SetName(name);
            eventArgument.SetAmount(result);
            // The target is preset to Resolved with an amount of 0. A handler that ignores the
            // name therefore yields 0, and a handler must set Unresolved to reject the name.
            eventArgument.SetTarget(ValueTarget.Resolved);
            resolvers(this, eventArgument);
            result = eventArgument.GetAmount();
            mn = eventArgument.GetTarget();
        }

        if (mn == ValueTarget.Unresolved)
        {
            throw new ParseException5(string.Format(UnknownVariableMessage, name), position);
        }

        return result;
    }

    /// <summary>
    /// Evaluates a token list in postfix order.
    /// </summary>
    protected double EvaluatePostfix(List<string> expr)
    {
        var stack = new Stack<double>();
        foreach (var item in expr)
        {
            // Number tokens are checked before operator tokens. Tokens that match neither are
            // skipped.
            if (TryParseDouble(item, out var result))
            {
                stack.Push(result);
            }
            else if (item == ResourceCache.Lookup(596717495))
            {
                stack.Push(stack.Pop() + stack.Pop());
            }
            else if (item == ResourceCache.Lookup(596703131))
            {
                // The right operand is popped first, so the order matters for subtraction and
                // division: 8 3 - gives 5.
                var num2 = stack.Pop();
                var num3 = stack.Pop();
                stack.Push(num3 - num2);
            }
            else if (item == ResourceCache.Lookup(596695243))
            {
                stack.Push(stack.Pop() * stack.Pop());
            }
            else if (item == ResourceCache.Lookup(596737477))
            {
                var num2 = stack.Pop();
                var num3 = stack.Pop();
                stack.Push(num3 / num2);
            }
            else if (item == ResourceCache.Lookup(596716614))
            {
                stack.Push(-stack.Pop());
            }
        }

        // An empty token list, for example from empty text, evaluates to 0.
        if (stack.Count > 0)
        {
            return stack.Pop();
        }

        return 0.0;
    }

    /// <summary>
    /// Determines the rank of an operator
    /// </summary>
    /// <param name="op">The input operator</param>
    /// <returns>The rank of the operator; 0 is the lowest rank.</returns>
    protected int GetOperatorPrecedence(string op)
    {
        if (op == ResourceCache.Lookup(596717495))
        {
            return 1;
        }

        if (op == ResourceCache.Lookup(596703131))
        {
            return 1;
        }

        if (op == ResourceCache.Lookup(596695243))
        {
            return 2;
        }

        if (op == ResourceCache.Lookup(596737477))
        {
            return 2;
        }

        if (op == ResourceCache.Lookup(596717503))
        {
            return 3;
        }

        // The negation token ranks highest, so any following binary operator pops it first.
        if (op == ResourceCache.Lookup(596716614))
        {
            return 10;
        }

        return 0;
    }

    /// <summary>
    /// FunctionResolver delegate defines the signature of the handler that will
    /// be invoked when the evaluator is processing a function in an expression.
    /// </summary>
    public delegate void FunctionResolver(object sender, FunctionEventArgs e);

    /// <summary>
    /// VariableResolver delegate defines the signature of the handler that will
    /// be invoked when the evaluator is processing a variable in an expression.
    /// </summary>
    public delegate void VariableResolver(object sender, ValueChangedEventArgs e);
}
