using Aspose.PSD.Internal.Ionic.Zlib;


namespace Aspose.PSD.FileFormats.Ai
{
	/// <summary>
	/// Section with PostScript code inside
	/// </summary>
	public sealed class AiSetupSection : AiSection
	{
		/// <summary>
		/// Only code in this assembly can create the section; the text is handed to the AiSection
		/// base.
		/// </summary>
		internal AiSetupSection(string text) : base(text)
		{
		}
    }
}
