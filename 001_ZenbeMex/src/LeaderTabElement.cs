/*
 * Layout entity for a one-character tab with a leader. An AbsolutePositionTab inline gets its
 * element from TabLeaderFactory, and any other inline gets a plain instance.
 */
using ZenbeMex;

#pragma warning disable CS1591

internal class LeaderTabElement : LayoutEntity
{
    private TabLeader tabLeader;

    internal static LeaderTabElement FromInline(Inline inline)
    {
        AbsolutePositionTab tab = inline as AbsolutePositionTab;
        if (tab != null)
        {
            return TabLeaderFactory.Create(tab);
        }
        return new LeaderTabElement();
    }

    internal override int EntityKind => 12803;

    internal override int TextStart => 1;

    internal override int CharCount => 1;

    internal override string Text
    {
        get
        {
            if (!IsCompact)
            {
                return StringTable2.Lookup(-2076780273);
            }
            return StringTable2.Lookup(-2076780282);
        }
    }

    internal override TabLeader GetTabLeader()
    {
        return tabLeader;
    }

    internal override void SetTabLeader(TabLeader leader)
    {
        tabLeader = leader;
    }

    internal override int GetExtraSpacing()
    {
        // Example: a base spacing of 10 with HasDoubleEnd and a document tab spacing of 5 gives 10
        // * 2 + 5 = 25.
        return GetBaseSpacing() * (HasDoubleEnd ? 2 : 1) + Document().GetTabSpacing();
    }

    /// <summary>
    /// True only when there is a parent node and the run font is non-empty.
    /// </summary>
    internal override bool HasDoubleEnd => GetParentNode() != null && !GetRunFont().IsEmpty();

    internal virtual bool IsAbsolutePosition()
    {
        return false;
    }

    internal override LayoutEntity Clone()
    {
        // The copy is a plain LeaderTabElement; its leader is set before CopyTo copies the base
        // state.
        LayoutEntity clone = new LeaderTabElement();
        clone.SetTabLeader(GetTabLeader());
        CopyTo(clone);
        return clone;
    }

    internal override bool IsFloating => GetFontKind() == CharType.Floating;
}
