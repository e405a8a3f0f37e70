/*
 * Reads and writes the object index of a WMF select-object record as a single 16-bit word. Both
 * directions reject any object other than WmfSelectObject with an ArgumentException that names the
 * handler and the type received.
 */
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class SelectObjectHandler : WmfRecordHandler2
{
	public override void SetObjectIndex(WmfObject wmfObject, WmfReader reader, WmfRecord wmfRecord)
	{
		var o = wmfObject as WmfSelectObject;
		if (o == null)
		{
			throw new System.ArgumentException(this.GetType().Name + " supports WmfSelectObject only but got " + wmfObject.GetType().Name);
		}

		o.ObjectIndex = reader.ReadUInt16();
	}

	public override void EmitObjectIndex(WmfObject wmfObject, BinaryStreamWriter writer)
	{
		WmfSelectObject obj;

		if ((obj = wmfObject as WmfSelectObject) == null)
		{
			throw new System.ArgumentException(this.GetType().Name + " supports WmfSelectObject only but got " + wmfObject.GetType().Name);
		}
		writer.WriteWord(obj.ObjectIndex);
	}
}
