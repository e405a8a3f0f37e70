/*
 * Three providers, each returning a new object of one fixed CAD type on every GetBaseObject call;
 * they hold no state, so repeated calls never share an instance.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;

internal sealed class DqzObjectFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadNavisworksModelDef();
    }
}

internal sealed class BioObjectFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new AmgFilterObject();
    }
}

internal sealed class CadBlockGripLocationFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadBlockGripLocationComponent();
    }
}
