using System;

/// <summary>RecordSet2 class.</summary>
internal sealed class RecordSet2 : FloatArrayKey
{
    private CmykColor3[] _items;

    /// <summary>
    /// Gets the items.
    /// </summary>
    /// <returns>The items.</returns>
    public CmykColor3[] GetItems()
    {
        return this._items;
    }

    /// <summary>
    /// Sets the items.
    /// </summary>
    /// <param name="items">The items.</param>
    public void SetItems(CmykColor3[] items)
    {
        this._items = items;
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
        var childColorsStringBuilder = new System.Text.StringBuilder();
        // A null item list throws here, while equality and hashing tolerate null; every item is
        // followed by a comma and space, including the last.
        foreach (var item in this._items)
        {
            childColorsStringBuilder.Append(item.ToString() + ", ");
        }
        return string.Format(
            "{0} (Child colors: {1})",
            base.ToString(), childColorsStringBuilder);
    }

    #region Equals


    private bool Equals(RecordSet2 other)
    {
        // Items are compared element by element after the base content check, so two instances
        // with equal but separate arrays can compare equal.
        return this.EqualsContent(other) && TextLayout2.ArraysEqual<CmykColor3>(this._items, other._items);
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns><c>true</c> if the specified object  is equal to the current object; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        return obj is RecordSet2 && this.Equals((RecordSet2)obj);
    }


    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object" />.
    /// </returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // The array contents are hashed, so equal instances holding separate arrays hash alike.
            return (base.GetHashCode() * 397) ^ ArrayHelper.GetArrayHashCode(this._items);
        }
    }

    #endregion

    internal override int GetKind()
    {
        unchecked
        {
            // Unchecked wraparound keeps a large code from throwing; for example base kind 2 and
            // code 3 give 14.
            return base.GetKind() + (4 * (int)this.GetCode());
        }
    }
}
