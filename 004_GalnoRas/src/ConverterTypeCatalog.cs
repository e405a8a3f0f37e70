using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using GalnoRas.Conversion;

/// <summary>
/// Static class for discovering the converter types of the Conversion library.
/// </summary>
internal static class ConverterTypeCatalog
{
    /// <summary>
    /// Reads the Conversion assembly as metadata only, so none of its code or type initializers
    /// run. Types named exactly typeFilter are selected and their nested "Extraction" type is
    /// returned. The entry is null where a type has no such nested type.
    /// </summary>
    private static List<Type> FilteringClassTypes(string typeFilter)
    {
        var assemblyLocation = typeof(Converter).Assembly.Location;
        
        // The runtime directory's DLLs plus the Conversion assembly let the resolver find the
        // framework assemblies that the inspected types reference.
        string[] fileEntries = Directory.GetFiles(RuntimeEnvironment.GetRuntimeDirectory(), "*.dll");

        List<String> assemblyPaths = new List<String>(fileEntries) {
        assemblyLocation };
        
        using (MetadataLoadContext context = new MetadataLoadContext(new PathAssemblyResolver(assemblyPaths)))
        {
            Assembly assembly = context.LoadFromAssemblyPath(assemblyLocation);
            Type[] types = assembly.GetTypes();
            List<Type> className = 
                types.Where(c=> c.Name.Equals(typeFilter)).Select(c=> c.GetNestedType("Extraction"))
                .Select(n => n == null ? null : typeof(Converter).Assembly.GetType(n.FullName)).ToList();
            return className;
        }            
    }

    /// <summary>
    /// Retrieves a <see cref="List{Type}"/> of classes within Conversion library.
    /// </summary>
    /// <returns>Returns a list of classes</returns>
    public static IEnumerable<Type> GetConversionTypes()
    {
        return FilteringClassTypes("Conversions");

    }

    /// <summary>
    /// Retrieves a <see cref="List{Type}"/> of classes within Conversion library
    /// where CanLoad is TRUE.
    /// </summary>
    /// <returns>Returns a list of classes</returns>
    public static IEnumerable<Type> GetLoadableTypes()
    {
        return FilteringClassTypes("CanLoad");
    }

    /// <summary>
    /// Retrieves a <see cref="List{Type}"/> of classes within Conversion library
    /// where CanBuild is TRUE.
    /// </summary>
    /// <returns>Returns a list of classes</returns>
    public static IEnumerable<Type> GetBuildableTypes()
    {
        return FilteringClassTypes("CanBuild");
    }

    /// <summary>
    /// Retrieves a <see cref="List{Type}"/> of classes within Conversion library
    /// where CanSaveTo is TRUE.
    /// </summary>
    /// <returns>Returns a list of classes</returns>
    public static IEnumerable<Type> GetSaveableTypes()
    {
        return FilteringClassTypes("CanSaveTo");
    }

    /// <summary>
    /// Retrieves a <see cref="List{Type}"/> of classes within Conversion library
    /// that implement the CanSaveTo interface.
    /// </summary>
    /// <returns>Returns a list of classes</returns>
    public static IEnumerable<Type> GetAssemblyConverterTypes()
    {
        var locationConvert = typeof(Converter).Assembly.Location;
        IEnumerable<Type> className;
        string[] fileEntries = Directory.GetFiles(RuntimeEnvironment.GetRuntimeDirectory(), "*.dll");
        List<String> assemblyPaths = new List<String>(fileEntries) {
        locationConvert };
        using (MetadataLoadContext context = new MetadataLoadContext(new PathAssemblyResolver(assemblyPaths)))
        {
            Assembly assembly = context.LoadFromAssemblyPath(locationConvert);
            Type[] types = assembly.GetTypes();
            // Interfaces are matched by simple name only. Each match is mapped back to a runtime
            // Type by full name, so the results do not belong to the context disposed below.
            // Assembly.GetType returns null for a name it cannot find.
            className = types.Where(c => (from f in c.GetInterfaces() where f.Name.Equals("CanSaveTo") select f).Any())
                .Select(c => typeof(Converter).Assembly.GetType(c.FullName)).ToList();
        }
        return className;
    }
}
