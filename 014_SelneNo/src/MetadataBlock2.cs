/*
 * Builds a resource block whose body is either raw bytes given at construction or a class name, a
 * class identifier and keyed property blocks. One numeric property holds a timestamp as seconds
 * since the Unix epoch. Init fills in the default class info, creates the ordered properties and
 * stamps the current time. GetThirdCode sizes the body, and WriteBody writes two codes, an 8-byte
 * length and then the body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class MetadataBlock2 : ResourceBase
{
	[JsonProperty]
	private string className;
	[JsonProperty]
	private ClassIdentifier classId;
	[JsonProperty]
	private byte[] data;
	/// <summary>
	/// Keys listed here are written before any other property, and initProps creates one
	/// NumericAttribute for each.
	/// </summary>
	[JsonProperty]
	private string[] propertiesOrder = new string[]{
	StringDecoder.DecodeString(312979016)
	};
	[JsonProperty]
	private Dictionary<string, KeyedStreamBlock> properties = new Dictionary<string, KeyedStreamBlock>(1);
	[JsonConstructor]
	public MetadataBlock2()
	{
		Init();
	}
	public MetadataBlock2(byte[] bytes)
	{
		Init();
		data = bytes;
	}
	/// <summary>
	/// Adds the stored value as seconds to the epoch, so 86400 gives one day after it. A missing
	/// key throws KeyNotFoundException, and a value that is not a NumericAttribute throws
	/// InvalidCastException.
	/// </summary>
	public DateTime GetTimestamp(){
			double spiralTime = ((NumericAttribute)properties[StringDecoder.DecodeString(312979016)]).GetValue();
			DateTime pgpTime = new DateTime(1970, 1, 01, 0, 0, 0, DateTimeKind.Utc);
			return pgpTime.AddSeconds(spiralTime);
		}
		public void SetTimestamp( DateTime value){
			DateTime pgpTime = new DateTime(1970, 1, 01, 0, 0, 0, DateTimeKind.Utc);
			// DateTime subtraction ignores Kind, so a local time such as DateTime.Now is converted
			// to UTC first.
			TimeSpan diff = (value.Kind == DateTimeKind.Local ? value.ToUniversalTime() : value) - pgpTime;
			double spiralTime = diff.TotalSeconds;
			((NumericAttribute)properties[StringDecoder.DecodeString(312979016)]).SetValue(spiralTime);
			// Clearing the raw bytes makes GetThirdCode and WriteBody build the body from
			// properties, so the new timestamp is written.
			if (data != null) {
				data = null;
			}
		}
	public override int GetSecondCode()
	{
		return 0x63757374;
	}
	public override int GetFirstCode()
	{
		return 0x3842494D;
	}
	/// <summary>
	/// With raw bytes, the size is their length. Otherwise it is 8 plus the class id length plus 4,
	/// plus each non-null property's length plus 2, then passed through AlignTo4. For a class id of
	/// 10 and one property of 13, that is 37 before alignment.
	/// </summary>
	public override int GetThirdCode()
	{
		if (data != null) {
			return data.Length;
		}
		KeyValuePair<string, KeyedStreamBlock> val;
		int i = 8 + classId.GetTotalLength() + 4;
		if (properties != null) {
			foreach (KeyValuePair<string, KeyedStreamBlock> item2 in properties) {
				val = item2;
				if (val.Value == null) {
					continue;
				}
				i += val.Value.GetThirdCode() + 2;
			}
		}
		i = PaddingHelper.AlignTo4(i);
		return i;
	}
	public override int GetFourthCode()
	{
		return 6;
	}
	public override void WriteBody(StreamContainer stream, int minor)
	{
		byte[] minorVersion = ByteOrderConverter.Int32ToBigEndianBytes(GetFirstCode());
		byte[] majorVersion = ByteOrderConverter.Int32ToBigEndianBytes(GetSecondCode());
		stream.Write(minorVersion);
		stream.Write(majorVersion);
		// Size of the block body
		byte[] dataSize = ByteOrderConverter.Int64ToBigEndianBytes(GetThirdCode());
		stream.Write(dataSize);
		// The body start is recorded after the length, so PadStream pads relative to the body.
		long length = stream.Position;
		if (data != null) {
			stream.Write(data);
		}
		else {
			stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(16));
			PsdIoHelpers.WriteSwappedUnicodeString(stream, className);
			classId.WriteTo(stream);
			stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(properties.Count));
			// Ordered keys go first. The remaining entries follow in dictionary order, and the
			// IndexOf check keeps any property from being written twice.
			foreach (string text2 in propertiesOrder) {
				properties[text2].Load(stream);
			}
			foreach (KeyValuePair<string, KeyedStreamBlock> item in properties) {
				if (Array.IndexOf(propertiesOrder, item.Key) < 0) {
					item.Value.Load(stream);
				}
			}
			PaddingHelper.PadStream(stream, length);
		}
	}
	/// <summary>
	/// The entry is keyed by the property's key class name, and an existing entry with that name is
	/// replaced.
	/// </summary>
	internal void SetProperty(KeyedStreamBlock prop)
	{
		properties[prop.GetKeyName().GetClassName()] = prop;
	}
	internal object GetProperty(string prop)
	{
		return properties[prop];
	}
	internal void SetClassInfo(string className, ClassIdentifier classId)
	{
		this.className = className;
		this.classId = classId;
	}
	/// <summary>
	/// Both constructors run this before anything else. SetTimestamp needs initProps to have run,
	/// and the bytes constructor assigns data only after Init because SetTimestamp clears it.
	/// </summary>
	private void Init()
	{
		className = StringDecoder.DecodeString(312671224);
		classId = new ClassIdentifier(StringDecoder.DecodeString(312507926));
		initProps();
		SetTimestamp( DateTime.UtcNow);
	}
	/// <summary>
	/// Add throws ArgumentException on a duplicate key, so this must run only once per instance.
	/// </summary>
	private void initProps()
	{
		for (int i = 0; i < propertiesOrder.Length; i++) {
			string text = propertiesOrder[i];
			properties.Add(text,new NumericAttribute(new ClassIdentifier(text)));
		}
	}
}
