/*
 * Resolves pairs of assembly name and type name to Type objects for serialization and caches each
 * result. A lookup goes through the cache, whose miss handler loads the assembly, or falls back to
 * searching the assemblies already loaded. It then asks that assembly for the type and, for
 * generic names, builds the type from its definition and recursively resolved arguments. Failures
 * raise JsonSerializationException, and SplitName does the reverse by returning full names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;

internal sealed class TypeResolvingBinder : SerializationBinder, ITypeBinder
{
    private readonly CopyOnWriteCache<ValuePair2<string, string>, Type> _typeCache;

    public TypeResolvingBinder()
    {
        // Cache misses call GetTypeFromTypeNameKey with the same pair as the key.
        this._typeCache = new CopyOnWriteCache<ValuePair2<string, string>, Type>(this.GetTypeFromTypeNameKey);
    }

    /// <summary>
    /// One shared instance, so its cache is shared by every user of it.
    /// </summary>
    internal static readonly TypeResolvingBinder Instance = new TypeResolvingBinder();

    private Type GetTypeFromTypeNameKey(ValuePair2<string, string> typeNameKey)
    {
        string assemblyName = typeNameKey.First;
        string typeName = typeNameKey.Second;

        if (assemblyName != null)
        {
            // look, I don't like using obsolete methods as much as you do but this is the only way
            // Assembly.Load won't check the GAC for a partial name
#pragma warning disable 618,612
            var assembly = Assembly.LoadWithPartialName(assemblyName);

            if (assembly == null)
            {
                // will find assemblies loaded with Assembly.LoadFile outside of the main directory
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // Matches either the full display name or the simple name and takes the first
                    // loaded assembly that fits.
                    if (a.FullName == assemblyName || a.GetName().Name == assemblyName)
                    {
                        assembly = a;
                        break;
                    }
                }
            }

            if (assembly == null)
            {
                throw new Newtonsoft.Json.JsonSerializationException(StringHelper.Format("Could not load assembly '{0}'.", CultureInfo.InvariantCulture, assemblyName));
            }

            Type type = assembly.GetType(typeName);
            if (type == null)
            {
                // Only names containing a backtick, as generic type names do, get the generic
                // fallback, and any error from it is wrapped with the type and assembly named.
                if (typeName.IndexOf('`') >= 0)
                {
                    try
                    {
                        type = FindGenericType(typeName, assembly);
                    }
                    catch (Exception ex)
                    {
                        throw new Newtonsoft.Json.JsonSerializationException(StringHelper.Format("Could not find type '{0}' in assembly '{1}'.", CultureInfo.InvariantCulture, typeName, assembly.FullName), ex);
                    }
                }

                // This is also reached when the generic fallback finds no '[' or no definition and
                // returns null.
                if (type == null)
                {
                    throw new Newtonsoft.Json.JsonSerializationException(StringHelper.Format("Could not find type '{0}' in assembly '{1}'.", CultureInfo.InvariantCulture, typeName, assembly.FullName));
                }
            }

            return type;
        }
        else
        {
            // Without an assembly name Type.GetType is used, which returns null for an unknown
            // name instead of throwing.
            return Type.GetType(typeName);
        }
    }

    private Type FindGenericType(string typeName, Assembly assembly)
    {
        Type type = null;

        int openAngleBracket = typeName.IndexOf('[');
        // For System.Collections.Generic.List`1[[System.Int32, mscorlib]], the definition name is
        // the text before the first '[', which is System.Collections.Generic.List`1.
        if (openAngleBracket >= 0)
        {
            string genericTypeDefName = typeName.Substring(0, openAngleBracket);
            Type genericTypeDef = assembly.GetType(genericTypeDefName);
            if (genericTypeDef != null)
            {

                List<Type> typeArguments = new List<Type>();
                int scope = 0;
                int typeArgStartPosition = 0;
                // The loop stops before the last character, the outer ']', so only the argument
                // list is scanned.
                int endPosition = typeName.Length - 1;
                for (int i = openAngleBracket + 1; i < endPosition; i++)
                {
                    char current = typeName[i];
                    switch (current)
                    {
                        case '[':
                            // Only a '[' at depth 0 starts an argument; deeper brackets belong to
                            // nested generic arguments and stay inside that argument's text.
                            if (scope == 0)
                            {
                                typeArgStartPosition = i + 1;
                            }
                            scope++;
                            break;
                        case ']':
                            scope--;
                            // Back at depth 0, the argument text (System.Int32, mscorlib in the
                            // example) is split by SplitFullyQualifiedTypeName and resolved
                            // through the cache, so nested arguments recurse.
                            if (scope == 0)
                            {
                                ValuePair2<string, string> typeArgTypeNameKey = TypeHelper.SplitFullyQualifiedTypeName(typeName.Substring(typeArgStartPosition, i - typeArgStartPosition));
                                typeArguments.Add(GetTypeByName(typeArgTypeNameKey));
                            }
                            break;
                    }
                }

                // Arguments are collected in order of appearance, and a count that does not fit
                // the definition makes MakeGenericType throw, which the caller wraps.
                type = genericTypeDef.MakeGenericType(typeArguments.ToArray());
            }
        }

        return type;
    }

    private Type GetTypeByName(ValuePair2<string, string> typeNameKey)
    {
        return this._typeCache.Get(typeNameKey);
    }

    public override Type BindToType(string assemblyName, string typeName)
    {
        return this.GetTypeByName(new ValuePair2<string, string>(assemblyName, typeName));
    }

    public void SplitName(Type serializedType, out string assemblyName, out string typeName)
    {
        assemblyName = serializedType.Assembly.FullName;
        typeName = serializedType.FullName;
    }
}
