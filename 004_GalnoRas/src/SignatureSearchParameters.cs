/// <summary>
/// Holds the inputs of one signature search as plain get/set pairs with no validation, so callers
/// fill each value before passing the object on, and any field left unset stays null or default.
/// </summary>
internal sealed class SignatureSearchParameters
{
	private GalnoRas.Signature.Domain.SignatureType _signatureType;

	/// <summary>
	/// The setter stores the caller's stream reference; this class never reads, rewinds or disposes
	/// it.
	/// </summary>
	private System.IO.Stream _stream;

	private GalnoRas.Signature.Options.SearchOptions _searchOptions;

	private SearchContext2 _loader;

	/// <summary>
	/// The array reference is stored as given, so later changes to the caller's array show through
	/// the getter.
	/// </summary>
	private Aspose.BarCode.BarCodeRecognition.BaseDecodeType[] _decodeTypes;

	private string _searchText;

	/// <summary>
	/// An enum field, so until it is set it holds that enum's zero value rather than null.
	/// </summary>
	private GalnoRas.Signature.Domain.TextMatchType _textMatchType;

	private GalnoRas.Signature.Domain.Extensions.IDataEncryption _encryption;

	public GalnoRas.Signature.Domain.SignatureType GetSignatureType()
	{
		return this._signatureType;
	}

	public void SetSignatureType(GalnoRas.Signature.Domain.SignatureType value)
	{
		this._signatureType = value;
	}

	public System.IO.Stream GetStream()
	{
		return this._stream;
	}

	public void SetStream(System.IO.Stream value)
	{
		this._stream = value;
	}

	public GalnoRas.Signature.Options.SearchOptions GetSearchOptions()
	{
		return this._searchOptions;
	}

	public void SetSearchOptions(GalnoRas.Signature.Options.SearchOptions value)
	{
		this._searchOptions = value;
	}

	public SearchContext2 GetLoader()
	{
		return this._loader;
	}

	public void SetLoader(SearchContext2 value)
	{
		this._loader = value;
	}

	public Aspose.BarCode.BarCodeRecognition.BaseDecodeType[] GetDecodeTypes()
	{
		return this._decodeTypes;
	}

	public void SetDecodeTypes(Aspose.BarCode.BarCodeRecognition.BaseDecodeType[] value)
	{
		this._decodeTypes = value;
	}

	public string GetSearchText()
	{
		return this._searchText;
	}

	public void SetSearchText(string value)
	{
		this._searchText = value;
	}

	public GalnoRas.Signature.Domain.TextMatchType GetTextMatchType()
	{
		return this._textMatchType;
	}

	public void SetTextMatchType(GalnoRas.Signature.Domain.TextMatchType value)
	{
		this._textMatchType = value;
	}

	public GalnoRas.Signature.Domain.Extensions.IDataEncryption GetEncryption()
	{
		return this._encryption;
	}

	public void SetEncryption(GalnoRas.Signature.Domain.Extensions.IDataEncryption value)
	{
		this._encryption = value;
	}
}
