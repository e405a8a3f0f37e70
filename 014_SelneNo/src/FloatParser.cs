/*
 * Evaluates arithmetic text to a double in two passes: ToPostfix turns the text into postfix
 * tokens using an operator stack, and EvaluatePostfix folds those tokens on a value stack.
 * Variables and function calls are resolved during the scan through caller-registered handler
 * chains and emitted as numbers. Function arguments are evaluated by recursive calls to Evaluate.
 * Errors are raised as EvalException carrying a text position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SelneNo.Evalute;

internal sealed class FloatParser
{
	/// <summary>
	/// All parsing and formatting use this one culture, whatever the current thread's culture is.
	/// </summary>
	public static readonly System.Globalization.CultureInfo Culture = new System.Globalization.CultureInfo(StringDecoder.DecodeString(312534499));

	private VariableResolveHandler variableResolver;

	private FunctionResolveHandler functionResolver;

	protected string missingParenthesisMessage = StringDecoder.DecodeString(312533769);

	protected string invalidNumberMessage = StringDecoder.DecodeString(312533796);

	protected string multipleSeparatorsMessage = StringDecoder.DecodeString(312533710);

	protected string operandExpectedMessage = StringDecoder.DecodeString(312533729);

	protected string operatorExpectedMessage = StringDecoder.DecodeString(312533640);

	/// <summary>
	/// The unknown-function, unknown-variable and unexpected-character texts serve as format
	/// strings, with the name or character as their only argument.
	/// </summary>
	protected string unknownFunctionMessage = StringDecoder.DecodeString(312533648);

	protected string unknownVariableMessage = StringDecoder.DecodeString(312533683);

	protected string unexpectedCharacterMessage = StringDecoder.DecodeString(312533588);

	protected string unmatchedParenthesisMessage = StringDecoder.DecodeString(312533513);

	protected string notSupportedMessage = StringDecoder.DecodeString(312534477);

	/// <summary>
	/// The scanner treats this as the decimal point. Convert.ToChar throws unless the culture's
	/// separator is exactly one character.
	/// </summary>
	private readonly char decimalSeparator = Convert.ToChar(Culture.NumberFormat.NumberDecimalSeparator);

	/// <summary>
	/// Retries Delegate.Combine until CompareExchange confirms no concurrent swap, so no
	/// registration is lost. The other three methods use the same loop.
	/// </summary>
	public void AddVariableResolver(VariableResolveHandler handler)
	{
		VariableResolveHandler current = variableResolver;
		VariableResolveHandler value;
		do
		{
			value = current;
			VariableResolveHandler value2 = (VariableResolveHandler)Delegate.Combine(value, handler);
			current = System.Threading.Interlocked.CompareExchange(ref variableResolver, value2, value);
		}
		while (current != value);
	}

	public void RemoveVariableResolver(VariableResolveHandler handler)
	{
		VariableResolveHandler current = variableResolver;
		VariableResolveHandler value;
		do
		{
			value = current;
			VariableResolveHandler value2 = (VariableResolveHandler)Delegate.Remove(value, handler);
			current = System.Threading.Interlocked.CompareExchange(ref variableResolver, value2, value);
		}
		while (current != value);
	}

	public void AddFunctionResolver(FunctionResolveHandler handler)
	{
		FunctionResolveHandler current = functionResolver;
		FunctionResolveHandler value;
		do
		{
			value = current;
			FunctionResolveHandler value2 = (FunctionResolveHandler)Delegate.Combine(value, handler);
			current = System.Threading.Interlocked.CompareExchange(ref functionResolver, value2, value);
		}
		while (current != value);
	}

	public void RemoveFunctionResolver(FunctionResolveHandler handler)
	{
		FunctionResolveHandler current = functionResolver;
		FunctionResolveHandler value;
		do
		{
			value = current;
			FunctionResolveHandler value2 = (FunctionResolveHandler)Delegate.Remove(value, handler);
			current = System.Threading.Interlocked.CompareExchange(ref functionResolver, value2, value);
		}
		while (current != value);
	}

	/// <summary>
	/// Allows only a sign, a decimal point and an exponent, so surrounding whitespace or group
	/// separators make the parse fail.
	/// </summary>
	public static bool TryParseSingle(string text, out float result)
	{
		return float.TryParse(text, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowExponent, Culture, out result);
	}

	public static bool TryParseDouble(string text, out double result)
	{
		return double.TryParse(text, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowExponent, Culture, out result);
	}

	public double Evaluate(string expression)
	{
		return EvaluatePostfix(ToPostfix(expression));
	}

	/// <summary>
	/// Names never reach the output because they are resolved while scanning, so EvaluatePostfix
	/// needs no resolver.
	/// </summary>
	protected List<string> ToPostfix(string text)
	{
		List<string> list = new List<string>();
		Stack<string> stack = new Stack<string>();
		ParseState state = ParseState.None;
		int depth = 0;
		TextScanner2 scanner = new TextScanner2(text);
		while (!scanner.IsAtEnd())
		{
			char c;
			if (!char.IsWhiteSpace(scanner.Peek()))
			{
				if (scanner.Peek() == '(')
				{
					// An operand directly followed by '(' is rejected, so 2(3) needs an explicit
					// operator.
					if (state == ParseState.Operand)
					{
						throw new EvalException(operatorExpectedMessage, scanner.GetPosition());
					}
					if (state == ParseState.UnaryOperator)
					{
						// Lets a sign directly follow the parenthesis, which the double-sign check
						// would otherwise reject.
						state = ParseState.Operator;
					}
					c = scanner.Peek();
					stack.Push(c.ToString(Culture));
					depth++;
				}
				else if (scanner.Peek() == ')')
				{
					// A ')' must follow an operand, so an empty pair, or one ending in an
					// operator, is rejected.
					if (state != ParseState.Operand)
					{
						throw new EvalException(operandExpectedMessage, scanner.GetPosition());
					}
					if (depth == 0)
					{
						throw new EvalException(unmatchedParenthesisMessage, scanner.GetPosition());
					}
					// Moves popped operators to the output until the stop token, which is
					// discarded.
					for (string item = stack.Pop(); item != StringDecoder.DecodeString(312689996); item = stack.Pop())
					{
						list.Add(item);
					}
					depth--;
				}
				else
				{
					string operators = StringDecoder.DecodeString(312534519);
					c = scanner.Peek();
					if (operators.Contains(c.ToString(Culture)))
					{
						if (state == ParseState.Operand)
						{
							c = scanner.Peek();
							int precedence = GetPrecedence(c.ToString(Culture));
							// Popping operators of equal precedence first makes same-level chains
							// evaluate left to right: for operands a, b, c the output is a b op c
							// op.
							while (stack.Count > 0 && GetPrecedence(stack.Peek()) >= precedence)
							{
								list.Add(stack.Pop());
							}
							c = scanner.Peek();
							stack.Push(c.ToString(Culture));
							state = ParseState.Operator;
						}
						else
						{
							// Two signs in a row are rejected.
							if (state == ParseState.UnaryOperator)
							{
								throw new EvalException(operandExpectedMessage, scanner.GetPosition());
							}
							if (scanner.Peek() == '-')
							{
								// A leading '-' stacks a negate token with precedence 10, above
								// every binary operator, so it applies to the next operand alone
								// before any following binary operator.
								stack.Push(StringDecoder.DecodeString(312534410));
								state = ParseState.UnaryOperator;
							}
							else if (scanner.Peek() == '+')
							{
								state = ParseState.UnaryOperator;
							}
							else
							{
								throw new EvalException(operandExpectedMessage, scanner.GetPosition());
							}
						}
					}
					else if (char.IsDigit(scanner.Peek()) || scanner.Peek() == decimalSeparator)
					{
						if (state == ParseState.Operand)
						{
							throw new EvalException(operatorExpectedMessage, scanner.GetPosition());
						}
						string number = ReadNumber(scanner);
						list.Add(number);
						state = ParseState.Operand;
						continue;
					}
					else
					{
						if (state == ParseState.Operand)
						{
							throw new EvalException(operatorExpectedMessage, scanner.GetPosition());
						}
						if (!char.IsLetter(scanner.Peek()) && scanner.Peek() != '_')
						{
							string message = string.Format(unexpectedCharacterMessage, scanner.Peek());
							throw new EvalException(message, scanner.GetPosition());
						}
						int cursor = scanner.GetPosition();
						string name = ReadIdentifier(scanner);
						// Because whitespace is skipped here, f (2) with a space is still a call.
						scanner.SkipWhitespace();
						double value;
						if (scanner.Peek() == '(')
						{
							value = CallFunction(scanner, name, cursor);
						}
						else
						{
							value = ResolveVariable(name, cursor);
						}
						// A negative value is emitted like a leading '-': a negate token is
						// stacked and only the absolute value goes to the output.
						if (value < 0.0)
						{
							stack.Push(StringDecoder.DecodeString(312534410));
							value = Math.Abs(value);
						}
						// The value is rounded to 10 places and formatted in Culture with a
						// pattern ending in twenty '#' placeholders, so TryParseDouble can read it
						// back.
						list.Add(Math.Round(value, 10).ToString(StringDecoder.DecodeString(312534402) + new string('#', 20), Culture));
						state = ParseState.Operand;
						continue;
					}
				}
			}
			// Reached for whitespace and one-character tokens. Numbers and names consume their own
			// characters and skip this step.
			scanner.Advance();
		}
		// Text ending in an operator or sign fails. Empty text passes and evaluates to 0.
		if (state == ParseState.Operator || state == ParseState.UnaryOperator)
		{
			throw new EvalException(operandExpectedMessage, scanner.GetPosition());
		}
		if (depth > 0)
		{
			throw new EvalException(missingParenthesisMessage, scanner.GetPosition());
		}
		while (stack.Count > 0)
		{
			list.Add(stack.Pop());
		}
		return list;
	}

	protected string ReadNumber(TextScanner2 scanner)
	{
		// flag marks that a separator was already read, so a second separator in the same number
		// throws.
		bool flag = false;
		int cursor = scanner.GetPosition();
		while (char.IsDigit(scanner.Peek()) || scanner.Peek() == decimalSeparator)
		{
			if (scanner.Peek() == decimalSeparator)
			{
				if (flag)
				{
					throw new EvalException(multipleSeparatorsMessage, scanner.GetPosition());
				}
				flag = true;
			}
			scanner.Advance();
		}
		string text = scanner.Substring(cursor, scanner.GetPosition());
		if (text == StringDecoder.DecodeString(312690100))
		{
			throw new EvalException(invalidNumberMessage, scanner.GetPosition() - 1);
		}
		return text;
	}

	protected string ReadIdentifier(TextScanner2 scanner)
	{
		int cursor = scanner.GetPosition();
		while (char.IsLetterOrDigit(scanner.Peek()) || scanner.Peek() == '_')
		{
			scanner.Advance();
		}
		return scanner.Substring(cursor, scanner.GetPosition());
	}

	protected double CallFunction(TextScanner2 parser, string fun_name, int cursor)
	{
		double eval_result = 0.0;
		List<double> arguments = ReadArguments(parser);
		hib status = hib.Error;
		// With no handler registered, the status stays Error. A handler that sets neither amount
		// nor status leaves NoError and 0, so handlers must set Error for names they do not know.
		FunctionResolveHandler resolver = functionResolver;
		if (resolver != null)
		{
			PropertyValueArgs args = new PropertyValueArgs();
			args.SetLabel(fun_name);
			args.SetValues(arguments);
			args.SetAmount(eval_result);
			args.SetSource(hib.NoError);
			// Each handler in the chain runs in order on the same args, and the last write to
			// amount or status wins.
			resolver(this, args);
			eval_result = args.GetAmount();
			status = args.GetSource();
		}
		if (status == hib.Error)
		{
			throw new EvalException(string.Format(unknownFunctionMessage, fun_name), cursor);
		}
		if (status == hib.NotSupported)
		{
			throw new EvalException(notSupportedMessage, cursor);
		}
		return eval_result;
	}

	protected List<double> ReadArguments(TextScanner2 parser)
	{
		// Consumes the '(' that ToPostfix left under the scanner.
		parser.Advance();
		List<double> list = new List<double>();
		parser.SkipWhitespace();
		if (parser.Peek() != ')')
		{
			int num = parser.GetPosition();
			// num marks where the current argument starts and num2 is the nesting depth. Commas
			// split arguments only at depth 1, so f(1,(2)) yields the arguments 1 and (2).
			int num2 = 1;
			while (!parser.IsAtEnd())
			{
				if (parser.Peek() == ',' && num2 == 1)
				{
					list.Add(ParseArgument(parser, num));
					num = parser.GetPosition() + 1;
				}
				if (parser.Peek() == ')')
				{
					num2--;
					if (num2 == 0)
					{
						list.Add(ParseArgument(parser, num));
						break;
					}
				}
				else if (parser.Peek() == '(')
				{
					num2++;
				}
				parser.Advance();
			}
		}
		// Also reached when the text ends before the closing ')'.
		if (parser.Peek() != ')')
		{
			throw new EvalException(missingParenthesisMessage, parser.GetPosition());
		}
		parser.Advance();
		return list;
	}

	protected double ParseArgument(TextScanner2 parser, int cursor)
	{
		double result = default(double);
		string text = string.Empty;
		try
		{
			string text2 = parser.Substring(cursor, parser.GetPosition());
			text = text2;
			double num = Evaluate(text);
			result = num;
		}
		catch (EvalException ex)
		{
			// The nested Evaluate sees only the substring, so cursor is added to the csuk value
			// and stored back through csul before rethrowing.
			ex.csul(ex.csuk() + cursor);
			throw ex;
		}
		return result;
	}

	protected double ResolveVariable(string var_name, int cursor)
	{
		// Same contract as CallFunction, but without the NotSupported status.
		double eval_result = 0.0;
		ValueKind4 status = ValueKind4.Error;
		VariableResolveHandler resolver = variableResolver;
		if (resolver != null)
		{
			ValueEventArgs2 args = new ValueEventArgs2();
			args.SetLabel(var_name);
			args.SetAmount(eval_result);
			args.SetKind(ValueKind4.NoError);
			resolver(this, args);
			eval_result = args.GetAmount();
			status = args.GetKind();
		}
		if (status == ValueKind4.Error)
		{
			throw new EvalException(string.Format(unknownVariableMessage, var_name), cursor);
		}
		return eval_result;
	}

	protected double EvaluatePostfix(List<string> tokens)
	{
		Stack<double> stack = new Stack<double>();
		foreach (string item in tokens)
		{
			if (TryParseDouble(item, out var number))
			{
				stack.Push(number);
				continue;
			}
			if (item == StringDecoder.DecodeString(312534427))
			{
				stack.Push(stack.Pop() + stack.Pop());
				continue;
			}
			if (item == StringDecoder.DecodeString(312717449))
			{
				// The first pop is the right operand, so with 8 pushed before 3 this branch pushes
				// 8 - 3 = 5. The division branch uses the same order.
				double num2 = stack.Pop();
				double num3 = stack.Pop();
				stack.Push(num3 - num2);
				continue;
			}
			if (item == StringDecoder.DecodeString(312690867))
			{
				stack.Push(stack.Pop() * stack.Pop());
				continue;
			}
			if (item == StringDecoder.DecodeString(312507021))
			{
				double num4 = stack.Pop();
				double num5 = stack.Pop();
				stack.Push(num5 / num4);
				continue;
			}
			if (item == StringDecoder.DecodeString(312534410))
			{
				stack.Push(-stack.Pop());
			}
		}
		// Empty or whitespace-only text yields 0. Division by zero gives infinity or NaN without
		// throwing.
		if (stack.Count <= 0)
		{
			return 0.0;
		}
		return stack.Pop();
	}

	/// <summary>
	/// Addition and subtraction rank 1, multiplication and division 2, and unary minus 10.
	/// Unmatched tokens get 0, so an incoming binary operator never pops them.
	/// </summary>
	protected int GetPrecedence(string token)
	{
		if (token == StringDecoder.DecodeString(312534427) || token == StringDecoder.DecodeString(312717449))
		{
			return 1;
		}
		if (token == StringDecoder.DecodeString(312690867) || token == StringDecoder.DecodeString(312507021))
		{
			return 2;
		}
		if (token == StringDecoder.DecodeString(312534419))
		{
			return 3;
		}
		if (token == StringDecoder.DecodeString(312534410))
		{
			return 10;
		}
		return 0;
	}

	/// <summary>
	/// Operand follows a number, name or ')'. Operator follows a binary operator. UnaryOperator
	/// follows a leading sign.
	/// </summary>
	private enum ParseState
	{
		None = 0,
		Operand = 1,
		Operator = 2,
		UnaryOperator = 3
	}

	public delegate void FunctionResolveHandler(object sender, PropertyValueArgs args);

	public delegate void VariableResolveHandler(object sender, ValueEventArgs2 args);
}
