/*
 * Models a record that owns a list of child records, some of which may be groups themselves,
 * forming a tree. Reading and writing of the children is delegated to the list, and on read the
 * header's version and the data size are passed on. Lookups by header kind or by exact CLR type
 * scan only direct children, while FindParent walks the whole tree depth first.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// Base group class for registering sub groups.
/// </summary>
internal class ObjectGroup : RecordBase4
{
    private readonly ChildRecordList children = new ChildRecordList();

    internal ObjectGroup()
    {
    }

    internal ObjectGroup(NodeKind4 kind)
    {
        // Only this constructor marks the header as a container and sets its kind; the
        // parameterless one leaves the header as the base class sets it.
        GetHeader().SetIsContainer(true);
        GetHeader().SetKind(kind);
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.AppendFormat(StringTable.GetString(1247179672), GetType().Name);
        builder.AppendFormat(StringTable.GetString(1247583618), base.ToString());
        for (int index = 0; index < children.GetCount(); index++)
        {
            builder.AppendFormat(StringTable.GetString(1247583601), children[index].ToString());
        }

        builder.AppendFormat(StringTable.GetString(1247583598), GetType().Name);
        return builder.ToString();
    }

    /// <summary>
    /// Returns the first direct child whose header kind matches, without descending into nested
    /// groups, or null if none matches.
    /// </summary>
    internal RecordBase4 FindByKey(NodeKind4 kind)
    {
        for (int index = 0; index < children.GetCount(); index++)
        {
            RecordBase4 child = children[index];
            if (child.GetHeader().GetKind() == kind)
            {
                return child;
            }
        }

        return null;
    }

    /// <summary>
    /// Depth first: each child is compared by reference before its subtree is searched, so the
    /// group that directly holds the record is returned; returns null if the record is not in this
    /// tree.
    /// </summary>
    internal ObjectGroup FindParent(RecordBase4 record)
    {
        for (int index = 0; index < children.GetCount(); index++)
        {
            RecordBase4 child = children[index];
            if (child == record)
            {
                return this;
            }

            if (child is ObjectGroup)
            {
                ObjectGroup parent = ((ObjectGroup) child).FindParent(record);
                if (parent != null)
                {
                    return parent;
                }
            }
        }

        return null;
    }

    internal RecordBase4 FindByClrType(Type type)
    {
        for (int index = 0; index < children.GetCount(); index++)
        {
            RecordBase4 child = children[index];
            // The type comparison is exact, so an instance of a subclass of type does not match.
            if (child.GetType() == type)
            {
                return child;
            }
        }

        return null;
    }

    protected override void ReadChildren(BinaryReader reader)
    {
        children.Read(reader, GetHeader().GetVersion(), GetDataSize());
    }

    protected override void WriteChildren(RecordWriter writer)
    {
        children.Write(writer);
    }

    internal ChildRecordList GetChildren()
    {
        return children;
    }

    internal int GetChildCount()
    {
        return children.GetCount();
    }

    internal RecordBase4 this[int index]
    {
        get { return children[index]; }
        set { children[index] = value; }
    }
}
