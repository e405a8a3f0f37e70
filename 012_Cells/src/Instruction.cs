/*
 * Holds one instruction: a kind code, up to three long operands and its text. The string
 * constructor splits the arguments on spaces. It looks up the first token in opCodes, takes the
 * operand count from operandCounts, and resolves each further token through
 * ShapeGeometry.ParseReference. ToSource runs the reverse path, turning the operands back into
 * names with GetNameOf.
 */
using System.Text;
using System.Collections;

internal sealed class Instruction
{
	internal ElementKind Kind;
	internal long FirstOperand;
	internal long SecondOperand;
	internal long ThirdOperand;
	internal string Text;
	internal bool IsResolved;
	private static string[] keywords;
	private static readonly OpCodeTable opCodes;
	private static readonly int[] operandCounts;
	
	internal Instruction(string functionName, string arguments, IDictionary externSheets, ArrayList defNames)
	{
		Text = functionName;
		int operandCount;
		ParseFields(arguments, externSheets, defNames, out Kind, out operandCount, out FirstOperand, out SecondOperand, out ThirdOperand);
	}
	
	internal Instruction(string functionName, ElementKind ptgType, long firstOperand, long secondOperand, long thirdOperand)
	{
		Text = functionName;
		Kind = ptgType;
		FirstOperand = firstOperand;
		SecondOperand = secondOperand;
		ThirdOperand = thirdOperand;
	}
	
	/// <summary>
	/// Stores the extra flag in IsResolved; the other constructors leave it false.
	/// </summary>
	internal Instruction(string functionName, ElementKind ptgType, long firstOperand, long secondOperand, long thirdOperand, bool hasSpace)
		: this(functionName, ptgType, firstOperand, secondOperand, thirdOperand)
	{
		IsResolved = hasSpace;
	}
	
	/// <summary>
	/// The opcode name is the text before the first space. The code is narrowed to a byte for the
	/// kind, but the full int indexes operandCounts. The first operand is always read. Operands
	/// beyond the count are set to 0, so "X a b" with a count of 2 yields a third operand of 0.
	/// </summary>
	internal static void ParseFields(string str, IDictionary externSheets, ArrayList defNames, out ElementKind ptgType, out int operandCount, out long firstOperand, out long secondOperand, out long thirdOperand)
	{
		int position = 0;
		int len = str.Length;
		while (position < len && str[position] != ' ')
		{
			position = position + 1;
		}
		int code = opCodes[str.Substring(0, position)];
		ptgType = (ElementKind) (byte) code;
		operandCount = operandCounts[code];
		firstOperand = ReadOperand(str, externSheets, defNames, ref position);
		if (operandCount > 1)
		{
			// Each read starts where the previous token ended; the position is copied because it
			// is passed by ref and advanced.
			int secondPosition = position;
			secondOperand = ReadOperand(str, externSheets, defNames, ref secondPosition);
			if (operandCount > 2)
			{
				int thirdPosition = secondPosition;
				thirdOperand = ReadOperand(str, externSheets, defNames, ref thirdPosition);
			}
			else
			{
				thirdOperand = 0L;
			}
		}
		else
		{
			thirdOperand = (secondOperand = 0L);
		}
	}
	
	/// <summary>
	/// Skips leading spaces, then takes characters up to the next space or the end, leaving
	/// position just past the token. If the string is exhausted, an empty token is passed to
	/// ParseReference.
	/// </summary>
	private static long ReadOperand(string str, IDictionary externSheets, ArrayList defNames, ref int position)
	{
		int length = str.Length;
		while (position < length && str[position] == ' ')
		{
			position = position + 1;
		}
		int start = position;
		while (position < length && str[position] != ' ')
		{
			position = position + 1;
		}
		return ShapeGeometry.ParseReference(str.Substring(start, position - start), externSheets, defNames);
	}
	
	public string GetText()
	{
		return this.Text;
	}
	
	/// <summary>
	/// The name, a space and the first operand are always written, and the second and third are
	/// added only when the operand count allows. The capacity of 32 is only the initial buffer
	/// size.
	/// </summary>
	internal string ToSource(Instruction[] externSheets, ConstantEntry[] defNames)
	{
		StringBuilder stringBuilder = new StringBuilder(32);
		stringBuilder.Append(opCodes.GetName((int) (byte) this.Kind));
		int operandCount = operandCounts[(int) (byte) this.Kind];
		stringBuilder.Append(' ');
		stringBuilder.Append(ShapeGeometry.GetNameOf(this.FirstOperand, externSheets, defNames));
		if (operandCount > 1)
		{
			stringBuilder.Append(' ');
			stringBuilder.Append(ShapeGeometry.GetNameOf(this.SecondOperand, externSheets, defNames));
			if (operandCount > 2)
			{
				stringBuilder.Append(' ');
				stringBuilder.Append(ShapeGeometry.GetNameOf(this.ThirdOperand, externSheets, defNames));
			}
		}
		return stringBuilder.ToString();
	}
}
