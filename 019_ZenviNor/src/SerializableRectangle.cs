/*
 * Wraps a RectangleF as serializable content tagged RectangleF. GetContent returns the stored
 * rectangle as an object.
 */
using System;
using System.Runtime.CompilerServices;
using ZenviNor;

[Serializable]
internal sealed class SerializableRectangle : ContentBase
{
	private RectangleF rectangle;

	public SerializableRectangle(RectangleF rectangle)
	{
		this.rectangle = rectangle;
	}

	[SpecialName]
	public override object GetContent()
	{
		return rectangle;
	}

	[SpecialName]
	public override ValueKind8 GetMetadata()
	{
		return ValueKind8.RectangleF;
	}
}
