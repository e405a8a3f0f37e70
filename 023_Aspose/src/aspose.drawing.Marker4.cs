/*
 * Wraps a fixed name that ToString returns; only the six static factories create instances. Each
 * call makes a new object, and without an Equals override two markers compare by reference.
 */
using System;

internal sealed class Marker4
{
	private readonly string name;

	private Marker4(string name)
	{
		// An empty name throws ArgumentNullException as well, not ArgumentException.
		if (string.IsNullOrEmpty(name))
		{
			throw new ArgumentNullException(nameof(name));
		}
		this.name = name;
	}

	public static Marker4 PrimaryMarker()
	{
		return new Marker4("averageRGB");
	}

	public static Marker4 SecondaryMarker()
	{
		return new Marker4("median");
	}

	public static Marker4 TertiaryMarker()
	{
		return new Marker4("octree");
	}

	public static Marker4 QuaternaryMarker()
	{
		return new Marker4("uniformRGB");
	}

	public static Marker4 QuinaryMarker()
	{
		return new Marker4("web");
	}

	public static Marker4 SenaryMarker()
	{
		return new Marker4("wu");
	}

	public override string ToString()
	{
		return this.name;
	}
}
