/*
 * Loads two assemblies from the application base directory once, in the static constructor, with
 * file names from StringTable2, and finds types in them by adding a looked-up prefix to the
 * requested name. If a type is not found, a TypeLoadException is thrown instead of null being
 * returned.
 */
using System;
using System.IO;
using System.Reflection;

internal static class AssemblyTypeLoader
{
	private static readonly Assembly primaryAssembly;

	private static readonly Assembly secondaryAssembly;

	static AssemblyTypeLoader()
	{
		primaryAssembly = LoadAssembly(StringTable2.Lookup(-2077085751));
		secondaryAssembly = LoadAssembly(StringTable2.Lookup(-2077086183));
	}

	internal static Type ResolvePrimaryType(string typeName)
	{
		return GetTypeOrThrow(primaryAssembly, StringTable2.Lookup(-2077086155) + typeName);
	}

	internal static Type ResolveSecondaryType(string typeName)
	{
		return GetTypeOrThrow(secondaryAssembly, StringTable2.Lookup(-2077086144) + typeName);
	}

	private static Assembly LoadAssembly(string fileName)
	{
		return Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName));
	}

	private static Type GetTypeOrThrow(Assembly assembly, string fullName)
	{
		// Assembly.GetType returns null for an unknown name. The ?? operator turns that into an
		// exception whose message holds the full name between two looked-up fragments.
		return assembly.GetType(fullName) ?? throw new TypeLoadException(StringTable2.Lookup(-2077086049) + fullName + StringTable2.Lookup(-2076844885));
	}
}
