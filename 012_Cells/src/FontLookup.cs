/*
 * Holds process-wide lookup tables, filled once by the static constructor, that turn identifier
 * strings of ObjectIdentifier values into other names, plus helpers that build objects from them.
 * MapName and GetReverseName look an identifier up in mappedNames or reverseNames and echo the
 * input when there is no entry. GetFallbackNames supplies the alternatives that
 * LoadFontWithFallback tries after Decryptor.azal rejects the first name. The three Load*Program
 * methods turn an optional AttributeSet2 into a list of parsed entries, hand it to
 * CollectionFactory.Create and convert failures to PackageException. ResolveResourceName picks a
 * name from the runtime type of its first argument.
 */
using System;
using System.Collections;

internal sealed class FontLookup
{
	/// <summary>
	/// Shared instance; the class has no instance fields, so every caller reaches the same static
	/// tables through it.
	/// </summary>
	internal static readonly FontLookup Instance;

	/// <summary>
	/// Identifier strings of the five PropertyPathTable entries, read once so that
	/// parameterlessIdentifiers and identifiersByKey can both reuse them.
	/// </summary>
	private static readonly string primaryIdentifier;

	private static readonly string secondIdentifier;

	private static readonly string thirdIdentifier;

	private static readonly string fourthIdentifier;

	private static readonly string fifthIdentifier;

	/// <summary>
	/// Identifier to second name, filled by AddMapping and by direct entries; read by
	/// GetReverseName.
	/// </summary>
	private static readonly System.Collections.IDictionary reverseNames;

	/// <summary>
	/// Identifier to mapped name, read by MapName; several values here come from the same pool keys
	/// as the keys of fallbackNames, so a mapped name can be passed straight to GetFallbackNames.
	/// </summary>
	private static readonly System.Collections.IDictionary mappedNames;

	/// <summary>
	/// Name to array of alternative names; GetFallbackNames only ever hands out clones of these
	/// arrays.
	/// </summary>
	private static readonly System.Collections.IDictionary fallbackNames;

	/// <summary>
	/// Identifiers for which CreateFont drops its SerializableBase argument and uses the
	/// one-argument Algorithm constructor.
	/// </summary>
	private static readonly ErrorList parameterlessIdentifiers;

	/// <summary>
	/// Maps the five evq keys awbt to awbx onto the five cached PropertyPathTable identifiers, in
	/// that order; read only by the Endpoint branch of ResolveResourceName.
	/// </summary>
	private static readonly IDictionary identifiersByKey;

	static FontLookup()
	{
		// The cached identifiers and all collections must exist before the AddMapping calls and
		// the set and map filled at the end write into them, so this order of assignments has to
		// be kept.
		Instance = new FontLookup();
		primaryIdentifier = PropertyPathTable.axge.GetIdentifier();
		secondIdentifier = PropertyPathTable.PathRootTwoTwoOne.GetIdentifier();
		thirdIdentifier = PropertyPathTable.PathRootTwoTwoTwo.GetIdentifier();
		fourthIdentifier = PropertyPathTable.PathRootTwoTwoThree.GetIdentifier();
		fifthIdentifier = PropertyPathTable.PathRootTwoTwoFour.GetIdentifier();
		reverseNames = StreamUtil.CreateDictionary();
		mappedNames = StreamUtil.CreateDictionary();
		fallbackNames = StreamUtil.CreateDictionary();
		parameterlessIdentifiers = new EnumerableWrapper();
		identifiersByKey = StreamUtil.CreateDictionary();
		// Each call registers one identifier in both tables; several identifiers share the same
		// pair of names (tagOne and tagThree, for example), so distinct identifiers can map to one
		// name.
		AddMapping(AesAlgorithms.axdc, StringPool.Lookup(-188291807), StringPool.Lookup(-188291606));
		AddMapping(AesAlgorithms.axdd, StringPool.Lookup(-187695793), StringPool.Lookup(-188291606));
		AddMapping(AesAlgorithms.axde, StringPool.Lookup(-188312255), StringPool.Lookup(-188291606));
		AddMapping(AesAlgorithms.axdf, StringPool.Lookup(-187817304), StringPool.Lookup(-188291606));
		AddMapping(StringTags.tagTen, StringPool.Lookup(-187695750), StringPool.Lookup(-188291606));
		AddMapping(StringTags.tagOne, StringPool.Lookup(-188288938), StringPool.Lookup(-188291616));
		AddMapping(StringTags.tagThree, StringPool.Lookup(-188288938), StringPool.Lookup(-188291616));
		AddMapping(StringTags.tagTwo, StringPool.Lookup(-187695790), StringPool.Lookup(-188291616));
		AddMapping(StringTags.tagEleven, StringPool.Lookup(-187695750), StringPool.Lookup(-188291616));
		AddMapping(ResourceKeys.aimo, StringPool.Lookup(-188312236), StringPool.Lookup(-188291616));
		AddMapping(ResourceKeys.aimp, StringPool.Lookup(-188288938), StringPool.Lookup(-188291616));
		AddMapping(ResourceKeys.ResourceKey005, StringPool.Lookup(-187695790), StringPool.Lookup(-188291616));
		AddMapping(ResourceKeys.aimr, StringPool.Lookup(-187695750), StringPool.Lookup(-188291616));
		AddMapping(ResourceKeys.aina, StringPool.Lookup(-188291807), StringPool.Lookup(-188291616));
		AddMapping(ResourceKeys.ResourceKey012, StringPool.Lookup(-187695793), StringPool.Lookup(-188291616));
		AddMapping(ResourceKeys.aimy, StringPool.Lookup(-188312255), StringPool.Lookup(-188291616));
		AddMapping(ResourceKeys.ResourceKey014, StringPool.Lookup(-187817304), StringPool.Lookup(-188291616));
		AddMapping(PropertyPathTable.axge, StringPool.Lookup(-187695750), StringPool.Lookup(-188289790));
		AddMapping(PropertyPathTable.PathRootTwoTwoOne, StringPool.Lookup(-188291807), StringPool.Lookup(-188289790));
		AddMapping(PropertyPathTable.PathRootTwoTwoTwo, StringPool.Lookup(-187695793), StringPool.Lookup(-188289790));
		AddMapping(PropertyPathTable.PathRootTwoTwoThree, StringPool.Lookup(-188312255), StringPool.Lookup(-188289790));
		AddMapping(PropertyPathTable.PathRootTwoTwoFour, StringPool.Lookup(-187817304), StringPool.Lookup(-188289790));
		AddMapping(PropertyPathTable.ThirdPathRoot, StringPool.Lookup(-187695750), StringPool.Lookup(-188291606));
		AddMapping(KeyDefinitions.ChildKey16, StringPool.Lookup(-187695750), StringPool.Lookup(-188289790));
		AddMapping(KeyDefinitions.ChildKey17, StringPool.Lookup(-188291807), StringPool.Lookup(-188289790));
		AddMapping(KeyDefinitions.ChildKey18, StringPool.Lookup(-187695793), StringPool.Lookup(-188289790));
		AddMapping(KeyDefinitions.ChildKey19, StringPool.Lookup(-188312255), StringPool.Lookup(-188289790));
		AddMapping(KeyDefinitions.ChildKey20, StringPool.Lookup(-187817304), StringPool.Lookup(-188289790));
		AddMapping(KeyDefinitions.ChildKey11, StringPool.Lookup(-187695750), StringPool.Lookup(-188291616));
		AddMapping(KeyDefinitions.ChildKey12, StringPool.Lookup(-187695793), StringPool.Lookup(-188291616));
		AddMapping(KeyDefinitions.ChildKey13, StringPool.Lookup(-187695750), StringPool.Lookup(-188288936));
		AddMapping(KeyDefinitions.ChildKey14, StringPool.Lookup(-187695793), StringPool.Lookup(-188288936));
		// Entries that only need a reverse name; two of the keys are pool strings themselves
		// rather than identifier strings.
		reverseNames.Add(PropertyPathTable.SecondPathRoot.GetIdentifier(), StringPool.Lookup(-188291606));
		reverseNames.Add(ResourceKeys.aimn.GetIdentifier(), StringPool.Lookup(-188291616));
		reverseNames.Add(LabelTable.amwe.GetIdentifier(), StringPool.Lookup(-188291616));
		reverseNames.Add(PdfNames.NameThirteen.GetIdentifier(), StringPool.Lookup(-188291616));
		reverseNames.Add(evq.awcg, StringPool.Lookup(-188288936));
		reverseNames.Add(ByteTokens.bywy.GetIdentifier(), StringPool.Lookup(-188288981));
		reverseNames.Add(ByteTokens.bywz.GetIdentifier(), StringPool.Lookup(-188288968));
		reverseNames.Add(StringPool.Lookup(-188289013), StringPool.Lookup(-188288968));
		reverseNames.Add(StringPool.Lookup(-188288786), StringPool.Lookup(-188288981));
		// Entries that only need a mapped name and have no reverse counterpart; one key is a pool
		// string rather than an identifier string.
		mappedNames.Add(ResourceKeys.ainp.GetIdentifier(), StringPool.Lookup(-188312236));
		mappedNames.Add(ResourceKeys.ainq.GetIdentifier(), StringPool.Lookup(-188288938));
		mappedNames.Add(ResourceKeys.ainr.GetIdentifier(), StringPool.Lookup(-187695790));
		mappedNames.Add(StringTags.tagNine.GetIdentifier(), StringPool.Lookup(-187695750));
		mappedNames.Add(AesAlgorithms.axbo.GetIdentifier(), StringPool.Lookup(-188291807));
		mappedNames.Add(AesAlgorithms.axbl.GetIdentifier(), StringPool.Lookup(-187695793));
		mappedNames.Add(AesAlgorithms.axbm.GetIdentifier(), StringPool.Lookup(-188312255));
		mappedNames.Add(AesAlgorithms.axbn.GetIdentifier(), StringPool.Lookup(-187817304));
		mappedNames.Add(LabelTable.HeaderLabel.GetIdentifier(), StringPool.Lookup(-188288819));
		mappedNames.Add(LabelTable.TitleLabel.GetIdentifier(), StringPool.Lookup(-188312226));
		mappedNames.Add(LabelTable.FooterLabel.GetIdentifier(), StringPool.Lookup(-188288803));
		mappedNames.Add(ByteTokens.bywu.GetIdentifier(), StringPool.Lookup(-188288851));
		mappedNames.Add(StringPool.Lookup(-188288846), StringPool.Lookup(-188288851));
		// Each fallback list holds a single alternative, keyed by a name that also appears as a
		// mapped name above.
		fallbackNames.Add(StringPool.Lookup(-187695750), new string[]
		{
			StringPool.Lookup(-187817279)
		});
		fallbackNames.Add(StringPool.Lookup(-188291807), new string[]
		{
			StringPool.Lookup(-188288879)
		});
		fallbackNames.Add(StringPool.Lookup(-187695793), new string[]
		{
			StringPool.Lookup(-187817235)
		});
		fallbackNames.Add(StringPool.Lookup(-188312255), new string[]
		{
			StringPool.Lookup(-188288153)
		});
		fallbackNames.Add(StringPool.Lookup(-187817304), new string[]
		{
			StringPool.Lookup(-187817229)
		});
		// The first entry, evq.awce, is also the string ResolveResourceName returns for evq.awbt
		// in its BoundKey branch.
		parameterlessIdentifiers.Add(evq.awce);
		parameterlessIdentifiers.Add(primaryIdentifier);
		parameterlessIdentifiers.Add(secondIdentifier);
		parameterlessIdentifiers.Add(thirdIdentifier);
		parameterlessIdentifiers.Add(fourthIdentifier);
		parameterlessIdentifiers.Add(fifthIdentifier);
		// ResolveResourceName reads this map for Endpoint arguments, so a key absent here makes
		// that branch throw.
		identifiersByKey.Add(evq.awbt, primaryIdentifier);
		identifiersByKey.Add(evq.awbu, secondIdentifier);
		identifiersByKey.Add(evq.awbv, thirdIdentifier);
		identifiersByKey.Add(evq.awbw, fourthIdentifier);
		identifiersByKey.Add(evq.awbx, fifthIdentifier);
	}

	/// <summary>
	/// Writes the identifier of a into both tables under the same key, so MapName and
	/// GetReverseName both recognise it.
	/// </summary>
	private static void AddMapping(ObjectIdentifier a, string b, string e)
	{
		string text = a.GetIdentifier();
		mappedNames.Add(text, b);
		reverseNames.Add(text, e);
	}

	/// <summary>
	/// Returns the mapped name for identifier a, or a itself when mappedNames has no non-null entry
	/// for it, so unknown identifiers pass through unchanged.
	/// </summary>
	internal string MapName(string a)
	{
		string text = (string)mappedNames[a];
		bool flag = text != null;
		string result;
		if (flag)
		{
			result = text;
		}
		else
		{
			result = a;
		}
		return result;
	}

	/// <summary>
	/// Decides between the two Algorithm constructors by membership of a's identifier in
	/// parameterlessIdentifiers; for those identifiers b is ignored.
	/// </summary>
	internal Algorithm CreateFont(ObjectIdentifier a, SerializableBase b)
	{
		bool flag = parameterlessIdentifiers.Contains(a.GetIdentifier());
		Algorithm result;
		if (flag)
		{
			result = new Algorithm(a);
		}
		else
		{
			result = new Algorithm(a, b);
		}
		return result;
	}

	/// <summary>
	/// Returns a clone so callers cannot alter the stored array; an unknown name gives an empty
	/// array, which makes LoadFontWithFallback's loop do nothing and rethrow.
	/// </summary>
	internal string[] GetFallbackNames(string a)
	{
		string[] array = (string[])fallbackNames[a];
		bool flag = array != null;
		string[] result;
		if (flag)
		{
			result = (string[])array.Clone();
		}
		else
		{
			result = new string[0];
		}
		return result;
	}

	/// <summary>
	/// Same lookup pattern as MapName, but against reverseNames; an identifier without an entry is
	/// returned as given.
	/// </summary>
	internal string GetReverseName(string a)
	{
		string text = (string)reverseNames[a];
		bool flag = text != null;
		string result;
		if (flag)
		{
			result = text;
		}
		else
		{
			result = a;
		}
		return result;
	}

	/// <summary>
	/// Tries Decryptor.azal with a, then each fallback of a in order, and returns the first result
	/// that does not throw PayloadFormatException. When every attempt fails, the exception from the
	/// first attempt is rethrown and those from the fallbacks are discarded. Other exception types
	/// propagate at once.
	/// </summary>
	internal BlockCipher LoadFontWithFallback(string a)
	{
		try
		{
			return Decryptor.azal(a);
		}
		catch (PayloadFormatException ex)
		{
			string[] array = this.GetFallbackNames(a);
			for (int i = 0; i < array.Length; i++)
			{
				try
				{
					return Decryptor.azal(array[i]);
				}
				catch (PayloadFormatException)
				{
				}
			}
			throw ex;
		}
	}

	internal ByteSink LoadEncoding(string a)
	{
		string text = a;
		return CipherFactory3.bfve(text);
	}

	/// <summary>
	/// Builds a Command whose name is a pool prefix followed by a. Only items whose identity is a
	/// Source with exactly two elements contribute: each is reserialized through
	/// ElementSet.FromAsn1Object and wrapped in dkb, and all other items are skipped. A null b
	/// gives an empty list.
	/// </summary>
	internal Command LoadFontProgram(string a, AttributeSet2 b)
	{
		IList list = StreamUtil.CreateArrayList();
		if (b != null)
		{
			foreach (SerializableBase item in b)
			{
				try
				{
					Asn1Object asn1Object = item.GetIdentity();
					bool flag = asn1Object is Source;
					if (flag)
					{
						Source source = (Source)asn1Object;
						flag = (source.GetCount() == 2);
						if (flag)
						{
							list.Add(new dkb(ElementSet.FromAsn1Object(source, false).Serialize()));
						}
					}
				}
				catch (Exception innerException)
				{
					// A failure on any one item aborts the whole load as a PackageException,
					// keeping the cause as inner exception.
					throw new PackageException(StringPool.Lookup(-188288139), innerException);
				}
			}
		}
		try
		{
			// Only ArgumentException from CollectionFactory.Create is converted; other exceptions
			// propagate unchanged.
			return CollectionFactory.Create(StringPool.Lookup(-188288168) + a, new ListWrapper(list));
		}
		catch (ArgumentException innerException2)
		{
			throw new PackageException(StringPool.Lookup(-188288196), innerException2);
		}
	}

	/// <summary>
	/// Same shape as LoadFontProgram, with a different name prefix and entries produced by
	/// AddParsedSequences; creation failures use the same message.
	/// </summary>
	internal Command LoadCidFontProgram(string a, AttributeSet2 b)
	{
		Command result = default(Command);
		IList expr_0D = StreamUtil.CreateArrayList();
		bool flag = b != null;
		if (flag)
		{
			this.AddParsedSequences(expr_0D, b);
		}
		try
		{
			result = CollectionFactory.Create(StringPool.Lookup(-188288228) + a, new ListWrapper(expr_0D));
		}
		catch (ArgumentException innerException)
		{
			throw new PackageException(StringPool.Lookup(-188288196), innerException);
		}
		return result;
	}

	/// <summary>
	/// Like LoadCidFontProgram, but the entries come from AddReadEntries, which keeps every item of
	/// b.
	/// </summary>
	internal Command LoadOpenTypeProgram(string a, AttributeSet2 b)
	{
		Command result = default(Command);
		IList expr_0D = StreamUtil.CreateArrayList();
		bool flag = b != null;
		if (flag)
		{
			this.AddReadEntries(expr_0D, b);
		}
		try
		{
			result = CollectionFactory.Create(StringPool.Lookup(-188288023) + a, new ListWrapper(expr_0D));
		}
		catch (ArgumentException innerException)
		{
			throw new PackageException(StringPool.Lookup(-188288196), innerException);
		}
		return result;
	}

	/// <summary>
	/// Keeps only items whose identity is an ElementSet, parsing its serialized bytes with one
	/// AsnSequenceReader reused for all items; other items are skipped without error.
	/// </summary>
	private void AddParsedSequences(IList a, AttributeSet2 b)
	{
		AsnSequenceReader reader = new AsnSequenceReader();
		foreach (SerializableBase item in b)
		{
			try
			{
				Asn1Object asn1Object = item.GetIdentity();
				bool flag = !(asn1Object is ElementSet);
				if (!flag)
				{
					a.Add(reader.ParseBytes(asn1Object.Serialize()));
				}
			}
			catch (Exception innerException)
			{
				throw new PackageException(StringPool.Lookup(-188288014), innerException);
			}
		}
	}

	/// <summary>
	/// Reads each item's own serialized bytes, not its identity, so every item adds one entry
	/// unless reading throws, which ends the whole loop.
	/// </summary>
	private void AddReadEntries(IList a, AttributeSet2 b)
	{
		AsnReader reader = new AsnReader();
		foreach (SerializableBase item in b)
		{
			try
			{
				a.Add(reader.ReadFromBytes(item.Serialize()));
			}
			catch (Exception innerException)
			{
				throw new PackageException(StringPool.Lookup(-188288033), innerException);
			}
		}
	}

	/// <summary>
	/// Returns a unchanged when cbaf() is non-null; otherwise builds a new Algorithm from a.cbad()
	/// paired with Defaults.kdx.
	/// </summary>
	internal Algorithm NormalizeFont(Algorithm a)
	{
		Algorithm result;
		if (a.cbaf() != null)
		{
			result = a;
		}
		else
		{
			result = new Algorithm(a.cbad(), Defaults.kdx);
		}
		return result;
	}

	/// <summary>
	/// Dispatches on the runtime type of a, checking KeyHolder, BoundKey, Endpoint and DataField in
	/// that order; any other type, including null, throws ArgumentException.
	/// </summary>
	internal string ResolveResourceName(FlaggedEquatable a, string b)
	{
		string result = null;
		bool flag = a is KeyHolder;
		if (flag)
		{
			// A KeyHolder is accepted only when its flag is set, and then b is not consulted.
			bool flag2 = !((KeyHolder)a).GetFlag();
			if (flag2)
			{
				throw new ArgumentException(StringPool.Lookup(-188288080));
			}
			result = evq.awcd;
		}
		else
		{
			bool flag3 = a is BoundKey;
			if (flag3)
			{
				// b is compared with Equals, so a null b throws NullReferenceException here.
				// Example: b equal to evq.awbv yields the identifier of AesAlgorithms.axdd; a
				// value outside the five keys throws ArgumentException.
				bool flag5 = b.Equals(evq.awbt);
				if (flag5)
				{
					result = evq.awce;
				}
				else
				{
					bool flag6 = b.Equals(evq.awbu);
					if (flag6)
					{
						result = AesAlgorithms.axdc.GetIdentifier();
					}
					else
					{
						bool flag7 = b.Equals(evq.awbv);
						if (flag7)
						{
							result = AesAlgorithms.axdd.GetIdentifier();
						}
						else
						{
							bool flag8 = b.Equals(evq.awbw);
							if (flag8)
							{
								result = AesAlgorithms.axde.GetIdentifier();
							}
							else
							{
								bool flag9 = b.Equals(evq.awbx);
								if (!flag9)
								{
									throw new ArgumentException(StringPool.Lookup(-188288111));
								}
								result = AesAlgorithms.axdf.GetIdentifier();
							}
						}
					}
				}
			}
			else
			{
				bool flag10 = a is Endpoint;
				if (flag10)
				{
					// An Endpoint whose aueb() matches the pool string gets evq.awci whatever b
					// is; otherwise b must be one of the keys of identifiersByKey.
					bool flag12 = ((Endpoint)a).aueb() == StringPool.Lookup(-188288968);
					if (flag12)
					{
						result = evq.awci;
					}
					else
					{
						result = (string)identifiersByKey[b];
						bool flag14 = result == null;
						if (flag14)
						{
							throw new ArgumentException(StringPool.Lookup(-188288447));
						}
					}
				}
				else
				{
					// A DataField always resolves to evq.awch, and b is not consulted.
					bool flag13 = a is DataField;
					if (!flag13)
					{
						throw new ArgumentException(StringPool.Lookup(-188288454));
					}
					result = evq.awch;
				}
			}
		}
		return result;
	}
}
