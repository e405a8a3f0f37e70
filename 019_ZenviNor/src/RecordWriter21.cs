/*
 * Writes a style-keyed record as its kind via a brush writer, then its version, then its label as
 * UTF-16 bytes.
 */
using System.IO;
using System.Text;

internal sealed class RecordWriter21
{
	internal bool WriteRecord(RecordWithTarget record, System.IO.BinaryWriter writer)
	{
		StyleKey2 styleKey = (StyleKey2)record;
		new BrushWriter2().WriteTo(writer, styleKey.GetKind());

		writer.Write(styleKey.GetVersion());
		writer.Write(Encoding.Unicode.GetBytes(styleKey.GetLabel()));

		return true;
	}
}
