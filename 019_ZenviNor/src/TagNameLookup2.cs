/*
 * Maps integer codes to fixed names in a static table that is built once. GetTypeName-style
 * lookups go through GetTagName, which returns the name for a known code or null otherwise.
 */
using System.Collections.Generic;

internal sealed class TagNameLookup2
{
	private static Dictionary<int, string> tagNames;

	static TagNameLookup2()
	{
		// Several codes share a name; for example 5, 16901 and 31402 all map to "excel", so names
		// cannot be mapped back to one code. Each code must be distinct, or Add throws during type
		// initialisation.
		tagNames = new Dictionary<int, string>();
		tagNames.Add(0, "Undefined");
		tagNames.Add(3, "NotApplicable");
		tagNames.Add(4, "NotDetermined");
		tagNames.Add(5, "excel");
		tagNames.Add(52, "No information");
		tagNames.Add(4362, "ConceptualModel");
		tagNames.Add(4168, "PlanningMeasure");
		tagNames.Add(16602, "ConstructionMaterialResource");
		tagNames.Add(4113, "Calculated");
		tagNames.Add(4101, "Approved");
		tagNames.Add(4140, "InUse");
		tagNames.Add(4116, "Classified");
		tagNames.Add(4099, "NotApplicable");
		tagNames.Add(4197, "NOTDEFINED");
		tagNames.Add(48, "EXCLUDEDELEMENT");
		tagNames.Add(4102, "AspProjectData");
		tagNames.Add(4297, "ForApproval");
		tagNames.Add(16901, "excel");
		tagNames.Add(16686, "AggregatesAndConcreteMixResource");
		tagNames.Add(4148, "No information");
		tagNames.Add(31402, "excel");
	}

	public static string GetTagName(int code)
	{
		// An unknown code such as 1 yields null rather than an exception.
		if (tagNames.ContainsKey(code))
		{
			return tagNames[code];
		}
		return null;
	}
}
