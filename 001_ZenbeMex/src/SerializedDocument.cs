/*
 * Holds a parsed fah document, built from an existing instance or from raw bytes, and exposes its
 * two byte forms. It can also export the document through an IBoxFactory into a CertificateSource.
 */
using System;
using System.IO;

internal sealed class SerializedDocument
{
	private fah document;

	public SerializedDocument(fah document)
	{
		this.document = document;
	}

	public SerializedDocument(byte[] data)
		: this(ParseDocument(data))
	{
	}

	/// <summary>
	/// Any parsing failure, argument errors included, becomes an mkk with the original message
	/// appended and the original kept as the inner exception.
	/// </summary>
	private static fah ParseDocument(byte[] data)
	{
		try
		{
			return fah.bdnq(data);
		}
		catch (ArgumentException ex)
		{
			throw new mkk(StringTable.cgza(1246129279) + ex.Message, ex);
		}
		catch (Exception ex2)
		{
			throw new mkk(StringTable.cgza(1246129279) + ex2.Message, ex2);
		}
	}

	public fah GetDocument()
	{
		return document;
	}

	public byte[] GetDocumentBytes()
	{
		return document.bdns();
	}

	public byte[] GetDocumentBytesAlt()
	{
		return document.ewmy();
	}

	public CertificateSource ExportTo(IBoxFactory factory)
	{
		try
		{
			// The source bytes are wrapped in a read-only MemoryStream; any failure while reading
			// or converting is rethrown as iwr.
			IStreamReader reader = factory.Create(document.bdnr()).dcre(new MemoryStream(document.bdns(), writable: false));
			byte[] array;
			using (reader.GetStream())
			{
				array = StreamReader2.dkmp(reader.GetStream());
			}
			return CertificateSource.cthv(array);
		}
		catch (Exception ex)
		{
			throw new iwr(StringTable.cgza(1246129248) + ex.Message, ex);
		}
	}
}
