/*
 * Named variable node in an expression tree whose runtime value is set through SetValue and read
 * through Object, with Clear returning it to the unset state. The Create overloads build it from
 * an iterated source node, a type mapping, a type with an optional value, or a bare type. An
 * optional target mapping converts each value as it is set, and a source mapping supplies constant
 * and default values. The immutable flag drives IsLocal, IsValid and IsNullable alike, and makes
 * GetBaseValue return null.
 */
using System;
using System.Collections;

internal sealed class VariableExpression : ResolvableNode, IValueContainer, IObjectHolder, ExpressionTarget
{
    private readonly string variableName;
    private readonly TypeMapping sourceType;
    private readonly TypeMapping targetType;
    private readonly bool isImmutable;
    private object currentValue;
    private bool hasValue;

    private VariableExpression(string name, Type type, TypeMapping sourceConverter, TypeMapping targetConverter, bool immutable = false)
        : base(type)
    {
        variableName = name;
        sourceType = sourceConverter;
        targetType = targetConverter;
        isImmutable = immutable;
    }

    internal static VariableExpression Create(ResolvableNode variable, Type desiredResultType, string name, IPropertyContainer context, bool fixLengths)
    {
        // A nullable source gives an object-typed, immutable variable with no mappings, which can
        // only be set to null.
        if (variable.IsNullable())
            return new VariableExpression(name, typeof (object), null, null, true);
        // Prefers a direct element mapping; otherwise the resolved type must implement IEnumerable
        // (a List<int> passes, an int throws) and its element type is looked up instead.
        var sourceConverter = ExpressionHelper.CreateArrayElementValue(variable);
        if (sourceConverter == null)
        {
            var value = ExpressionHelper.ResolveTypeDescriptor(variable, fixLengths);
            if (!typeof (IEnumerable).IsAssignableFrom(value.GetResultType()))
                throw new AggregationException(
                    string.Format("Can not iterate over an instance of type '{0}'.",
                        (object) value.GetResultType()));
            sourceConverter = TypeRegistry3.GetElementType(value, context);
        }
        if (desiredResultType != null)
        {
            // With a desired type, the element mapping is kept only as a conversion source when
            // its type differs: element int with desired long keeps it and checks it with
            // IsImplicitConversion, while desired int drops it.
            var targetConverter = desiredResultType != sourceConverter.GetResultType() ? sourceConverter : null;
            var result = new VariableExpression(name, desiredResultType, null, targetConverter);
            if ((targetConverter != null) && !ConversionRules4.IsImplicitConversion(targetConverter, result))
                throw new AggregationException(
                    string.Format(
                        "An explicit predefined conversion from type '{0}' to type '{1}' does not exist.",
                        (object) targetConverter.GetResultType(),
                        (object) result.GetResultType()));
            return result;
        }
        return Create(sourceConverter, name);
    }

    internal static VariableExpression Create(ResolvableNode variable, string name)
    {
        // A nullable source makes the variable immutable.
        return new VariableExpression(name, variable.GetResultType(), variable, null,
            variable.IsNullable());
    }

    internal static VariableExpression Create(TypeMapping variable, string name)
    {
        return new VariableExpression(name, variable.GetResultType(), variable, null);
    }

    internal static VariableExpression Create(Type type, object value, string name)
    {
        if (value == null)
        {
            // Without a value there is no source mapping, so constant and default values come back
            // null.
            return Create(type, name);
        }
        return Create(TypedValueFactory.Create(type, value), name);
    }

    internal static VariableExpression Create(Type type, string name)
    {
        return new VariableExpression(name, type, null, null);
    }

    public void SetValue(object value)
    {
        // An immutable variable still accepts null, which marks it as set.
        if (isImmutable && (value != null))
            throw new InvalidOperationException();
        currentValue = targetType != null ? ExpressionHelper.ConvertValue(value, targetType, this) : value;
        hasValue = true;
    }

    public void Clear()
    {
        currentValue = null;
        hasValue = false;
    }

    /// <summary>
    /// hasValue tells a variable set to null apart from one never set.
    /// </summary>
    public override object Object()
    {
        if (!hasValue)
            throw new InvalidOperationException(
                string.Format("Can not get the value of variable '{0}' before it is set.", variableName));
        return currentValue;
    }

    internal override string GetName()
    {
        return variableName;
    }

    public string Key()
    {
        return variableName;
    }

    internal override ExpressionKind CreateNode()
    {
        return ExpressionKind.Variable;
    }

    public override object GetConstantValue()
    {
        return sourceType == null ? null : sourceType.GetConstantValue();
    }

    public override object GetDefaultValue()
    {
        return sourceType == null ? null : sourceType.GetDefaultValue();
    }

    internal override bool IsLocal()
    {
        return isImmutable;
    }

    public override bool IsValid()
    {
        return isImmutable;
    }

    internal override object GetBaseValue()
    {
        // Immutable variables report null instead of the base value.
        return !isImmutable ? base.GetBaseValue() : null;
    }

    internal override bool IsNullable()
    {
        return isImmutable;
    }
}
