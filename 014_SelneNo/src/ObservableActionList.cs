/*
 * A list of PdfAction that calls OnChangeActionList only when an action is added through
 * AddAndNotify; plain Add or Insert raise nothing. The callback is NonSerialized, so it is lost on
 * serialization. Equality and hashing go by element content in order.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class ObservableActionList : List<PdfAction>
{
    [NonSerialized]
    public ChangeCallback OnChangeActionList;

    public void AddAndNotify(PdfAction action)
    {
        this.Add(action);
        // With no subscriber, the action is still added; only the notification is skipped.
        if (this.OnChangeActionList != null)
        {
            this.OnChangeActionList.Invoke(action);
        }
    }

    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }

        if (this == other)
        {
            return true;
        }

        // Requiring the exact same runtime type keeps equality symmetric.
        if (!this.GetType().Equals(other.GetType()))
        {
            return false;
        }

        return this.ContentEquals((ObservableActionList)other);
    }

    public override int GetHashCode()
    {
        int hash = 17;
        foreach (PdfAction action in this)
        {
            // Each element is folded in by position, so the same actions in a different order
            // usually hash differently; unchecked lets the value wrap instead of throwing.
            hash = unchecked(hash * 31 + (action == null ? 0 : action.GetHashCode()));
        }

        return hash;
    }

    protected bool ContentEquals(ObservableActionList other)
    {
        if (this.Count != other.Count)
        {
            return false;
        }

        for (int n = 0; n < this.Count; n++)
        {
            // Elements compare pairwise by index, so order matters.
            if (!this[n].Equals(other[n]))
            {
                return false;
            }
        }

        return true;
    }
}
