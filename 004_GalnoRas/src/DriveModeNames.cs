/*
 * Holds a static table that maps integer drive-mode codes to readable names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

internal sealed class DriveModeNames : EnumValueInterpreter3<int>
{
	/// <summary>
	/// Keys are not contiguous: 7 has no entry, so looking it up finds no name here.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> names = new Dictionary<int, string>
	{
		{
			0,
			"Single"
		},
		{
			1,
			"Continuous"
		},
		{
			2,
			"Movie"
		},
		{
			3,
			"Continuous, Speed Priority"
		},
		{
			4,
			"Continuous, Low"
		},
		{
			5,
			"Continuous, High"
		},
		{
			6,
			"Silent Single"
		},
		{
			8,
			"Continuous, High+"
		},
		{
			9,
			"Single, Silent"
		},
		{
			10,
			"Continuous, Silent"
		}
	};
}
