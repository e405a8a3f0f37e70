/*
 * Option node that holds an int. It is loaded from the reader's ReadInt32 or by unboxing an
 * object, and the unboxing throws unless the object is a boxed int.
 */
using SelneNo;
[Marker]
internal sealed class IntValueNode : OptionBase<int>
{
	public IntValueNode(OptionSource source)
	{
		this.Source = source;
	}

	public sealed override void LoadFrom(IValueReader reader)
	{
		this.Value = reader.ReadInt32();
	}
	public sealed override void LoadFrom(object value)
	{
		this.Value = (int)value;
	}
	internal sealed override object GetValueObject()
	{
		var value = this.Value;
		return value;
	}
}
