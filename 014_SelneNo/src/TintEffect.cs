/*
 * A tint shape effect filled from parsed property lists. Values 0 to 2 set the origin, 3 to 5 the
 * tint colour (with w fixed at 1) and 6 the strength, so at least seven values are required. The
 * label comes from the fifth string if one exists, otherwise from the description of the third
 * Direction among the inherited unique items. When formatting, the third Direction item is written
 * as its description. Equality adds label, strength and tint to the base comparison, while the
 * hash stays the base hash, so equal objects still hash alike.
 */
using System.Collections.Generic;

[Tag]
internal sealed class TintEffect : ShapeBase
{
	private string label;

	private float strength;

	private Vector4D tint;

	private RevolvedSurface mask;

	public RevolvedSurface GetMask()
	{
		return mask;
	}

	public void SetMask(RevolvedSurface value)
	{
		mask = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public float GetStrength()
	{
		return strength;
	}

	public Vector4D GetTint()
	{
		return tint;
	}

	public override string Name
	{
		get
		{
			return StringDecoder.DecodeString(312958436);
		}
	}

	public override void EnumerateProperties(string name, List<int> propertyTypes, List<float> values, List<string> strings)
	{
		base.EnumerateProperties(name, propertyTypes, values, strings);
		SetOrigin(new Vector4D(values[0], values[1], values[2], 1.0));
		tint = new Vector4D(values[3], values[4], values[5], 1.0);
		strength = values[6];
		if (strings.Count > 4)
		{
			label = strings[4];
			return;
		}
		if (uniqueItems != null)
		{
			// Only used when four or fewer strings were given. Fewer than three Direction items
			// leave the label unset.
			List<object> directions = uniqueItems.FindAll((object x) => x is Direction);
			if (directions.Count > 2)
			{
				label = EnumDescriptions.GetDescriptionOrName((Direction)directions[2]);
			}
		}
	}

	protected override string AppendFormatted(string result, List<object> items)
	{
		int cnt = 0;
		foreach (object item in items)
		{
			string str;
			// The counter advances only for Direction items, because && skips cnt++ for other
			// types, so this picks the third Direction rather than the third item.
			if (item is Direction && cnt++ == 2)
			{
				str = EnumDescriptions.GetDescriptionOrName((Direction)item);
			}
			else
			{
				str = FormatValue(item);
			}
			// Items that format to null or empty text are left out entirely, not written as blank
			// entries.
			if (!string.IsNullOrEmpty(str))
			{
				result += string.Format(Resources.ImageBundle.TruestyleStyleItem, str);
			}
		}

		return result;
	}

	public override bool Equals(object obj)
	{
		if (!base.Equals(obj))
		{
			return false;
		}

		if (!(obj is TintEffect item))
		{
			return false;
		}

		return label == item.label && strength == item.strength && tint == item.tint;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}
