/*
 * Tree-search helpers and factories for shape data. FindFirstShape walks a node tree depth-first,
 * in child order, and returns the first point it finds. ToMatrix builds a transform from exactly
 * six numbers. CreateHandler picks a parameter class from an integer kind stored in a property
 * dictionary.
 */
using System;
using System.Collections.Generic;

internal static class ShapeExtensions2
{
    internal static Vector3D2 FindFirstShape(this ContainerElement container)
    {
        if (container.ChildCount() == 0)
        {
            return null;
        }

        // Children are searched in index order, and the first non-null result wins. Later children
        // are not visited.
        for (int i = 0; i < container.ChildCount(); i++)
        {
            Vector3D2 result = FindFirstShape(container[i]);
            if (result != null)
            {
                return result;
            }
        }

        return null;
    }

    /// <summary>
    /// Dispatches on the runtime type. Any node that is not a container, point sequence or Bezier
    /// segment yields null.
    /// </summary>
    internal static Vector3D2 FindFirstShape(this NodeBase5 node)
    {
        NodeBase5 t = node;
        if (t is ContainerElement)
        {
            return FindFirstShape((ContainerElement)node);
        }

        NodeBase5 tg = node;
        if (tg is PointSequence3)
        {
            return FindFirstShape((PointSequence3)node);
        }

        if (node is BezierSegment)
        {
            return FindFirstShape((BezierSegment)node);
        }

        return null;
    }

    /// <summary>
    /// A null or empty point list yields null, so the search moves on to the next sibling.
    /// </summary>
    internal static Vector3D2 FindFirstShape(this PointSequence3 sequence)
    {
        if (sequence.GetPoints() == null || sequence.GetPoints().Count == 0)
        {
            return null;
        }

        return sequence.GetPoints()[0];
    }

    internal static Vector3D2 FindFirstShape(this BezierSegment segment)
    {
        return segment.GetCurve().GetStartPoint();
    }

    /// <summary>
    /// The six values map in order to the Transform2 constructor arguments. Any other count, or
    /// null, throws.
    /// </summary>
    internal static Transform2 ToMatrix(double[] values)
    {
        if (values == null || values.Length != 6)
        {
            throw new Exception(ResourceStrings2.GetString(-923440756));
        }

        return new Transform2(values[0], values[1], values[2], values[3], values[4], values[5]);
    }

    /// <summary>
    /// Each lookup failure throws the same message with the name appended: no dictionary, a null
    /// dictionary, a missing kind key or a non-integer kind.
    /// </summary>
    internal static SerializableParameterBase CreateHandler(string name, PropertyDictionary properties)
    {
        System.Collections.Generic.Dictionary<TypedValue, TypedValue> dictionary;
        if (!TypedValue.TryGetDictionary(properties, out dictionary))
        {
            throw new Exception(ResourceStrings2.GetString(-923440785) + name);
        }

        if (dictionary == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923440785) + name);
        }

        TypedValue kindValue;
        if (!dictionary.TryGetValue(new TextValueKey(ResourceStrings2.GetString(-923451519)), out kindValue))
        {
            throw new Exception(ResourceStrings2.GetString(-923440785) + name);
        }

        int kind;
        if (!TypedValue.TryGetInt(kindValue, out kind))
        {
            throw new Exception(ResourceStrings2.GetString(-923440785) + name);
        }

        // Kind 0 creates a StyledShape and kind 1 creates a NamedEntityReader, each given the
        // original properties. Any other kind throws a different message.
        switch (kind)
        {
            case 0:
                return new StyledShape(properties);
            case 1:
                return new NamedEntityReader(properties);
            default:
                throw new Exception(ResourceStrings2.GetString(-923440814) + name);
        }
    }
}
