/*
 * Lists an assembly's manifest resource names. For the assembly holding this class, it also
 * appends the names from one '|'-separated pooled string.
 */
using System.Reflection;

internal static class ManifestResources
{
	private static readonly Assembly ownAssembly;

	static ManifestResources()
	{
		ownAssembly = typeof(ManifestResources).Assembly;
	}

	private static string[] CollectNames(Assembly assembly)
	{
		string[] manifestResourceNames = assembly.GetManifestResourceNames();
		if ((object)assembly != (object)ownAssembly)
		{
			return manifestResourceNames;
		}
		string value = StringPool.Lookup(-188452402);
		string[] extraNames = value.Split('|');
		int count = manifestResourceNames.Length;
		int extraCount = extraNames.Length;
		// Resize keeps the existing names at the front, so the extra names follow them in their
		// split order.
		System.Array.Resize(ref manifestResourceNames, count + extraCount);
		for (int i = 0; i < extraCount; i++)
		{
			manifestResourceNames[count + i] = extraNames[i];
		}
		return manifestResourceNames;
	}

	internal static string[] GetResourceNames(Assembly assembly)
	{
		return CollectNames(assembly);
	}
}
