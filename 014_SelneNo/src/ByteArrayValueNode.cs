/*
 * Option node that holds a byte array: the constructor records its source, LoadFrom fills it from
 * the reader's ReadBytes, and GetValueObject returns Data as an object.
 */
using SelneNo;
[Marker]
internal sealed class ByteArrayValueNode : OptionBase<byte[]>
{
	public ByteArrayValueNode(OptionSource source)
	{
		this.Source = source;
	}

	public byte[] Data
	{
		get
		{
			return this.Value;
		}

		set
		{
			this.Value = value;
		}
	}
	public sealed override void LoadFrom(IValueReader reader)
	{
		this.Data = reader.ReadBytes();
	}
	internal sealed override object GetValueObject()
	{
		var data = this.Data;
		return data;
	}
}
