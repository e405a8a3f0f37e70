/*
 * Holds a static table, hidden from the debugger, that maps two uint codes to format display
 * names.
 */
using System.Collections.Generic;
using System.Diagnostics;

using System.Security.Cryptography;

internal sealed class FormatCatalog : EnumValueInterpreter3<uint>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<uint, string> formatNames = new Dictionary<uint, string>
	{
		{
			2415919104u,
			"Format 1"
		},
		{
			2684354560u,
			"Format 2"
		}
	};
}
