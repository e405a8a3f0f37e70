/*
 * A plain mutable holder of a key, a value and an integer index.
 */
using System;

sealed class SavedState
{
    #region fields
    public object Key;
    public object Value;
    public int Index;
    #endregion

    #region ctor

    #region ctor1
    public SavedState()
    {
    }
    #endregion

    #endregion
}
