/*
 * Calls members with converted arguments and converts values between argument descriptors. It also
 * maps a MemberKind to helper names, display names and aliases held in the string table.
 * InvokeWithArguments converts each argument node to its parameter's descriptor through
 * ConvertArgument and uses a fixed-arity Invoke overload for up to five arguments. FindInvocation
 * resolves a helper member by the name GetHelperName returns, so it accepts only the kinds that
 * method lists.
 */
using System;

namespace ZenbeMex.Internal;

internal sealed class ParameterBinder
{
    private ParameterBinder()
    {
    }

    internal static object InvokeWithArguments(MemberInvoker invoker, IDataNode target, IDataNode[] arguments)
    {
      // A null target passes a null instance to Invoke.
      object instance = target != null ? target.GetValue() : (object) null;
      ArgumentInfo2[] parameters = invoker.GetParameters();
      // For an expanded call, the element descriptor of the last parameter is used for every
      // trailing argument.
      Argument2 paramsArgument = invoker.IsExpanded() ? parameters[parameters.Length - 1].GetElementArgument() : (Argument2) null;
      // Counts 0 through 5 use dedicated Invoke overloads; larger counts are converted into an
      // object array first.
      switch (arguments.Length)
      {
        case 0:
          return invoker.Invoke(instance);
        case 1:
          return invoker.Invoke(instance, ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 0));
        case 2:
          return invoker.Invoke(instance, ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 0), ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 1));
        case 3:
          return invoker.Invoke(instance, ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 0), ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 1), ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 2));
        case 4:
          return invoker.Invoke(instance, ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 0), ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 1), ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 2), ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 3));
        case 5:
          return invoker.Invoke(instance, ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 0), ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 1), ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 2), ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 3), ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, 4));
        default:
          object[] values = new object[arguments.Length];
          for (int index = 0; index < values.Length; ++index)
            values[index] = ParameterBinder.ConvertArgument(parameters, paramsArgument, arguments, index);
          return invoker.Invoke(instance, values);
      }
    }

    private static object ConvertArgument(ArgumentInfo2[] parameters, Argument2 paramsArgument, IDataNode[] arguments, int index)
    {
      // When an element descriptor is present, the last parameter's slot and every slot after it
      // map to that descriptor. With parameters (a, params int[] rest) and three arguments, index
      // 0 uses a and indexes 1 and 2 use the int element. Without an element descriptor, an index
      // past the parameter list throws from the array access.
      Argument2 parameter = paramsArgument == null || index < parameters.Length - 1 ? parameters[index] : paramsArgument;
      return arguments[index].ConvertTo(parameter);
    }

    internal static object ConvertValue(object value, Argument2 source, Argument2 target)
    {
      // A null value passes through as null, except when a reference source meets a value-type
      // target, which throws InvalidOperationException.
      if (value == null)
      {
        return source.IsReference() && target.IsValueType() ? throw new InvalidOperationException(StringTable2.Lookup(-2076730766)) : (object) null;
      }
      // Identical underlying types need no conversion, so the original object is returned.
      if (source.GetUnderlyingType() == target.GetUnderlyingType())
        return value;
      bool sourceIsNumeric = source.IsNumeric();
      if (sourceIsNumeric && target.IsEnum())
      {
        // Integral numbers go straight to ToEnum; other numbers, such as a double, are first
        // converted to the target's type code.
        if (!TypeCodeConverter.IsIntegralType(source.GetTypeCode()))
          value = TypeCodeConverter.ConvertValue(value, source.GetTypeCode(), target.GetTypeCode());
        return AccessorRules.ToEnum(target.GetUnderlyingType(), value);
      }
      bool targetIsNumeric = target.IsNumeric();
      if (source.IsEnum() && targetIsNumeric)
        return TypeCodeConverter.ConvertValueTo(value, source.GetTypeCode(), target.GetTypeCode());
      // Numeric-to-numeric values are converted by type code; any other pairing is returned
      // unchanged.
      return sourceIsNumeric && targetIsNumeric ? TypeCodeConverter.ConvertValue(value, source.GetTypeCode(), target.GetTypeCode()) : value;
    }

    /// <summary>
    /// Only a reference node with stripReference set is replaced by a new descriptor of its
    /// underlying type; otherwise the node itself serves as the descriptor.
    /// </summary>
    internal static Argument2 ToTypeReference(IDataNode node, bool stripReference) => stripReference && node.IsReference() ? new Argument2(node.GetUnderlyingType()) : node;

    internal static Argument2 GetArrayElementReference(IDataNode node)
    {
      // A declared type that is not an array gives null; an array gives a descriptor of its
      // element type, created in the node's context.
      return !node.GetDeclaredType().IsArray ? (Argument2) null : DescriptorFactory.CreateDescriptorEx(node.GetDeclaredType().GetElementType(), node.GetContext(), (object) null);
    }

    internal static MemberInvoker FindInvocation(MemberKind kind, Argument2 argument, ISettingsSource settings)
    {
      MemberInvoker invoker = TypeConverters.FindMember(ParameterBinder.GetHelperName(kind), argument, settings);
      if (invoker == null)
        return (MemberInvoker) null;
      // A found invoker is discarded when it reports CanBind and the argument is strict.
      return invoker.CanBind() && argument.IsStrict() ? (MemberInvoker) null : invoker;
    }

    private static string GetHelperName(MemberKind kind)
    {
      // Only Char, Double and Void have helper names, with Double and Void sharing one; every
      // other kind throws.
      switch (kind)
      {
        case MemberKind.Char:
          return StringTable2.Lookup(-2076730307);
        case MemberKind.Double:
        case MemberKind.Void:
          return StringTable2.Lookup(-2076730322);
        default:
          throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076730280));
      }
    }

    internal static string GetTypeDisplayName(MemberKind kind)
    {
      // Byte and Char share a display name, as do Enum and Void; kinds not listed, such as
      // DateTime and Double, throw ArgumentOutOfRangeException.
      switch (kind)
      {
        case MemberKind.Boolean:
          return StringTable2.Lookup(-2076730283);
        case MemberKind.Byte:
        case MemberKind.Char:
          return StringTable2.Lookup(-2076730245);
        case MemberKind.Decimal:
          return StringTable2.Lookup(-2076730257);
        case MemberKind.Int16:
          return StringTable2.Lookup(-2076730217);
        case MemberKind.Int32:
          return StringTable2.Lookup(-2076730235);
        case MemberKind.Int64:
          return StringTable2.Lookup(-2076730197);
        case MemberKind.SByte:
          return StringTable2.Lookup(-2076730146);
        case MemberKind.Single:
          return StringTable2.Lookup(-2076730175);
        case MemberKind.String:
          return StringTable2.Lookup(-2076730131);
        case MemberKind.UInt16:
          return StringTable2.Lookup(-2076729582);
        case MemberKind.UInt32:
          return StringTable2.Lookup(-2076729600);
        case MemberKind.UInt64:
          return StringTable2.Lookup(-2076729553);
        case MemberKind.Object:
          return StringTable2.Lookup(-2076729506);
        case MemberKind.Array:
          return StringTable2.Lookup(-2076729524);
        case MemberKind.TimeSpan:
          return StringTable2.Lookup(-2076729483);
        case MemberKind.Guid:
          return StringTable2.Lookup(-2076729447);
        case MemberKind.Enum:
        case MemberKind.Void:
          return StringTable2.Lookup(-2076729459);
        case MemberKind.Nullable:
          return StringTable2.Lookup(-2076729422);
        case MemberKind.Type:
          return StringTable2.Lookup(-2076729434);
        default:
          throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076729399));
      }
    }

    internal static string GetTypeAlias(MemberKind kind)
    {
      // Every kind here has its own string-table key, except Array and Type, which look up the
      // same one, and DateTime and Double are covered too.
      switch (kind)
      {
        case MemberKind.Boolean:
          return StringTable2.Lookup(-2076729402);
        case MemberKind.Byte:
          return StringTable2.Lookup(-2076847908);
        case MemberKind.Char:
          return StringTable2.Lookup(-2076729346);
        case MemberKind.DateTime:
          return StringTable2.Lookup(-2076729355);
        case MemberKind.Decimal:
          return StringTable2.Lookup(-2076729364);
        case MemberKind.Double:
          return StringTable2.Lookup(-2076729372);
        case MemberKind.Int16:
          return StringTable2.Lookup(-2076934812);
        case MemberKind.Int32:
          return StringTable2.Lookup(-2076729837);
        case MemberKind.Int64:
          return StringTable2.Lookup(-2076729846);
        case MemberKind.SByte:
          return StringTable2.Lookup(-2076874239);
        case MemberKind.Single:
          return StringTable2.Lookup(-2076729854);
        case MemberKind.String:
          return StringTable2.Lookup(-2076914226);
        case MemberKind.UInt16:
          return StringTable2.Lookup(-2076913782);
        case MemberKind.UInt32:
          return StringTable2.Lookup(-2076729799);
        case MemberKind.UInt64:
          return StringTable2.Lookup(-2076896335);
        case MemberKind.Object:
          return StringTable2.Lookup(-2076847916);
        case MemberKind.Array:
          return StringTable2.Lookup(-2076875419);
        case MemberKind.TimeSpan:
          return StringTable2.Lookup(-2076729808);
        case MemberKind.Guid:
          return StringTable2.Lookup(-2076729816);
        case MemberKind.Enum:
          return StringTable2.Lookup(-2076729817);
        case MemberKind.Void:
          return StringTable2.Lookup(-2076729761);
        case MemberKind.Nullable:
          return StringTable2.Lookup(-2076913890);
        case MemberKind.Type:
          return StringTable2.Lookup(-2076875419);
        default:
          throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076729770));
      }
    }
}
