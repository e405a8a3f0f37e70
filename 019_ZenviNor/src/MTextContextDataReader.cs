/// <summary>
/// Reads an MText object context data record from a DWG stream into the supplied
/// CadAcDbMTextObjectContextData, storing handles as uppercase hex strings. ReadBody consumes
/// fields in fixed stream order, reading one colour without keeping it, and then calls ReadColumns
/// and ReadTail. ReadColumns stops after a zero count and reads ColumnType heights only when the
/// background flag is 0 and the count is exactly 2. ReadTail does nothing when within the last 24
/// bytes. Otherwise it reads the soft owner, one handle per reactor, the hard owner only when the
/// stored bit was false, then the scale handle. ReadCommonData adds the record to the document's
/// object table.
/// </summary>
internal class MTextContextDataReader : DwgObjectReader
{
	protected readonly ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbMTextObjectContextData ContextData;

	private bool _hardOwner;

	public MTextContextDataReader(ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbMTextObjectContextData contextData, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objType, DimensionData data) : base(contextData, objType, data)
	{
		ContextData = contextData;
	}

	public override void ReadBody()
	{
		long num;
		ContextData.ObjectHandle = (num = GetHandle2()).ToString("X");
		ReadExtendedData(ContextData.XdataContainer);
		GetHelpReader().ReadCmColor();
		ContextData.Numreactors = ReadInt();
		_hardOwner = GetHelpReader().ReadBit();
		ContextData.StorageFlag = GetHelpReader().ReadStorageFlag();
		ContextData.OverrideFlags = ReadShort();
		ContextData.IsFlagSet = ReadBit();
		ContextData.ContextFlag = (short)ReadInt();
		Read3DPointInto(ContextData.Position);
		Read3DPointInto(ContextData.XAxisDirection);
		ContextData.Height = ReadDoubleField();
		ContextData.Width = ReadDoubleField();
		ContextData.LineSpacing = ReadDoubleField();
		ContextData.Extent = ReadDoubleField();
		ReadColumns();
		ReadTail();
	}

	public override void ReadCommonData(CadDocument2 document)
	{
		CadObjectList objects = document.GetObjectTable();
		objects.Add(ContextData);
	}

	protected override void ReadTail()
	{
		if (GetPosition() > GetStream().GetLength() - 24L)
		{
			return;
		}
		long num;
		ContextData.SoftOwner = (num = ComputeRelativeHandle(ReadObjectRef())).ToString("X");
		for (int i = 0; i < ContextData.Numreactors; i++)
		{
			ContextData.Reactors.Add((num = ComputeRelativeHandle(ReadObjectRef())).ToString("X"));
		}
		if (!_hardOwner)
		{
			ContextData.HardOwner = (num = ComputeRelativeHandle(ReadObjectRef())).ToString("X");
		}
		ContextData.ScaleName = (num = ComputeRelativeHandle(ReadObjectRef())).ToString("X");
	}

	private void ReadColumns()
	{
		ContextData.ColumnCount = (short)ReadInt();
		if (ContextData.ColumnCount == 0)
		{
			return;
		}
		ContextData.ColumnType = (short)ReadInt();
		ContextData.ColumnWidth = ReadDoubleField();
		ContextData.ColumnGutter = ReadDoubleField();
		ContextData.BackgroundFlags = ((ReadBit() ? ((short)1) : ((short)0)));
		ContextData.FillStyle = ((ReadBit() ? ((short)1) : ((short)0)));
		if (ContextData.BackgroundFlags == 1 || ContextData.ColumnCount != 2)
		{
			return;
		}
		for (int i = 0; i < ContextData.ColumnType; i++)
		{
			ContextData.GetColumnHeights().Add(ReadDoubleField());
		}
	}
}
