/*
 * Pops operands from the interpreter's operand stack and runs each one according to its runtime
 * type. Scope begin, end and exit are forwarded to the interpreter's ScopeExitHandler.
 */
using System;
using System.Collections.Generic;

internal sealed class StackOperatorBase : OperationBase
{
	public void ProcessOperand()
	{
		object rhs = GetOperands().Pop();
		// Executable segments run as source, and non-executable ones are pushed back. Arrays run
		// as tokens, overload sets are invoked, profile entries run as files, and anything else
		// runs as a one-item token list.
		switch (rhs)
		{
		case ByteSegment2 rhs1:
			ExecuteSegment(rhs1);
			return;
		case ArrayValue rhs1:
			ExecuteArray(rhs1);
			return;
		case OverloadSet rhs1:
			ExecuteOverloads(rhs1);
			return;
		case ColorProfileEntry rhs1:
			ExecuteFile(rhs1);
			return;
		}
		ExecuteValue(rhs);
	}

	public void ExecuteOperator()
	{
		object operand = GetOperands().Pop();
		// Entries and segments are wrapped in a KeyedReadStream with the fixed arguments shown
		// before being run as a file. Any other operand throws NotImplementedException naming its
		// type.
		if (operand is ColorProfileEntry entry)
		{
			ColorProfileEntry decrypted = new ColorProfileEntry(new KeyedReadStream(entry.TokenReader, 55665, 4), false);
			GetInterpreter().ProcessFile(decrypted);
			return;
		}
		if (operand is ByteSegment2 segment)
		{
			ColorProfileEntry decrypted = new ColorProfileEntry(new KeyedReadStream(new TokenReader(segment), 55665, 4), false);
			GetInterpreter().ProcessFile(decrypted);
			return;
		}
		throw new NotImplementedException(StringDecoder.DecodeString(312948911) + operand.GetType().Name);
	}

	public void BeginScope()
	{
		GetInterpreter().ScopeExitHandler.Begin();
	}

	public void EndScope()
	{
		GetInterpreter().ScopeExitHandler.End();
	}

	public void ExitScope()
	{
		GetInterpreter().ScopeExitHandler.Exit();
	}

	private void ExecuteSegment(ByteSegment2 segment)
	{
		if (segment.IsExecutable)
		{
			GetInterpreter().ProcessSource(segment);
			return;
		}
		GetOperands().Push(segment);
	}

	private void ExecuteArray(ArrayValue array)
	{
		GetInterpreter().ProcessTokens(array, false);
	}

	private void ExecuteOverloads(OverloadSet overloads)
	{
		overloads.Invoke();
	}

	private void ExecuteFile(ColorProfileEntry file)
	{
		GetInterpreter().ProcessFile(file);
	}

	private void ExecuteValue(object value)
	{
		List<object> list = new List<object>();
		list.Add(value);
		GetInterpreter().ProcessTokens(list, false);
	}
}
