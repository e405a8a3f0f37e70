/*
 * Holds settings as a key/value container with three typed children: a LayerStyleSettings in
 * margins and EffectSettings in header and footer. Both constructors fill the children, either
 * from a parsed dictionary or from bounds plus generated defaults, and then subscribe to their
 * changes. GetBytes writes the children as named entries between a fixed prefix and suffix, and
 * SerializeDocument frames that output once more for the top level.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Aspose.PSD;

internal sealed class DocumentSettings : OptionsContainer
{
	private LayerStyleSettings margins;

	private EffectSettings header;

	private EffectSettings footer;

	public DocumentSettings(Dictionary<string, object> dic)
		: base(dic)
	{
		// Margins and header are required: the indexer throws KeyNotFoundException when a key is
		// absent, and the cast throws InvalidCastException when the value is not a string-keyed
		// dictionary.
		SetMargins(new LayerStyleSettings((Dictionary<string, object>)dic[StringTable.DecodeString(2109639068)]));
		SetHeader(new EffectSettings((Dictionary<string, object>)dic[StringTable.DecodeString(2109639053)]));
		// The footer is optional. When it is missing, the footer is built from a fresh
		// CreateDefaults dictionary, and that dictionary is not written back into this container.
		if (dic.ContainsKey(StringTable.DecodeString(2109653006)))
		{
			SetFooter(new EffectSettings((Dictionary<string, object>)dic[StringTable.DecodeString(2109653006)]));
		}
		else
		{
			SetFooter(new EffectSettings(CreateDefaults()));
		}
		// Subscribing must follow the three setters, because SubscribeToChanges reads the fields
		// and would hit null before they are assigned.
		SubscribeToChanges();
	}

	/// <summary>
	/// Builds settings from scratch: margins from the given bounds, or a default Rectangle when
	/// none is given, and header and footer from two separate CreateDefaults dictionaries.
	/// </summary>
	public DocumentSettings(Rectangle bounds = default(Rectangle))
	{
		SetMargins(new LayerStyleSettings(bounds));
		SetHeader(new EffectSettings(CreateDefaults()));
		SetFooter(new EffectSettings(CreateDefaults()));
		// Stores each child's values under the same three keys that the dictionary constructor
		// reads.
		SetValue(StringTable.DecodeString(2109639068), (object)GetMargins().GetValues());
		SetValue(StringTable.DecodeString(2109639053), (object)GetHeader().GetValues());
		SetValue(StringTable.DecodeString(2109653006), (object)GetFooter().GetValues());
		SubscribeToChanges();
	}

	public LayerStyleSettings GetMargins()
	{
		return margins;
	}

	private void SetMargins(LayerStyleSettings value)
	{
		margins = value;
	}

	public EffectSettings GetHeader()
	{
		return header;
	}

	internal void SetHeader(EffectSettings value)
	{
		header = value;
	}

	public EffectSettings GetFooter()
	{
		return footer;
	}

	private void SetFooter(EffectSettings value)
	{
		footer = value;
	}

	/// <summary>
	/// Text values in the defaults are stored as UTF-16 big-endian bytes of a table-decoded string
	/// rather than as .NET strings.
	/// </summary>
	private static byte[] EncodeText(int id)
	{
		return Encoding.BigEndianUnicode.GetBytes(StringTable.DecodeString(id));
	}

	/// <summary>
	/// Returns a new nested dictionary on every call, so header and footer never share default
	/// objects. Dictionary.Add throws ArgumentException on a repeated key, so keys must stay
	/// distinct within each literal; the same key may recur in different inner dictionaries.
	/// </summary>
	internal static Dictionary<string, object> CreateDefaults()
	{
		Dictionary<string, object> result = new Dictionary<string, object>();
		// Both entries in this list carry the same five keys. In the first entry the third value
		// is a literal byte array rather than EncodeText output, so it does not go through the
		// big-endian conversion.
		result.Add(StringTable.DecodeString(2109649565), new List<object>
		{
			new Dictionary<string, object>
			{
				{ StringTable.DecodeString(2109505418), EncodeText(2109639072) },
				{ StringTable.DecodeString(2109649411), EncodeText(2109639153) },
				{
					StringTable.DecodeString(2109649421),
					new byte[] { 63, 63, 32, 24, 32, 28, 63, 8, 48, 20, 63, 59, 63, 91, 48, 8, 48, 10, 48, 12, 48, 14, 48, 16, 0, 92, 40, 0, 91, 0, 123, 63, 63, 63, 4, 0, 63, 63, 32, 0, 63, 48, 18, 63, 3 }
				},
				{ StringTable.DecodeString(2109649465), EncodeText(2109639036) },
				{ StringTable.DecodeString(2109652923), EncodeText(2109639017) }
			},
			new Dictionary<string, object>
			{
				{ StringTable.DecodeString(2109505418), EncodeText(2109638814) },
				{ StringTable.DecodeString(2109649411), EncodeText(2109638831) },
				{ StringTable.DecodeString(2109649421), EncodeText(2109638890) },
				{ StringTable.DecodeString(2109649465), EncodeText(2109639036) },
				{ StringTable.DecodeString(2109652923), EncodeText(2109639017) }
			}
		});
		// Four single-key dictionaries that differ only in their encoded text.
		result.Add(StringTable.DecodeString(2109638661), new List<object>
		{
			new Dictionary<string, object> { { StringTable.DecodeString(2109638715), EncodeText(2109638702) } },
			new Dictionary<string, object> { { StringTable.DecodeString(2109638715), EncodeText(2109638755) } },
			new Dictionary<string, object> { { StringTable.DecodeString(2109638715), EncodeText(2109640628) } },
			new Dictionary<string, object> { { StringTable.DecodeString(2109638715), EncodeText(2109640649) } }
		});
		// An int literal boxes as Int32 and 0.0 as Double, so changing a literal's form here
		// changes the type stored in the defaults.
		result.Add(StringTable.DecodeString(2109640450), 0);
		result.Add(StringTable.DecodeString(2109640504), 0);
		result.Add(StringTable.DecodeString(2109649582), new List<object>
		{
			new Dictionary<string, object>
			{
				{ StringTable.DecodeString(2109505418), EncodeText(2109640538) },
				{ StringTable.DecodeString(2109640567), 0 },
				{
					// Nested dictionary that mixes ints, doubles, booleans and three-element
					// lists; each list is a new List<object> of boxed doubles.
					StringTable.DecodeString(2109502383),
					new Dictionary<string, object>
					{
						{ StringTable.DecodeString(2109651311), 0 },
						{ StringTable.DecodeString(2109651075), 0.0 },
						{ StringTable.DecodeString(2109651125), 0.0 },
						{ StringTable.DecodeString(2109651115), 0.0 },
						{ StringTable.DecodeString(2109651163), 0.0 },
						{ StringTable.DecodeString(2109651145), 0.0 },
						{ StringTable.DecodeString(2109651198), true },
						{ StringTable.DecodeString(2109650962), 6 },
						{ StringTable.DecodeString(2109650955), 2 },
						{ StringTable.DecodeString(2109651003), 2 },
						{ StringTable.DecodeString(2109650984), 8 },
						{ StringTable.DecodeString(2109651009), 36.0 },
						{ StringTable.DecodeString(2109651020), new List<object> { 0.8, 1.0, 1.33 } },
						{ StringTable.DecodeString(2109651042), new List<object> { 0.0, 0.0, 0.0 } },
						{ StringTable.DecodeString(2109652886), new List<object> { 1.0, 1.0, 1.0 } },
						{ StringTable.DecodeString(2109645859), 1.2 },
						{ StringTable.DecodeString(2109652869), 0 },
						{ StringTable.DecodeString(2109652923), false },
						{ StringTable.DecodeString(2109652901), false },
						{ StringTable.DecodeString(2109652954), 0 },
						{ StringTable.DecodeString(2109652937), false }
					}
				}
			}
		});
		result.Add(StringTable.DecodeString(2109649594), new List<object>
		{
			new Dictionary<string, object>
			{
				{ StringTable.DecodeString(2109505418), EncodeText(2109640538) },
				{
					// This nested dictionary goes one level deeper: two of its entries are
					// themselves dictionaries, each holding an int and a four-element double list.
					StringTable.DecodeString(2109651544),
					new Dictionary<string, object>
					{
						{ StringTable.DecodeString(2109502301), 0 },
						{ StringTable.DecodeString(2109645846), 24.0 },
						{ StringTable.DecodeString(2109652854), false },
						{ StringTable.DecodeString(2109652833), false },
						{ StringTable.DecodeString(2109645859), true },
						{ StringTable.DecodeString(2109645873), 0.0 },
						{ StringTable.DecodeString(2109650698), 1.0 },
						{ StringTable.DecodeString(2109650748), 1.0 },
						{ StringTable.DecodeString(2109652817), 0 },
						{ StringTable.DecodeString(2109652800), true },
						{ StringTable.DecodeString(2109652666), 0 },
						{ StringTable.DecodeString(2109652797), 0.0 },
						{ StringTable.DecodeString(2109652644), 0 },
						{ StringTable.DecodeString(2109652724), 0 },
						{ StringTable.DecodeString(2109652630), false },
						{ StringTable.DecodeString(2109652614), false },
						{ StringTable.DecodeString(2109650594), true },
						{ StringTable.DecodeString(2109640559), false },
						{ StringTable.DecodeString(2109650193), 2 },
						{ StringTable.DecodeString(2109650230), 0.0 },
						{ StringTable.DecodeString(2109650210), 2 },
						{ StringTable.DecodeString(2109650266), 0 },
						{ StringTable.DecodeString(2109652682), false },
						{
							StringTable.DecodeString(2109645825),
							new Dictionary<string, object>
							{
								{ StringTable.DecodeString(2109501882), 1 },
								{ StringTable.DecodeString(2109654713), new List<object> { 1.0, 0.0, 0.0, 0.0 } }
							}
						},
						{
							StringTable.DecodeString(2109640348),
							new Dictionary<string, object>
							{
								{ StringTable.DecodeString(2109501882), 1 },
								{ StringTable.DecodeString(2109654713), new List<object> { 1.0, 0.0, 0.0, 0.0 } }
							}
						},
						{ StringTable.DecodeString(2109639619), true },
						{ StringTable.DecodeString(2109639675), false },
						{ StringTable.DecodeString(2109639441), true },
						{ StringTable.DecodeString(2109640370), 1 },
						{ StringTable.DecodeString(2109640355), 1.0 },
						{ StringTable.DecodeString(2109640406), 0 },
						{ StringTable.DecodeString(2109652695), false },
						{ StringTable.DecodeString(2109640399), 1 },
						{ StringTable.DecodeString(2109640441), 2 }
					}
				}
			}
		});
		// Three entries that share four keys. They differ in their encoded text, and the second
		// has 1 where the others have 0 under the third key.
		result.Add(StringTable.DecodeString(2109649555), new List<object>
		{
			new Dictionary<string, object>
			{
				{ StringTable.DecodeString(2109505418), EncodeText(2109640428) },
				{ StringTable.DecodeString(2109651560), 0 },
				{ StringTable.DecodeString(2109580283), 0 },
				{ StringTable.DecodeString(2109651349), 0 }
			},
			new Dictionary<string, object>
			{
				{ StringTable.DecodeString(2109505418), EncodeText(2109640241) },
				{ StringTable.DecodeString(2109651560), 0 },
				{ StringTable.DecodeString(2109580283), 1 },
				{ StringTable.DecodeString(2109651349), 0 }
			},
			new Dictionary<string, object>
			{
				{ StringTable.DecodeString(2109505418), EncodeText(2109640278) },
				{ StringTable.DecodeString(2109651560), 0 },
				{ StringTable.DecodeString(2109580283), 0 },
				{ StringTable.DecodeString(2109651349), 0 }
			}
		});
		// Five top-level doubles close the defaults; the values 0.583 and 0.333 each appear under
		// two different keys.
		result.Add(StringTable.DecodeString(2109640317), 0.583);
		result.Add(StringTable.DecodeString(2109640087), 0.333);
		result.Add(StringTable.DecodeString(2109640077), 0.583);
		result.Add(StringTable.DecodeString(2109640097), 0.333);
		result.Add(StringTable.DecodeString(2109640153), 0.7);
		return result;
	}

	/// <summary>
	/// Serializes at nesting level a. Margins go through SerializeAny on their raw values, while
	/// header and footer use their own GetBytes; all three run at level a + 1 and are wrapped by
	/// SerializeEntry under their container keys. The output is prefix, margins, header, footer and
	/// suffix, copied into one array at running offsets.
	/// </summary>
	public override byte[] GetBytes(int a)
	{
		byte[] array = PostScriptSerializer.EncodeLatin1(StringTable.DecodeString(2109654158));
		byte[] array5 = PostScriptSerializer.EncodeLatin1(StringTable.DecodeString(2109652243));
		byte[] array2 = PostScriptSerializer.SerializeEntry(StringTable.DecodeString(2109639068), PostScriptSerializer.SerializeAny(GetMargins().GetValues(), a + 1), 0);
		byte[] array3 = PostScriptSerializer.SerializeEntry(StringTable.DecodeString(2109639053), GetHeader().GetBytes(a + 1), 0);
		byte[] array4 = PostScriptSerializer.SerializeEntry(StringTable.DecodeString(2109653006), GetFooter().GetBytes(a + 1), 0);
		// Example: a 2-byte prefix, 10 bytes of margins, 20 of header, 30 of footer and a 2-byte
		// suffix give 64 bytes. Margins then start at 2, header at 12, footer at 32 and suffix at
		// 62.
		int num = array2.Length + array3.Length + array4.Length + array.Length + array5.Length;
		byte[] array6 = new byte[num];
		Array.Copy(array, 0, array6, 0, array.Length);
		Array.Copy(array2, 0, array6, array.Length, array2.Length);
		Array.Copy(array3, 0, array6, array.Length + array2.Length, array3.Length);
		Array.Copy(array4, 0, array6, array.Length + array2.Length + array3.Length, array4.Length);
		Array.Copy(array5, 0, array6, array.Length + array2.Length + array3.Length + array4.Length, array5.Length);
		return array6;
	}

	/// <summary>
	/// Top-level form: GetBytes at level 0, framed by one more Latin-1 string on each side. The
	/// List&lt;byte&gt; only serves to join the three parts.
	/// </summary>
	public byte[] SerializeDocument()
	{
		List<byte> list = new List<byte>();
		byte[] array = PostScriptSerializer.EncodeLatin1(StringTable.DecodeString(2109640140));
		byte[] array2 = GetBytes(0);
		byte[] array3 = PostScriptSerializer.EncodeLatin1(StringTable.DecodeString(2109502531));
		list.AddRange(array);
		list.AddRange(array2);
		list.AddRange(array3);
		return list.ToArray();
	}

	/// <summary>
	/// Registers OnChildChanged with all three children. Both constructors call this once, last,
	/// after every child is assigned.
	/// </summary>
	private void SubscribeToChanges()
	{
		GetMargins().AddChangeHandler(OnChildChanged);
		GetHeader().AddChangeHandler(OnChildChanged);
		GetFooter().AddChangeHandler(OnChildChanged);
	}
}
