/*
 * Answers the app domain's ResourceResolve event, but only for requests raised by this assembly,
 * by mapping the requested resource name to an entry that loads the matching assembly. The
 * name-to-entry table is built once, on first use, from one string taken from StringTable and
 * split into groups. A thread-static flag makes any nested resolve request on the same thread
 * return null while a lookup runs. Nothing is answered until RegisterResolver has attached the
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

internal static partial class AssemblyResolver
{
	private sealed partial class AssemblyEntry
	{
		private readonly string name;

		private volatile Assembly assembly;

		internal AssemblyEntry(string name)
		{
			this.name = name;
		}
	}

	private static readonly Assembly ownAssembly;

	/// <summary>
	/// Assigned only after the dictionary is fully filled, so the unlocked check in EnsureEntries
	/// sees either null or a complete table.
	/// </summary>
	private static volatile Dictionary<string, AssemblyEntry> entries;

	/// <summary>
	/// Per thread, so one thread's lookup does not block resolution on other threads.
	/// </summary>
	[ThreadStatic]
	private static bool resolving;

	static AssemblyResolver()
	{
		ownAssembly = typeof(AssemblyResolver).Assembly;
	}

	internal static void RegisterResolver()
	{
		AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
	{
		// Returning null leaves requests from other assemblies to other handlers.
		if ((object)args.RequestingAssembly != ownAssembly)
		{
			return null;
		}
		if (resolving)
		{
			return null;
		}
		return Resolve(args.Name);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static Assembly Resolve(string resourceName)
	{
		resolving = true;
		try
		{
			EnsureEntries();
			// An unknown name yields null rather than throwing, so the runtime carries on with its
			// other handlers.
			if (!entries.TryGetValue(resourceName, out var entry))
			{
				return null;
			}
			return entry.Load();
		}
		finally
		{
			resolving = false;
		}
	}

	private static void EnsureEntries()
	{
		if (entries != null)
		{
			return;
		}
		// Double-checked: the second null test stops two threads that both saw null from building
		// the table twice.
		lock (ownAssembly)
		{
			if (entries == null)
			{
				string text = StringTable.buhs(-1669954356);
				// Groups are split on ':' and parts on '|', and the first part names the entry;
				// for example "A|x|y:B|z" maps x and y to one entry and z to another.
				string[] groups = text.Split(':');
				Dictionary<string, AssemblyEntry> dictionary = new Dictionary<string, AssemblyEntry>(27, StringComparer.Ordinal);
				int i = 0;
				for (int groupCount = groups.Length; i < groupCount; i++)
				{
					string group = groups[i];
					string[] parts = group.Split('|');
					AssemblyEntry entry = new AssemblyEntry(parts[0]);
					int j = 1;
					int partCount = parts.Length;
					while (j != partCount)
					{
						string key = parts[j];
						// A key that appears twice makes Add throw, which leaves entries null, so
						// the next call tries again.
						dictionary.Add(key, entry);
						j++;
					}
				}
				entries = dictionary;
			}
		}
	}
}
