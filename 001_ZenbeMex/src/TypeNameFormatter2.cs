/*
 * Builds C#-style type names through reflection. FormatType wraps the flags in a FormatOptions
 * value and AppendType dispatches on the kind of type: generic types and arrays recurse back into
 * AppendType for their parts, and other types use the alias table or the plain or full name.
 * Nested generic types walk up their declaring types so each level prints only its own type
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal static partial class TypeNameFormatter2
{
    /// <summary>
    /// Built-in types map to table strings; the lookup runs only for types that are neither generic
    /// nor arrays.
    /// </summary>
    private static readonly Dictionary<Type, string> typeAliases = new Dictionary<Type, string>
    {
        { typeof(void), StringTable.cgza(1247736713) },
        { typeof(bool), StringTable.cgza(1247194490) },
        { typeof(byte), StringTable.cgza(1247194487) },
        { typeof(char), StringTable.cgza(1247194456) },
        { typeof(decimal), StringTable.cgza(1247136160) },
        { typeof(double), StringTable.cgza(1247136140) },
        { typeof(float), StringTable.cgza(1247194453) },
        { typeof(int), StringTable.cgza(1247194433) },
        { typeof(long), StringTable.cgza(1247194420) },
        { typeof(object), StringTable.cgza(1247103741) },
        { typeof(sbyte), StringTable.cgza(1247194476) },
        { typeof(short), StringTable.cgza(1247194397) },
        { typeof(string), StringTable.cgza(1247194372) },
        { typeof(uint), StringTable.cgza(1247194431) },
        { typeof(ulong), StringTable.cgza(1247194401) },
        { typeof(ushort), StringTable.cgza(1247194377) }
    };

    /// <summary>
    /// Returns null for a null item; otherwise formats the runtime type with aliases on, '+' as the
    /// nested separator and the uselessSpace flag off.
    /// </summary>
    [return: vkv("item")]
    public static string FormatObject(object item, bool useFullyQualifiedTypeNames)
    {
        if (item != null)
        {
            return FormatType(item.GetType(), useFullyQualifiedTypeNames, false, true, '+');
        }

        return null;
    }

    public static string FormatType(Type type, bool useFullyQualifiedTypeNames, bool uselessSpace, bool useTypeAlias, char nestedTypeSeparator)
    {
        StringBuilder stringBuilder = new StringBuilder();
        var options = new FormatOptions(useFullyQualifiedTypeNames, uselessSpace, useTypeAlias, nestedTypeSeparator);

        AppendType(stringBuilder, type, in options);
        return stringBuilder.ToString();
    }

    private static void AppendType(StringBuilder sb, Type type, in FormatOptions options)
    {
        // Checked before arrays and aliases; a generic parameter such as T is written only when
        // breq() is true, so open generics can lose their argument names.
        if (type.IsGenericType)
        {
            Type[] genericArguments = type.GetGenericArguments();
            AppendGenericType(sb, type, genericArguments, genericArguments.Length, in options);
        }
        else if (type.IsArray)
        {
            AppendArrayType(sb, type, in options);
        }
        else if (typeAliases.TryGetValue(type, out var value))
        {
            sb.Append(value);
        }
        else if (type.IsGenericParameter)
        {
            if (options.breq())
            {
                sb.Append(type.Name);
            }
        }
        else
        {
            // Example: with breo() true and separator '.', the full name "Ns.Outer+Inner" becomes
            // "Ns.Outer.Inner"; the replacement covers only the text just appended, leaving
            // earlier output untouched.
            string text = (options.breo() ? type.FullName : type.Name);
            sb.Append(text);
            if (options.brer() != '+')
            {
                sb.Replace('+', options.brer(), sb.Length - text.Length, text.Length);
            }
        }
    }

    private static void AppendArrayType(StringBuilder sb, Type type, in FormatOptions options)
    {
        // The innermost element type is written once, then rank suffixes from the outermost array
        // inward; e.g. DateTime[][,] gives "DateTime[][,]", and a rank-1 array appends no comma.
        Type elementType = type;
        while (elementType.IsArray)
        {
            elementType = elementType.GetElementType();
        }

        AppendType(sb, elementType, in options);
        while (type.IsArray)
        {
            sb.Append('[');
            sb.Append(',', type.GetArrayRank() - 1);
            sb.Append(']');
            type = type.GetElementType();
        }
    }

    private static void AppendGenericType(StringBuilder sb, Type type, Type[] genericArguments, int length, in FormatOptions options)
    {
        int firstArgument = 0;
        if (type.IsNested)
        {
            // GetGenericArguments on a nested type also returns the declaring type's arguments, so
            // those are skipped; e.g. Outer<int>.Inner<string> has [int, string] and Inner prints
            // only string.
            firstArgument = type.DeclaringType.GetGenericArguments().Length;
        }

        if (options.breo())
        {
            if (type.IsNested)
            {
                // Passing firstArgument as the length makes the declaring type print exactly the
                // leading arguments that belong to it.
                AppendGenericType(sb, type.DeclaringType, genericArguments, firstArgument, in options);
                sb.Append(options.brer());
            }
            else if (!string.IsNullOrEmpty(type.Namespace))
            {
                sb.Append(type.Namespace);
                sb.Append('.');
            }
        }

        int tickIndex = type.Name.IndexOf('`');
        // A name without a backtick, such as a non-generic class nested in a generic one, is
        // written as is with no argument list.
        if (tickIndex <= 0)
        {
            sb.Append(type.Name);
            return;
        }

        sb.Append(type.Name, 0, tickIndex);
        if (options.brep())
        {
            sb.Append('<');
            for (int i = firstArgument; i < length; i++)
            {
                AppendType(sb, genericArguments[i], in options);
                if (i + 1 != length)
                {
                    sb.Append(',');
                    // Example: with brep() true and breq() false an open Dictionary gives
                    // "Dictionary<,>", since parameters are omitted and no space follows the
                    // comma.
                    if (options.breq() || !genericArguments[i + 1].IsGenericParameter)
                    {
                        sb.Append(' ');
                    }
                }
            }

            sb.Append('>');
        }
    }

    private readonly partial struct FormatOptions
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool useFullyQualifiedTypeNames;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool useTypeAlias;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool uselessSpace;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly char nestedTypeSeparator;

        /// <summary>
        /// Parameter order differs from field order; fields are assigned by name, so callers must
        /// follow the parameter list.
        /// </summary>
        public FormatOptions(bool useFullyQualifiedTypeNames, bool uselessSpace, bool useTypeAlias, char nestedTypeSeparator)
        {
            this.useFullyQualifiedTypeNames = useFullyQualifiedTypeNames;
            this.useTypeAlias = useTypeAlias;
            this.uselessSpace = uselessSpace;
            this.nestedTypeSeparator = nestedTypeSeparator;
        }
    }
}
