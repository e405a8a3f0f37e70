/*
 * Provides reflection helpers that peel off and rebuild the array, by-ref and pointer layers of
 * types, and that classify types by integer code. GetTypeModifiers works from a Type and
 * ParseTypeModifiers from a name string; both fill a stack of TypeArgument records with the
 * outermost layer at the bottom and the innermost on top. ApplyTypeModifiers pops that stack onto
 * a base type, so feeding either stack back rebuilds the modified type. GetPrimitiveTypeCode
 * checks a fixed type-to-code map before falling back to tests for arrays, enums, nullables and
 * other value types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal static class TypeUtilities
{
    public static readonly Type ObjectType = typeof(object);

    public static readonly Type ValueTypeType = typeof(ValueType);

    public static readonly Type EnumType = typeof(Enum);

    public static readonly Type NullableType = typeof(Nullable<>);

    public static readonly Type VoidType = typeof(void);

    public static readonly Assembly DeclaringAssembly = typeof(TypeUtilities).Assembly;

    /// <summary>
    /// True only for a closed Nullable&lt;T&gt; such as int?; the open Nullable&lt;&gt; itself is
    /// excluded by the generic-definition check.
    /// </summary>
    public static bool IsNullableType(Type type) => type.IsGenericType && !type.IsGenericTypeDefinition && type.GetGenericTypeDefinition() == TypeUtilities.NullableType;

    /// <summary>
    /// Strips every layer, so int[][] and int*&amp; both end at int.
    /// </summary>
    public static Type GetRootElementType(Type type)
    {
        while (type.HasElementType)
        {
            type = type.GetElementType();
        }

        return type;
    }

    /// <summary>
    /// Removes at most one layer, and only from by-ref or pointer types: int*&amp; becomes int*,
    /// while int[] is returned unchanged.
    /// </summary>
    public static Type StripByRefOrPointer(Type type)
    {
        if (type.HasElementType && !type.IsArray)
        {
            type = type.GetElementType();
        }

        return type;
    }

    /// <summary>
    /// Walks from the outside in, pushing Kind 2 with the rank for arrays, 1 for by-ref and 0 for
    /// pointers, and stops at the first type that is none of these without pushing it. For int*[]
    /// it pushes the array and then the pointer, leaving the pointer on top; the base type must be
    /// obtained separately, for example with GetRootElementType.
    /// </summary>
    public static Stack<TypeArgument> GetTypeModifiers(Type type)
    {
        var stack    = new Stack<TypeArgument>();
        Type current = type;
        for (;;)
        {
            if (current.IsArray)
            {
                stack.Push(new TypeArgument
                {
                    Kind = 2,
                    Rank = current.GetArrayRank()
                });
            }
            else if (current.IsByRef)
            {
                stack.Push(new TypeArgument
                {
                    Kind = 1
                });
            }
            else
            {
                if (!current.IsPointer)
                {
                    break;
                }

                stack.Push(new TypeArgument
                {
                    Kind = 0
                });
            }

            current = current.GetElementType();
        }

        return stack;
    }

    /// <summary>
    /// Peels suffixes from the end of the name, so the last suffix, which is the outermost layer,
    /// is pushed first, matching the stack order of GetTypeModifiers. Parsing stops at the first
    /// ending that matches no suffix, and the remaining base name is not returned.
    /// </summary>
    public static Stack<TypeArgument> ParseTypeModifiers(string typeName)
    {
        var text  = typeName;
        var stack = new Stack<TypeArgument>();
        for (;;)
        {
            if (text.EndsWith(ResourceStrings.GetString(-1405737485), StringComparison.Ordinal))
            {
                stack.Push(new TypeArgument
                {
                    Kind = 1
                });
                // The by-ref and pointer suffixes are one character long; the rank-one array
                // suffix removes two.
                text = text.Substring(0, text.Length - 1);
            }
            else if (text.EndsWith(ResourceStrings.GetString(-1405737477), StringComparison.Ordinal))
            {
                stack.Push(new TypeArgument
                {
                    Kind = 0
                });
                text = text.Substring(0, text.Length - 1);
            }
            else if (text.EndsWith(ResourceStrings.GetString(-1405737725), StringComparison.Ordinal))
            {
                stack.Push(new TypeArgument
                {
                    Kind = 2,
                    Rank = 1
                });
                text = text.Substring(0, text.Length - 2);
            }
            else
            {
                if (!text.EndsWith(ResourceStrings.GetString(-1405737720), StringComparison.Ordinal))
                {
                    break;
                }

                // The final character is skipped and the scan runs backward: each comma adds one
                // to rank until '[' is reached, so two commas give rank 3, and any other character
                // throws.
                var rank     = 1;
                int bracketAt = -1;
                for (var i = text.Length - 2; i >= 0; i--)
                {
                    switch (text[i])
                    {
                    case ',':
                        rank++;
                        break;
                    case '[':
                        bracketAt = i;
                        // Setting i to -1 ends the scan as soon as the opening bracket is found.
                        i         = -1;
                        break;
                    default:
                        throw new InvalidOperationException(ResourceStrings.GetString(-1405737711));
                    }
                }

                // Reaching the start of the name without an opening bracket also throws.
                if (bracketAt < 0)
                {
                    throw new InvalidOperationException(ResourceStrings.GetString(-1405737693));
                }

                text = text.Substring(0, bracketAt);
                stack.Push(new TypeArgument
                {
                    Kind = 2,
                    Rank = rank
                });
            }
        }

        return stack;
    }

    public static Type ApplyTypeModifiers(Type type, Stack<TypeArgument> modifiers)
    {
        var result = type;
        while (modifiers.Count > 0)
        {
            // Popping innermost first wraps the base type from the inside out, and the passed
            // stack is left empty.
            TypeArgument modifier = modifiers.Pop();
            switch (modifier.Kind)
            {
            case 0:
                result = result.MakePointerType();
                break;
            case 1:
                result = result.MakeByRefType();
                break;
            case 2:
                // Rank 1 maps to MakeArrayType(), the single-dimension zero-based array;
                // MakeArrayType(1) produces a distinct multidimensional type of rank 1.
                if (modifier.Rank == 1)
                {
                    result = result.MakeArrayType();
                }
                else
                {
                    result = result.MakeArrayType(modifier.Rank);
                }

                break;
            }
        }

        return result;
    }

    /// <summary>
    /// The map is checked first, so string and object get their own codes before the array and
    /// value-type tests. Arrays give 9, enums 19, Nullable&lt;T&gt; 5, other value types such as
    /// decimal 25, and everything else, including System.Enum itself, 4.
    /// </summary>
    public static int GetPrimitiveTypeCode(Type type)
    {
        int result;
        if (TypeUtilities.PrimitiveCodes.CodeMap.TryGetValue(type, out result))
        {
            return result;
        }

        if (type.IsArray)
        {
            return 9;
        }

        if (type.IsValueType)
        {
            if (type.IsSubclassOf(TypeUtilities.EnumType))
            {
                return 19;
            }

            if (TypeUtilities.IsNullableType(type))
            {
                return 5;
            }

            return 25;
        }

        return 4;
    }

    private static class PrimitiveCodes
    {
        /// <summary>
        /// Maps built-in types to fixed codes; none repeats another entry or any of the fallback
        /// codes 4, 5, 9, 19 and 25, so no code is shared between a listed type and a fallback
        /// case.
        /// </summary>
        public static readonly Dictionary<Type, int> CodeMap = new()
        {
            {
                typeof(string), 10
            },
            {
                typeof(object), 7
            },
            {
                typeof(byte), 12
            },
            {
                typeof(sbyte), 17
            },
            {
                typeof(short), 26
            },
            {
                typeof(int), 1
            },
            {
                typeof(long), 13
            },
            {
                typeof(ushort), 16
            },
            {
                typeof(uint), 3
            },
            {
                typeof(ulong), 14
            },
            {
                typeof(nint), 0
            },
            {
                typeof(nuint), 20
            },
            {
                typeof(float), 22
            },
            {
                typeof(double), 8
            },
            {
                typeof(bool), 15
            },
            {
                typeof(char), 6
            }
        };
    }
}
