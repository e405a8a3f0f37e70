/*
 * Renders a Type as readable text. Built-in types become the alias strings from the table, generic
 * types get angle-bracketed arguments, arrays get rank brackets, and nested type names can use a
 * custom separator. GetTypeName packs its flags into a FormatOptions value and starts the
 * recursive AppendTypeName. That method dispatches to the array and generic helpers, which call
 * back into it for each element or argument, all appending to one StringBuilder. GetObjectTypeName
 * formats an object's runtime type with fixed options.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

internal static partial class TypeNameFormatter
{
    /// <summary>
    /// Maps sixteen built-in types to their display strings. The table is consulted only for types
    /// that are neither generic nor arrays.
    /// </summary>
    private static readonly Dictionary<Type, string> aliases = 
        new Dictionary<Type, string>
        {
            { typeof (void), StringTable2.Lookup(-2076189951) },
            { typeof (bool), StringTable2.Lookup(-2076734803) },
            { typeof (byte), StringTable2.Lookup(-2076734758) },
            { typeof (char), StringTable2.Lookup(-2076734781) },
            { typeof (decimal), StringTable2.Lookup(-2076907347) },
            { typeof (double), StringTable2.Lookup(-2076907319) },
            { typeof (float), StringTable2.Lookup(-2076734728) },
            { typeof (int), StringTable2.Lookup(-2076734732) },
            { typeof (long), StringTable2.Lookup(-2076734177) },
            { typeof (object), StringTable2.Lookup(-2076936445) },
            { typeof (sbyte), StringTable2.Lookup(-2076734761) },
            { typeof (short), StringTable2.Lookup(-2076734208) },
            { typeof (string), StringTable2.Lookup(-2076734161) },
            { typeof (uint), StringTable2.Lookup(-2076734750) },
            { typeof (ulong), StringTable2.Lookup(-2076734188) },
            { typeof (ushort), StringTable2.Lookup(-2076734148) },
        };

    /// <summary>
    /// Returns null for a null object. Otherwise it uses '+' as the nested separator, shows generic
    /// arguments and hides generic parameter names.
    /// </summary>
    public static string? GetObjectTypeName(
        object? obj, 
        bool useNamespaces) => obj switch
        {
            null => null,
            _ => GetTypeName(
                obj.GetType(),
                useNamespaces,
                showGenericParameterNames: false,
                showGenericArguments: true,
                nestedTypeSeparator: '+')
        };

    public static string GetTypeName(
        Type type,
        bool useNamespaces,
        bool showGenericParameterNames,
        bool showGenericArguments,
        char nestedTypeSeparator)
    {
        var resultBuilder = new StringBuilder();
        AppendTypeName(resultBuilder, type, new FormatOptions(
            useNamespaces, 
            showGenericParameterNames, 
            showGenericArguments, 
            nestedTypeSeparator));
        return resultBuilder.ToString();
    }

    private static void AppendTypeName(
        StringBuilder resultBuilder,
        Type type, in
        FormatOptions options)
    {
        // The generic check comes first, so a generic type never reaches the alias table or the
        // plain-name branch.
        if (type.IsGenericType)
        {
            var typeArguments = type.GetGenericArguments();
            AppendGenericTypeName(resultBuilder, type, typeArguments, typeArguments.Length, in options);
        }
        else if (type.IsArray)
        {
            AppendArrayTypeName(resultBuilder, type, in options);
        }
        else
        {
            if (aliases.TryGetValue(type, out var x))
                resultBuilder.Append(x);
            else if (type.IsGenericParameter)
            {
                // With parameter names off, an open parameter writes nothing, which produces forms
                // such as List<> or Dictionary<,>.
                if (options.ShowGenericParameterNames())
                    resultBuilder.Append(type.Name);
            }
            else
            {
                var typeName =
                    options.UseNamespaces() ?
                        type.FullName :
                        type.Name;
                resultBuilder.Append(typeName);

                // Reflection writes nested names with '+'. The replacement is limited to the range
                // just appended, so earlier text in the builder is left untouched.
                if (options.NestedTypeSeparator() != '+')
                {
                    resultBuilder.Replace('+', options.NestedTypeSeparator(),
                        resultBuilder.Length - typeName.Length,
                        typeName.Length);
                }
            }
        }
    }

    private static void AppendArrayTypeName(StringBuilder resultBuilder, Type type, in FormatOptions options)
    {
        // The innermost element type is written first and the brackets afterwards, starting with
        // the outermost array. For a jagged array whose outer level has rank 1 and inner level
        // rank 2, the suffix is [][,].
        var underlyingType = type;
        while (underlyingType.IsArray)
            underlyingType = underlyingType.GetElementType();
        AppendTypeName(resultBuilder, underlyingType, in options);

        while (type.IsArray)
        {
            resultBuilder.Append('[');
            // Writes rank minus one commas, so rank 1 gives [] and rank 3 gives [,,].
            resultBuilder.Append(',', type.GetArrayRank() - 1);
            resultBuilder.Append(']');

            type = type.GetElementType();
        }
    }

    private static void AppendGenericTypeName(
        StringBuilder resultBuilder,
        Type type,
        Type[] parameters,
        int parametersCount,
        in FormatOptions options)
    {
        // A nested generic type's argument list starts with the declaring type's arguments. That
        // many leading entries belong to the outer type and are skipped in the loop below.
        int outerParametersCount = 0;
        if (type.IsNested)
            outerParametersCount = type.DeclaringType.GetGenericArguments().Length;

        if (options.UseNamespaces())
        {
            if (type.IsNested)
            {
                // The declaring type is rendered with the same argument array, but with a count
                // limited to its own arguments. For Outer<A>.Inner<B> the arguments are [A, B]:
                // this call writes Outer<A>, and the rest of the method writes Inner<B>. Without
                // namespaces the declaring type is not written at all.
                AppendGenericTypeName(resultBuilder, type.DeclaringType, parameters, outerParametersCount, in options);
                resultBuilder.Append(options.NestedTypeSeparator());
            }
            else if (!string.IsNullOrEmpty(type.Namespace))
            {
                resultBuilder.Append(type.Namespace);
                resultBuilder.Append('.');
            }
        }

        var backtick = type.Name.IndexOf('`');
        // A name without a backtick, such as a non-generic type nested in a generic one, is
        // written whole and shows no arguments.
        if (backtick <= 0)
        {
            resultBuilder.Append(type.Name);
            return;
        }

        resultBuilder.Append(type.Name, 0, backtick);

        if (!options.ShowGenericArguments())
            return;

        resultBuilder.Append('<');
        for (int j = outerParametersCount; j < parametersCount; j++)
        {
            AppendTypeName(resultBuilder, parameters[j], in options);
            if (j + 1 != parametersCount)
            {
                resultBuilder.Append(',');
                // A space follows the comma unless the next entry is a parameter whose name is
                // hidden, which keeps Dictionary<,> free of spaces.
                if (options.ShowGenericParameterNames() || !parameters[j + 1].IsGenericParameter)
                    resultBuilder.Append(' ');
            }
        }
        resultBuilder.Append('>');
    }

    private readonly partial struct FormatOptions
    {
        /// <summary>
        /// Fields are assigned by name, so the parameter order differs from the field order without
        /// effect.
        /// </summary>
        public FormatOptions(bool namespaces, bool parameterNames, bool arguments, char separator)
        {
            useNamespaces = namespaces;
            showGenericArguments = arguments;
            showGenericParameterNames = parameterNames;
            nestedTypeSeparator = separator;
        }

        readonly bool useNamespaces;
        readonly bool showGenericArguments;
        readonly bool showGenericParameterNames;
        readonly char nestedTypeSeparator;
    }
}
