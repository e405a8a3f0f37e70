/*
 * Loads plain text through ZenbeMex: Load turns the caller's load options into ZenbeMex text
 * options and loads the source stream with them, and DocumentInfo wraps the loaded document with
 * its file type and size. CreateLoadOptions uses default TxtLoadOptions when it gets none, copies
 * numbering detection and encoding, and maps the leading-space setting.
 */
using System.Collections.Generic;
using System.IO;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Options.Load;
using WordsLoadOptions = ZenbeMex.Loading.LoadOptions;
using WordsTxtLoadOptions = ZenbeMex.Loading.TxtLoadOptions;
using WordsLeadingSpacesOptions = ZenbeMex.Loading.TxtLeadingSpacesOptions;

internal sealed class TextDocumentConverter : WordDocumentProcessor
{
	public override void Load()
	{
		WordsLoadOptions options = CreateLoadOptions(GetLoadOptions());
		document = LoaderFactory2.LoadCadWithOptions((Stream)GetSourceStream(), options);
	}

	public override IDocumentInfo DocumentInfo()
	{
		return new TxtDocumentInfo(GetDocument(), GetFileType(), GetFileSize());
	}

	private static WordsTxtLoadOptions CreateLoadOptions(LoadOptions loadOptions)
	{
		WordsTxtLoadOptions txtLoadOptions = new WordsTxtLoadOptions();
		// Forcing Text makes ZenbeMex parse the stream as plain text rather than detect a
		// format.
		txtLoadOptions.LoadFormat = ZenbeMex.LoadFormat.Text;
		// The as-cast yields null both for null and for options of another type, so either case
		// falls back to defaults.
		TxtLoadOptions options = loadOptions as TxtLoadOptions;
		if (options == null)
		{
			options = new TxtLoadOptions();
		}
		// Maps the toolkit's enum to the ZenbeMex enum. A value missing from the map leaves
		// the ZenbeMex default.
		Dictionary<TxtLeadingSpacesOptions, WordsLeadingSpacesOptions> dictionary = new Dictionary<TxtLeadingSpacesOptions, WordsLeadingSpacesOptions>();
		dictionary.Add(TxtLeadingSpacesOptions.ConvertToIndent, WordsLeadingSpacesOptions.ConvertToIndent);
		dictionary.Add(TxtLeadingSpacesOptions.Preserve, WordsLeadingSpacesOptions.Preserve);
		dictionary.Add(TxtLeadingSpacesOptions.Trim, WordsLeadingSpacesOptions.Trim);
		// Numbering detection and encoding are copied as they are, even from default options.
		txtLoadOptions.DetectNumberingWithWhitespaces = options.DetectNumberingWithWhitespaces;
		txtLoadOptions.Encoding = options.Encoding;
		if (dictionary.ContainsKey(options.LeadingSpacesOptions))
		{
			txtLoadOptions.LeadingSpacesOptions = dictionary[options.LeadingSpacesOptions];
		}
		return txtLoadOptions;
	}
}
