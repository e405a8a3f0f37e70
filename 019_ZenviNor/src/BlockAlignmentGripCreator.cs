/*
 * Creates a new, empty block alignment grip object on each GetBaseObject call.
 */
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class BlockAlignmentGripCreator : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadBlockAligmentGrip(); 
    }
}
