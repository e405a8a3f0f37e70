/*
 * Turns a node list of coded values into a list of element groups, reading it once in the
 * constructor. Sentinel entries from StyleCatalog.Primitives2, matched by reference and not by
 * value, steer the walk: fjsp closes the current group and starts a new one, fjwu marks the
 * current group, and fjst stops the walk and sets the flag that IsTerminated reports. A
 * VectorPoint becomes the group's metadata, and other entries fill the first to fourth parts in
 * arrival order through CssLength.FromAny.
 */
using System.Collections.Generic;

internal sealed class ElementGroupReader : TypedWrapper
{
    private bool m_isAnonymousBlock = false;
    private IList<ElementGroup> m_leaderLineOverrides = new List<ElementGroup>();

    /// <summary>
    /// sourceData must actually be a NodeList, or the cast throws InvalidCastException.
    /// currentPoint counts the plain entries of the current group; entries past the fourth are
    /// counted but stored nowhere.
    /// </summary>
    private ElementGroupReader(CodedValue sourceData) : base(sourceData)
    {
        int currentPoint = 0;
        ElementGroup lineOverride1 = new ElementGroup();
        ElementGroup lineOverrideUncommited = lineOverride1;
        NodeList nodes = (NodeList)(object)sourceData;

        foreach (CodedValue tagsMap in nodes)
        {
            if (ReferenceEquals(tagsMap, StyleCatalog.Primitives2.fjst))
            {
                m_isAnonymousBlock = true;
                // Returning here skips the final Add below, so groups closed earlier by fjsp stay
                // but the group in progress is dropped; for [a, fjsp, b, fjst] only the group
                // holding a is kept.
                return;
            }

            if (ReferenceEquals(tagsMap, StyleCatalog.Primitives2.fjsp))
            {
                // Each separator commits the current group even when it is empty, so two
                // separators in a row give an empty group, and the part counter restarts for the
                // next group.
                GetGroups().Add(lineOverrideUncommited);
                lineOverrideUncommited = new ElementGroup();
                currentPoint = 0;
                continue;
            }

            if (ReferenceEquals(tagsMap, StyleCatalog.Primitives2.fjwu))
            {
                lineOverrideUncommited.SetMarked(true);
                continue;
            }

            // A point is checked before part counting, so it takes no part slot; a second point in
            // the same group replaces the first.
            if (tagsMap is VectorPoint)
            {
                lineOverrideUncommited.SetMetadata(NodeWrapper2.Create(tagsMap));
                continue;
            }

            if (currentPoint == 0)
            {
                lineOverrideUncommited.SetFirstPart(CssLength.FromAny(tagsMap));
            }
            else if (currentPoint == 1)
            {
                lineOverrideUncommited.SetSecondPart(CssLength.FromAny(tagsMap));
            }
            else if (currentPoint == 2)
            {
                lineOverrideUncommited.SetThirdPart(CssLength.FromAny(tagsMap));
            }
            else if (currentPoint == 3)
            {
                lineOverrideUncommited.SetFourthPart(CssLength.FromAny(tagsMap));
            }

            currentPoint++;
        }

        // After a full walk the last group is always added, so an empty list yields one empty
        // group and [a, b, fjsp, c] yields two groups, (a, b) and (c).
        GetGroups().Add(lineOverrideUncommited);
    }

    internal static ElementGroupReader Create(CodedValue sourceData)
    {
        CodedValue sourceData1 = sourceData;
        return new ElementGroupReader(sourceData1);
    }

    public bool IsTerminated()
    {
        return m_isAnonymousBlock;
    }

    public IList<ElementGroup> GetGroups()
    {
        return m_leaderLineOverrides;
    }

    /// <summary>
    /// Holds up to four parts, one metadata wrapper and a mark flag; the setters are internal, so
    /// only the reader fills them, and parts it never reaches keep their default.
    /// </summary>
    public sealed class ElementGroup
    {
        private WeightedOwner m_leaderLineIndex;

        private WeightedOwner m_leaderLineType;

        private WeightedOwner m_arrowheadIndex;

        private WeightedOwner m_linetypeIndex;

        private NodeWrapper2 m_associatedDcmEnt;

        private bool m_overriddenColor;

        public WeightedOwner GetFirstPart()
        {
            return m_leaderLineIndex;
        }

        internal void SetFirstPart(WeightedOwner value)
        {
            m_leaderLineIndex = value;
        }

        public WeightedOwner GetSecondPart()
        {
            return m_leaderLineType;
        }

        internal void SetSecondPart(WeightedOwner value)
        {
            m_leaderLineType = value;
        }

        public WeightedOwner GetThirdPart()
        {
            return m_arrowheadIndex;
        }

        internal void SetThirdPart(WeightedOwner value)
        {
            m_arrowheadIndex = value;
        }

        public WeightedOwner GetFourthPart()
        {
            return m_linetypeIndex;
        }

        internal void SetFourthPart(WeightedOwner value)
        {
            m_linetypeIndex = value;
        }

        public NodeWrapper2 GetMetadata()
        {
            return m_associatedDcmEnt;
        }

        internal void SetMetadata(NodeWrapper2 value)
        {
            m_associatedDcmEnt = value;
        }

        public bool IsMarked()
        {
            return m_overriddenColor;
        }

        internal void SetMarked(bool value)
        {
            m_overriddenColor = value;
        }
    }
}
