/*
 * Looks up, across the catalog's assemblies, the first type whose MetadataAttribute holds a
 * ConfigKey equal to the given header. It then invokes that type's first non-public static method
 * with no arguments, and any failure surfaces as an ImageLoadException.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal static class Bootstrapper
{
    public static void LoadAssembly(ConfigKey header)
    {
        Type type = null;
        IList<Assembly> assemblies = AssemblyCatalog.GetAssemblies(false, null);
        type = FindType(header, assemblies);

        try
        {
            if (type == null)
            {
                throw new InvalidOperationException();
            }

            // Takes element 0 of the reflected method array, so a matching type with no such
            // method throws here, and the catch below converts that too.
            type.GetMethods(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.InvokeMethod)[0].Invoke(null, null);
        }
        catch (Exception)
        {
            throw new ZenviNor.CadExceptions.ImageLoadException(ResourceStrings2.GetString(-923316407));
        }
    }

    private static Type FindType(ConfigKey header, IList<Assembly> assemblies)
    {
        Type tokenType = null;
        foreach (var kvp in AssemblyCatalog.GetTypesWithAttribute(typeof(MetadataAttribute), assemblies))
        {
            MetadataAttribute attribute = kvp.Value as MetadataAttribute;
            if (!(attribute.GetValue() is ConfigKey) || (ConfigKey)attribute.GetValue() != header)
            {
                continue;
            }

            tokenType = kvp.Key;
            break;
        }

        return tokenType;
    }
}
