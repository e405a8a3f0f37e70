/*
 * Evaluates arithmetic expression strings in two passes: ToReversePolish scans the text with a
 * TextScanner2 and builds a postfix token list by the shunting-yard method, then EvaluatePostfix
 * runs that list on a stack of doubles. Names are resolved while scanning, not during evaluation:
 * a name followed by '(' has its arguments evaluated recursively through Evaluate and is passed to
 * the function resolvers, any other name goes to the variable resolvers, and the number they
 * return is written into the token list as text. Syntax errors raise DecodeException2 with a
 * position in the scanned text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal sealed class ExpressionEvaluator
{
    /// <summary>
    /// Message texts passed to DecodeException2; the '{0}' formats receive a function name, a
    /// variable name or the unexpected character.
    /// </summary>
    protected string closingParenMessage = "Missing ')' after argument to a method";

    protected string invalidNumberMessage = "Missing operand";

    protected string multipleDecimalsMessage = "Multiple decimal separators in one operand";

    protected string operatorMisplacedMessage = "Operator cannot follow another";

    protected string operandMisplacedMessage = "Digit cannot follow a closing bracket ')'";

    protected string unknownFunctionFormat = "Argument set doesn't correspond to method '{0}'";

    protected string unknownVariableFormat = "Variable '{0}' not found";

    protected string unexpectedCharFormat = "Unexpected symbol '{0}'";

    protected string unmatchedParenMessage = "Opening bracket expected";

    protected string domainErrorMessage = "Invalid argument set";

    /// <summary>
    /// Multicast resolver chains; one args object is handed to every subscribed handler, so the
    /// status and value written last decide the outcome.
    /// </summary>
    private VariableHandler variableResolvers;

    private FunctionHandler functionResolvers;

    /// <summary>
    /// Always '.', since it comes from the fixed en-US culture, so expressions use a dot whatever
    /// the current culture is.
    /// </summary>
    private readonly char decimalSeparator = Convert.ToChar(NumberCulture.NumberFormat.NumberDecimalSeparator);

    public static readonly CultureInfo NumberCulture = new CultureInfo("en-US");

    public delegate void FunctionHandler(object sender, PropertyChangeArgs args);

    public delegate void VariableHandler(object sender, StatusEventArgs args);

    /// <summary>
    /// Kind of the previous token, checked by ToReversePolish to reject misplaced operators and
    /// operands; None means nothing has been read yet.
    /// </summary>
    private enum TokenKind
    {
        None,
        Operand,
        Operator,
        UnarySign
    }

    /// <summary>
    /// Lock-free subscribe: combines the handler into a snapshot of the field and stores the result
    /// only if the field still holds that snapshot, retrying with the newer value when another
    /// thread changed it in between.
    /// </summary>
    public void AddVariableResolver(VariableHandler handler)
    {
        VariableHandler current = variableResolvers;
        VariableHandler value;
        do
        {
            value = current;
            VariableHandler source = (VariableHandler)Delegate.Combine(value, handler);
            current = System.Threading.Interlocked.CompareExchange(ref variableResolvers, source, value);
        }
        while (current != value);
    }

    /// <summary>
    /// Same retry loop; Delegate.Remove leaves the chain unchanged when the handler is not in it.
    /// </summary>
    public void RemoveVariableResolver(VariableHandler handler)
    {
        VariableHandler current = variableResolvers;
        VariableHandler value;
        do
        {
            value = current;
            VariableHandler source = (VariableHandler)Delegate.Remove(value, handler);
            current = System.Threading.Interlocked.CompareExchange(ref variableResolvers, source, value);
        }
        while (current != value);
    }

    public void AddFunctionResolver(FunctionHandler handler)
    {
        FunctionHandler current = functionResolvers;
        FunctionHandler value;
        do
        {
            value = current;
            FunctionHandler source = (FunctionHandler)Delegate.Combine(value, handler);
            current = System.Threading.Interlocked.CompareExchange(ref functionResolvers, source, value);
        }
        while (current != value);
    }

    public void RemoveFunctionResolver(FunctionHandler handler)
    {
        FunctionHandler current = functionResolvers;
        FunctionHandler value;
        do
        {
            value = current;
            FunctionHandler source = (FunctionHandler)Delegate.Remove(value, handler);
            current = System.Threading.Interlocked.CompareExchange(ref functionResolvers, source, value);
        }
        while (current != value);
    }

    /// <summary>
    /// Accepts only an optional leading sign, digits, one decimal point and an exponent in en-US
    /// form, so '1,000' or surrounding spaces fail.
    /// </summary>
    public static bool TryParseSingle(string text, out float value)
    {
        return float.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, NumberCulture, out value);
    }

    public static bool TryParseDouble(string text, out double value)
    {
        return double.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, NumberCulture, out value);
    }

    /// <summary>
    /// On any exception the expression is written to the console and the exception is rethrown;
    /// because function arguments go through Evaluate too, a nested failure prints the argument
    /// text and then each enclosing expression.
    /// </summary>
    public double Evaluate(string expression)
    {
        double result = 0.0;
        try
        {
            result = EvaluatePostfix(ToReversePolish(expression));
        }
        catch (Exception)
        {
            Console.WriteLine(expression);
            throw;
        }
        return result;
    }

    /// <summary>
    /// Operands go straight to the output, operators wait on a stack, and a prefix minus is pushed
    /// as the token '?'. Example: '2*-3' outputs 2, pushes '*', pushes '?', outputs 3, and the
    /// final drain gives 2 3 ? *, which evaluates to -6. An empty or blank expression returns an
    /// empty list.
    /// </summary>
    protected List<string> ToReversePolish(string expression)
    {
        char c = '\0';
        List<string> result = new List<string>();
        Stack<string> stack = new Stack<string>();
        TokenKind last = TokenKind.None;
        // Open brackets not yet closed; it must be above zero at a ')' and zero at the end.
        int depth = 0;
        TextScanner2 scanner = new TextScanner2(expression);
        while (!scanner.IsAtEnd())
        {
            if (!char.IsWhiteSpace(scanner.Peek()))
            {
                if (scanner.Peek() == '(')
                {
                    // A '(' right after an operand is rejected, so '2(3)' is a syntax error.
                    if (last == TokenKind.Operand)
                    {
                        throw new DecodeException2(operandMisplacedMessage, scanner.GetPosition());
                    }
                    // Turning a pending sign into Operator lets the bracket start with its own
                    // sign, as in '-(-3)'; otherwise the inner '-' would fail the double-sign
                    // check.
                    if (last == TokenKind.UnarySign)
                    {
                        last = TokenKind.Operator;
                    }
                    c = scanner.Peek();
                    stack.Push(c.ToString(NumberCulture));
                    depth++;
                }
                else if (scanner.Peek() == ')')
                {
                    // A ')' must follow an operand, so '()' and '(2+)' fail; popping to the
                    // matching '(' moves the bracketed operators to the output and drops the
                    // bracket.
                    if (last != TokenKind.Operand)
                    {
                        throw new DecodeException2(operatorMisplacedMessage, scanner.GetPosition());
                    }
                    if (depth == 0)
                    {
                        throw new DecodeException2(unmatchedParenMessage, scanner.GetPosition());
                    }
                    string text = stack.Pop();
                    while (text != "(")
                    {
                        result.Add(text);
                        text = stack.Pop();
                    }
                    depth--;
                }
                else
                {
                    c = scanner.Peek();
                    if ("+-*/^".Contains(c.ToString(NumberCulture)))
                    {
                        if (last == TokenKind.Operand)
                        {
                            c = scanner.Peek();
                            int precedence = GetOperatorPrecedence(c.ToString(NumberCulture));
                            // Pops stacked operators of equal or higher precedence, which makes
                            // binary operators left-associative: '8-3-2' becomes 8 3 - 2 -, giving
                            // 3. A '(' has precedence 0 and stops the popping.
                            while (stack.Count > 0 && GetOperatorPrecedence(stack.Peek()) >= precedence)
                            {
                                result.Add(stack.Pop());
                            }
                            Stack<string> operators = stack;
                            c = scanner.Peek();
                            operators.Push(c.ToString(NumberCulture));
                            last = TokenKind.Operator;
                        }
                        else
                        {
                            // Two prefix signs in a row such as '--3' fail, and '*', '/' or '^'
                            // cannot start an operand; a prefix '+' emits nothing.
                            if (last == TokenKind.UnarySign)
                            {
                                throw new DecodeException2(operatorMisplacedMessage, scanner.GetPosition());
                            }
                            if (scanner.Peek() == '-')
                            {
                                stack.Push("?");
                                last = TokenKind.UnarySign;
                            }
                            else if (scanner.Peek() == '+')
                            {
                                last = TokenKind.UnarySign;
                            }
                            else
                            {
                                throw new DecodeException2(operatorMisplacedMessage, scanner.GetPosition());
                            }
                        }
                    }
                    else
                    {
                        // ReadNumber leaves the scanner after the number, so the loop continues
                        // without the Advance at its end.
                        if (char.IsDigit(scanner.Peek()) || scanner.Peek() == decimalSeparator)
                        {
                            if (last == TokenKind.Operand)
                            {
                                throw new DecodeException2(operandMisplacedMessage, scanner.GetPosition());
                            }
                            string item = ReadNumber(scanner);
                            result.Add(item);
                            last = TokenKind.Operand;
                            continue;
                        }
                        if (last == TokenKind.Operand)
                        {
                            throw new DecodeException2(operandMisplacedMessage, scanner.GetPosition());
                        }
                        if (!char.IsLetter(scanner.Peek()) && scanner.Peek() != '_')
                        {
                            throw new DecodeException2(string.Format(unexpectedCharFormat, scanner.Peek()), scanner.GetPosition());
                        }
                        int position = scanner.GetPosition();
                        string name = ReadIdentifier(scanner);
                        scanner.SkipWhitespace();
                        double value;
                        // Only a '(' after the name, possibly past whitespace, makes a function
                        // call; CallFunction consumes the argument list through its closing
                        // bracket.
                        if (scanner.Peek() == '(')
                        {
                            value = CallFunction(scanner, name, position);
                        }
                        else
                        {
                            value = GetVariable(name, position);
                        }
                        // A negative resolved value is emitted as its absolute value plus a '?' on
                        // the operator stack; with x = -4, 'x' yields the token 4 and a later
                        // negation.
                        if (value < 0.0)
                        {
                            stack.Push("?");
                            value = Math.Abs(value);
                        }
                        // Rounded to 10 decimals and printed in en-US with optional decimals and
                        // no exponent, so TryParseDouble in EvaluatePostfix reads it back as a
                        // number.
                        result.Add(Math.Round(value, 10).ToString("0." + new string('#', 20), NumberCulture));
                        last = TokenKind.Operand;
                        continue;
                    }
                }
            }
            scanner.Advance();
        }
        // The text may not end on an operator or sign, and every '(' must be closed before the
        // remaining operators are drained in stack order.
        if (last == TokenKind.Operator || last == TokenKind.UnarySign)
        {
            throw new DecodeException2(operatorMisplacedMessage, scanner.GetPosition());
        }
        if (depth > 0)
        {
            throw new DecodeException2(closingParenMessage, scanner.GetPosition());
        }
        while (stack.Count > 0)
        {
            result.Add(stack.Pop());
        }
        return result;
    }

    /// <summary>
    /// A second dot throws at its position and a lone '.' throws as a missing operand, while '5.'
    /// and '.5' are returned and parse as 5 and 0.5.
    /// </summary>
    protected string ReadNumber(TextScanner2 scanner)
    {
        bool hasSeparator = false;
        int start = scanner.GetPosition();
        while (char.IsDigit(scanner.Peek()) || scanner.Peek() == decimalSeparator)
        {
            if (scanner.Peek() == decimalSeparator)
            {
                if (hasSeparator)
                {
                    throw new DecodeException2(multipleDecimalsMessage, scanner.GetPosition());
                }
                hasSeparator = true;
            }
            scanner.Advance();
        }
        string text = scanner.Slice(start, scanner.GetPosition());
        if (text == ".")
        {
            throw new DecodeException2(invalidNumberMessage, scanner.GetPosition() - 1);
        }
        return text;
    }

    protected string ReadIdentifier(TextScanner2 scanner)
    {
        int start = scanner.GetPosition();
        while (char.IsLetterOrDigit(scanner.Peek()) || scanner.Peek() == '_')
        {
            scanner.Advance();
        }
        return scanner.Slice(start, scanner.GetPosition());
    }

    /// <summary>
    /// Arguments are evaluated before any resolver runs. Handlers get the name, the values, a value
    /// of 0 and a status preset to Resolved, so a handler that does not know the name must set
    /// NotFound; with no handlers the status stays NotFound and the call fails at the name's start.
    /// </summary>
    protected double CallFunction(TextScanner2 scanner, string name, int position)
    {
        double value = 0.0;
        List<double> argsValues = ReadArguments(scanner);
        CallStatus status = CallStatus.NotFound;
        FunctionHandler resolvers = functionResolvers;
        if (resolvers != null)
        {
            PropertyChangeArgs args = new PropertyChangeArgs();
            args.SetName(name);
            args.SetValues(argsValues);
            args.SetThreshold(value);
            args.SetTarget(CallStatus.Resolved);
            resolvers(this, args);
            value = args.GetThreshold();
            status = args.GetTarget();
        }
        if (status == CallStatus.NotFound)
        {
            throw new DecodeException2(string.Format(unknownFunctionFormat, name), position);
        }
        if (status == CallStatus.InvalidArguments)
        {
            throw new DecodeException2(domainErrorMessage, position);
        }
        return value;
    }

    /// <summary>
    /// Called with the scanner on '('. Only commas at bracket depth 1 split arguments:
    /// 'max(1,min(2,3))' yields slices '1' and 'min(2,3)'. 'f()' returns an empty list, and on
    /// success the scanner ends just past the closing bracket.
    /// </summary>
    protected List<double> ReadArguments(TextScanner2 scanner)
    {
        scanner.Advance();
        List<double> list = new List<double>();
        scanner.SkipWhitespace();
        if (scanner.Peek() != ')')
        {
            int begin_position = scanner.GetPosition();
            int depth = 1;
            while (!scanner.IsAtEnd())
            {
                if (scanner.Peek() == ',' && depth == 1)
                {
                    list.Add(ReadArgument(scanner, begin_position));
                    begin_position = scanner.GetPosition() + 1;
                }
                if (scanner.Peek() == ')')
                {
                    depth--;
                    if (depth == 0)
                    {
                        list.Add(ReadArgument(scanner, begin_position));
                        break;
                    }
                }
                else if (scanner.Peek() == '(')
                {
                    depth++;
                }
                scanner.Advance();
            }
        }
        if (scanner.Peek() != ')')
        {
            throw new DecodeException2(closingParenMessage, scanner.GetPosition());
        }
        scanner.Advance();
        return list;
    }

    /// <summary>
    /// Positions in a DecodeException2 from the slice are relative to it, so start is added to the
    /// exception's level to point into the outer text.
    /// </summary>
    protected double ReadArgument(TextScanner2 scanner, int start)
    {
        double result = 0.0;
        string text = string.Empty;
        try
        {
            text = scanner.Slice(start, scanner.GetPosition());
            result = Evaluate(text);
        }
        catch (DecodeException2 ex)
        {
            ex.SetLevel(ex.GetLevel() + start);
            throw ex;
        }
        return result;
    }

    /// <summary>
    /// Same resolver protocol as CallFunction, preset to Resolved with amount 0; only NotFound is
    /// an error.
    /// </summary>
    protected double GetVariable(string name, int position)
    {
        double value = 0.0;
        ValueKind10 status = ValueKind10.NotFound;
        VariableHandler resolvers = variableResolvers;
        if (resolvers != null)
        {
            StatusEventArgs args = new StatusEventArgs();
            args.SetLabel(name);
            args.SetAmount(value);
            args.SetSource(ValueKind10.Resolved);
            resolvers(this, args);
            value = args.GetAmount();
            status = args.GetSource();
        }
        if (status == ValueKind10.NotFound)
        {
            throw new DecodeException2(string.Format(unknownVariableFormat, name), position);
        }
        return value;
    }

    /// <summary>
    /// For '-', '/' and '^' the first pop is the right operand, so '8 3 -' gives 5. Unknown tokens
    /// are skipped, an empty list gives 0, a missing operand makes Stack.Pop throw
    /// InvalidOperationException, and only the top value is returned.
    /// </summary>
    protected double EvaluatePostfix(List<string> tokens)
    {
        Stack<double> stack = new Stack<double>();
        foreach (string item in tokens)
        {
            if (TryParseDouble(item, out double result))
            {
                stack.Push(result);
            }
            else if (item == "+")
            {
                stack.Push(stack.Pop() + stack.Pop());
            }
            else if (item == "-")
            {
                double right = stack.Pop();
                double left = stack.Pop();
                stack.Push(left - right);
            }
            else if (item == "*")
            {
                stack.Push(stack.Pop() * stack.Pop());
            }
            else if (item == "/")
            {
                double right = stack.Pop();
                double left = stack.Pop();
                stack.Push(left / right);
            }
            else if (item == "^")
            {
                double right = stack.Pop();
                double left = stack.Pop();
                stack.Push(Math.Pow(left, right));
            }
            else if (item == "?")
            {
                stack.Push(-stack.Pop());
            }
        }
        if (stack.Count <= 0)
        {
            return 0.0;
        }
        return stack.Pop();
    }

    /// <summary>
    /// Any other token, including '(', gets 0, which stops the popping loop in ToReversePolish at a
    /// bracket.
    /// </summary>
    protected int GetOperatorPrecedence(string token)
    {
        if (token == "+" || token == "-")
        {
            return 1;
        }
        if (token == "*" || token == "/")
        {
            return 2;
        }
        if (token == "^")
        {
            return 3;
        }
        if (token == "?")
        {
            return 10;
        }
        return 0;
    }
}
