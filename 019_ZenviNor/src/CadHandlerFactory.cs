/*
 * Overrides the handler factory hook so that each call yields a new ColladaSourceReader2.
 */
using ZenviNor.FileFormats.Cad.CadObjects.Helpers.SplineFitting;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbTables;
internal sealed class CadHandlerFactory : ColladaNodeBase2
{
    internal override ColladaReaderBase CreateHandler()
    {
        return new ColladaSourceReader2();
    }
}
