/*
 * A value node that carries a 3D position and a model graph. CollectReferences follows its indices
 * through a lookup table and gathers nested positioned items and revolved-surface objects into a
 * group. AppendFormattedValues builds a message from argument values.
 */
using System;
using System.Collections.Generic;

internal sealed class PositionedItem : ValueNode
{
    private ModelGraph appearance;
    private ZenviNor.Primitives.Point3D position;

    public ZenviNor.Primitives.Point3D GetPosition()
    {
        var me = this;
        return me.position;
    }

    public void SetPosition(ZenviNor.Primitives.Point3D value)
    {
        position = value;
    }

    public ModelGraph GetAppearance()
    {
        var me = this;
        return me.appearance;
    }

    public void SetAppearance(ModelGraph value)
    {
        appearance = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetTypeName()
    {
        return "{8E1ACEFB-72FC-11d2-842A-0060B0516FBE}";
    }

    /// <summary>
    /// Indices that are missing from the dictionary are skipped. Matches use the exact runtime
    /// type: a PositionedItem adds its key to the group's indices and is walked recursively, and a
    /// RevolvedSurfaceObject is added to the links.
    /// </summary>
    public void CollectReferences(System.Collections.Generic.Dictionary<int, ValueNode> flyoutEntryList, EntityGroup2 layersFromFlyout)
    {
        int key = default;
        foreach (int item in GetIndices())
        {
            key = item;
            if (!flyoutEntryList.ContainsKey(key))
                continue;
            ValueNode obj = flyoutEntryList[key];
            if (obj.GetType() == typeof(PositionedItem))
            {
                layersFromFlyout.GetIndices2().Add(key);
                ((PositionedItem)obj).CollectReferences(flyoutEntryList, layersFromFlyout);
            }

            if (obj.GetType() == typeof(RevolvedSurfaceObject))
                layersFromFlyout.GetLinks().Add(obj);
        }
    }

    /// <summary>
    /// Only the first TraversalOrder argument is written by its description or name, and later ones
    /// become "|". Null or empty values are skipped, and each kept value is appended through a
    /// resource format string.
    /// </summary>
    protected override string AppendFormattedValues(string message, System.Collections.Generic.List<object> args)
    {
        bool flag = false;
        foreach (object obj in args)
        {
            string value;
            if (obj is TraversalOrder)
            {
                if (!flag)
                {
                    value = EnumDescriptionHelper.GetDescriptionOrName((Enum)obj);
                    flag = true;
                }
                else
                    value = "|";
            }
            else
                value = FormatValue(obj);

            if (!string.IsNullOrEmpty(value))
                message += string.Format(ResourceStrings2.GetString(-923309554), value);
        }
        return message;
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
            return false;
        PositionedItem other;
        if ((other = obj as PositionedItem) == null)
            return false;
        return object.Equals(appearance, other.appearance) && position == other.position;
    }

    /// <summary>
    /// The hash uses only the base part. This stays consistent with Equals, because Equals first
    /// requires base equality.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
