/*
 * Finds STL interpreter strategies by reflection: it scans the executing assembly plus each file
 * matching the mask in the given folder that loads successfully. Every concrete type implementing
 * IStlInterpreterStrategy is created through its parameterless constructor. The instances are
 * returned sorted by ParameterCount, highest first. A failure while loading, scanning or creating
 * drops only that assembly or type, so the result may be empty but no exception escapes these
 * steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter;

internal sealed class StlInterpreterStrategyLoader : IStlStrategyProvider
{
    /// <summary>
    /// Loads the strategies.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="fileMask">The file mask.</param>
    /// <returns>
    /// The strategies found, those with the most parameters first.
    /// </returns>
    public IEnumerable<IStlInterpreterStrategy> LoadContent(string path, string fileMask)
    {
        var strategies = new List<IStlInterpreterStrategy>();

        var assemblies = new List<Assembly>();
        // If even the executing assembly can't be obtained, an empty list is returned instead of
        // throwing.
        try
        {
            assemblies.Add(Assembly.GetExecutingAssembly());
        }
        catch (Exception e)
        {
            return strategies;
        }

        // A missing folder is not an error; then only the executing assembly is scanned.
        if (Directory.Exists(path))
        {
            foreach (var file in Directory.GetFiles(path, fileMask))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (Exception e)
                {
                    continue;
                }

                if (assembly != null)
                {
                    assemblies.Add(assembly);
                }
            }
        }

        foreach (var assembly in assemblies)
        {
            var scanTypes = new List<Type>();
            try
            {
                // GetTypes throws when some types can't be loaded, and the whole assembly is
                // skipped in that case, including its loadable types.
                scanTypes.AddRange(assembly.GetTypes());
            }
            catch (Exception e)
            {
                continue;
            }

            foreach (var type in scanTypes)
            {
                // The interface is matched by full name, so a type bound to another copy of the
                // same-named contract passes here but fails the cast below, which the catch
                // absorbs.
                if (!type.IsAbstract && !type.IsInterface && type.GetInterface(typeof(IStlInterpreterStrategy).FullName) != null)
                {
                    IStlInterpreterStrategy strategy;
                    try
                    {
                        // Needs a public parameterless constructor; types without one throw and
                        // are skipped.
                        strategy = (IStlInterpreterStrategy)Activator.CreateInstance(type);
                    }
                    catch (Exception e)
                    {
                        continue;
                    }

                    if (strategy != null)
                    {
                        strategies.Add(strategy);
                    }
                }
            }
        }

        // Sorts in descending order, so counts 1, 3, 2 come out as 3, 2, 1; List.Sort is unstable,
        // so equal counts keep no guaranteed order.
        strategies.Sort((a, b) => b.ParameterCount.CompareTo(a.ParameterCount));

        return strategies;
    }
}
