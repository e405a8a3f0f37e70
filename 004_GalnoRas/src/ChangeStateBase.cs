/*
 * Holds the change type and style changes recorded for one compared item and lets them be saved
 * and rolled back. SaveState copies the current change type and style-change list into the merge
 * fields. RestoreState puts them back, reapplies each style change to Target through reflection,
 * then clears the snapshot, so calls pair as SaveState then RestoreState.
 */
using System.Collections.Generic;
using System.Reflection;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal abstract class ChangeStateBase
{
    #region << Variables >>

    private ChangeType changeType;
    private List<StyleChangeInfo> compareStyleInfo;
    private string id;
    private List<string> ids;
    private ChangeType mergeChangeType;
    private bool mergeProperties;
    private List<StyleChangeInfo> mergeStyleInfo;

    #endregion

    #region << Abstract Members >>

    internal abstract string ItemName { get; set; }
    internal abstract Rectangle Bounds { get; set; }
    internal abstract int Index { get; set; }
    internal abstract string Label { get; }
    internal abstract object Value { get; }
    internal abstract IShapeStyle Target { get; set; }

    #endregion

    #region << Properties >>

    internal ChangeType ChangeType
    {
        get { return changeType; }
        set { changeType = value; }
    }

    internal List<StyleChangeInfo> StyleChanges
    {
        get { return compareStyleInfo; }
        set { compareStyleInfo = value; }
    }

    internal string Text
    {
        get { return id; }
        set { id = value; }
    }

    internal List<string> TextList
    {
        get { return ids; }
        set { ids = value; }
    }

    #endregion

    #region << Methods >>

    internal virtual void SaveState()
    {
        // The flag keeps the first snapshot, so a second SaveState before RestoreState does not
        // overwrite the saved change type.
        if (!mergeProperties)
        {
            mergeChangeType = ChangeType;
            mergeProperties = true;
        }
        // Only the list reference is kept, so edits made to that same list after saving still show
        // after restoring. A null StyleChanges saves nothing and lets a later call capture the
        // list.
        if (mergeStyleInfo == null)
        {
            mergeStyleInfo = StyleChanges;
        }
    }

    internal virtual void RestoreState()
    {
        if (mergeProperties)
        {
            ChangeType = mergeChangeType;
            mergeProperties = false;
        }
        if (mergeStyleInfo != null)
        {
            StyleChanges = mergeStyleInfo;
            foreach (StyleChangeInfo change in StyleChanges)
            {
                Target.GetType().GetProperty(change.PropertyName, BindingFlags.NonPublic | BindingFlags.Instance).GetSetMethod(true)?.Invoke(Target, new object[] { change.NewValue });
            }
            mergeStyleInfo = null;
        }
    }

    #endregion
}
