/*
 * Builds a signed-data structure: Sign overloads queue signer entries, and BuildSignature later
 * turns each entry into a digest algorithm identifier and a signer info. These follow the entries
 * already held in bjyo and sit alongside any certificate and revocation sets and, optionally, the
 * content bytes. The other types are independent helpers. They cover a license key check backed by
 * MeteredLicense, named slide settings, and a directory node whose parent link can be set once.
 * They also cover a select box whose cached selected index keeps at most one option selected, and
 * a remover that deletes the first stamp on a page matching text meta info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DraneZo;
using DraneZo.Facades;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed partial class SignatureCreator : kpp
{
	/// <summary>
	/// Holds SignatureItem objects in the order the Sign overloads added them; BuildSignature emits
	/// them in that order, after the entries taken from bjyo.
	/// </summary>
	private readonly IList signers;

	private static readonly PathResolver2 digestResolver;

	public SignatureCreator()
	{
		signers = EnvironmentHelpers.NewList();
	}

	public SignatureCreator(RandomSource2 random)
		: base(random)
	{
		signers = EnvironmentHelpers.NewList();
	}

	public void Sign(FlagHolder privateKey, AttributeHolder certificate, string digestOid)
	{
		// Overloads without an encryptionOid get one from bjyr(privateKey, digestOid) and forward
		// to the matching overload that takes it explicitly; every such pair below follows this
		// shape.
		Sign(privateKey, certificate, bjyr(privateKey, digestOid), digestOid);
	}

	public void Sign(FlagHolder privateKey, AttributeHolder certificate, string encryptionOid, string digestOid)
	{
		// With no attribute tables given, an empty MetadataPropertyCollection serves as the signed
		// attribute generator, and the unsigned generator and base attributes are null.
		AddSigner(privateKey, kpp.bjyr(certificate), encryptionOid, digestOid, new MetadataPropertyCollection(), null, null);
	}

	public void Sign(FlagHolder privateKey, byte[] subjectKeyId, string digestOid)
	{
		Sign(privateKey, subjectKeyId, bjyr(privateKey, digestOid), digestOid);
	}

	public void Sign(FlagHolder privateKey, byte[] subjectKeyId, string encryptionOid, string digestOid)
	{
		AddSigner(privateKey, kpp.bjyr(subjectKeyId), encryptionOid, digestOid, new MetadataPropertyCollection(), null, null);
	}

	public void Sign(FlagHolder privateKey, AttributeHolder certificate, string digestOid, AttributeCollection3 signedAttributes, AttributeCollection3 unsignedAttributes)
	{
		Sign(privateKey, certificate, bjyr(privateKey, digestOid), digestOid, signedAttributes, unsignedAttributes);
	}

	public void Sign(FlagHolder privateKey, AttributeHolder certificate, string encryptionOid, string digestOid, AttributeCollection3 signedAttributes, AttributeCollection3 unsignedAttributes)
	{
		// The tables are wrapped into generators, and signedAttributes is also kept as the base
		// signed attributes; the generator-based overloads pass null there instead.
		AddSigner(privateKey, kpp.bjyr(certificate), encryptionOid, digestOid, new MetadataPropertyCollection(signedAttributes), new PageProvider(unsignedAttributes), signedAttributes);
	}

	public void Sign(FlagHolder privateKey, byte[] subjectKeyId, string digestOid, AttributeCollection3 signedAttributes, AttributeCollection3 unsignedAttributes)
	{
		Sign(privateKey, subjectKeyId, bjyr(privateKey, digestOid), digestOid, signedAttributes, unsignedAttributes);
	}

	public void Sign(FlagHolder privateKey, byte[] subjectKeyId, string encryptionOid, string digestOid, AttributeCollection3 signedAttributes, AttributeCollection3 unsignedAttributes)
	{
		AddSigner(privateKey, kpp.bjyr(subjectKeyId), encryptionOid, digestOid, new MetadataPropertyCollection(signedAttributes), new PageProvider(unsignedAttributes), signedAttributes);
	}

	public void Sign(FlagHolder privateKey, AttributeHolder certificate, string digestOid, IDictionaryConverter signedAttributeGenerator, IDictionaryConverter unsignedAttributeGenerator)
	{
		Sign(privateKey, certificate, bjyr(privateKey, digestOid), digestOid, signedAttributeGenerator, unsignedAttributeGenerator);
	}

	public void Sign(FlagHolder privateKey, AttributeHolder certificate, string encryptionOid, string digestOid, IDictionaryConverter signedAttributeGenerator, IDictionaryConverter unsignedAttributeGenerator)
	{
		AddSigner(privateKey, kpp.bjyr(certificate), encryptionOid, digestOid, signedAttributeGenerator, unsignedAttributeGenerator, null);
	}

	public void Sign(FlagHolder privateKey, byte[] subjectKeyId, string digestOid, IDictionaryConverter signedAttributeGenerator, IDictionaryConverter unsignedAttributeGenerator)
	{
		Sign(privateKey, subjectKeyId, bjyr(privateKey, digestOid), digestOid, signedAttributeGenerator, unsignedAttributeGenerator);
	}

	public void Sign(FlagHolder privateKey, byte[] subjectKeyId, string encryptionOid, string digestOid, IDictionaryConverter signedAttributeGenerator, IDictionaryConverter unsignedAttributeGenerator)
	{
		AddSigner(privateKey, kpp.bjyr(subjectKeyId), encryptionOid, digestOid, signedAttributeGenerator, unsignedAttributeGenerator, null);
	}

	private void AddSigner(FlagHolder privateKey, SignerIdentifier signerIdentifier, string encryptionOid, string digestOid, IDictionaryConverter signedAttributeGenerator, IDictionaryConverter unsignedAttributeGenerator, AttributeCollection3 baseSignedAttributes)
	{
		// Nothing is signed here; the parameters are only recorded, and the signature is computed
		// per build in BuildSignature.
		signers.Add(new SignatureItem(this, privateKey, signerIdentifier, digestOid, encryptionOid, signedAttributeGenerator, unsignedAttributeGenerator, baseSignedAttributes));
	}

	public CertificateContext SignData(ContentSourceBase content)
	{
		// Passes false for encapsulate, so the content info carries the content type but no
		// content octets.
		return SignStream(content, false);
	}

	public CertificateContext BuildSignature(string contentTypeOid, ContentSourceBase content, bool encapsulate)
	{
		// Both lists grow in step, one digest algorithm entry per signer info, so their positions
		// line up.
		ItemList digestAlgorithms = new ItemList(new AsnEncodable[0]);
		ItemList signerInfos = new ItemList(new AsnEncodable[0]);
		// bjyp is emptied at the start of every build so nothing from an earlier build remains in
		// it.
		bjyp.Clear();
		foreach (axo item in bjyo)
		{
			digestAlgorithms.AddRange(new AsnEncodable[1]
			{
				digestResolver.cdmp(item.yil())
			});
			signerInfos.AddRange(new AsnEncodable[1]
			{
				item.yix()
			});
		}
		// A null contentTypeOid, as SignToken passes, yields a null content type for both the
		// signers and the content info.
		ObjectIdentifier contentType = ((contentTypeOid != null) ? new ObjectIdentifier(contentTypeOid) : null);
		foreach (SignatureItem signer in signers)
		{
			try
			{
				// Each failure kind is rethrown as ContentException with its own message; the
				// first failing signer ends the build and no result is returned.
				digestAlgorithms.AddRange(new AsnEncodable[1] { signer.aqsc() });
				signerInfos.AddRange(new AsnEncodable[1]
				{
					signer.aqsc(contentType, content, bjyq)
				});
			}
			catch (IOException ex)
			{
				throw new ContentException("encoding error.", ex);
			}
			catch (InvalidKeyException2 ex)
			{
				throw new ContentException("key inappropriate for signature.", ex);
			}
			catch (CryptoException ex)
			{
				throw new ContentException("error creating signature.", ex);
			}
			catch (guu ex)
			{
				throw new ContentException("error creating sid.", ex);
			}
		}
		Asn1Collection certificates = null;
		// Certificate and revocation sets are encoded only when non-empty; otherwise they stay
		// null in signedData.
		if (bjym.Count != 0)
		{
			certificates = CmsEnvelopeEncoder.amod(bjym);
		}
		Asn1Collection revocations = null;
		if (bjyn.Count != 0)
		{
			revocations = CmsEnvelopeEncoder.amod(bjyn);
		}
		DerOctets2 octets = null;
		// With encapsulate set, the content is copied fully into memory; a null content still
		// yields an octet string, built from an empty array.
		if (encapsulate)
		{
			MemoryStream memoryStream = new MemoryStream();
			if (content != null)
			{
				try
				{
					content.CopyTo(memoryStream);
				}
				catch (IOException ex)
				{
					throw new ContentException("encapsulation error.", ex);
				}
			}
			octets = new Asn1Converter(memoryStream.ToArray());
		}
		SequenceItem contentInfo = new SequenceItem(contentType, octets);
		ChildTagGroup signedData = new ChildTagGroup(new ElementList(digestAlgorithms), contentInfo, certificates, revocations, new ElementList(signerInfos));
		// The outer structure pairs the fixed type ContentTypeCatalog.ccig with the signed data
		// built above.
		SequenceItem envelope = new SequenceItem(ContentTypeCatalog.ccig, signedData);
		return new CertificateContext(content, envelope);
	}

	public CertificateContext SignStream(ContentSourceBase content, bool encapsulate)
	{
		// Uses the content type held in bjxo, unlike SignToken, which passes none.
		return BuildSignature(bjxo, content, encapsulate);
	}

	public MultiValueIndex SignToken(axo token)
	{
		// Signs the bytes returned by token.yiu() with no content type and no encapsulation, then
		// returns only the certificates of the result.
		return BuildSignature(null, new ByteArrayStreamSource(token.yiu()), false).GetCertificates();
	}

	static SignatureCreator()
	{
		digestResolver = PathResolver2.cdml;
	}

	private sealed partial class SignatureItem
	{
		private readonly kpp owner;

		private readonly FlagHolder privateKey;

		private readonly SignerIdentifier signerIdentifier;

		private readonly string digestOid;

		private readonly string encryptionOid;

		private readonly IDictionaryConverter signedAttributeGenerator;

		private readonly IDictionaryConverter unsignedAttributeGenerator;

		private readonly AttributeCollection3 baseSignedAttributes;

		/// <summary>
		/// Note the parameter order: digestOid comes before encryptionOid here, the reverse of
		/// AddSigner's order.
		/// </summary>
		internal SignatureItem(kpp owner, FlagHolder privateKey, SignerIdentifier signerIdentifier, string digestOid, string encryptionOid, IDictionaryConverter signedAttributeGenerator, IDictionaryConverter unsignedAttributeGenerator, AttributeCollection3 baseSignedAttributes)
		{
			this.owner = owner;
			this.privateKey = privateKey;
			this.signerIdentifier = signerIdentifier;
			this.digestOid = digestOid;
			this.encryptionOid = encryptionOid;
			this.signedAttributeGenerator = signedAttributeGenerator;
			this.unsignedAttributeGenerator = unsignedAttributeGenerator;
			this.baseSignedAttributes = baseSignedAttributes;
		}
	}
}
internal sealed class LicenseValidator
{
	/// <summary>
	/// Both keys must be non-null and non-empty before activation is tried; a failed activation
	/// throws InvalidOperationException.
	/// </summary>
	public void ValidateKeys(string publicKey, string privateKey)
	{
		checked
		{
			if (publicKey != null && privateKey != null && publicKey.Length > 0 && privateKey.Length > 0)
			{
				MeteredLicense meteredLicense = new MeteredLicense();
				if (!meteredLicense.Activate(publicKey, privateKey))
				{
					throw new InvalidOperationException("Authentication failed.");
				}
				return;
			}
			// Names the first unusable key: ("abc", "") reports privateKey, while (null, "x") or
			// ("", "") reports publicKey.
			throw new ArgumentNullException((publicKey != null && publicKey.Length > 0) ? "privateKey" : "publicKey");
		}
	}

	public static decimal GetDaysRemaining()
	{
		// Returns the processed quantity reported by the shared MeteredLicense instance, not a day
		// count.
		return MeteredLicense.GetInstance().GetProcessedQuantity();
	}

	public static decimal GetUsageLimit()
	{
		// Returns the credits reported by the shared MeteredLicense instance.
		return MeteredLicense.GetInstance().GetCredits();
	}
}
internal sealed partial class SlideSetting : HtmlDataAttribute
{
	public static readonly SlideSetting SlideLayout;

	public static readonly SlideSetting Orientation;

	internal static SlideSetting FindOrientation(int value)
	{
		// Each call builds a fresh setting rather than reusing the shared Orientation instance;
		// the result is null if SetValue returns something other than a SlideSetting.
		return new SlideSetting("orientation").SetValue(value) as SlideSetting;
	}

	internal static SlideSetting FindOrientation(string value)
	{
		return new SlideSetting("orientation").SetValue(value) as SlideSetting;
	}

	internal static SlideSetting FindSlideLayout(int value)
	{
		return new SlideSetting("slide-layout").SetValue(value) as SlideSetting;
	}

	internal static SlideSetting FindSlideLayout(string value)
	{
		return new SlideSetting("slide-layout").SetValue(value) as SlideSetting;
	}

	static SlideSetting()
	{
		// Shared instances carry only their key and no value.
		SlideLayout = new SlideSetting("slide-layout");
		Orientation = new SlideSetting("orientation");
	}
}
internal sealed class TreeNode4 : AlignedSegment2, IRecordVisitor
{
	private readonly int index;

	private readonly IfdDirectory owner;

	private TreeNode4 parent;

	public TreeNode4(uint offset, int index, IfdDirectory owner)
		: base(offset)
	{
		this.index = index;
		this.owner = owner;
	}

	public override OverlapKind GetHeader()
	{
		return OverlapKind.Directory;
	}

	public override uint GetPayloadLength()
	{
		// The size depends only on how many entries the owner directory's xze collection holds.
		return TiffTagUtils.GetEntrySize(ItemCount());
	}

	public int GetIndex()
	{
		return index;
	}

	public IfdDirectory Owner()
	{
		return owner;
	}

	public ushort ItemCount()
	{
		// The count is cast to ushort, so a collection of more than 65535 entries wraps around.
		return (ushort)Owner().xze().Count;
	}

	/// <summary>
	/// Yields the parent's offset, or 0 when no parent has been assigned.
	/// </summary>
	public uint GetParentOrdinal()
	{
		if (GetParent() != null)
		{
			return GetParent().Offset();
		}
		return 0u;
	}

	public override bool IsValid()
	{
		return true;
	}

	private TreeNode4 GetParent()
	{
		return parent;
	}

	private void SetParent(TreeNode4 value)
	{
		parent = value;
	}

	/// <summary>
	/// A parent can be assigned once; a second call throws even with the same node. Passing null
	/// leaves the slot empty, so a later call can still fill it.
	/// </summary>
	public void AssignParent(TreeNode4 value)
	{
		if (GetParent() == null)
		{
			SetParent(value);
			return;
		}
		throw new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException("Value already has already been set");
	}

	public override string ToString()
	{
		// For example, node 2 with 3 entries at offset 100 and no parent reads "[F2] 3 {100}",
		// then + and the payload length, then "-> 0".
		return string.Format("[F{0}] {1} {{{2}}} +{3} -> {4}", new object[5]
		{
			GetIndex(),
			ItemCount(),
			Offset(),
			GetPayloadLength(),
			GetParentOrdinal()
		});
	}
}
internal sealed partial class SelectBox
{
	/// <summary>
	/// Options in display order; selectedIndex caches the position of the one selected option, or
	/// -1 when none is.
	/// </summary>
	private readonly List<SelectOption> options;

	private int selectedIndex;

	private string name;

	private bool readOnly;

	private byte flags;

	public SelectBox()
	{
		options = new List<SelectOption>();
		selectedIndex = -1;
		// New select boxes start with flags set to 1.
		SetFlags(1);
	}

	public SelectBox(string name)
		: this()
	{
		// A name that IsWhiteSpaceOnly accepts leaves the name null here, whereas SetName throws
		// for the same input.
		if (!TextDirectionHelper.IsWhiteSpaceOnly(name))
		{
			this.name = name;
		}
	}

	/// <summary>
	/// Runs after an option's selection changes and checks that the option belongs to this box and
	/// is in its list before updating the cache.
	/// </summary>
	private void OnOptionSelectionChanged(SelectOption option)
	{
		if (option == null)
		{
			throw new InvalidOperationException("Internal error - NULL should not appear at this point");
		}
		if (this != option.aqtm())
		{
			throw new InvalidOperationException("Internal error - Option item should invoke only its direct parent");
		}
		int num = options.IndexOf(option);
		if (num < 0)
		{
			throw new InvalidOperationException("Internal error - Option item should be present in the parent's children list");
		}
		// On selection, the previously selected option is cleared through its field and the cache
		// moves to the new index; on deselection, the cache is reset only if it pointed at this
		// option.
		if (option.aqti())
		{
			if (selectedIndex != num)
			{
				if (selectedIndex >= 0)
				{
					options[selectedIndex].isSelected = false;
				}
				selectedIndex = num;
			}
		}
		else if (selectedIndex == num)
		{
			selectedIndex = -1;
		}
	}

	/// <summary>
	/// Adds the option at the front; both branches place it at index 0.
	/// </summary>
	public SelectOption InsertOption(bool selected, bool disabled, string text, string value)
	{
		SelectOption option = new SelectOption(this, selected, disabled, text, value);
		if (options.Count == 0)
		{
			options.Add(option);
		}
		else
		{
			options.Insert(0, option);
		}
		// Existing entries shift down by one, so a selection cached at 2 becomes 3.
		if (selectedIndex >= 0)
		{
			selectedIndex = checked(selectedIndex + 1);
		}
		// A selected new option takes over: the old one, found at its shifted index, is cleared
		// and the cache becomes 0.
		if (selected)
		{
			if (selectedIndex >= 0)
			{
				options[selectedIndex].isSelected = false;
			}
			selectedIndex = 0;
		}
		return option;
	}

	public SelectOption AddOption(bool selected, bool disabled, string text, string value)
	{
		SelectOption option = new SelectOption(this, selected, disabled, text, value);
		options.Add(option);
		if (selected)
		{
			if (selectedIndex >= 0)
			{
				options[selectedIndex].isSelected = false;
			}
			// The new selected option is the last one, so three options give index 2.
			selectedIndex = checked(options.Count - 1);
		}
		return option;
	}

	/// <summary>
	/// Returns null when nothing is selected, and throws if the cached option no longer reports
	/// itself as selected through aqti().
	/// </summary>
	public SelectOption GetSelectedOption()
	{
		if (selectedIndex >= 0)
		{
			SelectOption option = options[selectedIndex];
			if (option.aqti())
			{
				return option;
			}
			throw new InvalidOperationException($"Internal error - Mismatch between cached selection index '{selectedIndex}' and 'Selection' property of the obtained by index option item");
		}
		return null;
	}

	public bool GetReadOnly()
	{
		return readOnly;
	}

	public void SetReadOnly(bool value)
	{
		readOnly = value;
	}

	public bool IsEmpty()
	{
		return options.Count == 0;
	}

	public int GetOptionCount()
	{
		return options.Count;
	}

	/// <summary>
	/// Negative indexes and indexes at or past the count each throw ArgumentOutOfRangeException
	/// with their own message.
	/// </summary>
	public SelectOption this[int index] => (index < 0) ? throw new ArgumentOutOfRangeException("index", index, "Index cannot be negative") : ((index >= options.Count) ? throw new ArgumentOutOfRangeException("index", index, "Index exceeds the amount of items in this select box") : options[index]);

	public byte GetFlags()
	{
		return flags;
	}

	public void SetFlags(byte value)
	{
		flags = value;
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(value))
		{
			throw new ArgumentException("Name value cannot be NULL, empty or whitespaces", "value");
		}
		name = value;
	}

	internal sealed partial class SelectOption
	{
		private readonly SelectBox parent;

		internal bool isSelected;

		private bool isDisabled;

		private string text;

		private string value;

		internal SelectOption(SelectBox parent)
		{
			if (parent == null)
			{
				// An option cannot exist without a parent, because selection changes are resolved
				// through the parent's cached index.
				throw new ArgumentNullException("parentSelectBox", "Internal error - parent select box should not be NULL at this point");
			}
			this.parent = parent;
		}

		internal SelectOption(SelectBox parent, bool selected, bool disabled, string text, string value)
			: this(parent)
		{
			// The field is set directly, so the parent is not notified here; InsertOption and
			// AddOption update selectedIndex themselves.
			isSelected = selected;
			aqtj(disabled);
			aqti(text);
			aqtj(value);
		}
	}
}
internal sealed class StampRemover : TypeCache<StampRemover>, SignatureWriter
{
	/// <summary>
	/// Deletes at most one stamp, the first on the page whose text and rectangle satisfy
	/// IsTextMetaInfoAt with 15, and returns 1 if one was removed, else 0.
	/// </summary>
	public int RemoveFreeTextAnnotation(PdfPageSource2 source, TextSignatureMetaInfo metaInfo)
	{
		int num = 0;
		Page page = source.GetPage(new int?(metaInfo.PageNumber));
		PdfContentEditor editor = source.GetOrCreateContentEditor();
		foreach (StampInfo item in editor.GetStamps(metaInfo.PageNumber))
		{
			if (StampPlacement.IsTextMetaInfoAt(metaInfo, item.Text, page, item.Rectangle, 15))
			{
				editor.DeleteStamp(metaInfo.PageNumber, new int[] { item.IndexOnPage });
				num++;
				// The loop stops after the first deletion, so further matching stamps on the page
				// stay.
				break;
			}
		}
		return num;
	}
}
