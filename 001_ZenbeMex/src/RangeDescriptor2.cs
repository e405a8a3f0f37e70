/*
 * Mutable descriptor in one of three forms, told apart by IsSingle and IsRange: a single gvx
 * value, a left/top/right/bottom box, or a start/end/length span.
 */
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed class RangeDescriptor2
{
	public gvx ObjectValue;
	
	public bool IsSingle;
	
	public bool IsRange;
	
	public int Kind;
	
	public int Left;
	
	public int Top;
	
	public int Right;
	
	public int Bottom;
	
	public int Start;
	
	public int End;
	
	public int Length;
	
	public RangeDescriptor2(int kind, gvx value)
	{
		IsSingle = true; 
		IsRange = false; 
		Kind = kind; 
		ObjectValue = value; 
	}

	public RangeDescriptor2(int kind, int left, int top, int right, int bottom)
	{
		IsSingle = false; 
		Kind = kind; 
		Left = left; 
		Top = top; 
		Right = right; 
		Bottom = bottom; 
		IsRange = true; 
	}

	/// <summary>
	/// Leaves IsRange false, which makes ToString choose the Region form.
	/// </summary>
	public RangeDescriptor2(int kind, int start, int end, int length)
	{
		IsSingle = false; 
		Kind = kind; 
		Start = start; 
		End = end; 
		Length = length; 
	}

	public override string ToString()
	{
		// IsSingle is checked first. For example, new RangeDescriptor2(3, 1, 2, 3, 4) prints
		// "Clip: 3 1, 2 3, 4", and a null ObjectValue prints "Text: ".
		if (IsSingle)
		{
			return "Text: " + ObjectValue?.ToString(); 
		}
		else if (IsRange)
		{
			return "Clip: " + Kind.ToString() + " " + Left.ToString() + ", " + Top.ToString() + " " + Right.ToString() + ", " + Bottom.ToString(); 
		}
		else
		{
			return "Region: " + Kind.ToString() + " " + Start.ToString() + ", " + End.ToString() + " " + Length.ToString(); 
		}
	} 
}
