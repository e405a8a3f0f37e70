/*
 * Wraps one Guid as a format identifier, fixed by the constructor and read through GetGuid; the
 * class also declares ten shared static instances.
 */
using System;

internal sealed class FormatId
{
	public static readonly FormatId Default;

	public static readonly FormatId KnownId02;

	public static readonly FormatId KnownId03;

	public static readonly FormatId KnownId04;

	public static readonly FormatId KnownId05;

	public static readonly FormatId KnownId06;

	public static readonly FormatId KnownId07;

	public static readonly FormatId KnownId08;

	public static readonly FormatId KnownId09;

	public static readonly FormatId KnownId10;

	/// <summary>
	/// Assigned only in the constructor.
	/// </summary>
	private Guid guid;

	public FormatId(Guid value)
	{
		guid = value;
	}

	public Guid GetGuid()
	{
		return guid;
	}
}
