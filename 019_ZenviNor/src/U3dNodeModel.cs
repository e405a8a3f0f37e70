/*
 * Holds a U3D model node with a name, a list of matrix attribute entries, a label and a version.
 * WriteCore reads these fields from the bit reader and BuildCore writes them to the encoder in the
 * same order, so the two must change together.
 */
using System;
using System.Linq;

internal sealed class U3dNodeModel : TreeNode9
{
	private string label;
	private uint version;
	public U3dNodeModel(U3dScene scene) : base(scene)
	{
		SetInfo(U3dBlockType.NodeModelU3D);
	}
	public string GetLabel()
	{
		return label;
	}
	public void SetLabel(string value)
	{
		label = value;
	}
	public uint GetVersion()
	{
		return version;
	}
	public void SetVersion(uint value)
	{
		version = value;
	}
	protected override void WriteCore(ArithmeticBitReader reader)
	{
		reader.ReadString(out name);
		uint count;
		reader.ReadUInt32(out count);
		for (; count > 0; count--)
		{
			NamedMatrixEntry jump;
			jump = new NamedMatrixEntry();
			jump.Read(reader);
			GetAttributes().Add(jump);
		}
		reader.ReadString(out label);
		reader.ReadUInt32(out version);
	}

	protected override void BuildCore(RangeEncoder encoder)
	{
		encoder.WriteString(name);
		// The count written is the current attribute total, which keeps it in step with the
		// entries written after it.
		encoder.WriteUInt32((uint)GetAttributes().Count);
		foreach (NamedMatrixEntry jump in GetAttributes())
		{
			jump.Write(encoder);
		}
		encoder.WriteString(label);
		encoder.WriteUInt32(version);
	}

	public override string ToString()
	{
		return String.Concat(
				ResourceStrings2.GetString(-923423741),
				GetName(),
				ResourceStrings2.GetString(-923423350),
				GetLabel(),
				ResourceStrings2.GetString(-923309250)
			);
	}
}
