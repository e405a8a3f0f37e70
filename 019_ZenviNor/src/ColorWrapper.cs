/*
 * Serializable ScalarBase value holding one Color, given at construction and replaceable through
 * SetFillColor.
 */
using System;
using ZenviNor;

[Serializable]
internal sealed class ColorWrapper : ScalarBase
{
	private Color fillColor;

	public ColorWrapper(Color color)
	{
		fillColor = color;
	}

	public Color GetFillColor()
	{
		return fillColor;
	}

	public void SetFillColor(Color color)
	{
		fillColor = color;
	}
}
