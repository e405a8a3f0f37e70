/*
 * Range node whose protection also depends on whether its target's group name is accessible. Each
 * group-name result is cached in the document's permission log, so the check runs once per
 * distinct name. Cloning copies the target, and setting content also writes the text into the
 * shape's label data.
 */
using System;
using System.Collections.Generic;

internal sealed class CachedFlagNode : ChildSink
{
    internal override ShapeAdapter Clone(bool isCloneChildren, INodeObserver observer)
    {
        var node = (CachedFlagNode)base.Clone(isCloneChildren, observer);
        // The copied target keeps the clone from sharing a mutable target object with the
        // original.
        if (mTarget != null)
            node.mTarget = (ChildNode4)mTarget.Copy();
        return node;
    }

    public override bool IsProtected
    {
        get { return base.IsProtected || hasWritePermission(); }
    }

    private bool hasWritePermission()
    {
        if (GetTarget().GroupName != null)
        {
            // The cache key is the hash of the decoded group name, so names with equal hashes
            // share one cached result.
            int hashCode = DigestHelper.Decode(GetTarget().GroupName).GetHashCode();
            Dictionary<int, bool> rangeLookupLog = GetShape().Document != null ? GetShape().Document.GetPermissionLookupLog() : null;
            bool lookupResult;
            if (rangeLookupLog != null && rangeLookupLog.TryGetValue(hashCode, out lookupResult))
                return lookupResult;

            bool userFound;
            try
            {
                userFound = ByteTransform.IsAccessible(GetTarget().GroupName);
            }
            catch
            {
                userFound = false;
            }

            // The add is only reached after TryGetValue missed, so the key is not already present.
            if (rangeLookupLog != null) rangeLookupLog.Add(hashCode, userFound);
            return userFound;
        }

        return false;
    }

    internal override CellState2 GetNodeKind()
    {
        return CellState2.Range;
    }

    internal ChildNode4 GetTarget()
    {
        return mTarget;
    }

    internal void SetTarget(ChildNode4 value)
    {
        mTarget = value;
    }

    internal override void SetContent(string content)
    {
        base.SetContent(content);
        // Empty content continues only when labels already exist, so those labels get cleared.
        // Otherwise empty text creates no shape or label data.
        if (!StringHelper.HasChars(content))
        {
            if (GetShapeData() == null || GetShapeData().GetLabelInfo() == null || GetShapeData().GetLabelInfo().GetLabels() == null)
                return;
        }

        SetShapeData(GetShapeData() == null ? new NewElement() : GetShapeData());
        LabelInfo info = GetShapeData().GetLabelInfo();
        // Missing shape data, label info and label sets are created in turn so that SetPrimaryText
        // always has a target.
        info = info == null ? new LabelInfo(IdGenerator.NewId(), string.Empty) : info;
        info.SetLabels(info.GetLabels() == null ? new LabelSet() : info.GetLabels());
        info.GetLabels().SetPrimaryText(content);
        GetShapeData().SetLabelInfo(info);
    }

    private ChildNode4 mTarget;
}
