using System.IO;
using Aspose.Diagram;

/// <summary>
/// Loads Visio diagrams with the load format that matches the detected document type.
/// </summary>
internal static class VisioDiagramLoader
{
	/// <summary>
	/// Loads a diagram from the stream.
	/// </summary>
	/// <param name="stream">stream</param>
	/// <returns>The Diagram class.</returns>
	internal static Diagram LoadDiagram(Stream stream)
	{
		// Detection reads from the start of the stream, whatever the current position.
		stream.Seek(0, SeekOrigin.Begin);
	    var type = DocumentTypeDetector.DetectFormat(stream, string.Empty);
		// Any detected type not listed below, including VSD itself, loads as VSD.
		var format = LoadFileFormat.VSD;
		if (type == DocumentFormat2.Vsdx)
		{
			format = LoadFileFormat.VSDX;
		}
		else if (type == DocumentFormat2.Vsdm)
		{
			format = LoadFileFormat.VSDM;
		}
		else if (type == DocumentFormat2.Vssx)
		{
			format = LoadFileFormat.VSSX;
		}
		else if (type == DocumentFormat2.Vstm)
		{
			format = LoadFileFormat.VSTM;
		}
		else if (type == DocumentFormat2.Vsx)
		{
			format = LoadFileFormat.VSX;
		}

		var loadOptions = new Aspose.Diagram.LoadOptions(format);
        CultureInstanceLoader.Validate(loadOptions, GalnoRas.Annotation.License.IsConversionApi || GalnoRas.Annotation.License.IsCombinedApi);
		return new Aspose.Diagram.Diagram(stream, loadOptions);
	}
}
