/*
 * Turns one layout scope's constraints into graph entries: nodes for global keys, TimelineClip
 * links for local keys, then ports and scaled connections. The calls must run in order. LinkFields
 * creates the links that ProcessFields needs, and ProcessFields throws when a target is missing.
 * PropagateNodeTypes and ProcessSide mark types on linkers they look up in the scopes dictionary.
 * ProcessRelations appends to AddedConstraints, which ProcessFields reads once. The nodeTypes and
 * visited lists, indexed by OpCode3, let ProcessFields skip global constraints and let added
 * constraints be skipped.
 */
using System;
using System.Collections.Generic;

internal sealed class FieldLinker
{
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly LayoutScope scope;
    /// <summary>
    /// MarkNodeType writes the entry at index (int)type, and IsResolved tests it with Contains.
    /// </summary>
    private readonly ChangeList nodeTypes = new ChangeList();
    /// <summary>
    /// Written by MarkVisited and MarkNodeType, and tested in IsHandled.
    /// </summary>
    private readonly ChangeList visited = new ChangeList();

    public FieldLinker(LayoutScope layout)
    {
        scope = layout;
    }

    public void LinkFields()
    {
        // Both keys are registered before locking, so the link already exists when it is locked.
        // Locking applies to every style other than None, so Both, Forward and Backward are all
        // locked.
        foreach (ShapeState state in scope.Constraints.GetValues())
        {
            RegisterLink(state.GetOffset());
            RegisterLink(state.GetMargin());
            if (state.GetStyle() != FillStyle2.None)
            {
                LockLink(state.GetOffset());
                LockLink(state.GetMargin());
            }
        }
    }

    private void LockLink(FormatKey2 key)
    {
        // Global keys resolve to graph nodes, not links, so there is nothing to lock.
        if (IsGlobal(key))
            return;

        IShapeStroke link = GetGraph().GetLink(key);
        if (link != null)
            link.SetLocked(true);
    }

    private void RegisterLink(FormatKey2 key)
    {
        if (key.GetFormat() == OpCode3.None)
            return;

        // A global key creates a node only for container types, and only if no node of that type
        // exists yet. Other global types are left alone here.
        if (IsGlobal(key))
        {
            if (NodeTypeHelper.IsContainer(key.GetFormat()) && GetGraph().GetNode(key.GetFormat()) == null)
            {
                GetGraph().SetNode(key.GetFormat());
                return;
            }
        }
        else if (GetGraph().GetLink(key) == null)
        {
            // A local key gets one TimelineClip, created only when no link exists for it yet. The
            // clip is tied to this scope's item and takes its anchors from related scopes.
            TimelineClip clip = new TimelineClip(key, scope.Key);
            GetGraph().SetLink(clip);
            clip.Keyframes().AddRange(CollectAnchors(clip.GetGeometry()));
        }
    }

    private IEnumerable<AnchorPoint> CollectAnchors(FormatKey2 key)
    {
        List<AnchorPoint> anchors = new List<AnchorPoint>();
        // Keys with no version call GetRelatedScopes with true and all others call it with false.
        // An anchor is taken from each matching scope whose graph has a node of the key's format.
        foreach (LayoutScope related in scope.GetRelatedScopes(key.GetVersion() == FlagSet08.None))
        {
            if (Matches(related.Key, key))
            {
                AnchorPoint anchor = related.Key.GetGraph().GetNode(key.GetFormat());
                if (anchor != null)
                    anchors.Add(anchor);
            }
        }

        return anchors;
    }

    private static bool Matches(ItemKey item, FormatKey2 key)
    {
        // A valid label must equal the item's name. When options are set, the kind of the item's
        // first child must be compatible with them, and an item with no children never matches.
        if (StringHelper.IsValid(key.GetLabel()) && key.GetLabel() != item.GetName())
            return false;

        if (key.GetOptions() == NodeOptions.None)
            return true;

        if (item.GetChildren().Count == 0)
            return false;

        return NodeNavigator.IsCompatible(key.GetOptions(), item.GetChildren()[0].GetKind());
    }

    public void MarkVisited(OpCode3 type)
    {
        visited[(int)type] = 0;
    }

    public void PropagateNodeTypes(Dictionary<ItemKey, LayoutScope> scopes)
    {
        TimelineClip clip;
        foreach (ShapeState state in scope.Constraints.GetValues())
        {
            if (IsLocalConstraint(state) && IsActive(state))
            {
                clip = GetTarget(state.GetOffset()) as TimelineClip;
                if (clip != null)
                {
                    // Every anchor's owner must be a key in scopes, or the indexer throws. That
                    // owner's linker records the anchor's fill as a node type, so it can later
                    // skip matching global constraints.
                    foreach (AnchorPoint anchor in clip.Keyframes())
                        scopes[anchor.Owner].Linker.MarkNodeType(anchor.GetFill());
                }
            }
        }
    }

    public void MarkNodeType(OpCode3 type)
    {
        nodeTypes[(int)type] = 0;
        // A type marked here is also marked visited, so IsHandled sees it as well.
        MarkVisited(type);
    }

    public void ProcessFields()
    {
        foreach (ShapeState state in scope.Constraints.GetValues())
            ProcessConstraint(state);

        // Added constraints are processed after the declared ones and are read only here, so
        // ProcessRelations must run first for its additions to count. Expand runs last.
        foreach (ShapeState state in scope.AddedConstraints)
            ProcessAddedConstraint(state);

        GetGraph().Expand();
    }

    private void ProcessConstraint(ShapeState state)
    {
        // Targets must already exist from LinkFields. A missing offset target throws, and so does
        // a missing margin target when a margin is given.
        if (GetTarget(state.GetOffset()) == null)
            throw new InvalidOperationException(StringTable2.Lookup(-2076759287));

        if (HasMargin(state) && GetTarget(state.GetMargin()) == null)
            throw new InvalidOperationException(StringTable2.Lookup(-2076759287));

        // A global active constraint whose type was marked through MarkNodeType is skipped
        // entirely.
        if (IsResolved(state))
            return;

        if (HasNoMargin(state))
        {
            AddPortFromConstraint(state);
            return;
        }

        AddConnections(state);
    }

    private bool IsResolved(ShapeState state)
    {
        if (!IsGlobalConstraint(state))
            return false;

        if (!IsActive(state))
            return false;

        return nodeTypes.Contains((int)state.GetOffset().GetFormat());
    }

    private void AddPortFromConstraint(ShapeState state)
    {
        if (!IsActive(state))
            return;

        AddPort(state.GetOffset(), (float)state.GetWidth());
    }

    private void AddConnections(ShapeState state)
    {
        FormatKey2 source = state.GetOffset();
        FormatKey2 target = state.GetMargin();
        float scale = (float)state.GetScale();
        // Reverse connections divide by the scale: with scale 2, source to target gets 2 and
        // target to source gets 0.5. Both adds a strict and a non-strict connection in each
        // direction, while None adds only one strict forward connection.
        switch (state.GetStyle())
        {
            case FillStyle2.None:
                AddConnection(source, target, scale, true);
                return;
            case FillStyle2.Both:
                AddConnection(source, target, scale, true);
                AddConnection(source, target, scale, false);
                AddConnection(target, source, 1f / scale, true);
                AddConnection(target, source, 1f / scale, false);
                return;
            case FillStyle2.Forward:
                AddConnection(source, target, scale, false);
                return;
            case FillStyle2.Backward:
                AddConnection(target, source, 1f / scale, false);
                return;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076759241));
        }
    }

    private void AddPort(FormatKey2 key, float width)
    {
        IStrokeOptions target = GetTarget(key);
        if (IsGlobal(key) && NodeTypeHelper.IsFixed(key.GetFormat()))
            return;

        GetGraph().GetPorts().Add(new PortLayout(target, width));
    }

    private void AddConnection(FormatKey2 source, FormatKey2 target, float scale, bool strict)
    {
        IStrokeOptions from = GetTarget(source);
        IStrokeOptions to = GetTarget(target);
        GetGraph().GetConnections().Add(new ScaleCalculator2(from, to, scale, strict));
    }

    private void ProcessAddedConstraint(ShapeState state)
    {
        // An added constraint is skipped when a marked type or an active declared constraint
        // already covers it, so a generated default never duplicates an explicit constraint.
        if (IsHandled(state.GetOffset()))
            return;

        if (HasNoMargin(state))
        {
            AddPort(state.GetOffset(), (float)state.GetWidth());
            return;
        }

        AddConnection(state.GetOffset(), state.GetMargin(), (float)state.GetScale(), true);
    }

    public void ProcessBookmarks()
    {
        foreach (LayoutMetrics5 metrics in scope.Metrics.GetValues())
        {
            IStrokeOptions target = GetGraph().ResolveTarget(metrics.Matrix());
            // Metrics whose matrix resolves to no target are skipped without a label.
            if (target != null)
                GetGraph().GetLabels().Add(new LayoutSnapshot(target, metrics.Height(), metrics.MaxLength(), metrics.Width(), metrics.Matrix()));
        }
    }

    private static bool HasMargin(ShapeState state)
    {
        return state.GetMargin().GetFormat() != OpCode3.None;
    }

    private static bool HasNoMargin(ShapeState state)
    {
        return !HasMargin(state);
    }

    private static bool IsGlobal(FormatKey2 key)
    {
        return key.GetVersion() == FlagSet08.Global;
    }

    private static bool IsGlobalConstraint(ShapeState state)
    {
        return IsGlobal(state.GetOffset());
    }

    private static bool IsLocalConstraint(ShapeState state)
    {
        return !IsGlobalConstraint(state);
    }

    private static bool IsActive(ShapeState state)
    {
        // Forward and Backward constraints are never active, so they are ignored for marking,
        // resolving and side detection.
        if (IsEmpty(state))
            return false;

        return state.GetStyle() == FillStyle2.Both || state.GetStyle() == FillStyle2.None;
    }

    private static bool IsEmpty(ShapeState state)
    {
        return IsLocalConstraint(state) && state.GetStyle() == FillStyle2.Both && HasNoMargin(state) && MathUtil.AreEqual(state.GetWidth(), 0d);
    }

    private IStrokeOptions GetTarget(FormatKey2 key)
    {
        if (key.GetFormat() == OpCode3.None)
            return null;

        if (key.GetVersion() == FlagSet08.Global)
            return GetGraph().GetNode(key.GetFormat());

        return GetGraph().GetLink(key);
    }

    private bool IsHandled(FormatKey2 key)
    {
        // A global key counts as handled if its type was visited or if some active global
        // constraint targets that type. A local key counts as handled if an active constraint has
        // an equal offset key.
        if (IsGlobal(key))
        {
            if (visited.Contains((int)key.GetFormat()))
                return true;

            return HasFieldOfType(key.GetFormat());
        }

        return ContainsNode(key);
    }

    public bool HasFieldOfType(OpCode3 type)
    {
        foreach (ShapeState state in scope.Constraints.GetValues())
        {
            if (IsGlobalConstraint(state) && IsActive(state) && state.GetOffset().GetFormat() == type)
                return true;
        }

        return false;
    }

    public bool ContainsNode(FormatKey2 key)
    {
        foreach (ShapeState state in scope.Constraints.GetValues())
        {
            if (IsActive(state) && state.GetOffset().Equals(key))
                return true;
        }

        return false;
    }

    public void ProcessRelations(Dictionary<ItemKey, LayoutScope> scopes)
    {
        // scope.Key must be an ItemGroup or the cast throws. Each layout gets a decision for both
        // sides, plus offset-only marker constraints for eight more attribute types that
        // ProcessFields consumes later.
        foreach (Layout2 layout in ((ItemGroup)scope.Key).Layouts.Values)
        {
            ProcessSide(layout, true, scopes);
            ProcessSide(layout, false, scopes);
            AddMarker(layout, OpCode3.Top);
            AddMarker(layout, OpCode3.Bottom);
            AddMarker(layout, OpCode3.CenterX);
            AddMarker(layout, OpCode3.CenterY);
            AddMarker(layout, OpCode3.Width);
            AddMarker(layout, OpCode3.Height);
            AddMarker(layout, OpCode3.Baseline);
            AddMarker(layout, OpCode3.LastBaseline);
        }
    }

    private void AddMarker(Layout2 layout, OpCode3 type)
    {
        ShapeState state = new ShapeState();
        state.SetOffset(CreateKey(layout, type));
        scope.AddedConstraints.Add(state);
    }

    private static FormatKey2 CreateKey(Layout2 layout, OpCode3 type)
    {
        return new FormatKey2(type, FlagSet08.None, layout.GetKey().GetName());
    }

    private void ProcessSide(Layout2 layout, bool leading, Dictionary<ItemKey, LayoutScope> scopes)
    {
        OpCode3 first, second;
        bool addGuide;
        // The layout's own key must be in scopes; that scope's linker receives the guide marking
        // below.
        LayoutScope related = scopes[layout.GetKey()];
        first = OpCode3.None;
        second = OpCode3.None;
        // Takes at most two distinct formats from active side constraints, in declaration order.
        // Repeats of the first format are ignored.
        foreach (ShapeState state in scope.Constraints.GetValues())
        {
            if (IsSideConstraint(state, layout, leading) && IsActive(state))
            {
                if (first == OpCode3.None)
                {
                    first = state.GetOffset().GetFormat();
                }
                else if (second == OpCode3.None && state.GetOffset().GetFormat() != first)
                {
                    second = state.GetOffset().GetFormat();
                    break;
                }
            }
        }

        addGuide = false;
        // With no side constraint, the side defaults to margin plus guide and a margin constraint
        // is added. With one constraint, it is paired with the guide, or with the margin if it
        // already is a guide. For example, only Left on the leading side gives Left and LeftGuide,
        // with addGuide true.
        if (first == OpCode3.None)
        {
            addGuide = true;
            first = GetMargin(leading);
            scope.AddedConstraints.Add(CreateMarginConstraint(leading, layout));
            second = GetGuide(leading);
        }
        else if (second == OpCode3.None)
        {
            addGuide = !IsGuide(first);
            if (addGuide)
            {
                second = GetGuide(leading);
            }
            else
            {
                second = GetMargin(leading);
                scope.AddedConstraints.Add(CreateMarginConstraint(leading, layout));
            }
        }

        layout.SetKeys(first, second, leading);
        // The guide constraint is dropped when the layout's scope already has an active global
        // field of the guide type. In every other case the guide type is marked on that scope,
        // even when no guide constraint is added.
        if (addGuide && related.Linker.HasFieldOfType(GetGuide(leading)))
            addGuide = false;
        else
            related.Linker.MarkNodeType(GetGuide(leading));

        if (addGuide)
            scope.AddedConstraints.Add(CreateGuideConstraint(leading, layout));
    }

    private static bool IsSideConstraint(ShapeState state, Layout2 layout, bool leading)
    {
        // Only keys with no version that are labelled with the layout's name count. Left,
        // LeftMargin, Leading and LeftGuide belong to the leading side, and their right-hand
        // counterparts belong to the trailing side.
        if (state.GetOffset().GetVersion() != FlagSet08.None || state.GetOffset().GetLabel() != layout.GetKey().GetName())
            return false;

        switch (state.GetOffset().GetFormat())
        {
            case OpCode3.Left:
            case OpCode3.LeftMargin:
            case OpCode3.Leading:
            case OpCode3.LeftGuide:
                return leading;
            case OpCode3.Right:
            case OpCode3.Trailing:
            case OpCode3.RightGuide:
            case OpCode3.RightMargin:
                return !leading;
            default:
                return false;
        }
    }

    private static bool IsGuide(OpCode3 type)
    {
        return type == OpCode3.LeftGuide || type == OpCode3.RightGuide;
    }

    private static OpCode3 GetGuide(bool leading)
    {
        if (!leading)
            return OpCode3.RightGuide;

        return OpCode3.LeftGuide;
    }

    private static OpCode3 GetMargin(bool leading)
    {
        if (!leading)
            return OpCode3.RightMargin;

        return OpCode3.LeftMargin;
    }

    private static ShapeState CreateMarginConstraint(bool leading, Layout2 layout)
    {
        ShapeState state = new ShapeState();
        state.SetOffset(CreateKey(layout, GetMargin(leading)));
        return state;
    }

    private static ShapeState CreateGuideConstraint(bool leading, Layout2 layout)
    {
        ShapeState state = new ShapeState();
        state.SetOffset(CreateKey(layout, GetGuide(leading)));
        // The margin key is built from the guide type alone, which connects the layout's own guide
        // key to it.
        state.SetMargin(new FormatKey2(GetGuide(leading)));
        return state;
    }

    private LayoutGraph GetGraph()
    {
        // All graph reads and writes go through the scope's key item.
        return scope.Key.GetGraph();
    }
}
