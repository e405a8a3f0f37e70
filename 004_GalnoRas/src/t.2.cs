/// <summary>
/// Groups several unrelated internal types of an HTML/CSS viewer and document converter.
/// GradientParser turns CSS gradient text, or component values that are already parsed, into a
/// gradient object. It handles linear and repeating-linear gradients itself and passes radial ones
/// to gnq.aufv. Each failure adds an entry to the caller's error collection and makes the call
/// return null. PdfOptimizingConverter applies linearization, resource optimization and font
/// subsetting to PDF documents according to conversion options. The remaining types are a
/// certificate key with value equality, a blockquote element that keeps its cite attribute in sync,
/// a visitor hook, a single reflective int call, and a base class for raster images stored in a
/// stream.
/// </summary>
internal static class GradientParser
{
	/// <summary>
	/// Entry point for raw text. Text that is only whitespace returns null and records no error.
	/// Any other text is normalized, tokenized and grouped into component values before
	/// ParseGradientTokens does the real work.
	/// </summary>
	internal static IIdentifiable2 ParseGradient(string text, ItemCollection3 errors)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(text))
		{
			return null;
		}
		TokenStream tokens = SelectorTokenizer.Tokenize(TextNormalizer.NormalizeText(text));
		// Holds the top-level component values. Null results from ParseComponentValue are dropped
		// rather than stored.
		System.Collections.Generic.List<ComponentValue> list = new System.Collections.Generic.List<ComponentValue>();
		// Keeps reading component values until azub() on the token stream reports true.
		while (!tokens.azub())
		{
			ComponentValue value = CssTreeBuilder.ParseComponentValue(tokens);
			if (value != null)
			{
				list.Add(value);
			}
		}
		return ParseGradientTokens(list, errors);
	}

	/// <summary>
	/// Only the first value that is not whitespace is examined, and it must be a function block.
	/// For "  linear-gradient(red, blue)" the leading whitespace is consumed and the function block
	/// goes on to ParseGradientFunction. Anything after that first value is not looked at.
	/// </summary>
	internal static IIdentifiable2 ParseGradientTokens(System.Collections.Generic.List<ComponentValue> values, ItemCollection3 errors)
	{
		if (CollectionExtensions.IsNullOrEmpty(values))
		{
			errors.Add(new ParseError(null, "Prelude list, that should contain a gradient, is null or empty"));
			return null;
		}
		CssTokenReader reader = new CssTokenReader(values);
		// The count is used only in the error message below, so that input made only of whitespace
		// is reported with its number of whitespace tokens.
		byte whitespaceCount = reader.ConsumeWhitespace();
		if (reader.azub())
		{
			errors.Add(new ParseError(null, string.Format("Simple block source, created from the prelude list, contains only {0} whitespace-tokens and nothing more", whitespaceCount)));
			return null;
		}
		ComponentValue value = reader.azuf();
		if (value.ReadContentType() != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.FunctionBlock)
		{
			errors.Add(new ParseError(value.Range(), string.Format("All gradients are functions, and function block is expected here, but actually is '{0}'", EnumExtensions.GetDescription(value.ReadContentType()))));
			return null;
		}
		return ParseGradientFunction(value.GetFunctionBlock(), errors);
	}

	/// <summary>
	/// Chooses the parser by function name, compared ignoring case, so "Linear-Gradient" is
	/// accepted. The two repeating variants differ from the plain ones only by the true flag passed
	/// on. A function with no items is rejected before its name is checked.
	/// </summary>
	internal static IIdentifiable2 ParseGradientFunction(CallExpression call, ItemCollection3 errors)
	{
		if (CollectionExtensions.IsNullOrEmpty(call.GetItems()))
		{
			errors.Add(new ParseError(call.Range(), "Linear gradient function is empty"));
			return null;
		}
		string text = call.GetRoot().GetName();
		if (string.Equals(text, "linear-gradient", System.StringComparison.OrdinalIgnoreCase))
		{
			return ParseLinearGradient(call.GetItems(), false, errors);
		}
		if (string.Equals(text, "repeating-linear-gradient", System.StringComparison.OrdinalIgnoreCase))
		{
			return ParseLinearGradient(call.GetItems(), true, errors);
		}
		if (string.Equals(text, "radial-gradient", System.StringComparison.OrdinalIgnoreCase))
		{
			return gnq.aufv(call.GetItems(), false, errors);
		}
		if (string.Equals(text, "repeating-radial-gradient", System.StringComparison.OrdinalIgnoreCase))
		{
			return gnq.aufv(call.GetItems(), true, errors);
		}
		// Any name other than the four matched above is an error, even one that differs only
		// slightly, such as "conic-gradient".
		errors.Add(new ParseError(call.Range(), string.Format("There are 4 permitted names of gradient functions, but actual is '{0}'", text)));
		return null;
	}

	/// <summary>
	/// Parses the arguments of a linear gradient. The first value may be "to
	/// &lt;side-or-corner&gt;", an angle dimension, or the start of the color stops. Each form
	/// fills the builder and then hands the reader to ColorStopParser.ParseColorStops. Every syntax
	/// error adds a ParseError and returns null, and nothing is built in that case.
	/// </summary>
	private static LinearGradient2 ParseLinearGradient(System.Collections.Generic.List<ComponentValue> values, bool repeating, ItemCollection3 errors)
	{
		LinearGradientBuilder2 builder = new LinearGradientBuilder2();
		// The repeating flag is set before any branch, so every result built from this builder
		// carries it.
		builder.SetRepeating(repeating);
		CssTokenReader reader = new CssTokenReader(values);
		int whitespaceCount = reader.ConsumeWhitespace();
		// A null here means the argument list held only whitespace. The caller has already ensured
		// the list is not empty, so values[values.Count - 1] below has an element to read.
		ComponentValue first = reader.azuf();
		if (first == null)
		{
			errors.Add(new ParseError(values[values.Count - 1].Range(), string.Format("Linear gradient function contains only {0} whitespece(s)", whitespaceCount)));
			return null;
		}
		if (first.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken)
		{
			// Keyword form. The tokens are read one at a time with no whitespace skipping, so
			// exactly one whitespace token must follow "to", and then the side keyword.
			if (first.GetPreservedToken().Shape() == CssTokenType.IdentToken && ((IdentifierToken2)first.GetPreservedToken()).GetName().Equals("to", System.StringComparison.OrdinalIgnoreCase))
			{
				ComponentValue afterTo = reader.azuf();
				if (afterTo == null)
				{
					errors.Add(new ParseError(first.Range(), string.Format("Body of linear gradient function is truncated after '{0}' entity of '{1}' type", first, first.ReadContentType())));
					return null;
				}
				if (afterTo.ReadContentType() != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken || afterTo.GetPreservedToken().Shape() != CssTokenType.WhitespaceToken)
				{
					errors.Add(new ParseError(afterTo.Range(), string.Format("There should be mandatory whitespace char after 'to' keyword, when the gradient line's starting point is <side-or-corner>. Instead of whitespace there is an entity of type '{0}' and value '{1}'", EnumExtensions.GetDescription(afterTo.ReadContentType()), afterTo.ToString())));
					return null;
				}
				ComponentValue sideToken = reader.azuf();
				if (sideToken == null)
				{
					errors.Add(new ParseError(afterTo.Range(), string.Format("Body of linear gradient function is truncated after '{0}' entity of '{1}' type", afterTo, afterTo.ReadContentType())));
					return null;
				}
				if (sideToken.ReadContentType() != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken)
				{
					errors.Add(new ParseError(sideToken.Range(), string.Format("There should be mandatory keyword, stored as 'Preserved Ident token', after 'to' keyword, that is a part of <side-or-corner>. Instead there is '{0}'", sideToken.ToString())));
					return null;
				}
				if (sideToken.GetPreservedToken().Shape() != CssTokenType.IdentToken)
				{
					errors.Add(new ParseError(sideToken.Range(), string.Format("'Preserved token', that represents side or corner, should be of type 'Ident keyword', but actually is '{0}'", sideToken.GetPreservedToken().Shape().ToString())));
					return null;
				}
				// The four side keywords are compared ignoring case. Any other identifier, such as
				// "center", ends the parse with an error.
				string text = ((IdentifierToken2)sideToken.GetPreservedToken()).GetName();
				GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side side;
				if (string.Equals("top", text, System.StringComparison.OrdinalIgnoreCase))
				{
					side = GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Top;
				}
				else if (string.Equals("right", text, System.StringComparison.OrdinalIgnoreCase))
				{
					side = GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Right;
				}
				else if (string.Equals("bottom", text, System.StringComparison.OrdinalIgnoreCase))
				{
					side = GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Bottom;
				}
				else
				{
					if (!string.Equals("left", text, System.StringComparison.OrdinalIgnoreCase))
					{
						errors.Add(new ParseError(sideToken.Range(), string.Format("'Ident keyword', that represents one side or corner, should be one of four permitted keywords, but actually is '{0}'", text)));
						return null;
					}
					side = GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Left;
				}
				ComponentValue afterSide = reader.azuf();
				if (afterSide == null)
				{
					errors.Add(new ParseError(sideToken.Range(), string.Format("Body of linear gradient function is truncated after '{0}' entity of '{1}' type", sideToken, sideToken.ReadContentType())));
					return null;
				}
				// A single side such as "to right," needs the comma right after the keyword. If
				// whitespace comes first, control goes to the corner branch, which then requires a
				// second side keyword.
				if (afterSide.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken && afterSide.GetPreservedToken().Shape() == CssTokenType.CommaToken)
				{
					builder.AddSide(side);
					reader.ConsumeWhitespace();
					ColorStopParser.ParseColorStops(reader, builder, errors);
					return builder.Build();
				}
				// Corner form, for example "to top left,". The second keyword is read after
				// exactly one whitespace token and is mapped in the same way as the first.
				if (afterSide.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken && afterSide.GetPreservedToken().Shape() == CssTokenType.WhitespaceToken)
				{
					ComponentValue cornerToken = reader.azuf();
					if (cornerToken == null)
					{
						errors.Add(new ParseError(afterSide.Range(), string.Format("Body of linear gradient function is truncated after '{0}' entity of '{1}' type", afterSide, afterSide.ReadContentType())));
						return null;
					}
					if (cornerToken.ReadContentType() != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken)
					{
						errors.Add(new ParseError(cornerToken.Range(), string.Format("There should be mandatory keyword, stored as 'Preserved Ident token', that is a second keyword in the corner definition. Instead there is '{0}'", cornerToken.ToString())));
						return null;
					}
					if (cornerToken.GetPreservedToken().Shape() != CssTokenType.IdentToken)
					{
						errors.Add(new ParseError(cornerToken.Range(), string.Format("'Preserved token', that represents second keyword of the corner, should be of type 'Ident keyword', but actually is '{0}'", cornerToken.GetPreservedToken().Shape().ToString())));
						return null;
					}
					string text2 = ((IdentifierToken2)cornerToken.GetPreservedToken()).GetName();
					GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side side2;
					if (string.Equals("top", text2, System.StringComparison.OrdinalIgnoreCase))
					{
						side2 = GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Top;
					}
					else if (string.Equals("right", text2, System.StringComparison.OrdinalIgnoreCase))
					{
						side2 = GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Right;
					}
					else if (string.Equals("bottom", text2, System.StringComparison.OrdinalIgnoreCase))
					{
						side2 = GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Bottom;
					}
					else
					{
						if (!string.Equals("left", text2, System.StringComparison.OrdinalIgnoreCase))
						{
							errors.Add(new ParseError(cornerToken.Range(), string.Format("'Ident keyword', that represents second keyword of corner, should be one of four permitted keywords, but actually is '{0}'", text2)));
							return null;
						}
						side2 = GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Left;
					}
					// ToCorner accepts the two keywords in either order. "top left" and "left top"
					// both give TopLeft, while "top bottom" or "left left" give null and are
					// reported as an error.
					GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner? corner = ToCorner(side, side2);
					if (!corner.HasValue)
					{
						errors.Add(new ParseError(cornerToken.Range(), string.Format("Cannot create a corner, because there is an invalid combination of 1st keyword '{0}' and 2nd keyword '{1}'", side, side2)));
						return null;
					}
					builder.AddCorner(corner.Value);
					// Whitespace between the corner and the comma is allowed here, unlike the
					// single-side case, because it is consumed before the comma check.
					reader.ConsumeWhitespace();
					ComponentValue afterCorner = reader.azuf();
					if (afterCorner == null)
					{
						errors.Add(new ParseError(cornerToken.Range(), string.Format("Body of linear gradient function is truncated after '{0}' entity of '{1}' type", cornerToken, cornerToken.ReadContentType())));
						return null;
					}
					if (afterCorner.ReadContentType() != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken || afterCorner.GetPreservedToken().Shape() != CssTokenType.CommaToken)
					{
						errors.Add(new ParseError(afterCorner.Range(), string.Format("Only comma is allowed after 2nd keyword of corner, while actually is '{0}' entity of '{1}' type", afterCorner.ToString(), afterCorner.ReadContentType())));
						return null;
					}
					// Whitespace after the comma is skipped so that the color-stop parser starts
					// on the first stop.
					reader.ConsumeWhitespace();
					ColorStopParser.ParseColorStops(reader, builder, errors);
					return builder.Build();
				}
				errors.Add(new ParseError(afterSide.Range(), string.Format("Unexpected entity '{0}' of type '{1}' is present after 'side' keyword, while only comma or whitespace are expecting", afterSide.ToString(), afterSide.ReadContentType())));
				return null;
			}
			// Angle form, for example "45deg,". The dimension token's text goes to CssAngle.bdzq,
			// and if that call fails the parse reports an error and stops.
			if (first.GetPreservedToken().Shape() == CssTokenType.DimensionToken)
			{
				string text3 = ((NamedToken)first.GetPreservedToken()).ToString();
				CssAngle angle;
				if (!CssAngle.bdzq(text3, out angle))
				{
					errors.Add(new ParseError(first.GetPreservedToken().Range(), string.Format("Cannot parse '{0}' string as a valid angle", text3)));
					return null;
				}
				builder.AddAngle(angle);
				reader.ConsumeWhitespace();
				ComponentValue afterAngle = reader.azuf();
				if (afterAngle == null)
				{
					errors.Add(new ParseError(first.Range(), string.Format("Body of linear gradient function is truncated after '{0}' entity of '{1}' type", first, first.ReadContentType())));
					return null;
				}
				// Only a comma may follow the angle once whitespace is skipped. "45deg red" fails
				// here because no comma separates the angle from the first stop.
				if (afterAngle.ReadContentType() != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken || afterAngle.GetPreservedToken().Shape() != CssTokenType.CommaToken)
				{
					errors.Add(new ParseError(afterAngle.Range(), string.Format("Only comma is allowed after angle, while actually is '{0}' entity of '{1}' type", afterAngle.ToString(), afterAngle.ReadContentType())));
					return null;
				}
				reader.ConsumeWhitespace();
				ColorStopParser.ParseColorStops(reader, builder, errors);
				return builder.Build();
			}
		}
		// Reached when the first value is neither a "to" keyword nor a dimension, for example a
		// color such as "red" or a function such as rgb(). azuj(1) is called on the reader before
		// the color stops are parsed.
		reader.azuj(1);
		ColorStopParser.ParseColorStops(reader, builder, errors);
		return builder.Build();
	}

	/// <summary>
	/// Maps a pair of sides to a corner, with either order accepted. Pairs that do not name a
	/// corner return null, such as two vertical sides, two horizontal sides or the same side twice.
	/// </summary>
	private static GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner? ToCorner(GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side first, GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side second)
	{
		if (first == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Top && second == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Left)
		{
			return GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.TopLeft;
		}
		if (first == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Left && second == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Top)
		{
			return GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.TopLeft;
		}
		if (first == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Top && second == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Right)
		{
			return GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.TopRight;
		}
		if (first == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Right && second == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Top)
		{
			return GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.TopRight;
		}
		if (first == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Bottom && second == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Left)
		{
			return GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.BottomLeft;
		}
		if (first == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Left && second == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Bottom)
		{
			return GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.BottomLeft;
		}
		if (first == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Bottom && second == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Right)
		{
			return GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.BottomRight;
		}
		if (first == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Right && second == GalnoRas.Viewer.HtmlCss.Css.DataTypes.Side.Bottom)
		{
			return GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.BottomRight;
		}
		return null;
	}
}
internal static class ReflectionInvoker2
{
	/// <summary>
	/// Makes a single call through ResourceLoader5 with the argument wrapped in a one-element array
	/// and casts the returned object to int. If the call does not return a boxed int, the cast
	/// throws.
	/// </summary>
	internal static int InvokeIntMember(string argument)
	{
		return (int)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "&\"T>aR@'J9", new object[1] { argument });
	}
}
internal sealed class VisitableNode5 : NodeContainer
{
	/// <summary>
	/// EnterNode runs before the base traversal and LeaveNode after it, so the visitor sees this
	/// node open before anything the base call visits and close after.
	/// </summary>
	public override void __n4147f3fc868007add1018fed(ElementVisitor2 visitor)
	{
		visitor.EnterNode(this);
		base.__n4147f3fc868007add1018fed(visitor);
		visitor.LeaveNode(this);
	}
}
internal sealed class PdfOptimizingConverter : IConvertProcessor
{
	/// <summary>
	/// Acts only when the document is a PdfDocumentHandler and the options are PdfQuavaLioptions.
	/// In every other case the input document is returned unchanged. The steps run in a fixed
	/// order: linearization, then resource optimization, then font subsetting.
	/// </summary>
	public IConvertibleDocument Process(IConvertibleDocument document, GalnoRas.Conversion.Options.Convert.QuavaLioptions options, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		if (document is PdfDocumentHandler pdfDocument && options is GalnoRas.Conversion.Options.Convert.PdfQuavaLioptions pdfQuavaLioptions && pdfQuavaLioptions != null)
		{
			if (pdfQuavaLioptions.PdfOptions.Linearize)
			{
				pdfDocument.brsy().Optimize();
			}
			// The resource optimizer runs only when at least one of the five switches is on.
			// ImageQuality alone does not trigger it.
			if (pdfQuavaLioptions.PdfOptions.OptimizationOptions.LinkDuplicateStreams || pdfQuavaLioptions.PdfOptions.OptimizationOptions.RemoveUnusedObjects || pdfQuavaLioptions.PdfOptions.OptimizationOptions.RemoveUnusedStreams || pdfQuavaLioptions.PdfOptions.OptimizationOptions.UnembedFonts || pdfQuavaLioptions.PdfOptions.OptimizationOptions.CompressImages)
			{
				DraneZo.Optimization.OptimizationOptions optimizationOptions = new DraneZo.Optimization.OptimizationOptions();
				optimizationOptions.LinkDuplcateStreams = pdfQuavaLioptions.PdfOptions.OptimizationOptions.LinkDuplicateStreams;
				optimizationOptions.RemoveUnusedObjects = pdfQuavaLioptions.PdfOptions.OptimizationOptions.RemoveUnusedObjects;
				optimizationOptions.RemoveUnusedStreams = pdfQuavaLioptions.PdfOptions.OptimizationOptions.RemoveUnusedStreams;
				optimizationOptions.ImageCompressionOptions.CompressImages = pdfQuavaLioptions.PdfOptions.OptimizationOptions.CompressImages;
				optimizationOptions.ImageCompressionOptions.ImageQuality = pdfQuavaLioptions.PdfOptions.OptimizationOptions.ImageQuality;
				optimizationOptions.UnembedFonts = pdfQuavaLioptions.PdfOptions.OptimizationOptions.UnembedFonts;
				// Any exception thrown by OptimizeResources is caught and discarded, so font
				// subsetting still runs and the document is still returned.
				try
				{
					pdfDocument.brsy().OptimizeResources(optimizationOptions);
				}
				catch
				{
				}
			}
			// Only the two listed strategies are mapped. Any other option value fails the
			// ContainsKey check, and fonts are then left without subsetting.
			System.Collections.Generic.Dictionary<GalnoRas.Conversion.Options.Convert.PdfFontSubsetStrategy, DraneZo.FontSubsetStrategy> dictionary = new System.Collections.Generic.Dictionary<GalnoRas.Conversion.Options.Convert.PdfFontSubsetStrategy, DraneZo.FontSubsetStrategy>
			{
				{
					GalnoRas.Conversion.Options.Convert.PdfFontSubsetStrategy.SubsetAllFonts,
					DraneZo.FontSubsetStrategy.SubsetAllFonts
				},
				{
					GalnoRas.Conversion.Options.Convert.PdfFontSubsetStrategy.SubsetEmbeddedFontsOnly,
					DraneZo.FontSubsetStrategy.SubsetEmbeddedFontsOnly
				}
			};
			if (dictionary.ContainsKey(pdfQuavaLioptions.PdfOptions.OptimizationOptions.FontSubsetStrategy))
			{
				pdfDocument.brsy().FontUtilities.SubsetFonts(dictionary[pdfQuavaLioptions.PdfOptions.OptimizationOptions.FontSubsetStrategy]);
			}
			// The same document instance is returned, now changed in place.
			return pdfDocument;
		}
		return document;
	}
}
internal sealed class IdentityKey : CertificateFilter
{
	/// <summary>
	/// Starts from the thumbprint's hash and XORs in the hashes of the signature algorithm and the
	/// subject name, skipping either one when it is null.
	/// </summary>
	public override int GetHashCode()
	{
		int num = ArrayUtilities.ComputeHash(GetThumbprint());
		BigNumber signatureAlgorithm = GetSignatureAlgorithm();
		if (signatureAlgorithm != null)
		{
			num ^= signatureAlgorithm.GetHashCode();
		}
		IssuerName subjectName = GetSubjectName();
		if (subjectName != null)
		{
			num ^= subjectName.GetHashCode();
		}
		return num;
	}

	/// <summary>
	/// Two keys are equal when their thumbprint bytes match, their signature algorithms are equal
	/// under object.Equals (two nulls count as equal), and CertificateFilter.NamesMatch accepts
	/// both subject names.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		// Any object that is not an IdentityKey, null included, compares unequal.
		IdentityKey other = obj as IdentityKey;
		if (other == null)
		{
			return false;
		}
		if (ArrayUtilities.ByteArraysEqual(GetThumbprint(), other.GetThumbprint()) && object.Equals(GetSignatureAlgorithm(), other.GetSignatureAlgorithm()))
		{
			return CertificateFilter.NamesMatch(GetSubjectName(), other.GetSubjectName());
		}
		return false;
	}
}
internal sealed class BlockQuoteElement : ElementNode4
{
	public const string TagName = "blockquote";

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string cite;

	public string Cite()
	{
		return cite;
	}

	/// <summary>
	/// Null clears the stored value. Any other string must pass Uri.TryCreate as a relative or
	/// absolute URI, or ArgumentException is thrown and the old value is kept.
	/// </summary>
	public void Cite(string value)
	{
		if (value == null)
		{
			cite = null;
		}
		else if (!System.Uri.TryCreate(value, System.UriKind.RelativeOrAbsolute, out var _))
		{
			throw new System.ArgumentException("Specified URI is invalid", "value");
		}
		else
		{
			cite = value;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName2()
	{
		return "blockquote";
	}

	/// <summary>
	/// Reports Flow combined with Sectioning, while GetContentCategory below reports Flow alone.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public override ContentCategories CreateWriter()
	{
		return ContentCategories.Flow | ContentCategories.Sectioning;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected internal override ContentCategories GetContentCategory()
	{
		return ContentCategories.Flow;
	}

	/// <summary>
	/// Copies the current cite value into base.arvi, or removes the "cite" entry when the value is
	/// null, so the attribute set matches the field.
	/// </summary>
	protected internal override void AddChild(IStringAttributes attributes)
	{
		if (cite != null)
		{
			base.arvi.bebb("cite", cite);
		}
		else
		{
			base.arvi.Remove("cite");
		}
	}

	/// <summary>
	/// The clone gets the same cite value. Both contexts and the "cite" name are then passed to
	/// NamedItemCollection2.bebb.
	/// </summary>
	public override DocumentNode __n1ecfacae89305e9d8fee15be()
	{
		BlockQuoteElement clone = new BlockQuoteElement();
		clone.cite = cite;
		NamedItemCollection2.bebb(GetContext(), clone.GetContext(), "cite");
		return clone;
	}

	/// <summary>
	/// Builds an element from parsed attributes. Unlike the Cite setter, an invalid cite URI is
	/// silently ignored and leaves the field null instead of throwing. A null or empty collection
	/// gives an element with no cite.
	/// </summary>
	internal static BlockQuoteElement FromAttributes(NamedItemCollection2 attributes)
	{
		BlockQuoteElement element = new BlockQuoteElement();
		if (SequenceUtilities.IsNullOrEmpty(attributes))
		{
			return element;
		}
		string text = attributes.bebe("cite");
		if (text != null && System.Uri.TryCreate(text, System.UriKind.RelativeOrAbsolute, out var _))
		{
			element.cite = text;
		}
		// Runs after cite is handled, passing the source attributes, the new element's context and
		// the "cite" name.
		NamedItemCollection2.bebb(attributes, element.GetContext(), "cite");
		return element;
	}
}
/// <summary>
/// Base for image resources whose bytes live in a stream starting at streamOffset. Each reader
/// resets the stream position to that offset first. Every accessor shown, except ResourceName,
/// FullFileName and the format getter, throws ObjectDisposedException once Dispose has run.
/// </summary>
internal abstract class RasterImageResourceBase2 : IDrawingPage, IResourceHandle, GalnoRas.Viewer.IAuxDisposable, System.IDisposable, System.IEquatable<IResourceHandle>, FillContent
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected string fileName;

	/// <summary>
	/// Position in dataStream where the image bytes begin. Reads seek here instead of to zero.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected long streamOffset;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected System.IO.Stream dataStream;

	/// <summary>
	/// Base64 text produced by GetTextualContent on the first call and returned on later calls.
	/// Dispose clears it.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected string textCache;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected bool disposed;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected FrameSize imageMetadata;

	/// <summary>
	/// When true, Dispose also disposes dataStream. When false, the stream is left open for whoever
	/// passed it in.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected readonly bool ownsStream;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.EventHandler disposedHandler;

	public bool IsDisposed
	{
		[System.Runtime.CompilerServices.SpecialName]
		get
		{
			return disposed;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public abstract GalnoRas.Viewer.Drawing.Image2DFormat __n106da75abacd19c75dd0f81d();

	protected RasterImageResourceBase2(bool ownsStream)
	{
		this.ownsStream = ownsStream;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string ResourceName()
	{
		return fileName;
	}

	/// <summary>
	/// Joins the base name and the format's extension, so a fileName of "photo" with a format whose
	/// FileExtension is "png" gives "photo.png".
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public string FullFileName()
	{
		GalnoRas.Viewer.Drawing.Image2DFormat image2DFormat = __n106da75abacd19c75dd0f81d();
		return fileName + "." + image2DFormat.FileExtension;
	}

	IFormatDescriptor IResourceHandle.__n71bca714b6286273e45faedc()
	{
		return __n106da75abacd19c75dd0f81d();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public FrameSize Options()
	{
		if (disposed)
		{
			throw new System.ObjectDisposedException("RasterImageResourceBase");
		}
		return imageMetadata;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Fraction Page()
	{
		if (disposed)
		{
			throw new System.ObjectDisposedException("RasterImageResourceBase");
		}
		return imageMetadata.ToGridCell();
	}

	public int DataLength()
	{
		if (disposed)
		{
			throw new System.ObjectDisposedException("RasterImageResourceBase");
		}
		// Reports the Length of the whole stream, cast to int.
		return (int)dataStream.Length;
	}

	/// <summary>
	/// Returns the shared stream itself, positioned at streamOffset. Reading from it moves the
	/// position for every other user of this object.
	/// </summary>
	public System.IO.Stream __ne1bca3831b6abeb7e1314187()
	{
		if (disposed)
		{
			throw new System.ObjectDisposedException("RasterImageResourceBase");
		}
		dataStream.Position = streamOffset;
		return dataStream;
	}

	public string GetTextualContent()
	{
		if (disposed)
		{
			throw new System.ObjectDisposedException("RasterImageResourceBase");
		}
		if (textCache != null)
		{
			return textCache;
		}
		// The stream is rewound before encoding and again afterwards, so the encoding pass leaves
		// the position at the offset for the next reader.
		dataStream.Position = streamOffset;
		textCache = Base64DataUri.EncodeStreamToBase64(dataStream, true);
		dataStream.Position = streamOffset;
		return textCache;
	}

	/// <summary>
	/// The path is checked before the disposed state, so an invalid path raises ArgumentException
	/// even on a disposed object. File.Create overwrites an existing file.
	/// </summary>
	public void Save3(string fullPathToFile)
	{
		if (!PathValidator.aswa(fullPathToFile))
		{
			throw new System.ArgumentException("File path is invalid", "fullPathToFile");
		}
		if (disposed)
		{
			throw new System.ObjectDisposedException("RasterImageResourceBase");
		}
		using (System.IO.FileStream output = System.IO.File.Create(fullPathToFile))
		{
			dataStream.Position = streamOffset;
			StreamGuard.CopyStream(dataStream, output, true);
		}
	}

	/// <summary>
	/// Uses reference equality only, so two resources holding identical bytes are still unequal.
	/// </summary>
	public bool Equals(IResourceHandle other)
	{
		return this == other;
	}

	/// <summary>
	/// Runs only once, because later calls see disposed already set. The stream is released only if
	/// it is owned, but the reference is dropped either way. The Disposed event fires last, after
	/// the state is cleared.
	/// </summary>
	public virtual void Dispose()
	{
		if (!disposed)
		{
			if (ownsStream && dataStream != null)
			{
				dataStream.Dispose();
			}
			dataStream = null;
			textCache = null;
			disposed = true;
			disposedHandler?.Invoke(this, System.EventArgs.Empty);
		}
	}

	public event System.EventHandler Disposed
	{
		add
		{
			// Lock-free subscription. The current delegate list is read, a combined list is built,
			// and CompareExchange stores it only if no other thread changed the field in between.
			// Otherwise the loop retries with the newer list.
			System.EventHandler eventHandler = disposedHandler;
			System.EventHandler eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				System.EventHandler value2 = (System.EventHandler)System.Delegate.Combine(eventHandler2, value);
				eventHandler = System.Threading.Interlocked.CompareExchange(ref disposedHandler, value2, eventHandler2);
			}
			while (eventHandler != eventHandler2);
		}
		remove
		{
			// Same compare-and-retry loop as add, using Delegate.Remove so that concurrent
			// unsubscriptions are not lost.
			System.EventHandler eventHandler = disposedHandler;
			System.EventHandler eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				System.EventHandler value2 = (System.EventHandler)System.Delegate.Remove(eventHandler2, value);
				eventHandler = System.Threading.Interlocked.CompareExchange(ref disposedHandler, value2, eventHandler2);
			}
			while (eventHandler != eventHandler2);
		}
	}
}
