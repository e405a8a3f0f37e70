/*
 * Builds part names by joining the root path and a relation with a separator from the string
 * table. Pairs are built as role relation, another table string, relation path, and then the
 * subfolder with its separator when one is set. Name changes are ignored.
 */
using System;

internal abstract class NameBuilderBase : NameBuilderRoot
{
    protected NameBuilderBase(string sourcePath)
        : base(sourcePath)
    {
    }

    protected override string FormatName(string relation)
    {
        return GetRootPath() + StringTable2.Lookup(-2076844885) + relation;
    }

    protected override void OnNameChanged(string relation)
    {
    }

    protected override string FormatNamePair(string roleRelation, string relationPath)
    {
        string directory = String.Empty;
        // With no subfolder the suffix stays empty, so the pair ends with the relation path.
        if (!String.IsNullOrEmpty(GetSubFolder()))
            directory = StringTable2.Lookup(-2076844885) + GetSubFolder();

        return roleRelation + StringTable2.Lookup(-2076895500) + relationPath + directory;
    }
}
