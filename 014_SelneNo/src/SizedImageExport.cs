/*
 * Writes image data of a fixed size whose content comes from a callback the caller supplies.
 * WriteTo first lets the callback write into the buffer, then runs the base WriteTo. WriteContent
 * emits six entries, among them the width, the height and the value 8. CreateCompressor returns a
 * Flate filter set up from the width when the environment's image mode is Default or Flate.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class SizedImageExport : ImageDataWriter2
{
	private readonly Size m_size;

	private readonly Action<Stream> m_contentWriter;

	public SizedImageExport(Size size, Action<Stream> contentWriter, RenderContext3 context)
		: base(context)
	{
		m_size = size;
		m_contentWriter = contentWriter;
	}

	public override void WriteTo(IndexTableWriter writer)
	{
		// The callback writes into GetBuffer() before base.WriteTo runs.
		m_contentWriter.Invoke(GetBuffer());
		base.WriteTo(writer);
	}

	internal override void WriteContent(IndexTableWriter writer)
	{
		writer.WriteEntry(StringTable.GetString(1522540900), StringTable.GetString(1522555805));
		writer.WriteEntry(StringTable.GetString(1522540648), StringTable.GetString(1522554322));
		writer.WriteEntry(StringTable.GetString(1522554305), m_size.Width);
		writer.WriteEntry(StringTable.GetString(1522554292), m_size.Height);
		writer.WriteEntry(StringTable.GetString(1522554286), StringTable.GetString(1522551157));
		writer.WriteEntry(StringTable.GetString(1522555118), 8);
	}

	internal override FormatBase CreateCompressor()
	{
		ImageMode mode = EnvironmentInfo.GetOptions().GetImageMode();
		if (mode == ImageMode.Default || mode == ImageMode.Flate)
		{
			// Uses 8 bits per component, the width as the colour count and predictor 1; any other
			// image mode falls back to the base compressor.
			FlateFilter filter = new FlateFilter();
			filter.SetBitsPerComponent(8);
			filter.SetColors(m_size.Width);
			filter.SetPredictor(1);
			filter.SetPngOptimum(true);
			return filter;
		}
		return base.CreateCompressor();
	}
}
