/*
 * Maps each kind of DWG object to a reader or writer bound to a freshly created CAD object and the
 * shared DimensionData. Each call builds a new target object, so readers never share one. Most
 * readers receive the caller's objectType unchanged, but the block, UCS and view control readers
 * are always given a fixed control type.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class ObjectReaderFactory : DwgFileReader
{
	public override SectionedRecord2 CreateNonEntityObjectReader(DimensionData data)
	{
		return new FlagRule(data);
	}

	public override DwgObjectReader CreateBlockControlReader(AcDbObjectType objectType, DimensionData data)
	{
		// The objectType argument is not passed on, and the reader is always tagged
		// BLOCK_CONTROL_OBJ whatever the caller supplies.
		return new BlockControlReader2(new CadBlockTableObject(), AcDbObjectType.BLOCK_CONTROL_OBJ, data);
	}

	public override DwgObjectReader CreateAcadTableReader(AcDbObjectType objectType, DimensionData data)
	{
		return new SimpleTableReader(new CadTableEntity(), objectType, data);
	}

	public override DwgObjectReader CreateImageDataObjectReader(AcDbObjectType objectType, DimensionData data)
	{
		return new ImageHeaderReader3(new CadRasterImageData(), objectType, data);
	}

	public override DwgObjectReader CreateUCSControlReader(AcDbObjectType objectType, DimensionData data)
	{
		// This always uses UCS_CONTROL_OBJ, whatever objectType the caller passes.
		return new VisibilityChecker(new CadUcsTableObject(), AcDbObjectType.UCS_CONTROL_OBJ, data);
	}

	public override DwgObjectReader CreateViewControlReader(AcDbObjectType objectType, DimensionData data)
	{
		// Both this method and CreateViewReader build a CadViewTableObject, but they wrap it in
		// different readers. This one always uses VIEW_CONTROL_OBJ.
		return new StepExecutor(new CadViewTableObject(), AcDbObjectType.VIEW_CONTROL_OBJ, data);
	}

	public override DwgObjectReader CreateSplineReader(AcDbObjectType objectType, DimensionData data)
	{
		return new SplineScenarioHandler(new CadSpline(), objectType, data);
	}

	public override CadHeaderReader CreateHeaderReader(byte[] bytes, CadDocument2 document, DimensionData data)
	{
		// The header reader receives the raw header bytes together with the document it fills.
		return new Cad160HeaderSpec(bytes, document, data);
	}

	public override OwnedObjectBase CreateAcDbHelpReader(BitStreamReader reader)
	{
		// The help reader and writer wrap the stream reader or object writer they are given,
		// rather than a new CAD object.
		return new ReadinessChecker(reader);
	}

	public override CadParameterSink CreateAcDbHelpWriter(CadObjectWriter writer)
	{
		return new PltSetFlagCommand(writer);
	}

	public override DwgObjectReader CreateLTypeReader(AcDbObjectType objectType, DimensionData data)
	{
		return new ShortValueReader(new CadLineTypeTableObject(), objectType, data);
	}

	public override CadMLeaderWrapper CreateMLeaderReader(AcDbObjectType objectType, DimensionData data)
	{
		return new LeaderExtendedTextApplier(new CadMLeader(), objectType, data);
	}

	public override MLeaderStyleHandler CreateMLeaderStyleReader(AcDbObjectType objectType, DimensionData data)
	{
		return new MLeaderStyleSetup(new CadMLeaderStyleObject(), objectType, data);
	}

	public override DwgObjectReader CreateSolid3DReader(AcDbObjectType objectType, DimensionData data)
	{
		return new TrailerBlockWriter(new Cad3DSolid(), objectType, data);
	}

	public override DwgObjectReader CreateViewReader(AcDbObjectType objectType, DimensionData data)
	{
		return new ShortValueReader2(new CadViewTableObject(), objectType, data);
	}

	public override DwgObjectReader CreateXRecordReader(AcDbObjectType objectType, DimensionData data)
	{
		return new BooleanFlagHandler(new CadXRecord(), objectType, data);
	}
}
