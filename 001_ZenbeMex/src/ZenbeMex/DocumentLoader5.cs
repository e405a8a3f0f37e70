/*
 * Reads a stream into a Document with the cag reader and turns the reader's failures into loader
 * exceptions.
 */
using System.IO;
using ZenbeMex.Loading;

namespace ZenbeMex;

internal sealed class DocumentLoader5 : IStreamHolder
{
	private readonly Stream stream;

	private readonly Document document;

	private readonly LoadOptions loadOptions;

	public DocumentLoader5(Stream stream, LoadOptions loadOptions, Document document)
	{
		this.stream = stream;
		this.document = document;
		this.loadOptions = loadOptions;
	}

	public void ImportNodes()
	{
		IDocumentReaderPlugin reader = new cag();
		// A ShapeConversionException becomes an incorrect-password error. An ExceptionBase2
		// becomes unsupported encryption and is kept as the inner exception. A
		// ProcessingException3 with an inner exception becomes fcj wrapping that inner one. One
		// without an inner exception propagates unchanged.
		try
		{
			reader.Read(stream, loadOptions, document);
		}
		catch (ShapeConversionException)
		{
			throw new IncorrectPasswordException(StringTable2.Lookup(-2076343558));
		}
		catch (ExceptionBase2 ex)
		{
			throw new UnsupportedEncryptionException(StringTable2.Lookup(-2076620139), ex);
		}
		catch (ProcessingException3 ex) when (ex.InnerException != null)
		{
			throw new fcj(ex.InnerException);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsFinished()
	{
		return false;
	}

	public Stream OutputStream()
	{
		return null;
	}
}
