/*
 * Tree entry that holds owner and parent references and can walk child ids through an id-keyed map
 * to gather descendants into a ReferenceGroup. It also formats values with at most one direction
 * description, and its equality requires base equality plus the same owner and parent.
 */
using System;
using System.Collections.Generic;

[Tag]
internal sealed class TreeNode : ColorEntry
{
    private ObjectGraph owner;
    private Vector4D parent;

    public Vector4D GetParent()
    {
        return parent;
    }

    public void SetParent(Vector4D value)
    {
        parent = value;
    }

    public ObjectGraph GetOwner()
    {
        return owner;
    }

    public void SetOwner(ObjectGraph value)
    {
        owner = value;
    }

    public override string TypeName()
    {
        return StringDecoder.DecodeString(312677446);
    }

    public void CollectChildren(Dictionary<int, ColorEntry> entries, ReferenceGroup group)
    {
        foreach (int id in GetChildIds())
        {
            // Child ids that are missing from the map are skipped without error.
            if (!entries.ContainsKey(id))
            {
                continue;
            }

            ColorEntry entry = entries[id];
            // Only exact TreeNode entries have their id recorded and are descended into;
            // subclasses are not.
            if (entry.GetType() == typeof(TreeNode))
            {
                group.GetIndices().Add(id);
                ((TreeNode)entry).CollectChildren(entries, group);
            }

            // TintEffect children are added to the extras list but are not recursed into.
            if (entry.GetType() == typeof(TintEffect))
            {
                group.GetExtras().Add(entry);
            }
        }
    }

    protected override string AppendFormatted(string text, List<object> values)
    {
        bool directionWritten = false;
        foreach (object value in values)
        {
            string part;
            if (value is Direction)
            {
                // Only the first Direction gets its description; each later Direction is replaced
                // by a fixed string.
                if (directionWritten)
                {
                    part = StringDecoder.DecodeString(312957980);
                }
                else
                {
                    part = EnumDescriptions.GetDescriptionOrName((Direction)value);
                    directionWritten = true;
                }
            }
            else
            {
                part = FormatValue(value);
            }

            // Null or empty parts are dropped, and every other part is appended through the same
            // format string.
            if (!string.IsNullOrEmpty(part))
            {
                text += string.Format(StringDecoder.DecodeString(312637455), part);
            }
        }

        return text;
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }

        TreeNode other = obj as TreeNode;
        if (other == null)
        {
            return false;
        }

        if (!object.Equals(owner, other.owner))
        {
            return false;
        }

        // Owner is compared with object.Equals, while parent is compared with the == operator.
        return parent == other.parent;
    }

    public override int GetHashCode()
    {
        // The hash comes only from the base class, which stays consistent because equal nodes must
        // already be equal under base.Equals.
        return base.GetHashCode();
    }
}
