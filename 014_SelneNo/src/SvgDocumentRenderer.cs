/*
 * Turns a parsed element tree into a PaperSettings page that holds one ShapeGroup2 of drawable
 * shapes. Render runs fixed passes over the tree: it gathers style text, pushes inherited
 * attributes down to children, loads a stylesheet and font faces, registers definitions, fills in
 * default attributes and resolves lengths. DrawDocument then walks the tree, building nested
 * ShapeGroup2 nodes and handing each element to ProcessElement, which dispatches to ShapeRenderer,
 * SvgTextRenderer or RenderImage. These steps share state: the definitions and clip-path tables
 * inside shapeRenderer, the filters table, lengthConverter's page size and the shapeAsGroup flag.
 * Most walking methods catch exceptions, report them and skip the rest of that subtree instead of
 * throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class SvgDocumentRenderer : ITextMeasurer, IDisposable
{
	/// <summary>
	/// Counts images drawn by RenderReferencedImages; the value is kept between calls and is never
	/// reset here.
	/// </summary>
	[JsonProperty]
	private int maskCounter;
	[JsonProperty]
	private LengthConverter lengthConverter;
	[JsonProperty]
	private TransformParser transformParser;
	[JsonProperty]
	private ShapeRenderer shapeRenderer;
	[JsonProperty]
	private SvgTextRenderer textRenderer;
	[JsonProperty]
	private StyleSheetHolder styleSheetHolder;
	/// <summary>
	/// Lookups use the element's own name, but entries are stored under the name ObjectFactory2
	/// returns, so the cache only hits when the two names match.
	/// </summary>
	[JsonProperty]
	private Dictionary<string, SvgElementDescriptor> elementDescriptors;
	/// <summary>
	/// Taken from the document in Render. RenderImage uses its directory as the base for relative
	/// image links.
	/// </summary>
	[JsonProperty]
	private string sourcePath;
	[JsonProperty]
	private FontRegistry2 fontRegistry;
	/// <summary>
	/// Holds the secondary bounds of the first top-level sized element, recorded together with
	/// documentSize.
	/// </summary>
	[JsonProperty]
	private RectangleF viewBox;
	/// <summary>
	/// Stays false until DrawDocument sizes the first element of the top-level kind. Afterwards,
	/// later elements of that kind are drawn as translated nested groups and are not sized again.
	/// </summary>
	[JsonProperty]
	private bool shapeAsGroup;
	/// <summary>
	/// Filled by ProcessReferencedElements, keyed by the value of one attribute, and read by
	/// RenderReferencedImages. A later element with the same key replaces the earlier one.
	/// </summary>
	[JsonProperty]
	private Dictionary<string, SvgElement2> referencedElements = new Dictionary<string, SvgElement2>();
	/// <summary>
	/// Has no JsonProperty, so it is not serialized. SvgConverter.RegisterDefinitions fills it, and
	/// DrawDocument reads it when a group names a filter.
	/// </summary>
	internal Dictionary<string, ContainerNode2> filters = new Dictionary<string, ContainerNode2>();
	[JsonProperty]
	private CssStyleProcessor styleProcessor = new CssStyleProcessor();
	[JsonProperty]
	private LoaderBase imageLoader = new ImageDataLoader();
	/// <summary>
	/// Maps a reference value, with its first character removed, to the whole attribute dictionary
	/// of the element that holds it. ParseInheritedValues later copies the missing attributes from
	/// that dictionary into elements whose id attribute matches the key.
	/// </summary>
	[JsonProperty]
	private Dictionary<string, IDictionary> globalReferences = new Dictionary<string, IDictionary>();
	/// <summary>
	/// Stays SizeF.Empty until DrawDocument sizes the first top-level element.
	/// </summary>
	[JsonProperty]
	private SizeF documentSize = SizeF.Empty;
	[JsonProperty]
	private float _renderScale = float.PositiveInfinity;

	/// <summary>
	/// Collaborators are built in dependency order: shapeRenderer needs lengthConverter and
	/// transformParser, and textRenderer needs shapeRenderer plus the image loader, stylesheet
	/// holder and font registry.
	/// </summary>
	public SvgDocumentRenderer()
	{
		styleSheetHolder = new StyleSheetHolder();
		lengthConverter = new LengthConverter();
		transformParser = new TransformParser();
		shapeRenderer = new ShapeRenderer(lengthConverter, transformParser);
		fontRegistry = new FontRegistry2(FontRegistry2.GetDefaultInstance());
		// textRenderer gets the loader that is in imageLoader at this moment, which is the
		// ImageDataLoader from the field initializer.
		textRenderer = new SvgTextRenderer(shapeRenderer, lengthConverter, transformParser, imageLoader, styleSheetHolder, fontRegistry);
		elementDescriptors = new Dictionary<string, SvgElementDescriptor>();
		TraceHub.TraceInfo(StringDecoder.DecodeString(312816094), LogLevel.Debug);
	}

	public SvgDocumentRenderer(LoaderBase loader) : this()
	{
		// This runs after this(), so only this class's imageLoader field is replaced. textRenderer
		// keeps the ImageDataLoader it received in the parameterless constructor.
		imageLoader = loader;
	}

	internal static float elemSize = 16.0F;
	/// <summary>
	/// Belonging to this list allows an element to publish its reference attributes into
	/// globalReferences and to copy attribute values inside ParseInheritedValues.
	/// </summary>
	private static readonly List<string> DrawableElements = new List<string>()
		{
			StringDecoder.DecodeString(312507625),
			StringDecoder.DecodeString(312641257),
			StringDecoder.DecodeString(312812847)
		};

	/// <summary>
	///     returns the documentSize
	/// </summary>
	public SizeF GetDocumentSize()
	{
		// Returns SizeF.Empty until a Render or Measure call has reached a top-level sized
		// element.
		return documentSize;
	}

	/// <summary>
	/// Walks the whole tree in pre-order. For each style-named element, it joins the bodies of all
	/// that element's children into one string and passes it to styleProcessor.LoadStyleText, once
	/// per such element. The isDisplay argument is only passed down.
	/// </summary>
	private void SetClasses(SvgElement2 element, bool isDisplay)
	{
		if (element.GetSvgName() == StringDecoder.DecodeString(312968186))
		{
			string _source = string.Empty;
			foreach (KeyValuePair<int, SvgElement2> child in element.GetChildren())
			{
				_source += child.Value.GetElementBody();
			}
			styleProcessor.LoadStyleText(_source);
		}
		foreach (KeyValuePair<int, SvgElement2> child in element.GetChildren())
		{
			SetClasses(child.Value, isDisplay);
		}
	}

	/// <summary>
	/// Searches the tree depth-first and stops descending at a style element or at the second
	/// checked element kind. Each match replaces styleSheetHolder.StyleSheet, so the last match in
	/// document order decides the stylesheet.
	/// </summary>
	private void SetStylesheet(SvgElement2 element)
	{
		if (element.GetSvgName() == StringDecoder.DecodeString(312968186))
		{
			StringBuilder cssData = new StringBuilder();
			foreach (KeyValuePair<int, SvgElement2> child in element.GetChildren())
			{
				cssData.Append(child.Value.GetElementBody());
			}
			PipelineFactory factory = new PipelineFactory();
			// The cast requires imageLoader to be a Document2. Nothing in this method or in Render
			// catches the InvalidCastException, so it ends the Render call.
			IDocumentLoader2 loader = factory.CreatePipeline(null, new NamedItemAdapter((Document2)imageLoader));
			styleSheetHolder.StyleSheet = loader.Load(cssData.ToString());
			return;
		}
		if (element.GetSvgName() == StringDecoder.DecodeString(312698916))
		{
			// An external stylesheet is loaded only when two attributes have exact expected values
			// and a third attribute supplies the source that is passed to the loader.
			if (element.Properties.ContainsKey(StringDecoder.DecodeString(312676994))
				&& element.Properties[StringDecoder.DecodeString(312676994)] == StringDecoder.DecodeString(312673428)
				&& element.Properties.ContainsKey(StringDecoder.DecodeString(312816126))
				&& element.Properties[StringDecoder.DecodeString(312816126)] == StringDecoder.DecodeString(312816116)
				&& element.Properties.ContainsKey(StringDecoder.DecodeString(312676920)))
			{
				TextPayload imageData = imageLoader.CreateImageFromSource(this, new TextEventArgs(element.Properties[StringDecoder.DecodeString(312676920)]));
				// The bytes are decoded as ASCII, so any byte above 127 becomes '?' before the
				// text is parsed.
				string _source = Encoding.ASCII.GetString(imageData.GetBytes());
				PipelineFactory factory = new PipelineFactory();
				IDocumentLoader2 loader = factory.CreatePipeline(null, new NamedItemAdapter((Document2)imageLoader));
				styleSheetHolder.StyleSheet = loader.Load(_source);
			}
			return;
		}
		foreach (KeyValuePair<int, SvgElement2> child in element.GetChildren())
		{
			SvgElement2 childElement = child.Value;
			if (childElement != null)
			{
				SetStylesheet(childElement);
			}
		}
	}

	/// <summary>
	/// Runs in pre-order, so an element is finished, including pushing its inheritable values to
	/// its direct children, before those children are visited. Values therefore flow down level by
	/// level to all descendants.
	/// </summary>
	private void ParseInheritedValues(SvgElement2 element, bool isDisplay)
	{
		// Subtrees with the name Render hands to ParseDefinitions are skipped entirely, so
		// definitions receive no inherited or style-derived attributes from this pass.
		if (element.GetSvgName() == StringDecoder.DecodeString(312507647))
		{
			return;
		}
		string key;
		// A drawable element whose reference attribute starts with the prefix publishes its
		// attribute dictionary under the reference without its first character. A later entry with
		// the same key replaces the earlier one.
		if (element.Properties.TryGetValue(StringDecoder.DecodeString(312968527), out key) && DrawableElements.Contains(element.GetSvgName()) && key.StartsWith(StringDecoder.DecodeString(312677356)))
		{
			key = key.Remove(0, 1);
			globalReferences[key] = element.Properties;
		}
		// Attributes are copied only if the referring element does not already have them, and one
		// key is always skipped. The target must have been published earlier in pre-order; a
		// reference to an element that appears later finds nothing.
		if (element.Properties.ContainsKey(StringDecoder.DecodeString(312677335)))
		{
			string _id = element.Properties[StringDecoder.DecodeString(312677335)].ToString();
			IDictionary reference;
			if (globalReferences.TryGetValue(_id, out reference))
			{
				foreach (DictionaryEntry entry in reference)
				{
					string _attribute = entry.Key as string;
					if (_attribute == StringDecoder.DecodeString(312690907))
					{
						continue;
					}
					if (!element.Properties.ContainsKey(_attribute))
					{
						element.Properties[_attribute] = entry.Value as string;
					}
				}
			}
		}
		// For drawable elements, the value of one attribute is copied into a second attribute,
		// replacing any value already there. The next step does the same for another pair.
		if (element.Properties.TryGetValue(StringDecoder.DecodeString(312703186), out key) && DrawableElements.Contains(element.GetSvgName()))
		{
			element.Properties[StringDecoder.DecodeString(312815108)] = key.ToString();
		}
		if (element.Properties.TryGetValue(StringDecoder.DecodeString(312702268), out key) && DrawableElements.Contains(element.GetSvgName()))
		{
			element.Properties[StringDecoder.DecodeString(312815149)] = key.ToString();
		}
		// Elements of this kind that have none of three attributes get a default value for one of
		// them.
		if (element.GetSvgName() == StringDecoder.DecodeString(312696058) && !element.Properties.ContainsKey(StringDecoder.DecodeString(312677335)) && !element.Properties.ContainsKey(StringDecoder.DecodeString(312696391)) && !element.Properties.ContainsKey(StringDecoder.DecodeString(312947434)))
		{
			element.Properties.Add(StringDecoder.DecodeString(312696391), StringDecoder.DecodeString(312988271));
		}
		if (element.Properties.ContainsKey(StringDecoder.DecodeString(312676355)))
		{
			// The inline style is normalized, then split into entries and each entry into name and
			// value. Empty pieces are removed, so only the text between the first and second
			// separator becomes the value. Entries with fewer than two parts are ignored.
			string[] styleNodes = styleProcessor.NormalizeStyle(element.Properties[StringDecoder.DecodeString(312676355)]).Split(new string[] { StringDecoder.DecodeString(312476018) }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string style in styleNodes)
			{
				string[] nameValue = style.Split(new string[] { StringDecoder.DecodeString(312691267) }, StringSplitOptions.RemoveEmptyEntries);
				if (nameValue.Length >= 2)
				{
					string _key = nameValue[0].Trim();
					string _value = nameValue[1].Trim();
					// Style values replace attributes of the same name, so inline style takes
					// precedence over plain attributes on the same element.
					element.Properties[_key] = _value;
					// The key is wrapped in delimiters before matching so that only whole names in
					// the inheritable list match, not parts of longer names.
					if (DataHelper.IsMatch(StringDecoder.DecodeString(312816005), StringDecoder.DecodeString(312692183) + _key + StringDecoder.DecodeString(312692183), true))
					{
						InheritStyle(element, _key, _value, isDisplay);
					}
				}
			}
		}
		// Re-scans every attribute, including those just set from the style. Because InheritStyle
		// with isDisplay false does not overwrite a child's existing value, pushing a key a second
		// time changes nothing.
		foreach (KeyValuePair<string, string> property in element.Properties)
		{
			string key1 = property.Key.ToString();
			string value1 = property.Value.ToString();
			if (property.Key == StringDecoder.DecodeString(312690907) || property.Key == StringDecoder.DecodeString(312968186))
			{
				continue;
			}
			if (DataHelper.IsMatch(StringDecoder.DecodeString(312816005), StringDecoder.DecodeString(312692183) + key1 + StringDecoder.DecodeString(312692183), true))
			{
				InheritStyle(element, key1, value1, isDisplay);
			}
		}
		foreach (KeyValuePair<int, SvgElement2> child in element.GetChildren())
		{
			ParseInheritedValues(child.Value, isDisplay);
		}
	}

	/// <summary>
	/// Copies one attribute from element to each direct child. Two attribute names are copied only
	/// when the parent is one of four kinds. One name is never copied. All other names are added
	/// when the child lacks them, or replace the child's value when isDisplay is true.
	/// </summary>
	private static void InheritStyle(SvgElement2 element, string attributName, string _value, bool isDisplay)
	{
		foreach (KeyValuePair<int, SvgElement2> entry in element.GetChildren())
		{
			SvgElement2 childElement = entry.Value;
			if (attributName == StringDecoder.DecodeString(312641105) || attributName == StringDecoder.DecodeString(312641129))
			{
				string elementName = element.GetSvgName();
				if ((elementName == StringDecoder.DecodeString(312641257) || elementName == StringDecoder.DecodeString(312507625) || elementName == StringDecoder.DecodeString(312987787) || elementName == StringDecoder.DecodeString(312536075))
					&& !childElement.Properties.ContainsKey(attributName))
				{
					childElement.Properties.Add(attributName, _value);
				}
			}
			else if (attributName != StringDecoder.DecodeString(312812689) && (!childElement.Properties.ContainsKey(attributName) || isDisplay))
			{
				// The child's value is removed before Add, so Add does not throw on an existing
				// key when isDisplay forces a replacement.
				if (isDisplay && childElement.Properties.ContainsKey(attributName))
				{
					childElement.Properties.Remove(attributName);
				}
				childElement.Properties.Add(attributName, _value);
			}
			// These two attributes always overwrite the child's value, whatever the branches above
			// did.
			if (attributName == StringDecoder.DecodeString(312815108))
			{
				childElement.Properties[StringDecoder.DecodeString(312815108)] = _value;
			}
			if (attributName == StringDecoder.DecodeString(312815149))
			{
				childElement.Properties[StringDecoder.DecodeString(312815149)] = _value;
			}
		}
	}

	/// <summary>
	/// Fills each element's missing attributes with values from NameMap. Only attribute names
	/// listed by the element's descriptor are filled, and existing values are never overwritten.
	/// The method recurses into every child.
	/// </summary>
	private void ApplyDefaultProperties(SvgElement2 element)
	{
		SvgElementDescriptor descriptor;
		string elementName = element.GetSvgName();
		if (!elementDescriptors.TryGetValue(elementName, out descriptor))
		{
			string descriptorName;
			descriptor = ObjectFactory2.CreateFromName(element.GetSvgName(), out descriptorName);
			if (!elementDescriptors.ContainsKey(descriptorName))
			{
				elementDescriptors.Add(descriptorName, descriptor);
			}
		}
		Dictionary<string, string> defaults = NameMap.GetEntries();
		IList<string> attributeNames = descriptor.GetAttributeNames();
		Dictionary<string, string> properties = element.Properties;
		foreach (string attributeName in attributeNames)
		{
			string defaultValue;
			if (!properties.ContainsKey(attributeName) && defaults.TryGetValue(attributeName, out defaultValue))
			{
				properties.Add(attributeName, defaultValue);
			}
		}
		foreach (KeyValuePair<int, SvgElement2> child in element.GetChildren())
		{
			ApplyDefaultProperties(child.Value);
		}
	}

	/// <summary>
	/// Processes the direct children of one definitions container. Each child is either a font
	/// source, an unnamed group to recurse into, a glyph mapping, or an id-keyed entry for the
	/// clip-path or definitions table. The filter check is separate and runs as well.
	/// </summary>
	private void ParseDefinitions(SvgElement2 element)
	{
		try
		{
			foreach (KeyValuePair<int, SvgElement2> entry in element.GetChildren())
			{
				SvgElement2 child = entry.Value;
				if (child.GetSvgName() == StringDecoder.DecodeString(312675651))
				{
					textRenderer.LoadVectorFonts(child);
				}
				else if (StringDecoder.DecodeString(312641257).Equals(child.GetSvgName()) && !child.Properties.ContainsKey(StringDecoder.DecodeString(312677335)))
				{
					// Only groups without an id are opened. A group with an id falls through to
					// the id branch and is stored whole as a definition.
					ParseDefinitions(child);
				}
				else if (child.Properties.ContainsKey(StringDecoder.DecodeString(312677335)) && child.GetSvgName() == StringDecoder.DecodeString(312815787))
				{
					foreach (KeyValuePair<int, SvgElement2> glyphEntry in child.GetChildren())
					{
						SvgElement2 glyph = glyphEntry.Value;
						if (glyph.GetSvgName() != StringDecoder.DecodeString(312815801))
						{
							continue;
						}
						if (!glyph.Properties.ContainsKey(StringDecoder.DecodeString(312968527)))
						{
							continue;
						}
						string reference = glyph.Properties[StringDecoder.DecodeString(312968527)].ToString();
						if (reference.StartsWith(StringDecoder.DecodeString(312677356)))
						{
							reference = reference.Remove(0, 1);
						}
						// The map is keyed by the parent's id, so only the first qualifying glyph
						// child of each parent is stored and later ones are ignored.
						if (!textRenderer.GetAltGlyphDefinitions().ContainsKey(child.Properties[StringDecoder.DecodeString(312677335)].ToString()))
						{
							textRenderer.GetAltGlyphDefinitions().Add(child.Properties[StringDecoder.DecodeString(312677335)].ToString(), reference);
						}
					}
				}
				else if (child.Properties.ContainsKey(StringDecoder.DecodeString(312677335)))
				{
					if (child.GetSvgName() == StringDecoder.DecodeString(312815688))
					{
						// Dictionary.Add throws on a duplicate id. The catch below then abandons
						// all remaining children of this container.
						shapeRenderer.GetClipPaths().Add(child.Properties[StringDecoder.DecodeString(312677335)].ToString(), entry.Value);
					}
					else
					{
						shapeRenderer.GetPathStyleApplier().DefinitionsTable.Add(child.Properties[StringDecoder.DecodeString(312677335)].ToString(), entry.Value);
					}
				}
				if (child.GetSvgName() == StringDecoder.DecodeString(312948155))
				{
					// Filters registered here get an empty size. Filters met later by
					// ProcessElement get the current parent size instead.
					SvgConverter.RegisterDefinitions(child, filters, shapeRenderer, default(SizeF));
				}
			}
		}
		catch (Exception exp)
		{
			ExceptionReporter.ReportFailure(exp);
			TraceHub.TraceInfo(string.Concat(StringDecoder.DecodeString(312815707), exp.Message), LogLevel.Debug);
		}
		TraceHub.TraceInfo(StringDecoder.DecodeString(312815734), LogLevel.Debug);
	}

	public PaperSettings Render(string filePath, Size sizeConstraint)
	{
		// Loads the document from the file and then uses the same pipeline as the overload that
		// takes a document.
		SvgElement3 document = CanvasInfo.LoadDocument(filePath);
		TraceHub.TraceInfo(StringDecoder.DecodeString(312815641), LogLevel.Debug);
		return Render(document, sizeConstraint);
	}

	/// <summary>
	/// The passes run in a fixed order and each one reads the mutations of the one before.
	/// Definitions are registered before defaults and lengths, and lengths are resolved before
	/// Measure builds the shapes. Measure also resolves lengths again against the fitted document
	/// size.
	/// </summary>
	public PaperSettings Render(SvgElement3 document, Size sizeConstraint)
	{
		if (document == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312815672));
		}
		sourcePath = document.GetClass();
		SetClasses(document.GetRootNode(), false);
		TraceHub.TraceInfo(StringDecoder.DecodeString(312816591), LogLevel.Debug);
		ShapeGroup2 renderer = new ShapeGroup2();
		SizeF _documentSize = new SizeF(0.0F, 0.0F);
		ParseInheritedValues(document.GetRootNode(), false);
		TraceHub.TraceInfo(StringDecoder.DecodeString(312816619), LogLevel.Debug);
		SetStylesheet(document.GetRootNode());
		TraceHub.TraceInfo(StringDecoder.DecodeString(312816524), LogLevel.Debug);
		LoadFontFaces(document.GetRootNode(), document.GetClass());
		TraceHub.TraceInfo(StringDecoder.DecodeString(312816554), LogLevel.Debug);
		// Attributes returns every definitions container at any depth, including containers nested
		// inside other containers, and each one is parsed separately.
		foreach (SvgElement2 element in Attributes(StringDecoder.DecodeString(312507647), document.GetRootNode()))
		{
			ParseDefinitions(element);
		}
		ApplyDefaultProperties(document.GetRootNode());
		// The Size constraint is converted to SizeF here. The root element's own lengths are not
		// resolved, only its descendants'.
		ResolveProperties(document.GetRootNode(), sizeConstraint);
		TraceHub.TraceInfo(StringDecoder.DecodeString(312816454), LogLevel.Debug);
		Measure(document.GetRootNode(), renderer, sizeConstraint, ref _documentSize);
		// When sizing leaves a dimension at zero, the right or bottom edge of the content is used
		// rather than its width or height, so an offset from the origin is included. For example,
		// content spanning x 10 to 110 gives a width of 110.
		if (_documentSize.Width == 0 || _documentSize.Height == 0)
		{
			BoundsCalculator contentProvider = new BoundsCalculator();
			RectangleF documentBounds = contentProvider.MeasureBounds(renderer);
			if (_documentSize.Width == 0)
			{
				_documentSize.Width = documentBounds.Right;
			}
			if (_documentSize.Height == 0)
			{
				_documentSize.Height = documentBounds.Bottom;
			}
		}
		// Both dimensions are divided by 96. For example, a width of 960 gives a page width of 10,
		// and scaleWidth becomes 10/960, which is 1/96.
		float documentWidth = (float) MathHelper.Divide(_documentSize.Width, 96D);
		float documentHeight = (float) MathHelper.Divide(_documentSize.Height, 96D);
		PaperSettings xform = new PaperSettings(documentWidth, documentHeight);
		if (renderer.RenderTransform == null)
		{
			renderer.SetRenderTransform(new TransformMatrix());
		}
		float scaleWidth = documentWidth / _documentSize.Width;
		float scaleHeight = documentHeight / _documentSize.Height;
		// The diagonal entries are read before the scale is appended. The document's own transform
		// is then added only if no scaling, such as a view-box alignment, was already on the
		// group.
		float scaleXTransform = renderer.RenderTransform.M11;
		float scaleYTransform = renderer.RenderTransform.M22;
		renderer.RenderTransform.Scale(scaleWidth, scaleHeight, MatrixOrder.Append);
		if (document.Transform != null && scaleXTransform == 1 && scaleYTransform == 1)
		{
			renderer.RenderTransform.Multiply(document.Transform, MatrixOrder.Append);
		}
		xform.AddChild(renderer);
		TraceHub.TraceInfo(StringDecoder.DecodeString(312816502), LogLevel.Debug);
		return xform;
	}

	/// <summary>
	/// Walks the whole tree. For each style-named element, any child body whose trimmed,
	/// lower-cased text contains the marker is passed in full to PathListLoader with the document's
	/// path and the font registry.
	/// </summary>
	private void LoadFontFaces(SvgElement2 element, string path)
	{
		foreach (KeyValuePair<int, SvgElement2> entry in element.GetChildren())
		{
			SvgElement2 child = entry.Value;
			if (child.GetSvgName() == StringDecoder.DecodeString(312968186))
			{
				foreach (KeyValuePair<int, SvgElement2> styleEntry in child.GetChildren())
				{
					SvgElement2 content = styleEntry.Value;
					if (content.GetElementBody().Trim().ToLower().IndexOf(StringDecoder.DecodeString(312713104)) > -1)
					{
						PathListLoader.LoadPaths(content.GetElementBody(), path, fontRegistry);
					}
				}
			}
			LoadFontFaces(child, path);
		}
	}

	/// <summary>
	/// Measures with shapeAsGroup false, so the first top-level element found is sized against
	/// sizeConstraint.
	/// </summary>
	public void Measure(SvgElement2 element, ShapeGroup2 renderer, Size sizeConstraint, ref SizeF documentSize)
	{
		Measure(element, renderer, sizeConstraint, ref documentSize, false);
		TraceHub.TraceInfo(StringDecoder.DecodeString(312816411), LogLevel.Debug);
	}

	public void Measure(SvgElement2 element, ShapeGroup2 renderer, Size sizeConstraint, ref SizeF documentSize, bool shapeAsGroup)
	{
		// With true, DrawDocument skips the sizing block, so documentSize keeps the value passed
		// in and the page size on lengthConverter is not updated.
		this.shapeAsGroup = shapeAsGroup;
		DrawDocument(element, renderer, sizeConstraint, ref documentSize, this);
		TraceHub.TraceInfo(StringDecoder.DecodeString(312816411), LogLevel.Debug);
	}

	/// <summary>
	/// Collects every descendant whose name matches, in pre-order. The starting element itself is
	/// never included. Null children are skipped, and the search continues inside matches, so
	/// nested matches are returned as well.
	/// </summary>
	private static List<SvgElement2> Attributes(string value, SvgElement2 element)
	{
		List<SvgElement2> result = new List<SvgElement2>();
		foreach (KeyValuePair<int, SvgElement2> child in element.GetChildren())
		{
			if (child.Value == null)
			{
				continue;
			}
			if (child.Value.GetSvgName() == value)
			{
				result.Add(child.Value);
			}
			result.AddRange(Attributes(value, child.Value));
		}
		return result;
	}

	/// <summary>
	/// Resolves lengths for every non-null descendant against size, parents before children. The
	/// element passed in is not resolved.
	/// </summary>
	private void ResolveProperties(SvgElement2 element, SizeF size)
	{
		foreach (KeyValuePair<int, SvgElement2> entry in element.GetChildren())
		{
			SvgElement2 child = entry.Value;
			if (child == null)
			{
				continue;
			}
			child.ParsedProperties.ResolveLengths(transformParser, lengthConverter, size);
			ResolveProperties(child, size);
		}
	}

	/// <summary>
	/// Builds the shape tree for the children of one element, replacing parentRenderer with a new
	/// group when a child needs its own transform, clip or filter. The recursion uses the same ref
	/// documentSize, and an exception ends only this element's remaining children.
	/// </summary>
	private void DrawDocument(SvgElement2 element, ShapeGroup2 parentRenderer, Size sizeConstraint, ref SizeF documentSize, ITextMeasurer measurer)
	{
		try
		{
			string value;
			if (element.GetSvgName() == StringDecoder.DecodeString(312507625))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312816416), LogLevel.Debug);
				// Setting the flag before sizing means any nested element of this kind is sent
				// through the translated-group branch instead of being sized again.
				if (!shapeAsGroup)
				{
					shapeAsGroup = true;
					RectangleSizeCalculator sizeCalculator = element.ComputeLayoutResult();
					sizeCalculator.GetPrimaryBounds();
					RectangleF viewBoxBounds = sizeCalculator.GetSecondaryBounds();
					float width, height;
					// FitSize gives the document size for the constraint, and the page size is set
					// from it. When a view box exists, the page size is switched to the view-box
					// bounds and an alignment transform is appended to the parent group.
					sizeCalculator.FitSize(sizeConstraint, out width, out height);
					documentSize = new SizeF(width, height);
					lengthConverter.SetPageWidth(documentSize.Width);
					lengthConverter.SetPageHeight(documentSize.Height);
					float[] viewBoxValues;
					if (CanvasInfo.TryGetViewBox(element, out viewBoxValues))
					{
						lengthConverter.SetPageWidth(viewBoxBounds.Width);
						lengthConverter.SetPageHeight(viewBoxBounds.Height);
						// The default aspect-ratio setting is used unless the element has its own
						// attribute for it.
						string aspectRatio = StringDecoder.DecodeString(312819987);
						if (element.Properties.TryGetValue(StringDecoder.DecodeString(312816433), out value))
						{
							aspectRatio = value;
						}
						TransformMatrix alignment = transformParser.GetAlignmentTransform(viewBoxValues, documentSize.Width, documentSize.Height, aspectRatio);
						if (parentRenderer.RenderTransform == null)
						{
							parentRenderer.SetRenderTransform(new TransformMatrix());
						}
						parentRenderer.RenderTransform.Multiply(alignment, MatrixOrder.Append);
					}
					this.documentSize = documentSize;
					viewBox = viewBoxBounds;
				}
				// The style text is parsed into StyleProperties only once, while the collection is
				// empty. For duplicate names the first value is kept. A value that contains a
				// colon is cut at that colon.
				if (element.Properties.TryGetValue(StringDecoder.DecodeString(312968186), out value) && element.StyleProperties.Count == 0)
				{
					TraceHub.TraceInfo(StringDecoder.DecodeString(312816343), LogLevel.Debug);
					string[] styleNodes = SvgTextRenderer.NormalizeFontName(value.ToString()).Split(new string[] { StringDecoder.DecodeString(312476018) }, StringSplitOptions.RemoveEmptyEntries);
					for (int index = 0; index < styleNodes.Length; index++)
					{
						string[] nameValue = styleNodes[index].Split(':', StringSplitOptions.None);
						if (nameValue.Length >= 2 && !element.StyleProperties.ContainsKey(nameValue[0].Trim()))
						{
							element.StyleProperties.Add(nameValue[0].Trim(), nameValue[1].Trim());
						}
					}
					// Two lengths from the style are parsed only when one style entry has a
					// specific value.
					if (element.StyleProperties.ContainsKey(StringDecoder.DecodeString(312702559)) && element.StyleProperties[StringDecoder.DecodeString(312702559)].ToString() == StringDecoder.DecodeString(312698956))
					{
						if (element.StyleProperties.ContainsKey(StringDecoder.DecodeString(312694368)))
						{
							lengthConverter.ParseLength(element.StyleProperties[StringDecoder.DecodeString(312694368)].ToString(), StringDecoder.DecodeString(312694368), element);
						}
						if (element.StyleProperties.ContainsKey(StringDecoder.DecodeString(312694361)))
						{
							lengthConverter.ParseLength(element.StyleProperties[StringDecoder.DecodeString(312694361)].ToString(), StringDecoder.DecodeString(312694361), element);
						}
					}
				}
				// Lengths of the descendants are resolved again, this time against the fitted
				// documentSize rather than the constraint Render used.
				ResolveProperties(element, documentSize);
			}
			bool isUsed = false;
			// Children are read by index from an int-keyed dictionary, so keys must run from 0 to
			// Count - 1. A missing key throws and the catch drops the remaining children.
			for (int index = 0; index < element.GetChildren().Count; index++)
			{
				isUsed = false;
				SvgElement2 childElement = element.GetChildren()[index];
				// Two element kinds and every hidden element are skipped together with their
				// subtrees.
				if (childElement.GetSvgName() == StringDecoder.DecodeString(312676971) || childElement.GetSvgName() == StringDecoder.DecodeString(312507647) || childElement.ParsedProperties.Hidden)
				{
					continue;
				}
				// A reference element whose link is defined is drawn by cloning the definition, so
				// changes made for this reference do not touch the stored definition.
				if (childElement.GetSvgName() == StringDecoder.DecodeString(312812847) && shapeRenderer.GetPathStyleApplier().DefinitionsTable.ContainsKey(childElement.ParsedProperties.Link))
				{
					string link = childElement.ParsedProperties.Link;
					SvgElement2 referenced = (SvgElement2)shapeRenderer.GetPathStyleApplier().DefinitionsTable[link].Clone();
					if (childElement.Properties.ContainsKey(StringDecoder.DecodeString(312703186)) && !childElement.Properties.ContainsKey(StringDecoder.DecodeString(312815108)))
					{
						childElement.Properties.Add(StringDecoder.DecodeString(312815108), childElement.Properties[StringDecoder.DecodeString(312703186)].ToString());
					}
					if (childElement.Properties.ContainsKey(StringDecoder.DecodeString(312702268)) && !childElement.Properties.ContainsKey(StringDecoder.DecodeString(312815149)))
					{
						childElement.Properties.Add(StringDecoder.DecodeString(312815149), childElement.Properties[StringDecoder.DecodeString(312702268)].ToString());
					}
					// A non-zero x or y offset becomes a translation on the element's own
					// transform, and a transform is created first if there is none.
					if (childElement.ParsedProperties.XOffset != 0f || childElement.ParsedProperties.YOffset != 0f)
					{
						if (childElement.ParsedProperties.Transform == null)
						{
							childElement.ParsedProperties.Transform = new TransformMatrix();
						}
						childElement.ParsedProperties.Transform.Translate(childElement.ParsedProperties.XOffset, childElement.ParsedProperties.YOffset);
					}
					// The reference's attributes are copied onto the clone. Three names are
					// skipped, two names replace the clone's value, and all others are added only
					// when the clone lacks them.
					foreach (KeyValuePair<string, string> property in childElement.Properties)
					{
						string name = property.Key.ToString();
						if (name != StringDecoder.DecodeString(312641105) && name != StringDecoder.DecodeString(312641129) && name != StringDecoder.DecodeString(312690907))
						{
							if (name == StringDecoder.DecodeString(312696391) && referenced.Properties.ContainsKey(name))
							{
								referenced.Properties.Remove(name);
							}
							if (name == StringDecoder.DecodeString(312947434) && referenced.Properties.ContainsKey(name))
							{
								referenced.Properties.Remove(name);
							}
							if (!referenced.Properties.ContainsKey(name))
							{
								referenced.Properties.Add(name, property.Value.ToString());
							}
						}
					}
					isUsed = true;
					ShapeGroup2 useRenderer = new ShapeGroup2();
					useRenderer.SetRenderTransform(childElement.ParsedProperties.Transform);
					parentRenderer.AddChild(useRenderer);
					// The clone is wrapped as child 0 of an unnamed container so the recursive
					// call treats it as an ordinary child under the reference's own transform
					// group.
					SvgElement2 container = new SvgElement2();
					container.GetChildren().Add(0, referenced);
					DrawDocument(container, useRenderer, sizeConstraint, ref documentSize, measurer);
					TraceHub.TraceInfo(StringDecoder.DecodeString(312816619), LogLevel.Debug);
				}
				if (childElement.GetSvgName() == StringDecoder.DecodeString(312816354) && shapeRenderer.GetPathStyleApplier().DefinitionsTable.ContainsKey(childElement.ParsedProperties.Link))
				{
					// This returns rather than continuing, so the siblings after this element are
					// not drawn in this call.
					return;
				}
				if (childElement.GetSvgName() == StringDecoder.DecodeString(312815688) || childElement.GetSvgName() == StringDecoder.DecodeString(312815688).ToLower())
				{
					TraceHub.TraceInfo(StringDecoder.DecodeString(312816377), LogLevel.Debug);
					// Add throws on a duplicate id, and the catch then drops the remaining
					// siblings.
					shapeRenderer.GetClipPaths().Add(childElement.ParsedProperties.Id, childElement);
				}
				else if (childElement.GetSvgName() != StringDecoder.DecodeString(312968186) && childElement.GetSvgName() != StringDecoder.DecodeString(312812847))
				{
					// The current parent is saved so that a group created for this child is used
					// only for this child and its subtree, then restored.
					ShapeGroup2 originalRenderer = parentRenderer;
					// A clipped group is built without the IsDisplayed check that the plain group
					// branch makes.
					if (childElement.Properties.ContainsKey(StringDecoder.DecodeString(312812689)) && childElement.GetSvgName() == StringDecoder.DecodeString(312641257))
					{
						TraceHub.TraceInfo(StringDecoder.DecodeString(312816259), LogLevel.Debug);
						ShapeGroup2 clipRenderer = new ShapeGroup2();
						CompositeShape clip = shapeRenderer.BuildClipGeometry(documentSize, childElement);
						clipRenderer.SetClip(clip);
						parentRenderer.AddChild(clipRenderer);
						clipRenderer.SetRenderTransform(childElement.ParsedProperties.Transform);
						ColorSpaceParser.ApplyRenderingFlag(clipRenderer, childElement);
						parentRenderer = clipRenderer;
					}
					else if (childElement.GetSvgName() == StringDecoder.DecodeString(312641257))
					{
						ShapeGroup2 groupRenderer = new ShapeGroup2();
						ColorSpaceParser.ApplyRenderingFlag(groupRenderer, childElement);
						// A group that is not displayed is skipped together with every descendant.
						if (!groupRenderer.IsDisplayed())
						{
							continue;
						}
						groupRenderer.SetRenderTransform(childElement.ParsedProperties.Transform);
						if (childElement.Properties.ContainsKey(StringDecoder.DecodeString(312948155)))
						{
							string filterId = ShapeRenderer.ExtractReferenceId(childElement.Properties[StringDecoder.DecodeString(312948155)]);
							// The filter table is read through the measurer, so measurer must be
							// an SvgDocumentRenderer. Otherwise the cast throws and the catch
							// drops the remaining siblings.
							Dictionary<string, ContainerNode2> filterTable = ((SvgDocumentRenderer)measurer).filters;
							if (filterTable.ContainsKey(filterId))
							{
								groupRenderer.SetFilter(filterTable[filterId]);
							}
						}
						parentRenderer.AddChild(groupRenderer);
						parentRenderer = groupRenderer;
					}
					else if (childElement.GetSvgName() == StringDecoder.DecodeString(312507625) && shapeAsGroup)
					{
						ShapeGroup2 nestedRenderer = new ShapeGroup2();
						nestedRenderer.SetRenderTransform(childElement.ParsedProperties.Transform);
						if (nestedRenderer.RenderTransform == null)
						{
							nestedRenderer.SetRenderTransform(new TransformMatrix());
						}
						nestedRenderer.RenderTransform.Translate(childElement.ParsedProperties.XOffset, childElement.ParsedProperties.YOffset);
						parentRenderer.AddChild(nestedRenderer);
						parentRenderer = nestedRenderer;
					}
					else if (childElement.GetSvgName() == StringDecoder.DecodeString(312812243) && element.GetSvgName() == StringDecoder.DecodeString(312699894) && element.Properties.TryGetValue(StringDecoder.DecodeString(312696391), out value))
					{
						if (childElement.Properties.ContainsKey(StringDecoder.DecodeString(312696391)))
						{
							childElement.Properties[StringDecoder.DecodeString(312696391)] = value;
						}
						else
						{
							childElement.Properties.Add(StringDecoder.DecodeString(312696391), element.Properties[StringDecoder.DecodeString(312696391)]);
						}
					}
					// The element is drawn first, then its children are walked under the same
					// parent group, so children appear after their parent in the group.
					ProcessElement(childElement, parentRenderer, documentSize, isUsed, true, measurer);
					DrawDocument(childElement, parentRenderer, sizeConstraint, ref documentSize, measurer);
					parentRenderer = originalRenderer;
				}
			}
		}
		catch (Exception exp)
		{
			ExceptionReporter.ReportFailure(exp);
			TraceHub.TraceInfo(string.Concat(StringDecoder.DecodeString(312816274), exp.Message), LogLevel.Debug);
		}
		TraceHub.TraceInfo(StringDecoder.DecodeString(312816307), LogLevel.Debug);
	}

	/// <summary>
	/// Returns false only when the raw style attribute has an entry with the checked key whose
	/// value contains none of three substrings. An element with no style attribute is displayable.
	/// </summary>
	private bool IsDisplayable(SvgElement2 element)
	{
		if (!element.Properties.ContainsKey(StringDecoder.DecodeString(312968186)))
		{
			return true;
		}
		string[] styleNodes = element.Properties[StringDecoder.DecodeString(312968186)].ToString().Split(new string[] { StringDecoder.DecodeString(312476018) }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string style in styleNodes)
		{
			string[] nameValue = style.Split(new string[] { StringDecoder.DecodeString(312691267) }, StringSplitOptions.RemoveEmptyEntries);
			string _key = nameValue[0].Trim();
			string _value = string.Empty;
			if (nameValue.Length > 1)
			{
				_value = nameValue[1].Trim();
			}
			if (_key == StringDecoder.DecodeString(312816212) && !_value.Contains(StringDecoder.DecodeString(312695487)) && !_value.Contains(StringDecoder.DecodeString(312698420)) && !_value.Contains(StringDecoder.DecodeString(312699353)))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312816232), LogLevel.Debug);
				return false;
			}
		}
		TraceHub.TraceInfo(StringDecoder.DecodeString(312816129), LogLevel.Debug);
		return true;
	}

	/// <summary>
	/// Dispatches one element by its name to the matching renderer. The id is registered before the
	/// display check, so elements that are not displayed can still be found through the definitions
	/// table. If an id is already registered, the first element keeps it.
	/// </summary>
	internal void ProcessElement(SvgElement2 element, ShapeGroup2 renderer, SizeF parentSize, bool isUsed, bool isDirect, ITextMeasurer measurer)
	{
		TraceHub.TraceInfo(StringDecoder.DecodeString(312816185) + element.GetSvgName(), LogLevel.Debug);
		try
		{
			if (!string.IsNullOrEmpty(element.ParsedProperties.Id))
			{
				string id = element.ParsedProperties.Id;
				TraceHub.TraceInfo(StringDecoder.DecodeString(312817118) + id, LogLevel.Debug);
				if (!shapeRenderer.GetPathStyleApplier().DefinitionsTable.ContainsKey(id))
				{
					shapeRenderer.GetPathStyleApplier().DefinitionsTable.Add(id, element);
				}
			}
			if (!IsDisplayable(element))
			{
				return;
			}
			string elementType = element.GetSvgName();
			if (elementType == StringDecoder.DecodeString(312641337))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312817082), LogLevel.Debug);
				LogUnsupportedElement(element, measurer);
			}
			else if (elementType == StringDecoder.DecodeString(312698024))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312816960), LogLevel.Debug);
				shapeRenderer.RenderBasicShape(element, renderer, parentSize, isUsed, measurer);
			}
			else if (elementType == StringDecoder.DecodeString(312997708))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312816995), LogLevel.Debug);
				shapeRenderer.RenderSimpleShape(element, renderer, parentSize, measurer);
			}
			else if (elementType == StringDecoder.DecodeString(312536075))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312816899), LogLevel.Debug);
				RenderImage(element, renderer, parentSize);
			}
			else if (elementType == StringDecoder.DecodeString(312817032))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312816933), LogLevel.Debug);
				shapeRenderer.RenderRectangle(element, renderer, parentSize, measurer);
			}
			else if (elementType == StringDecoder.DecodeString(312817055))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312816838), LogLevel.Debug);
				ProcessMetadata(element);
			}
			else if (elementType == StringDecoder.DecodeString(312812243))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312816864), LogLevel.Debug);
				shapeRenderer.RenderPathElement(element, renderer, parentSize, measurer);
			}
			else if (elementType == StringDecoder.DecodeString(312812262))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312816773), LogLevel.Debug);
				shapeRenderer.RenderLineWithMarkers(element, renderer, parentSize, true, measurer);
			}
			else if (elementType == StringDecoder.DecodeString(312812553))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312816805), LogLevel.Debug);
				shapeRenderer.RenderLineWithMarkers(element, renderer, parentSize, false, measurer);
			}
			else if (elementType == StringDecoder.DecodeString(312675148))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312816706), LogLevel.Debug);
				// The replacement is done with Remove and then Add, and it changes the element's
				// DefaultProperties before the outline is drawn.
				Dictionary<string, string> defaults = element.DefaultProperties;
				string defaultValue;
				if (defaults.TryGetValue(StringDecoder.DecodeString(312812186), out defaultValue) && defaultValue == StringDecoder.DecodeString(312957663))
				{
					defaults.Remove(StringDecoder.DecodeString(312812186));
					defaults.Add(StringDecoder.DecodeString(312812186), StringDecoder.DecodeString(312694656));
				}
				shapeRenderer.RenderPathOutline(element, renderer, parentSize, isDirect, measurer);
			}
			else if (elementType == StringDecoder.DecodeString(312817122))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312816743), LogLevel.Debug);
				// The parent's kind decides how this element is drawn, and the two checks are
				// independent. Under any other parent kind nothing is drawn.
				if (element.GetParentNode().GetSvgName() == StringDecoder.DecodeString(312696058) || element.GetParentNode().GetSvgName() == StringDecoder.DecodeString(312817067))
				{
					textRenderer.RenderText(element, renderer, parentSize, measurer);
				}
				if (element.GetParentNode().GetSvgName() == StringDecoder.DecodeString(312817140))
				{
					textRenderer.RenderTextElement(element, renderer, parentSize, measurer);
				}
			}
			else if (elementType == StringDecoder.DecodeString(312696058))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312816647), LogLevel.Debug);
				// The alt-glyph x position is reset to 0, so each element of this kind starts its
				// glyph placement from zero.
				textRenderer.SetAltGlyphX(0f);
				textRenderer.UpdateTextPosition(element, parentSize);
			}
			else if (elementType == StringDecoder.DecodeString(312817140))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312816680), LogLevel.Debug);
				textRenderer.RenderTextElement(element, renderer, parentSize, measurer);
			}
			else if (elementType == StringDecoder.DecodeString(312817067))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312817610), LogLevel.Debug);
				textRenderer.RenderAltGlyph(element, renderer, parentSize, measurer);
			}
			else if (elementType == StringDecoder.DecodeString(312812847))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312817643), LogLevel.Debug);
				// DrawDocument handles this element kind itself and does not route it here, so
				// this branch is reached only through other callers, such as the recursive call
				// below.
				ProcessUseElement(element, renderer, parentSize, true, measurer);
			}
			else if (elementType == StringDecoder.DecodeString(312948155))
			{
				SvgConverter.RegisterDefinitions(element, filters, shapeRenderer, parentSize);
			}
			else if (elementType == StringDecoder.DecodeString(312987787))
			{
				TraceHub.TraceInfo(StringDecoder.DecodeString(312817551), LogLevel.Debug);
				// The children are drawn into the same group, with no group or transform of their
				// own.
				foreach (KeyValuePair<int, SvgElement2> child in element.GetChildren())
				{
					ProcessElement(child.Value, renderer, parentSize, isUsed, isDirect, measurer);
				}
			}
		}
		catch (Exception exp)
		{
			ExceptionReporter.ReportFailure(exp);
			TraceHub.TraceInfo(StringDecoder.DecodeString(312817582) + exp.Message, LogLevel.Debug);
		}
		TraceHub.TraceInfo(StringDecoder.DecodeString(312817589), LogLevel.Debug);
	}

	/// <summary>
	/// Copies each named attribute only when the source has it and the target does not.
	/// </summary>
	private void CopyProperties(SvgElement2 source, SvgElement2 target, string[] names)
	{
		foreach (string name in names)
		{
			if (source.Properties.ContainsKey(name))
			{
				if (!target.Properties.ContainsKey(name))
				{
					target.Properties.Add(name, source.Properties[name]);
				}
			}
		}
		TraceHub.TraceInfo(StringDecoder.DecodeString(312817500), LogLevel.Debug);
	}

	/// <summary>
	/// Runs two passes so that every keyed child is registered before any image consumer looks it
	/// up, whatever order the children are in.
	/// </summary>
	private void ProcessReferencedElements(SvgElement2 element, ShapeGroup2 renderer, SizeF parentSize)
	{
		for (int index = 0; index < element.GetChildren().Count; index++)
		{
			SvgElement2 child = element.GetChildren()[index];
			if (child.Properties.ContainsKey(StringDecoder.DecodeString(312815562)))
			{
				if (child.GetSvgName() == StringDecoder.DecodeString(312814376))
				{
					// Children of this kind take four attributes from the parent, when they lack
					// them, before being registered.
					CopyProperties(element, child, new string[] { StringDecoder.DecodeString(312641105), StringDecoder.DecodeString(312641129), StringDecoder.DecodeString(312703186), StringDecoder.DecodeString(312702268) });
				}
				referencedElements[child.Properties[StringDecoder.DecodeString(312815562)]] = child;
			}
		}
		for (int index = 0; index < element.GetChildren().Count; index++)
		{
			SvgElement2 child = element.GetChildren()[index];
			if (child.GetSvgName() == StringDecoder.DecodeString(312814340))
			{
				RenderReferencedImages(child, renderer, parentSize);
			}
		}
		TraceHub.TraceInfo(StringDecoder.DecodeString(312817532), LogLevel.Debug);
	}

	/// <summary>
	/// Draws up to two referenced elements named by two attributes. For example, with the counter
	/// at 0 and both present, the first draw raises it to 1, the second element gets mask number 1,
	/// and the counter ends at 2.
	/// </summary>
	private void RenderReferencedImages(SvgElement2 element, ShapeGroup2 renderer, SizeF parentSize)
	{
		if (element.Properties.ContainsKey(StringDecoder.DecodeString(312696265)) && referencedElements.ContainsKey(element.Properties[StringDecoder.DecodeString(312696265)]))
		{
			SvgElement2 first = referencedElements[element.Properties[StringDecoder.DecodeString(312696265)].ToString()];
			if (element.Properties.ContainsKey(StringDecoder.DecodeString(312990438)))
			{
				// This overwrites the attribute on the shared element in referencedElements, so
				// the change persists for later uses of it.
				first.Properties[StringDecoder.DecodeString(312990438)] = element.Properties[StringDecoder.DecodeString(312990438)].ToString();
			}
			maskCounter++;
			RenderImage(first, renderer, parentSize);
		}
		if (element.Properties.ContainsKey(StringDecoder.DecodeString(312815103)) && referencedElements.ContainsKey(element.Properties[StringDecoder.DecodeString(312815103)]))
		{
			SvgElement2 second = referencedElements[element.Properties[StringDecoder.DecodeString(312815103)].ToString()];
			if (element.Properties.ContainsKey(StringDecoder.DecodeString(312990438)))
			{
				second.Properties[StringDecoder.DecodeString(312990438)] = element.Properties[StringDecoder.DecodeString(312990438)].ToString();
			}
			second.SetMaskNumber(maskCounter);
			maskCounter++;
			RenderImage(second, renderer, parentSize);
		}
		TraceHub.TraceInfo(StringDecoder.DecodeString(312817413), LogLevel.Debug);
	}

	/// <summary>
	/// Draws the referenced definition directly into the given group, without applying the
	/// reference's own transform.
	/// </summary>
	internal void ProcessUseElement(SvgElement2 element, ShapeGroup2 renderer, SizeF parentSize, bool isUsed, ITextMeasurer measurer)
	{
		try
		{
			string reference = string.Empty;
			if (element.Properties.ContainsKey(StringDecoder.DecodeString(312968527)))
			{
				// Every occurrence of the prefix is removed here, while other methods remove only
				// the first character. A missing attribute leaves an empty key.
				reference = element.Properties[StringDecoder.DecodeString(312968527)].ToString().Replace(StringDecoder.DecodeString(312677356), string.Empty);
			}
			if (shapeRenderer.GetPathStyleApplier().DefinitionsTable.ContainsKey(reference))
			{
				SvgElement2 definition = shapeRenderer.GetPathStyleApplier().DefinitionsTable[reference];
				ProcessElement(definition, renderer, parentSize, false, true, measurer);
			}
			if (element.Properties.ContainsKey(StringDecoder.DecodeString(312948155)))
			{
				string filterId = ShapeRenderer.ExtractReferenceId(element.Properties[StringDecoder.DecodeString(312948155)].ToString());
				// The indexer throws when the filter id is not in the definitions table, and the
				// catch reports the exception.
				ProcessReferencedElements(shapeRenderer.GetPathStyleApplier().DefinitionsTable[filterId], renderer, parentSize);
			}
		}
		catch (Exception exp)
		{
			ExceptionReporter.ReportFailure(exp);
			TraceHub.TraceInfo(StringDecoder.DecodeString(312817453) + exp.Message, LogLevel.Debug);
		}
		TraceHub.TraceInfo(StringDecoder.DecodeString(312817413), LogLevel.Debug);
	}

	/// <summary>
	/// Only writes a debug trace; the element is not drawn.
	/// </summary>
	internal void LogUnsupportedElement(SvgElement2 element, ITextMeasurer measurer)
	{
		TraceHub.TraceInfo(StringDecoder.DecodeString(312817457), LogLevel.Debug);
	}

	/// <summary>
	/// Resolves the link to image bytes, places them in their own group with the element's
	/// transform and rendering flag, and adds that group to renderer. Empty data adds nothing.
	/// </summary>
	internal void RenderImage(SvgElement2 element, ShapeGroup2 renderer, SizeF parentSize)
	{
		try
		{
			float x = element.ParsedProperties.XOffset;
			float y = element.ParsedProperties.YOffset;
			float width = element.ParsedProperties.Width;
			float height = element.ParsedProperties.Height;
			string link = element.ParsedProperties.Link;
			// A link with the marker, or one that names an existing file, is used as it is.
			// Otherwise the first two characters are dropped for three prefixes, and the link is
			// tried relative to the source file's directory.
			if (!link.Contains(StringDecoder.DecodeString(312817363)))
			{
				if (!File.Exists(link))
				{
					if (link.StartsWith(string.Concat(StringDecoder.DecodeString(312690100), Path.DirectorySeparatorChar.ToString())) || link.StartsWith(StringDecoder.DecodeString(312817377)) || link.StartsWith(StringDecoder.DecodeString(312817398)))
					{
						link = link.Substring(2);
					}
					// Path.Combine returns link unchanged when it is rooted. If the combined path
					// does not exist, the unresolved link goes to the loader.
					string fullPath = Path.Combine(Path.GetDirectoryName(sourcePath ?? string.Empty) ?? string.Empty, link);
					if (File.Exists(fullPath))
					{
						link = fullPath;
					}
				}
			}
			byte[] imageData = imageLoader.CreateImageFromSource(this, new ResourceRequestArgs(link)).GetBytes();
			if (imageData.Length != 0)
			{
				ShapeGroup2 imageRenderer = new ShapeGroup2();
				imageRenderer.SetRenderTransform(element.ParsedProperties.Transform);
				float imageWidth = 0f;
				float imageHeight = 0f;
				bool isBitmap = TryGetImageSize(imageData, ref imageWidth, ref imageHeight);
				RectangleF bounds = new RectangleF(x, y, width, height);
				string aspectRatio = element.Properties.ContainsKey(StringDecoder.DecodeString(312816433))
					? element.Properties[StringDecoder.DecodeString(312816433)]
					: StringDecoder.DecodeString(312819987);
				// When the Bitmap can read the data, the fit transform is applied to the bounds
				// here and the aspect ratio is cleared so PictureShape does not apply it again.
				// Otherwise the raw bounds and aspect ratio are passed on.
				if (isBitmap)
				{
					bounds = TransformParser.GetFitTransform(imageWidth, imageHeight, bounds, aspectRatio).TransformRect(bounds);
					aspectRatio = string.Empty;
				}
				PictureShape picture = new PictureShape(bounds.Location, bounds.Size, new MemoryStream(imageData));
				picture.AspectRatio = aspectRatio;
				imageRenderer.AddChild(picture);
				ColorSpaceParser.ApplyRenderingFlag(imageRenderer, element);
				renderer.AddChild(imageRenderer);
				TraceHub.TraceInfo(string.Format(StringDecoder.DecodeString(312817295), bounds), LogLevel.Debug);
			}
		}
		catch (Exception exp)
		{
			ExceptionReporter.ReportFailure(exp);
			TraceHub.TraceInfo(string.Concat(StringDecoder.DecodeString(312817319), exp.Message), LogLevel.Debug);
		}
	}

	/// <summary>
	/// Any exception from Bitmap returns false and leaves width and height at the caller's values.
	/// </summary>
	private static bool TryGetImageSize(byte[] data, ref float width, ref float height)
	{
		try
		{
			using (Bitmap bitmap = new Bitmap(new MemoryStream(data)))
			{
				width = bitmap.Width;
				height = bitmap.Height;
			}
			return true;
		}
		catch
		{
			return false;
		}
	}

	internal void ProcessMetadata(SvgElement2 element)
	{
		try
		{
			if (element.Properties.ContainsKey(StringDecoder.DecodeString(312817227)))
			{
				element.Properties[StringDecoder.DecodeString(312817227)].ToString();
			}
		}
		catch (Exception exp)
		{
			ExceptionReporter.ReportFailure(exp);
			TraceHub.TraceInfo(StringDecoder.DecodeString(312817232) + exp.Message, LogLevel.Debug);
		}
		TraceHub.TraceInfo(StringDecoder.DecodeString(312817166), LogLevel.Debug);
	}

	/// <summary>
	/// Only calls LoadFonts on the font registry and writes a trace; no other field is released
	/// here.
	/// </summary>
	public void Dispose()
	{
		fontRegistry.LoadFonts();
		TraceHub.TraceInfo(StringDecoder.DecodeString(312817168), LogLevel.Debug);
	}
}
