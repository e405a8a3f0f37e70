/*
 * Wraps one RectangleF as ContentBase content, returned as an object and tagged with kind
 * ValueKind8.RectangleF.
 */
using ZenviNor;
using System;

[Serializable]
internal sealed class RectangleFHolder : ContentBase
{
	private RectangleF rectangle;

	public RectangleFHolder(RectangleF value)
	{
		rectangle = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override object GetContent()
	{
		return rectangle;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ValueKind8 GetMetadata()
	{
		return ValueKind8.RectangleF;
	}
}
