/*
 * Widget annotation for a signature form field that owns a signature dictionary and an appearance
 * stream starting empty. Its dictionary entries reference both objects, and WriteBody then writes
 * the two objects themselves, signature dictionary first.
 */
using System.Drawing;
using System.IO;

internal sealed class SignatureWidget
	: PdfAnnotation2
{
	private readonly SignatureDictionary signatureDict;
	private readonly string name;
	private readonly AppearanceStream appearance;

	internal SignatureWidget(FormFieldContext document, RectangleF rect, string name)
		: base(document, rect, AnnotationSubtype.Widget)
	{
		this.signatureDict = new SignatureDictionary(document);
		this.name = name;
		this.appearance = new AppearanceStream(document);
		this.appearance.SetStream(new MemoryStream());
	}

	internal SignatureDictionary GetSignatureDict()
	{
		return signatureDict;
	}

	internal override void WriteContent(FontStream painter, StringKeyDictionary<PdfDestination> matrix)
	{
		// The destination map is not used; the annotation is written through WriteTo on the given
		// stream.
		this.WriteTo(painter);
	}

	protected override void WriteContent(PdfWriter dictionary)
	{
		dictionary.WriteEntry("/FT", "/Sig");
		dictionary.WriteEntry("/DR", "<<>>");
		dictionary.WriteValue("/F", 132);
		dictionary.WriteEntry("/V", this.signatureDict.ReferenceString());
		dictionary.WriteEntry("/P", this.name);
		dictionary.WriteStringEntry("/T", "ZaldeTorigitalSignature");
		// The normal appearance under /AP points at the appearance stream by reference.
		dictionary.WriteKey("/AP");
		dictionary.BeginDictionary();
		dictionary.WriteKey("/N");
		dictionary.WriteValue(this.appearance.ReferenceString());
		dictionary.EndDictionary();
	}

	protected override void WriteBody(FontStream maker)
	{
		signatureDict.WriteTo(maker);
		appearance.WriteTo(maker);
	}
}
