/*
 * Static helpers for expression evaluation. InvokeWithArguments resolves each argument node
 * against its parameter type, or against a params element type, through ResolveArgument and then
 * calls an InvocationBase. ConvertValue moves values between numeric, enum and nullable type
 * mappings. BindOperator and the two name tables turn an ExpressionKind into CLR operator method
 * names such as op_True or op_Addition. The class keeps no state and works only on its arguments.
 */
using System;

internal sealed class ExpressionHelper
{
    internal static object InvokeWithArguments(InvocationBase invocation, ResolvableNode instance, ResolvableNode[] arguments)
    {
        // A null instance node means there is no target object, so the invocation is called with a
        // null target.
        object target = instance != null ? instance.Object() : null;
        ArgumentBinding[] parameters = invocation.GetProviders();
        // When SupportsDirectCall is true, the last parameter's element mapping is taken so
        // trailing arguments resolve to that element type rather than to the parameter's own type.
        // Otherwise it stays null and every argument maps to the parameter at its own index.
        TypeMapping paramArrayType = invocation.SupportsDirectCall() ? parameters[parameters.Length - 1].GetElementMapping() : null;

        // Counts zero to five call Invoke overloads that take that many separate values. Six or
        // more arguments are resolved in order into one object array and passed to the array
        // overload.
        switch (arguments.Length)
        {
            case 0:
                return invocation.Invoke(target);
            case 1:
                return invocation.Invoke(target, ResolveArgument(parameters, paramArrayType, arguments, 0));
            case 2:
                return invocation.Invoke(target, ResolveArgument(parameters, paramArrayType, arguments, 0), ResolveArgument(parameters, paramArrayType, arguments, 1));
            case 3:
                return invocation.Invoke(target, ResolveArgument(parameters, paramArrayType, arguments, 0), ResolveArgument(parameters, paramArrayType, arguments, 1), ResolveArgument(parameters, paramArrayType, arguments, 2));
            case 4:
                return invocation.Invoke(target, ResolveArgument(parameters, paramArrayType, arguments, 0), ResolveArgument(parameters, paramArrayType, arguments, 1), ResolveArgument(parameters, paramArrayType, arguments, 2), ResolveArgument(parameters, paramArrayType, arguments, 3));
            case 5:
                return invocation.Invoke(target, ResolveArgument(parameters, paramArrayType, arguments, 0), ResolveArgument(parameters, paramArrayType, arguments, 1), ResolveArgument(parameters, paramArrayType, arguments, 2), ResolveArgument(parameters, paramArrayType, arguments, 3), ResolveArgument(parameters, paramArrayType, arguments, 4));
            default:
                var values = new object[arguments.Length];
                for (var i = 0; i < values.Length; i++)
                {
                    values[i] = ResolveArgument(parameters, paramArrayType, arguments, i);
                }

                return invocation.Invoke(target, values);
        }
    }

    private static object ResolveArgument(ArgumentBinding[] parameters, TypeMapping paramArrayType, ResolvableNode[] arguments, int index)
    {
        // Picks the parameter at the same index unless a params element type exists and the index
        // has reached the last parameter. Example: parameters (int, params string[]) with four
        // arguments resolve index 0 as parameters[0] and indexes 1 to 3 as the element type.
        // Without an element type, arguments must not outnumber parameters or the lookup fails.
        TypeMapping type = paramArrayType == null || index < parameters.Length - 1 ? parameters[index] : paramArrayType;
        return arguments[index].ResolveValue(type);
    }

    internal static object ConvertValue(object value, TypeMapping sourceType, TypeMapping targetType)
    {
        // A null value converts to null. The exception is a nullable source aimed at a value-type
        // target, which has nothing to hold and throws.
        if (value == null)
        {
            if (sourceType.IsNullable() && targetType.IsValueType())
            {
                throw new InvalidOperationException("Nullable object must have a value.");
            }

            return null;
        }

        // Identical CLR types need no conversion, so the value is returned as is.
        if (sourceType.ClrType() == targetType.ClrType())
        {
            return value;
        }

        bool sourceIsNumeric = sourceType.IsNumeric();
        if (sourceIsNumeric && targetType.IsEnum())
        {
            // A non-integral numeric source is first converted using the target's type code, so
            // ToEnumValue receives a value of that code's type.
            if (!TypeCodeConverter.IsIntegral(sourceType.GetTypeCode()))
            {
                value = TypeCodeConverter.ConvertValue(value, sourceType.GetTypeCode(), targetType.GetTypeCode());
            }

            return ReflectionHelper3.ToEnumValue(targetType.ClrType(), value);
        }

        bool targetIsNumeric = targetType.IsNumeric();
        if (sourceType.IsEnum() && targetIsNumeric)
        {
            // Enum to number goes through ConvertToType, with the enum's own type code as the
            // source.
            return TypeCodeConverter.ConvertToType(value, sourceType.GetTypeCode(), targetType.GetTypeCode());
        }

        if (sourceIsNumeric && targetIsNumeric)
        {
            return TypeCodeConverter.ConvertValue(value, sourceType.GetTypeCode(), targetType.GetTypeCode());
        }

        // Pairs not covered above, such as two different non-numeric, non-enum types, pass through
        // unchanged, with no cast or check made here.
        return value;
    }

    internal static TypeMapping ResolveTypeDescriptor(ResolvableNode node, bool unwrapNullable)
    {
        // With unwrapNullable set, a nullable node is replaced by a fresh TypeMapping built from
        // its ClrType. Otherwise the node itself serves as the type descriptor.
        if (unwrapNullable && node.IsNullable())
        {
            return new TypeMapping(node.ClrType());
        }

        return node;
    }

    internal static TypeMapping CreateArrayElementValue(ResolvableNode node)
    {
        // Returns null when the node's value type is not an array. Otherwise the factory receives
        // the element type and the node's constant value.
        if (!node.GetValueType().IsArray)
        {
            return null;
        }

        Type elementType = node.GetValueType().GetElementType();
        return TypedValueFactory.Create(elementType, node.GetConstantValue(), null);
    }

    internal static InvocationBase BindOperator(ExpressionKind kind, TypeMapping operandType, IPropertyContainer scope)
    {
        // Only AndAlso, OrElse and Conditional are accepted; other kinds throw in
        // GetBooleanOperatorMethodName before any lookup.
        InvocationBase method = TypeRegistry3.FindOperator(GetBooleanOperatorMethodName(kind), operandType, scope);
        if (method == null)
        {
            return null;
        }

        // A found operator is still rejected when it needs a non-null operand but the operand type
        // permits null, so callers get the same null result as when no operator exists.
        if (method.RequiresNonNullOperand() && operandType.AllowsNull())
        {
            return null;
        }

        return method;
    }

    private static string GetBooleanOperatorMethodName(ExpressionKind kind)
    {
        // In C#, && on a user-defined type asks operator false whether to skip the right side,
        // while || asks operator true; Conditional is grouped with the true test.
        if (kind == ExpressionKind.AndAlso)
        {
            return "op_False";
        }

        if (kind == ExpressionKind.Conditional || kind == ExpressionKind.OrElse)
        {
            return "op_True";
        }

        throw new ArgumentOutOfRangeException("expressionType");
    }

    internal static string GetOperatorMethodName(ExpressionKind kind)
    {
        // Maps each kind to the CLR special method name for its operator. AndAlso and OrElse share
        // the bitwise And and Or names, and kinds with no entry here, such as Coalesce and
        // Conditional, throw.
        switch (kind)
        {
            case ExpressionKind.Add:
                return "op_Addition";
            case ExpressionKind.And:
            case ExpressionKind.AndAlso:
                return "op_BitwiseAnd";
            case ExpressionKind.Complement:
                return "op_OnesComplement";
            case ExpressionKind.Divide:
                return "op_Division";
            case ExpressionKind.Equal:
                return "op_Equality";
            case ExpressionKind.ExclusiveOr:
                return "op_ExclusiveOr";
            case ExpressionKind.GreaterThan:
                return "op_GreaterThan";
            case ExpressionKind.GreaterThanOrEqual:
                return "op_GreaterThanOrEqual";
            case ExpressionKind.LeftShift:
                return "op_LeftShift";
            case ExpressionKind.LessThan:
                return "op_LessThan";
            case ExpressionKind.LessThanOrEqual:
                return "op_LessThanOrEqual";
            case ExpressionKind.Modulo:
                return "op_Modulus";
            case ExpressionKind.Multiply:
                return "op_Multiply";
            case ExpressionKind.Negate:
                return "op_UnaryNegation";
            case ExpressionKind.Not:
                return "op_LogicalNot";
            case ExpressionKind.NotEqual:
                return "op_Inequality";
            case ExpressionKind.Or:
            case ExpressionKind.OrElse:
                return "op_BitwiseOr";
            case ExpressionKind.RightShift:
                return "op_RightShift";
            case ExpressionKind.Subtract:
                return "op_Subtraction";
            default:
                throw new ArgumentOutOfRangeException("expressionType");
        }
    }

    internal static string GetOperatorSymbol(ExpressionKind kind)
    {
        // Negate and Subtract both give "-", so the symbol alone does not tell unary minus from
        // binary minus.
        switch (kind)
        {
            case ExpressionKind.Add:
                return "+";
            case ExpressionKind.And:
                return "&";
            case ExpressionKind.AndAlso:
                return "&&";
            case ExpressionKind.Coalesce:
                return "??";
            case ExpressionKind.Complement:
                return "~";
            case ExpressionKind.Conditional:
                return "?:";
            case ExpressionKind.Divide:
                return "/";
            case ExpressionKind.Equal:
                return "==";
            case ExpressionKind.ExclusiveOr:
                return "^";
            case ExpressionKind.GreaterThan:
                return ">";
            case ExpressionKind.GreaterThanOrEqual:
                return ">=";
            case ExpressionKind.LeftShift:
                return "<<";
            case ExpressionKind.LessThan:
                return "<";
            case ExpressionKind.LessThanOrEqual:
                return "<=";
            case ExpressionKind.Modulo:
                return "%";
            case ExpressionKind.Multiply:
                return "*";
            case ExpressionKind.Negate:
                return "-";
            case ExpressionKind.Not:
                return "!";
            case ExpressionKind.NotEqual:
                return "!=";
            case ExpressionKind.Or:
                return "|";
            case ExpressionKind.OrElse:
                return "||";
            case ExpressionKind.RightShift:
                return ">>";
            case ExpressionKind.Subtract:
                return "-";
            default:
                throw new ArgumentOutOfRangeException("expressionType");
        }
    }
}
