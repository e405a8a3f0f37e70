/*
 * Models a structure of six parts: a kind, a primary collection, an owner, two optional
 * collections tagged 0 and 1, and a final collection. It can be built from parts, in which case
 * DetermineKind derives the kind. It can also be parsed from an argument list of 4 to 6 entries,
 * where the optional parts are recognised by their tags. ToContent writes the parts back in the
 * same order and wraps each optional collection according to how it was marked. It then chooses
 * one of two collection types for the result.
 */
using System;

internal sealed class ContentDescriptor : NodeBase2
{
	private readonly HeaderBlock kind;
	private readonly Asn1Collection primary;
	private readonly ContentPart owner;
	private readonly Asn1Collection secondary;
	private readonly Asn1Collection tertiary;
	private readonly Asn1Collection last;
	private readonly bool secondaryMarked;
	private readonly bool tertiaryMarked;
	private readonly bool primaryIsSequence;
	private readonly bool lastIsSequence;

	/// <summary>
	/// The secondary and tertiary collections may be null, meaning they are absent; a null primary,
	/// owner or final collection throws.
	/// </summary>
	public ContentDescriptor(Asn1Collection primary, ContentPart owner, Asn1Collection secondary, Asn1Collection tertiary, Asn1Collection last)
	{
		this.primary = primary ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928672));
		this.owner = owner ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928611));
		this.secondary = secondary;
		this.tertiary = tertiary;
		this.last = last ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928630));
		kind = DetermineKind(owner.aeif(), secondary, tertiary, last);
		// Here each mark comes from the runtime type of the collection itself, whereas the list
		// constructor takes it from the type of the wrapping stream.
		secondaryMarked = (object)this.secondary is FugSequence;
		tertiaryMarked = (object)this.tertiary is FugSequence;
		primaryIsSequence = (object)this.primary is FugSequence;
		lastIsSequence = (object)this.last is FugSequence;
	}

	private ContentDescriptor(ArgumentList arguments)
	{
		int count = arguments.Count;
		int index = 0;
		// Four entries means both optional parts are absent and six means both are present. For
		// example, with 5 entries and a tag-1 stream at index 3, the secondary read leaves index
		// at 3 and returns null. The tertiary read then consumes index 3, and the final collection
		// comes from index 4, so index ends at 5.
		if (count < 4 || count > 6)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077928633));
		}
		kind = HeaderBlock.ewhj(arguments[index++]);
		primary = Asn1Collection.cbag(arguments[index++]);
		owner = ContentPart.aeif(arguments[index++]);
		secondary = ReadOptionalTagged(arguments, ref index, 0, out secondaryMarked);
		tertiary = ReadOptionalTagged(arguments, ref index, 1, out tertiaryMarked);
		last = Asn1Collection.cbag(arguments[index++]);
		// An entry left unread, for example when a tag-0 item follows a tag-1 item, makes the
		// counts disagree and throws.
		if (index != count)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077907800), StringTable2.Lookup(-2077928580));
		}
		primaryIsSequence = (object)primary is FugSequence;
		lastIsSequence = (object)last is FugSequence;
	}

	/// <summary>
	/// Null gives null and an existing instance is returned as is; anything else is parsed as an
	/// argument list.
	/// </summary>
	public static ContentDescriptor FromObject(object value)
	{
		if (value == null)
		{
			return null;
		}
		ContentDescriptor descriptor = value as ContentDescriptor;
		if (descriptor != null)
		{
			return descriptor;
		}
		return new ContentDescriptor(ArgumentList.amml(value));
	}

	public static ContentDescriptor FromSource(SourceStream source, bool flag)
	{
		return new ContentDescriptor(ArgumentList.amml(source, flag));
	}

	public static ContentDescriptor FromSourceAlternate(SourceStream source, bool flag)
	{
		return new ContentDescriptor(ArgumentList.ammm(source, flag));
	}

	public HeaderBlock GetKind()
	{
		return kind;
	}

	public Asn1Collection GetPrimary()
	{
		return primary;
	}

	public ContentPart GetOwner()
	{
		return owner;
	}

	public Asn1Collection GetSecondary()
	{
		return secondary;
	}

	public Asn1Collection GetTertiary()
	{
		return tertiary;
	}

	public Asn1Collection GetFinal()
	{
		return last;
	}

	public override AsnObject ToContent()
	{
		// A capacity of 6 fits the most parts possible: three fixed ones, two optional ones and
		// the final one.
		ItemList5 items = new ItemList5(6);
		items.eivr(new NodeBase2[] { kind, primary, owner });
		if (secondary != null)
		{
			if (secondaryMarked)
			{
				items.eivr(new PolyLinePath(false, 0, secondary));
			}
			else
			{
				items.eivr(new CurveFactory(false, 0, secondary));
			}
		}
		if (tertiary != null)
		{
			if (tertiaryMarked)
			{
				items.eivr(new PolyLinePath(false, 1, tertiary));
			}
			else
			{
				items.eivr(new CurveFactory(false, 1, tertiary));
			}
		}
		items.eivr(last);
		// The vqy form is used only when owner.aeih() holds and none of the four marks is set; any
		// one mark forces NodeCollection2.
		if (!owner.aeih() || secondaryMarked || tertiaryMarked || primaryIsSequence || lastIsSequence)
		{
			return new NodeCollection2(items);
		}
		return new vqy(items);
	}

	/// <summary>
	/// Checks run in priority order. A tag-1 stream anywhere in tertiary gives ewhg. In secondary,
	/// a tag-3 stream returns ewhg at once, and a tag-2 stream gives ewhf once the scan ends.
	/// Otherwise ewhe results from any of three cases: a tag-1 stream in secondary, a key that
	/// TitleStyle.aszc rejects, or a kind-3 value in last. ewhc results only when none of these
	/// apply.
	/// </summary>
	private static HeaderBlock DetermineKind(ResourceKey2 key, Asn1Collection secondary, Asn1Collection tertiary, Asn1Collection last)
	{
		if (tertiary != null)
		{
			foreach (NodeBase2 item in tertiary)
			{
				SourceStream stream = SourceStream.acex(item);
				if (stream != null && stream.acfb(1))
				{
					return HeaderBlock.ewhg;
				}
			}
		}
		bool hasFirstTag = false;
		if (secondary != null)
		{
			bool hasSecondTag = false;
			foreach (NodeBase2 item in secondary)
			{
				SourceStream stream = SourceStream.acex(item);
				if (stream != null)
				{
					if (stream.acfb(3))
					{
						return HeaderBlock.ewhg;
					}
					hasSecondTag = hasSecondTag || stream.acfb(2);
					hasFirstTag = hasFirstTag || stream.acfb(1);
				}
			}
			if (hasSecondTag)
			{
				return HeaderBlock.ewhf;
			}
		}
		if (hasFirstTag || !BuiltInStyles.TitleStyle.aszc((AsnObject)key) || ContainsKindThree(last))
		{
			return HeaderBlock.ewhe;
		}
		return HeaderBlock.ewhc;
	}

	/// <summary>
	/// Stops at the first item whose value kind matches 3; an empty collection gives false.
	/// </summary>
	private static bool ContainsKindThree(Asn1Collection items)
	{
		foreach (NodeBase2 item in items)
		{
			if (ParameterSet.FromObject(item).GetValueKind().ewhj(3))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Consumes the entry at index only when it is a stream carrying the wanted tag, and then
	/// advances index by one. In every other case index stays put, the result is null and marked is
	/// false; marked is true only when the consumed stream is a PolyLinePath.
	/// </summary>
	private static Asn1Collection ReadOptionalTagged(ArgumentList arguments, ref int index, int tag, out bool marked)
	{
		if (index < arguments.Count)
		{
			SourceStream stream = (object)arguments[index] as SourceStream;
			if (stream != null && stream.acfb(tag))
			{
				Asn1Collection result = Asn1Collection.cbag(stream, false);
				index = index + 1;
				marked = (object)stream is PolyLinePath;
				return result;
			}
		}
		marked = false;
		return null;
	}
}
