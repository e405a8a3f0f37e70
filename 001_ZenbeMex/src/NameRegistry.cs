/*
 * Maps a fixed set of looked-up names, ignoring case, to StyleKinds keys and back, filled once in
 * the static constructor. Name lookups resolve the name through axvn, and a null key gives null.
 * GetItem returns ogb.ddgs(key) only for registered keys, and GetObject applies arln() to that
 * item. Unresolved names and unknown keys give null rather than an exception.
 */
using System;
using System.Collections.Generic;

internal static partial class NameRegistry
{
	private static readonly Dictionary<string, ResourceKey2> KeysByName;
	private static readonly Dictionary<ResourceKey2, string> NamesByKey;

	static NameRegistry()
	{
		// Names compare ordinally ignoring case, so two registrations differing only in case would
		// collide in Add.
		KeysByName = new Dictionary<string, ResourceKey2>(StringComparer.OrdinalIgnoreCase);
		NamesByKey = new Dictionary<ResourceKey2, string>();
		Register(StringTable2.Lookup(-2077941970), StyleKinds.boli);
		Register(StringTable2.Lookup(-2077941926), StyleKinds.bolq);
		Register(StringTable2.Lookup(-2077941930), StyleKinds.bolk);
		Register(StringTable2.Lookup(-2077941950), StyleKinds.boma);
		Register(StringTable2.Lookup(-2077941890), StyleKinds.bomc);
		Register(StringTable2.Lookup(-2077941910), StyleKinds.boky);
		Register(StringTable2.Lookup(-2077941914), StyleKinds.bolp);
		Register(StringTable2.Lookup(-2077941870), StyleKinds.bolj);
		Register(StringTable2.Lookup(-2077941874), StyleKinds.bolz);
		Register(StringTable2.Lookup(-2077941830), StyleKinds.bomb);
		Register(StringTable2.Lookup(-2077941834), StyleKinds.bomd);
		Register(StringTable2.Lookup(-2077941854), StyleKinds.bolw);
		Register(StringTable2.Lookup(-2077941794), StyleKinds.bome);
		Register(StringTable2.Lookup(-2077941814), StyleKinds.bolx);
		Register(StringTable2.Lookup(-2077941818), StyleKinds.boly);
	}

	private static void Register(string name, ResourceKey2 key)
	{
		// Every registered key must already resolve through ogb.ddgs. Otherwise the exception
		// aborts the static constructor, and any later use of the class fails with
		// TypeInitializationException.
		if (ogb.ddgs(key) == null)
		{
			throw new InvalidOperationException();
		}

		// Add throws on a duplicate name or key, which also fails type initialization.
		KeysByName.Add(name, key);
		NamesByKey.Add(key, name);
	}

	public static GradientFill2 GetObjectByName(string name)
	{
		ResourceKey2 key = axvn(name);
		if (key != null)
		{
			return GetObject(key);
		}

		return null;
	}

	public static DeferredResolverBase GetItemByName(string name)
	{
		ResourceKey2 key = axvn(name);
		if (key != null)
		{
			return GetItem(key);
		}

		return null;
	}

	public static GradientFill2 GetObject(ResourceKey2 key)
	{
		// The null-conditional call makes a missing item give null instead of throwing.
		return GetItem(key)?.arln();
	}

	public static DeferredResolverBase GetItem(ResourceKey2 key)
	{
		// Keys that were never registered give null even if ogb.ddgs could resolve them.
		if (!NamesByKey.ContainsKey(key))
		{
			return null;
		}

		return ogb.ddgs(key);
	}
}
