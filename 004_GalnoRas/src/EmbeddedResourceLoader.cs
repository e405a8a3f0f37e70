using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

static partial class EmbeddedResourceLoader
{
	static readonly Assembly declaringAssembly;
	
	/// <summary>
	/// volatile so that the dictionary published inside the lock is visible to the unlocked first
	/// check.
	/// </summary>
	static volatile Dictionary<string, ResourceAssemblyEntry> resourceEntries;
	
	/// <summary>
	/// Per-thread guard: if resolution raises ResourceResolve again on this thread, the handler
	/// returns null instead of recursing.
	/// </summary>
	[ThreadStatic]
	static bool isInTryingToResolveResource;
	
	static EmbeddedResourceLoader()
	{
		declaringAssembly = typeof(EmbeddedResourceLoader).Assembly;
	}
	
	internal static void HookResourceResolve()
	{
		AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(AssemblyResolver);
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	static Assembly AssemblyResolver(object sender, ResolveEventArgs e)
	{
		// Only requests from this assembly are handled. Others get null so that other handlers can
		// answer.
		if (e.RequestingAssembly != declaringAssembly)
			return null;
		if (isInTryingToResolveResource)
			return null;
		return AssemblyFromResource(e.Name);
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	static Assembly AssemblyFromResource(string name)
	{
		try
		{
			isInTryingToResolveResource = true;
			EnsureResourceDictionaryInitialized();
			ResourceAssemblyEntry value;
			Assembly assembly;
			// An unknown name yields null, leaving resolution to other handlers.
			if (!resourceEntries.TryGetValue(name, out value))
			{
				assembly = null;
			}
			else
			{
				assembly = value.LoadAssembly();
			}
			return assembly;
		}
		finally
		{
			// Cleared in finally so that a throwing load does not leave this thread's resolution
			// disabled.
			isInTryingToResolveResource = false;
		}
	}
	
	static void EnsureResourceDictionaryInitialized()
	{
		if (resourceEntries != null)
			return;
		lock (declaringAssembly)
		{
			if (resourceEntries != null)
				return;
			// Groups are separated by ':'. Within a group, the first '|' field names the resource
			// assembly and every later field is a resource name mapped to that single shared
			// entry.
			string[] array = "GalnoRas.Total.Resources.YR2UP2K04WX, PublicKeyToken=716fcc553a201e56|GalnoRas.Metadata.DocumentTypes.xml|GalnoRas.Metadata.MetadataTypes.xml|GalnoRas.Parser.template.dtd|GalnoRas.Search.Dictionaries.Synonyms.EnglishSynonyms.txt|GalnoRas.Search.Dictionaries.Homophones.AmericanEnglishHomophones.txt|GalnoRas.Search.Dictionaries.KeyboardLayouts.Layouts.dat|GalnoRas.Search.Dictionaries.SpellChecker.Data.HuffmanEncodedDictionary646042510-freq-8.dat:GalnoRas.Total.Resources.GVPFDKGWBTY, PublicKeyToken=716fcc553a201e56|GalnoRas.Viewer.Domain.Documents.Archives.ArchiveResources.resources:GalnoRas.Total.Resources.CP13FK414O3, PublicKeyToken=716fcc553a201e56|GalnoRas.Viewer.Resources.ARIAL.TTF|GalnoRas.Viewer.Resources.Roboto-Regular.ttf:GalnoRas.Total.Resources.S01QLXXWMEJ, PublicKeyToken=716fcc553a201e56|GalnoRas.Foundation.Internal.License.Aspose.Venture.lic.xml|GalnoRas.Foundation.Internal.License.Aspose.Total.lic.xml|GalnoRas.Search.GalnoRas.Parser.lic|GalnoRas.Search.GalnoRas.Metadata.lic|GalnoRas.Assembly.Resources.GalnoRas.BlackList.xml|GalnoRas.Assembly.Resources.Cyvarex.BlackList.xml|GalnoRas.Foundation.Internal.License.GalnoRas.License.BlackList.xml|GalnoRas.Foundation.Internal.License.Cyvarex.License.BlackList.xml".Split(new char[1] {
				':'
			});
			int count = array.Length;
			// Ordinal keys require an exact match. Add throws if a resource name appears twice.
			Dictionary<string, ResourceAssemblyEntry> dictionary = new Dictionary<string, ResourceAssemblyEntry>(18, StringComparer.Ordinal);
			for (int i = 0; i < count; i++)
			{
				string text = array[i];
				string[] parts = text.Split(new char[1] {
					'|'
				});
				ResourceAssemblyEntry value = new ResourceAssemblyEntry(parts[0]);
				int j = 1;
				for (int partCount = parts.Length; j != partCount; j++)
				{
					string key = parts[j];
					dictionary.Add(key, value);
				}
			}
			// Published only once fully built, so unlocked readers never see a partial map.
			resourceEntries = dictionary;
		}
	}
	
	sealed partial class ResourceAssemblyEntry
	{
		readonly string resourceName;
		volatile Assembly assembly;
		
		internal ResourceAssemblyEntry(string resourceName)
		{
			this.resourceName = resourceName;
		}
	}
}
