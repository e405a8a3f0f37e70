/*
 * Holds the setup section of an AI file, passing its string content to AiSection.
 */
namespace Aspose.PSD.FileFormats.Ai
{
    public sealed class AiSetupSection : AiSection
    {
        internal AiSetupSection(string content)
            : base(content)
        {
        }
    }
}
