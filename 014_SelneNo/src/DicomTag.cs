/*
 * Identifies a tag by 16-bit group and element numbers plus a value-representation descriptor and
 * a description, and orders tags by group first, then element. MemberSerialization.OptIn means
 * only the four JsonProperty properties are serialized.
 */
using System;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class DicomTag : IComparable
{
	private ushort group;

	private ushort element;

	private TagDescriptor valueRepresentation;

	private string description;

	public DicomTag(ushort group, ushort element, TagDescriptor valueRepresentation, string description)
	{
		Group = group;
		Element = element;
		ValueRepresentation = valueRepresentation;
		Description = description;
	}

	public int GetTagKey()
	{
		// Group goes in the high 16 bits and element in the low 16, e.g. group 0x0010 and element
		// 0x0020 give 0x00100020; a group of 0x8000 or above makes the result negative.
		return (Group << 16) | Element;
	}

	[JsonProperty]
	public ushort Group
	{
		get
		{
			return group;
		}
		private set
		{
			group = value;
		}
	}

	[JsonProperty]
	public ushort Element
	{
		get
		{
			return element;
		}
		private set
		{
			element = value;
		}
	}

	[JsonProperty]
	public TagDescriptor ValueRepresentation
	{
		get
		{
			return valueRepresentation;
		}
		private set
		{
			valueRepresentation = value;
		}
	}

	[JsonProperty]
	public string Description
	{
		get
		{
			return description;
		}
		set
		{
			description = value;
		}
	}

	public int CompareTo(object obj)
	{
		// Null and any object that is not a DicomTag both throw instead of returning an ordering.
		if (obj == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312614356));
		}
		DicomTag other = obj as DicomTag;
		if (other == null)
		{
			throw new ArgumentException(string.Format(StringDecoder.DecodeString(312614379), obj.GetType().FullName), StringDecoder.DecodeString(312614390));
		}
		if (Group != other.Group)
		{
			return Group.CompareTo(other.Group);
		}
		return Element.CompareTo(other.Element);
	}
}
