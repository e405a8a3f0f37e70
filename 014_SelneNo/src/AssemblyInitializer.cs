/*
 * Finds a companion assembly whose full name is the executing assembly's full name with its simple
 * name replaced, and loads it if no loaded assembly matches. It then looks up a type named by a
 * fixed prefix plus the ImageHandlerKind name and invokes a parameterless static non-public method
 * declared on that type. A failure at any step, whether loading, lookup or invocation, is raised
 * as an ImageLoadException.
 */
using System;
using System.IO;
using System.Reflection;

using ImageLoadException = SelneNo.CoreExceptions.ImageLoadException;

internal static class AssemblyInitializer
{
    public static void RunInitializer(ImageHandlerKind kind)
    {
        string assemblyName = GetAssemblyName();
        Assembly targetAssembly = null;
        // The full-name match is exact and case-sensitive, so Assembly.Load runs only when no
        // loaded assembly has exactly that name.
        foreach (Assembly currentAssembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            if (currentAssembly.FullName.Equals(assemblyName))
            {
                targetAssembly = currentAssembly;
                break;
            }
        }

        if (targetAssembly == null)
        {
            try
            {
                targetAssembly = Assembly.Load(assemblyName);
            }
            catch (FileNotFoundException ex1)
            {
                throw new ImageLoadException(assemblyName + StringDecoder.DecodeString(312610140), ex1);
            }
            catch (Exception ex2)
            {
                throw new ImageLoadException(ex2.Message, ex2);
            }
        }

        // kind.ToString() gives the enum member name, so each ImageHandlerKind value maps to its
        // own initializer type.
        string typeName = StringDecoder.DecodeString(312610152) + kind.ToString();
        Type initializerType = targetAssembly.GetType(typeName);
        if (initializerType == null)
        {
            throw new ImageLoadException(typeName + StringDecoder.DecodeString(312610140));
        }
        try
        {
            initializerType.InvokeMember(StringDecoder.DecodeString(312610060), BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, null, null);
        }
        catch (Exception ex3)
        {
            throw new ImageLoadException(StringDecoder.DecodeString(312610078) + typeName + StringDecoder.DecodeString(312610086), ex3);
        }
    }

    private static string GetAssemblyName()
    {
        Assembly executingAssembly = Assembly.GetExecutingAssembly();
        return executingAssembly.FullName.Replace(executingAssembly.GetName().Name, StringDecoder.DecodeString(312610105));
    }
}
