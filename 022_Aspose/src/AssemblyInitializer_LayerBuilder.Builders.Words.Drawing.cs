/*
 * Finds a companion assembly whose full name matches the executing assembly's except for its
 * simple name, and loads it when the current AppDomain does not already hold it. It then looks up
 * a type named by a fixed prefix plus the requested kind and invokes one of that type's own static
 * non-public members with no arguments. Each failure surfaces as an ImageLoadException, which
 * carries the underlying exception as its inner one except when the type is not found.
 */
using Aspose.PSD.CoreExceptions;
using System;
using System.Reflection;

internal static class AssemblyInitializer
{
    public static void LoadAndInvoke(ComponentKind kind)
    {
        Assembly libAssembly;
        string libName = GetLibraryName();
        libAssembly = null;
        // Comparing full names means version, culture and public key token must all match, not
        // just the simple name.
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            if (assembly.FullName.Equals(libName))
            {
                libAssembly = assembly;
                break;
            }
        }

        if (libAssembly == (Assembly)null)
        {
            try
            {
                libAssembly = Assembly.Load(libName);
            }
            catch (System.IO.FileNotFoundException notFound)
            {
                throw new ImageLoadException(libName + StringTable.DecodeString(2109490391),
                                             notFound);
            }
            catch (Exception loadError)
            {
                throw new ImageLoadException(loadError.Message, loadError);
            }
        }

        {
            // Concatenation appends the text of kind's ToString().
            string type = StringTable.DecodeString(2109490379) + kind;
            {
                Type t = libAssembly.GetType(type);
                if (t == (Type)null)
                {
                    throw new ImageLoadException(type + StringTable.DecodeString(2109490391));
                }

                try
                {
                    t.InvokeMember(StringTable.DecodeString(2109490403), BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, null, null);
                }
                catch (Exception ex)
                {
                    throw new ImageLoadException(StringTable.DecodeString(2109490413) + type + StringTable.DecodeString(2109490181),
                                                 ex);
                }
            }
        }
    }

    private static string GetLibraryName()
    {
        Assembly curr = Assembly.GetExecutingAssembly();
        return curr.FullName.Replace(curr.GetName().Name, StringTable.DecodeString(2109490228));
    }
}
