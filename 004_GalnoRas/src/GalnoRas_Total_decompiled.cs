using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using GalnoRas.Signature.Domain;

internal static class ImageDataUris
{
	internal static string StreamToBase64(Stream stream)
	{
		return Convert.ToBase64String(StreamHelpers2.ReadAllBytes(stream));
	}

	internal static string StreamToDataUri(Stream stream, string format)
	{
		StreamHelpers2.RewindIfSeekable(stream);
		string text = StreamToBase64(stream);
		return $"data:image/{format};base64, {text}";
	}

	internal static string BytesToDataUri(byte[] data, string extension)
	{
		string text = BytesToBase64(data);
		string text2 = extension.Replace(".", string.Empty);
		return "data:image/" + text2 + ";base64, " + text;
	}

	internal static string BytesToDataUriByFileType(byte[] data, GalnoRas.Viewer.FileType fileType)
	{
		string text = BytesToBase64(data);
		string text2 = fileType.Extension.Replace(".", string.Empty);
		return "data:image/" + text2 + ";base64, " + text;
	}

	internal static string BytesToBase64(byte[] data)
	{
		return Convert.ToBase64String(data);
	}

	/// <summary>
	/// Returns true only when there is no offset (x and y both zero) and, if a requested size is
	/// given, the actual size matches it exactly. A zero width and zero height skip the size check.
	/// For example, width 100, height 0 and an actual size of 100x50 gives false, because
	/// actualHeight 50 differs from 0.
	/// </summary>
	public static bool SizesMatch(int width, int height, int x, int y, int actualWidth, int actualHeight)
	{
		if ((width != 0 || height != 0) && (actualWidth != width || actualHeight != height))
		{
			return false;
		}
		return x == 0 && y == 0;
	}

	/// <summary>
	/// Picks the result in a fixed order. If both width and height are given, they are used as is.
	/// If only one is given, the other is derived from the source aspect ratio and rounded up. If
	/// neither is given, the source is fitted into maxWidth by maxHeight. It throws only when all
	/// four of width, height, maxWidth and maxHeight are zero.
	/// </summary>
	public static Pair7<int> GetProportionalSize(int width, int height, int sourceWidth, int sourceHeight, int maxWidth, int maxHeight)
	{
		if (width == 0 && height == 0 && maxWidth == 0 && maxHeight == 0)
		{
			throw new InvalidOperationException("Can't get proportional size for zero width and height.");
		}
		int resultWidth;
		int resultHeight;
		if (width != 0 || height != 0)
		{
			if (width != 0 && height != 0)
			{
				resultWidth = width;
				resultHeight = height;
			}
			else if (width != 0)
			{
				resultWidth = width;
				// The ratio is computed in float and the product is rounded up with Math.Ceiling.
				// For example, width 300 of a 1000x750 source gives a ratio of 0.3 and a height of
				// 225. Width 333 of 1000x667 gives 222.111, which becomes 223.
				float ratio = (float)width / (float)sourceWidth;
				resultHeight = (int)Math.Ceiling((double)(sourceHeight * ratio));
			}
			else
			{
				resultHeight = height;
				float ratio = (float)height / (float)sourceHeight;
				resultWidth = (int)Math.Ceiling((double)(sourceWidth * ratio));
			}
		}
		else
		{
			Pair7<int> size = FitIntoBounds(sourceWidth, sourceHeight, maxWidth, maxHeight);
			resultWidth = size.First();
			resultHeight = size.Second();
		}
		return new Pair7<int>(resultWidth, resultHeight);
	}

	/// <summary>
	/// A non-square source is scaled with its aspect ratio kept. A square source ignores its own
	/// size and takes the smaller bound when both bounds are given, otherwise the larger (the one
	/// that is nonzero). So a 100x100 source with bounds of 1920x1080 becomes 1080x1080.
	/// </summary>
	private static Pair7<int> FitIntoBounds(int width, int height, int maxWidth, int maxHeight)
	{
		Pair7<int> size;
		int resultWidth;
		int resultHeight;
		if (width != height)
		{
			size = ScaleIntoBounds(width, height, maxWidth, maxHeight);
			resultWidth = size.First();
			resultHeight = size.Second();
		}
		else if (maxHeight != 0 && maxWidth != 0)
		{
			resultWidth = resultHeight = Math.Min(maxHeight, maxWidth);
		}
		else
		{
			resultWidth = resultHeight = Math.Max(maxHeight, maxWidth);
		}
		return new Pair7<int>(resultWidth, resultHeight);
	}

	/// <summary>
	/// For a landscape source, the width is fixed first and the height is clamped afterwards. For
	/// portrait or square sources, the height goes first. A zero bound leaves that side at the
	/// source size. Integer division truncates. For example, 1600x900 into 800x600 gives 800x450.
	/// Into 800x400, the height 450 exceeds 400, so the height becomes 400 and the width becomes
	/// 1600*400/900 = 711.
	/// </summary>
	private static Pair7<int> ScaleIntoBounds(int width, int height, int maxWidth, int maxHeight)
	{
		int resultWidth;
		int resultHeight;
		if (width > height)
		{
			resultWidth = maxWidth;
			if (maxWidth == 0)
			{
				resultWidth = width;
			}
			resultHeight = resultWidth * height / width;
			if (resultHeight > maxHeight && maxHeight != 0)
			{
				resultHeight = maxHeight;
				resultWidth = width * resultHeight / height;
			}
		}
		else
		{
			resultHeight = maxHeight;
			if (maxHeight == 0)
			{
				resultHeight = height;
			}
			resultWidth = width * resultHeight / height;
			if (resultWidth > maxWidth && maxWidth != 0)
			{
				resultWidth = maxWidth;
				resultHeight = resultWidth * height / width;
			}
		}
		return new Pair7<int>(resultWidth, resultHeight);
	}

	/// <summary>
	/// A zero in either dimension yields 1920x1080. A size larger than 1920x1080 on either side is
	/// returned unchanged. Anything smaller is enlarged to fit: 640x480 first gives 1920x1440, and
	/// since 1440 exceeds 1080 the result is 1440x1080.
	/// </summary>
	public static Pair7<int> GetSizeOrDefault(int width, int height)
	{
		if (width == 0 || height == 0)
		{
			return new Pair7<int>(1920, 1080);
		}
		if (width > 1920 || height > 1080)
		{
			return new Pair7<int>(width, height);
		}
		return FitIntoBounds(width, height, 1920, 1080);
	}

	/// <summary>
	/// The scale is width/maxWidth, and both dimensions are divided by it with truncation. For
	/// example, maxWidth 800 and a 2000x1000 image give a scale of 2.5 and a size of 800x400. A
	/// zero dimension, an image narrower than maxWidth, or an exact match returns the input with a
	/// factor of 1.
	/// </summary>
	public static ScaledPair<int> ComputeScaleFactor(int maxWidth, int width, int height)
	{
		if (width == 0 || height == 0 || maxWidth > width)
		{
			return new ScaledPair<int>(width, height, 1f);
		}
		if (width != maxWidth)
		{
			float scale = (float)width / (float)maxWidth;
			int scaledWidth = (int)(width / scale);
			int scaledHeight = (int)(height / scale);
			return new ScaledPair<int>(scaledWidth, scaledHeight, scale);
		}
		return new ScaledPair<int>(width, height, 1f);
	}

	/// <summary>
	/// The image is created blank at the requested size, so no source pixels are involved. The
	/// wrapper is disposed after saving. This method does not close output itself.
	/// </summary>
	public static void WriteResizedImage(Stream output, int width, int height)
	{
		using (ImageWrapper3 image = ImageWrapper3.CreateBlank(new FrameSize(width, height)))
		{
			image.Save(output);
		}
	}

	/// <summary>
	/// Same as WriteResizedImage, but writes through SaveJpeg with the value 90.
	/// </summary>
	public static void WriteResizedImageCompressed(Stream output, int width, int height)
	{
		using (ImageWrapper3 image = ImageWrapper3.CreateBlank(new FrameSize(width, height)))
		{
			image.SaveJpeg(output, 90);
		}
	}
}

/// <summary>
/// Applies a fixed set of DocumentTransformer instances to an element tree through the visitor.
/// Each node kind is routed to a different transformer method, and the transformers run in the
/// collection's enumeration order.
/// </summary>
internal sealed class ItemsVisitor : NodeVisitor
{
	private readonly ICollection<DocumentTransformer> transformers;

	/// <summary>
	/// Static, so it is shared by every visitor. Once ApplyWithLogger sets it, later
	/// ApplyToCollection and ApplyItem calls also log with it.
	/// </summary>
	private static IProcessor logger;

	private ItemsVisitor(ICollection<DocumentTransformer> transformers)
	{
		if (transformers == null)
		{
			throw new ArgumentNullException();
		}
		this.transformers = transformers;
	}

	public static void ApplyWithLogger(DrawingElement2 element, ICollection<DocumentTransformer> transformers, IProcessor processor)
	{
		logger = processor;
		ApplyToCollection(element, transformers);
	}

	/// <summary>
	/// A null or empty collection returns before visiting, so the element is left untouched.
	/// </summary>
	public static void ApplyToCollection(DrawingElement2 element, ICollection<DocumentTransformer> transformers)
	{
		if (transformers == null || transformers.Count == 0)
		{
			return;
		}
		ItemsVisitor visitor = new ItemsVisitor(transformers);
		element.Accept(visitor);
	}

	public static void ApplyItem(DrawingElement2 element, DocumentTransformer transformer)
	{
		if (transformer == null)
		{
			return;
		}
		// Wraps the single transformer in a one-element list so that the visit works the same way
		// as with a collection.
		ItemsVisitor visitor = new ItemsVisitor(new List<DocumentTransformer>(1) { transformer });
		element.Accept(visitor);
	}

	public override void Visit(AnnotationShape shape)
	{
		foreach (DocumentTransformer transformer in transformers)
		{
			transformer.ApplyToDocument(shape);
		}
	}

	public override void Visit(StyledText text)
	{
		foreach (DocumentTransformer transformer in transformers)
		{
			transformer.ApplyToEntry(text);
		}
	}

	/// <summary>
	/// Loads the shape's bytes into an ImageProcessor and lets every transformer work on it.
	/// ApplyPendingOverlay runs before SaveToBytes, so the bytes written back include the overlay.
	/// </summary>
	public override void Visit(DrawingShape shape)
	{
		try
		{
			using (ImageProcessor processor = new ImageProcessor(shape.Data()))
			{
				foreach (DocumentTransformer transformer in transformers)
				{
					transformer.ProcessPackage(processor);
				}
				processor.ApplyPendingOverlay();
				shape.SetData(processor.SaveToBytes());
			}
		}
		catch (Exception ex)
		{
			// Any exception is swallowed here. Only euz exceptions are logged, and only when a
			// logger is set. Every failure replaces the data with ImageDecoder.bywc() and clears
			// the style.
			if (ex is euz && logger != null)
			{
				logger.Log(LogLevel3.Error, LogCategory.Rendering, ex.Message);
			}
			shape.SetData(ImageDecoder.bywc());
			shape.SetStyle((RelativeBounds)null);
		}
	}
}

/// <summary>
/// Publishes the static Conversions list. All three overrides are empty iterators and yield no
/// processors.
/// </summary>
internal sealed class FileConversionRegistry2 : ConversionPipeline3
{
	/// <summary>
	/// Built once during type initialization. CreatePrimaryPairs is given every CompressionFileType
	/// and the image file types minus ImageFileType.ExcludedTargetTypes.
	/// </summary>
	public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(GalnoRas.Conversion.FileTypes.FileType.GetAll<GalnoRas.Conversion.FileTypes.CompressionFileType>(), GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.ImageFileType>(GalnoRas.Conversion.FileTypes.ImageFileType.ExcludedTargetTypes));

	protected override IEnumerable<IConvertProcessor> GetTargets()
	{
		yield break;
	}

	protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
	{
		yield break;
	}

	protected override IEnumerable<IConvertProcessor> GetItems()
	{
		yield break;
	}
}

internal sealed class PayloadEncoder
{
	/// <summary>
	/// Writes content through a CipherStream into memory. It then pairs the bytes with the content
	/// type's ObjectIdentifier inside a CompressedData, nesting the two under SequenceItems tagged
	/// ccif and ccim.
	/// </summary>
	public CompressedPayload EncodeToPayload(ContentSourceBase content, string contentType)
	{
		MemoryStream buffer;
		CipherStream output;
		CssValueTerm term;
		DerOctets2 octets;
		try
		{
			buffer = new MemoryStream();
			output = new CipherStream(buffer, -1);
			content.CopyTo(output);
			// The output is closed before the buffer is read, so anything it still holds is
			// written out first. MemoryStream.ToArray works even if closing output also closed the
			// buffer.
			output.Close();
			term = new CssValueTerm(new ObjectIdentifier(contentType));
			octets = new Asn1Converter(buffer.ToArray());
		}
		catch (IOException ex)
		{
			throw new ContentException("exception encoding data.", ex);
		}
		SequenceItem dataItem = new SequenceItem(ContentTypeCatalog.ccif, (AsnEncodable)octets);
		SequenceItem compressedItem = new SequenceItem(ContentTypeCatalog.ccim, (AsnEncodable)new CompressedData(term, dataItem));
		return new CompressedPayload(compressedItem);
	}
}

/// <summary>
/// Every member forwards to the Invoker from ResourceLoader5.bsfj(), passing the stream from bsfh()
/// and a fixed string key. bxma returns a value, which is unboxed to the member's return type, and
/// bxlx returns nothing. Instance members pass this as the first argument.
/// </summary>
internal sealed class RuntimeBridge
{
	/// <summary>
	/// GetInstance returns this field as is, so callers get null until something assigns it.
	/// </summary>
	internal static RuntimeBridge current;

	private string firstText;

	private string secondText;

	private int counter;

	private ApiEnvironment2 environment;

	private string thirdText;

	private string fourthText;

	public RuntimeBridge()
	{
		// The counter is filled first, then InitializeState runs with this.
		InitializeCounter(ref counter);
		InitializeState();
	}

	/// <summary>
	/// Runs once, before the first use of the type.
	/// </summary>
	static RuntimeBridge()
	{
		Invoker invoker = ResourceLoader5.bsfj();
		Stream stream = ResourceLoader5.bsfh();
		invoker.bxlx(stream, "!hZ*VR@'IF", null);
	}

	public static RuntimeBridge GetInstance()
	{
		return current;
	}

	internal bool HasPair(string first, string second)
	{
		object[] args = new object[3];
		args[0] = this;
		args[1] = first;
		args[2] = second;
		// Unboxing with (bool) throws InvalidCastException if the invoked call returns anything
		// other than a bool.
		return (bool)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "N1Z`6R@'IC", args);
	}

	private bool CheckPlans(PricingPlanList plans)
	{
		object[] args = new object[2];
		args[0] = this;
		args[1] = plans;
		return (bool)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "8\"ZEFR@'I=", args);
	}

	internal static LicenseState LoadGlobal()
	{
		return (LicenseState)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "8=uNGR@'I>", null);
	}

	internal static void Initialize()
	{
		Invoker invoker = ResourceLoader5.bsfj();
		Stream stream = ResourceLoader5.bsfh();
		invoker.bxlx(stream, ":nOAOR@'IF", null);
	}

	internal decimal GetWidthValue()
	{
		object[] args = new object[1];
		args[0] = this;
		return (decimal)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "3hN%9R@'I1", args);
	}

	internal decimal GetHeightValue()
	{
		object[] args = new object[1];
		args[0] = this;
		return (decimal)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), ".\\E?)R@'I0", args);
	}

	internal void Refresh()
	{
		object[] args = new object[1];
		args[0] = this;
		Invoker invoker = ResourceLoader5.bsfj();
		Stream stream = ResourceLoader5.bsfh();
		invoker.bxlx(stream, "hOgF3R@'Hk", args);
	}

	internal string GetLabel()
	{
		object[] args = new object[1];
		args[0] = this;
		return (string)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "?([a\\R@'Ii", args);
	}

	/// <summary>
	/// Passes the value boxed inside the args array, so the invoked call can replace args[0]. The
	/// finally block copies args[0] back into the ref even when the call throws. If it is
	/// unchanged, the value stays as it was.
	/// </summary>
	private static void InitializeCounter(ref int value)
	{
		object[] args = new object[1];
		args[0] = value;
		Invoker invoker = ResourceLoader5.bsfj();
		Stream stream = ResourceLoader5.bsfh();
		try
		{
			invoker.bxlx(stream, "hOgF3R@'I!", args);
		}
		finally
		{
			value = (int)args[0];
		}
	}

	private void InitializeState()
	{
		object[] args = new object[1];
		args[0] = this;
		ResourceLoader5.bsfj().bxlx(ResourceLoader5.bsfh(), "C7h,iR@'I\"", args);
	}
}

/// <summary>
/// Attaches CSS rules to document elements through id or class selectors, and compares declaration
/// blocks by property name and value.
/// </summary>
internal static class StyleSheetHelpers
{
	/// <summary>
	/// Reuses the element's existing id, read with bebb, or generates one and stores it with bebd.
	/// It then looks up the rule for that id selector. For an existing rule, null declarations
	/// returns rule.xco(); otherwise the declarations are passed to rule.xcn and returned. With no
	/// rule, a new one is created around the declarations, or around an empty block if none were
	/// given, and added to the sheet.
	/// </summary>
	internal static CssDeclarationBlock GetOrCreateStyle(DocumentNode element, CssDeclarationBlock declarations, StyleSheet styleSheet)
	{
		if (element == null)
		{
			throw new ArgumentNullException("targetElement");
		}
		if (styleSheet == null)
		{
			throw new ArgumentNullException("outputStylesheet");
		}
		string id;
		if (element.GetContext().Contains("id"))
		{
			id = element.GetContext().bebb(true);
		}
		else
		{
			id = HtmlNameGenerator.GetElementId(element);
			element.GetContext().bebd(id);
		}
		SelectorList2 selector = SelectorList2.FromSimpleSelector((IIdentifierItem)new FragmentId(id));
		StyleEntry rule = styleSheet.GetRuleSet((IEquatableLink)selector, false);
		CssDeclarationBlock result;
		if (rule != null)
		{
			if (declarations == null)
			{
				result = rule.xco();
			}
			else
			{
				rule.xcn(declarations);
				result = declarations;
			}
		}
		else
		{
			result = declarations == null ? new CssDeclarationBlock() : declarations;
			rule = new StyleEntry(selector, result);
			styleSheet.AddItem((CssRule)rule);
		}
		return result;
	}

	/// <summary>
	/// Generates a class name and adds it to the element's class list. If AddClass reports false, a
	/// second generated name is tried, and a second failure throws. The selector combines the
	/// element name with the class. The rule lookup and creation then follow GetOrCreateStyle.
	/// </summary>
	internal static CssDeclarationBlock CreateNewStyle(DocumentNode element, CssDeclarationBlock declarations, StyleSheet styleSheet)
	{
		if (element == null)
		{
			throw new ArgumentNullException("targetElement");
		}
		if (styleSheet == null)
		{
			throw new ArgumentNullException("outputStylesheet");
		}
		string className = HtmlNameGenerator.GetElementId(element);
		CssClassList classes = element.GetContext().bebf();
		if (!classes.AddClass(className))
		{
			className = HtmlNameGenerator.GetElementId(element);
			classes = element.GetContext().bebf();
			if (!classes.AddClass(className))
			{
				string format = "Internal error - Element '{0}' already contains a class name '{1}' in its 'class' attribute value '{2}'";
				string elementName = element.GetName2();
				classes = element.GetContext().bebf();
				throw new InvalidOperationException(string.Format(format, elementName, className, classes.GetClassName(true)));
			}
		}
		ComplexSelector selector = new ComplexSelector((IIdentifierItem)new StringKey(element.GetName2()), (IIdentifierItem)new ClassName(className));
		StyleEntry rule = styleSheet.GetRuleSet((IEquatableLink)selector, false);
		CssDeclarationBlock result;
		if (rule != null)
		{
			if (declarations == null)
			{
				result = rule.xco();
			}
			else
			{
				rule.xcn(declarations);
				result = declarations;
			}
		}
		else
		{
			result = declarations == null ? new CssDeclarationBlock() : declarations;
			rule = new StyleEntry(selector, result);
			styleSheet.AddItem((CssRule)rule);
		}
		return result;
	}

	/// <summary>
	/// Tries the names base, base-2, base-3 and so on, with one shared counter. The first loop
	/// skips names already on the element. The second loop advances while bjsf returns true for the
	/// selector, replacing the selector's class through algl. For example, if the element has c1
	/// and c1-2, the name starts at c1-3. The declarations are stored in the new rule without
	/// copying.
	/// </summary>
	internal static void AddUniqueStyle(DocumentNode element, CssDeclarationBlock declarations, StyleSheet styleSheet)
	{
		string baseName = HtmlNameGenerator.ForElement((DocumentNode2)element).GenerateElementId(element);
		string className = baseName;
		int suffix = 2;
		while (element.GetContext().bebf().HasClass(className))
		{
			className = string.Format("{0}-{1}", baseName, suffix);
			suffix++;
		}
		ComplexSelector selector = new ComplexSelector((IIdentifierItem)new StringKey(element.GetName2()), (IIdentifierItem)new ClassName(className));
		while (styleSheet.GetRuleSets().bjsf((IEquatableLink)selector))
		{
			className = string.Format("{0}-{1}", baseName, suffix);
			suffix++;
			selector.algl((IReadOnlyList<ClassName>)new ClassName[] { new ClassName(className) });
		}
		StyleEntry rule = new StyleEntry(selector, declarations);
		styleSheet.GetRuleSets().bjsf(rule);
		element.GetContext().bebf().AddClass(className);
	}

	/// <summary>
	/// Removes from resultant each declaration that original has under the same property name with
	/// an equal value, and returns the count. original is not changed. For example, resultant
	/// [color:red, margin:0] against an original holding color:red loses color and returns 1.
	/// </summary>
	internal static int RemoveDuplicateDeclarations(CssDeclarationBlock original, CssDeclarationBlock resultant)
	{
		if (original == null)
		{
			throw new ArgumentNullException("original");
		}
		if (resultant == null)
		{
			throw new ArgumentNullException("resultant");
		}
		int removed = 0;
		for (int i = 0; i < resultant.Count; i++)
		{
			IValueItem declaration = ((Collection<IValueItem>)resultant)[i];
			if (original.Contains(declaration.PropertyName()))
			{
				IValueItem other = original[declaration.PropertyName()];
				if (declaration.GetType() != other.GetType())
				{
					// The same property name with different runtime types is treated as an
					// internal error rather than as a difference.
					throw new InvalidOperationException(string.Format("Internal error - CSS declarations with the same name '{0}' have different types (1st: '{1}', 2nd: '{2}')", declaration.PropertyName(), declaration.GetType().FullName, other.GetType().FullName));
				}
				if (declaration.Equals(other))
				{
					resultant.RemoveAt(i);
					// Stepping back after RemoveAt makes the declaration that shifted into index i
					// get checked too.
					i--;
					removed++;
				}
			}
		}
		return removed;
	}

	/// <summary>
	/// Returns a new block holding the declarations of b that a lacks or holds with a different
	/// value. Neither input is modified, but the result holds the same declaration objects rather
	/// than copies. A null or empty a yields b.CopyBlock().
	/// </summary>
	internal static CssDeclarationBlock SubtractDeclarations(CssDeclarationBlock a, CssDeclarationBlock b)
	{
		if (b == null)
		{
			throw new ArgumentNullException("b");
		}
		if (a == null || a.IsEmpty())
		{
			return b.CopyBlock();
		}
		CssDeclarationBlock result = new CssDeclarationBlock();
		for (int i = 0; i < b.Count; i++)
		{
			IValueItem declaration = ((Collection<IValueItem>)b)[i];
			if (!a.Contains(declaration.PropertyName()))
			{
				result.Add(declaration);
			}
			else
			{
				IValueItem other = a[declaration.PropertyName()];
				if (declaration.GetType() != other.GetType())
				{
					throw new InvalidOperationException(string.Format("Internal error - CSS declarations with the same name '{0}' have different types (1st: '{1}', 2nd: '{2}')", declaration.PropertyName(), declaration.GetType().FullName, other.GetType().FullName));
				}
				if (!declaration.Equals(other))
				{
					result.Add(declaration);
				}
			}
		}
		return result;
	}
}

/// <summary>
/// A node with a fixed key, mutable parent and next-sibling links, and an optional TokenList.
/// nextSibling is null until SetNextSibling is called.
/// </summary>
internal abstract class SelectorNode
{
	private readonly SubstringView key;

	private SelectorNode parent;

	private SelectorNode nextSibling;

	private TokenList extraData;

	public abstract override string ToString();

	protected SelectorNode(SubstringView key, SelectorNode parent)
	{
		this.key = key;
		this.parent = parent;
	}

	public SelectorNode GetParent()
	{
		return parent;
	}

	public void SetParent(SelectorNode value)
	{
		parent = value;
	}

	public SelectorNode GetNextSibling()
	{
		return nextSibling;
	}

	public void SetNextSibling(SelectorNode value)
	{
		nextSibling = value;
	}

	public SubstringView GetKey()
	{
		return key;
	}

	public TokenList GetExtraData()
	{
		return extraData;
	}

	public void SetExtraData(TokenList value)
	{
		extraData = value;
	}

	/// <summary>
	/// True only for a TextIdentifier whose HasText returns true.
	/// </summary>
	public bool IsSpecialNode()
	{
		TextIdentifier identifier = this as TextIdentifier;
		if (identifier == null)
		{
			return false;
		}
		return identifier.HasText();
	}

	/// <summary>
	/// Compares node content with ordinal case-insensitive strings, never the key or the links.
	/// Checks go in order: same reference, then a null, then a LabeledBase pair, a NamedElement
	/// pair, an EndIfMarker2 pair and finally a TextIdentifier pair. Nodes of mixed kinds are not
	/// equivalent.
	/// </summary>
	public static bool AreEquivalent(SelectorNode first, SelectorNode second)
	{
		if ((object)first == (object)second)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		StringComparison comparison = StringComparison.OrdinalIgnoreCase;
		LabeledBase labeled1 = first as LabeledBase;
		LabeledBase labeled2 = second as LabeledBase;
		if (labeled1 != null && labeled2 != null)
		{
			// A LabeledBase pair must first match on the enabled flag and the name. It then
			// compares by subtype, and a pair that is not both StartTag, both HtmlEndTag or both
			// XmlDeclaration2 is never equivalent.
			if (labeled1.IsEnabled() != labeled2.IsEnabled() || !string.Equals(labeled1.Name(), labeled2.Name(), comparison))
			{
				return false;
			}
			StartTag start1 = labeled1 as StartTag;
			StartTag start2 = labeled2 as StartTag;
			if (start1 != null && start2 != null)
			{
				if (start1.IsSelfClosing() != start2.IsSelfClosing())
				{
					return false;
				}
				return AttributeCollection2.ContentEquals(start1.GetAttributes(), start2.GetAttributes());
			}
			HtmlEndTag end1 = labeled1 as HtmlEndTag;
			HtmlEndTag end2 = labeled2 as HtmlEndTag;
			if (end1 != null && end2 != null)
			{
				return true;
			}
			XmlDeclaration2 declaration1 = labeled1 as XmlDeclaration2;
			XmlDeclaration2 declaration2 = labeled2 as XmlDeclaration2;
			if (declaration1 != null && declaration2 != null)
			{
				bool? standalone1 = declaration1.GetStandalone();
				bool? standalone2 = declaration2.GetStandalone();
				// The nullable standalone values compare with lifted ==, so two nulls are equal.
				// Encodings compare by code page only, and versions ignore case.
				return standalone1 == standalone2 && declaration1.GetEncoding().CodePage == declaration2.GetEncoding().CodePage && string.Equals(declaration1.GetVersion(), declaration2.GetVersion(), comparison);
			}
			return false;
		}
		NamedElement named1 = first as NamedElement;
		NamedElement named2 = second as NamedElement;
		if (named1 != null && named2 != null)
		{
			// Three strings must match. Even then, the pair is equivalent only when both nodes are
			// the same one of the four kinds below, so a CdataSection against a DoctypeMarkup
			// gives false.
			if (!string.Equals(named1.GetLabel(), named2.GetLabel(), comparison) || !string.Equals(named1.__n210ce1befd1cfef5e9a4630b(), named2.__n210ce1befd1cfef5e9a4630b(), comparison) || !string.Equals(named1.GetSuffix(), named2.GetSuffix(), comparison))
			{
				return false;
			}
			if (named1 is CdataSection && named2 is CdataSection)
			{
				return true;
			}
			if (named1 is DoctypeMarkup && named2 is DoctypeMarkup)
			{
				return true;
			}
			if (named1 is ConditionalCommentIfBlock && named2 is ConditionalCommentIfBlock)
			{
				return true;
			}
			if (named1 is HtmlCommentDelimiters && named2 is HtmlCommentDelimiters)
			{
				return true;
			}
			return false;
		}
		if (first is EndIfMarker2 && second is EndIfMarker2)
		{
			return true;
		}
		TextIdentifier text1 = first as TextIdentifier;
		TextIdentifier text2 = second as TextIdentifier;
		return text1 != null && text2 != null && string.Equals(text1.GetText(), text2.GetText(), comparison);
	}
}

internal sealed class MetadataSignatureHandler3 : TypeCache<MetadataSignatureHandler3>, IMetadataSignatureStore
{
	/// <summary>
	/// The operation is not used. The signature key always comes from SignKeys.GetInfoKey(), with
	/// "xmp" as the third argument.
	/// </summary>
	public MetadataSignature GetSignature(SignatureOperation operation, string value)
	{
		string key = SignKeys.GetInfoKey();
		return new PdfMetadataSignature(key, (object)value, "xmp");
	}

	public void SetSignature(SignatureOperation operation, MetadataSignature signature)
	{
		// Does nothing when the document is not an DraneZo.Document.
		DraneZo.Document document = operation.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as DraneZo.Document;
		if (document != null)
		{
			PdfMetadataSigner.SetMetadataValue(document, signature);
		}
	}

	/// <summary>
	/// Does nothing unless the document is a DraneZo.Document. Each metadata key is parsed, and
	/// keys whose names are signature or info entries are removed. They are collected first and
	/// removed in a second pass, so the metadata is not changed while its Keys are being
	/// enumerated.
	/// </summary>
	public void RemoveSignature(SignatureOperation operation)
	{
		DraneZo.Document document = operation.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as DraneZo.Document;
		if (document == null)
		{
			return;
		}
		List<string> keysToRemove = new List<string>();
		foreach (string key in document.Metadata.Keys)
		{
			PdfMetadataSignature signature = MetadataSignatureSearcher.ParseMetadataKey(key);
			if (SignKeys.IsSignatureEntry(signature.Name) || SignKeys.IsInfoEntry(signature.Name))
			{
				keysToRemove.Add(key);
			}
		}
		foreach (string key in keysToRemove)
		{
			document.Metadata.Remove(key);
		}
	}
}
