/*
 * Exports text from render settings, either as a returned string or into a writer.
 */
using System.IO;

internal interface ITextExporter
{
	string Export(RenderSettings6 settings);

	void ExportTo(RenderSettings6 settings, TextWriter writer);
}
