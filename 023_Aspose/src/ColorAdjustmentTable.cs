/*
 * Keeps at most one value per ColorAdjustType. Get falls back from the requested type to the
 * Default entry and then to default(TValue), so a type with no setting of its own takes on the
 * Default one. Clone gives the copy its own dictionary, so a later Set or Remove on either table
 * leaves the other unchanged.
 */
#region ColorAdjustmentTable
internal sealed class ColorAdjustmentTable<TValue>
{
    #region values
    private System.Collections.Generic.Dictionary<System.Drawing.Imaging.ColorAdjustType, TValue> values;
    #endregion

    #region ColorAdjustmentTable
    public ColorAdjustmentTable()
    {
        values = new System.Collections.Generic.Dictionary<System.Drawing.Imaging.ColorAdjustType, TValue>();
    }
    #endregion

    #region Set
    public void Set(System.Drawing.Imaging.ColorAdjustType type, TValue value)
    {
        // The indexer adds or replaces, so setting the same type twice keeps only the last value
        // and never throws.
        values[type] = value;
    }
    #endregion
    #region Get
    public TValue Get(System.Drawing.Imaging.ColorAdjustType type)
    {
        TValue val;

        if (values.TryGetValue(type, out val))
        {
            return val;
        }

        // For example, with only Default set to X, Get(Bitmap) returns X, and removing Bitmap's
        // own entry makes it return X again.
        if (values.TryGetValue(System.Drawing.Imaging.ColorAdjustType.Default, out val))
        {
            return val;
        }

        return default(TValue);
    }
    #endregion

    #region Remove
    /// <summary>
    /// Removes the value set for the specified type.
    /// </summary>
    public void Remove(System.Drawing.Imaging.ColorAdjustType type)
    {
        values.Remove(type);
    }
    #endregion

    #region Clone
    public ColorAdjustmentTable<TValue> Clone()
    {
        ColorAdjustmentTable<TValue> u = new ColorAdjustmentTable<TValue>();
        u.values = new System.Collections.Generic.Dictionary<System.Drawing.Imaging.ColorAdjustType, TValue>(values);
        return u;
    }
    #endregion
}
#endregion
