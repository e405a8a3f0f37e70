using System;

/// <summary>
/// The attribute is applied to its own class.
/// </summary>
[MarkerAttribute3]
internal sealed class MarkerAttribute3 : Attribute
{
	public MarkerAttribute3()
	{
	}
}
