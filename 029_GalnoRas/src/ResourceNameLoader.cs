/*
 * Lists an assembly's manifest resource names. For the assembly holding this class it also appends
 * extra names taken from a '|'-separated table string. Example: three manifest names plus two
 * extra names give an array of five, with the extras at indexes 3 and 4.
 */
using System;
using System.Reflection;

internal static class ResourceNameLoader
{
	private static readonly Assembly ownAssembly;

	static ResourceNameLoader()
	{
		ResourceNameLoader.ownAssembly = typeof(ResourceNameLoader).Assembly;
	}

	private static string[] CollectResourceNames(Assembly assembly)
	{
		string[] manifestResourceNames = assembly.GetManifestResourceNames();
		if (assembly != ResourceNameLoader.ownAssembly)
		{
			return manifestResourceNames;
		}
		string[] array = StringTable.Lookup(678714550).Split(new char[] { '|' });
		int num = manifestResourceNames.Length;
		int num2 = array.Length;
		Array.Resize<string>(ref manifestResourceNames, num + num2);
		for (int i = 0; i != num2; i++)
		{
			manifestResourceNames[num + i] = array[i];
		}
		return manifestResourceNames;
	}

	internal static string[] GetResourceNames(Assembly assembly)
	{
		return ResourceNameLoader.CollectResourceNames(assembly);
	}
}
