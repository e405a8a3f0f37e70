/// <summary>
/// Supports document conversion with a set of independent classes: an encodable wrapper, an
/// expression wrapper that adds context to evaluation errors, presentation export and split jobs, a
/// CSS selector matcher, a gzip-backed document, a tree builder, a word-processing load step, a
/// byte-holding certificate filter, an element type and a list serializer. The classes share no
/// state with each other, and callers outside drive each one. The most involved path is the
/// selector matcher. It reads a complex selector from its rightmost compound leftward, moves from
/// the element to its parent or siblings as each combinator requires, and backtracks over candidate
/// ancestors or siblings. The splitter opens the source presentation once and writes each group of
/// slides to a fresh presentation, which it saves into its own stream.
/// </summary>
internal sealed class CallExpression2 : AsnEncodable
{
	private readonly OctetStringWrapper octets;

	private readonly GeneralName argument;

	/// <summary>
	/// Reads the sequence by position: element 0 is always taken as the octet string, and element 1
	/// is read as a general name only when the sequence has exactly two items. With any other count
	/// the argument stays null.
	/// </summary>
	private CallExpression2(EncodableSequence a)
	{
		octets = OctetStringWrapper.FromObject(a[0]);
		if (a.GetCount() == 2)
		{
			argument = GeneralName.GetInstance(a[1]);
		}
	}

	/// <summary>
	/// An existing instance is returned as it is and a sequence is parsed. Any other object type
	/// raises ArgumentException naming that type.
	/// </summary>
	public static CallExpression2 Create(object a)
	{
		if (!(a is CallExpression2))
		{
			if (a is EncodableSequence)
			{
				return new CallExpression2((EncodableSequence)a);
			}
			throw new System.ArgumentException("Invalid object: " + a.GetType().Name, "obj");
		}
		return (CallExpression2)a;
	}

	public GeneralName GetArgument()
	{
		return argument;
	}

	/// <summary>
	/// Writes the octets first and then the argument, the same positions the constructor reads, so
	/// a value built from a sequence re-encodes in the same layout. The argument goes through
	/// AddRangeNonNull rather than a plain add.
	/// </summary>
	public override PdfObject GetContent()
	{
		AsnEncodable[] obj = new AsnEncodable[1];
		AsnEncodable[] obj2 = new AsnEncodable[1] { octets };
		ItemList obj3 = new ItemList(obj2);
		obj[0] = argument;
		obj3.AddRangeNonNull(obj);
		return new DerSequence(obj3);
	}
}
/// <summary>
/// Wraps a node so that failures while producing its value carry the expression text. The type,
/// constant, default and validity queries pass straight to the inner node, and their exceptions are
/// not wrapped.
/// </summary>
internal class ErrorWrappingExpression : IObjectHolder, ExpressionTarget
{
	private readonly ResolvableNode inner;

	private readonly string expression;

	internal ErrorWrappingExpression(ResolvableNode a, string b)
	{
		inner = a;
		expression = b;
	}

	/// <summary>
	/// Any exception from the inner node, of any type, is replaced by an InvalidOperationException.
	/// Its message names the expression and its inner exception is the original, so the first
	/// failure's stack trace is kept.
	/// </summary>
	public virtual object Object()
	{
		try
		{
			return inner.Object();
		}
		catch (System.Exception ex)
		{
			System.Exception ex2 = ex;
			throw CreateEvaluationError(ex2);
		}
	}

	/// <summary>
	/// Example: expression "x / y" failing with "Attempted to divide by zero." yields "An error has
	/// been encountered while evaluating the expression or statement 'x / y'. Attempted to divide
	/// by zero."
	/// </summary>
	protected System.InvalidOperationException CreateEvaluationError(System.Exception a)
	{
		return new System.InvalidOperationException(string.Format("An error has been encountered while evaluating the expression or statement '{0}'. {1}", expression, a.Message), a);
	}

	System.Type ExpressionTarget.GetValueType()
	{
		return inner.GetValueType();
	}

	object ExpressionTarget.GetConstantValue()
	{
		return inner.GetConstantValue();
	}

	object ExpressionTarget.GetDefaultValue()
	{
		return inner.GetDefaultValue();
	}

	bool ExpressionTarget.IsValid()
	{
		return inner.IsValid();
	}

	internal ResolvableNode GetInner()
	{
		return inner;
	}
}
internal sealed partial class XpsSaveConverter2 : ConversionJob
{
	/// <summary>
	/// Pairs every file type the presentation converter can load with XPS as its target, so each
	/// loadable presentation format is listed as convertible to XPS.
	/// </summary>
	public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(PresentationConverter.CanLoad, (System.Collections.Generic.IEnumerable<GalnoRas.Conversion.FileTypes.FileType>)new GalnoRas.Conversion.FileTypes.FileType[1] { GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Xps });

	/// <summary>
	/// The document must be a PresentationConverter6; any other implementation fails the cast with
	/// InvalidCastException. The whole presentation is saved in one call, with options built for
	/// that same presentation.
	/// </summary>
	protected override void WriteOutput(IConvertibleDocument a, System.IO.Stream b, System.Threading.CancellationToken c = default(System.Threading.CancellationToken))
	{
		PresentationConverter6 obj = (PresentationConverter6)(object)a;
		obj.GetDocument().Save(b, Aspose.Slides.Export.SaveFormat.Xps, (Aspose.Slides.Export.ISaveOptions)CreateSaveOptions(obj.GetDocument()));
	}

	protected override void WriteOutputPage(IConvertibleDocument a, System.IO.Stream b, int c, System.Threading.CancellationToken l = default(System.Threading.CancellationToken))
	{
		// Single-slide output is handed to SlidesExport, which calls SaveSlide back with a stream
		// and a presentation. SaveSlide saves as XPS with options created for the presentation it
		// is given.
		SlidesExport.ExportSlide(a, b, c, SaveSlide);
	}

	private void SaveSlide(System.IO.Stream a, Aspose.Slides.Presentation b)
	{
		b.Save(a, Aspose.Slides.Export.SaveFormat.Xps, (Aspose.Slides.Export.ISaveOptions)CreateSaveOptions(b));
	}
}
internal sealed class PresentationSplitter : PageSplitter
{
	/// <summary>
	/// Each pair of neighbouring split points forms one output. Example: if
	/// BuildInclusiveSplitPoints returns {0, 2, 5}, the loop builds two outputs: the first is fed
	/// slides 0 and 1, the second slides 2, 3 and 4.
	/// </summary>
	protected override EntryCollectionHolder SplitByLines(System.IO.Stream a, DocumentFormat b, string c, int[] l)
	{
		EntryCollectionHolder result = new EntryCollectionHolder();
		Dimensions4 dimensions = new Dimensions4(b, c);
		using PresentationLoader7 source = new PresentationLoader7(a, dimensions, true);
		int[] array = PageSplitter.BuildInclusiveSplitPoints(l, source.GetSlideCount());
		for (int i = 1; i < array.Length; i++)
		{
			// Without a license, once three entries exist every further range is skipped, so at
			// most three outputs are returned. A licensed run gets one output per range.
			if (result.GetEntries().Count >= 3 && !GalnoRas.Merger.License.IsLicensed)
			{
				continue;
			}
			using PresentationLoader7 target = new PresentationLoader7(true);
			// Slide size is copied before slides are handed over, so the output keeps the source
			// page dimensions.
			PresentationHelper.CopySlideSize(source.Presentation.SlideSize, target.Presentation.SlideSize);
			for (int j = array[i - 1]; j < array[i]; j++)
			{
				PresentationHelper.RemoveEmptyTables(source.Presentation.Slides[j], target.Presentation);
			}
			StreamContext item = CreateContext(target.Presentation, b);
			result.GetEntries().Add(item);
		}
		return result;
	}

	/// <summary>
	/// Each number in the list is a 1-based slide number and yields its own single-slide output.
	/// Numbers are used in list order, and duplicates give duplicate outputs. Example: {3, 1}
	/// produces slide index 2 and then slide index 0.
	/// </summary>
	protected override EntryCollectionHolder SplitByPages(System.IO.Stream a, DocumentFormat b, string c, int[] l)
	{
		EntryCollectionHolder result = new EntryCollectionHolder();
		Dimensions4 dimensions = new Dimensions4(b, c);
		using PresentationLoader7 source = new PresentationLoader7(a, dimensions, true);
		int[] array = l;
		foreach (int num in array)
		{
			if (result.GetEntries().Count >= 3 && !GalnoRas.Merger.License.IsLicensed)
			{
				continue;
			}
			using PresentationLoader7 target = new PresentationLoader7(true);
			PresentationHelper.CopySlideSize(source.Presentation.SlideSize, target.Presentation.SlideSize);
			PresentationHelper.RemoveEmptyTables(source.Presentation.Slides[num - 1], target.Presentation);
			StreamContext context = CreateContext(target.Presentation, b);
			// The 1-based page number is stored on the entry through SetLength, tying each output
			// to its source slide.
			context.SetLength(num);
			result.GetEntries().Add(context);
		}
		return result;
	}

	/// <summary>
	/// Saves the presentation in the requested format into a new stream and pairs that stream with
	/// the format. The stream is used after the presentation's using scope ends.
	/// </summary>
	private StreamContext CreateContext(Aspose.Slides.Presentation a, DocumentFormat b)
	{
		System.IO.Stream document = PresentationHelper.SaveToStream(a, b);
		return new StreamContext(document, b);
	}
}
internal static class SelectorMatcher2
{
	/// <summary>
	/// Rule sets are collected sheet by sheet in the order the collection yields them, and in rule
	/// order within a sheet, so the result keeps source order. Null arguments throw before any work
	/// is done.
	/// </summary>
	internal static RulesetList SelectMatching(CssNodeBase a, NamedItemCollection b)
	{
		if (a == null)
		{
			throw new System.ArgumentOutOfRangeException("element");
		}
		if (b == null)
		{
			throw new System.ArgumentOutOfRangeException("source");
		}
		RulesetList result = new RulesetList();
		System.Collections.Generic.IEnumerator<SelectorRule> enumerator;
		foreach (CssStyleSheet item in b)
		{
			System.Collections.Generic.IEnumerator<SelectorRule> obj = item.GetRuleSets().GetEnumerator();
			enumerator = obj;
			// The enumerator is disposed in finally even when matching throws, as it does for
			// IdentifierBase selectors.
			try
			{
				while (enumerator.MoveNext())
				{
					SelectorRule current = enumerator.Current;
					if (Matches(a, current.GetSelector()))
					{
						result.Append(current);
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Dispatches on the selector's runtime type. A keyword selector matches any element, and any
	/// type not tested here throws ArgumentException.
	/// </summary>
	internal static bool Matches(CssNodeBase a, ISelector b)
	{
		if (a == null)
		{
			throw new System.ArgumentOutOfRangeException("element");
		}
		if (b == null)
		{
			throw new System.ArgumentOutOfRangeException("selector");
		}
		if (b is GroupedSelector)
		{
			return Matches(a, (GroupedSelector)b);
		}
		if (b is ComplexSelector2)
		{
			return Matches(a, (ComplexSelector2)b);
		}
		if (b is AttributeSelector2)
		{
			return Matches(a, (AttributeSelector2)b);
		}
		if (b is ContentElement)
		{
			return Matches(a, (ContentElement)b);
		}
		if (b is SelectorKeyword)
		{
			return true;
		}
		throw new System.ArgumentException(string.Format("Specified selector is an unknown implementation of ISelector interface: '{0}'", b.GetType().FullName));
	}

	/// <summary>
	/// A grouped selector matches when any of its complex selectors does; an empty group matches
	/// nothing.
	/// </summary>
	private static bool Matches(CssNodeBase a, GroupedSelector b)
	{
		foreach (ComplexSelector2 item in b)
		{
			if (Matches(a, item))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Matching starts at the rightmost compound selector and its nearest combinator and works
	/// leftward.
	/// </summary>
	private static bool Matches(CssNodeBase a, ComplexSelector2 b)
	{
		return Matches(a, b, b.GetSelectorCount() - 1, b.GetCombinatorCount() - 1);
	}

	/// <summary>
	/// The state is either a single element (element set, list empty) or a set of candidates
	/// (element null, list filled); the internal-error branches cover the mixed state. Each step
	/// tests the compound at num, then moves by combinator num2, which steps down together with
	/// num. Example for "div &gt; p span": span is tested on the element, Descendant fills the list
	/// with its ancestors, each ancestor is tried against p by recursion, and Child then moves to
	/// that ancestor's parent for div.
	/// </summary>
	private static bool Matches(CssNodeBase a, ComplexSelector2 b, int num, int num2)
	{
		CssNodeBase element = a;
		System.Collections.Generic.List<CssNodeBase> list = new System.Collections.Generic.List<CssNodeBase>();
		while (num >= 0)
		{
			AttributeSelector2 compound = b[num];
			// On the leftmost compound there is no combinator left, so the result is either a
			// direct test or whether any candidate matches.
			if (num == 0)
			{
				if (element != null && list.Count == 0)
				{
					return Matches(element, compound);
				}
				if (element == null && list.Count > 0)
				{
					return FindFirstMatch(list, compound) != null;
				}
				if (element == null && list.Count == 0)
				{
					return false;
				}
				throw new System.InvalidOperationException(string.Format("Internal error — Code flow should not reach such conditions at last iteration: currentElem = '{0}', currentList = '{1}', current Compound selector = '{2}''", (element == null) ? "null" : element.GetTagName(), list.Count.ToString() + " items", compound.ToString()));
			}
			SelectorCombinator combinator = b.GetCombinator(num2);
			// A Child or NextSibling step that found no parent or sibling leaves element null and
			// the list empty, so the match fails here.
			if (element == null && list.Count == 0)
			{
				return false;
			}
			if (element != null && list.Count == 0)
			{
				if (!Matches(element, compound))
				{
					return false;
				}
			}
			else if (element == null && list.Count > 0)
			{
				// Each candidate is tried in turn, nearest ancestor or previous sibling first, and
				// the rest of the selector is matched from it.
				foreach (CssNodeBase candidate in list)
				{
					// Recursion restarts at the same num and num2 with the candidate as the single
					// element and a fresh list. This is how a failure further left backtracks to
					// the next candidate.
					if (Matches(candidate, b, num, num2))
					{
						return true;
					}
				}
				return false;
			}
			else
			{
				string format = "Internal error — Code flow should not reach such conditions: currentElem = '{0}', currentList = '{1}', current Compound selector = '{2}', left Combinator = '{3}'";
				object[] obj = new object[4]
				{
					(element == null) ? "null" : element.GetTagName(),
					null,
					null,
					null
				};
				int num3 = 1;
				int num4 = list.Count;
				obj[num3] = num4.ToString() + " items";
				obj[2] = compound.ToString();
				obj[3] = combinator.Describe() + " " + combinator.ToSymbol().ToString();
				throw new System.InvalidOperationException(string.Format(format, obj));
			}
			if (combinator == SelectorCombinator.Child)
			{
				element = element.GetParentNode();
			}
			else if (combinator == SelectorCombinator.NextSibling)
			{
				element = element.GetPreviousValue();
			}
			else if (combinator == SelectorCombinator.SubsequentSibling)
			{
				// Every earlier sibling, nearest first, becomes a candidate, and element is
				// cleared so the next step takes the candidate branch.
				for (CssNodeBase sibling = element.GetPreviousValue(); sibling != null; sibling = sibling.GetPreviousValue())
				{
					list.Add(sibling);
				}
				element = null;
			}
			else if (combinator == SelectorCombinator.Descendant)
			{
				// Every ancestor up to the top, nearest first, becomes a candidate in the same
				// way.
				for (CssNodeBase ancestor = element.GetParentNode(); ancestor != null; ancestor = ancestor.GetParentNode())
				{
					list.Add(ancestor);
				}
				element = null;
			}
			num--;
			num2--;
		}
		throw new System.InvalidOperationException("Something went wrong - Code flow should not reach this line - return should be done in the loop above");
	}

	/// <summary>
	/// Returns the first candidate in list order that the compound matches, or null if none does.
	/// </summary>
	private static CssNodeBase FindFirstMatch(System.Collections.Generic.List<CssNodeBase> a, AttributeSelector2 b)
	{
		for (int i = 0; i < a.Count; i++)
		{
			CssNodeBase candidate = a[i];
			if (Matches(candidate, b))
			{
				return candidate;
			}
		}
		return null;
	}

	/// <summary>
	/// A compound matches only when each simple selector in it matches; an empty compound matches
	/// every element.
	/// </summary>
	private static bool Matches(CssNodeBase a, AttributeSelector2 b)
	{
		foreach (ContentElement item in b)
		{
			if (Matches(a, item))
			{
				continue;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Id, type name, exact attribute value and list entries compare case-sensitively. Prefix,
	/// suffix, substring and dash-prefix tests ignore case.
	/// </summary>
	private static bool Matches(CssNodeBase a, ContentElement b)
	{
		ElementId elementId;
		if ((elementId = b as ElementId) != null)
		{
			return string.Equals(a.GetAttributes().GetIdAttributes().GetIdValue(false), elementId.GetName(), System.StringComparison.Ordinal);
		}
		TextValue3 typeSelector;
		if ((typeSelector = b as TextValue3) != null)
		{
			return string.Equals(a.GetTagName(), typeSelector.GetName(), System.StringComparison.Ordinal);
		}
		if (b is UniversalSelector)
		{
			return true;
		}
		ClassSelector classSelector;
		if ((classSelector = b as ClassSelector) != null)
		{
			return a.GetAttributes().GetClassAttributes().ContainsClass(classSelector.GetName());
		}
		AttributeSelector attributeSelector;
		if ((attributeSelector = b as AttributeSelector) != null)
		{
			switch (attributeSelector.ReadRelation())
			{
			case AttributeSelectorKind.AttributeNameIsSet:
				return a.GetAttributes().Contains(attributeSelector.ReadAttributeName());
			case AttributeSelectorKind.AttributeAndValue:
				if (a.GetAttributes().Contains(attributeSelector.ReadAttributeName()))
				{
					return string.Equals(a.GetAttributes()[attributeSelector.ReadAttributeName()].GetValue(), attributeSelector.ReadAttributeValue(), System.StringComparison.Ordinal);
				}
				return false;
			case AttributeSelectorKind.OneValueInList:
				if (a.GetAttributes().Contains(attributeSelector.ReadAttributeName()))
				{
					// Splits on single spaces and drops empty entries, so "a  b" gives "a" and
					// "b".
					string[] array = a.GetAttributes()[attributeSelector.ReadAttributeName()].GetValue().Split(new char[1] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
					foreach (string text in array)
					{
						if (string.Equals(text, attributeSelector.ReadAttributeValue(), System.StringComparison.Ordinal))
						{
							return true;
						}
					}
				}
				return false;
			case AttributeSelectorKind.ValueStart:
				if (a.GetAttributes().Contains(attributeSelector.ReadAttributeName()))
				{
					return a.GetAttributes()[attributeSelector.ReadAttributeName()].GetValue().StartsWith(attributeSelector.ReadAttributeValue(), System.StringComparison.OrdinalIgnoreCase);
				}
				return false;
			case AttributeSelectorKind.ValueEnd:
				if (a.GetAttributes().Contains(attributeSelector.ReadAttributeName()))
				{
					return a.GetAttributes()[attributeSelector.ReadAttributeName()].GetValue().EndsWith(attributeSelector.ReadAttributeValue(), System.StringComparison.OrdinalIgnoreCase);
				}
				return false;
			case AttributeSelectorKind.ValueSubstring:
				if (a.GetAttributes().Contains(attributeSelector.ReadAttributeName()))
				{
					// An empty selector value is found at index 0, so it matches any value of a
					// present attribute; StartsWith and EndsWith behave the same way for an empty
					// value.
					return a.GetAttributes()[attributeSelector.ReadAttributeName()].GetValue().IndexOf(attributeSelector.ReadAttributeValue(), 0, System.StringComparison.OrdinalIgnoreCase) > -1;
				}
				return false;
			case AttributeSelectorKind.ValueIsOrPrefix:
				if (a.GetAttributes().Contains(attributeSelector.ReadAttributeName()))
				{
					IPrintable attribute = a.GetAttributes()[attributeSelector.ReadAttributeName()];
					// Example with value "en": "en" and "EN-us" match but "english" does not,
					// because only the exact value or the value followed by a hyphen counts.
					if (!attribute.GetValue().Equals(attributeSelector.ReadAttributeValue(), System.StringComparison.OrdinalIgnoreCase))
					{
						return attribute.GetValue().StartsWith(attributeSelector.ReadAttributeValue() + "-", System.StringComparison.OrdinalIgnoreCase);
					}
					return true;
				}
				return false;
			default:
				throw new System.ComponentModel.InvalidEnumArgumentException("AttributeRelationTypes", (int)attributeSelector.ReadRelation(), attributeSelector.ReadRelation().GetType());
			}
		}
		IdentifierBase pseudoClass;
		if ((pseudoClass = b as IdentifierBase) != null)
		{
			// Simple selectors of type IdentifierBase throw rather than return false, so reaching
			// one during SelectMatching ends the whole call.
			throw new System.NotImplementedException(string.Format("Pseudo-class Simple selectors, including current '{0}', are not implemented yet", pseudoClass.GetType().FullName));
		}
		throw new System.NotImplementedException(string.Format("Unknown implementation of the ISimpleSelector has occured = '{0}'", b.GetType().FullName));
	}
}
internal sealed class GzipDocument : StreamDocument3
{
	private Aspose.Zip.Gzip.GzipArchive archive;

	/// <summary>
	/// Opening from a stream exposes the archive as a single page: one GzipEntryInfo built over it.
	/// </summary>
	internal GzipDocument(System.IO.Stream a, string b)
		: base(a, b)
	{
		Archive(new Aspose.Zip.Gzip.GzipArchive(a, true));
		GzipEntryInfo value = new GzipEntryInfo(Archive());
		GetPages().Add(value);
	}

	/// <summary>
	/// Builds an empty archive with no pages; Fork hands this out as a fresh writer.
	/// </summary>
	internal GzipDocument(string a)
	{
		Archive(new Aspose.Zip.Gzip.GzipArchive());
	}

	/// <summary>
	/// Only points the archive at the given stream as its content; nothing is written until
	/// Save(Stream) is called.
	/// </summary>
	public override void Save(string a, System.IO.Stream b)
	{
		Archive().SetSource(b);
	}

	public override IDocumentWriter Fork()
	{
		return new GzipDocument(GetFileName());
	}

	public override void Save(System.IO.Stream a)
	{
		Archive().Save(a);
	}

	/// <summary>
	/// The archive is disposed and the field cleared after the base close, so a second Close skips
	/// it and GetSourceCore then returns null.
	/// </summary>
	public override void Close()
	{
		base.Close();
		if (Archive() != null)
		{
			Archive().Dispose();
			Archive(null);
		}
	}

	protected override object GetSourceCore()
	{
		return Archive();
	}

	internal Aspose.Zip.Gzip.GzipArchive Archive()
	{
		return archive;
	}

	internal void Archive(Aspose.Zip.Gzip.GzipArchive a)
	{
		archive = a;
	}
}
/// <summary>
/// Builds a tree of numbered nodes under a root of index 0. The field current holds the last
/// attached node, and each new node finds its parent by walking up from it.
/// </summary>
internal sealed class TreeIndexer
{
	private readonly ViewState state;

	private readonly TreeNode6 root;

	private TreeNode6 current;

	private readonly FieldDictionary<int> names = new FieldDictionary<int>(false);

	public TreeIndexer(ViewState a)
	{
		state = a;
		root = new TreeNode6();
		root.SetIndex(0);
		root.SetDepth(0);
		current = root;
		LoadNames();
	}

	private void LoadNames()
	{
		// Names are sanitized before they are stored, so two keys that sanitize to the same name
		// keep only the later value.
		foreach (System.Collections.Generic.KeyValuePair<string, int> item in state.GetBuffer())
		{
			string key = BookmarkAnchor.SanitizeName(item.Key);
			names[key] = item.Value;
		}
	}

	/// <summary>
	/// Levels at or above the state's start are refused with false. An accepted node gets index
	/// level + 1, so level 0 becomes index 1.
	/// </summary>
	public bool TryAddChild(FieldNode a, object b)
	{
		if (a.GetLevel() >= state.GetStart())
		{
			return false;
		}
		TreeNode6 node = new TreeNode6();
		node.SetIndex(a.GetLevel() + 1);
		node.SetTag(b);
		AttachNode(node);
		return true;
	}

	private void AttachNode(TreeNode6 a)
	{
		// A node whose index is not above the root's gets a null parent and is not attached.
		if (a.GetIndex() <= root.GetIndex())
		{
			a.SetParent(null);
			return;
		}
		// Marking depends on the index alone: a node is marked when its index is no greater than
		// the state's extent.
		a.SetMarked(a.GetIndex() <= state.GetExtent());
		// Climbs until current has a smaller index, making the new node a child of the nearest
		// earlier node above it. The walk stops at the root at the latest, because indexes
		// reaching this point are above 0.
		while (a.GetIndex() <= current.GetIndex())
		{
			current = current.GetParent();
		}
		if (state.IsEnabled())
		{
			// When enabled, filler nodes are inserted and made current until the new node's index
			// is at most one past current's depth. Each filler takes its depth as its index and is
			// marked by the same extent rule.
			while (a.GetIndex() > current.GetDepth() + 1)
			{
				TreeNode6 node = new TreeNode6();
				current.AddChild(node);
				node.SetIndex(node.GetDepth());
				node.SetMarked(node.GetDepth() <= state.GetExtent());
				current = node;
			}
		}
		current.AddChild(a);
		current = a;
	}

	public TreeNode6 GetRoot()
	{
		return root;
	}
}
internal sealed class WordLoadPreparer : IConvertProcessor
{
	/// <summary>
	/// Only a ConvertingDocument is changed; any other document passes through untouched. The same
	/// instance is returned in every case.
	/// </summary>
	public IConvertibleDocument Process(IConvertibleDocument a, GalnoRas.Conversion.Options.Convert.QuavaLioptions b, System.Threading.CancellationToken c = default(System.Threading.CancellationToken))
	{
		ConvertingDocument document = (ConvertingDocument)(object)((a is ConvertingDocument) ? a : null);
		if (document != null)
		{
			// Missing or other-typed load options fall back to defaults, whose
			// HideWordTrackedChanges value then decides the branch.
			GalnoRas.Conversion.Options.Load.WordProcessingLoadOptions wordProcessingLoadOptions = ((object)a.LoadOptions() as GalnoRas.Conversion.Options.Load.WordProcessingLoadOptions) ?? new GalnoRas.Conversion.Options.Load.WordProcessingLoadOptions();
			if (wordProcessingLoadOptions.HideWordTrackedChanges)
			{
				// Hiding tracked changes accepts every revision, so the output shows the final
				// text without marks.
				document.AcceptAllRevisions2();
			}
			else
			{
				// Otherwise the revisions stay, and the layout shows marks, change bars and the
				// original text, with format and delete changes in balloons.
				ZenbeMex.Layout.RevisionOptions revisionOptions = document.GetDocument().LayoutOptions.RevisionOptions;
				revisionOptions.ShowRevisionMarks = true;
				revisionOptions.ShowRevisionBars = true;
				revisionOptions.ShowOriginalRevision = true;
				revisionOptions.ShowInBalloons = ZenbeMex.Layout.ShowInBalloons.FormatAndDelete;
			}
			// Metadata clearing is independent of the revision branch and is checked on the load
			// options directly, so it does nothing when they are absent.
			if (((object)a.LoadOptions() as GalnoRas.Conversion.Options.Load.IMetadataLoadOptions) is GalnoRas.Conversion.Options.Load.IMetadataLoadOptions metadataLoadOptions)
			{
				if (metadataLoadOptions.ClearBuiltInDocumentProperties)
				{
					((ZenbeMex.Properties.DocumentPropertyCollection)(object)document.GetDocument().BuiltInDocumentProperties).Clear();
				}
				if (metadataLoadOptions.ClearCustomDocumentProperties)
				{
					((ZenbeMex.Properties.DocumentPropertyCollection)(object)document.GetDocument().CustomDocumentProperties).Clear();
				}
			}
		}
		return a;
	}
}
internal sealed class SerializedBytes : CertificateFilter
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] data;

	/// <summary>
	/// The array passes through CloneBytes on the way out as well as on the way in.
	/// </summary>
	public byte[] GetData()
	{
		return ArrayUtilities.CloneBytes(data);
	}

	public void SetData(byte[] a)
	{
		data = ArrayUtilities.CloneBytes(a);
	}

	/// <summary>
	/// Combines the hashes of data, thumbprint, signature algorithm and subject name with XOR. A
	/// null algorithm or subject adds nothing to the hash.
	/// </summary>
	public override int GetHashCode()
	{
		int num = ArrayUtilities.ComputeHash(data) ^ ArrayUtilities.ComputeHash(GetThumbprint());
		BigNumber algorithm = GetSignatureAlgorithm();
		if (algorithm != null)
		{
			num ^= algorithm.GetHashCode();
		}
		IssuerName subject = GetSubjectName();
		if (subject != null)
		{
			num ^= subject.GetHashCode();
		}
		return num;
	}

	/// <summary>
	/// Equal only to another SerializedBytes with equal data and thumbprint bytes, an equal
	/// algorithm by object.Equals (two nulls count as equal), and subject names accepted by
	/// NamesMatch.
	/// </summary>
	public override bool Equals(object a)
	{
		SerializedBytes other;
		if (a == (object)this)
		{
			return true;
		}
		if ((other = a as SerializedBytes) != null)
		{
			if (ArrayUtilities.ByteArraysEqual(data, other.data) && ArrayUtilities.ByteArraysEqual(GetThumbprint(), other.GetThumbprint()) && object.Equals((object)GetSignatureAlgorithm(), (object)other.GetSignatureAlgorithm()))
			{
				return CertificateFilter.NamesMatch(GetSubjectName(), other.GetSubjectName());
			}
			return false;
		}
		return false;
	}
}
/// <summary>
/// Represents the "code" element, reporting flow and phrasing categories from CreateWriter and
/// phrasing from GetContentCategory.
/// </summary>
internal sealed class CodeElement : ElementNode4
{
	public const string TagName = "code";

	public override string GetName2()
	{
		return "code";
	}

	public override ContentCategories CreateWriter()
	{
		return ContentCategories.Flow | ContentCategories.Phrasing;
	}

	protected internal override ContentCategories GetContentCategory()
	{
		return ContentCategories.Phrasing;
	}

	protected internal override void AddChild(IStringAttributes a)
	{
	}

	/// <summary>
	/// The clone gets only this element's attributes, copied with a null name filter into a newly
	/// created element.
	/// </summary>
	public override DocumentNode CloneNode()
	{
		CodeElement element = new CodeElement();
		NamedItemCollection2.CopyAttributes(GetContext(), element.GetContext(), (string[])null);
		return element;
	}
}
/// <summary>
/// Serializes a list by writing "l", then each item's own form in order, then "e". GetText and
/// SetContent produce the same sequence, one as a string and one as UTF-8 bytes. Example: items
/// whose texts are "x" and "y" give "lxye"; an empty list gives "le".
/// </summary>
internal sealed class EncodedList : System.Collections.Generic.List<IContentSource>, IContentSource
{
	public string GetText()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder("l");
		for (int i = 0; i < Count; i++)
		{
			stringBuilder.Append(base[i].GetText());
		}
		stringBuilder.Append('e');
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Items write themselves straight to the stream between the two markers, so the stream must
	/// stay writable for the whole call.
	/// </summary>
	public void SetContent(System.IO.Stream a)
	{
		byte[] bytes = TextEncodings3.Utf8Encoding.GetBytes("l");
		a.Write(bytes, 0, bytes.Length);
		for (int i = 0; i < Count; i++)
		{
			base[i].SetContent(a);
		}
		byte[] bytes2 = TextEncodings3.Utf8Encoding.GetBytes("e");
		a.Write(bytes2, 0, bytes2.Length);
	}
}
