/*
 * Serves one EPUB spine item as a parsed document, indexes labelled pairs by label, forwards
 * chart-title text edits to a chart title, and reads @font-face rules. ParsedDocumentContent opens
 * its EpubDocument from the base document's stream on first use and caches it, together with the
 * table of contents, until disposal; every content call then reads the spine item at itemIndex.
 * FontFaceParser2 walks a rule's component values with a rewindable parser, dispatches each
 * descriptor, and collects sources and unicode ranges into a FontFaceRule3. Its helpers return
 * null, or skip ahead to the next semicolon, when a value does not fit, and throw on token kinds
 * the grammar never allows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using ZenbeMex.Drawing.Charts;
using GalnoRas.Editor.HtmlCss.Resources.Fonts;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using Path = System.IO.Path;
using Document = ZenbeMex.Document;

internal sealed class ParsedDocumentContent : DocumentParserBase
	{
		/// <summary>
		/// Position of this document's item in the EPUB spine; every text, metadata, TOC and image
		/// call indexes with it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int itemIndex;

		/// <summary>
		/// Opened lazily by GetEpubDocument and released in DisposeResources; read only through
		/// that getter, except in GetImageAreas after the getter has already run.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private EpubDocument epubDocument;

		/// <summary>
		/// Cache for GetTocItems; it stays null until the first TOC or page-count request.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IList<TocItem> tableOfContents;

		public override bool SupportsFeature(string feature)
		{
			// The hash only narrows the candidates; the exact string comparisons below decide the
			// answer, so an unrelated name that shares a hash still gets false.
			uint num = Fnv1aHash4.ComputeHash(feature);
						
			if (num != 480645188 && num != 1041509726 && num != 2891847237u && num != 202194495 && num != 992624230 && num != 2617504096u && num != 3326517961u && num != 3941664199u && num != 4238040933u)
			{
				if (num != 401363915)
				{
					return false;
				}
				string text = feature;
				if (text == "Images")
				{
					return true;
				}
			}
			else
			{
				string text = feature;
				if (text == "FormattedText" || text == "Text" || text == "FormattedTextPage" || text == "TextPage" || text == "Structure" || text == "Metadata" || text == "Search" || text == "Highlight" || text == "Toc")
				{
					return true;
				}
			}
			return false;
		}

		public override TextReader GetText(int? pageIndex, TextOptions options)
		{
			// Uses the same extractor as GetFormattedText, but with null formatting options.
			return new HtmlFormattedTextExtractor(this.GetEpubDocument(), this.GetEpubDocument().GetSpineItems()[this.itemIndex], pageIndex, null);
		}

		public override TextReader GetFormattedText(int? pageIndex, FormattedTextOptions options)
		{
			return new HtmlFormattedTextExtractor(this.GetEpubDocument(), this.GetEpubDocument().GetSpineItems()[this.itemIndex], pageIndex, options);
		}

		public override IEnumerable<TocItem> GetTableOfContents()
		{
			// Returns the cached list, so repeated calls give the same instance.
			return this.GetTocItems();
		}

		public override IEnumerable<MetadataItem> GetMetadata()
		{
			return this.GetEpubDocument().GetMetadata(this.itemIndex);
		}

		public override IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, PageAreaOptions options)
		{
			List<PageImageArea> list = new List<PageImageArea>();
			IList<string> imagesPath = this.GetEpubDocument().GetSpineItems()[this.itemIndex].GetImagePaths();
			// pageIndex is an index into the item's image paths: a given index yields that one
			// image, while null covers 0 through Count - 1.
			IntRangeEnumerator range = new IntRangeEnumerator(pageIndex ?? 0, (pageIndex != null) ? pageIndex.GetValueOrDefault() : (imagesPath.Count - 1));
			// Reads the field directly; the GetEpubDocument call a line above has already opened
			// it.
			StreamResourceHandler resourceHandler = new StreamResourceHandler(this.epubDocument);
			StringBuilder stringBuilder;
			while (range.MoveNext())
			{
				int current = range.Current.Value;
				string text = imagesPath[current];
				// Relative references inside each image document resolve against its own folder,
				// e.g. "img/a.png" gives base path "img/"; a path with no folder gives an empty
				// base.
				stringBuilder = new StringBuilder(Path.GetDirectoryName(text));
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append('/');
				}
				resourceHandler.BasePath(stringBuilder.ToString());
				// The reader and its stream are disposed after each path, so only one file is open
				// at a time.
				using (DocumentTextReader reader = new DocumentTextReader(new ParserInput(this.epubDocument.OpenFile(text), FileType.HTML), new ParserContext(null, null, null, resourceHandler)))
				{
					list.AddRange(reader.ExtractPageImages());
				}
			}
						
			return list;
		}

		protected override void DisposeResources(bool disposing)
		{
			// The field is cleared, so a later GetEpubDocument call would reopen the stream
			// instead of using a disposed object.
			if (disposing && this.epubDocument != null)
			{
				this.epubDocument.Dispose();
				this.epubDocument = null;
			}
			base.DisposeResources(disposing);
		}

		protected override IChangeSession CreateChangeSession()
		{
			return new DocumentFormatAdapter(this.GetEpubDocument());
		}

		private IList<TocItem> GetTocItems()
		{
			// A null result from GetToc is not cached and would be fetched again on the next call.
			if (this.tableOfContents == null)
			{
				this.tableOfContents = this.GetEpubDocument().GetToc(this.itemIndex);
			}
						
			return this.tableOfContents;
		}

		private EpubDocument GetEpubDocument()
		{
			if (this.epubDocument == null)
			{
				// Needs GetDocument and GetLoadOptions to be available on first use; the stream is
				// owned by the EpubDocument from then on.
				this.epubDocument = new EpubDocument(this.GetDocument().OpenStream(), this.GetLoadOptions());
			}
			return this.epubDocument;
		}

		public override int GetPageCount()
		{
			// The page count is the number of TOC entries, not the number of spine items or
			// images.
			return this.GetTocItems().Count;
		}
	}



	/// <summary>
	/// Maps each LabelledPair's label to the pair, so FindItem can look it up by identifier.
	/// </summary>
	internal sealed class KeyedItemCollection2
	{
		private readonly IDictionary items;

		public KeyedItemCollection2(IDictionary dictionary)
		{
			this.items = EnvironmentHelpers.HashtableFromDictionary(dictionary);
		}

		[Obsolete]
		public KeyedItemCollection2(Hashtable hashtable)
		{
			this.items = EnvironmentHelpers.HashtableFromDictionary((IDictionary)hashtable);
		}

		public KeyedItemCollection2(ItemList list)
		{
			this.items = EnvironmentHelpers.NewHashtableWithCapacity(list.Length());
			int num = 0;
			// Each element is converted with LabelledPair.FromObject and stored under its label;
			// the dictionary's Add rejects a second pair with the same label.
			while (num != list.Length())
			{
				LabelledPair pair = LabelledPair.FromObject(list[num]);
				this.items.Add(pair.GetLabel(), pair);
				num++;
			}
		}

		public KeyedItemCollection2(Asn1Collection collection)
		{
			this.items = EnvironmentHelpers.NewHashtableWithCapacity(collection.GetCount());
			int num = 0;
			while (num != collection.GetCount())
			{
				LabelledPair pair = LabelledPair.FromObject(collection[num]);
				this.items.Add(pair.GetLabel(), pair);
				num++;
			}
		}

		public LabelledPair FindItem(ObjectIdentifier identifier)
		{
						// The stored value is cast to LabelledPair, so entries that came in
						// through the dictionary constructors must hold that type.
						return (LabelledPair)this.items[identifier];
		}

		public Hashtable ToHashtable()
		{
						// Hands out a new Hashtable filled from the entries, so adding or removing
						// keys in it leaves this collection as it was.
						return new Hashtable(this.items);
		}

		public IDictionary AsReadOnlyDictionary()
		{
						return EnvironmentHelpers.HashtableFromDictionary(this.items);
		}
	}




/// <summary>
/// Chart node whose text edits go to the wrapped ChartTitle; the base node receives the title's
/// text at construction.
/// </summary>
internal sealed class ChartTitleNode : ChartNodeBase
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ChartTitle chartTitle;

		internal ChartTitleNode(Document document, ChartTitle title) : base(document, title.Text)
		{
			this.chartTitle = title;
		}

		protected override void SetText(string text)
		{
			this.chartTitle.Text = text;
		}

		[SpecialName]
		internal override NodeKind2 NodeType()
		{
			return NodeKind2.ChartTitle;
		}

		internal ChartTitle GetChartTitle()
		{
						return this.chartTitle;
		}

		internal void SetChartTitle(ChartTitle title)
		{
			// Swaps the wrapped title; text already held by the base node is not changed here.
			this.chartTitle = title;
		}
	}





	internal static partial class FontFaceParser2
	{
		

		internal static FontFaceRule3 ParseFontFaceRule(AtKeywordRule rule)
		{
			// The rule's prelude must be empty or a single whitespace token; anything else, such
			// as "@font-face foo", rejects the rule.
			if (!SequenceUtilities.IsNullOrEmpty<ComponentValue2>(rule.Items()))
			{
				if (rule.Items().Count != 1 || rule.Items()[0].GetContentType() != ComponentValue2.ContentType2.PreservedToken || rule.Items()[0].GetToken().ValueKind() != CssTokenKind.WhitespaceToken)
				{
									return null;
				}
			}
			// A rule with an empty descriptor block yields null rather than an empty
			// FontFaceRule3.
			if (rule.Provider().GetValues().Count == 0)
			{
							return null;
			}
			FontFaceRule3 fontFace = new FontFaceRule3();
			CssValueParser3 parser = new CssValueParser3(rule.Provider());
			while (!parser.IsAtEnd())
			{
				ComponentValue2 value = parser.Next();
				if (value.GetContentType() == ComponentValue2.ContentType2.SimpleBlock)
				{
					throw new InvalidOperationException("Parser error - SimpleBlock should not be inside of a descriptors list in @font-face");
				}
				if (value.GetContentType() == ComponentValue2.ContentType2.PreservedToken && value.GetToken().ValueKind() == CssTokenKind.IdentToken)
				{
					// The identifier is put back so ParseDescriptor reads the descriptor name
					// itself.
					parser.Rewind(1);
					FontFaceParser2.ParseDescriptor(parser, fontFace);
				}
				else
				{
					// Only whitespace may appear between descriptors; any other value throws.
					if (value.GetContentType() != ComponentValue2.ContentType2.PreservedToken || value.GetToken().ValueKind() != CssTokenKind.WhitespaceToken)
					{
						throw new NotSupportedException(string.Format("Unexpected ComponentValue '{0}' during @font-face recognition", value));
					}
				}
			}
						return fontFace;
		}

		private static void ParseFontFamily(CssValueParser3 parser, FontFaceRule3 fontFace)
		{
			ComponentValue2 value = parser.Next();
			if (value.GetContentType() == ComponentValue2.ContentType2.PreservedToken && (value.GetToken().ValueKind() == CssTokenKind.StringToken || value.GetToken().ValueKind() == CssTokenKind.IdentToken))
			{
				string moduleVersionSstr = ((NamedItem4)value.GetToken()).GetLabel();
				fontFace.SetFamilyName(moduleVersionSstr);
				// The semicolon is consumed on both paths, so a family value of the wrong kind is
				// skipped without setting a name.
				parser.TryConsumeToken(CssTokenKind.SemicolonToken, true);
				return;
			}
			parser.TryConsumeToken(CssTokenKind.SemicolonToken, true);
		}

		private static void ParseSources(CssValueParser3 parser, FontFaceRule3 fontFace)
		{
			// Each call builds one list, which is appended to the rule even when no source was
			// read.
			FontFaceRule3.FontSourceList sourceList = new FontFaceRule3.FontSourceList();
			while (!parser.IsAtEnd())
			{
				ComponentValue2 value;
				FontFaceRule3.FontSourceList.LocalFontSource localSource;
				FontFaceRule3.FontSourceList.FontResourceSource urlSource;
				if ((value = parser.Next()).GetContentType() == ComponentValue2.ContentType2.PreservedToken && (value.GetToken().ValueKind() == CssTokenKind.WhitespaceToken || value.GetToken().ValueKind() == CssTokenKind.CommaToken))
				{
					continue;
				}
				else if (value.GetContentType() == ComponentValue2.ContentType2.PreservedToken && value.GetToken().ValueKind() == CssTokenKind.UrlToken)
				{
					// The URL token is put back because ConsumeOneUrl expects to read it first.
					parser.Rewind(1);
					if ((urlSource = FontFaceParser2.ConsumeOneUrl(parser)) != null)
					{
						sourceList.GetItems().Add(urlSource);
						continue;
					}
					// A failed source ends the list; the rest of the descriptor up to the
					// semicolon is skipped.
					parser.TryConsumeToken(CssTokenKind.SemicolonToken, true);
					break;
				}
				else if (value.GetContentType() == ComponentValue2.ContentType2.FunctionBlock)
				{
					if ((localSource = FontFaceParser2.ConsumeLocalSource(value.GetFunction())) != null)
					{
						sourceList.GetItems().Add(localSource);
						continue;
					}
					parser.TryConsumeToken(CssTokenKind.SemicolonToken, true);
					break;
				}
				else
				{
					if (value.GetContentType() == ComponentValue2.ContentType2.PreservedToken && value.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
					{
						break;
					}
					// Only URLs, functions, separators and the closing semicolon are expected
					// inside src.
					throw new InvalidOperationException(string.Format("Internal error - unexpected component value '{0}' in 'src' descriptor", value));
				}
			}
			fontFace.GetSources().Add(sourceList);
		}

		private static FontFaceRule3.FontSourceList.FontResourceSource ConsumeOneUrl(CssValueParser3 parser)
		{
			CssUrlToken urlToken = parser.Next().GetToken() as CssUrlToken;
			if (urlToken == null)
			{
				throw new InvalidOperationException("Internal error - First consumed Component Value in the 'ConsumeOneUrl' method should be the UrlToken");
			}
			FontType fontType = FontType.Undefined;
			parser.CountWhitespace();
			ComponentValue2 value = parser.Next();
			// An optional format(...) with exactly one argument sets the type; any other value is
			// put back with Rewind(1).
			if (value.GetContentType() == ComponentValue2.ContentType2.FunctionBlock && value.GetFunction().GetName().GetLabel().Equals("format", StringComparison.OrdinalIgnoreCase) && value.GetFunction().GetArguments().Count == 1)
			{
				fontType = FontType.ParseFromCssName(value.GetFunction().GetArguments()[0].ToString());
			}
			else
			{
				parser.Rewind(1);
			}
			string text = urlToken.GetLabel().Trim();
			if (text.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
			{
				SubString mimeSegment = TextDirectionAlt.Extract(text, ";base64,", false, false, 0, StringComparison.OrdinalIgnoreCase);
				// The type from the data URL's media segment is Undefined when no ";base64,"
				// marker is found.
				FontType fontType3 = (mimeSegment == null) ? FontType.Undefined : FontType.ParseFromMime(mimeSegment.GetValue());
				string text2 = TextDirectionAlt.Extract(text, "base64,", false, TextDirectionAlt.Direction.FromEndToStart, StringComparison.OrdinalIgnoreCase);
				if (text2 == null)
				{
					throw new InvalidOperationException("Internal error - Cannot find base64-encoded content of a font");
				}
				// A fresh GUID gives each embedded font its own name.
				string fontName = "embedded_font_" + Guid.NewGuid().ToString();
				int num = text2.IndexOf('?');
				// A query suffix is cut from the payload, e.g. "pelvilia?v=2" becomes "pelvilia". A '?' at
				// position 0 is left in place.
				if (num > 0)
				{
					text2 = text2.Substring(0, num);
				}
				// Loading prefers the media type, then format(); the reported type prefers
				// format(), then the media type, then the type of the loaded resource. E.g. with
				// no format() and a media type T, both use T.
				FontResourceBase fontResourceBase = FontResourceLoader.LoadFromBase64(text2, fontName, FontType.GetFirstDefined(new FontType[]
				{
					fontType3,
					fontType
				}));
				FontType firstDefined = FontType.GetFirstDefined(new FontType[]
				{
					fontType,
					fontType3,
					(fontResourceBase != null) ? fontResourceBase.Type : FontType.Undefined
				});
				return FontFaceRule3.FontSourceList.FontResourceSource.Create(fontResourceBase, firstDefined);
			}
						// A plain URL is kept as text, with the type from format() or Undefined.
						return FontFaceRule3.FontSourceList.FontResourceSource.Create(text, fontType);
		}

		private static FontFaceRule3.FontSourceList.LocalFontSource ConsumeLocalSource(FunctionExpression function)
		{
			// A null result makes ParseSources stop reading the src list.
			if (!function.GetName().GetLabel().Equals("local", StringComparison.OrdinalIgnoreCase))
			{
				return null;
			}
			List<ComponentValue2> list = function.GetArguments();
			StringBuilder sb = StringBuilderPool.Acquire();
			foreach (ComponentValue2 argument in list)
			{
				sb.Append(argument.ToString());
			}
		
			// Arguments are joined through their ToString forms and then unquoted, and the pooled
			// builder is released by ToStringAndRelease.
			return new FontFaceRule3.FontSourceList.LocalFontSource(HtmlSerializer.Unquote(StringBuilderPool.ToStringAndRelease(sb)));
		}

		private static FontFaceDefinition.UnicodeRangeSet ParseUnicodeRange(CssValueParser3 parser)
		{
			// An empty parser returns an empty set, not null.
			FontFaceDefinition.UnicodeRangeSet ranges = new FontFaceDefinition.UnicodeRangeSet();
			while (!parser.IsAtEnd())
			{
				ComponentValue2 value;

				if ((value = parser.Next()).GetContentType() == ComponentValue2.ContentType2.PreservedToken && (value.GetToken().ValueKind() == CssTokenKind.WhitespaceToken || value.GetToken().ValueKind() == CssTokenKind.CommaToken))
				{
					continue;
				}
				if (value.GetContentType() == ComponentValue2.ContentType2.PreservedToken && value.GetToken().ValueKind() == CssTokenKind.UnicodeRangeToken)
				{
					UnicodeRange range = (UnicodeRange)value.GetToken();
					// Each token adds its start and end as one pair.
					ranges.GetRanges().Add(new KeyValuePair<int, int>(range.GetStart(), range.GetEnd()));
				}
				else if (value.GetContentType() == ComponentValue2.ContentType2.PreservedToken && value.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
				{
					break;
				}
				else
				{
					// One unexpected value discards the whole descriptor: the rest is skipped to
					// the semicolon and null is returned.
					parser.TryConsumeToken(CssTokenKind.SemicolonToken, true);
					return null;
				}
			}
			return ranges;
		}
	}
