/*
 * A no-op NumericFormatBase: GetName and ToString return the same resource string, IndexOf returns
 * 0 for any input, including null, and Accept ignores the state.
 */
using System.Text;

internal sealed class NullNameProvider : NumericFormatBase
{
    #region Properties
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922796693);
    }
    #endregion

    #region Methods
    public override int IndexOf(string s)
    {
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
    }
    #endregion

    #region Overrides
    public override string ToString()
    {
        return ResourceStrings2.GetString(-922796693);
    }
    #endregion
}
