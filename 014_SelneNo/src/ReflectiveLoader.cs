/*
 * Finds a type whose name is built from the prefix with one substring removed, a separator and the
 * provider kind's name, then calls the type's static non-public initializer through reflection.
 * The type is looked up first in the assembly that contains ImageBase2. It is then looked up in a
 * companion assembly whose full name is this assembly's full name with the simple name swapped for
 * the prefix. Failures to load, find or invoke are reported as ImageLoadException.
 */
using System;
using System.IO;
using System.Reflection;
using SelneNo.CoreExceptions;

[TagAttribute]
internal static class ReflectiveLoader
{
    private static string prefix = StringDecoder.DecodeString(312959915);

    public static void InvokeInitializer(ProviderKind kind)
    {
        string typeName = prefix.Replace(StringDecoder.DecodeString(312959928), string.Empty) + StringDecoder.DecodeString(312959816) + kind.ToString();
        Type type = typeof(ImageBase2).Assembly.GetType(typeName);
        if (type == null)
        {
            Assembly assembly = null;
            string assemblyName = GetAssemblyName();
            Assembly[] loaded = AppDomain.CurrentDomain.GetAssemblies();
            int count = loaded.Length;
            // Already loaded assemblies are reused before trying Assembly.Load, and they match
            // only by exact full name.
            for (int i = 0; i < count; ++i)
            {
                Assembly candidate = loaded[i];
                if (candidate.FullName.Equals(assemblyName))
                {
                    assembly = candidate;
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
                    throw new ImageLoadException(assemblyName + StringDecoder.DecodeString(312959834) + notFound.Message);
                }
                catch (Exception error)
                {
                    throw new ImageLoadException(error.Message);
                }
            }

            type = assembly.GetType(typeName);
            if (type == null)
            {
                throw new ImageLoadException(typeName + StringDecoder.DecodeString(312610140));
            }
        }

        try
        {
            // DeclaredOnly restricts the match to a method declared on the type itself; it is
            // called with no target and no arguments.
            type.InvokeMember(StringDecoder.DecodeString(312610060), BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, null, null);
        }
        catch (Exception error)
        {
            throw new ImageLoadException(StringDecoder.DecodeString(312610078) + typeName + StringDecoder.DecodeString(312610086) + error.Message);
        }
    }

    private static string GetAssemblyName()
    {
        Assembly assembly = Assembly.GetExecutingAssembly();
        // Keeps this assembly's version, culture and public key token and replaces only the simple
        // name.
        return assembly.FullName.Replace(assembly.GetName().Name, prefix);
    }
}
