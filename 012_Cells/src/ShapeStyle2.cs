/*
 * Holds six style parts and converts between them and an element set. Wrap returns null for null,
 * passes an existing ShapeStyle2 through and otherwise parses the set. GetIdentity writes the
 * parts back in the layout the parser reads: three positional items, then fillRef and lineRef via
 * xgz under numbers 0 and 1, then effectRef.
 */
using System;
using System.Collections;

#pragma warning disable 1591

internal sealed class ShapeStyle2 : SerializableBase
{
	private readonly Header fillFormat;

	private readonly AttributeSet2 lineFormat;

	private readonly ColorMap colorMap;

	private readonly AttributeSet2 fillRef;

	private readonly AttributeSet2 lineRef;

	private readonly AttributeSet2 effectRef;

	public ShapeStyle2(Header fillFormat, AttributeSet2 lineFormat, ColorMap colorMap, AttributeSet2 fillRef, AttributeSet2 lineRef, AttributeSet2 effectRef)
	{
		this.fillFormat = fillFormat;
		this.lineFormat = lineFormat;
		this.colorMap = colorMap;
		this.fillRef = fillRef;
		this.lineRef = lineRef;
		this.effectRef = effectRef;
	}

	private ShapeStyle2(ElementSet elements)
	{
		IEnumerator enumerator = elements.GetEnumerator();
		// Expects at least three elements, read in order as fill format, line format and color
		// map.
		enumerator.MoveNext();
		fillFormat = (Header)enumerator.Current;
		enumerator.MoveNext();
		lineFormat = (AttributeSet2)enumerator.Current;
		enumerator.MoveNext();
		colorMap = ColorMap.aodr(enumerator.Current);
		// Among the remaining elements, a Source numbered 0 or 1 fills fillRef or lineRef, and any
		// other number throws ArgumentException. Any non-Source element becomes effectRef, with a
		// later one replacing an earlier one.
		while (enumerator.MoveNext())
		{
			Asn1Object item = (Asn1Object)enumerator.Current;
			if ((object)item is Source)
			{
				Source tagged = (Source)(object)item;
				int tag = tagged.GetCount();
				switch (tag)
				{
					case 0:
						fillRef = AttributeSet2.FromAsn1(tagged, false);
						// continue keeps a Source item from falling through to the effectRef cast.
						continue;
					case 1:
						lineRef = AttributeSet2.FromAsn1(tagged, false);
						continue;
					default:
						throw new ArgumentException(StringPool.Lookup(-188235411) + tagged.GetCount().ToString());
				}
			}
			effectRef = (AttributeSet2)(object)item;
		}
	}

	public static ShapeStyle2 Wrap(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		ShapeStyle2 style = obj as ShapeStyle2;
		if (style != null)
		{
			return style;
		}
		return new ShapeStyle2(ElementSet.FromObject(obj));
	}

	public Header GetFillFormat()
	{
		return fillFormat;
	}

	public AttributeSet2 GetLineFormat()
	{
		return lineFormat;
	}

	public ColorMap GetColorMap()
	{
		return colorMap;
	}

	public AttributeSet2 GetFillRef()
	{
		return fillRef;
	}

	public AttributeSet2 GetLineRef()
	{
		return lineRef;
	}

	public AttributeSet2 GetEffectRef()
	{
		return effectRef;
	}

	public override Asn1Object GetIdentity()
	{
		SerializableBase[] items = new SerializableBase[3];
		items[0] = fillFormat;
		items[1] = lineFormat;
		items[2] = colorMap;
		ElementCollection collection = new ElementCollection(items);
		collection.xgz(false, 0, (SerializableBase)fillRef);
		collection.xgz(false, 1, (SerializableBase)lineRef);
		collection.xgz((SerializableBase)effectRef);
		return new NodeWrapper(collection);
	}
}
