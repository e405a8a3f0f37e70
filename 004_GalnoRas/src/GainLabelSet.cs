/*
 * Maps integer gain-control codes 0 to 4 to display labels, from none through low or high gain up
 * and down.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class GainLabelSet : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Codes outside 0 to 4 have no entry here.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
		{
				{
					0,
					"None"
				},
				{
					1,
					"Low gain up"
				},
				{
					2,
					"High gain up"
				},
				{
					3,
					"Low gain down"
				},
				{
					4,
					"High gain down"
				}
		};
}
