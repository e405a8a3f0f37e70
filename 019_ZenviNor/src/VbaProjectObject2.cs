/*
 * Reads a VBA project object: handle, xdata, reactor count, storage flag and byte count. Trailing
 * handle references are then read until 24 bytes before the stream end. ReadCommonData adds the
 * project to the object table. ReadExtraData resolves each stored reference through
 * ComputeRelativeHandle and takes the handle of the first object it finds as the soft owner.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class VbaProjectObject2 : DwgObjectReader
{
	private readonly CadVbaProject vbaProject;

	private List<HandleEntry> records;

	public VbaProjectObject2(CadVbaProject vbaProject, AcDbObjectType type, DimensionData readerObject)
		: base(vbaProject, type, readerObject)
	{
		this.vbaProject = vbaProject;
		SetRecords(new List<HandleEntry>());
	}

	public override void ReadBody()
	{
		long num = GetHandle2();
		vbaProject.ObjectHandle = num.ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(vbaProject.XdataContainer);
		GetHelpReader().ReadHeaderExtras();
		vbaProject.Numreactors = ReadInt();
		GetHelpReader().ReadHeaderData();
		vbaProject.StorageFlag = GetHelpReader().ReadFlagValue();
		vbaProject.BytesNumber = ReadInt();
		ReadTail();
	}

	public override void ReadExtraData(EntityCollection dictionary)
	{
		foreach (HandleEntry item in GetRecords())
		{
			long handle = ComputeRelativeHandle(item);
			DwgObjectReader owner = dictionary.FindByHandle(handle);
			// The loop stops at the first resolved owner. If the soft owner is already set,
			// nothing is assigned.
			if (owner != null && !vbaProject.IsSoftOwnerSet)
			{
				vbaProject.SoftOwner = owner.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
				break;
			}
		}
	}

	public override void ReadCommonData(CadDocument2 buffer)
	{
		buffer.GetObjectTable().Add(vbaProject);
	}

	protected List<HandleEntry> GetRecords()
	{
		return records;
	}

	protected void SetRecords(List<HandleEntry> value)
	{
		records = value;
	}

	protected override void ReadTail()
	{
		// The final 24 bytes are excluded from the reference list.
		while (GetPosition() < GetStream().GetLength() - 24)
		{
			GetRecords().Add(ReadObjectRef());
		}
	}
}
