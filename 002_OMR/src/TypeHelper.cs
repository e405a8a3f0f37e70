/// <summary>
/// Reflection helpers for taking a type apart and rebuilding it. GetTypeSpecStack and ParseTypeSpec
/// both turn array, by-ref and pointer modifiers into a stack of TypeSpecPart values, with the
/// modifier nearest the element type on top. ApplyTypeSpec pops that stack onto a base type to
/// rebuild the full type. GetTypeCode maps a type to a small integer category, using a fixed table
/// for built-in types and structural checks for everything else.
/// </summary>
internal static class TypeHelper
{
    public static readonly System.Type ObjectType = typeof(object);

    public static readonly System.Type ValueTypeType = typeof(System.ValueType);

    public static readonly System.Type EnumType = typeof(System.Enum);

    public static readonly System.Type NullableType = typeof(System.Nullable<>);

    public static readonly System.Type VoidType = typeof(void);

    public static readonly System.Reflection.Assembly CurrentAssembly = typeof(TypeHelper).Assembly;

    private static class TypeCodes
    {
        /// <summary>
        /// Keys are matched by Type identity, so enums and other derived types never hit this
        /// table.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<System.Type, int> CodeMap = new System.Collections.Generic.Dictionary<System.Type, int>
        {
            {
                typeof(object),
                4
            },
            {
                typeof(byte),
                23
            },
            {
                typeof(sbyte),
                19
            },
            {
                typeof(short),
                18
            },
            {
                typeof(int),
                12
            },
            {
                typeof(long),
                6
            },
            {
                typeof(ushort),
                25
            },
            {
                typeof(uint),
                9
            },
            {
                typeof(ulong),
                8
            },
            {
                typeof(nint),
                11
            },
            {
                typeof(nuint),
                17
            },
            {
                typeof(float),
                3
            },
            {
                typeof(double),
                14
            },
            {
                typeof(bool),
                5
            },
            {
                typeof(char),
                15
            },
            {
                typeof(string),
                24
            }
        };
    }

    /// <summary>
    /// True only for a closed Nullable&lt;T&gt; such as int?; the open Nullable&lt;&gt; definition
    /// itself returns false.
    /// </summary>
    public static bool IsNullableType(System.Type type) => type.IsGenericType && !type.IsGenericTypeDefinition && type.GetGenericTypeDefinition() == NullableType;

    /// <summary>
    /// Strips every array, by-ref and pointer layer, so int[][] and int*[] both give int.
    /// </summary>
    public static System.Type GetRootElementType(System.Type type)
    {
        while (type.HasElementType)
        {
            type = type.GetElementType();
        }

        return type;
    }

    /// <summary>
    /// Removes one by-ref or pointer layer but leaves arrays: int* gives int, while int[] and
    /// int*[] stay as they are.
    /// </summary>
    public static System.Type GetNonArrayElementType(System.Type type)
    {
        if (type.HasElementType && !type.IsArray)
        {
            type = type.GetElementType();
        }

        return type;
    }

    /// <summary>
    /// Walks from the outer type inward, pushing one part per layer until it reaches a type with
    /// none. For int*[] it pushes an array part of rank 1 and then a pointer part, so the pointer
    /// ends up on top.
    /// </summary>
    public static System.Collections.Generic.Stack<TypeSpecPart> GetTypeSpecStack(System.Type type)
    {
        System.Collections.Generic.Stack<TypeSpecPart> stack = new System.Collections.Generic.Stack<TypeSpecPart>();
        System.Type current = type;
        while (true)
        {
            if (current.IsArray)
            {
                stack.Push(new TypeSpecPart
                {
                    Kind = 1,
                    Rank = current.GetArrayRank()
                });
            }
            else if (current.IsByRef)
            {
                stack.Push(new TypeSpecPart
                {
                    Kind = 0
                });
            }
            else
            {
                if (!current.IsPointer)
                {
                    break;
                }

                stack.Push(new TypeSpecPart
                {
                    Kind = 2
                });
            }

            // Every pushed layer has an element type, so current is never null when the loop tests
            // it.
            current = current.GetElementType();
        }

        return stack;
    }

    /// <summary>
    /// Peels modifier suffixes off the end of typeName, so the part nearest the base name is pushed
    /// last. This gives the same top-is-innermost order as GetTypeSpecStack, and either stack can
    /// feed ApplyTypeSpec. Parsing stops at the first tail that matches none of the four suffixes,
    /// and the remaining base name is not returned.
    /// </summary>
    public static System.Collections.Generic.Stack<TypeSpecPart> ParseTypeSpec(string typeName)
    {
        System.Collections.Generic.Stack<TypeSpecPart> stack = new System.Collections.Generic.Stack<TypeSpecPart>();
        string text = typeName;
        while (true)
        {
            if (text.EndsWith(StringResolver.Lookup(-1098450297), System.StringComparison.Ordinal))
            {
                stack.Push(new TypeSpecPart
                {
                    Kind = 0
                });
                text = text.Substring(0, text.Length - 1);
            }
            else if (text.EndsWith(StringResolver.Lookup(-1098450289), System.StringComparison.Ordinal))
            {
                stack.Push(new TypeSpecPart
                {
                    Kind = 2
                });
                text = text.Substring(0, text.Length - 1);
            }
            else if (text.EndsWith(StringResolver.Lookup(-1098450281), System.StringComparison.Ordinal))
            {
                // Pushes a rank-1 array part and drops the last two characters.
                stack.Push(new TypeSpecPart
                {
                    Kind = 1,
                    Rank = 1
                });
                text = text.Substring(0, text.Length - 2);
            }
            else
            {
                if (!text.EndsWith(StringResolver.Lookup(-1098450274), System.StringComparison.Ordinal))
                {
                    break;
                }

                // Scans left from the character before the last one. Each comma adds one to rank
                // and the first '[' ends the scan, so two commas give rank 3. Any other character
                // throws.
                int rank = 1;
                int bracketIndex = -1;
                for (int i = text.Length - 2; i >= 0; i--)
                {
                    switch (text[i])
                    {
                        case ',':
                            rank++;
                            break;
                        case '[':
                            bracketIndex = i;
                            // Setting i to 0 lets the loop's i-- end the scan after this '['.
                            i = 0;
                            break;
                        default:
                            throw new System.InvalidOperationException(StringResolver.Lookup(-1098450207));
                    }
                }

                // A tail made only of commas, with no '[' before them, is rejected.
                if (bracketIndex < 0)
                {
                    throw new System.InvalidOperationException(StringResolver.Lookup(-1098450185));
                }

                text = text.Substring(0, bracketIndex);
                stack.Push(new TypeSpecPart
                {
                    Kind = 1,
                    Rank = rank
                });
            }
        }

        return stack;
    }

    /// <summary>
    /// Pops parts innermost first, wrapping result once per part. Rank 1 uses MakeArrayType() and
    /// so gives a vector like int[], not a multi-dimensional array of rank 1. Parts with any other
    /// Kind are skipped, and the stack is empty afterwards.
    /// </summary>
    public static System.Type ApplyTypeSpec(System.Type type, System.Collections.Generic.Stack<TypeSpecPart> specs)
    {
        System.Type result = type;
        while (specs.Count > 0)
        {
            TypeSpecPart part = specs.Pop();
            switch (part.Kind)
            {
                case 1:
                    result = ((part.Rank != 1) ? result.MakeArrayType(part.Rank) : result.MakeArrayType());
                    break;
                case 0:
                    result = result.MakeByRefType();
                    break;
                case 2:
                    result = result.MakePointerType();
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// An exact entry in CodeMap wins. Otherwise arrays give 10, enums 2, nullable value types 1,
    /// other value types 20, and every remaining type, classes and interfaces included, gives 13.
    /// </summary>
    public static int GetTypeCode(System.Type type)
    {
        if (TypeCodes.CodeMap.TryGetValue(type, out var value))
        {
            return value;
        }

        if (type.IsArray)
        {
            return 10;
        }

        if (type.IsValueType)
        {
            // A Nullable of an enum is not itself a subclass of Enum, so it passes this test and
            // reaches the nullable check.
            if (type.IsSubclassOf(EnumType))
            {
                return 2;
            }

            if (IsNullableType(type))
            {
                return 1;
            }

            return 20;
        }

        return 13;
    }
}
