/*
 * Creates a new, empty CadMText entity on each GetCadEntity call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class MTextEntityCreator : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadMText();
    }
}
