/*
 * Represents an expression that builds a typed array from element nodes. Create derives the
 * element type from the array type and throws AggregationException if any element cannot be
 * implicitly converted to it. Object later allocates the array and stores each element's value,
 * resolved against that element type, in source order.
 */
using System;

internal sealed class ArrayCreation : ResolvableNode
{
    private readonly ResolvableNode[] _elements;
    private readonly TypeMapping _elementType;

    private ArrayCreation(Type arrayType, TypeMapping elementType, ResolvableNode[] elements)
        : base(arrayType)
    {
        _elements = elements;
        _elementType = elementType;
    }

    internal static ArrayCreation Create(Type arrayType, ResolvableNode[] elements)
    {
        Type elementType = arrayType.GetElementType();
        TypeMapping elementMapping = new TypeMapping(elementType);
        // An empty elements array passes this check and later yields a zero-length array.
        foreach (ResolvableNode element in elements)
        {
            if (!ConversionRules4.IsConversionAllowed(element, elementMapping))
            {
                throw new AggregationException(string.Format(
                    "Cannot create an array. Cannot implicitly convert type '{1}' to '{0}'.",
                    elementType,
                    element.GetTargetType()));
            }
        }
        return new ArrayCreation(arrayType, elementMapping, elements);
    }

    public override object Object()
    {
        object array = ReflectionHelper3.CreateArray(_elementType.GetTargetType(), _elements.Length);
        for (int i = 0; i < _elements.Length; i++)
        {
            ReflectionHelper3.SetArrayElement(array, i, _elements[i].ResolveValue(_elementType));
        }
        return array;
    }

    internal override ExpressionKind CreateNode()
    {
        return ExpressionKind.NewArray;
    }
}
