/*
 * Several independent internal types that do not use one another. PackageHeader holds a version,
 * an optional object identifier, a value and a bit string; it reads them from a three- or
 * four-element sequence and writes them back in the same order. VariableScope links scopes through
 * a parent for name lookup, AttributeOperator maps a fixed set of token kinds to their operator
 * text, and ClipRegion keeps a clip region and a bounds region whose intersection is the effective
 * clip. The remaining types supply padding-bottom values, a signature factory, a conversion
 * catalog with empty processor lists, library constants and a page source driven by a reader.
 */
#pragma warning disable CS1591, CS0105, CS0108
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Signature;
#nullable disable

internal sealed class PackageHeader : AsnEncodable
{
	internal readonly DerOctets header;

	internal readonly ObjectIdentifier Extension;

	internal readonly CssValueTerm metadata;

	internal readonly DerBitString checksum;

	public PackageHeader(int version, string authenticationProfile, CssValueTerm libraryDescription, byte[] authenticationCode)
	{
		header = new DerOctets(version);
		// Extension is set only for version 2, so for any other version it stays null and
		// GetContent encodes three elements instead of four.
		if (version == 2)
		{
			Extension = new ObjectIdentifier(authenticationProfile);
		}
		metadata = libraryDescription;
		checksum = new DerBitString(authenticationCode);
	}

	private PackageHeader(EncodableSequence seq)
	{
		// Only three or four elements are accepted; in the four-element form the identifier sits
		// at index 1 and pushes the later fields back by one.
		if (seq.GetCount() > 4 || seq.GetCount() < 3)
		{
			throw new ArgumentException("Bad sequence size: " + seq.GetCount());
		}
		header = DerOctets.GetInstance((object)seq[0]);
		// num is the index offset: with three elements metadata is read from 1 and checksum from
		// 2, with four elements from 2 and 3.
		int num = 0;
		if (seq.GetCount() == 4)
		{
			Extension = ObjectIdentifier.GetInstance((object)seq[1]);
			num++;
		}
		metadata = CssValueTerm.CreateFromObject(seq[1 + num]);
		checksum = DerBitString.GetInstance((object)seq[2 + num]);
	}

	/// <summary>
	/// A null argument yields null, an existing PackageHeader is returned as is, a sequence is
	/// parsed, and any other type throws.
	/// </summary>
	public static PackageHeader Create(object obj)
	{
		if (obj != null)
		{
			if (obj is PackageHeader result)
			{
				return result;
			}
			if (obj is EncodableSequence seq)
			{
				return new PackageHeader(seq);
			}
			throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
		}
		return null;
	}

	public static PackageHeader CreateFrom(Asn1TaggedObject obj, bool isExplicit)
	{
		return Create(EncodableSequence.FromParser(obj, isExplicit));
	}

	public DerOctets GetHeader()
	{
		return header;
	}

	public ObjectIdentifier GetExtension()
	{
		return Extension;
	}

	public CssValueTerm GetMetadata()
	{
		return metadata;
	}

	public DerBitString GetChecksum()
	{
		return checksum;
	}

	/// <summary>
	/// Elements are added in the order the private constructor reads them (header, optional
	/// extension, metadata, checksum), so parsing the result gives back the same fields.
	/// </summary>
	public override PdfObject GetContent()
	{
		ItemList asn1EncodableVector = new ItemList(new AsnEncodable[1] { header });
		if (Extension != null)
		{
			asn1EncodableVector.AddRange(new AsnEncodable[1] { Extension });
		}
		asn1EncodableVector.AddRange(new AsnEncodable[2] { metadata, checksum });
		return new DerSequence(asn1EncodableVector);
	}
}
internal sealed class VariableScope
{
	/// <summary>
	/// Null for a root scope; IsDefined stops walking when it reaches it.
	/// </summary>
	private readonly VariableScope parent;

	private readonly FieldDictionary<string> variables = new FieldDictionary<string>();

	public VariableScope(VariableScope parentStack)
	{
		parent = parentStack;
	}

	/// <summary>
	/// Copies only this scope's own variables; names defined only in parent scopes are not
	/// included.
	/// </summary>
	public IDictionary<string, string> ToDictionary()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> current in variables)
		{
			dictionary.Add(current.Key, current.Value);
		}
		return dictionary;
	}

	internal bool IsDefined(string variableName)
	{
		// Walks from this scope outward through each parent and returns true at the first scope
		// that holds the name.
		for (VariableScope next = this; next != null; next = next.parent)
		{
			if (next.variables.ContainsKey(variableName))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the live dictionary rather than a copy, so entries added through it are seen by
	/// IsDefined.
	/// </summary>
	internal FieldDictionary<string> GetVariables()
	{
		return variables;
	}
}
internal sealed class AttributeOperator : ITokenProvider, IContentProvider3
{
	private readonly SubString source;

	private readonly CssTokenKind kind;

	/// <summary>
	/// The constructor admits only the eight kinds that GetOperatorText maps, so a constructed
	/// instance does not reach that method's throwing arm; any other kind throws
	/// InvalidEnumArgumentException here.
	/// </summary>
	public AttributeOperator(SubString source, CssTokenKind type)
	{
		switch (type)
		{
		case CssTokenKind.IncludeMatchToken:
		case CssTokenKind.DashMatchToken:
		case CssTokenKind.PrefixMatchToken:
		case CssTokenKind.SuffixMatchToken:
		case CssTokenKind.SubstringMatchToken:
		case CssTokenKind.ColumnToken:
		case CssTokenKind.CdoToken:
		case CssTokenKind.CdcToken:
			kind = type;
			break;
		default:
			throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
		}
		this.source = source;
	}

	public SubString Source
	{
		get
		{
			return source;
		}
	}

	public CssTokenKind ValueKind
	{
		get
		{
			return kind;
		}
	}

	public string GetOperatorText()
	{
		return kind switch
		{
			CssTokenKind.IncludeMatchToken => "~=", 
			CssTokenKind.DashMatchToken => "|=", 
			CssTokenKind.PrefixMatchToken => "^=", 
			CssTokenKind.SuffixMatchToken => "$=", 
			CssTokenKind.SubstringMatchToken => "*=", 
			CssTokenKind.ColumnToken => "||", 
			CssTokenKind.CdoToken => "<!--", 
			CssTokenKind.CdcToken => "-->", 
			_ => throw new InvalidOperationException($"Internal error - FixedMultiCharToken instance was initialized with invalid token type '{kind}'"), 
		};
	}

	public override string ToString()
	{
		return GetOperatorText();
	}
}
internal sealed partial class PaddingBottom : PaddingPropertyValue, IEquatable<PaddingBottom>
{
	public new const string Name = "padding-bottom";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly PaddingBottom Default = new PaddingBottom((byte)0);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly PaddingBottom Inherit = new PaddingBottom((byte)1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly PaddingBottom Auto = new PaddingBottom((byte)2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly PaddingBottom Zero = new PaddingBottom((byte)3);

	public override string GetCssName()
	{
		return Name;
	}

	public bool Equals(PaddingBottom other)
	{
		return PaddingPropertyValue.AreEqual(this, other);
	}

	public override bool Equals(object obj)
	{
		return PaddingPropertyValue.AreEqual(this, obj as PaddingBottom);
	}

	/// <summary>
	/// Scales the base hash by 555, so values that compare equal through AreEqual must also have
	/// equal base hashes.
	/// </summary>
	public override int GetHashCode()
	{
		return 555 * base.GetHashCode();
	}

	/// <summary>
	/// Both operators go through the same AreEqual call as Equals, so == and Equals agree.
	/// </summary>
	public static bool operator ==(PaddingBottom side1, PaddingBottom side2)
	{
		return PaddingPropertyValue.AreEqual(side1, side2);
	}

	public static bool operator !=(PaddingBottom side1, PaddingBottom side2)
	{
		return !PaddingPropertyValue.AreEqual(side1, side2);
	}

	public static PaddingBottom FromParser(CssLength2 length)
	{
		return new PaddingBottom(Measure3.Create(length));
	}

	public static PaddingBottom FromValue(Measure3 value)
	{
		return new PaddingBottom(value);
	}
}
internal sealed class SignatureHandler2 : TypeCache<SignatureHandler2>, ISignatureFactory
{
	/// <summary>
	/// Falls back to an empty SignatureInfo when the document's writer is not an IDocumentWriter;
	/// CreateSignatureInfo also returns a new SignatureInfo, so the result is not null.
	/// </summary>
	public SignatureInfo CreateSignature(SignatureOperation operation, SignatureSettings settings, bool disableSignatureImageFormat)
	{
		SignatureInfo result = null;
		IDocumentWriter writer = operation.GetDocument().GetWriter() as IDocumentWriter;
		if (writer != null)
		{
			result = CreateSignatureInfo(writer, settings);
		}
		if (result == null)
		{
			result = new SignatureInfo();
		}
		return result;
	}

	private SignatureInfo CreateSignatureInfo(IDocumentWriter writer, SignatureSettings settings)
	{
		return new SignatureInfo();
	}
}
internal sealed class ClipRegion : ISourceCollection
{
	/// <summary>
	/// clip is the region changed by Combine and Scale; bounds limits it, and both start infinite
	/// so nothing is clipped at first.
	/// </summary>
	private Region2 clip = Region2.CreateInfinite();

	private Region2 bounds = Region2.CreateInfinite();

	public ClipRegion(RectangleF rectangle)
		: base(rectangle)
	{
	}

	public ContextPair GetState()
	{
		return new ContextPair(clip, GetTransform());
	}

	/// <summary>
	/// Restores clip and transform from a saved pair, replaces bounds, and then raises OnChanged.
	/// </summary>
	public void SetState(ContextPair regionData, Region2 infiniteBoundsRect)
	{
		clip = regionData.GetContext();
		bounds = infiniteBoundsRect;
		SetTransform(regionData.GetOptions());
		this.OnChanged();
	}

	/// <summary>
	/// Returns the current clip and transform, then folds the clip into bounds and resets clip to
	/// infinite. GetClip is unchanged by this (clip ∩ bounds before equals infinite ∩ (bounds ∩
	/// clip) after), but later Combine calls can no longer widen the result past the old clip.
	/// </summary>
	public ContextPair Reset()
	{
		ContextPair result = new ContextPair(clip, GetTransform());
		bounds = bounds.Intersect(clip);
		clip = Region2.CreateInfinite();
		return result;
	}

	/// <summary>
	/// Even Replace stays limited by bounds, because GetClip intersects the stored clip with
	/// bounds.
	/// </summary>
	public void Combine(Region2 region, CombineMode combineMode)
	{
		switch (combineMode)
		{
		case CombineMode.Replace:
			clip = region;
			break;
		case CombineMode.Intersect:
			clip = clip.Intersect(region);
			break;
		case CombineMode.Union:
			clip = clip.Union(region);
			break;
		case CombineMode.Xor:
			clip = clip.Xor(region);
			break;
		case CombineMode.Exclude:
			clip = clip.Exclude(region);
			break;
		case CombineMode.Complement:
			clip = clip.Complement(region);
			break;
		default:
			throw new ArgumentOutOfRangeException("mode");
		}
		SetTransform();
		this.OnChanged();
	}

	/// <summary>
	/// Moves the clip by the size's width and height; a size whose width and height are both zero
	/// is skipped and raises no change.
	/// </summary>
	public void Scale(SizeF size)
	{
		if (!size.IsEmpty)
		{
			clip = clip.Translate(size.Width, size.Height);
			SetTransform();
			this.OnChanged();
		}
	}

	/// <summary>
	/// The effective clip is always the stored clip intersected with bounds.
	/// </summary>
	protected override Region2 GetClip()
	{
		return clip.Intersect(bounds);
	}
}
internal sealed class FileTypeCatalog3 : ConversionPipeline3
{
	/// <summary>
	/// Pairs are built from all ProjectManagementFileType values as sources and, as targets, the
	/// type set minus ExcludedTargetTypes.
	/// </summary>
	public new static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(GalnoRas.Conversion.FileTypes.FileType.GetAll<ProjectManagementFileType>(), FileType.CreateExcludingEnumerable<ProjectManagementFileType>(ProjectManagementFileType.ExcludedTargetTypes));

	/// <summary>
	/// All three processor sequences yield no items.
	/// </summary>
	protected override IEnumerable<IConvertProcessor> GetTargets()
	{
		yield break;
	}

	protected override IEnumerable<IConvertProcessor> GetSources()
	{
		yield break;
	}

	protected override IEnumerable<IConvertProcessor> GetItems()
	{
		yield break;
	}
}
internal static class LibraryInfo
{
	/// <summary>
	/// Holds the UTF-8 web name, "utf-8".
	/// </summary>
	public static string DefaultEncoding = Encoding.UTF8.WebName;

	public static Version Version = new Version("24.10");
}
internal sealed class LayoutEngine : IPageSource
{
	private IndexedReader reader;

	public void Load(EntropySource source)
	{
		// The source must actually be an IndexedReader or the cast throws; Load must run before
		// GetPage, which reads the reader field.
		reader = (IndexedReader)(object)source;
	}

	public LayoutResult GetPage()
	{
		NodeBuilder builder = NodeBuilder.Instance;
		KeyPair keyPair = reader.GetNodeSource();
		// The item source takes the key pair's primary, secondary and rank, with null and 0 in the
		// third and fourth places.
		ItemSource itemSource = new ItemSource(keyPair.GetPrimary(), keyPair.GetSecondary(), (BigNumber)null, 0, keyPair.GetRank());
		// The private value is built from the item source and the reader's random source, and the
		// public value is then derived from it; both are returned paired with the same key pair.
		BigNumber privateValue = builder.BuildNode(itemSource, reader.Random());
		BigNumber publicValue = builder.ResolveNode(itemSource, privateValue);
		return new LayoutResult(new EqualityWrapper(publicValue, keyPair), new ContextKey(privateValue, keyPair));
	}
}
