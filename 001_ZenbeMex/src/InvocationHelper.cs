/*
 * Helps call bound members: Invoke turns a target and argument sources into values, evaluating
 * each argument against its parameter's spec, and hands them to the call site. ConvertValue adapts
 * a value between two argument specs with enum and numeric rules. The remaining members build
 * specs for by-reference and array sources, look up operator overloads by kind, and map each kind
 * to a table string for descriptions and labels. All members are static and the private
 * constructor prevents instances.
 */
using System;
using System.Drawing.Drawing2D;
using System.Linq;

internal sealed class InvocationHelper
{
    private InvocationHelper()
    {
    }
    /// <summary>
    /// Returns whatever the call site returns for the evaluated arguments. A null target gives a
    /// null instance. When the call site is optional, the last parameter's spec is used for that
    /// parameter and for every argument after it.
    /// </summary>
    internal static object Invoke(CallSiteBase callSite, BindingSource3 target, BindingSource3[] arguments)
    {
        ArgumentAttribute[] parameters;
        ArgumentSpec paramsSpec;
        object instance = target != null ? target.GetValue() : null;
        parameters = callSite.GetArguments();
        // Only an optional call site gets a params spec; otherwise each argument index must have a
        // matching declared parameter.
        paramsSpec = callSite.IsOptional() ? parameters[parameters.Length - 1].GetSpec() : null;
        // Counts from 0 to 5 use the fixed-arity Invoke overloads, with arguments evaluated left
        // to right; larger counts are first collected into an object array.
        switch (arguments.Length)
        {
        case 0:
            {
                return callSite.Invoke(instance);
            }
        case 1:
            {
                return callSite.Invoke(instance, EvaluateArgument(parameters, paramsSpec, arguments, 0));
            }
        case 2:
            {
                return callSite.Invoke(instance, EvaluateArgument(parameters, paramsSpec, arguments, 0), EvaluateArgument(parameters, paramsSpec, arguments, 1));
            }
        case 3:
            {
                return callSite.Invoke(instance, EvaluateArgument(parameters, paramsSpec, arguments, 0), EvaluateArgument(parameters, paramsSpec, arguments, 1), EvaluateArgument(parameters, paramsSpec, arguments, 2));
            }
        case 4:
            {
                return callSite.Invoke(instance, EvaluateArgument(parameters, paramsSpec, arguments, 0), EvaluateArgument(parameters, paramsSpec, arguments, 1), EvaluateArgument(parameters, paramsSpec, arguments, 2), EvaluateArgument(parameters, paramsSpec, arguments, 3));
            }
        case 5:
            {
                return callSite.Invoke(instance, EvaluateArgument(parameters, paramsSpec, arguments, 0), EvaluateArgument(parameters, paramsSpec, arguments, 1), EvaluateArgument(parameters, paramsSpec, arguments, 2), EvaluateArgument(parameters, paramsSpec, arguments, 3), EvaluateArgument(parameters, paramsSpec, arguments, 4));
            }
        default:
            {
                int index;
                object[] values = new object[arguments.Length];
                for (index = 0; index < values.Length; index++)
                {
                    values[index] = EvaluateArgument(parameters, paramsSpec, arguments, index);
                }
                return callSite.Invoke(instance, values);
            }
        }
    }
    /// <summary>
    /// Chooses the spec for one argument and evaluates the argument against it. For example, with
    /// three parameters, a params spec and five arguments, indexes 0 and 1 use their own parameter
    /// specs and indexes 2, 3 and 4 use the params spec. With no params spec, the index reads
    /// parameters directly.
    /// </summary>
    private static object EvaluateArgument(ArgumentAttribute[] parameters, ArgumentSpec paramsSpec, BindingSource3[] arguments, int index)
    {
        ArgumentSpec spec = paramsSpec == null || index < parameters.Length - 1 ? parameters[index].GetSpec() : paramsSpec;
        return arguments[index].Evaluate(spec);
    }
    /// <summary>
    /// Converts a value from one spec to another; a value that matches no rule below is returned
    /// unchanged.
    /// </summary>
    internal static object ConvertValue(object value, ArgumentSpec from, ArgumentSpec to)
    {
        if (value == null)
        {
            // A null from a nullable spec going into a spec that requires a value throws; any
            // other null is returned as null.
            if (from.IsNullable() && to.RequiresValue())
            {
                throw new System.InvalidOperationException(StringTable.Get(1247198671));
            }
            return null;
        }
        // The same effective type needs no conversion.
        if (from.EffectiveType() == to.EffectiveType())
        {
            return value;
        }
        bool fromNumeric = from.IsNumeric();
        // Numeric to enum: an integral source goes straight to the enum. A non-integral source,
        // such as the double 2.0, is first converted to the target's type code and then turned
        // into the enum value.
        if (fromNumeric && to.IsEnum())
        {
            if (!TypeCodeConverter.IsIntegral(from.GetTypeCode()))
            {
                value = TypeCodeConverter.ConvertValue(value, from.GetTypeCode(), to.GetTypeCode());
            }
            return ReflectionTypeHelper.ToEnumValue(to.EffectiveType(), value);
        }
        bool toNumeric = to.IsNumeric();
        // Enum to numeric uses ConvertTo, while numeric to numeric below uses ConvertValue; both
        // are keyed by the two type codes.
        if (from.IsEnum() & toNumeric)
        {
            return TypeCodeConverter.ConvertTo(value, from.GetTypeCode(), to.GetTypeCode());
        }
        if (fromNumeric & toNumeric)
        {
            return TypeCodeConverter.ConvertValue(value, from.GetTypeCode(), to.GetTypeCode());
        }
        return value;
    }
    /// <summary>
    /// Returns the source itself unless it is passed by reference and is nullable; in that case a
    /// new spec built only from its effective type is returned.
    /// </summary>
    internal static ArgumentSpec ToTypeReference(BindingSource3 source, bool byReference)
    {
        if (!byReference || !source.IsNullable())
        {
            return source;
        }
        return new ArgumentSpec(source.EffectiveType());
    }
    /// <summary>
    /// Gives a spec for the element type of an array-declared source that carries the source's
    /// flags; a non-array source gives null.
    /// </summary>
    internal static ArgumentSpec ResolveArrayType(BindingSource3 source)
    {
        if (!source.DeclaredType().IsArray)
        {
            return null;
        }
        return BinderHelper.MakeSpec(source.DeclaredType().GetElementType(), source.GetFlags(), (object)null);
    }
    /// <summary>
    /// Looks up a call site by the kind's operator name. An expanded match is rejected when the
    /// spec is strict, and a missing match also gives null.
    /// </summary>
    internal static CallSiteBase FindOverload(ArrayTypeKind kind, ArgumentSpec spec, EvaluationContext context)
    {
        CallSiteBase callSite = TypeConverterRegistry.Find(GetOperatorName(kind), spec, context);
        if (callSite == null)
        {
            return null;
        }
        if (callSite.IsExpanded() && spec.IsStrict())
        {
            return null;
        }
        return callSite;
    }
    /// <summary>
    /// Only Convert, Equal and ConvertChecked have names, and Equal and ConvertChecked share one.
    /// Any other kind throws, and FindOverload does not catch that exception.
    /// </summary>
    private static string GetOperatorName(ArrayTypeKind kind)
    {
        switch (kind)
        {
        case ArrayTypeKind.Convert:
            {
                return StringTable.Get(1247198218);
            }
        case ArrayTypeKind.Equal:
        case ArrayTypeKind.ConvertChecked:
            {
                return StringTable.Get(1247196155);
            }
        default:
            {
                throw new System.ArgumentOutOfRangeException(StringTable.Get(1247196149));
            }
        }
    }
    /// <summary>
    /// Maps an operator kind to a table string. AddChecked shares its string with Convert, and
    /// RightShift shares one with ConvertChecked. And and Equal have no case here, so they throw
    /// like any unknown kind.
    /// </summary>
    internal static string GetDescription(ArrayTypeKind kind)
    {
        switch (kind)
        {
        case ArrayTypeKind.Add:
            {
                return StringTable.Get(1247196130);
            }
        case ArrayTypeKind.AddChecked:
        case ArrayTypeKind.Convert:
            {
                return StringTable.Get(1247196112);
            }
        case ArrayTypeKind.Divide:
            {
                return StringTable.Get(1247196100);
            }
        case ArrayTypeKind.ExclusiveOr:
            {
                return StringTable.Get(1247196076);
            }
        case ArrayTypeKind.GreaterThan:
            {
                return StringTable.Get(1247196050);
            }
        case ArrayTypeKind.GreaterThanOrEqual:
            {
                return StringTable.Get(1247196032);
            }
        case ArrayTypeKind.LeftShift:
            {
                return StringTable.Get(1247196011);
            }
        case ArrayTypeKind.LessThan:
            {
                return StringTable.Get(1247195998);
            }
        case ArrayTypeKind.LessThanOrEqual:
            {
                return StringTable.Get(1247195962);
            }
        case ArrayTypeKind.Modulo:
            {
                return StringTable.Get(1247195951);
            }
        case ArrayTypeKind.Multiply:
            {
                return StringTable.Get(1247195933);
            }
        case ArrayTypeKind.Negate:
            {
                return StringTable.Get(1247195908);
            }
        case ArrayTypeKind.Not:
            {
                return StringTable.Get(1247195883);
            }
        case ArrayTypeKind.NotEqual:
            {
                return StringTable.Get(1247195865);
            }
        case ArrayTypeKind.Or:
            {
                return StringTable.Get(1247195842);
            }
        case ArrayTypeKind.Power:
            {
                return StringTable.Get(1247195830);
            }
        case ArrayTypeKind.RightShift:
        case ArrayTypeKind.ConvertChecked:
            {
                return StringTable.Get(1247195802);
            }
        case ArrayTypeKind.Subtract:
            {
                return StringTable.Get(1247195791);
            }
        case ArrayTypeKind.SubtractChecked:
            {
                return StringTable.Get(1247195763);
            }
        default:
            {
                throw new System.ArgumentOutOfRangeException(StringTable.Get(1247195750));
            }
        }
    }
    /// <summary>
    /// Maps every listed operator kind to its label string; NotEqual and SubtractChecked read the
    /// same entry. Unlisted kinds throw ArgumentOutOfRangeException.
    /// </summary>
    internal static string GetLabel(ArrayTypeKind kind)
    {
        switch (kind)
        {
        case ArrayTypeKind.Add:
            {
                return StringTable.Get(1247195731);
            }
        case ArrayTypeKind.AddChecked:
            {
                return StringTable.Get(1247081020);
            }
        case ArrayTypeKind.Convert:
            {
                return StringTable.Get(1247195723);
            }
        case ArrayTypeKind.And:
            {
                return StringTable.Get(1247195714);
            }
        case ArrayTypeKind.Divide:
            {
                return StringTable.Get(1247195705);
            }
        case ArrayTypeKind.Equal:
            {
                return StringTable.Get(1247195697);
            }
        case ArrayTypeKind.ExclusiveOr:
            {
                return StringTable.Get(1247108831);
            }
        case ArrayTypeKind.GreaterThan:
            {
                return StringTable.Get(1247195688);
            }
        case ArrayTypeKind.GreaterThanOrEqual:
            {
                return StringTable.Get(1247195687);
            }
        case ArrayTypeKind.LeftShift:
            {
                return StringTable.Get(1247037665);
            }
        case ArrayTypeKind.LessThan:
            {
                return StringTable.Get(1247195679);
            }
        case ArrayTypeKind.LessThanOrEqual:
            {
                return StringTable.Get(1247145601);
            }
        case ArrayTypeKind.Modulo:
            {
                return StringTable.Get(1247145165);
            }
        case ArrayTypeKind.Multiply:
            {
                return StringTable.Get(1247195670);
            }
        case ArrayTypeKind.Negate:
            {
                return StringTable.Get(1247031633);
            }
        case ArrayTypeKind.Not:
            {
                return StringTable.Get(1247081012);
            }
        case ArrayTypeKind.NotEqual:
            {
                return StringTable.Get(1247037317);
            }
        case ArrayTypeKind.Or:
            {
                return StringTable.Get(1247195661);
            }
        case ArrayTypeKind.Power:
            {
                return StringTable.Get(1247195653);
            }
        case ArrayTypeKind.RightShift:
            {
                return StringTable.Get(1247195644);
            }
        case ArrayTypeKind.ConvertChecked:
            {
                return StringTable.Get(1247195636);
            }
        case ArrayTypeKind.Subtract:
            {
                return StringTable.Get(1247145297);
            }
        case ArrayTypeKind.SubtractChecked:
            {
                return StringTable.Get(1247037317);
            }
        default:
            {
                throw new System.ArgumentOutOfRangeException(StringTable.Get(1247195619));
            }
        }
    }
}
