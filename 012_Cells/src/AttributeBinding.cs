/*
 * Maps a DER sequence to six fields and back. The private constructor reads an element set whose
 * first item is the primary identifier and whose later items are sources numbered 0 to 4, each
 * routed to one optional field. GetIdentity rebuilds a DerSequence using the same numbers.
 * FromObject accepts untyped input, while the public constructor builds an instance directly from
 * values.
 */
using System;
using System.Collections;
internal sealed class AttributeBinding : SerializableBase
{
	private readonly IdentifierValue primary;
	private readonly BigNumber2 options;
	private readonly IsoDateTimeValue tag;
	private readonly WorkbookReference ranges;
	private readonly string label;
	private readonly WorkbookReference extension;
	private AttributeBinding(ElementSet set)
	{
		// An empty set has no primary item and is rejected, with the count appended to the
		// message.
		if (set.Count() < 1)
		{
			throw new System.ArgumentException(StringPool.Lookup(-188232360) + set.Count().ToString());
		}
		System.Collections.IEnumerator enumerator = set.GetEnumerator();
		enumerator.MoveNext();
		primary = IdentifierValue.FromObject(enumerator.Current);
		// Items after the first are sorted by the number GetCount returns, not by position, so
		// they may arrive in any order; a repeated number overwrites the earlier value.
		while (enumerator.MoveNext())
		{
			Source source = Source.Cast(enumerator.Current);
			switch (source.GetCount())
			{
				case 0:
					options = Header.FromSource(source, false).GetValue();
					break;
				case 1:
					tag = IsoDateTimeValue.FromValue(source, false);
					break;
				case 2:
					ranges = WorkbookReference.FromSource(source, true);
					break;
				case 3:
					label = PointerTypeRef.FromSource(source, false).GetText();
					break;
				case 4:
					extension = WorkbookReference.FromSource(source, true);
					break;
				// Any number outside 0 to 4 throws, and the message names that number.
				default:
					throw new System.ArgumentException(StringPool.Lookup(-188347671) + source.GetCount().ToString());
			}
		}
	}
	public AttributeBinding(IdentifierValue primary, BigNumber2 options, IsoDateTimeValue tag, WorkbookReference ranges, string label, WorkbookReference extension)
	{
		this.primary = primary;
		this.tag = tag;
		this.label = label;
		this.options = options;
		this.extension = extension;
		this.ranges = ranges;
	}
	public static AttributeBinding FromObject(object value)
	{
		// Null and existing instances pass through unchanged; only an ElementSet is parsed, and
		// anything else throws with its type name.
		if (value == null || value is AttributeBinding)
		{
			return (AttributeBinding) value;
		}
		if (value is ElementSet)
		{
			return new AttributeBinding((ElementSet) value);
		}
		throw new System.ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188303147));
	}
	public IdentifierValue GetPrimary()
	{
		return primary;
	}
	public BigNumber2 GetOptions()
	{
		return options;
	}
	public IsoDateTimeValue GetTag()
	{
		return tag;
	}
	public WorkbookReference GetRanges()
	{
		return ranges;
	}
	public string GetLabel()
	{
		return label;
	}
	public WorkbookReference GetExtension()
	{
		return extension;
	}
	public override Asn1Object GetIdentity()
	{
		ElementCollection items = new ElementCollection(new SerializableBase[]{primary});
		// Options and label are emitted only when set, and the primary always comes first, in the
		// order the constructor expects.
		if (options != null)
		{
			items.Add(new AsnContextTag(false, 0, new Header(options)));
		}
		items.Add(false, 1, tag);
		items.Add(true, 2, ranges);
		if (label != null)
		{
			items.Add(new AsnContextTag(false, 3, new PointerTypeRef(label, true)));
		}
		items.Add(true, 4, extension);
		return new DerSequence(items);
	}
}
