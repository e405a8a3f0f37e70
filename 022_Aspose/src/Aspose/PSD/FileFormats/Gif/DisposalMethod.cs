/*
 * Lists five GIF frame disposal choices, valued zero through four.
 */
namespace Aspose.PSD.FileFormats.Gif
{
    public enum DisposalMethod
    {
        None, Preserve, Restore, Previuos, Undefined
    }
}
