/*
 * Holds the finalize section of an AI file, passing its string content to AiSection.
 */
namespace Aspose.PSD.FileFormats.Ai
{
    public sealed class AiFinalizeSection : AiSection
    {
        internal AiFinalizeSection(string content)
            : base(content)
        {
        }
    }
}
