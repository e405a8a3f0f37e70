/*
 * Writes one drawable to a stream as a PostScript-style document sized by a fixed page size. The
 * header carries a label from the page options and the page bounds. WriteBody opens page setup and
 * applies the height, and WriteTrailer must follow it to close that setup and finish the page.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class EpsDocument : PostScriptDocumentBase
{
	private readonly SizeF pageSize;

	public EpsDocument(Stream stream, SizeF pageSize, PageOptions options)
		: base(stream, options)
	{
		this.pageSize = pageSize;
	}

	public override void WriteTo(Drawable drawable)
	{
		drawable.Draw(CreateRenderer());
	}

	public override void WriteBody()
	{
		Output.WriteLine(StringTable2.Lookup(-2076715830));
		BeginPageSetup();
		ApplyPageHeight(pageSize.Height);
	}

	public override void WriteTrailer()
	{
		EndPageSetup();
		FinishPage();
	}

	protected override void WriteHeader(StreamWriter writer)
	{
		writer.WriteLine(StringTable2.Lookup(-2076715784));
		writer.WriteLine(StringTable2.Lookup(-2076715238), Context.GetPageOptions().Label());
		writer.WriteLine(StringTable2.Lookup(-2076715262));
		// Both dimensions are rounded up, so a 100.2 by 50 page is written as 101 by 50.
		writer.WriteLine(StringTable2.Lookup(-2076715215), Math.Ceiling(pageSize.Width), Math.Ceiling(pageSize.Height));
	}
}
