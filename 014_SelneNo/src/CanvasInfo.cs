/*
 * Parses SVG markup into an element tree and reads four-number lists from element properties. Both
 * Load overloads find a decoded marker text, place a reader at its start and pass it to Read. Read
 * walks the XML with a stack of open elements and merges inline style declarations into each
 * node's attributes. Both callers use lenient mode, so a parse failure returns the partial tree if
 * any counted element was seen, and null otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;

internal static class CanvasInfo
{
	public static readonly SizeF DefaultSize = new SizeF(500f, 500f);

	/// <summary>
	/// Returns false when the property is absent. Otherwise the result comes from TryParseValues.
	/// </summary>
	public static bool TryGetValues(SvgElement2 node, out string[] outValue)
	{
		outValue = null;

		if (node.Properties.TryGetValue(StringDecoder.DecodeString(313133205), out string val))
		{
			return TryParseValues(val, out outValue);
		}

		return false;
	}

	public static bool TryGetValues(SvgElement2 node, out float[] outValue)
	{
		outValue = null;

		if (node.Properties.TryGetValue(StringDecoder.DecodeString(313133205), out string val))
		{
			return TryParseValues(val, out outValue);
		}

		return false;
	}

	/// <summary>
	/// Spaces and commas both act as separators, and runs of them collapse. So "0, 0 100,50" gives
	/// four tokens and returns true, while "0 0 100" returns false with outValue still holding
	/// three tokens. Null or empty input returns false with outValue null.
	/// </summary>
	public static bool TryParseValues(string stroke, out string[] outValue)
	{
		outValue = null;

		if (string.IsNullOrEmpty(stroke))
		{
			return false;
		}

		outValue = stroke.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
		return outValue.Length == 4;
	}

	public static bool TryParseValues(string stroke, out float[] outValue)
	{
		// If the string form fails, outValue is null. Each token is parsed with float.MinValue as
		// its default, and any slot equal to float.MinValue makes the result false even though
		// outValue keeps the array.
		outValue = TryParseValues(stroke, out string[] values) ? Array.ConvertAll(values, y => LengthConverter.ParseFloatOrDefault(y, float.MinValue)) : null;
		return outValue != null && Array.TrueForAll(outValue, x => x != float.MinValue);
	}

	/// <summary>
	/// Declarations are split on semicolons and each one on colons, using only the first two
	/// pieces. So "fill:red;stroke:blue" yields fill=red and stroke=blue, and a value that contains
	/// a colon keeps only the text before it. An existing key is removed first, so a style
	/// declaration overrides a plain attribute of the same name.
	/// </summary>
	private static void AddStyleAttributes(Dictionary<string, string> attribs, string style)
	{
		string[] styles = style.Split(new[] { ";", "; ", " ;", " ; " }, StringSplitOptions.RemoveEmptyEntries);
		var seps = new[] { ":" };
		foreach (string p in styles)
		{
			string[] prop = p.Split(seps, StringSplitOptions.RemoveEmptyEntries);
			if (prop.Length >= 2)
			{
				string key = prop[0].Trim();
				attribs.Remove(key);
				attribs.Add(key, prop[1].Trim());
			}
		}
	}

	public static SvgElement3 Load(string xml)
	{
		// Throws ArgumentException when the marker is absent. Otherwise it skips characters one at
		// a time so the reader starts exactly at the marker.
		string tokenToSearch = StringDecoder.DecodeString(313134932);
		int index = xml.IndexOf(tokenToSearch);

		if (index == -1)
		{
			throw new ArgumentException("Invalid SVG Content", nameof(tokenToSearch));
		}

		StringReader sr = new StringReader(xml);
		for (int i = 0; i < index; i++)
		{
			_ = sr.Read();
		}

		return Read(sr, false);
	}

	public static SvgElement3 Load(Stream xml)
	{
		// FindText searches bytes from the stream's current position. The stream is then moved to
		// the match start and decoded as UTF-8.
		long position = FindText(xml, StringDecoder.DecodeString(313134932));
		if (position == -1)
		{
			throw new ArgumentException("Invalid SVG Content", nameof(position));
		}

		_ = xml.Seek(position, SeekOrigin.Begin);
		return Read(new StreamReader(xml, Encoding.UTF8, false, 4096), false);
	}

	private static SvgElement3 Read(TextReader svgReader, bool throwExceptionIfDataSeemsInvalid)
	{
		const string metaDataLabel = "metadata";
		const string foreignObjectLabel = "foreignObject";

		var image = new SvgElement3();

		try
		{
			var parentNode = image.GetRootNode();

			var reader = new XmlTextReader(svgReader)
			{
				ProhibitDtd = true,
				WhitespaceHandling = WhitespaceHandling.Significant
			};

			var stack = new Stack();
			stack.Push(parentNode);

			// skipRead lets the loop handle a node that ReadInnerXml has already moved to without
			// calling Read again, which would skip that node.
			bool skipRead = false;
			while (skipRead || reader.Read())
			{
				skipRead = false;
				Dictionary<string, string> attribs = new Dictionary<string, string>();

				if (reader.HasAttributes)
				{
					string style = string.Empty;
					int index = default(int);
					for (index = 0; index < reader.AttributeCount; index++)
					{
						reader.MoveToAttribute(index);

						string attribName = reader.Name;
						if (attribName == "xml:space")
						{
							attribs.Add("xml:space", reader.Value);
							continue;
						}

						// Style is held back until every attribute has been read, so that its
						// declarations take precedence over attributes of the same name.
						if (attribName == "style")
						{
							style = reader.GetAttribute("style");
							continue;
						}

						attribs.Add(attribName, reader.Value);
					}

					if (!string.IsNullOrEmpty(style))
					{
						AddStyleAttributes(attribs, style);
					}

					// Returns the reader to the element so that Name and NodeType below refer to
					// the node itself, not its last attribute.
					_ = reader.MoveToElement();
				}

				string name = reader.Name;
				SvgElement2 parent = stack.Peek() as SvgElement2;

				SvgElement2 content;
				switch (reader.NodeType)
				{
					// Text in an element.
					case XmlNodeType.Text:
					case XmlNodeType.CDATA:
					case XmlNodeType.Whitespace:
						{
							content = new SvgElement2(StringDecoder.DecodeString(312817122), attribs, parent);
							content.SetElementBody(reader.Value);
							// Text is attached to the current open element unless that element has
							// the decoded name checked here. The text node is built in either
							// case.
							if (parent != null && parent.GetSvgName() != StringDecoder.DecodeString(312507625))
							{
								parent.GetChildren().Add(parent.GetChildren().Count, content);
							}

							break;
						}
					case XmlNodeType.Element:
						{
							string localName = reader.LocalName;
							if (name == metaDataLabel)
							{
								try
								{
									// ReadInnerXml consumes the whole metadata subtree and leaves
									// the reader on the next node. Failures are ignored, and
									// skipRead makes the loop process that next node directly.
									image.MetadataInnerXml = reader.ReadInnerXml();
								}
								catch (Exception)
								{
								}

								skipRead = true;
								break;
							}

							if (name == foreignObjectLabel)
							{
								content = new SvgClipShape(localName, name, attribs, parent);
							}
							else
							{
								content = new SvgElement2(localName, name, attribs, parent);
							}

							// Only the first width or height property is checked. It can throw
							// only when throwExceptionIfDataSeemsInvalid is true, and both Load
							// overloads pass false. The element is counted either way, and that
							// count decides the result when parsing fails.
							if (content.GetSvgName().Equals(StringDecoder.DecodeString(312507625), StringComparison.OrdinalIgnoreCase))
							{
								foreach (var prop in content.Properties)
								{
									string key = prop.Key;

									if ((key == "width") || (key == "height"))
									{
										string width = content.Properties[key].ToString();
										if (width != StringDecoder.DecodeString(312507727) && throwExceptionIfDataSeemsInvalid)
										{
											throw new eyt(string.Format("Incorrect {0} = '{1}' for SVG", key, width));
										}

										break;
									}
								}

								image.SvgNodesCount++;
							}

							parent.GetChildren().Add(parent.GetChildren().Count, content);
							// Self-closing elements produce no EndElement node. Only elements with
							// content are pushed, so that they become the parent of the nodes that
							// follow.
							if (!reader.IsEmptyElement)
							{
								stack.Push(content);
							}

							break;
						}
					case XmlNodeType.EndElement:
						{
							// An end tag pops the stack only when it matches the open element's
							// local or qualified name. Otherwise the stack is left unchanged.
							if ((name == parent.GetSvgName()) || (name == parent.SvgQualifiedName))
							{
								_ = stack.Pop();
							}

							break;
						}
				}
			}

			return image;
		}
		catch (Exception)
		{
			// In lenient mode the partly built tree is returned if at least one counted element
			// was read, and null otherwise.
			if (throwExceptionIfDataSeemsInvalid)
			{
				throw;
			}

			return image.SvgNodesCount > 0 ? image : null;
		}
	}

	private static long FindText(Stream input, string textToSearch)
	{
		if (string.IsNullOrEmpty(textToSearch))
		{
			throw new ArgumentException("Text to search should not be empty");
		}

		// Raw bytes are compared to characters, so only texts whose characters each fit in one
		// byte can match.
		char firstCharInText = textToSearch[0];
		bool isFirstCharMatched = false;

		long length = input.Length;
		while (input.Position < length && !isFirstCharMatched)
		{
			if (input.ReadByte() == firstCharInText)
			{
				long nextStart = input.Position;
				for (int i = 1; i < textToSearch.Length; i++)
				{
					isFirstCharMatched = input.ReadByte() == textToSearch[i];
					if (!isFirstCharMatched)
					{
						// On a mismatch the stream rewinds to just after the candidate first byte,
						// so a match that overlaps and starts later can still be found.
						_ = input.Seek(nextStart, SeekOrigin.Begin);
						break;
					}
				}
			}
		}

		if (!isFirstCharMatched)
		{
			return -1;
		}

		// After a full match the position is just past the text, so subtracting its length gives
		// the start. For example, a five-character match ending at 105 returns 100. When nothing
		// matches, the stream is left at its end.
		return input.Position - textToSearch.Length;
	}
}
