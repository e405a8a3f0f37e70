/*
 * Plain holder pairing a BrushData with a BrushType through getters and setters that do no checks.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

internal sealed class SlotHolder : ContextHolder7
{
	private BrushData primary;

	private BrushType secondary;

	public BrushData GetPrimary()
	{
		return primary;
	}

	public void SetPrimary(BrushData value)
	{
		primary = value;
	}

	public BrushType GetSecondary()
	{
		return secondary;
	}

	public void SetSecondary(BrushType value)
	{
		secondary = value;
	}
}
