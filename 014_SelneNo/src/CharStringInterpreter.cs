/*
 * Turns a Type 1 charstring into an executable PostScript procedure. Interpret wraps the bytes in
 * a KeyedReadStream using lenIV, and ExecuteCharString reads byte codes: 0–31 become commands or
 * operand handling, and larger codes become integers appended to tokens, which doubles as the
 * operand stack for PopInt. Subroutine calls swap in the subroutine's stream and recurse into the
 * same tokens list. BuildProcedure then closes and parses the tokens, and values that
 * other-subroutine calls left on the shared operand stack are popped before returning.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed partial class CharStringInterpreter
{
	private readonly PostScriptContext context;

	private int currentPointX;

	private int currentPointY;

	private Stream stream;

	/// <summary>
	/// Numbers and commands in read order; the numeric entries are also the operands taken by
	/// PopInt and RemoveTokens.
	/// </summary>
	private List<object> tokens;

	private int subroutineDepth;

	private Stack<RecordContext> callStack;

	private int sideBearingX;

	private int sideBearingY;

	private int widthX;

	private int widthY;

	private readonly List<object> output;

	private readonly PropertyDictionary properties;

	private readonly ArrayValue subroutines;

	private readonly ArrayValue otherSubroutines;

	private readonly int reservedValue;

	private readonly int lenIV;

	private static int sharedCounter;

	// The Type 1 font format limits subroutine nesting to 10 levels.
	private const int MaxSubroutineDepth = 10;

	private ObjectStack GetOperands()
	{
		return context.Operands;
	}

	private List<object> GetOutput()
	{
		return output;
	}

	private void SetOutput(List<object> source)
	{
		output.Clear();
		if (source != null)
		{
			output.AddRange(source);
		}
	}

	public BoundedText Interpret(ByteSegment2 charString, string name)
	{
		ObjectStack operands = GetOperands();
		// Depth before execution, so anything pushed by other-subroutine calls can be popped
		// afterwards.
		int count = operands.Count;
		callStack = new Stack<RecordContext>();
		subroutineDepth = 0;
		tokens = new List<object> { new TextHolder(StringDecoder.DecodeString(312945026)) };
		stream = new KeyedReadStream(charString, 4330, lenIV);
		List<object> result = ExecuteCharString();
		if (count < operands.Count)
		{
			int excess = operands.Count - count;
			for (int i = 0; i < excess; i++)
			{
				operands.Pop();
			}
		}
		return new OffsetText(BuildProcedure(result), sideBearingX, widthX, name);
	}

	internal List<object> ExecuteCharString()
	{
		currentPointY = 0;
		currentPointX = 0;
		bool finished = false;
		do
		{
			int code = stream.ReadByte();
			// Only end of stream ends the loop; codes 0–31 without a case, such as 11, are
			// skipped.
			if (code < 0)
			{
				finished = true;
			}
			else if (code >= 0 && code <= 31)
			{
				switch (code)
				{
				// Escape code: the next byte picks the operator.
				case 12:
					switch (stream.ReadByte())
					{
					case 6:
						bgsa();
						break;
					case 7:
						SetSideBearingAndWidth();
						break;
					case 0:
						RemoveTokens(0);
						break;
					case 2:
					case 1:
						// Escaped codes 1 and 2 drop their six operands so none reach the output.
						RemoveTokens(6);
						break;
					case 33:
						SetCurrentPoint();
						break;
					case 16:
						CallOtherSubroutine();
						break;
					case 17:
						PushFromOperands();
						break;
					case 12:
						Divide();
						break;
					}
					break;
				case 5:
					AddCommand(StringDecoder.DecodeString(312944945));
					break;
				case 6:
					AddCommand(StringDecoder.DecodeString(312646221));
					break;
				case 7:
					AddCommand(StringDecoder.DecodeString(312646277));
					break;
				case 8:
					AddCommand(StringDecoder.DecodeString(312646261));
					break;
				case 9:
					AddCommand(StringDecoder.DecodeString(312944928));
					break;
				case 4:
					AddCommand(StringDecoder.DecodeString(312646387));
					break;
				case 30:
					AddCommand(StringDecoder.DecodeString(312646165));
					break;
				case 31:
					AddCommand(StringDecoder.DecodeString(312646197));
					break;
				case 21:
					AddCommand(StringDecoder.DecodeString(312944832));
					break;
				case 22:
					AddCommand(StringDecoder.DecodeString(312646225));
					break;
				case 13:
					SetHorizontalSideBearingAndWidth();
					break;
				case 14:
					AddCommand(StringDecoder.DecodeString(312944942));
					break;
				case 10:
					CallSubroutine();
					break;
				case 1:
					RemoveTokens(2);
					break;
				case 3:
					RemoveTokens(2);
					break;
				}
			}
			else
			{
				int number = ReadNumber(code);
				PushNumber(number);
			}
		}
		while (!finished);
		SetOutput(tokens);
		return GetOutput();
	}

	/// <summary>
	/// Makes the list end with the two closing tokens, appending whichever is missing, then adds a
	/// final token and parses every non-BaseValue entry into a datum. Lists with fewer than two
	/// items only get the final token, and the list passed in is changed in place.
	/// </summary>
	private static ArrayValue BuildProcedure(List<object> items)
	{
		int count = items.Count;
		if (count >= 2)
		{
			if (items[count - 1].ToString() == StringDecoder.DecodeString(312944942))
			{
				if (items[count - 2].ToString() != StringDecoder.DecodeString(312944928))
				{
					items.Add(StringDecoder.DecodeString(312944928));
				}
			}
			else
			{
				if (items[count - 2].ToString() != StringDecoder.DecodeString(312944928))
				{
					items.Add(StringDecoder.DecodeString(312944928));
				}
				items.Add(StringDecoder.DecodeString(312944942));
			}
		}
		items.Add(StringDecoder.DecodeString(312944851));
		for (int i = 0; i < items.Count; i++)
		{
			object item = items[i];
			if (!(item is BaseValue))
			{
				item = ExpressionParser3.ParseDatum(item.ToString());
			}
			items[i] = item;
		}
		return new ArrayValue(items) { IsExecutable = true };
	}

	/// <summary>
	/// Type 1 number encoding, e.g. 139 gives 0 and 32 gives -107; 247 followed by 0 gives 108; 251
	/// followed by 0 gives -108; 255 reads a 4-byte big-endian integer.
	/// </summary>
	private int ReadNumber(int code)
	{
		if (code >= 32 && code <= 246)
		{
			return code - 139;
		}
		if (code >= 247 && code <= 250)
		{
			int num = stream.ReadByte();
			return (code - 247) * 256 + num + 108;
		}
		if (code >= 251 && code <= 254)
		{
			int num2 = stream.ReadByte();
			return -((code - 251) * 256) - num2 - 108;
		}
		return (stream.ReadByte() << 24) + (stream.ReadByte() << 16) + (stream.ReadByte() << 8) + stream.ReadByte();
	}

	private void AddCommand(string name)
	{
		tokens.Add(new NamedCommand(name, true, false));
	}

	private void PushNumber(int value)
	{
		tokens.Add(value);
	}

	/// <summary>
	/// Removes from the end; asking for more than the list holds throws from RemoveAt.
	/// </summary>
	private void RemoveTokens(int count)
	{
		for (int i = 0; i < count; i++)
		{
			tokens.RemoveAt(tokens.Count - 1);
		}
	}

	private int PopInt()
	{
		object value = tokens[tokens.Count - 1];
		tokens.RemoveAt(tokens.Count - 1);
		return Convert.ToInt32(value);
	}

	private void SetHorizontalSideBearingAndWidth()
	{
		widthY = 0;
		widthX = PopInt();
		sideBearingY = 0;
		sideBearingX = PopInt();
		AddSideBearingMove();
	}

	/// <summary>
	/// The operands were pushed as sbx, sby, wx, wy, so they pop in reverse order.
	/// </summary>
	private void SetSideBearingAndWidth()
	{
		widthY = PopInt();
		widthX = PopInt();
		sideBearingY = PopInt();
		sideBearingX = PopInt();
		AddSideBearingMove();
	}

	private void Divide()
	{
		int divisor = PopInt();
		int dividend = PopInt();
		// 0/0 yields 0 and any other zero divisor throws; division truncates toward zero, so -7/2
		// gives -3.
		if (divisor == 0)
		{
			if (dividend != 0)
			{
				throw new Exception(StringDecoder.DecodeString(312944865));
			}
			PushNumber(0);
			return;
		}
		int quotient = dividend / divisor;
		PushNumber(quotient);
	}

	/// <summary>
	/// Appends a move to the side bearing with y fixed at 0, even after SetSideBearingAndWidth has
	/// set sideBearingY.
	/// </summary>
	private void AddSideBearingMove()
	{
		tokens.Add(sideBearingX);
		tokens.Add(0);
		tokens.Add(StringDecoder.DecodeString(312944777));
	}

	private void SetCurrentPoint()
	{
		currentPointY = PopInt();
		currentPointX = PopInt();
	}

	/// <summary>
	/// The index must be non-negative and nesting below 10. The subroutine reads from its own keyed
	/// stream but appends to the shared tokens list, and the caller's stream is restored
	/// afterwards.
	/// </summary>
	private void CallSubroutine()
	{
		int index = PopInt();
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException(nameof(index));
		}
		if (subroutineDepth >= MaxSubroutineDepth)
		{
			throw new InvalidOperationException();
		}
		ByteSegment2 segment = (ByteSegment2)subroutines[index];
		callStack.Push(new RecordContext(tokens, stream, subroutineDepth));
		stream = new KeyedReadStream(new SegmentStream(segment), 4330, lenIV);
		subroutineDepth++;
		ExecuteCharString();
		RecordContext saved = callStack.Pop();
		stream = saved.GetStream();
		subroutineDepth--;
	}

	private void CallOtherSubroutine()
	{
		int index = PopInt();
		int count = PopInt();
		object subroutine = otherSubroutines[index];
		try
		{
			// Moves count values from tokens to the PostScript operand stack, so the last token
			// pushed ends up deepest: tokens ending a, b push b, then a.
			for (int i = 0; i < count; i++)
			{
				int value = PopInt();
				GetOperands().Push(value);
			}
		}
		catch (Exception)
		{
		}
		if (subroutine != null)
		{
			// Runs a copy of the stored procedure, marked non-executable, through the context's
			// interpreter.
			ArrayValue procedure = new ArrayValue(subroutine as ArrayValue) { IsExecutable = false };
			context.Interpreter.bgtk(procedure, false);
		}
	}

	private void PushFromOperands()
	{
		int value = GetOperands().amvu();
		tokens.Add(value);
	}
}
