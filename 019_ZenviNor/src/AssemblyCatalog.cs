/*
 * Chooses which assemblies to scan, then maps each type to the attribute instance it carries.
 * FindAssemblies keeps at most one main assembly. It takes that from the preferred argument, from
 * the loaded assemblies, or from files in the executing assembly's folder, and can then append
 * loaded related assemblies matched by name prefix. GetAttributedTypes walks every type of a given
 * assembly list and collects those marked with one exact attribute type.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

internal sealed class AssemblyCatalog
{
    static String secondaryAssemblyName = ResourceStrings2.GetString(-923738396);
    static String primaryAssemblyName = ResourceStrings2.GetString(-923288779);
    static String[] relatedPrefixes = new string[] { ResourceStrings2.GetString(-923288779), ResourceStrings2.GetString(-923738374) };

    internal static IList<Assembly> FindAssemblies(bool includeRelated, Assembly preferred)
    {
        String location = Assembly.GetExecutingAssembly().Location;
        // An empty location means the executing assembly has no file on disk, so there is no
        // folder to search and it is returned alone.
        if (String.IsNullOrEmpty(location))
        {
            return new List<Assembly>() { Assembly.GetExecutingAssembly() };
        }

        List<Assembly> assemblies = new List<Assembly>();

        var targetName = primaryAssemblyName;
        var found = false;

        if (preferred != null)
        {
            assemblies.Add(preferred);
            found = true;
        }
        else
        {
            foreach (var loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (loaded.GetName().Name == targetName)
                {
                    found = true;
                    assemblies.Add(loaded);
                }
            }
        }

        // Files are matched by exact, case-sensitive name against the primary or secondary name
        // plus a suffix, and only those are loaded with LoadFrom; if none match, the list stays
        // empty here.
        if (!found)
        {
            var directory = new DirectoryInfo(Path.GetDirectoryName(location));
            var files = directory.GetFiles(ResourceStrings2.GetString(-923738415));
            foreach (var file in files)
            {
                if (file.Name == primaryAssemblyName + ResourceStrings2.GetString(-923738459)
                    || file.Name == secondaryAssemblyName + ResourceStrings2.GetString(-923738459))
                {
                    assemblies.Add(Assembly.LoadFrom(file.FullName));
                }
            }
        }

        // The comparer ranks an assembly whose name equals the primary name ahead of the others,
        // and the trim below keeps only the first entry.
        assemblies.Sort(delegate (Assembly left, Assembly right)
        {
            if (left.GetName().Name == targetName)
            {
                return -1;
            }
            return 1;
        });

        if (assemblies.Count > 1)
            assemblies.RemoveRange(1, assemblies.Count - 1);

        if (includeRelated)
        {
            var domainAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var candidate in domainAssemblies)
            {
                // A related assembly must start with one fixed prefix and also with one entry of
                // relatedPrefixes. The break stops it being added twice when several prefixes
                // match, and Contains skips the assembly already kept.
                if (candidate.GetName().Name.StartsWith(ResourceStrings2.GetString(-923338975)) && !assemblies.Contains(candidate))
                {
                    foreach (var prefix in relatedPrefixes)
                    {
                        if (candidate.GetName().Name.StartsWith(prefix))
                        {
                            assemblies.Add(candidate);
                            break;
                        }
                    }
                }
            }
        }

        return assemblies;
    }

    internal static IDictionary<Type, Attribute> GetAttributedTypes(Type attributeType, IList<Assembly> assemblies)
    {
        IDictionary<Type, Attribute> result = new Dictionary<Type, Attribute>();

        foreach (var assembly in assemblies)
        {
            var types = new List<Type>(assembly.GetTypes());

            foreach (var type in types)
            {
                // Only the exact attribute type counts, not subclasses, and break keeps the first
                // matching instance, so a type carrying several such attributes is added once.
                foreach (var attribute in type.GetCustomAttributes(false))
                {
                    if (attribute.GetType() == attributeType)
                    {
                        result.Add(type, attribute as Attribute);
                        break;
                    }
                }
            }
        }

        return result;
    }
}
