/*
 * Holds a DICOM-style data element: a tag, a value and a string form. Opt-in member serialization
 * makes Json.NET write only the three properties marked with JsonProperty. The setters are
 * private, so after construction only TryConvertValue can change Value.
 */
using System;
using SelneNo.Exceptions;
using SelneNo.FileFormats.Tiff.TiffTagTypes.Gps;
using SelneNo.MetaData;
using SelneNo.MetaData.GpsMetaData;
#pragma warning disable 673

#pragma warning disable 673

namespace SelneNo;

[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class DataElement
{
	private DicomTag dicomTag;

	private object elementValue;

	private string stringRepresentation;

	public DataElement(DicomTag tag, object value, string stringRepresentation, bool skipValidation)
	{
		if (tag == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312671111));
		}
		if (value == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312671130));
		}
		// The value's runtime type must equal the tag's value type exactly, so even a derived type
		// fails. skipValidation bypasses this check, so the stored value may not match until
		// TryConvertValue succeeds.
		if (!skipValidation && tag.ValueRepresentation.ValueType != value.GetType())
		{
			throw new ArgumentException(string.Format(StringDecoder.DecodeString(312614379), tag.ValueRepresentation.ValueType.FullName), StringDecoder.DecodeString(312671121));
		}
		Tag = tag;
		Value = value;
		StringRepresentation = stringRepresentation;
	}

	[Newtonsoft.Json.JsonPropertyAttribute]
	public DicomTag Tag
	{
		get
		{
			return dicomTag;
		}
		private set
		{
			dicomTag = value;
		}
	}

	[Newtonsoft.Json.JsonPropertyAttribute]
	public object Value
	{
		get
		{
			return elementValue;
		}
		private set
		{
			elementValue = value;
		}
	}

	[Newtonsoft.Json.JsonPropertyAttribute]
	public string StringRepresentation
	{
		get
		{
			return stringRepresentation;
		}
		private set
		{
			stringRepresentation = value;
		}
	}

	public override string ToString()
	{
		ushort num = Tag.Group;
		ushort num2 = Tag.Element;
		// The description comes first. The group and element follow, each formatted with the same
		// decoded format string and set between decoded separators.
		return $"{Tag.Description}{StringDecoder.DecodeString(312671140)}{num.ToString(StringDecoder.DecodeString(312671165))}{StringDecoder.DecodeString(312690100)}{num2.ToString(StringDecoder.DecodeString(312671165))}{StringDecoder.DecodeString(312689988)}";
	}

	public bool TryConvertValue()
	{
		if (Value == null || Tag?.ValueRepresentation == null)
		{
			return false;
		}
		try
		{
			// Convert.ChangeType needs an IConvertible value to reach a different type. Any
			// exception leaves Value as it was and yields false.
			object obj = Convert.ChangeType(Value, Tag.ValueRepresentation.ValueType);
			Value = obj;
			return true;
		}
		catch
		{
			return false;
		}
	}
}
