using System.Collections.Generic;

/// <summary>
/// Base class for trimmers that drop the leading value on the first pass when the list exceeds its limit.
/// </summary>
internal abstract class ListCapacityTrimmer : ListTrimmerBase
{
    #region Constructors

    protected ListCapacityTrimmer()
    {
    }

    #endregion

    #region Methods

    public override void TrimHistory(DecodeState state)
    {
        IList<BigNumber> values = state.PopValuesInOrder();

        // On the first pass a surplus leading value is dropped.
        if (state.IsFirstPass())
        {
            // At most one leading value is dropped, and only on the first pass.
            if (ExceedsLimit(values.Count))
                values.RemoveAt(0);
            state.SetFirstPass(false);
        }

        // Not enough values?
        if (values.Count < aclr())
        {
            // Too few values abort the state before the processing overload runs.
            state.Abort();
            return;
        }

        aclr(state, values);
    }

    protected virtual bool ExceedsLimit(int count)
    {
        return count > aclr();
    }

    #endregion
}
