/// <summary>
/// Load options source for word-processing documents: each of the three constructors passes its
/// arguments to LoadOptionsBase and then builds WordsLoadOptions from the base's ucl and ucm
/// fields. Those fields are read only after the base constructor has run. The field is public and
/// can be replaced later.
/// </summary>
internal sealed class WordsDocumentSource : LoadOptionsBase
{
	public WordsDocumentSource(DocumentFormat format, string path) : 
			base(
			    format, 
			    path)
	{
		this.WordsLoadOptions = LoadOptionsFactory.CreateWordsLoadOptions(
		       this.ucl, 
		       this.ucm);
	}

	public WordsDocumentSource(DocumentFormat format, string path, bool load) : 
			base(
			    format, 
			    path, 
			    load)
	{
		this.WordsLoadOptions = LoadOptionsFactory.CreateWordsLoadOptions(
		       this.ucl, 
		       this.ucm);
	}

	public WordsDocumentSource(DocumentFormat format, string path, string pass, bool load) : 
			base(
			    format, 
			    path, 
			    pass, 
			    load)
	{
		this.WordsLoadOptions = LoadOptionsFactory.CreateWordsLoadOptions(
		       this.ucl, 
		       this.ucm);
	}

	public ZenbeMex.Loading.LoadOptions WordsLoadOptions;
}
