/*
 * Holds one mutable boolean behind GetFlag and SetFlag; the parameterless constructor leaves it
 * false, and the other sets it from its argument.
 */
using System.Drawing.Imaging;

// ReSharper disable once CheckNamespace
internal sealed class FlagHolder3
{
    #region Constructors

    public FlagHolder3()
    {
    }

    public FlagHolder3(bool value)
    {
        flag = value;
    }

    #endregion

    #region Fields

    private bool flag;

    #endregion

    #region Methods

    public bool GetFlag()
    {
        return flag;
    }

    public void SetFlag(bool value)
    {
        flag = value;
    }
    #endregion
}
