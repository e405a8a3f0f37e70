/*
 * Turns a tree of document nodes into HTML text in two ways. WriteNode is driven by
 * IStringAttributes options: text and comment pseudo-elements go through WriteElement. Other
 * elements get a tag, an attribute list from their context and then a body chosen by element kind,
 * and children write themselves back through WriteCss. WriteHtmlNode serves saving with
 * HtmlSaveOptions: it never indents, always inlines SVG images and hands image and audio resources
 * to the saving callback to obtain their src. Helpers cover tag casing, CSS declarations and
 * quoting.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using GalnoRas.Editor.HtmlCss.Serialization;
using GalnoRas.Editor.Options;

internal static class HtmlSerializer
{
	/// <summary>
	/// LowerCase returns the name as given, UpperCase uses invariant culture, and any other enum
	/// value throws InvalidEnumArgumentException.
	/// </summary>
	private static string ApplyTagCase(string tagName, TagRenderingCase renderingCase)
	{
		switch (renderingCase)
		{
		default:
			throw new InvalidEnumArgumentException("renderingCase", (int)renderingCase, typeof(TagRenderingCase));
		case TagRenderingCase.LowerCase:
			return tagName;
		case TagRenderingCase.UpperCase:
			return tagName.ToUpperInvariant();
		case TagRenderingCase.FirstLetterUpperCase:
			return TextDirectionAlt.ToFirstLetterUpper(tagName);
		}
	}

	/// <summary>
	/// Writes only the indentation, the '&lt;' and the cased name. The caller must write the
	/// attributes and the closing of the tag.
	/// </summary>
	internal static void WriteStartTag(DocumentNode element, TagRenderingCase renderingCase, bool indent, TextWriter output)
	{
		if (indent)
		{
			// An element at depth 1 gets no tabs, and one at depth 3 gets two.
			byte depth = (byte)(element.Depth() - 1);
			string indentation = new string('\t', depth);
			output.Write(indentation);
		}
		output.Write('<');
		string tagName = ApplyTagCase(element.GetName2(), renderingCase);
		output.Write(tagName);
	}

	/// <summary>
	/// A TextRun yields its text as is, with null becoming empty. A CommentNode is wrapped in
	/// &lt;!-- --&gt;, and any other kind throws.
	/// </summary>
	private static string GetPseudoElementText(NamedItem2 element)
	{
		string result;
		if (element is TextRun textRun)
		{
			result = ((textRun.GetText() != null) ? textRun.GetText() : string.Empty);
		}
		else
		{
			if (!(element is CommentNode commentNode))
			{
				throw new InvalidOperationException("Specified implementation of the 'PseudoElementBase' base type ('" + element.GetType().FullName + "') is unknown and thus is not supported");
			}
			result = "<!--" + ((commentNode.Comment() != null) ? commentNode.Comment() : string.Empty) + "-->";
		}
		return result;
	}

	internal static StringBuilder SerializeElementToString(NamedItem2 element, bool indent)
	{
		if (element == null)
		{
			throw new ArgumentNullException("targetElement");
		}
		StringBuilder stringBuilder = new StringBuilder();
		using (StringWriter writer = new StringWriter(stringBuilder))
		{
			WriteElement(element, indent, writer);
		}
		return stringBuilder;
	}

	/// <summary>
	/// With indent, the text is prefixed by one tab per level below the root and followed by a
	/// newline. Without it, only the text is written.
	/// </summary>
	internal static void WriteElement(NamedItem2 element, bool indent, TextWriter output)
	{
		if (element == null)
		{
			throw new ArgumentNullException("targetElement");
		}
		string value = GetPseudoElementText(element);
		if (!indent)
		{
			output.Write(value);
			return;
		}
		byte depth = (byte)(element.Depth() - 1);
		string indentation = new string('\t', depth);
		output.Write(indentation);
		output.Write(value);
		output.WriteLine();
	}

	internal static StringBuilder SerializeNodeToString(DocumentNode2 node, IStringAttributes options)
	{
		StringBuilder stringBuilder = new StringBuilder();
		using (StringWriter writer = new StringWriter(stringBuilder))
		{
			WriteNode(node, options, writer);
		}
		return stringBuilder;
	}

	/// <summary>
	/// Here options.GetIsEmpty() acts as the indentation switch for tabs and newlines throughout.
	/// </summary>
	internal static void WriteNode(DocumentNode2 node, IStringAttributes options, TextWriter output)
	{
		if (node == null)
		{
			throw new ArgumentNullException("targetElement");
		}
		if (options == null)
		{
			throw new ArgumentNullException("serializationOptions");
		}
		if (output == null)
		{
			throw new ArgumentNullException("output");
		}
		if (node is NamedItem2 pseudoElement)
		{
			WriteElement(pseudoElement, options.GetIsEmpty(), output);
			return;
		}
		DocumentNode element = (DocumentNode)node;
		string tagName = ApplyTagCase(element.GetName2(), options.GetTagCase());
		byte depth = (byte)(element.Depth() - 1);
		string indentation = new string('\t', depth);
		if (options.GetIsEmpty())
		{
			output.Write(indentation);
		}
		// An SVG image in inline mode is replaced by its XML content, so no img tag or attributes
		// are written for it.
		if (element is ImageElement3 image && image.GetImageResource() is GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage && options.GetCssRule() == SvgRenderingMode.Inline)
		{
			output.Write(((GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage)image.GetImageResource()).XmlContent);
			if (options.GetIsEmpty())
			{
				output.WriteLine();
			}
			return;
		}
		output.Write('<');
		output.Write(tagName);
		// Attributes are written only when the context has items, separated from the name by one
		// space.
		if (element.GetContext().HasItems())
		{
			output.Write(' ');
			element.GetContext().WriteCss(options, output);
		}
		// The raw text is written without escaping. When indenting, it sits on its own line and
		// the closing tag is indented like the opening tag.
		if (element is RawTextElement rawTextElement)
		{
			output.Write('>');
			if (options.GetIsEmpty())
			{
				output.WriteLine();
			}
			if (rawTextElement.GetText() != null)
			{
				output.Write(rawTextElement.GetText());
			}
			if (options.GetIsEmpty())
			{
				output.WriteLine();
				output.Write(indentation);
			}
			output.Write("</");
			output.Write(tagName);
			output.Write('>');
		}
		else if (element is TextAccumulator textElement)
		{
			output.Write('>');
			string text = textElement.GetText();
			// Null or whitespace-only text is dropped, giving an empty element such as
			// <span></span>.
			if (!TextDirectionAlt.IsNullOrWhiteSpace(text))
			{
				output.Write(text);
			}
			output.Write("</");
			output.Write(tagName);
			output.Write('>');
		}
		else if (element is HtmlElementBase)
		{
			// Elements of this kind have no body and are closed as self-closing tags.
			output.Write(" />");
		}
		else if (element is ElementNode4 container)
		{
			output.Write('>');
			// A line break after '>' happens only for several children or one non-text child, so
			// <p>Hi</p> stays on one line.
			if (options.GetIsEmpty() && (container.GetChildCount() > 1 || (container.GetChildCount() == 1 && !(container.FirstChildNode() is TextRun))))
			{
				output.WriteLine();
			}
			bool wroteInlineText = false;
			if (container.HasChildNodes())
			{
				// A single text child is written without indentation so that it sits directly
				// between the tags.
				if (options.GetIsEmpty() && container.GetChildCount() == 1 && container.FirstChildNode() is TextRun)
				{
					WriteElement((TextRun)container.FirstChildNode(), false, output);
					wroteInlineText = true;
				}
				else
				{
					foreach (DocumentNode2 childNode in container.GetChildNodes())
					{
						// Each child serializes itself with the same options and writer, which is
						// how the recursion reaches the whole subtree.
						childNode.WriteCss(options, output);
					}
				}
			}
			// The closing tag is indented only when the children were put on their own lines.
			if (options.GetIsEmpty() && !wroteInlineText)
			{
				output.Write(indentation);
			}
			output.Write("</");
			output.Write(tagName);
			output.Write('>');
		}
		// When indenting, every element, including self-closing ones and inline SVG, ends with a
		// newline.
		if (options.GetIsEmpty())
		{
			output.WriteLine();
		}
	}

	/// <summary>
	/// Output is never indented here, and pseudo-elements are written unindented.
	/// </summary>
	internal static void WriteHtmlNode(DocumentNode2 node, HtmlSaveOptions saveOptions, TextWriter output)
	{
		if (node is NamedItem2 pseudoElement)
		{
			WriteElement(pseudoElement, false, output);
			return;
		}
		DocumentNode element = (DocumentNode)node;
		HtmlSerializerSettings settings = new HtmlSerializerSettings();
		settings.SetFormatting(false);
		settings.SetFormatting((string)null);
		settings.SetAttributeDelimiter(saveOptions.AttributeValueDelimiter);
		if (element is ImageElement3 image)
		{
			// Any SVG resource is written as its XML, whatever the other options, and nothing else
			// is written for the element.
			if (image.GetImageResource() != null && image.GetImageResource().Type == GalnoRas.Editor.HtmlCss.Resources.Images.ImageType.Svg)
			{
				output.Write(((GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage)image.GetImageResource()).XmlContent);
				return;
			}
			// The src starts as the element's own URL. If a resource is present, the saving
			// callback's result replaces it.
			string source = image.GetSourceUrl();
			image.WriteAttributes(settings);
			if (image.GetImageResource() != null)
			{
				try
				{
					source = saveOptions.SavingCallback.SaveOneResource(image.GetImageResource());
				}
				catch
				{
					source = ((!string.IsNullOrWhiteSpace(image.GetSourceUrl())) ? image.GetSourceUrl() : image.GetImageResource().FilenameWithExtension);
				}
			}
			// The src attribute is set before the attribute list is written, so it overrides any
			// earlier value.
			image.GetContext().SetValue("src", source);
		}
		else if (element is AudioElement2 audio)
		{
			string source = audio.GetSource();
			audio.AddChild(settings);
			if (audio.GetAudioFile() != null)
			{
				try
				{
					source = saveOptions.SavingCallback.SaveOneResource(audio.GetAudioFile());
				}
				catch
				{
					source = ((!string.IsNullOrWhiteSpace(audio.GetSource())) ? audio.GetSource() : audio.GetAudioFile().FilenameWithExtension);
				}
			}
			audio.GetContext().SetValue("src", source);
		}
		else
		{
			element.AddChild(settings);
		}
		string tagName = ApplyTagCase(element.GetName2(), saveOptions.HtmlTagCase);
		output.Write('<');
		output.Write(tagName);
		if (element.GetContext().HasItems())
		{
			output.Write(' ');
			element.GetContext().WriteCss(settings, output);
		}
		if (element is TextAccumulator textElement)
		{
			output.Write('>');
			string text = textElement.GetText();
			if (!TextDirectionAlt.IsNullOrWhiteSpace(text))
			{
				output.Write(text);
			}
			output.Write("</");
			output.Write(tagName);
			output.Write('>');
		}
		else if (element is HtmlElementBase)
		{
			output.Write(" />");
		}
		else if (element is ElementNode4 container)
		{
			output.Write('>');
			if (container.HasChildNodes())
			{
				foreach (DocumentNode2 childNode in container.GetChildNodes())
				{
					// Children recurse through this same method, so the whole subtree uses the
					// save options.
					WriteHtmlNode(childNode, saveOptions, output);
				}
			}
			output.Write("</");
			output.Write(tagName);
			output.Write('>');
		}
		else
		{
			// Node kinds that match none of the branches above raise an error rather than being
			// skipped.
			throw new InvalidOperationException(string.Format("Internal error - Unknown implementation of HtmlElementBase has occured: '{0}'", element.GetType().FullName));
		}
	}

	internal static string FormatCssDeclaration(string propertyName, string propertyValue, IStringAttributes options)
	{
		StringBuilder stringBuilder = new StringBuilder();
		using (StringWriter writer = new StringWriter(stringBuilder))
		{
			WriteCssDeclaration(propertyName, propertyValue, options, writer);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// The value is not checked, only the name. For example, color and red give "color: red; ",
	/// including the trailing space. GetIsPreserved adds a leading tab and a trailing newline.
	/// </summary>
	internal static void WriteCssDeclaration(string propertyName, string propertyValue, IStringAttributes options, TextWriter output)
	{
		if (TextDirectionAlt.IsNullOrWhiteSpace(propertyName))
		{
			throw new ArgumentException("Cannot serialize declaration with NULL, empty or whitespaces property name", "propertyName");
		}
		if (options.GetIsPreserved())
		{
			output.Write('\t');
		}
		output.Write(propertyName);
		output.Write(": ");
		output.Write(propertyValue);
		output.Write("; ");
		if (options.GetIsPreserved())
		{
			output.WriteLine();
		}
	}

	/// <summary>
	/// Exactly one matching pair of outer quotes is removed, so 'a' gives a and "a' is unchanged.
	/// Single characters and null or whitespace input are returned as is.
	/// </summary>
	internal static string Unquote(string input)
	{
		if (TextDirectionAlt.IsNullOrWhiteSpace(input))
		{
			return input;
		}
		if (input.Length > 1 && input[0] == (char)QuoteType.DoubleQuote && input[input.Length - 1] == (char)QuoteType.DoubleQuote)
		{
			return input.Substring(1, input.Length - 2);
		}
		if (input.Length > 1 && input[0] == (char)QuoteType.SingleQuote && input[input.Length - 1] == (char)QuoteType.SingleQuote)
		{
			return input.Substring(1, input.Length - 2);
		}
		return input;
	}

	/// <summary>
	/// The quote character is the enum value cast to char. Quotes inside the input are not escaped.
	/// </summary>
	internal static string Enquote(string input, QuoteType quoteType)
	{
		if (string.IsNullOrEmpty(input))
		{
			throw new ArgumentException("Input string to enquote cannot be NULL or empty", "input");
		}
		char quote = (char)quoteType;
		return string.Concat(quote.ToString(), input, quote.ToString());
	}
}
