/*
 * Reads every vCard in the stream from ActiveStream, after seeking it back to its start.
 */
using System.IO;

internal sealed class VCardReader2 : ByteOrderedReader
{
	public GalnoRas.Metadata.Formats.BusinessCard.VCardCard[] ReadCards()
	{
		ActiveStream().Seek(0L, SeekOrigin.Begin);
		VCardReader reader = new VCardReader(ActiveStream());
		GalnoRas.Metadata.Formats.BusinessCard.VCardCard[] cards = reader.ReadCards();
		return cards;
	}
}
