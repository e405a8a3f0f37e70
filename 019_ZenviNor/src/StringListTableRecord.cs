/*
 * Holds a named U3D modifier block made of a version and a list of string groups. WriteCore fills
 * the record from an ArithmeticBitReader in this order: name, a reserved uint, version, group
 * count, then for each group a count and its strings. BuildCore writes the same order, with 0 for
 * the reserved value. ToString renders the groups as nested, parenthesized, comma-separated lists.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class StringListTableRecord : TreeNode9
{
    private uint version;

    private List<List<string>> groups;

    public StringListTableRecord(U3dScene scene) : base(scene)
    {
        this.SetInfo(U3dBlockType.ModifierShadingU3D);
        this.SetGroups(new List<List<string>>());
    }

    public uint GetVersion()
    {
        return this.version;
    }

    public void SetVersion(uint value)
    {
        this.version = value;
    }

    public List<List<string>> GetGroups()
    {
        return this.groups;
    }

    public void SetGroups(List<List<string>> contentGroups)
    {
        this.groups = contentGroups;
    }

    protected override void WriteCore(ArithmeticBitReader reader)
    {
        reader.ReadString(out this.name);
        uint reserved;
        reader.ReadUInt32(out reserved);
        reader.ReadUInt32(out this.version);
        uint groupCount;
        reader.ReadUInt32(out groupCount);
        // Groups are appended to the current list without clearing it first, so reading twice into
        // one record accumulates groups. A count of zero reads no groups or strings.
        for (; groupCount > 0U; --groupCount)
        {
            List<string> strings = new List<string>();
            uint stringCount;
            reader.ReadUInt32(out stringCount);
            for (; stringCount > 0U; --stringCount)
            {
                string str;
                reader.ReadString(out str);
                strings.Add(str);
            }

            this.GetGroups().Add(strings);
        }
    }

    protected override void BuildCore(RangeEncoder writer)
    {
        writer.WriteString(this.name);
        writer.WriteUInt32(0U);
        writer.WriteUInt32(this.version);
        writer.WriteUInt32((uint)this.GetGroups().Count);
        foreach (List<string> contentGroup in this.GetGroups())
        {
            writer.WriteUInt32((uint)contentGroup.Count);
            foreach (string current in contentGroup)
                writer.WriteString(current);
        }
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        // An empty outer list, or an empty group, prints a resource text in place of its
        // parentheses, and a null string prints as empty. For example, groups [["a","b"],[]] give
        // "((a,b)," followed by that text and ")".
        if (this.GetGroups().Count == 0)
        {
            stringBuilder.Append(ResourceStrings2.GetString(-923423722));
        }
        else
        {
            stringBuilder.Append('(');
            for (int index1 = 0; index1 < this.GetGroups().Count; ++index1)
            {
                List<string> strings = this.GetGroups()[index1];
                if (strings.Count == 0)
                {
                    stringBuilder.Append(ResourceStrings2.GetString(-923423722));
                }
                else
                {
                    stringBuilder.Append('(');
                    for (int index2 = 0; index2 < strings.Count; ++index2)
                    {
                        stringBuilder.Append(strings[index2] ?? string.Empty);
                        if (index2 != strings.Count - 1)
                            stringBuilder.Append(',');
                    }

                    stringBuilder.Append(')');
                }

                if (index1 != this.GetGroups().Count - 1)
                    stringBuilder.Append(',');
            }

            stringBuilder.Append(')');
        }

        // The name and the built list fill a resource format string.
        return string.Format(ResourceStrings2.GetString(-923423715), (object)this.GetName(), (object)stringBuilder);
    }
}
