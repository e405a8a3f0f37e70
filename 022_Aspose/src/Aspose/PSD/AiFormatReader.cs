/*
 * Implements the document-writer interface so that writing a document only captures bytes:
 * WriteDocument keeps the converter's "PostScript" value for GetData, and style and layer writes
 * do nothing.
 */
using Aspose.PSD.FileFormats.Ai;

namespace Aspose.PSD
{
	internal sealed class AiFormatReader : IAiDocumentWriter
	{
		private byte[] data;

		public AiFormatReader()
		{
		}

		public byte[] GetData()
		{
			return data;
		}

		private void SetData(byte[] value)
		{
			data = value;
		}

		public void WriteDocument(AiDocument document, AiDocumentContext context, string name, AiFormatVersion version, ValueConverter converter)
		{
			// The as cast leaves data null when the converter returns anything other than a byte
			// array.
			SetData(converter.Invoke("PostScript", null) as byte[]);
		}

		public void WriteStyle(IAttributeSetter attributes)
		{
		}

		public void WriteLayer(CanvasContext canvas, IGraphicsState state)
		{
		}
	}
}
