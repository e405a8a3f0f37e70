using System.Collections.Generic;

/// <summary>
/// Descriptions of aperture stop set and compensation combinations
/// </summary>
internal sealed class StopSetDescriptions : EnumValueInterpreter3<int>
{
	/// <summary>
	/// List of aperture EV compensations
	/// </summary>
	private static readonly Dictionary<int, string> descriptions = new Dictionary<int, string>
	                                                       	{
	                                                       		{ 0, "1/3-stop set, 1/3-stop comp." },
	                                                       		{ 1, "1-stop set, 1/3-stop comp." },
	                                                       		{ 2, "1/2-stop set, 1/2-stop comp." }
	                                                       	};
}
