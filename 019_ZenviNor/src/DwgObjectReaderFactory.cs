/*
 * Builds the reader for each kind of drawing object and runs the top-level load of a stream into a
 * document. The first constructor in the process fills a static table that maps each
 * AcDbObjectType to a creator method. Create looks a type up in that table and calls the method of
 * the same name on the current instance by reflection, so a subclass returned by CreateFactory has
 * its own overrides used. Nearly every creator pairs a newly built model object with a reader
 * class and passes on the type and the shared DimensionData. ReadDwg parses the stream, processes
 * entities, then reads optional named sections, and wraps any failure in a single exception. The
 * other virtual methods supply lower-level readers and writers so that subclasses can replace
 * them.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using ZenviNor.FileFormats.Cad.CadObjects.Assoc;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Background;
using ZenviNor.FileFormats.Cad.CadObjects.DimAssoc;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.Field;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// The class is not sealed, and its creators are virtual. Subclasses chosen by CreateFactory can
/// therefore change the reader built for any object type and still share the lookup table and the
/// reflective dispatch in Create.
/// </summary>
internal class DwgObjectReaderFactory
{
	public DwgObjectReaderFactory()
	{
		// The table is static and shared by every factory instance and subclass, so it is filled
		// only by the first construction in the process. The check outside the lock skips locking
		// on every later construction. The second check inside the lock stops two threads that
		// both saw the table unfilled from adding duplicate keys, which would make Hashtable.Add
		// throw ArgumentException.
		if (!readerCreatorsFilled)
		{
			// The lock is taken on the static readonly table itself, so every instance and every
			// subclass locks the same object. Only one thread at a time can be inside the filling
			// block.
			lock (readerCreators)
			{
				// The fill condition is an empty table, not the flag. Once any entry exists, later
				// constructors that reach this point add nothing, whatever the flag says.
				if (readerCreators.Count == 0)
				{
					// Each delegate is bound to this first instance, which may belong to any
					// subclass. Create later takes only the delegate's method name and resolves it
					// against the instance that calls Create. The object that filled the table
					// therefore does not decide whose overrides run.
					readerCreators.Add(AcDbObjectType.TEXT, new ObjectFactory7(CreateTextReader));
					readerCreators.Add(AcDbObjectType.MTEXT, new ObjectFactory7(CreateMTextReader));
					readerCreators.Add(AcDbObjectType.ATTDEF, new ObjectFactory7(CreateAttDefReader));
					readerCreators.Add(AcDbObjectType.ATTRIB, new ObjectFactory7(CreateAttribReader));
					readerCreators.Add(AcDbObjectType.ARC, new ObjectFactory7(CreateArcReader));
					readerCreators.Add(AcDbObjectType.ELLIPSE, new ObjectFactory7(CreateEllipseReader));
					readerCreators.Add(AcDbObjectType.HATCH, new ObjectFactory7(CreateHatchReader));
					readerCreators.Add(AcDbObjectType.IMAGE, new ObjectFactory7(CreateImageReader));
					readerCreators.Add(AcDbObjectType.EMBEDDEDIMAGE, new ObjectFactory7(CreateEmbeddedImageReader));
					readerCreators.Add(AcDbObjectType.POINT, new ObjectFactory7(CreatePointReader));
					readerCreators.Add(AcDbObjectType.FACE3D, new ObjectFactory7(CreateFace3dReader));
					readerCreators.Add(AcDbObjectType.VERTEX_2D, new ObjectFactory7(CreateVertex2dReader));
					readerCreators.Add(AcDbObjectType.VERTEX_3D, new ObjectFactory7(CreateVertex3dReader));
					readerCreators.Add(AcDbObjectType.VERTEX_MESH, new ObjectFactory7(CreateVertexMeshReader));
					readerCreators.Add(AcDbObjectType.VERTEX_PFACE, new ObjectFactory7(CreateVertexPfaceReader));
					// The VERTEX_PFACE_FACE key goes to the face record creator, not to a vertex
					// creator. The key name and the method name do not line up here, and Create
					// dispatches by the method name.
					readerCreators.Add(AcDbObjectType.VERTEX_PFACE_FACE, new ObjectFactory7(CreateFaceRecordReader));
					// The R11 common keys (vertex here, polyline and dimension below) are
					// registered, but their creators in this class return null. Create hands that
					// null back unless a subclass overrides these methods.
					readerCreators.Add(AcDbObjectType.R11_COMMON_VERTEX, new ObjectFactory7(CreateR11CommonVertexReader));
					readerCreators.Add(AcDbObjectType.POLYLINE_PFACE, new ObjectFactory7(CreatePolyFaceMeshReader));
					readerCreators.Add(AcDbObjectType.POLYLINE_MESH, new ObjectFactory7(CreatePolygonMeshReader));
					readerCreators.Add(AcDbObjectType.POLYLINE_2D, new ObjectFactory7(CreatePolylineReader));
					readerCreators.Add(AcDbObjectType.POLYLINE_3D, new ObjectFactory7(CreatePolyline3DReader));
					readerCreators.Add(AcDbObjectType.R11_COMMON_POLYLINE, new ObjectFactory7(CreateR11CommonPolylineReader));
					readerCreators.Add(AcDbObjectType.MESH, new ObjectFactory7(CreateMeshReader));
					readerCreators.Add(AcDbObjectType.LWPOLYLINE, new ObjectFactory7(CreateLwPolylineReader));
					// The leader, multileader and multileader style creators declare narrower
					// return types than DwgObjectReader. Create still casts whatever comes back to
					// DwgObjectReader.
					readerCreators.Add(AcDbObjectType.LEADER, new ObjectFactory7(CreateLeaderReader));
					readerCreators.Add(AcDbObjectType.MLEADER, new ObjectFactory7(CreateMLeaderReader));
					readerCreators.Add(AcDbObjectType.MLEADERSTYLE, new ObjectFactory7(CreateMLeaderStyleReader));
					readerCreators.Add(AcDbObjectType.RAY, new ObjectFactory7(CreateRayReader));
					readerCreators.Add(AcDbObjectType.CIRCLE, new ObjectFactory7(CreateCircleReader));
					readerCreators.Add(AcDbObjectType.SOLID3D, new ObjectFactory7(CreateSolid3DReader));
					readerCreators.Add(AcDbObjectType.ACSH_BOX_CLASS, new ObjectFactory7(CreateAcshBoxClassReader));
					readerCreators.Add(AcDbObjectType.ACSH_CONE_CLASS, new ObjectFactory7(CreateAcshConeClassReader));
					readerCreators.Add(AcDbObjectType.ACSH_CYLINDER_CLASS, new ObjectFactory7(CreateAcshCylinderClassReader));
					readerCreators.Add(AcDbObjectType.ACSH_PYRAMID_CLASS, new ObjectFactory7(CreateAcshPyramidClassReader));
					readerCreators.Add(AcDbObjectType.ACSH_SPHERE_CLASS, new ObjectFactory7(CreateAcshSphereClassReader));
					readerCreators.Add(AcDbObjectType.ACSH_TORUS_CLASS, new ObjectFactory7(CreateAcshTorusClassReader));
					readerCreators.Add(AcDbObjectType.ACSH_WEDGE_CLASS, new ObjectFactory7(CreateAcshWedgeClassReader));
					readerCreators.Add(AcDbObjectType.REGION, new ObjectFactory7(CreateRegionReader));
					readerCreators.Add(AcDbObjectType.ACAD_PROXY_ENTITY, new ObjectFactory7(CreateProxyReader));
					readerCreators.Add(AcDbObjectType.ACAD_PROXY_OBJECT, new ObjectFactory7(CreateProxyObjectReader));
					readerCreators.Add(AcDbObjectType.DIMENSION_ORDINATE, new ObjectFactory7(CreateDimensionOrdinateReader));
					readerCreators.Add(AcDbObjectType.DIMENSION_LINEAR, new ObjectFactory7(CreateDimensionLinearReader));
					readerCreators.Add(AcDbObjectType.DIMENSION_ALIGNED, new ObjectFactory7(CreateDimensionAlignedReader));
					readerCreators.Add(AcDbObjectType.DIMENSION_ANG_3Pt, new ObjectFactory7(CreateDimensionAng3PtReader));
					readerCreators.Add(AcDbObjectType.DIMENSION_ANG_2Ln, new ObjectFactory7(CreateDimensionAng2LnReader));
					readerCreators.Add(AcDbObjectType.DIMENSION_RADIUS, new ObjectFactory7(CreateDimensionRadiusReader));
					readerCreators.Add(AcDbObjectType.DIMENSION_DIAMETER, new ObjectFactory7(CreateDimensionDiameterReader));
					// ARC_DIMENSION is served by the arc-length creator, and
					// LARGE_RADIAL_DIMENSION on the next line by the jogged creator. To find the
					// reader for one of these types, follow the method name, not the key.
					readerCreators.Add(AcDbObjectType.ARC_DIMENSION, new ObjectFactory7(CreateDimensionArcLengthReader));
					readerCreators.Add(AcDbObjectType.LARGE_RADIAL_DIMENSION, new ObjectFactory7(CreateDimensionJoggedReader));
					readerCreators.Add(AcDbObjectType.R11_COMMON_DIMENSION, new ObjectFactory7(CreateR11CommonDimensionReader));
					readerCreators.Add(AcDbObjectType.DIMASSOC, new ObjectFactory7(CreateDimAssocReader));
					readerCreators.Add(AcDbObjectType.SEQEND, new ObjectFactory7(CreateSeqendReader));
					readerCreators.Add(AcDbObjectType.SHAPE, new ObjectFactory7(CreateShapeReader));
					readerCreators.Add(AcDbObjectType.SOLID, new ObjectFactory7(CreateSolidReader));
					readerCreators.Add(AcDbObjectType.SPLINE, new ObjectFactory7(CreateSplineReader));
					readerCreators.Add(AcDbObjectType.TOLERANCE, new ObjectFactory7(CreateToleranceReader));
					readerCreators.Add(AcDbObjectType.TRACE, new ObjectFactory7(CreateTraceReader));
					readerCreators.Add(AcDbObjectType.BLOCK_CONTROL, new ObjectFactory7(CreateBlockControlReader));
					readerCreators.Add(AcDbObjectType.BLOCK_HEADER, new ObjectFactory7(CreateBlockHeaderReader));
					readerCreators.Add(AcDbObjectType.BLOCK, new ObjectFactory7(CreateBlockReader));
					readerCreators.Add(AcDbObjectType.ENDBLK, new ObjectFactory7(CreateEndBlockReader));
					readerCreators.Add(AcDbObjectType.INSERT, new ObjectFactory7(CreateInsertReader));
					readerCreators.Add(AcDbObjectType.MINSERT, new ObjectFactory7(CreateMInsertReader));
					readerCreators.Add(AcDbObjectType.MLINE, new ObjectFactory7(CreateMLineReader));
					readerCreators.Add(AcDbObjectType.LINE, new ObjectFactory7(CreateLineReader));
					readerCreators.Add(AcDbObjectType.XLINE, new ObjectFactory7(CreateXLineReader));
					readerCreators.Add(AcDbObjectType.APPID, new ObjectFactory7(CreateAppIdReader));
					// The key named APPID_BLOCK maps to the AppId control creator. DIMSTYLE_BLOCK
					// below does the same for the dimension style control.
					readerCreators.Add(AcDbObjectType.APPID_BLOCK, new ObjectFactory7(CreateAppIdControlReader));
					readerCreators.Add(AcDbObjectType.STYLE_CONTROL, new ObjectFactory7(CreateStyleControlReader));
					readerCreators.Add(AcDbObjectType.STYLE, new ObjectFactory7(CreateStyleReader));
					readerCreators.Add(AcDbObjectType.DIMSTYLE, new ObjectFactory7(CreateDimStyleReader));
					readerCreators.Add(AcDbObjectType.DIMSTYLE_BLOCK, new ObjectFactory7(CreateDimstyleControlReader));
					readerCreators.Add(AcDbObjectType.UCS, new ObjectFactory7(CreateUcsReader));
					readerCreators.Add(AcDbObjectType.UCS_CONTROL, new ObjectFactory7(CreateUCSControlReader));
					readerCreators.Add(AcDbObjectType.LTYPE, new ObjectFactory7(CreateLTypeReader));
					readerCreators.Add(AcDbObjectType.LTYPE_CONTROL, new ObjectFactory7(CreateLinetypeControlReader));
					readerCreators.Add(AcDbObjectType.MLINESTYLE, new ObjectFactory7(CreateMLineStyleReader));
					readerCreators.Add(AcDbObjectType.OLE2FRAME, new ObjectFactory7(CreateOLE2FACEReader));
					// ACDBPLACEHOLDER and PLACEHOLDER share one creator, so both types get the
					// same reader class around a CadPlaceholderObject. Only the type passed on
					// tells the two apart.
					readerCreators.Add(AcDbObjectType.ACDBPLACEHOLDER, new ObjectFactory7(CreateAcDbPlaceholderReader));
					readerCreators.Add(AcDbObjectType.PLACEHOLDER, new ObjectFactory7(CreateAcDbPlaceholderReader));
					readerCreators.Add(AcDbObjectType.LAYER, new ObjectFactory7(CreateLayerReader));
					readerCreators.Add(AcDbObjectType.LAYER_CONTROL, new ObjectFactory7(CreateLayerControlReader));
					readerCreators.Add(AcDbObjectType.VIEWPORT, new ObjectFactory7(CreateViewPortReader));
					// VP_ENT_HDR has its own creator. That creator builds on the same CadViewport
					// model as VIEWPORT, but wraps it in a different reader class.
					readerCreators.Add(AcDbObjectType.VP_ENT_HDR, new ObjectFactory7(CreateViewPortHeaderReader));
					readerCreators.Add(AcDbObjectType.VPORT, new ObjectFactory7(CreateVPortReader));
					readerCreators.Add(AcDbObjectType.VPORT_CONTROL, new ObjectFactory7(CreateVportControlReader));
					readerCreators.Add(AcDbObjectType.VIEW, new ObjectFactory7(CreateViewReader));
					readerCreators.Add(AcDbObjectType.VIEW_CONTROL, new ObjectFactory7(CreateViewControlReader));
					readerCreators.Add(AcDbObjectType.LAYOUT, new ObjectFactory7(CreateLayoutReader));
					readerCreators.Add(AcDbObjectType.DICTIONARY, new ObjectFactory7(CreateDictionaryReader));
					readerCreators.Add(AcDbObjectType.DICTIONARYVAR, new ObjectFactory7(CreateDictionaryVarReader));
					readerCreators.Add(AcDbObjectType.SORTENTSTABLE, new ObjectFactory7(CreateSortEntsTableReader));
					readerCreators.Add(AcDbObjectType.ACAD_TABLE, new ObjectFactory7(CreateAcadTableReader));
					readerCreators.Add(AcDbObjectType.DGNUNDERLAY, new ObjectFactory7(CreateDgnUnderlayReader));
					readerCreators.Add(AcDbObjectType.DGNDEFINITION, new ObjectFactory7(CreateDgnDefinitionReader));
					readerCreators.Add(AcDbObjectType.DWFUNDERLAY, new ObjectFactory7(CreateDwfUnderlayReader));
					readerCreators.Add(AcDbObjectType.DWFDEFINITION, new ObjectFactory7(CreateDwfDefinitionReader));
					readerCreators.Add(AcDbObjectType.PDFUNDERLAY, new ObjectFactory7(CreatePdfUnderlayReader));
					readerCreators.Add(AcDbObjectType.PDFDEFINITION, new ObjectFactory7(CreatePdfDefinitionReader));
					readerCreators.Add(AcDbObjectType.XRECORD, new ObjectFactory7(CreateXRecordReader));
					// The HISTORY key is served by the Acsh history class creator, not by a
					// creator with a matching name.
					readerCreators.Add(AcDbObjectType.HISTORY, new ObjectFactory7(CreateAcshHistoryClassReader));
					readerCreators.Add(AcDbObjectType.IMAGEDEF, new ObjectFactory7(CreateImageDefObjectReader));
					readerCreators.Add(AcDbObjectType.IMAGEDEFREACTOR, new ObjectFactory7(CreateImageDefReactorObjectReader));
					readerCreators.Add(AcDbObjectType.IMAGEDATA, new ObjectFactory7(CreateImageDataObjectReader));
					readerCreators.Add(AcDbObjectType.RASTERVARIABLES, new ObjectFactory7(CreateRasterVariablesReader));
					readerCreators.Add(AcDbObjectType.WIPEOUT, new ObjectFactory7(CreateWipeoutReader));
					readerCreators.Add(AcDbObjectType.VISUALSTYLE, new ObjectFactory7(CreateVisualStyleReader));
					readerCreators.Add(AcDbObjectType.PLANESURFACE, new ObjectFactory7(CreatePlaneSurfaceReader));
					readerCreators.Add(AcDbObjectType.EXTRUDEDSURFACE, new ObjectFactory7(CreateExtrudedSurfaceReader));
					readerCreators.Add(AcDbObjectType.LOFTEDSURFACE, new ObjectFactory7(CreateLoftedSurfaceReader));
					readerCreators.Add(AcDbObjectType.REVOLVEDSURFACE, new ObjectFactory7(CreateRevolvedSurfaceReader));
					readerCreators.Add(AcDbObjectType.SWEPTSURFACE, new ObjectFactory7(CreateSweptSurfaceReader));
					readerCreators.Add(AcDbObjectType.SPATIAL_FILTER, new ObjectFactory7(CreateSpatialFilterReader));
					readerCreators.Add(AcDbObjectType.DICTIONARYWDFLT, new ObjectFactory7(CreateAcDbDictionaryWdfltReader));
					readerCreators.Add(AcDbObjectType.DBCOLOR, new ObjectFactory7(CreateColorReader));
					readerCreators.Add(AcDbObjectType.SCALE, new ObjectFactory7(CreateScaleReader));
					readerCreators.Add(AcDbObjectType.MATERIAL, new ObjectFactory7(CreateMaterialReader));
					readerCreators.Add(AcDbObjectType.SECTIONVIEWSTYLE, new ObjectFactory7(CreateSectionViewStyleReader));
					readerCreators.Add(AcDbObjectType.DETAILVIEWSTYLE, new ObjectFactory7(CreateDetailViewStyleReader));
					// The plural TABLESTYLES key maps to CreateTableStyleReader.
					readerCreators.Add(AcDbObjectType.TABLESTYLES, new ObjectFactory7(CreateTableStyleReader));
					readerCreators.Add(AcDbObjectType.AECIDBIMAGEDEF, new ObjectFactory7(CreateAeciDbImageDefObjectReader));
					readerCreators.Add(AcDbObjectType.RAPIDRTRENDERSETTINGS, new ObjectFactory7(CreateRapidRtRenderSettingsReader));
					readerCreators.Add(AcDbObjectType.WIPEOUTVARIABLE, new ObjectFactory7(CreateWipeoutVariablesReader));
					readerCreators.Add(AcDbObjectType.ACDBPERSSUBENTMANAGER, new ObjectFactory7(CreatePersSubentManagerReader));
					readerCreators.Add(AcDbObjectType.ACDBASSOCPERSSUBENTMANAGER, new ObjectFactory7(CreateAssocPersSubentManagerReader));
					readerCreators.Add(AcDbObjectType.ACAD_EVALUATION_GRAPH, new ObjectFactory7(CreateAcadEvaluationGraphReader));
					// The ACIDBLOCKREFERENCE key maps to CreateAcDbBlockReferenceReader. That
					// creator builds a CadAcidBlockReferenceEntity model.
					readerCreators.Add(AcDbObjectType.ACIDBLOCKREFERENCE, new ObjectFactory7(CreateAcDbBlockReferenceReader));
					readerCreators.Add(AcDbObjectType.FIELDLIST, new ObjectFactory7(CreateFieldListReader));
					readerCreators.Add(AcDbObjectType.FIELD, new ObjectFactory7(CreateFieldReader));
					readerCreators.Add(AcDbObjectType.SOLID_BACKGROUND, new ObjectFactory7(CreateSolidBackgroundReader));
					readerCreators.Add(AcDbObjectType.GRADIENT_BACKGROUND, new ObjectFactory7(CreateGradientBackgroundReader));
					readerCreators.Add(AcDbObjectType.SKYLIGHT_BACKGROUND, new ObjectFactory7(CreateSkyLightBackgroundReader));
					readerCreators.Add(AcDbObjectType.VBA_PROJECT, new ObjectFactory7(CreateVbaProjectReader));
					readerCreators.Add(AcDbObjectType.TABLECONTENT, new ObjectFactory7(CreateTableContentReader));
					readerCreators.Add(AcDbObjectType.VLO_VL, new ObjectFactory7(CreateVloVlObjectReader));
					readerCreators.Add(AcDbObjectType.GROUP, new ObjectFactory7(CreateGroupReader));
					readerCreators.Add(AcDbObjectType.ACDBASSOCVARIABLE, new ObjectFactory7(CreateAssocVariableReader));
					readerCreators.Add(AcDbObjectType.ACDBASSOCDEPENDENCY, new ObjectFactory7(CreateAssocDependencyReader));
					readerCreators.Add(AcDbObjectType.ACDBASSOCVALUEDEPENDENCY, new ObjectFactory7(CreateAssocValueDependencyReader));
					readerCreators.Add(AcDbObjectType.ACDBASSOCGEOMDEPENDENCY, new ObjectFactory7(CreateAssocGeomDependencyReader));
					readerCreators.Add(AcDbObjectType.ACDBASSOCNETWORK, new ObjectFactory7(CreateAssocNetworkReader));
					readerCreators.Add(AcDbObjectType.ACDBASSOC2DCONSTRAINTGROUP, new ObjectFactory7(CreateAssoc2dConstraintGroupReader));
					readerCreators.Add(AcDbObjectType.PLOTSETTINGS, new ObjectFactory7(CreatePlotSettingsReader));

					/* CadObjectContextData */
					readerCreators.Add(AcDbObjectType.ACDB_BLKREFOBJECTCONTEXTDATA_CLASS, new ObjectFactory7(CreateBlkRefObjectContextDataReader));
					readerCreators.Add(AcDbObjectType.ACDB_TEXTOBJECTCONTEXTDATA_CLASS, new ObjectFactory7(CreateTextObjectContextDataReader));
					readerCreators.Add(AcDbObjectType.ACDB_MTEXTATTRIBUTEOBJECTCONTEXTDATA_CLASS, new ObjectFactory7(CreateMTextAttributeObjectContextDataReader));
					readerCreators.Add(AcDbObjectType.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS, new ObjectFactory7(CreateMTextObjectContextDataReader));
					readerCreators.Add(AcDbObjectType.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS, new ObjectFactory7(CreateAlDimObjectContextDataReader));
					readerCreators.Add(AcDbObjectType.ACDB_ANGDIMOBJECTCONTEXTDATA_CLASS, new ObjectFactory7(CreateAngDimObjectContextDataReader));
					readerCreators.Add(AcDbObjectType.ACDB_LEADEROBJECTCONTEXTDATA_CLASS, new ObjectFactory7(CreateLeaderObjectContextDataReader));
					// This entry builds a new multileader context data object for each Create
					// call. CreateAcDbObjectContext further down instead wraps the context data a
					// CadMLeader already holds.
					readerCreators.Add(AcDbObjectType.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS, new ObjectFactory7(CreateMLeaderObjectContextDataReader));
					readerCreators.Add(AcDbObjectType.ACDB_HATCHSCALECONTEXTDATA_CLASS, new ObjectFactory7(CreateHatchScaleContextDataReader));
					readerCreators.Add(AcDbObjectType.ACDB_RADIMOBJECTCONTEXTDATA_CLASS, new ObjectFactory7(CreateRadDimObjectContextDataReader));
					readerCreators.Add(AcDbObjectType.ACDB_RADIMLRGOBJECTCONTEXTDATA_CLASS, new ObjectFactory7(CreateRadDimLrgObjectContextDataReader));
					readerCreators.Add(AcDbObjectType.ACDB_DMDIMOBJECTCONTEXTDATA_CLASS, new ObjectFactory7(CreateDmDimObjectContextDataReader));
					readerCreators.Add(AcDbObjectType.ACDB_ORDDIMOBJECTCONTEXTDATA_CLASS, new ObjectFactory7(CreateOrdDimObjectContextDataReader));
					readerCreators.Add(AcDbObjectType.ACDB_FCFOBJECTCONTEXTDATA_CLASS, new ObjectFactory7(CreateFcfObjectContextDataReader));
					// The flag is set only after every Add has finished. Because the field is
					// volatile, a thread that reads true outside the lock also sees the completed
					// table. If an Add throws part-way, the flag stays false while Count is
					// non-zero, so later constructors take the lock but add nothing.
					readerCreatorsFilled = true;
				}
			}
		}
	}

	/// <summary>
	/// Keys are boxed AcDbObjectType values and values are ObjectFactory7 delegates. The table is
	/// static, so one copy serves every instance and subclass. A new object type is reachable
	/// through Create only once it is added in the constructor above.
	/// </summary>
	private static readonly Hashtable readerCreators = new Hashtable();

	/// <summary>
	/// The field is volatile so that the unlocked check in the constructor always reads the current
	/// value. Without it, a thread could keep a stale false and take the lock needlessly.
	/// </summary>
	private static volatile bool readerCreatorsFilled;

	/// <summary>
	/// Chooses the factory class from the string returned by reader.GetLabel. The hash of the label
	/// picks a case, and an exact comparison with a resource string then confirms it. A different
	/// label that only shares the hash falls back to the base factory, as does any label that
	/// matches no case. Each call returns a new instance, but only the first construction in the
	/// process fills the shared table.
	/// </summary>
	public static DwgObjectReaderFactory CreateFactory(DimensionData reader)
	{
		string text = reader.GetLabel();
		// The outer switch has one explicit case. Every other hash value falls into its default
		// branch, which computes the same hash again and checks the remaining cases.
		switch (HashUtil.bgtq(text))
		{
			default:
				switch (HashUtil.bgtq(text))
				{
					default:
						return new DwgObjectReaderFactory();
					// This case, and two others below, return DwgReader, while several cases share
					// DwgReaderFactory2. Different labels can therefore select the same factory
					// class.
					case 2932394055u:
						if (!(text == ResourceStrings2.GetString(-923302077)))
						{
							return new DwgObjectReaderFactory();
						}
						return new DwgReader();
					case 2798320198u:
						if (!(text == ResourceStrings2.GetString(-923302297)))
						{
							return new DwgObjectReaderFactory();
						}
						return new DwgReaderFactory();
					case 2999798721u:
						if (!(text == ResourceStrings2.GetString(-923302275)))
						{
							return new DwgObjectReaderFactory();
						}
						// DwgObjectReaderFactory2 is one of the subclasses reachable here.
						// Whichever class is chosen, Create on it resolves creators against that
						// class, so its overrides are the ones that build readers.
						return new DwgObjectReaderFactory2();
					case 2831875436u:
						if (!(text == ResourceStrings2.GetString(-923298372)))
						{
							return new DwgObjectReaderFactory();
						}
						return new DwgReaderFactory2();
					case 2882208293u:
						if (!(text == ResourceStrings2.GetString(-923302058)))
						{
							return new DwgObjectReaderFactory();
						}
						return new DwgReader();
					case 2848653055u:
						if (!(text == ResourceStrings2.GetString(-923302609)))
						{
							return new DwgObjectReaderFactory();
						}
						return new DwgReaderFactory2();
					case 2815097817u:
						if (!(text == ResourceStrings2.GetString(-923302588)))
						{
							return new DwgObjectReaderFactory();
						}
						return new DwgReaderFactory2();
					case 3050131578u:
						if (!(text == ResourceStrings2.GetString(-923302336)))
						{
							return new DwgObjectReaderFactory();
						}
						return new DwgFileReader();
					case 3033353959u:
						if (!(text == ResourceStrings2.GetString(-923302317)))
						{
							return new DwgObjectReaderFactory();
						}
						return new ObjectReaderFactory();
					case 3117389149u:
						if (!(text == ResourceStrings2.GetString(-923302362)))
						{
							return new DwgObjectReaderFactory();
						}
						return new ProxyReaderFactory();
					case 2865430674u:
						if (!(text == ResourceStrings2.GetString(-923302055)))
						{
							return new DwgObjectReaderFactory();
						}
						return new DwgReader();
				}
			// For a label with this hash, the result is the base factory whether or not the string
			// comparison succeeds.
			case 3016429245u:
			{
				if (!(text == ResourceStrings2.GetString(-923302294)))
				{
					return new DwgObjectReaderFactory();
				}

				return new DwgObjectReaderFactory();
			}
		}
	}

	/// <summary>
	/// The raw number read from the file is cast straight to the enum with no range check. A number
	/// that has no enum member, or whose member is not in the table, misses the lookup and produces
	/// null.
	/// </summary>
	public DwgObjectReader Create(int fileObjectID, DimensionData reader)
	{
		return Create((AcDbObjectType)fileObjectID, reader);
	}

	/// <summary>
	/// Returns null when the type has no table entry, and also when the registered creator itself
	/// returns null. Callers must handle null in both cases.
	/// </summary>
	public DwgObjectReader Create(AcDbObjectType type, DimensionData reader)
	{
		DwgObjectReader result = null;
		AcDbObjectType key = type;
		// ContainsKey followed by the indexer does two lookups. Entries are only ever added, and
		// only in the constructor, so the key found here is still present on the next line.
		if (readerCreators.ContainsKey(key))
		{
			// From here on only the delegate's Method.Name is used. The delegate's target is
			// whatever instance first filled the table, possibly of another class, and it is never
			// called.
			ObjectFactory7 creator = (ObjectFactory7)readerCreators[key];
			// GetMethod looks the name up on the runtime type of this instance, and Invoke runs
			// the method on this instance with the type and the reader as its two arguments. An
			// override in a subclass therefore takes effect. Every creator in the table must keep
			// a unique public name, because GetMethod with a name alone throws
			// AmbiguousMatchException for overloads. An exception thrown inside a creator reaches
			// the caller wrapped in TargetInvocationException.
			result = (DwgObjectReader)GetType().GetMethod(creator.Method.Name).Invoke(this, new object[2]
			{
				key,
				reader
			});
		}
		return result;
	}

	/// <summary>
	/// Creates a new CadDbColor on every call, so two readers never share a model object. The type
	/// and the reader are passed on unchanged, which is the pattern most creators below follow.
	/// </summary>
	public virtual DwgObjectReader CreateColorReader(AcDbObjectType type, DimensionData reader)
	{
		ColorReader2 result = new ColorReader2(new CadDbColor(), type, reader);
		return result;
	}

	/// <summary>
	/// Virtual hook for the reader that walks the object stream. This class builds a RecordBuilder3
	/// from all five arguments in order. An override can change how objects are located without
	/// touching the per-type creators.
	/// </summary>
	public virtual RecordBuilder3 CreateAcDbObjectsReader(BitBuffer streamReader, AcDbObjectList initialOffset, DwgObjectList colpageIndex, IndexedEntityList parsed, DimensionData reader)
	{
		return new RecordBuilder3(streamReader, initialOffset, colpageIndex, parsed, reader);
	}

	/// <summary>
	/// The declared return type is BinaryRecord8, and this class builds a PageTableReader from the
	/// cached bytes. A subclass may return any other BinaryRecord8.
	/// </summary>
	public virtual BinaryRecord8 CreateAcDbClassesReader(byte[] cachedData, DwgObjectList colpageIndex, DimensionData reader)
	{
		return new PageTableReader(cachedData, colpageIndex, reader);
	}

	/// <summary>
	/// ReadDwg obtains its header section reader only through this method. Overriding it changes
	/// how that section is parsed without editing ReadDwg.
	/// </summary>
	public virtual CadHeaderReader CreateHeaderReader(byte[] cachedData, CadDocument2 parsed, DimensionData reader)
	{
		return new CadHeaderWriter3(cachedData, parsed, reader);
	}

	/// <summary>
	/// Always decodes with CodePages.Default. No code page taken from the document is applied to
	/// these bytes.
	/// </summary>
	public virtual CodePageStringReader CreateTemplateReader(byte[] cachedData)
	{
		return new CodePageStringReader(cachedData, CodePages.Default);
	}

	/// <summary>
	/// Passes all four arguments straight to CadXdataReader. dataSectionOffset is given to the
	/// reader as a long offset into streamReader.
	/// </summary>
	public virtual CadXdataReader CreateExtendedObjectReader(BitBuffer streamReader, long dataSectionOffset, CadXdataContainer taggedData, DimensionData reader)
	{
		return new CadXdataReader(streamReader, dataSectionOffset, taggedData, reader);
	}

	/// <summary>
	/// Only streamReader, startOffset and the DimensionData named colpageIndex reach
	/// ObjectDataReader. In this class the CompressedDataBuffer and hasBillets arguments do not
	/// change the result; they are there for overrides to use.
	/// </summary>
	public virtual ExtendedRecord4 CreateCmColor(BitBuffer streamReader, long startOffset, CompressedDataBuffer reader, int hasBillets, DimensionData colpageIndex)
	{
		return new ObjectDataReader(streamReader, startOffset, colpageIndex);
	}

	/// <summary>
	/// Returns a BitPackedValue tied to streamReader at readOffset. Each call creates a separate
	/// instance, so each value read starts from the offset given.
	/// </summary>
	public virtual BitPackedValue CreateBitThickness(BitBuffer streamReader, long readOffset)
	{
		return new BitPackedValue(streamReader, readOffset);
	}

	/// <summary>
	/// Same shape as CreateBitThickness, but returns a Point3dCodec, which works at the given
	/// offset of the same stream.
	/// </summary>
	public virtual Point3dCodec CreateBitExtrusion(BitBuffer streamReader, long readOffset)
	{
		return new Point3dCodec(streamReader, readOffset);
	}

	/// <summary>
	/// CreateEncColor is overloaded: this version reads from a BitBuffer at an offset, and the next
	/// one writes through a BitWriter5. Because the name is overloaded, it could not be dispatched
	/// by name through the table in Create.
	/// </summary>
	public virtual ObjectState CreateEncColor(BitBuffer streamReader, long startOffset)
	{
		return new FlaggedDataReader(streamReader, startOffset);
	}

	/// <summary>
	/// The writing counterpart of the previous overload. It returns an ExtendedRecordWriter around
	/// the given BitWriter5.
	/// </summary>
	public virtual RecordWriter3 CreateEncColor(BitWriter5 reader)
	{
		return new ExtendedRecordWriter(reader);
	}

	/// <summary>
	/// This reader and the CreateAcDbHelpWriter below form a pair. One wraps a BitStreamReader and
	/// the other a CadObjectWriter, so a subclass can replace either side independently.
	/// </summary>
	public virtual OwnedObjectBase CreateAcDbHelpReader(BitStreamReader reader)
	{
		return new ProxyCheckHandler(reader);
	}

	/// <summary>
	/// Returns a BinaryWriterAdapter around the given CadObjectWriter.
	/// </summary>
	public virtual CadParameterSink CreateAcDbHelpWriter(CadObjectWriter writer)
	{
		return new BinaryWriterAdapter(writer);
	}

	/// <summary>
	/// Runs the top-level load in a fixed order. It parses the stream into an ObjectHeader, gives
	/// the header's context to the document, processes entities with the cancellation token, then
	/// reads up to four optional sections. Each optional section is found by name in the context's
	/// section table and skipped when the lookup returns null.
	/// </summary>
	public virtual void ReadDwg(Stream stream, CadDocument2 parser, DimensionData colpageIndex, CancellationToken task)
	{
		// This single ObjectHeader, built from colpageIndex, is used by the parser, the entity
		// processor, and the app info reader further down.
		ObjectHeader header = new ObjectHeader(colpageIndex);
		try
		{
			// ReadBody runs before anything reads header.GetContext() or header.GetOwner(), so the
			// later steps work on what the parser has filled in.
			new HeaderParser(stream, header).ReadBody();
			// The document receives its context before CadEntityProcessor is built from the same
			// header context and document.
			parser.SetDocumentContext(header.GetContext().fbvz());
			CadEntityProcessor processor = new CadEntityProcessor(header.GetContext(), parser, header.GetOwner());
			// The token is passed only to Process. If Process throws, none of the optional
			// sections below are read, and the exception is wrapped by the catch.
			processor.Process(task);
			// The section lookup chain appears here and in the three steps below. The section's
			// GetOwner().ewsj() supplies the byte array that the section reader parses.
			SymbolEntry2 headerEntry = header.GetContext().fbvw().brlc(ResourceStrings2.GetString(-923299059));
			if (headerEntry != null)
			{
				// The header section is read through the virtual CreateHeaderReader, not built
				// directly, so a subclass factory can replace it. The other three sections are
				// read by concrete classes.
				CreateHeaderReader(headerEntry.GetOwner().ewsj(), parser, colpageIndex).ReadBody();
			}
			// The variable entry is reused for the three remaining lookups. Each null check
			// applies only to the lookup just before it.
			SymbolEntry2 entry = header.GetContext().fbvw().brlc(ResourceStrings2.GetString(-923299045));
			if (entry != null)
			{
				// The summary section is decoded with CodePages.Default, the same code page
				// CreateTemplateReader uses.
				new SummaryInfoHandler(entry.GetOwner().ewsj(), parser, CodePages.Default).ReadBody();
			}
			entry = header.GetContext().fbvw().brlc(ResourceStrings2.GetString(-923298572));
			if (entry != null)
			{
				// The app info reader is the only optional-section reader that also receives the
				// ObjectHeader.
				new AppInfoReader(entry.GetOwner().ewsj(), parser, header).ReadBody();
			}
			entry = header.GetContext().fbvw().brlc(ResourceStrings2.GetString(-923298623));
			if (entry != null)
			{
				// The last optional section receives only its bytes and the document.
				new RevHistorySerializer(entry.GetOwner().ewsj(), parser).ReadBody();
			}
		}
		catch (Exception ex)
		{
			// Any exception thrown in the try block, including one from an optional section, is
			// rethrown as a plain Exception with a resource message. The original is kept as
			// InnerException, so callers that filter by exception type must inspect
			// InnerException.
			throw new Exception(ResourceStrings2.GetString(-923298950), ex);
		}
	}

	/// <summary>
	/// Returns a ViewportFlagCodec for non-entity objects. It receives only the DimensionData.
	/// </summary>
	public virtual SectionedRecord2 CreateNonEntityObjectReader(DimensionData reader)
	{
		return new ViewportFlagCodec(reader);
	}

	/// <summary>
	/// Unlike the type creators, this builds no new model. It wraps the ContextData already held by
	/// the given CadMLeader, so whatever the reader does acts on that entity's own context data.
	/// </summary>
	public virtual ContextDataReader CreateAcDbObjectContext(CadMLeader entity, DimensionData reader)
	{
		return new ContextDataReader(entity.ContextData, reader);
	}

	/// <summary>
	/// The CadRasterImageDef model class also appears in CreateAeciDbImageDefObjectReader. That
	/// creator wraps it in RasterImageDefHandler instead of RasterImageDefinitionObject.
	/// </summary>
	public virtual DwgObjectReader CreateImageDefObjectReader(AcDbObjectType type, DimensionData reader)
	{
		RasterImageDefinitionObject result = new RasterImageDefinitionObject(new CadRasterImageDef(), type, reader);
		return result;
	}

	/// <summary>
	/// IMAGEDATA gets a new CadRasterImageData wrapped in RasterImageDefinition. This reader class
	/// is distinct from the RasterImageDefinitionObject used for IMAGEDEF.
	/// </summary>
	public virtual DwgObjectReader CreateImageDataObjectReader(AcDbObjectType type, DimensionData reader)
	{
		RasterImageDefinition result = new RasterImageDefinition(new CadRasterImageData(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateImageDefReactorObjectReader(AcDbObjectType type, DimensionData reader)
	{
		return new RasterImageDefReactorHandler(new CadRasterImageDefReactor(), type, reader);
	}

	/// <summary>
	/// RASTERVARIABLES is read by DictionaryObjectHandler, the same shape of call as the other
	/// creators, with a new CadRasterVariablesObject.
	/// </summary>
	public virtual DwgObjectReader CreateRasterVariablesReader(AcDbObjectType type, DimensionData reader)
	{
		return new DictionaryObjectHandler(new CadRasterVariablesObject(), type, reader);
	}

	public virtual DwgObjectReader CreateAeciDbImageDefObjectReader(AcDbObjectType type, DimensionData reader)
	{
		RasterImageDefHandler result = new RasterImageDefHandler(new CadRasterImageDef(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateUnusedObjectReader(AcDbObjectType type, DimensionData reader)
	{
		AlwaysSupported result = new AlwaysSupported(new CadUnused(), type, reader);
		return result;
	}

	/// <summary>
	/// TEXT is read by AttributeDefinitionHandler2, while ATTDEF below is read by TextEntityCodec2.
	/// Go by the code, not the class names, when tracing which reader handles text.
	/// </summary>
	public virtual DwgObjectReader CreateTextReader(AcDbObjectType type, DimensionData reader)
	{
		AttributeDefinitionHandler2 result = new AttributeDefinitionHandler2(new CadText(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateMTextReader(AcDbObjectType type, DimensionData reader)
	{
		MTextBackgroundFill result = new MTextBackgroundFill(new CadMText(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateFace3dReader(AcDbObjectType type, DimensionData reader)
	{
		ThreeDFaceEntity result = new ThreeDFaceEntity(new Cad3DFace(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAttDefReader(AcDbObjectType type, DimensionData reader)
	{
		TextEntityCodec2 result = new TextEntityCodec2(new CadAttDef(), type, reader);
		return result;
	}

	/// <summary>
	/// ATTRIB gets a new CadAttrib inside AttributeTextCodec, separate from the ATTDEF pairing
	/// above.
	/// </summary>
	public virtual DwgObjectReader CreateAttribReader(AcDbObjectType type, DimensionData reader)
	{
		AttributeTextCodec result = new AttributeTextCodec(new CadAttrib(), type, reader);
		return result;
	}

	/// <summary>
	/// The object context data creators from here on each wrap a new context data model of the
	/// matching kind. They are registered as a group at the end of the table.
	/// </summary>
	public virtual DwgObjectReader CreateBlkRefObjectContextDataReader(AcDbObjectType type, DimensionData reader)
	{
		BlockReferenceReader result = new BlockReferenceReader(new CadAcDbBlkRefObjectContextData(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateTextObjectContextDataReader(AcDbObjectType type, DimensionData reader)
	{
		TextContextObject result = new TextContextObject(new CadAcDbTextObjectContextData(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateMTextAttributeObjectContextDataReader(AcDbObjectType type, DimensionData reader)
	{
		MTextAttributeRecord result = new MTextAttributeRecord(new CadAcDbMTextAttributeObjectContextData(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateMTextObjectContextDataReader(AcDbObjectType type, DimensionData reader)
	{
		MTextContextDataReader result = new MTextContextDataReader(new CadAcDbMTextObjectContextData(), type, reader);
		return result;
	}

	/// <summary>
	/// The aligned dimension context data is wrapped in CadAlignedDimContextObject. Despite its
	/// name, that class is the reader here and CadAcDbAlDimObjectContextData is the model.
	/// </summary>
	public virtual DwgObjectReader CreateAlDimObjectContextDataReader(AcDbObjectType type, DimensionData reader)
	{
		CadAlignedDimContextObject result = new CadAlignedDimContextObject(new CadAcDbAlDimObjectContextData(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAngDimObjectContextDataReader(AcDbObjectType type, DimensionData reader)
	{
		AngularDimContextReader result = new AngularDimContextReader(new CadAcDbAngDimObjectContextData(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateLeaderObjectContextDataReader(AcDbObjectType type, DimensionData reader)
	{
		LeaderContextHandler result = new LeaderContextHandler(new CadAcDbLeaderObjectContextData(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateHatchScaleContextDataReader(AcDbObjectType type, DimensionData reader)
	{
		HatchScaleReader result = new HatchScaleReader(new CadAcDbHatchScaleContextData(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateRadDimObjectContextDataReader(AcDbObjectType type, DimensionData reader)
	{
		RadialDimensionState result = new RadialDimensionState(new CadAcDbRadDimObjectContextData(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateRadDimLrgObjectContextDataReader(AcDbObjectType type, DimensionData reader)
	{
		RadDimLargeHandler result = new RadDimLargeHandler(new CadAcDbRadDimLrgObjectContextData(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDmDimObjectContextDataReader(AcDbObjectType type, DimensionData reader)
	{
		DimObjectContextWrapper result = new DimObjectContextWrapper(new CadAcDbDmDimObjectContextData(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateOrdDimObjectContextDataReader(AcDbObjectType type, DimensionData reader)
	{
		DimensionContextObject result = new DimensionContextObject(new CadAcDbOrdDimObjectContextData(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateFcfObjectContextDataReader(AcDbObjectType type, DimensionData reader)
	{
		ObjectContextHandler result = new ObjectContextHandler(new CadAcDbFcfObjectContextData(), type, reader);
		return result;
	}

	/// <summary>
	/// Builds a new CadAcDbMLeaderObjectContextData for MLEADEROBJECTCONTEXTDATA objects met in the
	/// stream. This is separate from CreateAcDbObjectContext, which reuses an existing entity's
	/// data.
	/// </summary>
	public virtual DwgObjectReader CreateMLeaderObjectContextDataReader(AcDbObjectType type, DimensionData reader)
	{
		MLeaderContextReader result = new MLeaderContextReader(new CadAcDbMLeaderObjectContextData(), type, reader);
		return result;
	}

	/// <summary>
	/// ARC gets a new CadArc wrapped in ArcEntityHandler2, following the standard pattern.
	/// </summary>
	public virtual DwgObjectReader CreateArcReader(AcDbObjectType type, DimensionData reader)
	{
		ArcEntityHandler2 result = new ArcEntityHandler2(new CadArc(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateEllipseReader(AcDbObjectType type, DimensionData reader)
	{
		EllipseEntity result = new EllipseEntity(new CadEllipse(), type, reader);
		return result;
	}

	/// <summary>
	/// HATCH gets a new CadHatch in HatchReader. The hatch scale context data above uses a
	/// different reader, HatchScaleReader.
	/// </summary>
	public virtual DwgObjectReader CreateHatchReader(AcDbObjectType type, DimensionData reader)
	{
		HatchReader result = new HatchReader(new CadHatch(), type, reader);
		return result;
	}

	/// <summary>
	/// FIELDLIST is read by ReactorObjectHandler around a new CadFieldList, while FIELD below uses
	/// CadFieldObject around CadField.
	/// </summary>
	public virtual DwgObjectReader CreateFieldListReader(AcDbObjectType type, DimensionData reader)
	{
		ReactorObjectHandler result = new ReactorObjectHandler(new CadFieldList(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateFieldReader(AcDbObjectType type, DimensionData reader)
	{
		CadFieldObject result = new CadFieldObject(new CadField(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateGroupReader(AcDbObjectType type, DimensionData reader)
	{
		GroupReader result = new GroupReader(new CadGroup(), type, reader);
		return result;
	}

	/// <summary>
	/// IMAGE and EMBEDDEDIMAGE share the RasterImageEntity reader class. Only the model object
	/// differs: CadRasterImage here, CadEmbeddedImage below.
	/// </summary>
	public virtual DwgObjectReader CreateImageReader(AcDbObjectType type, DimensionData reader)
	{
		RasterImageEntity result = new RasterImageEntity(new CadRasterImage(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateEmbeddedImageReader(AcDbObjectType type, DimensionData reader)
	{
		RasterImageEntity result = new RasterImageEntity(new CadEmbeddedImage(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreatePointReader(AcDbObjectType type, DimensionData reader)
	{
		CadPointWrapper result = new CadPointWrapper(new CadPoint(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreatePlotSettingsReader(AcDbObjectType type, DimensionData reader)
	{
		PlotSettingsLoader result = new PlotSettingsLoader(new CadPlotSettings(), type, reader);
		return result;
	}

	/// <summary>
	/// 2D vertices use PolylineVertexHandler. The 3D, mesh and polyface vertex creators below share
	/// VertexHandler, so the model object passed in is what distinguishes them.
	/// </summary>
	public virtual DwgObjectReader CreateVertex2dReader(AcDbObjectType type, DimensionData reader)
	{
		PolylineVertexHandler result = new PolylineVertexHandler(new Cad2DVertex(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateVertex3dReader(AcDbObjectType type, DimensionData reader)
	{
		VertexHandler result = new VertexHandler(new Cad3DVertex(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateVertexMeshReader(AcDbObjectType type, DimensionData reader)
	{
		VertexHandler result = new VertexHandler(new CadPolygonMeshVertex(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateVertexPfaceReader(AcDbObjectType type, DimensionData reader)
	{
		VertexHandler result = new VertexHandler(new CadVertexPolyFaceMesh(), type, reader);
		return result;
	}

	/// <summary>
	/// Polyface face records get a CadFaceRecord model read by MeshVertexIndexHandler. This is the
	/// creator registered under the VERTEX_PFACE_FACE key.
	/// </summary>
	public virtual DwgObjectReader CreateFaceRecordReader(AcDbObjectType type, DimensionData reader)
	{
		MeshVertexIndexHandler result = new MeshVertexIndexHandler(new CadFaceRecord(), type, reader);
		return result;
	}

	/// <summary>
	/// Returns null instead of a reader. Create passes that null back, so in this class R11 common
	/// vertex objects get no reader unless an override supplies one.
	/// </summary>
	public virtual DwgObjectReader CreateR11CommonVertexReader(AcDbObjectType type, DimensionData reader)
	{
		return null;
	}

	public virtual DwgObjectReader CreatePolylineReader(AcDbObjectType type, DimensionData reader)
	{
		PolylineHandler3 result = new PolylineHandler3(new CadPolyline(), type, reader);
		return result;
	}

	/// <summary>
	/// The 3D polyline uses ItemListWriter2 as its reader class, while the 2D polyline above uses
	/// PolylineHandler3.
	/// </summary>
	public virtual DwgObjectReader CreatePolyline3DReader(AcDbObjectType type, DimensionData reader)
	{
		ItemListWriter2 result = new ItemListWriter2(new CadPolyline3D(), type, reader);
		return result;
	}

	/// <summary>
	/// Like the R11 common vertex and dimension creators, this returns null. Create then gives
	/// callers null for this type.
	/// </summary>
	public virtual DwgObjectReader CreateR11CommonPolylineReader(AcDbObjectType type, DimensionData reader)
	{
		return null;
	}

	public virtual DwgObjectReader CreatePolyFaceMeshReader(AcDbObjectType type, DimensionData reader)
	{
		PolyFaceMeshHandler result = new PolyFaceMeshHandler(new CadPolyFaceMesh(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreatePolygonMeshReader(AcDbObjectType type, DimensionData reader)
	{
		CadPolygonMeshHandler result = new CadPolygonMeshHandler(new CadPolygonMesh(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateMeshReader(AcDbObjectType type, DimensionData reader)
	{
		MeshObjectHandler result = new MeshObjectHandler(new CadMesh(), type, reader);
		return result;
	}

	/// <summary>
	/// LWPOLYLINE gets a new CadLwPolyline in PolylineReader, a class distinct from both polyline
	/// handlers above.
	/// </summary>
	public virtual DwgObjectReader CreateLwPolylineReader(AcDbObjectType type, DimensionData reader)
	{
		PolylineReader result = new PolylineReader(new CadLwPolyline(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAcDbBlockReferenceReader(AcDbObjectType type, DimensionData reader)
	{
		BlockReferenceHandler result = new BlockReferenceHandler(new CadAcidBlockReferenceEntity(), type, reader);
		return result;
	}

	/// <summary>
	/// The declared return type is CadLeaderHandler rather than DwgObjectReader. Direct callers get
	/// that narrower type, while calls through Create see it cast to DwgObjectReader.
	/// </summary>
	public virtual CadLeaderHandler CreateLeaderReader(AcDbObjectType type, DimensionData reader)
	{
		DefaultsInitializer result = new DefaultsInitializer(new CadLeader(), type, reader);
		return result;
	}

	/// <summary>
	/// Returns CadMLeaderWrapper, built as DimensionLeaderWriter around a new CadMLeader. The same
	/// narrower return type applies as for the leader creator.
	/// </summary>
	public virtual CadMLeaderWrapper CreateMLeaderReader(AcDbObjectType type, DimensionData reader)
	{
		DimensionLeaderWriter result = new DimensionLeaderWriter(new CadMLeader(), type, reader);
		return result;
	}

	/// <summary>
	/// MLEADERSTYLE is the third creator in the table with a narrower return type,
	/// MLeaderStyleHandler.
	/// </summary>
	public virtual MLeaderStyleHandler CreateMLeaderStyleReader(AcDbObjectType type, DimensionData reader)
	{
		MLeaderStyleHandler result = new MLeaderStyleHandler(new CadMLeaderStyleObject(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateRayReader(AcDbObjectType type, DimensionData reader)
	{
		RayObjectReader result = new RayObjectReader(new CadRay(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateCircleReader(AcDbObjectType type, DimensionData reader)
	{
		CircleEntityConverter result = new CircleEntityConverter(new CadCircle(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateProxyReader(AcDbObjectType type, DimensionData reader)
	{
		ProxyEntityHandler result = new ProxyEntityHandler(new CadAcadProxyEntity(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateProxyObjectReader(AcDbObjectType type, DimensionData reader)
	{
		ConditionalCheck result = new ConditionalCheck(new CadProxyObject(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateSunReader(AcDbObjectType type, DimensionData reader)
	{
		CadSunObject2 result = new CadSunObject2(new CadSun(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateLightReader(AcDbObjectType type, DimensionData reader)
	{
		LightObject result = new LightObject(new CadLight(), type, reader);
		return result;
	}

	/// <summary>
	/// SOLID3D gets a new Cad3DSolid in SolidHistoryEntity. REGION and the Acsh primitive classes
	/// below each have their own model and reader pairing.
	/// </summary>
	public virtual DwgObjectReader CreateSolid3DReader(AcDbObjectType type, DimensionData reader)
	{
		SolidHistoryEntity result = new SolidHistoryEntity(new Cad3DSolid(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAssocVariableReader(AcDbObjectType type, DimensionData reader)
	{
		AssocVariableRecord result = new AssocVariableRecord(new CadAcDbAssocVariable(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAssocNetworkReader(AcDbObjectType type, DimensionData reader)
	{
		AssocNetworkSerializer result = new AssocNetworkSerializer(new CadAcDbAssocNetwork(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAssocDependencyReader(AcDbObjectType type, DimensionData reader)
	{
		AssocDependencyLoader result = new AssocDependencyLoader(new CadAcDbAssocDependency(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAssocValueDependencyReader(AcDbObjectType type, DimensionData reader)
	{
		AssocValueDependencyObject result = new AssocValueDependencyObject(new CadAcDbAssocValueDependency(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAssocGeomDependencyReader(AcDbObjectType type, DimensionData reader)
	{
		CadAssocGeomDependencyObject result = new CadAssocGeomDependencyObject(new CadAcDbAssocGeomDependency(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAssoc2dConstraintGroupReader(AcDbObjectType type, DimensionData reader)
	{
		Assoc2dConstraintGroupLoader result = new Assoc2dConstraintGroupLoader(new CadAcDbAssoc2dConstraintGroup(), type, reader);
		return result;
	}

	/// <summary>
	/// The Acsh primitive creators (box, cone, cylinder, pyramid, sphere, torus, wedge) follow the
	/// standard pattern, one model class and one reader class per primitive.
	/// </summary>
	public virtual DwgObjectReader CreateAcshBoxClassReader(AcDbObjectType type, DimensionData reader)
	{
		AcshBoxClassReader result = new AcshBoxClassReader(new CadAcshBoxClass(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAcshConeClassReader(AcDbObjectType type, DimensionData reader)
	{
		ConeClassObject result = new ConeClassObject(new CadAcshConeClass(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAcshCylinderClassReader(AcDbObjectType type, DimensionData reader)
	{
		CylinderClassObject result = new CylinderClassObject(new CadAcshCylinderClass(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAcshPyramidClassReader(AcDbObjectType type, DimensionData reader)
	{
		PyramidClassHandler result = new PyramidClassHandler(new CadAcshPyramidClass(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAcshSphereClassReader(AcDbObjectType type, DimensionData reader)
	{
		SphereClassEntity result = new SphereClassEntity(new CadAcshSphereClass(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAcshTorusClassReader(AcDbObjectType type, DimensionData reader)
	{
		CadAcshTorusObject result = new CadAcshTorusObject(new CadAcshTorusClass(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAcshWedgeClassReader(AcDbObjectType type, DimensionData reader)
	{
		AcshWedgeClassWriter result = new AcshWedgeClassWriter(new CadAcshWedgeClass(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateRegionReader(AcDbObjectType type, DimensionData reader)
	{
		RegionEntity result = new RegionEntity(new CadRegion(), type, reader);
		return result;
	}

	/// <summary>
	/// Each dimension kind gets its own model and reader class. For example, DIMENSION_LINEAR
	/// builds a CadRotatedDimension read by RotatedDimensionHandler.
	/// </summary>
	public virtual DwgObjectReader CreateDimensionOrdinateReader(AcDbObjectType type, DimensionData reader)
	{
		CadDimensionOrdinateObject result = new CadDimensionOrdinateObject(new CadDimensionOrdinate(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDimensionLinearReader(AcDbObjectType type, DimensionData reader)
	{
		RotatedDimensionHandler result = new RotatedDimensionHandler(new CadRotatedDimension(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDimensionAlignedReader(AcDbObjectType type, DimensionData reader)
	{
		AlignedDimensionHandler2 result = new AlignedDimensionHandler2(new CadAlignedDimension(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDimensionAng3PtReader(AcDbObjectType type, DimensionData reader)
	{
		AngularDimensionHandler result = new AngularDimensionHandler(new CadAngularDimension(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDimensionAng2LnReader(AcDbObjectType type, DimensionData reader)
	{
		AngularDimensionHandler2 result = new AngularDimensionHandler2(new Cad2LineAngularDimension(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDimensionRadiusReader(AcDbObjectType type, DimensionData reader)
	{
		RadialDimensionConverter result = new RadialDimensionConverter(new CadRadialDimension(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDimensionDiameterReader(AcDbObjectType type, DimensionData reader)
	{
		DiametricDimensionWriter3 result = new DiametricDimensionWriter3(new CadDiametricDimension(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDimensionArcLengthReader(AcDbObjectType type, DimensionData reader)
	{
		ArcLengthDimensionHandler result = new ArcLengthDimensionHandler(new CadArcLengthDimension(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDimensionJoggedReader(AcDbObjectType type, DimensionData reader)
	{
		JoggedDimensionObject result = new JoggedDimensionObject(new CadJoggedDimension(), type, reader);
		return result;
	}

	/// <summary>
	/// Returns null, so R11 common dimensions get no reader from this class. This matches the other
	/// two R11 common creators.
	/// </summary>
	public virtual DwgObjectReader CreateR11CommonDimensionReader(AcDbObjectType type, DimensionData reader)
	{
		return null;
	}

	public virtual DwgObjectReader CreateDimAssocReader(AcDbObjectType type, DimensionData reader)
	{
		DimAssocObjectReader result = new DimAssocObjectReader(new CadDimAssoc(), type, reader);
		return result;
	}

	/// <summary>
	/// The table control creators from here on pass a fixed AcDbObjectType constant, not the type
	/// argument. The reader built here always carries BLOCK_CONTROL, even if the method is called
	/// directly with another type.
	/// </summary>
	public virtual DwgObjectReader CreateBlockControlReader(AcDbObjectType type, DimensionData reader)
	{
		ViewportSetup result = new ViewportSetup(new CadBlockTableObject(), AcDbObjectType.BLOCK_CONTROL, reader);
		return result;
	}

	/// <summary>
	/// Passes the constant APPID_BLOCK along with a new CadAppIdTableObject. The AppId entry
	/// creator further down uses the same model class but passes through whatever type it was
	/// given.
	/// </summary>
	public virtual DwgObjectReader CreateAppIdControlReader(AcDbObjectType type, DimensionData reader)
	{
		AttributeFlagCodec result = new AttributeFlagCodec(new CadAppIdTableObject(), AcDbObjectType.APPID_BLOCK, reader);
		return result;
	}

	/// <summary>
	/// The dimension style control uses the constant DIMSTYLE_BLOCK and a CadDimensionStyleTable.
	/// That model class is shared with the dimension style entry creator.
	/// </summary>
	public virtual DwgObjectReader CreateDimstyleControlReader(AcDbObjectType type, DimensionData reader)
	{
		StateHandler2 result = new StateHandler2(new CadDimensionStyleTable(), AcDbObjectType.DIMSTYLE_BLOCK, reader);
		return result;
	}

	public virtual DwgObjectReader CreateUCSControlReader(AcDbObjectType type, DimensionData reader)
	{
		ScaledPreview result = new ScaledPreview(new CadUcsTableObject(), AcDbObjectType.UCS_CONTROL, reader);
		return result;
	}

	public virtual DwgObjectReader CreateLinetypeControlReader(AcDbObjectType type, DimensionData reader)
	{
		DialogPageState result = new DialogPageState(new CadLineTypeTableObject(), AcDbObjectType.LTYPE_CONTROL, reader);
		return result;
	}

	public virtual DwgObjectReader CreateStyleControlReader(AcDbObjectType type, DimensionData reader)
	{
		ViewportLock result = new ViewportLock(new CadStyleTableObject(), AcDbObjectType.STYLE_CONTROL, reader);
		return result;
	}

	public virtual DwgObjectReader CreateVportControlReader(AcDbObjectType type, DimensionData reader)
	{
		DisableOverlayState result = new DisableOverlayState(new CadVportTableObject(), AcDbObjectType.VPORT_CONTROL, reader);
		return result;
	}

	public virtual DwgObjectReader CreateViewControlReader(AcDbObjectType type, DimensionData reader)
	{
		StateHandler result = new StateHandler(new CadViewTableObject(), AcDbObjectType.VIEW_CONTROL, reader);
		return result;
	}

	/// <summary>
	/// The layer control uses the constant LAYER_CONTROL around a CadLayerTable. CreateLayerReader
	/// also builds a CadLayerTable, but with PlotStyleEntity and the incoming type.
	/// </summary>
	public virtual DwgObjectReader CreateLayerControlReader(AcDbObjectType type, DimensionData reader)
	{
		HeaderFlagsObject result = new HeaderFlagsObject(new CadLayerTable(), AcDbObjectType.LAYER_CONTROL, reader);
		return result;
	}

	/// <summary>
	/// The block header is built on the same CadBlockTableObject model class as the block control
	/// above. It is told apart by the constant BLOCK_HEADER and by the reader class
	/// CadLayerTableReader.
	/// </summary>
	public virtual DwgObjectReader CreateBlockHeaderReader(AcDbObjectType type, DimensionData reader)
	{
		CadLayerTableReader result = new CadLayerTableReader(new CadBlockTableObject(), AcDbObjectType.BLOCK_HEADER, reader);
		return result;
	}

	/// <summary>
	/// BLOCK and ENDBLK both build a new CadBlockNameEntity and pass the incoming type through.
	/// Only the reader class differs: CadBlockNameHandler here, BlockNameObject for the end block.
	/// </summary>
	public virtual DwgObjectReader CreateBlockReader(AcDbObjectType type, DimensionData reader)
	{
		CadBlockNameHandler result = new CadBlockNameHandler(new CadBlockNameEntity(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateEndBlockReader(AcDbObjectType type, DimensionData reader)
	{
		BlockNameObject result = new BlockNameObject(new CadBlockNameEntity(), type, reader);
		return result;
	}

	/// <summary>
	/// SEQEND gets a new CadSeqend in SeqendEntityWrapper, passing the type through unchanged.
	/// </summary>
	public virtual DwgObjectReader CreateSeqendReader(AcDbObjectType type, DimensionData reader)
	{
		SeqendEntityWrapper result = new SeqendEntityWrapper(new CadSeqend(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateShapeReader(AcDbObjectType type, DimensionData reader)
	{
		ShapeObjectModel result = new ShapeObjectModel(new CadShape(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateSkyLightBackgroundReader(AcDbObjectType type, DimensionData reader)
	{
		SkyLightBackgroundWriter result = new SkyLightBackgroundWriter(new CadSkyLightBackGround(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateSolidReader(AcDbObjectType type, DimensionData reader)
	{
		CadSolidEntity result = new CadSolidEntity(new CadSolid(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateSolidBackgroundReader(AcDbObjectType type, DimensionData reader)
	{
		SolidBackgroundObject2 result = new SolidBackgroundObject2(new CadSolidBackground(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateGradientBackgroundReader(AcDbObjectType type, DimensionData reader)
	{
		GradientBackgroundRecord result = new GradientBackgroundRecord(new CadGradientBackground(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateSplineReader(AcDbObjectType type, DimensionData reader)
	{
		SplineEntity2 result = new SplineEntity2(new CadSpline(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateToleranceReader(AcDbObjectType type, DimensionData reader)
	{
		ToleranceObjectHandler result = new ToleranceObjectHandler(new CadTolerance(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateTraceReader(AcDbObjectType type, DimensionData reader)
	{
		TraceEntityHandler result = new TraceEntityHandler(new CadTrace(), type, reader);
		return result;
	}

	/// <summary>
	/// INSERT and MINSERT share the CadInsertObject model. INSERT uses FlagDependentWriter, and
	/// MINSERT uses ExtentsUpdater.
	/// </summary>
	public virtual DwgObjectReader CreateInsertReader(AcDbObjectType type, DimensionData reader)
	{
		FlagDependentWriter result = new FlagDependentWriter(new CadInsertObject(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateMInsertReader(AcDbObjectType type, DimensionData reader)
	{
		ExtentsUpdater result = new ExtentsUpdater(new CadInsertObject(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateMLineReader(AcDbObjectType type, DimensionData reader)
	{
		MultiLineRecord result = new MultiLineRecord(new CadMultiLine(), type, reader);
		return result;
	}

	/// <summary>
	/// LINE is read by ReadPolyPoints around a new CadLine. XLINE below uses XLineWriter2 around
	/// CadXLine.
	/// </summary>
	public virtual DwgObjectReader CreateLineReader(AcDbObjectType type, DimensionData reader)
	{
		ReadPolyPoints result = new ReadPolyPoints(new CadLine(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateXLineReader(AcDbObjectType type, DimensionData reader)
	{
		XLineWriter2 result = new XLineWriter2(new CadXLine(), type, reader);
		return result;
	}

	/// <summary>
	/// The AppId entry uses the same CadAppIdTableObject model as the AppId control, but keeps the
	/// incoming type instead of a fixed constant.
	/// </summary>
	public virtual DwgObjectReader CreateAppIdReader(AcDbObjectType type, DimensionData reader)
	{
		CadAppIdEntry result = new CadAppIdEntry(new CadAppIdTableObject(), type, reader);
		return result;
	}

	/// <summary>
	/// The style, UCS, view, dimension style and line type entry creators each reuse the model
	/// class of the matching control creator and pass the incoming type through.
	/// </summary>
	public virtual DwgObjectReader CreateStyleReader(AcDbObjectType type, DimensionData reader)
	{
		TextStyleRecord2 result = new TextStyleRecord2(new CadStyleTableObject(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateUcsReader(AcDbObjectType type, DimensionData reader)
	{
		UcsTableHandler result = new UcsTableHandler(new CadUcsTableObject(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateViewReader(AcDbObjectType type, DimensionData reader)
	{
		ViewTableEntry result = new ViewTableEntry(new CadViewTableObject(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDimStyleReader(AcDbObjectType type, DimensionData reader)
	{
		DimensionStyleColors result = new DimensionStyleColors(new CadDimensionStyleTable(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateLTypeReader(AcDbObjectType type, DimensionData reader)
	{
		LineTypeRecord result = new LineTypeRecord(new CadLineTypeTableObject(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateMLineStyleReader(AcDbObjectType type, DimensionData reader)
	{
		FlagObject result = new FlagObject(new CadMLineStyleObject(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAcDbPlaceholderReader(AcDbObjectType type, DimensionData reader)
	{
		StateResetter2 result = new StateResetter2(new CadPlaceholderObject(), type, reader);
		return result;
	}

	/// <summary>
	/// LAYER reuses the CadLayerTable model of the layer control. The incoming type, not
	/// LAYER_CONTROL, reaches PlotStyleEntity.
	/// </summary>
	public virtual DwgObjectReader CreateLayerReader(AcDbObjectType type, DimensionData reader)
	{
		PlotStyleEntity result = new PlotStyleEntity(new CadLayerTable(), type, reader);
		return result;
	}

	/// <summary>
	/// VIEWPORT and VP_ENT_HDR both build a CadViewport. ViewportShadeSync reads the viewport
	/// entity, and AnnotationWriterBase is used for the header type.
	/// </summary>
	public virtual DwgObjectReader CreateViewPortReader(AcDbObjectType type, DimensionData reader)
	{
		ViewportShadeSync result = new ViewportShadeSync(new CadViewport(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateViewPortHeaderReader(AcDbObjectType type, DimensionData reader)
	{
		AnnotationWriterBase result = new AnnotationWriterBase(new CadViewport(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateVPortReader(AcDbObjectType type, DimensionData reader)
	{
		VportTableWriter3 result = new VportTableWriter3(new CadVportTableObject(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateLayoutReader(AcDbObjectType type, DimensionData reader)
	{
		LayoutViewportHandler result = new LayoutViewportHandler(new CadLayout(), type, reader);
		return result;
	}

	/// <summary>
	/// DICTIONARY uses StateHandler4 around a new CadDictionary. The dictionary-with-default type
	/// has its own creator, CreateAcDbDictionaryWdfltReader.
	/// </summary>
	public virtual DwgObjectReader CreateDictionaryReader(AcDbObjectType type, DimensionData reader)
	{
		StateHandler4 result = new StateHandler4(new CadDictionary(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDictionaryVarReader(AcDbObjectType type, DimensionData reader)
	{
		StateResetHandler result = new StateResetHandler(new CadDictionaryVar(), type, reader);
		return result;
	}

	/// <summary>
	/// SORTENTSTABLE is read by ValidatingStep around a new SortEntsTableObject2.
	/// </summary>
	public virtual DwgObjectReader CreateSortEntsTableReader(AcDbObjectType type, DimensionData reader)
	{
		ValidatingStep result = new ValidatingStep(new SortEntsTableObject2(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAcadTableReader(AcDbObjectType type, DimensionData reader)
	{
		TableObject result = new TableObject(new CadTableEntity(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDgnUnderlayReader(AcDbObjectType type, DimensionData reader)
	{
		DgnUnderlayHolder result = new DgnUnderlayHolder(new CadDgnUnderlay(), type, reader);
		return result;
	}

	/// <summary>
	/// The DGN, DWF and PDF definition creators build no model object. Their reader classes take
	/// only the type and the DimensionData, unlike the matching underlay creators, which wrap a new
	/// underlay model.
	/// </summary>
	public virtual DwgObjectReader CreateDgnDefinitionReader(AcDbObjectType type, DimensionData reader)
	{
		DgnDefinitionReader result = new DgnDefinitionReader(type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDwfUnderlayReader(AcDbObjectType type, DimensionData reader)
	{
		UnderlayHolder result = new UnderlayHolder(new CadDwfUnderlay(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDwfDefinitionReader(AcDbObjectType type, DimensionData reader)
	{
		DwfDefinitionReader result = new DwfDefinitionReader(type, reader);
		return result;
	}

	public virtual DwgObjectReader CreatePdfUnderlayReader(AcDbObjectType type, DimensionData reader)
	{
		PdfUnderlayAccessor result = new PdfUnderlayAccessor(new CadPdfUnderlay(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreatePdfDefinitionReader(AcDbObjectType type, DimensionData reader)
	{
		PdfDefinitionReader result = new PdfDefinitionReader(type, reader);
		return result;
	}

	/// <summary>
	/// WIPEOUT uses WipeoutSerializer around CadWipeout. The separate WIPEOUTVARIABLE key is served
	/// by WipeoutVariablesHandler around CadWipeoutVariables.
	/// </summary>
	public virtual DwgObjectReader CreateWipeoutReader(AcDbObjectType type, DimensionData reader)
	{
		WipeoutSerializer result = new WipeoutSerializer(new CadWipeout(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateWipeoutVariablesReader(AcDbObjectType type, DimensionData reader)
	{
		WipeoutVariablesHandler result = new WipeoutVariablesHandler(new CadWipeoutVariables(), type, reader);
		return result;
	}

	/// <summary>
	/// This is not a reader for an object type. It returns the nested DimensionAttachmentHelper for
	/// the given DimensionObject, and it is virtual so a subclass factory can supply another
	/// DimensionHelperBase.
	/// </summary>
	public virtual DimensionObject.DimensionHelperBase CreateDimensionHelper(DimensionObject context)
	{
		return new DimensionObject.DimensionAttachmentHelper(context);
	}

	/// <summary>
	/// XRECORD gets a new CadXRecord in FlagSerializer, following the standard pattern.
	/// </summary>
	public virtual DwgObjectReader CreateXRecordReader(AcDbObjectType type, DimensionData reader)
	{
		FlagSerializer result = new FlagSerializer(new CadXRecord(), type, reader);
		return result;
	}

	/// <summary>
	/// The creator registered under the HISTORY key. It builds a CadAcshHistoryClass read by
	/// EnableOverlayState.
	/// </summary>
	public virtual DwgObjectReader CreateAcshHistoryClassReader(AcDbObjectType type, DimensionData reader)
	{
		EnableOverlayState result = new EnableOverlayState(new CadAcshHistoryClass(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateVisualStyleReader(AcDbObjectType type, DimensionData reader)
	{
		VisualStyleObject2 result = new VisualStyleObject2(new CadVisualStyle(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateVloVlObjectReader(AcDbObjectType type, DimensionData reader)
	{
		CadObjectRecord2 result = new CadObjectRecord2(new CadVloVlObject(), type, reader);
		return result;
	}

	/// <summary>
	/// The plane, extruded, lofted, revolved and swept surface creators each pair their own surface
	/// model with a distinct reader class.
	/// </summary>
	public virtual DwgObjectReader CreatePlaneSurfaceReader(AcDbObjectType type, DimensionData reader)
	{
		SurfaceBodyReader result = new SurfaceBodyReader(new CadPlaneSurface(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateExtrudedSurfaceReader(AcDbObjectType type, DimensionData reader)
	{
		ExtrudedSurfaceObject result = new ExtrudedSurfaceObject(new CadExtrudedSurface(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateLoftedSurfaceReader(AcDbObjectType type, DimensionData reader)
	{
		CadLoftedSurfaceWrapper result = new CadLoftedSurfaceWrapper(new CadLoftedSurface(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateRevolvedSurfaceReader(AcDbObjectType type, DimensionData reader)
	{
		RevolvedSurfaceReader result = new RevolvedSurfaceReader(new CadRevolvedSurface(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateSweptSurfaceReader(AcDbObjectType type, DimensionData reader)
	{
		SweptSurfaceHandler result = new SweptSurfaceHandler(new CadSweptSurface(), type, reader);
		return result;
	}

	/// <summary>
	/// Registered under OLE2FRAME. It wraps a new CadOle2Frame in Ole2FrameProperties.
	/// </summary>
	public virtual DwgObjectReader CreateOLE2FACEReader(AcDbObjectType type, DimensionData reader)
	{
		Ole2FrameProperties result = new Ole2FrameProperties(new CadOle2Frame(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateSpatialFilterReader(AcDbObjectType type, DimensionData reader)
	{
		DefaultInitializer2 result = new DefaultInitializer2(new CadSpatialFilter(), type, reader);
		return result;
	}

	/// <summary>
	/// DICTIONARYWDFLT uses CadDictionaryHandler around a CadDictionaryWithDefault, a class
	/// separate from the plain dictionary's reader.
	/// </summary>
	public virtual DwgObjectReader CreateAcDbDictionaryWdfltReader(AcDbObjectType type, DimensionData reader)
	{
		CadDictionaryHandler result = new CadDictionaryHandler(new CadDictionaryWithDefault(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateScaleReader(AcDbObjectType type, DimensionData reader)
	{
		ScaleObject result = new ScaleObject(new CadScale(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateMaterialReader(AcDbObjectType type, DimensionData reader)
	{
		MaterialWriter result = new MaterialWriter(new CadMaterial(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateSectionViewStyleReader(AcDbObjectType type, DimensionData reader)
	{
		SectionViewStyleHandler result = new SectionViewStyleHandler(new CadSectionViewStyle(), type, reader);
		return result;
	}

	/// <summary>
	/// RAPIDRTRENDERSETTINGS builds a RapidRtRenderSettings model read by DwgReactorObject.
	/// </summary>
	public virtual DwgObjectReader CreateRapidRtRenderSettingsReader(AcDbObjectType type, DimensionData reader)
	{
		DwgReactorObject result = new DwgReactorObject(new RapidRtRenderSettings(), type, reader);
		return result;
	}

	/// <summary>
	/// The plain and associative persistent subentity managers each get their own model and reader
	/// class, registered under separate keys.
	/// </summary>
	public virtual DwgObjectReader CreatePersSubentManagerReader(AcDbObjectType type, DimensionData reader)
	{
		PersSubentManagerObject result = new PersSubentManagerObject(new CadAcDbPersSubentManager(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAssocPersSubentManagerReader(AcDbObjectType type, DimensionData reader)
	{
		CadPersSubentManagerObject result = new CadPersSubentManagerObject(new CadAcDbAssocPersSubentManager(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateAcadEvaluationGraphReader(AcDbObjectType type, DimensionData reader)
	{
		EvaluationGraphObject2 result = new EvaluationGraphObject2(new CadAcadEvaluationGraph(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateDetailViewStyleReader(AcDbObjectType type, DimensionData reader)
	{
		DictionaryObjectReader2 result = new DictionaryObjectReader2(new DetailViewStyle(), type, reader);
		return result;
	}

	/// <summary>
	/// Registered under the TABLESTYLES key. It builds a new CadTableStyle read by
	/// CadObjectHandler.
	/// </summary>
	public virtual DwgObjectReader CreateTableStyleReader(AcDbObjectType type, DimensionData reader)
	{
		CadObjectHandler result = new CadObjectHandler(new CadTableStyle(), type, reader);
		return result;
	}

	public virtual DwgObjectReader CreateVbaProjectReader(AcDbObjectType type, DimensionData reader)
	{
		VbaProjectObject2 result = new VbaProjectObject2(new CadVbaProject(), type, reader);
		return result;
	}

	/// <summary>
	/// TABLECONTENT gets a new CadTableContent in TableObjectReader. The ACAD_TABLE entity above
	/// uses TableObject around CadTableEntity instead.
	/// </summary>
	public virtual DwgObjectReader CreateTableContentReader(AcDbObjectType type, DimensionData reader)
	{
		TableObjectReader result = new TableObjectReader(new CadTableContent(), type, reader);
		return result;
	}
}
