/*
 * Holds several separate helpers for a styling and document pipeline. One is a CSS border-spacing
 * value that is either a concrete spacing pair or one of the global keywords. Another builds
 * namespace-aware XPath strings and loads XML. An abstract style node inserts children and binds
 * its element to an id or class rule in an output stylesheet. The rest are a binding that carries
 * a workbook, an abstract block-transform contract, and a key holder made of three big numbers
 * compared by value.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using Aspose.Cells;

internal struct BorderSpacingValue : IValueItem, ICssValue, IEquatable<IValueItem>
{
	public const string Name = "border-spacing";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte _state;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly SpacingPair _value;

	private BorderSpacingValue(byte state, SpacingPair value)
	{
		_state = state;
		_value = value;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderSpacingValue Inherit = new BorderSpacingValue(1, SpacingPair.Zero);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderSpacingValue Initial = new BorderSpacingValue(2, SpacingPair.Zero);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderSpacingValue Unset = new BorderSpacingValue(3, SpacingPair.Zero);

	public string PropertyName
	{
		get { return Name; }
	}

	public bool IsValid
	{
		get { return true; }
	}

	public CssValueKind ValueKind
	{
		get { return CssValueKind.None; }
	}

	public bool IsInitial
	{
		get
		{
			// Only a concrete value whose pair reports itself as initial counts here, so the
			// Initial keyword instance (state 2) returns false.
			if (_state == 0)
			{
				return _value.IsInitial;
			}
			return false;
		}
	}

	public bool IsGlobal
	{
		get
		{
			// Keyword states 1 to 3 give true. For example, state 0 gives false and state 2 gives
			// true.
			if (_state < 1)
			{
				return false;
			}
			return _state <= 3;
		}
	}

	public SpacingPair GetValue()
	{
		// Callers must check IsGlobal first, because a keyword instance has no pair to return.
		if (IsGlobal)
		{
			throw new InvalidOperationException(string.Format("This 'border-spacing' instance is in the Global state '{0}'", ValueText));
		}
		return _value;
	}

	public string ValueText
	{
		get
		{
			switch (_state)
			{
				case 0:
					return _value.Serialize();
				case 1:
					return "inherit";
				case 2:
					return "initial";
				case 3:
					return "unset";
			}
			// Reached only for a state outside 0 to 3, which none of the shown constructor calls
			// produce.
			throw new InvalidOperationException(string.Format("Internal error - This 'border-spacing' instance has unexpected state '{0}' and value '{1}'", _state, _value.ToString()));
		}
	}

	public string ToCssString(IStringAttributes settings)
	{
		return HtmlSerializer.FormatCssDeclaration(Name, ValueText, settings);
	}

	public void WriteCss(IStringAttributes settings, TextWriter writer)
	{
		HtmlSerializer.WriteCssDeclaration(Name, ValueText, settings, writer);
	}

	public bool IsSameAs(BorderSpacingValue other)
	{
		// Two keyword instances with the same state compare equal, since both hold
		// SpacingPair.Zero.
		if (_state != other._state)
		{
			return false;
		}
		return _value == other._value;
	}

	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (Validator.IsNull(obj))
		{
			return false;
		}
		// A boxed IValueItem of any other type returns false, even if it would print the same CSS
		// text.
		if (!(obj is BorderSpacingValue other))
		{
			return false;
		}
		return IsSameAs(other);
	}

	public override int GetHashCode()
	{
		// The byte hash equals the state itself, so for state 1 the hash is 671 + 397 = 1068,
		// XORed with the pair's hash.
		int hash = 671 + _state.GetHashCode() * 397;
		return hash ^ _value.GetHashCode();
	}

	public static bool operator ==(BorderSpacingValue left, BorderSpacingValue right)
	{
		return left.IsSameAs(right);
	}

	public static bool operator !=(BorderSpacingValue left, BorderSpacingValue right)
	{
		return !left.IsSameAs(right);
	}

	public static BorderSpacingValue FromValue(SpacingPair value)
	{
		// Every pair is stored as a concrete state-0 value, including one that reports itself as
		// initial.
		return new BorderSpacingValue(0, value);
	}
}

internal static class XmlHelpers
{
	public static XmlDocument LoadDocument(Stream stream)
	{
		Guard.ThrowIfNull(stream, "stream");
		// The stream is rewound so an already-read stream loads from its start. A stream that
		// cannot seek throws here.
		stream.Seek(0L, SeekOrigin.Begin);
		// With no resolver, loading does not fetch external DTDs or entities referenced by the
		// document.
		XmlDocument document = new XmlDocument
		{
			XmlResolver = null
		};
		document.Load(stream);
		return document;
	}

	public static string GetAttributeValue(XmlNode node, string attributeName)
	{
		Guard.ThrowIfNull(node, "xmlNode");
		// Returns null both when the node has no attribute collection, as with non-element nodes,
		// and when the attribute is absent.
		if (node.Attributes != null)
		{
			if (node.Attributes[attributeName] is XmlAttribute xmlAttribute)
			{
				return xmlAttribute.Value;
			}
		}
		return null;
	}

	public static string BuildXPath(params string[] namespaceQualifiedNames)
	{
		// Dropping the first character removes the leading slash and gives a relative path;
		// ("urn:x", "a") becomes *[namespace-uri()='urn:x' and local-name()='a']. With no
		// arguments the builder is empty and Remove throws ArgumentOutOfRangeException.
		return AppendNamespaceSteps(namespaceQualifiedNames).Remove(0, 1).ToString();
	}

	public static string BuildXPathString(params string[] namespaceQualifiedNames)
	{
		return AppendNamespaceSteps(namespaceQualifiedNames).ToString();
	}

	public static void SetXmlDeclarationEncoding(XmlDocument document, string encoding)
	{
		// Does nothing unless the document's first child is its XML declaration.
		if (document.FirstChild is XmlDeclaration xmlDeclaration)
		{
			xmlDeclaration.Encoding = encoding;
		}
	}

	public static string UnescapeUriData(string uri)
	{
		return Uri.UnescapeDataString(uri);
	}

	private static StringBuilder AppendNamespaceSteps(string[] namespaceQualifiedNames)
	{
		StringBuilder stringBuilder = new StringBuilder();
		// Arguments are read in (namespace URI, local name) pairs. An odd count makes i + 1 run
		// past the array and throw IndexOutOfRangeException.
		for (int i = 0; i < namespaceQualifiedNames.Length; i += 2)
		{
			stringBuilder.AppendFormat("/*[namespace-uri()='{0}' and local-name()='{1}']", namespaceQualifiedNames[i], namespaceQualifiedNames[i + 1]);
		}
		return stringBuilder;
	}
}

internal abstract class CssNodeBase : StyleNode, ICloneable
{
	public abstract string GetTagName();

	public abstract ElementCategory GetNodeType();

	protected internal abstract CssNodeBase CloneNode();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected readonly AttributeCollection2 attributes = new AttributeCollection2();

	protected CssNodeBase()
	{
	}

	public AttributeCollection2 GetAttributes()
	{
		return attributes;
	}

	public virtual T AppendChild<T>(T child) where T : CssNodeBase
	{
		if (base.Parent != null)
		{
			base.Parent.AdoptChild<T>(child);
		}
		// The child must implement IResultHolder, or this cast throws InvalidCastException. The
		// owner is then pushed down with depth reduced by one.
		TreeNode7<StyleNode> node = ((IResultHolder)child).Result();
		listNode.AddSiblingBefore(node);
		SetOwnerRecursive(child, owner, (byte)(depth - 1));
		return child;
	}

	public virtual T PrependChild<T>(T child) where T : CssNodeBase
	{
		if (base.Parent != null)
		{
			base.Parent.AdoptChild<T>(child);
		}
		TreeNode7<StyleNode> node = ((IResultHolder)child).Result();
		// Differs from AppendChild only in placing the node with AddSiblingAfter.
		listNode.AddSiblingAfter(node);
		SetOwnerRecursive(child, owner, (byte)(depth - 1));
		return child;
	}

	public override string Export(RenderSettings6 settings)
	{
		StringBuilder stringBuilder = StringBuilderPool2.Rent();
		StringWriter writer = new StringWriter(stringBuilder);
		// The writer is disposed in finally even if writing throws, and the rented builder's text
		// is returned through the pool.
		try
		{
			CssWriter.Write(this, settings, writer, null);
		}
		finally
		{
			((IDisposable)writer).Dispose();
		}
		return StringBuilderPool2.Return(stringBuilder);
	}

	public override void ExportTo(RenderSettings6 settings, TextWriter writer)
	{
		CssWriter.Write(this, settings, writer, null);
	}

	public override string ToCssText()
	{
		return GetTagName();
	}

	internal string GetSelector()
	{
		// Requires the node to have an owner, whose name generator supplies the selector name.
		NameGenerator generator = GetOwner().GetNameGenerator();
		return generator.GetNameFor(this);
	}

	internal DeclarationBlock ResolveStyle(DeclarationBlock declarations, CssStyleSheet outputStylesheet)
	{
		if (outputStylesheet == null)
		{
			throw new ArgumentNullException("outputStylesheet");
		}
		SelectorRule rule;
		DeclarationBlock result;
		string id;
		// An existing id is reused. Otherwise a generated name is written back through the name
		// accessor so the element matches the #id rule.
		if (GetAttributes().Contains("id"))
		{
			id = GetAttributes().GetNameAccessor().GetValue(true);
		}
		else
		{
			id = GetSelector();
			GetAttributes().GetNameAccessor().SetValue(id);
		}
		GroupedSelector selector = new GroupedSelector(new ISelector[] { new ElementId(id) });
		rule = outputStylesheet.SelectRuleSet(selector, false);
		// When a rule for the selector already exists, passed declarations replace its block;
		// passing null instead returns the existing block unchanged.
		if (rule != null)
		{
			if (declarations == null)
			{
				result = rule.GetDeclarationBlock();
			}
			else
			{
				rule.SetDeclarationBlock(declarations);
				result = declarations;
			}
		}
		else
		{
			// When there is no rule and declarations are null, an empty block is inserted and
			// returned so the caller can fill it.
			result = declarations ?? new DeclarationBlock();
			rule = new SelectorRule(selector, result);
			outputStylesheet.TryInsertRule(rule);
		}
		return result;
	}

	internal DeclarationBlock ResolveClassStyle(DeclarationBlock declarations, CssStyleSheet outputStylesheet)
	{
		if (outputStylesheet == null)
		{
			throw new ArgumentNullException("outputStylesheet");
		}
		SelectorRule rule;
		DeclarationBlock result;
		string className = GetSelector();
		ClassAttributeList classes = GetAttributes().GetStyleAccessor();
		// The generated class name must be new to the element's class list; a name already present
		// throws instead of creating a duplicate rule binding.
		if (!classes.AddClassName(className))
		{
			throw new InvalidOperationException(string.Format("Internal error - Element '{0}' already contains a class name '{1}' in its 'class' attribute value '{2}'", GetTagName(), className, GetAttributes().GetStyleAccessor().GetClassName(true)));
		}
		// The rule matches tag plus class, and the existing-or-new rule handling then follows the
		// same steps as ResolveStyle.
		AttributeSelector2 selector = new AttributeSelector2(new TextValue3(GetTagName()), new ClassSelector(className));
		rule = outputStylesheet.SelectRuleSet(selector, false);
		if (rule != null)
		{
			if (declarations == null)
			{
				result = rule.GetDeclarationBlock();
			}
			else
			{
				rule.SetDeclarationBlock(declarations);
				result = declarations;
			}
		}
		else
		{
			result = declarations ?? new DeclarationBlock();
			rule = new SelectorRule(selector, result);
			outputStylesheet.TryInsertRule(rule);
		}
		return result;
	}

	object ICloneable.Clone()
	{
		return CloneNode();
	}

	public override string ToString()
	{
		return GetTagName();
	}
}

internal sealed class WorkbookSignable : StyleSourceBinding, IWorkbookHolder
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Workbook _workbook;

	internal WorkbookSignable(GalnoRas.Signature.SignatureSettings settings)
		: base(TypeCache<SettingsRegistrar>.GetOrCreate(), TypeCache<MetadataExtractor>.GetOrCreate(), settings)
	{
		// The base receives the registrar, the extractor and the settings; the workbook loader is
		// then installed as the content handler.
		SetContentHandler((IDocumentLoader2)TypeCache<WorkbookLoader3>.GetOrCreate());
	}

	public Workbook Workbook
	{
		get { return _workbook; }
		// The workbook starts null until a caller assigns it.
		set { _workbook = value; }
	}
}

internal abstract class BlockTransformBase : IDisposable
{
	public abstract bool CanReuseTransform();

	public abstract int GetInputBlockSize();

	public abstract int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset);

	public abstract byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount);

	/// <summary>
	/// Empty by default, so only subclasses that hold resources need to override it.
	/// </summary>
	public virtual void Dispose()
	{
	}
}

internal sealed class CompositeKey2 : ICipherParameters
{
	private readonly BigNumber _p;

	private readonly BigNumber _q;

	private readonly BigNumber _g;

	private readonly SeedState _options;

	/// <summary>
	/// Only the three numbers are checked for null; options are stored as given.
	/// </summary>
	public CompositeKey2(BigNumber p, BigNumber q, BigNumber g, SeedState options)
	{
		if (p == null)
		{
			throw new ArgumentNullException("p");
		}
		if (q == null)
		{
			throw new ArgumentNullException("q");
		}
		if (g == null)
		{
			throw new ArgumentNullException("g");
		}
		_p = p;
		_q = q;
		_g = g;
		_options = options;
	}

	public BigNumber GetFirstKey()
	{
		return _p;
	}

	public BigNumber GetSecondKey()
	{
		return _q;
	}

	public BigNumber GetThirdKey()
	{
		return _g;
	}

	public SeedState GetOptions()
	{
		return _options;
	}

	public override bool Equals(object obj)
	{
		if (obj == (object)this)
		{
			return true;
		}
		CompositeKey2 other = obj as CompositeKey2;
		if (other == null)
		{
			return false;
		}
		// Equality compares only the three numbers; options are ignored.
		return EqualsKeys(other);
	}

	protected bool EqualsKeys(CompositeKey2 other)
	{
		if (!_p.Equals(other._p) || !_q.Equals(other._q))
		{
			return false;
		}
		return _g.Equals(other._g);
	}

	public override int GetHashCode()
	{
		// XORs the same three numbers Equals compares, so equal keys hash alike regardless of
		// options.
		return _p.GetHashCode() ^ _q.GetHashCode() ^ _g.GetHashCode();
	}
}
