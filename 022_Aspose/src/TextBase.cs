/*
 * An abstract base class with only a protected parameterless constructor and no members.
 */
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.Sources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD.Exceptions;
abstract class TextBase
{
    protected TextBase()
    {
    }
}
