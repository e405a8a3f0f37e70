/*
 * Returns the List<double> stored under key 1230 in the supplied Hashtable, and the cast throws if
 * a value of another type is stored there.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class ConfigAccessor
{
    private Hashtable data = new Hashtable();

    internal ConfigAccessor(Hashtable data)
    {
        this.data = data;
    }
    #region Internal members

    internal List<double> GetValues()
    {
        return (List<double>)this.data[1230];
    }

    #endregion
}
