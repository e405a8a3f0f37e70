/*
 * Supplies a new CadWipeoutVariables object each time a base object is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class WipeoutVariablesFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadWipeoutVariables();
    }
}
