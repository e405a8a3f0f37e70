/*
 * Finds and starts the plugin for a component kind. Initialize maps the kind to a marker attribute
 * type. LoadPlugin looks for a type carrying that attribute, first in the assembly from
 * AssemblyCatalog.akqi and then in a companion assembly whose name is derived from this one. The
 * created plugin's Refresh is then run, and any failure is wrapped in ImageLoadException.
 */
using System;
using System.IO;
using System.Reflection;
using ZenviNor.CadExceptions;

internal static class PluginLoader
{
	/// <summary>
	/// Picks the first type in GetTypes order that declares the attribute itself, without inherited
	/// attributes. That type needs a public parameterless constructor and must derive from
	/// PluginBase, or the cast throws.
	/// </summary>
	private static bool TryCreatePlugin(Assembly assembly, Type attributeType, out PluginBase plugin)
	{
		plugin = null;
		foreach (Type text in assembly.GetTypes())
		{
			if (text.IsDefined(attributeType, false))
			{
				plugin = (PluginBase)Activator.CreateInstance(text);
				return true;
			}
		}
		return false;
	}

	private static PluginBase LoadPlugin(Type attributeType)
	{
		PluginBase plugin;
		if (!PluginLoader.TryCreatePlugin(AssemblyCatalog.akqi(false, null)[0], attributeType, out plugin))
		{
			Assembly assembly = null;
			string assemblyName = PluginLoader.GetPluginAssemblyName();
			// An already loaded assembly with the exact same full name is reused before
			// Assembly.Load is tried.
			foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (loaded.FullName.Equals(assemblyName))
				{
					assembly = loaded;
					break;
				}
			}
			if (assembly == null)
			{
				try
				{
					assembly = Assembly.Load(assemblyName);
				}
				catch (FileNotFoundException notFound)
				{
					throw new ImageLoadException(assemblyName + ResourceStrings2.GetString(-923557900), notFound);
				}
				catch (Exception ex)
				{
					throw new ImageLoadException(ex.Message, ex);
				}
			}
			if (!PluginLoader.TryCreatePlugin(assembly, attributeType, out plugin))
			{
				throw new ImageLoadException(ResourceStrings2.GetString(-923557952) + attributeType.FullName + ResourceStrings2.GetString(-923557974));
			}
		}
		return plugin;
	}

	public static void Initialize(ComponentKind kind)
	{
		PluginBase plugin;
		switch (kind)
		{
		case ComponentKind.Loaders:
			plugin = PluginLoader.LoadPlugin(typeof(LoaderPlugin));
			break;
		case ComponentKind.Exporters:
			plugin = PluginLoader.LoadPlugin(typeof(ExporterPlugin));
			break;
		case ComponentKind.Creators:
			plugin = PluginLoader.LoadPlugin(typeof(CreatorPlugin));
			break;
		case ComponentKind.ZaldeTorrawing:
			plugin = PluginLoader.LoadPlugin(typeof(DrawingPlugin));
			break;
		default:
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923558011));
		}
		try
		{
			plugin.Refresh();
		}
		catch (Exception innerException)
		{
			throw new ImageLoadException(ResourceStrings2.GetString(-923558006) + kind.ToString() + ResourceStrings2.GetString(-923558042), innerException);
		}
	}

	private static string GetPluginAssemblyName()
	{
		Assembly executingAssembly = Assembly.GetExecutingAssembly();
		// Replace swaps every occurrence of the simple name inside the full name, so version,
		// culture and key token stay those of the executing assembly.
		return executingAssembly.FullName.Replace(executingAssembly.GetName().Name, ResourceStrings2.GetString(-923288779));
	}
}
