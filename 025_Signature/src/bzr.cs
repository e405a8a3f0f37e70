/// <summary>
/// Saves spreadsheet documents, searches presentations for barcodes, routes spreadsheet text
/// signatures by kind, holds string data items, scrambles text with keyed byte arithmetic, turns
/// document input into a seekable stream and checks PDF save formats against the signature type.
/// The handler classes derive from rh&lt;T&gt; with themselves as argument and each receives a
/// loosely typed document or context that it casts to the concrete type it needs. TextScrambler
/// keeps three key arrays that its virtual Compute methods read, and ReversedTextScrambler fills
/// them and overrides those methods. SignatureDocument relies on the input handler given at
/// construction whenever no stream is present yet.
/// </summary>
internal sealed class CellsSaveHandler : rh<CellsSaveHandler>, iq {
	private int revision;
	public CellsSaveHandler() {
	}
	public int Revision {
		get {
			return revision;
		}
		set {
			revision = value;
		}
	}
	/// <summary>
	/// Passes false as the options argument, so both entry points share one save path.
	/// </summary>
	public object SaveToStream(System.IO.Stream stream, di document) {
		return this.SaveToStreamWithOptions(stream, document, false);
	}
	/// <summary>
	/// Returns null when the document is not an ot. Otherwise it picks the save format, sets the
	/// workbook password from fu.aif, maps the format to an extension, asks biu().boa for a stream
	/// with that extension and saves into it.
	/// </summary>
	public object Save2(di document) {
		object resultObject = null;
		if (document as ot != null) {
			var cellsDocument = document as ot;
			var plugin = GalnoRas.Signature.Options.CellsSaveOptions.ckc(cellsDocument.dcv(), cellsDocument.dij());
			// The password is set before the check below, so that check sees the new value rather
			// than the one loaded with the workbook.
			cellsDocument.buq().Settings.Password = fu.aif(cellsDocument);
			// Only the legacy Excel97To2003 format gets Compatible encryption with a 128-bit key,
			// and only when the workbook is encrypted and has a non-empty password.
			if (plugin == Aspose.Cells.SaveFormat.Excel97To2003 && cellsDocument.buq().Settings.IsEncrypted && (!string.IsNullOrEmpty(cellsDocument.buq().Settings.Password))) {
				cellsDocument.buq().SetEncryptionOptions(Aspose.Cells.EncryptionType.Compatible, 128);
			}
			var extension = GalnoRas.Signature.Options.CellsSaveOptions.ckc(plugin);
			System.IO.Stream outputStream = cellsDocument.biu().boa(extension);
			resultObject = this.SaveToStreamWithOptions(outputStream, document, false);
		}
		return resultObject;
	}
	/// <summary>
	/// The document must be an ot. Any other type makes the cast yield null and the dcv() call
	/// throw NullReferenceException. The format is chosen again here from dcv() and dij(), the same
	/// inputs Save2 uses, and dij().doo receives the stream only after the workbook has been
	/// written to it.
	/// </summary>
	public object SaveToStreamWithOptions(System.IO.Stream stream, di document, object options) {
		ot cellsDocument = document as ot;
		var saveFormat = GalnoRas.Signature.Options.CellsSaveOptions.ckc(cellsDocument.dcv(), cellsDocument.dij());
		cellsDocument.buq().Save(stream, saveFormat);
		cellsDocument.dij().doo(stream);
		return cellsDocument;
	}
}
internal sealed class SlidesBarcodeSearch : rh<SlidesBarcodeSearch>, il {
	public SlidesBarcodeSearch() {
	}
	/// <summary>
	/// Returns result unchanged when the context is not a re or has no presentation. Each
	/// SlidesSearchBarcodeOptions in the context's option list is passed with its dop() settings to
	/// the byp overload, along with CreateSignature as the callback. All other option types are
	/// skipped.
	/// </summary>
	public GalnoRas.Signature.Domain.SearchResult Search(GalnoRas.Signature.Domain.SearchResult result, ga context) {
		re slidesContext = context as re;
		if (slidesContext != null) {
			var saveablePresentation = slidesContext.byp();
			if (saveablePresentation != null) {
				foreach (GalnoRas.Signature.Options.SearchOptions options in context.ajf().dor()) {
					var barcodeOptions = options as GalnoRas.Signature.Options.SlidesSearchBarcodeOptions;
					if (barcodeOptions != null) {
						var settings = barcodeOptions.dop();
						slidesContext.byp(result, saveablePresentation, settings, CreateSignature);
					}
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Used as the callback for byp, so every barcode found becomes a SlidesBarcodeSignature built
	/// from the reader and the matching options.
	/// </summary>
	private GalnoRas.Signature.Domain.BaseSignature CreateSignature(Aspose.BarCode.BarCodeRecognition.BarCodeReader reader, GalnoRas.Signature.Options.SearchOptions options) {
		return new GalnoRas.Signature.Domain.SlidesBarcodeSignature(reader, options);
	}
}
internal sealed class StringDataItem : hn {
	private string text;
	public StringDataItem() {
	}
	public string Text() {
		return text;
	}
	public void Text(string value) {
		text = value;
	}
	public override object Payload {
		get {
			return this.Text();
		}
		set {
			this.Text((string)value);
		}
	}
	/// <summary>
	/// 6 is the code CopyFrom accepts for another StringDataItem.
	/// </summary>
	public override int DataType {
		get {
			return 6;
		}
	}
	/// <summary>
	/// awa is copied before the switch, so a source with an unsupported DataType throws
	/// ArgumentOutOfRangeException only after that value has already been overwritten. Type 5 is
	/// read as an ii through axz() cast to string, and type 6 through Text().
	/// </summary>
	public override hn CopyFrom(hn source) {
		this.awa(source.awa());
		switch (source.DataType) {
			case 5:
				this.Text((string)((ii)source).axz());
				break;
			case 6:
				this.Text(((StringDataItem)source).Text());
				break;
			default:
				throw new System.ArgumentOutOfRangeException();
		}
		return this;
	}
	/// <summary>
	/// Copies both the text and the awa value, so the clone matches the original without going
	/// through CopyFrom.
	/// </summary>
	public override hn Clone() {
		var newProperty = new StringDataItem();
		newProperty.Text(this.text);
		newProperty.awa(this.awa());
		return newProperty;
	}
}
internal class TextScrambler {
	private int position;
	private int step;
	private byte[] keyA;
	private byte[] keyB;
	private byte[] keyC;
	/// <summary>
	/// The three key arrays get one entry per ASCII-encoded byte of the text. Every index later
	/// passed to the Compute methods must stay below that length, and also within the columns of
	/// rb.byf.
	/// </summary>
	internal TextScrambler(string text) {
		byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text);
		this.KeyA(new byte[bytes.Length]);
		this.KeyB(new byte[bytes.Length]);
		this.KeyC(new byte[bytes.Length]);
		this.Position(0);
		this.Step(0);
	}
	internal int Position() {
		return position;
	}
	internal void Position(int value) {
		position = value;
	}
	internal int Step() {
		return step;
	}
	internal void Step(int value) {
		step = value;
	}
	internal byte[] KeyA() {
		return keyA;
	}
	internal void KeyA(byte[] value) {
		keyA = value;
	}
	internal byte[] KeyB() {
		return keyB;
	}
	internal void KeyB(byte[] value) {
		keyB = value;
	}
	internal byte[] KeyC() {
		return keyC;
	}
	internal void KeyC(byte[] value) {
		keyC = value;
	}
	internal virtual char ComputeFirstChar(string text, int index) {
		// XOR of the KeyA byte with the character at the same index.
		return (char)(this.KeyA()[index] ^ (text[index]));
	}
	internal virtual char ComputeSecondChar(string text, int index) {
		return (char)(this.KeyB()[index] | rb.byf[0, index]);
	}
	internal virtual char ComputeThirdChar(string text, int index) {
		var result = (char)48;
		// Indexes that are multiples of 3 take row 1 of rb.byf and the rest take row 0. The
		// initial 48 is always replaced.
		if (index % 3 == 0) {
			result = (char)(this.KeyB()[index] | rb.byf[1, index]);
		} else {
			result = (char)(this.KeyB()[index] | rb.byf[0, index]);
		}
		return result;
	}
	/// <summary>
	/// For each character, index is the position of its first occurrence, so repeated characters
	/// repeat the triple of that first position. In "abca", the last 'a' gives index 0 and takes
	/// case 0 again. Each case formats three computed values with a string from eq.agi. Case 1 uses
	/// the second value twice, and case 2 uses a different format string. Empty text returns an
	/// empty string.
	/// </summary>
	internal virtual string Encode(string text) {
		int index;
		var encoded = string.Empty;
		int count;
		var source = text;
		for (count = 0; count < source.Length; count++) {
			var current = (char)source[count];
			index = text.IndexOf(current);
			switch (index % 3) {
				case 0:
					encoded += string.Format(eq.agi(-2029191374), (int)ComputeFirstChar(text, index), (int)ComputeSecondChar(text, index), (int)ComputeThirdChar(text, index));
					break;
				case 1:
					encoded += string.Format(eq.agi(-2029191374), (int)ComputeSecondChar(text, index), (int)ComputeSecondChar(text, index), (int)ComputeThirdChar(text, index));
					break;
				case 2:
					encoded += string.Format(eq.agi(-2029191391), (int)ComputeThirdChar(text, index), (int)ComputeSecondChar(text, index), (int)ComputeThirdChar(text, index));
					break;
			}
		}
		// Position holds the encoded length, and Step is raised from 3 until it divides that
		// length. A length of 10 tries 3 and 4 and stops at 5, 12 stops at 3, and 0 keeps 3.
		this.Position(encoded.Length);
		this.Step(3);
		while (this.Position() % this.Step() != 0) {
			count = this.Step();
			this.Step(count + 1);
		}
		return encoded;
	}
	internal virtual byte MixBytes(string text, int index) {
		var first = (byte)ComputeFirstChar(text, index);
		var second = (byte)ComputeSecondChar(text, index);
		var third = (byte)ComputeThirdChar(text, index);
		// All three values are truncated to bytes, and comparisons choose the operation. For
		// example, first=5, second=3, third=1 gives 5>3 and 3>1, so the result is 3^1=2. With
		// first=2, second=3, third=1, first is not greater than second but is greater than third,
		// so the result is 1^2=3.
		return (byte)(first > second ? second > third ? second ^ third : first | second : first > third ? third ^ first : first & second);
	}
	internal virtual byte MixBytesAlt(string text, int index) {
		var first = (byte)ComputeFirstChar(text, index);
		var second = (byte)ComputeSecondChar(text, index);
		var third = (byte)ComputeThirdChar(text, index);
		// second<<8 only sets bits above the low byte, so the first AND leaves first. Tracing
		// first=6, second=3, third=5: 6|768=774, &6=6, &3=2, &5=0, |3=3, which works out to
		// second.
		return (byte)(((first | second << 8) & first & second & third) | second);
	}
	/// <summary>
	/// Subclasses override this so that callers holding a base reference get an instance of the
	/// same kind.
	/// </summary>
	internal virtual TextScrambler CreateNew(string text) {
		return new TextScrambler(text);
	}
}
internal sealed class SignatureDocument : SignatureSource {
	private GalnoRas.Signature.Handler.Input.IInputDataHandler inputHandler;
	/// <summary>
	/// Six constructors accept sign, verify or search option collections from a path or a stream.
	/// Only the stream forms call tc(true), and all of them keep the input handler for
	/// GetSeekableStream.
	/// </summary>
	public SignatureDocument(string filePath, GalnoRas.Signature.Handler.Input.IInputDataHandler handler, GalnoRas.Signature.Config.SignatureConfig config, GalnoRas.Signature.Options.SignatureOptionsCollection options, GalnoRas.Signature.Options.LoadOptions loadOptions, GalnoRas.Signature.Options.SaveOptions saveOptions) : base(filePath, config, options, loadOptions, saveOptions) {
		this.InputHandler(handler);
	}
	public SignatureDocument(System.IO.Stream stream, GalnoRas.Signature.Handler.Input.IInputDataHandler handler, GalnoRas.Signature.Config.SignatureConfig config, GalnoRas.Signature.Options.SignatureOptionsCollection options, GalnoRas.Signature.Options.LoadOptions loadOptions, GalnoRas.Signature.Options.SaveOptions saveOptions) : base(stream, config, options, loadOptions, saveOptions) {
		this.InputHandler(handler);
		this.tc(true);
	}
	public SignatureDocument(string filePath, GalnoRas.Signature.Handler.Input.IInputDataHandler handler, GalnoRas.Signature.Config.SignatureConfig config, GalnoRas.Signature.Options.VerifyOptionsCollection options, GalnoRas.Signature.Options.LoadOptions loadOptions) : base(filePath, config, options, loadOptions) {
		this.InputHandler(handler);
	}
	public SignatureDocument(System.IO.Stream stream, GalnoRas.Signature.Handler.Input.IInputDataHandler handler, GalnoRas.Signature.Config.SignatureConfig config, GalnoRas.Signature.Options.VerifyOptionsCollection options, GalnoRas.Signature.Options.LoadOptions loadOptions) : base(stream, config, options, loadOptions) {
		this.InputHandler(handler);
		this.tc(true);
	}
	public SignatureDocument(string filePath, GalnoRas.Signature.Handler.Input.IInputDataHandler handler, GalnoRas.Signature.Config.SignatureConfig config, GalnoRas.Signature.Options.SearchOptionsCollection options, GalnoRas.Signature.Options.LoadOptions loadOptions) : base(filePath, config, options, loadOptions) {
		this.InputHandler(handler);
	}
	public SignatureDocument(System.IO.Stream stream, GalnoRas.Signature.Handler.Input.IInputDataHandler handler, GalnoRas.Signature.Config.SignatureConfig config, GalnoRas.Signature.Options.SearchOptionsCollection options, GalnoRas.Signature.Options.LoadOptions loadOptions) : base(stream, config, options, loadOptions) {
		this.InputHandler(handler);
		this.tc(true);
	}
	public GalnoRas.Signature.Handler.Input.IInputDataHandler InputHandler() {
		return inputHandler;
	}
	public void InputHandler(GalnoRas.Signature.Handler.Input.IInputDataHandler value) {
		inputHandler = value;
	}
	/// <summary>
	/// When dal() has nothing, a stream is requested from the input handler with tc() and handed to
	/// tc. A non-seekable stream is copied into memory in 32 KB chunks, rewound and handed to tc.
	/// The result is wrapped in jz unless it already is one.
	/// </summary>
	public System.IO.Stream GetSeekableStream() {
		var document = this.dal();
		// True when a stream existed before this call. Only such a stream is disposed after
		// copying, while one just fetched from the handler is left open.
		var currentContainNull = document != null;
		System.IO.Stream streamToDispose = null;
		{
			try {
				if (document == null) {
					document = this.InputHandler().GetStream(this.tc());
					this.tc(document);
				}
				if (!this.dal().CanSeek) {
					var buffered = new System.IO.MemoryStream();
					byte[] buffer = new byte[32768];
					int read = this.dal().Read(buffer, 0, buffer.Length);
					while (read > 0) {
						buffered.Write(buffer, 0, read);
						read = this.dal().Read(buffer, 0, buffer.Length);
					}
					// streamToDispose is set only after the copy loop finishes, so if a Read
					// throws, the finally block disposes nothing.
					if (!currentContainNull) {
						streamToDispose = document;
					}
					buffered.Position = 0;
					this.tc(buffered);
					document = this.dal();
				}
			} finally {
				if (streamToDispose != null) {
					streamToDispose.Dispose();
				}
			}
		}
		// A stream that is already a jz is returned as is, which avoids nesting wrappers on
		// repeated calls.
		if (document != null && !(document is jz)) {
			document = new jz(document);
		}
		return document;
	}
}
internal sealed class CellsTextSignatureApplier : rh<CellsTextSignatureApplier>, fg {
	public CellsTextSignatureApplier() {
	}
	/// <summary>
	/// Every sign option from dik().cwy() must be a CellsSignTextOptions, or the cast yields null
	/// and reading SignatureImplementation throws. Each option goes to the shared rh&lt;T&gt;.bys()
	/// instance for its implementation, and values other than the three listed are ignored.
	/// </summary>
	public void ApplyTextSignatures(jj document) {
		foreach (GalnoRas.Signature.Options.SignOptions options in document.dik().cwy()) {
			switch ((options as GalnoRas.Signature.Options.CellsSignTextOptions).SignatureImplementation) {
				case GalnoRas.Signature.Domain.CellsTextSignatureImplementation.TextStamp:
					rh<dd>.bys().__n82294609a0e26074cd73082e(document, options);
					break;
				case GalnoRas.Signature.Domain.CellsTextSignatureImplementation.TextAsImage:
					rh<ag>.bys().__n82294609a0e26074cd73082e(document, options);
					break;
				case GalnoRas.Signature.Domain.CellsTextSignatureImplementation.Watermark:
					rh<fv>.bys().__n82294609a0e26074cd73082e(document, options);
					break;
			}
		}
	}
}
internal sealed class SlidesSearchPrep : rh<SlidesSearchPrep>, il {
	public SlidesSearchPrep() {
	}
	/// <summary>
	/// Calls byp on the context as a re and returns result unchanged. A context that is not a re
	/// throws NullReferenceException.
	/// </summary>
	public GalnoRas.Signature.Domain.SearchResult Search(GalnoRas.Signature.Domain.SearchResult result, ga context) {
		(context as re).byp();
		return result;
	}
}
/// <summary>
/// Equality, hashing and ToString depend only on Value, so instances with different keys but equal
/// values compare equal. Value can change, and changing it while the object sits in a hash-based
/// collection changes its hash.
/// </summary>
internal sealed class KeyedIndex {
	private int value;
	private readonly int key;
	public KeyedIndex(int value, int key) {
		this.Value(value);
		this.key = key;
	}
	public int Value() {
		return value;
	}
	public void Value(int value) {
		this.value = value;
	}
	public int Key() {
		return key;
	}
	public override bool Equals(object obj) {
		var other = obj as KeyedIndex;
		if ((object)other == null) {
			return false;
		}
		return this.IsSameValue(other);
	}
	/// <summary>
	/// Throws NullReferenceException for a null argument. Equals and == check for null before
	/// calling it.
	/// </summary>
	public bool IsSameValue(KeyedIndex other) {
		return other.Value() == this.Value();
	}
	/// <summary>
	/// Two nulls compare equal, and null against a non-null instance is false.
	/// </summary>
	public static bool operator==(KeyedIndex left, KeyedIndex right) {
		if ((object)left == null) {
			return (object)right == null;
		}
		if ((object)right == null) {
			return false;
		}
		return left.IsSameValue(right);
	}
	public static bool operator!=(KeyedIndex left, KeyedIndex right) {
		return !(left == right);
	}
	public override int GetHashCode() {
		return Value().GetHashCode();
	}
	public override string ToString() {
		return Value().ToString();
	}
}
internal sealed class ReversedTextScrambler : TextScrambler {
	/// <summary>
	/// The base constructor creates the arrays and this loop fills them, so text must not have more
	/// bytes than rb.byf has columns. Byte casts wrap: a table value of 0 with reversed byte 40
	/// gives 0+40-50=-10, stored as 246.
	/// </summary>
	internal ReversedTextScrambler(string text) : base(text) {
		var bytes = System.Text.Encoding.ASCII.GetBytes(text);
		var reversed = System.Text.Encoding.ASCII.GetBytes(text);
		// Reversing pairs KeyB[i] with the character at the opposite end, so for "abc", KeyB[0] is
		// built from 'c'.
		System.Array.Reverse(reversed, 0, reversed.Length);
		for (int index = 0; index < this.KeyA().Length; index++) {
			this.KeyA()[index] = (byte)(rb.byf[2, index] ^ bytes[index]);
			this.KeyB()[index] = (byte)(rb.byf[1, index] + reversed[index] - 50);
			// & binds tighter than |, so this is the table value ORed with (byte & 51).
			this.KeyC()[index] = (byte)(rb.byf[0, index] | bytes[index] & 51);
		}
	}
	internal override char ComputeFirstChar(string text, int index) {
		// + binds tighter than ^, so the key is XORed with the character code plus 5.
		return (char)(this.KeyA()[index] ^ text[index] + 5);
	}
	internal override char ComputeSecondChar(string text, int index) {
		return (char)(this.KeyB()[index] | rb.byf[1, index]);
	}
	internal override char ComputeThirdChar(string text, int index) {
		var result = (char)48;
		if (index % 3 == 0) {
			// Subtraction happens before the OR, so KeyC is ORed with (table value - 10).
			result = (char)(this.KeyC()[index] | rb.byf[0, index] - 10);
		} else {
			result = (char)(this.KeyC()[index] | rb.byf[1, index]);
		}
		return result;
	}
	internal override TextScrambler CreateNew(string text) {
		return new ReversedTextScrambler(text);
	}
}
internal sealed class PdfFormatRegistry : na {
	/// <summary>
	/// Maps each signature type to the PDF save formats that Validate rejects for it. An empty list
	/// accepts every format.
	/// </summary>
	private static System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, System.Collections.Generic.List<GalnoRas.Signature.Domain.PdfSaveFileFormat>> unsupportedFormats;
	static PdfFormatRegistry() {
		unsupportedFormats = new System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, System.Collections.Generic.List<GalnoRas.Signature.Domain.PdfSaveFileFormat>>();
		unsupportedFormats.Add(GalnoRas.Signature.Domain.SignatureType.Unknown, new System.Collections.Generic.List<GalnoRas.Signature.Domain.PdfSaveFileFormat>());
		unsupportedFormats.Add(GalnoRas.Signature.Domain.SignatureType.Text, new System.Collections.Generic.List<GalnoRas.Signature.Domain.PdfSaveFileFormat>());
		unsupportedFormats.Add(GalnoRas.Signature.Domain.SignatureType.Image, new System.Collections.Generic.List<GalnoRas.Signature.Domain.PdfSaveFileFormat>(new GalnoRas.Signature.Domain.PdfSaveFileFormat[]{GalnoRas.Signature.Domain.PdfSaveFileFormat.Epub}));
		unsupportedFormats.Add(GalnoRas.Signature.Domain.SignatureType.Digital, new System.Collections.Generic.List<GalnoRas.Signature.Domain.PdfSaveFileFormat>(new GalnoRas.Signature.Domain.PdfSaveFileFormat[]{GalnoRas.Signature.Domain.PdfSaveFileFormat.Epub, GalnoRas.Signature.Domain.PdfSaveFileFormat.Pptx, GalnoRas.Signature.Domain.PdfSaveFileFormat.Svg, GalnoRas.Signature.Domain.PdfSaveFileFormat.Xps}));
		unsupportedFormats.Add(GalnoRas.Signature.Domain.SignatureType.Barcode, new System.Collections.Generic.List<GalnoRas.Signature.Domain.PdfSaveFileFormat>(new GalnoRas.Signature.Domain.PdfSaveFileFormat[]{GalnoRas.Signature.Domain.PdfSaveFileFormat.Epub}));
		unsupportedFormats.Add(GalnoRas.Signature.Domain.SignatureType.QRCode, new System.Collections.Generic.List<GalnoRas.Signature.Domain.PdfSaveFileFormat>(new GalnoRas.Signature.Domain.PdfSaveFileFormat[]{GalnoRas.Signature.Domain.PdfSaveFileFormat.Epub}));
		unsupportedFormats.Add(GalnoRas.Signature.Domain.SignatureType.Stamp, new System.Collections.Generic.List<GalnoRas.Signature.Domain.PdfSaveFileFormat>());
	}
	public PdfFormatRegistry(GalnoRas.Signature.Domain.SignatureType signatureType, GalnoRas.Signature.Options.SaveOptions saveOptions) : base(signatureType, saveOptions) {
	}
	/// <summary>
	/// avy(true) runs first, and a second avy call with a message from eq.agi and the format name
	/// follows only for PdfSaveOptions whose format is listed for bqi(). A signature type missing
	/// from the map would make the indexer throw KeyNotFoundException.
	/// </summary>
	public override void Validate() {
		this.avy(true);
		if (this.dkf() as GalnoRas.Signature.Options.PdfSaveOptions != null) {
			var pdfOptions = this.dkf() as GalnoRas.Signature.Options.PdfSaveOptions;
			if (pdfOptions != null && unsupportedFormats[this.bqi()].Contains(pdfOptions.FileFormat)) {
				this.avy(eq.agi(-2029203735), new string[]{pdfOptions.FileFormat.ToString()});
			}
		}
	}
}
