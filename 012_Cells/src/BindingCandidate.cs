/*
 * Holds up to three optional tagged values read from, or written as, an ASN.1 sequence. FromObject
 * and Parse turn an element set into an instance by sorting each element on its GetCount value.
 * GetIdentity rebuilds a DER sequence with the same tag numbers and explicit flags, so the two
 * directions must change together. ToString prints only the fields that are set.
 */
using System;
using System.Text;

internal sealed class BindingCandidate : SerializableBase
{
	internal readonly ValueReference Primary;

	internal readonly ChunkBody Secondary;

	internal readonly ElementList3 Tertiary;

	/// <summary>
	/// Elements whose GetCount value is not 0, 1 or 2 are ignored. A repeated value overwrites the
	/// earlier field, and absent fields stay null.
	/// </summary>
	private BindingCandidate(ElementSet set)
	{
		for (int i = 0; i != set.Count(); i++)
		{
			Source item = Source.Cast((object)set[i]);
			switch (item.GetCount())
			{
			case 0:
				Primary = ValueReference.FromNode(item, true);
				break;
			case 1:
				Secondary = new ChunkBody(DerBitString.FromEncodable(item, false));
				break;
			case 2:
				Tertiary = ElementList3.FromSource(item, false);
				break;
			}
		}
	}

	public BindingCandidate(ValueReference primary, ChunkBody secondary, ElementList3 tertiary)
	{
		Primary = primary;
		Secondary = secondary;
		Tertiary = tertiary;
	}

	public static BindingCandidate Parse(Source source, bool explicitly)
	{
		return FromObject(ElementSet.FromAsn1Object(source, explicitly));
	}

	/// <summary>
	/// Null and existing instances are returned unchanged. Only an ElementSet is parsed; anything
	/// else throws ArgumentException naming the object's type.
	/// </summary>
	public static BindingCandidate FromObject(object obj)
	{
		if (obj != null && !(obj is BindingCandidate))
		{
			if (obj is ElementSet)
			{
				return new BindingCandidate((ElementSet)obj);
			}
			throw new ArgumentException(StringPool.Lookup(-188308643) + StreamUtil.GetTypeName(obj));
		}
		return (BindingCandidate)obj;
	}

	public ValueReference GetPrimary()
	{
		return Primary;
	}

	public ChunkBody GetSecondary()
	{
		return Secondary;
	}

	public ElementList3 GetTertiary()
	{
		return Tertiary;
	}

	/// <summary>
	/// Field 0 is added with the true flag and fields 1 and 2 with false, matching how the private
	/// constructor reads them.
	/// </summary>
	public override Asn1Object GetIdentity()
	{
		ElementCollection collection = new ElementCollection();
		collection.xgz(true, 0, Primary);
		collection.xgz(false, 1, Secondary);
		collection.xgz(false, 2, Tertiary);
		return new DerSequence(collection);
	}

	public override string ToString()
	{
		string newLine = StreamUtil.ayla;
		StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-188308673));
		stringBuilder.Append(newLine);
		if (Primary != null)
		{
			AppendField(stringBuilder, newLine, StringPool.Lookup(-188308720), Primary.ToString());
		}
		if (Secondary != null)
		{
			AppendField(stringBuilder, newLine, StringPool.Lookup(-188308504), Secondary.ToString());
		}
		if (Tertiary != null)
		{
			AppendField(stringBuilder, newLine, StringPool.Lookup(-188308482), Tertiary.ToString());
		}
		stringBuilder.Append(']');
		stringBuilder.Append(newLine);
		return stringBuilder.ToString();
	}

	private void AppendField(StringBuilder builder, string newLine, string label, string value)
	{
		string indent = StringPool.Lookup(-187745175);
		builder.Append(indent);
		builder.Append(label);
		builder.Append(':');
		builder.Append(newLine);
		builder.Append(indent);
		builder.Append(indent);
		builder.Append(value);
		builder.Append(newLine);
	}
}
