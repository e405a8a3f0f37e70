/*
 * Supplies the concrete objects a CadEntityFactory hands out: a CadStreamReader over the wrapped
 * stream, a BinaryValueWriter around a CadObjectWriter, and one CadObjectRecord3 per kind of
 * table, dictionary, entity or settings object. Every record method takes the same three inputs, a
 * BitWriter5, the object and a DimensionData, and forwards them to a single constructor. None of
 * them inspects the object, so which record type is built depends only on which override the
 * caller invokes. The class declares no fields; CreateReader draws its stream and context from
 * what the base provides.
 */
using System.IO;
using ZenviNor.Cad.Bitmap;
using ZenviNor.Common;
using ZenviNor.Export;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Database;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.Interfaces;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.CadObjects.MultiLeader;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.Dwg.Classes;
using ZenviNor.FileFormats.Cad.Dwg.Data;
using ZenviNor.FileFormats.Cad.Dwg.Dbx;
using ZenviNor.FileFormats.Dxf.Sections.ObjectSection;
using ZenviNor.ImageOptions;
using ZenviNor.Internal;
using ZenviNor.MathClasses;
using ZenviNor.Sources;
using Aspose.Cad.FileFormats.Cad.Dwg.Dbx.Data;

internal sealed class CadObjectWriterFactory2 : CadEntityFactory
{
	/// <summary>
	/// Builds a new CadStreamReader on each call from the inherited wrappedStream, GetEldeTix() and
	/// readContext; wrappedStream is cast to Stream, so anything else stored there makes the cast
	/// throw InvalidCastException.
	/// </summary>
	public override CadHeaderReader3 CreateReader()
	{
		CadObjectWriterFactory2 factory = this;
		Stream stream = (Stream)factory.wrappedStream;
		EldeTix eldeTix = factory.GetEldeTix();
		CadObjectWriterFactory2 owner = factory;
		return new CadStreamReader(stream, eldeTix, owner.readContext);
	}

	/// <summary>
	/// Wraps the given CadObjectWriter in a new BinaryValueWriter and returns it only as a
	/// CadParameterSink.
	/// </summary>
	public override CadParameterSink CreateSource(CadObjectWriter src)
	{
		CadObjectWriter src2 = src;
		return new BinaryValueWriter(src2);
	}

	/// <summary>
	/// From here on, each method passes its BitWriter5, the object and its DimensionData straight
	/// to one record constructor and returns the result as CadObjectRecord3; the object is never
	/// examined here, so a null object reaches the constructor unchanged.
	/// </summary>
	public override CadObjectRecord3 CreateAppIdBlock(BitWriter5 dbxDocument, CadAppIdTableObject dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadAppIdTableObject dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new AppIdTableWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// Takes the same CadBlockTableObject type as __nb5d6dafe5b2f2d32567a83fd, which builds a
	/// PreviewWriter instead, so the record type follows from which of the two is called.
	/// </summary>
	public override CadObjectRecord3 CreateBlockControl(BitWriter5 dbxDocument, CadBlockTableObject dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadBlockTableObject dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new BlockTableWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// Builds a PreviewWriter from a block table object; CreateBlockControl builds a
	/// BlockTableWriter from the same type.
	/// </summary>
	public override CadObjectRecord3 __nb5d6dafe5b2f2d32567a83fd(BitWriter5 dbxDocument, CadBlockTableObject dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadBlockTableObject dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new PreviewWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// Builds a ControlBase; CreateDimStyleTable takes the same CadDimensionStyleTable and builds a
	/// DimStyleReader, so the two methods are not interchangeable.
	/// </summary>
	public override CadObjectRecord3 CreateDimStyleBlockTable(BitWriter5 dbxDocument, CadDimensionStyleTable dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadDimensionStyleTable dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new ControlBase(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// Layouts, line type tables, MLine styles and placeholders each get one fixed record class:
	/// LayoutWriter4, LineTypeWriter, MLineStyleRecord and ObjectReactorsHandler.
	/// </summary>
	public override CadObjectRecord3 CreateLayout(BitWriter5 dbxDocument, CadLayout dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadLayout dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new LayoutWriter4(dbxDocument2, dbObject2, objectMapperV2);
	}

	public override CadObjectRecord3 CreateLineTypeControl(BitWriter5 dbxDocument, CadLineTypeTableObject dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadLineTypeTableObject dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new LineTypeWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	public override CadObjectRecord3 CreateMLineStyle(BitWriter5 dbxDocument, CadMLineStyleObject dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadMLineStyleObject dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new MLineStyleRecord(dbxDocument2, dbObject2, objectMapperV2);
	}

	public override CadObjectRecord3 CreatePlaceholder(BitWriter5 dbxDocument, CadPlaceholderObject dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadPlaceholderObject dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new ObjectReactorsHandler(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// Three dictionary kinds each get their own record: CadDictionary a CloningFlagsWriter,
	/// CadDictionaryVar a DictionaryVarObject2, and CadDictionaryWithDefault, via
	/// __nd83913ebfed86653dd9956b7, an ObjectFlagsWriter.
	/// </summary>
	public override CadObjectRecord3 CreateDictionary(BitWriter5 dbxDocument, CadDictionary dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadDictionary dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new CloningFlagsWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	public override CadObjectRecord3 CreateDictionaryVar(BitWriter5 dbxDocument, CadDictionaryVar dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadDictionaryVar dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new DictionaryVarObject2(dbxDocument2, dbObject2, objectMapperV2);
	}

	public override CadObjectRecord3 __nd83913ebfed86653dd9956b7(BitWriter5 dbxDocument, CadDictionaryWithDefault dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadDictionaryWithDefault dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new ObjectFlagsWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// Layer tables map to FilterRuleBase.
	/// </summary>
	public override CadObjectRecord3 CreateLayerControl(BitWriter5 dbxDocument, CadLayerTable dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadLayerTable dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new FilterRuleBase(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// MText maps to LineSpacingWriter.
	/// </summary>
	public override CadObjectRecord3 CreateMText(BitWriter5 dbxDocument, CadMText dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadMText dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new LineSpacingWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// A SortEntsTableObject2 input yields a SortEntsTableObject record, a different class despite
	/// the similar name.
	/// </summary>
	public override CadObjectRecord3 __n2a3abfe3f3c69ec8dec4a6fb(BitWriter5 dbxDocument, SortEntsTableObject2 dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		SortEntsTableObject2 dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new SortEntsTableObject(dbxDocument2, dbObject2, objectMapperV2);
	}

	public override CadObjectRecord3 CreateStyleControl(BitWriter5 dbxDocument, CadStyleTableObject dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadStyleTableObject dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new StyleTableWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// An XRecord is built as a DuplicateCloningFlagWriter.
	/// </summary>
	public override CadObjectRecord3 CreateXRecord(BitWriter5 dbxDocument, CadXRecord dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadXRecord dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new DuplicateCloningFlagWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	public override CadObjectRecord3 CreateDimStyleTable(BitWriter5 dbxDocument, CadDimensionStyleTable dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadDimensionStyleTable dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new DimStyleReader(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// CreateUcsControl and CreateUcs both take a CadUcsTableObject but build a PltStateCommand and
	/// a UcsDataWriter respectively, so the method called picks the record.
	/// </summary>
	public override CadObjectRecord3 CreateUcsControl(BitWriter5 dbxDocument, CadUcsTableObject dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadUcsTableObject dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new PltStateCommand(dbxDocument2, dbObject2, objectMapperV2);
	}

	public override CadObjectRecord3 CreateUcs(BitWriter5 dbxDocument, CadUcsTableObject dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadUcsTableObject dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new UcsDataWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// Vport and view tables each get their own table record, while a single CadViewport gets a
	/// ViewportDataWriter in CreateViewport.
	/// </summary>
	public override CadObjectRecord3 CreateVportControl(BitWriter5 dbxDocument, CadVportTableObject dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadVportTableObject dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new VportTableWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	public override CadObjectRecord3 CreateViewControl(BitWriter5 dbxDocument, CadViewTableObject dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadViewTableObject dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new ViewTableWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	public override CadObjectRecord3 CreateViewport(BitWriter5 dbxDocument, CadViewport dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadViewport dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new ViewportDataWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// A CadHatch gets a HatchObjectWriter.
	/// </summary>
	public override CadObjectRecord3 CreateHatch(BitWriter5 dbxDocument, CadHatch dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadHatch dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new HatchObjectWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// Same CadInsertObject input as __n42760316431bbac0f4555437, but this builds a ScaleWriter2
	/// and is the only method here that adds an argument, the fixed AcDbObjectType.INSERT.
	/// </summary>
	public override CadObjectRecord3 __n0b8179e4f1a3649fdde3c37c(BitWriter5 dbxDocument, CadInsertObject dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadInsertObject dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new ScaleWriter2(dbxDocument2, dbObject2, objectMapperV2, AcDbObjectType.INSERT);
	}

	/// <summary>
	/// Builds a RecordFinalizer from the insert, with no type tag added.
	/// </summary>
	public override CadObjectRecord3 __n42760316431bbac0f4555437(BitWriter5 dbxDocument, CadInsertObject dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadInsertObject dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new RecordFinalizer(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// The four polyline kinds are separate input types (CadPolyline, CadPolyline3D,
	/// CadPolyFaceMesh, CadPolygonMesh), each mapped to its own record class by its own method.
	/// </summary>
	public override CadObjectRecord3 CreatePolyline2D(BitWriter5 dbxDocument, CadPolyline dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadPolyline dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new Polyline2DEntity(dbxDocument2, dbObject2, objectMapperV2);
	}

	public override CadObjectRecord3 CreatePolyline3D(BitWriter5 dbxDocument, CadPolyline3D dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadPolyline3D dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new Polyline3DEntity(dbxDocument2, dbObject2, objectMapperV2);
	}

	public override CadObjectRecord3 CreatePolyFaceMesh(BitWriter5 dbxDocument, CadPolyFaceMesh dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadPolyFaceMesh dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new PolyFaceMeshWriter(dbxDocument2, dbObject2, objectMapperV2);
	}

	public override CadObjectRecord3 CreatePolygonMesh(BitWriter5 dbxDocument, CadPolygonMesh dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadPolygonMesh dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new PolygonMeshReader(dbxDocument2, dbObject2, objectMapperV2);
	}

	/// <summary>
	/// Plot settings get a PlotSettingsWriter; like every mapping here, a new record is built on
	/// each call.
	/// </summary>
	public override CadObjectRecord3 CreatePlotSettings(BitWriter5 dbxDocument, CadPlotSettings dbObject, DimensionData objectMapperV)
	{
		BitWriter5 dbxDocument2 = dbxDocument;
		CadPlotSettings dbObject2 = dbObject;
		DimensionData objectMapperV2 = objectMapperV;
		return new PlotSettingsWriter(dbxDocument2, dbObject2, objectMapperV2);
	}
}
