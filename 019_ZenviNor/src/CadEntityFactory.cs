/// <summary>
/// DwgObjectFactory creates object of AcDbObjectType
/// </summary>
internal class CadEntityFactory : CadDwgStreamReader
{
	#region Methods
	/// <summary>
	/// Chooses a factory variant by comparing name, in a fixed order, against strings fetched
	/// through ResourceStrings2.GetString at call time. The first equal string wins, so if two
	/// lookups returned the same text the earlier branch would shadow the later one. Each returned
	/// variant must be assignable to CadEntityFactory. CreateEntity calls the virtual Create*
	/// methods through this, so a variant changes the result only in the methods it overrides.
	/// </summary>
	public static CadEntityFactory CreateByName(string name)
	{
		// Two different resource strings lead to the same CadDocumentReader3 variant. The string
		// == operator compares ordinally and is case-sensitive, so a name that differs in case or
		// in surrounding whitespace matches neither branch.
		if (name == ResourceStrings2.GetString(-923302609) || name == ResourceStrings2.GetString(-923302588))
		{
			return new CadDocumentReader3();
		}

		// Each branch is tested only if every earlier comparison failed, so the cost of a call
		// grows with how far down the matching name sits. Every call repeats the resource lookups;
		// no result is cached.
		if (name == ResourceStrings2.GetString(-923302297))
		{
			return new CadObjectWriterFactory2();
		}

		// This branch returns a plain CadEntityFactory, which is the same result as the fallback
		// at the end; the only difference is that the name was recognised.
		if (name == ResourceStrings2.GetString(-923302294))
		{
			return new CadEntityFactory();
		}

		if (name == ResourceStrings2.GetString(-923302275))
		{
			return new EntityFactory4();
		}

		if (name == ResourceStrings2.GetString(-923302336))
		{
			return new CadObjectWriterFactory();
		}

		if (name == ResourceStrings2.GetString(-923302317))
		{
			return new CadObjectFactory3();
		}

		if (name == ResourceStrings2.GetString(-923302362))
		{
			return new EntityReaderFactory();
		}

		// Any name not matched above, including null (as long as no lookup returns null), gets the
		// base factory instead of an error. A misspelt name therefore silently selects the default
		// mappings.
		return new CadEntityFactory();
	}

	/// <summary>
	/// Stores the drawing, both streams, the flags and the section name in inherited state, with no
	/// validation, so null arguments are accepted here and only cause trouble when that state is
	/// read later. The parameter names do not match the fields they fill: handleStream goes to
	/// sourceStream, mainStream to wrappedStream, controlFlags to readContext and sectionName to
	/// acadVersion. None of these fields is read elsewhere in this class; the Create* methods take
	/// their flags as arguments.
	/// </summary>
	public void Initialize(ZenviNor.FileFormats.Cad.EldeTix drawing, ZenviNor.StreamContainer handleStream, ZenviNor.StreamContainer mainStream, DimensionData controlFlags, string sectionName)
	{
		// The drawing is set through the inherited SetEldeTix rather than by direct assignment,
		// and this happens before the four field assignments below.
		this.SetEldeTix(drawing);
		this.sourceStream = handleStream;
		this.wrappedStream = mainStream;
		this.readContext = controlFlags;
		this.acadVersion = sectionName;
	}

	/// <summary>
	/// Maps one object type code to the record that handles it, casting ownedObject to the concrete
	/// class each factory method expects. The arguments are reordered on the way through: handle
	/// moves to the front and controlFlags to the back of each call. If ownedObject is of the wrong
	/// class, the cast throws InvalidCastException. A null ownedObject passes every cast and
	/// reaches the record constructor as null. Codes in the DocumentObjects group, and any code
	/// with no case label, yield null, so callers must check the result before using it.
	/// </summary>
	public CadObjectRecord3 CreateEntity(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objType, ZenviNor.FileFormats.Cad.CadObjects.CadOwnedObjectBase ownedObject, BitWriter5 handle, DimensionData controlFlags)
	{
		switch (objType)
		{
			// ACAD_PROXY_OBJECT is routed through the virtual CreateHji, so a derived factory can
			// replace the proxy record without touching this switch.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACAD_PROXY_OBJECT:
				return this.CreateHji(handle, (CadProxyObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACAD_EVALUATION_GRAPH:
				return this.CreateEvaluationGraph(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraph)ownedObject, controlFlags);

			// The seven ACSH_*_CLASS codes each cast to their own shape class and reach their own
			// virtual factory method, so each shape record can be overridden independently.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACSH_BOX_CLASS:
				return this.CreateAcshBox(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadAcshBoxClass)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACSH_CONE_CLASS:
				return this.CreateAcshCone(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadAcshConeClass)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACSH_CYLINDER_CLASS:
				return this.CreateAcshCylinder(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadAcshCylinderClass)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACSH_PYRAMID_CLASS:
				return this.CreateAcshPyramid(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadAcshPyramidClass)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACSH_SPHERE_CLASS:
				return this.CreateAcshSphere(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadAcshSphereClass)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACSH_TORUS_CLASS:
				return this.CreateAcshTorus(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadAcshTorusClass)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACSH_WEDGE_CLASS:
				return this.CreateAcshWedge(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadAcshWedgeClass)ownedObject, controlFlags);

			// APPID and APPID_BLOCK both expect a CadAppIdTableObject but produce different
			// records, AppIdTableRecord and DefaultInitializer3. The type code, not the object's
			// class, decides which one is built. The same pattern of one table class serving two
			// codes recurs for the block, dimension style, layer, line type, text style, UCS, view
			// and vport tables.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.APPID:
				return this.CreateAppIdControl(handle, (ZenviNor.FileFormats.Cad.CadTables.CadAppIdTableObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.APPID_BLOCK:
				return this.CreateAppIdBlock(handle, (ZenviNor.FileFormats.Cad.CadTables.CadAppIdTableObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ARC:
				return this.CreateArc(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadArc)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ATTDEF:
				return this.CreateAttDef(handle, (ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttDef)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ATTRIB:
				return this.CreateAttrib(handle, (ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttrib)ownedObject, controlFlags);

			// BLOCK_CONTROL and BLOCK_HEADER share CadBlockTableObject. If the two targets were
			// swapped, each object would get the other's record and no cast error would reveal it.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.BLOCK_CONTROL:
				return this.CreateBlockControl(handle, (ZenviNor.FileFormats.Cad.CadTables.CadBlockTableObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.BLOCK_HEADER:
				return this.CreateBlockHeader(handle, (ZenviNor.FileFormats.Cad.CadTables.CadBlockTableObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.CIRCLE:
				return this.CreateCircle(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadCircle)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DBCOLOR:
				return this.CreateDbColor(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadDbColor)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DETAILVIEWSTYLE:
				return this.CreateDetailViewStyle(handle, (DetailViewStyle)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DGNDEFINITION:
				return this.CreateDgnDefinition(handle, (ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition.CadDgnDefinition)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DGNUNDERLAY:
				return this.CreateDgnUnderlay(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadDgnUnderlay)ownedObject, controlFlags);

			// The three dictionary codes use three distinct object classes. A
			// CadDictionaryWithDefault passed under the plain DICTIONARY code would go through the
			// cast to CadDictionary only if it derives from that class.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DICTIONARYVAR:
				return this.CreateDictionaryVar(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadDictionaryVar)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DICTIONARYWDFLT:
				return this.CreateDictionaryWithDefault(handle, (ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionaryWithDefault)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DICTIONARY:
				return this.CreateDictionary(handle, (ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionary)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DIMASSOC:
				return this.CreateDimAssoc(handle, (ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssoc)ownedObject, controlFlags);

			// This switch is the only place that ties each dimension code to its factory method.
			// For example, LARGE_RADIAL_DIMENSION goes to CreateJoggedDimension, DIMENSION_LINEAR
			// to CreateRotatedDimension and ARC_DIMENSION to CreateArcLengthDimension.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DIMENSION_ALIGNED:
				return this.CreateAlignedDimension(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadAlignedDimension)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DIMENSION_ANG_2Ln:
				return this.CreateTwoLineAngularDimension(handle, (ZenviNor.FileFormats.Cad.CadObjects.Cad2LineAngularDimension)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DIMENSION_ANG_3Pt:
				return this.CreateAngularDimension(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadAngularDimension)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ARC_DIMENSION:
				return this.CreateArcLengthDimension(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadArcLengthDimension)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DIMENSION_DIAMETER:
				return this.CreateDiametricDimension(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadDiametricDimension)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LARGE_RADIAL_DIMENSION:
				return this.CreateJoggedDimension(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadJoggedDimension)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DIMENSION_LINEAR:
				return this.CreateRotatedDimension(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadRotatedDimension)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DIMENSION_ORDINATE:
				return this.CreateOrdinateDimension(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadDimensionOrdinate)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DIMENSION_RADIUS:
				return this.CreateRadialDimension(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadRadialDimension)ownedObject, controlFlags);

			// DIMSTYLE_BLOCK reaches CreateDimStyleBlockTable, which builds SettingsInitializer,
			// and DIMSTYLE reaches CreateDimStyleTable, which builds DimStyleColorDefaults. Both
			// cast to CadDimensionStyleTable.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DIMSTYLE_BLOCK:
				return this.CreateDimStyleBlockTable(handle, (ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DIMSTYLE:
				return this.CreateDimStyleTable(handle, (ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DWFDEFINITION:
				return this.CreateDwfDefinition(handle, (ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition.CadDwfDefinition)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DWFUNDERLAY:
				return this.CreateDwfUnderlay(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadDwfUnderlay)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ELLIPSE:
				return this.CreateEllipse(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadEllipse)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.FACE3D:
				return this.CreateFace3D(handle, (ZenviNor.FileFormats.Cad.CadObjects.Cad3DFace)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.FIELDLIST:
				return this.CreateFieldList(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadFieldList)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.FIELD:
				return this.CreateField(handle, (ZenviNor.FileFormats.Cad.CadObjects.Field.CadField)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.GROUP:
				return this.CreateGroup(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadGroup)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.GRADIENT_BACKGROUND:
				return this.CreateGradientBackground(handle, (ZenviNor.FileFormats.Cad.CadObjects.Background.CadGradientBackground)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.HATCH:
				return this.CreateHatch(handle, (ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch)ownedObject, controlFlags);

			// INSERT does not go straight to a virtual method. The private CreateInsertEntity
			// first checks the row and column counts to choose between the single and the multiple
			// insert record.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.INSERT:
				return this.CreateInsertEntity(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.IMAGEDEFREACTOR:
				return this.CreateImageDefReactor(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadRasterImageDefReactor)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.IMAGEDEF:
				return this.CreateImageDef(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadRasterImageDef)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.IMAGE:
				return this.CreateImage(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadRasterImage)ownedObject, controlFlags);

			// LAYER_CONTROL builds FilterValidator and LAYER builds LayerRecordWriter, both from a
			// CadLayerTable.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LAYER_CONTROL:
				return this.CreateLayerControl(handle, (ZenviNor.FileFormats.Cad.CadTables.CadLayerTable)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LAYER:
				return this.CreateLayer(handle, (ZenviNor.FileFormats.Cad.CadTables.CadLayerTable)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LAYOUT:
				return this.CreateLayout(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadLayout)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LEADER:
				return this.CreateLeader(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadLeader)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LINE:
				return this.CreateLine(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadLine)ownedObject, controlFlags);

			// LTYPE_CONTROL and LTYPE both cast to CadLineTypeTableObject; the control code yields
			// DefaultEnabledHandler and the record code yields LineTypeTableWriter2.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LTYPE_CONTROL:
				return this.CreateLineTypeControl(handle, (ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LTYPE:
				return this.CreateLineType(handle, (ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LWPOLYLINE:
				return this.CreateLwPolyline(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadLwPolyline)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.MATERIAL:
				return this.CreateMaterial(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadMaterial)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.MESH:
				return this.CreateMesh(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadMesh)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.MLEADERSTYLE:
				return this.CreateMLeaderStyle(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderStyleObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.MLEADER:
				return this.CreateMLeader(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadMLeader)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.MLINESTYLE:
				return this.CreateMLineStyle(handle, (ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.MLINE:
				return this.CreateMultiLine(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadMultiLine)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.MTEXT:
				return this.CreateMText(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadMText)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.OLE2FRAME:
				return this.CreateOle2Frame(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadOle2Frame)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.PDFDEFINITION:
				return this.CreatePdfDefinition(handle, (ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition.CadPdfDefinition)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.PDFUNDERLAY:
				return this.CreatePdfUnderlay(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadPdfUnderlay)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDBPERSSUBENTMANAGER:
				return this.CreatePersSubentManager(handle, (ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager.CadAcDbPersSubentManager)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDBASSOCPERSSUBENTMANAGER:
				return this.CreateAssocPersSubentManager(handle, (ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager.CadAcDbAssocPersSubentManager)ownedObject, controlFlags);

			// Both placeholder codes fall into one case, so they build the same BooleanFlagRecord
			// from a CadPlaceholderObject.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDBPLACEHOLDER:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.PLACEHOLDER:
				return this.CreatePlaceholder(handle, (CadPlaceholderObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.PLOTSETTINGS:
				return this.CreatePlotSettings(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadPlotSettings)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.POINT:
				return this.CreatePoint(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadPoint)ownedObject, controlFlags);

			// Each polyline code casts to its own polyline class. A CadPolyline3D sent under
			// POLYLINE_2D would pass the cast to CadPolyline only if it derives from it.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.POLYLINE_2D:
				return this.CreatePolyline2D(handle, (ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyline)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.POLYLINE_3D:
				return this.CreatePolyline3D(handle, (ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyline3D)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.POLYLINE_PFACE:
				return this.CreatePolyFaceMesh(handle, (ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyFaceMesh)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.POLYLINE_MESH:
				return this.CreatePolygonMesh(handle, (ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolygonMesh)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.RAPIDRTRENDERSETTINGS:
				return this.CreateRapidRtRenderSettings(handle, (RapidRtRenderSettings)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.RASTERVARIABLES:
				return this.CreateRasterVariables(handle, (CadRasterVariablesObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.RAY:
				return this.CreateRay(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadRay)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SCALE:
				return this.CreateScale(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadScale)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SECTIONVIEWSTYLE:
				return this.CreateSectionViewStyle(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadSectionViewStyle)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SEQEND:
				return this.CreateSeqend(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadSeqend)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SKYLIGHT_BACKGROUND:
				return this.CreateSkyLightBackground(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadSkyLightBackGround)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SOLID_BACKGROUND:
				return this.CreateSolidBackground(handle, (ZenviNor.FileFormats.Cad.CadObjects.Background.CadSolidBackground)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SOLID3D:
				return this.CreateSolid3D(handle, (ZenviNor.FileFormats.Cad.CadObjects.Cad3DSolid)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SOLID:
				return this.CreateSolid(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadSolid)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SORTENTSTABLE:
				return this.CreateSortEntsTable(handle, (SortEntsTableObject2)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SPLINE:
				return this.CreateSpline(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadSpline)ownedObject, controlFlags);

			// STYLE_CONTROL builds TrueFlagSetter and STYLE builds CadTextStyleHandler, both from
			// a CadStyleTableObject.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.STYLE_CONTROL:
				return this.CreateStyleControl(handle, (ZenviNor.FileFormats.Cad.CadTables.CadStyleTableObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.STYLE:
				return this.CreateStyle(handle, (ZenviNor.FileFormats.Cad.CadTables.CadStyleTableObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.TABLESTYLES:
				return this.CreateTableStyle(handle, (ZenviNor.FileFormats.Cad.CadObjects.TableStyle.CadTableStyle)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.TEXT:
				return this.CreateText(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadText)ownedObject, controlFlags);

			// UCS_CONTROL and UCS share CadUcsTableObject and differ only in the record built:
			// PltEnableStateCommand versus UcsDataWriter.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.UCS_CONTROL:
				return this.CreateUcsControl(handle, (ZenviNor.FileFormats.Cad.CadTables.CadUcsTableObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.UCS:
				return this.CreateUcs(handle, (ZenviNor.FileFormats.Cad.CadTables.CadUcsTableObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VBA_PROJECT:
				return this.CreateVbaProject(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadVbaProject)ownedObject, controlFlags);

			// VERTEX_3D, VERTEX_MESH and VERTEX_PFACE all end in a CadVertexRecord, each built
			// from a different vertex class. VERTEX_2D and VERTEX_PFACE_FACE use their own
			// records.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VERTEX_2D:
				return this.CreateVertex2D(handle, (ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad2DVertex)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VERTEX_3D:
				return this.CreateVertex3D(handle, (ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad3DVertex)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VERTEX_MESH:
				return this.CreateMeshVertex(handle, (ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadPolygonMeshVertex)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VERTEX_PFACE:
				return this.CreatePolyFaceVertex(handle, (ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadVertexPolyFaceMesh)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VERTEX_PFACE_FACE:
				return this.CreateFaceRecord(handle, (ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadFaceRecord)ownedObject, controlFlags);

			// VIEW_CONTROL and VIEW both cast to CadViewTableObject; the control code yields
			// DefaultFlagsWriter and VIEW yields UcsReferenceHandler.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VIEW_CONTROL:
				return this.CreateViewControl(handle, (ZenviNor.FileFormats.Cad.CadTables.CadViewTableObject)ownedObject, controlFlags);

			// VP_ENT_HDR and VIEWPORT both cast to CadViewport but build ViewportWriter and
			// ShadePlotSetting respectively.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VP_ENT_HDR:
				return this.CreateViewportHeader(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadViewport)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VIEWPORT:
				return this.CreateViewport(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadViewport)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VIEW:
				return this.CreateView(handle, (ZenviNor.FileFormats.Cad.CadTables.CadViewTableObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VISUALSTYLE:
				return this.CreateVisualStyle(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadVisualStyle)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VLO_VL:
				return this.CreateVloVl(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadVloVlObject)ownedObject, controlFlags);

			// VPORT_CONTROL builds FlaggedObject2 and VPORT builds VportTableRecord, both from a
			// CadVportTableObject.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VPORT_CONTROL:
				return this.CreateVportControl(handle, (ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VPORT:
				return this.CreateVport(handle, (ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.XLINE:
				return this.CreateXLine(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadXLine)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.XRECORD:
				return this.CreateXRecord(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadXRecord)ownedObject, controlFlags);

			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.WIPEOUTVARIABLE:
				return this.CreateWipeoutVariables(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadWipeoutVariables)ownedObject, controlFlags);

			#region DocumentObjects
			// Every code in this group returns null without touching ownedObject, so no cast is
			// attempted and an object of any class passes unnoticed. A null from here cannot be
			// told apart from the null returned for an unlisted code at the end of the method.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.BLOCK:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ENDBLK:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.MINSERT:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.TRACE:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SHAPE:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.REGION:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.BODY:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.OLEFRAME:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.TOLERANCE:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DUMMY:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LONG_TRANSACTION:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACAD_TABLE:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.TABLECONTENT:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.CELLSTYLEMAP:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.GROUP_500:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.HATCH_500:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.IDBUFFER:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LAYER_INDEX:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LIGHT:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LWPLINE:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.OLE2FRAME_500:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SPATIAL_FILTER:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SPATIAL_INDEX:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SUN:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.TABLEGEOMETRY:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LSDEFINITION:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LSSTROKEPATTERNCOMPONENT:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LSINTERNALCOMPONENT:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LSCOMPOUNDCOMPONENT:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LSPOINTCOMPONENT:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LSSYMBOLCOMPONENT:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDBASSOCNETWORK:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDBASSOCVARIABLE:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDBASSOC2DCONSTRAINTGROUP:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDBASSOCDEPENDENCY:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDBASSOCVALUEDEPENDENCY:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDBASSOCGEOMDEPENDENCY:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDB_BLKREFOBJECTCONTEXTDATA_CLASS:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDB_TEXTOBJECTCONTEXTDATA_CLASS:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDB_MTEXTATTRIBUTEOBJECTCONTEXTDATA_CLASS:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDB_ANGDIMOBJECTCONTEXTDATA_CLASS:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDB_LEADEROBJECTCONTEXTDATA_CLASS:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDB_HATCHSCALECONTEXTDATA_CLASS:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDB_RADIMOBJECTCONTEXTDATA_CLASS:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDB_RADIMLRGOBJECTCONTEXTDATA_CLASS:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDB_DMDIMOBJECTCONTEXTDATA_CLASS:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDB_ORDDIMOBJECTCONTEXTDATA_CLASS:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDB_FCFOBJECTCONTEXTDATA_CLASS:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VBA_PROJECT_500:
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.XRECORD_500:
				{
					// Returning here rather than falling to the end gives the same null, but it
					// keeps these codes explicitly listed in the switch.
					return null;
				}
			#endregion
			#region Complex Objects
			// WIPEOUT and HISTORY come after the null group but behave like the earlier cases; a
			// case label's position in a C# switch does not affect which branch runs.
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.WIPEOUT:
				{
					return this.CreateWipeout(handle, (ZenviNor.FileFormats.Cad.CadObjects.Wipeout.CadWipeout)ownedObject, controlFlags);
				}
			case ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.HISTORY:
				{
					return this.CreateHistory(handle, (ZenviNor.FileFormats.Cad.CadObjects.CadAcshHistoryClass)ownedObject, controlFlags);
				}

			#endregion
		}

		// Reached for any type code without a case label, for example an integer outside the
		// enum's defined values cast to AcDbObjectType.
		return null;
	}

	/// <summary>
	/// Builds the extended-data writer from the flags, the handle writer and the container. The
	/// XdataWriter constructor takes cf first, unlike the record factories, which take the handle
	/// first. A derived factory can override this to supply its own XdataWriter subclass.
	/// </summary>
	public virtual XdataWriter CreateXdata(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadXdataContainer xdataContainer, DimensionData cf)
	{
		return new XdataWriter(cf, hand, xdataContainer);
	}

	/// <summary>
	/// Wraps the object writer context in a BinaryWriterAdapter and returns it through the
	/// CadParameterSink type, so callers depend only on the sink abstraction.
	/// </summary>
	public virtual CadParameterSink CreateSource(CadObjectWriter context)
	{
		return new BinaryWriterAdapter(context);
	}

	/// <summary>
	/// Creates a PolylineWriter from the flags, the handle writer and three object lists, forwarded
	/// unchanged in the order received. Callers must pass the lists in exactly this order, because
	/// the constructor receives them by position.
	/// </summary>
	public virtual PolylineWriter CreateContext(DimensionData cf, BitWriter5 hand, AcDbObjectList storage, IndexedEntityList bounds, DwgObjectList typeConverter)
	{
		return new PolylineWriter(cf, hand, storage, bounds, typeConverter);
	}

	/// <summary>
	/// CreateEntity calls this for ACAD_PROXY_OBJECT. It returns a ProxyObject built from the
	/// handle writer, the proxy object and the flags, in that order.
	/// </summary>
	public virtual CadObjectRecord3 CreateHji(BitWriter5 hand, CadProxyObject obj, DimensionData cf)
	{
		return new ProxyObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from the APPID case; builds the AppIdTableRecord variant for a CadAppIdTableObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateAppIdControl(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadAppIdTableObject obj, DimensionData cf)
	{
		return new AppIdTableRecord(hand, obj, cf);
	}

	/// <summary>
	/// Reached from the APPID_BLOCK case. It takes the same CadAppIdTableObject as
	/// CreateAppIdControl but builds DefaultInitializer3, so changing one of these methods leaves
	/// the other code's record unchanged.
	/// </summary>
	public virtual CadObjectRecord3 CreateAppIdBlock(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadAppIdTableObject obj, DimensionData cf)
	{
		return new DefaultInitializer3(hand, obj, cf);
	}

	/// <summary>
	/// Reached from the ARC case; the record is an ArcHandler built from the handle writer, the arc
	/// and the flags.
	/// </summary>
	public virtual CadObjectRecord3 CreateArc(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadArc obj, DimensionData cf)
	{
		return new ArcHandler(hand, obj, cf);
	}

	/// <summary>
	/// Reached from ATTDEF. Attribute definitions get TextEntityWriter, while CreateText below uses
	/// TextEntityWriter3, so the two text-like entities are handled by separate record classes.
	/// </summary>
	public virtual CadObjectRecord3 CreateAttDef(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttDef obj, DimensionData cf)
	{
		return new TextEntityWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from ATTRIB; attribute instances get AttribRecordWriter, which is separate from the
	/// ATTDEF record above.
	/// </summary>
	public virtual CadObjectRecord3 CreateAttrib(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttrib obj, DimensionData cf)
	{
		return new AttribRecordWriter(hand, obj, cf);
	}

	/// <summary>
	/// Builds a BlockDefinitionObject from a CadBlockEntity. No case in CreateEntity calls it, so
	/// it runs only when invoked directly or from an override.
	/// </summary>
	public virtual CadObjectRecord3 CreateBlockEntity(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadBlockEntity obj, DimensionData cf)
	{
		return new BlockDefinitionObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from BLOCK_CONTROL; builds a FlaggedObjectTemplate for the block table object.
	/// </summary>
	public virtual CadObjectRecord3 CreateBlockControl(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadBlockTableObject obj, DimensionData cf)
	{
		return new FlaggedObjectTemplate(hand, obj, cf);
	}

	/// <summary>
	/// Reached from BLOCK_HEADER; builds a BlockEntity for the same CadBlockTableObject class used
	/// by BLOCK_CONTROL.
	/// </summary>
	public virtual CadObjectRecord3 CreateBlockHeader(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadBlockTableObject obj, DimensionData cf)
	{
		return new BlockEntity(hand, obj, cf);
	}

	/// <summary>
	/// Builds a BlockEndHandler from a CadBlockNameEntity. No case in CreateEntity calls it; it is
	/// available to direct callers and overrides.
	/// </summary>
	public virtual CadObjectRecord3 CreateBlockName(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadBlockNameEntity obj, DimensionData cf)
	{
		return new BlockEndHandler(hand, obj, cf);
	}

	/// <summary>
	/// Passes AcDbObjectType.CIRCLE explicitly to CircleWriter, so the type code handed to the
	/// record is fixed here and not taken from the value CreateEntity switched on.
	/// </summary>
	public virtual CadObjectRecord3 CreateCircle(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadCircle obj, DimensionData cf)
	{
		return new CircleWriter(hand, obj, cf, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.CIRCLE);
	}

	/// <summary>
	/// Reached from DBCOLOR; builds a DbColorRecord from a CadDbColor.
	/// </summary>
	public virtual CadObjectRecord3 CreateDbColor(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadDbColor obj, DimensionData cf)
	{
		return new DbColorRecord(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DETAILVIEWSTYLE; DetailViewStyle is passed without any conversion to
	/// DetailViewStyleObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateDetailViewStyle(BitWriter5 hand, DetailViewStyle obj, DimensionData cf)
	{
		return new DetailViewStyleObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DGNDEFINITION. The definition and the underlay (next method) use separate
	/// writers, each cast from its own class in CreateEntity.
	/// </summary>
	public virtual CadObjectRecord3 CreateDgnDefinition(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition.CadDgnDefinition obj, DimensionData cf)
	{
		return new DgnDefinitionWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DGNUNDERLAY; builds a DgnUnderlayWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateDgnUnderlay(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadDgnUnderlay obj, DimensionData cf)
	{
		return new DgnUnderlayWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DIMASSOC; builds a DimAssocWriter from the CadDimAssoc.
	/// </summary>
	public virtual CadObjectRecord3 CreateDimAssoc(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssoc obj, DimensionData cf)
	{
		return new DimAssocWriter(hand, obj, cf);
	}

	/// <summary>
	/// Unlike the record factories, this takes a DimensionRenderer instead of a handle, object and
	/// flags. It returns the renderer's nested AttachmentWriter, typed as the nested OwnerHelper,
	/// so a derived factory can supply another OwnerHelper.
	/// </summary>
	public virtual DimensionRenderer.OwnerHelper CreateLwObject(DimensionRenderer renderer)
	{
		return new DimensionRenderer.AttachmentWriter(renderer);
	}

	/// <summary>
	/// Reached from DIMENSION_ALIGNED; builds an AlignedDimensionHandler.
	/// </summary>
	public virtual CadObjectRecord3 CreateAlignedDimension(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadAlignedDimension obj, DimensionData cf)
	{
		return new AlignedDimensionHandler(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DIMENSION_ANG_2Ln; the two-line angular dimension gets AngularDimensionLoader,
	/// which is separate from the three-point record below.
	/// </summary>
	public virtual CadObjectRecord3 CreateTwoLineAngularDimension(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Cad2LineAngularDimension obj, DimensionData cf)
	{
		return new AngularDimensionLoader(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DIMENSION_ANG_3Pt; builds a CadAngularDimension3PtObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateAngularDimension(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadAngularDimension obj, DimensionData cf)
	{
		return new CadAngularDimension3PtObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from ARC_DIMENSION; builds an ArcLengthDimensionWriter2.
	/// </summary>
	public virtual CadObjectRecord3 CreateArcLengthDimension(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadArcLengthDimension obj, DimensionData cf)
	{
		return new ArcLengthDimensionWriter2(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DIMENSION_DIAMETER; builds a DiametricDimensionWriter2.
	/// </summary>
	public virtual CadObjectRecord3 CreateDiametricDimension(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadDiametricDimension obj, DimensionData cf)
	{
		return new DiametricDimensionWriter2(hand, obj, cf);
	}

	/// <summary>
	/// Reached from LARGE_RADIAL_DIMENSION; a CadJoggedDimension gets a LargeRadialDimensionObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateJoggedDimension(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadJoggedDimension obj, DimensionData cf)
	{
		return new LargeRadialDimensionObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DIMENSION_LINEAR; a CadRotatedDimension gets a LinearDimensionWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateRotatedDimension(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadRotatedDimension obj, DimensionData cf)
	{
		return new LinearDimensionWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DIMENSION_ORDINATE; builds an OrdinateDimensionObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateOrdinateDimension(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadDimensionOrdinate obj, DimensionData cf)
	{
		return new OrdinateDimensionObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DIMENSION_RADIUS; builds a RadialDimensionHandler, which is separate from the
	/// large radial record.
	/// </summary>
	public virtual CadObjectRecord3 CreateRadialDimension(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadRadialDimension obj, DimensionData cf)
	{
		return new RadialDimensionHandler(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DIMSTYLE_BLOCK; builds a SettingsInitializer for the dimension style table
	/// object.
	/// </summary>
	public virtual CadObjectRecord3 CreateDimStyleBlockTable(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable obj, DimensionData cf)
	{
		return new SettingsInitializer(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DWFDEFINITION; builds a DwfDefinitionWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateDwfDefinition(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition.CadDwfDefinition obj, DimensionData cf)
	{
		return new DwfDefinitionWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DWFUNDERLAY; builds a DwfUnderlayWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateDwfUnderlay(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadDwfUnderlay obj, DimensionData cf)
	{
		return new DwfUnderlayWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from ELLIPSE; builds a CadEllipseObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateEllipse(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadEllipse obj, DimensionData cf)
	{
		return new CadEllipseObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from FACE3D; builds a FaceCornerWriter from the Cad3DFace.
	/// </summary>
	public virtual CadObjectRecord3 CreateFace3D(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Cad3DFace obj, DimensionData cf)
	{
		return new FaceCornerWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from FIELDLIST; builds a FieldListObject, which is separate from the single-field
	/// record below.
	/// </summary>
	public virtual CadObjectRecord3 CreateFieldList(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadFieldList obj, DimensionData cf)
	{
		return new FieldListObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from FIELD; builds a FieldWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateField(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Field.CadField obj, DimensionData cf)
	{
		return new FieldWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from GROUP. GROUP_500 falls in the null group of CreateEntity instead and never
	/// reaches this method.
	/// </summary>
	public virtual CadObjectRecord3 CreateGroup(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadGroup obj, DimensionData cf)
	{
		return new CadGroupObjectWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from GRADIENT_BACKGROUND; the solid and sky light backgrounds each have their own
	/// factory methods further down.
	/// </summary>
	public virtual CadObjectRecord3 CreateGradientBackground(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Background.CadGradientBackground obj, DimensionData cf)
	{
		return new GradientBackgroundObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from HATCH. HATCH_500 is in the null group and does not come here.
	/// </summary>
	public virtual CadObjectRecord3 CreateHatch(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch obj, DimensionData cf)
	{
		return new HatchGradientWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from the HISTORY case in the Complex Objects region; builds a HistoryClassRecord.
	/// </summary>
	public virtual CadObjectRecord3 CreateHistory(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadAcshHistoryClass obj, DimensionData cf)
	{
		return new HistoryClassRecord(hand, obj, cf);
	}

	/// <summary>
	/// Private and non-virtual, so derived factories can change insert handling only through
	/// CreateInsert and CreateMInsert. A positive RowCount or ColumnCount selects the multiple
	/// insert: RowCount 2 with ColumnCount 0 goes to CreateMInsert, while 0 and 0, or -1 and 0,
	/// fall to CreateInsert. A null obj throws NullReferenceException at the first property read.
	/// </summary>
	private CadObjectRecord3 CreateInsertEntity(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject obj, DimensionData cf)
	{
		// Either count alone is enough. A 1-by-3 grid and a 3-by-0 grid are both treated as
		// multiple inserts; only a value above zero in at least one count matters.
		if (obj.RowCount > 0 || obj.ColumnCount > 0)
		{
			return this.CreateMInsert(hand, obj, cf);
		}

		return this.CreateInsert(hand, obj, cf);
	}

	/// <summary>
	/// Builds the single-insert record; reached through CreateInsertEntity, never directly from the
	/// switch.
	/// </summary>
	public virtual CadObjectRecord3 CreateInsert(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject obj, DimensionData cf)
	{
		// EntityHandleWriter receives AcDbObjectType.INSERT explicitly, the same pattern
		// CreateCircle uses with CIRCLE.
		return new EntityHandleWriter(hand, obj, cf, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.INSERT);
	}

	/// <summary>
	/// Builds a PostLoadInitializer for inserts with a positive row or column count. It is reached
	/// through CreateInsertEntity; the MINSERT code in CreateEntity returns null instead of coming
	/// here.
	/// </summary>
	public virtual CadObjectRecord3 CreateMInsert(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject obj, DimensionData cf)
	{
		return new PostLoadInitializer(hand, obj, cf);
	}

	/// <summary>
	/// Reached from IMAGEDEFREACTOR; builds a RasterImageDefReactor.
	/// </summary>
	public virtual CadObjectRecord3 CreateImageDefReactor(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadRasterImageDefReactor obj, DimensionData cf)
	{
		return new RasterImageDefReactor(hand, obj, cf);
	}

	/// <summary>
	/// Reached from RASTERVARIABLES; builds a RasterVariablesObject from a
	/// CadRasterVariablesObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateRasterVariables(BitWriter5 hand, CadRasterVariablesObject obj, DimensionData cf)
	{
		return new RasterVariablesObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from IMAGEDEF; builds a RasterImageDefEntity, which is separate from the image
	/// entity record below.
	/// </summary>
	public virtual CadObjectRecord3 CreateImageDef(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadRasterImageDef obj, DimensionData cf)
	{
		return new RasterImageDefEntity(hand, obj, cf);
	}

	/// <summary>
	/// Reached from IMAGE; builds a CadRasterImageWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateImage(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadRasterImage obj, DimensionData cf)
	{
		return new CadRasterImageWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from LINE; builds a LineEntityData.
	/// </summary>
	public virtual CadObjectRecord3 CreateLine(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadLine obj, DimensionData cf)
	{
		return new LineEntityData(hand, obj, cf);
	}

	/// <summary>
	/// Reached from LTYPE_CONTROL; builds a DefaultEnabledHandler for the line type table object.
	/// </summary>
	public virtual CadObjectRecord3 CreateLineTypeControl(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject obj, DimensionData cf)
	{
		return new DefaultEnabledHandler(hand, obj, cf);
	}

	/// <summary>
	/// Reached from LAYOUT; a CadLayout gets a ViewportPlotRecord.
	/// </summary>
	public virtual CadObjectRecord3 CreateLayout(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadLayout obj, DimensionData cf)
	{
		return new ViewportPlotRecord(hand, obj, cf);
	}

	/// <summary>
	/// Reached from LEADER; builds an EmptyStateWriter from the CadLeader.
	/// </summary>
	public virtual CadObjectRecord3 CreateLeader(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadLeader obj, DimensionData cf)
	{
		return new EmptyStateWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from MLEADER; builds an MLeaderObject2. Its context handler comes from the separate
	/// CreateMLeaderContext method.
	/// </summary>
	public virtual CadObjectRecord3 CreateMLeader(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadMLeader obj, DimensionData cf)
	{
		return new MLeaderObject2(hand, obj, cf);
	}

	/// <summary>
	/// Unlike the record factories, this passes obj.ContextData rather than obj, so it reads a
	/// property first and throws NullReferenceException if obj is null. It returns an
	/// MLeaderContextHandler instead of a CadObjectRecord3.
	/// </summary>
	public virtual MLeaderContextHandler CreateMLeaderContext(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadMLeader obj, DimensionData cf)
	{
		return new MLeaderContextHandler(hand, obj.ContextData, cf);
	}

	public virtual CadObjectRecord3 CreateMLeaderStyle(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderStyleObject obj, DimensionData cf)
	{
		return null;
	}

	/// <summary>
	/// Reached from MLINESTYLE; builds a DefaultFlagWriter from the multiline style object.
	/// </summary>
	public virtual CadObjectRecord3 CreateMLineStyle(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleObject obj, DimensionData cf)
	{
		return new DefaultFlagWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from MLINE; builds a MultiLineEntity.
	/// </summary>
	public virtual CadObjectRecord3 CreateMultiLine(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadMultiLine obj, DimensionData cf)
	{
		return new MultiLineEntity(hand, obj, cf);
	}

	/// <summary>
	/// Reached from both ACDBPLACEHOLDER and PLACEHOLDER; builds a BooleanFlagRecord.
	/// </summary>
	public virtual CadObjectRecord3 CreatePlaceholder(BitWriter5 hand, CadPlaceholderObject obj, DimensionData cf)
	{
		return new BooleanFlagRecord(hand, obj, cf);
	}

	/// <summary>
	/// Reached from LAYER; builds a LayerRecordWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateLayer(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadLayerTable obj, DimensionData cf)
	{
		return new LayerRecordWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from LAYER_CONTROL; builds a FilterValidator for the same CadLayerTable class.
	/// </summary>
	public virtual CadObjectRecord3 CreateLayerControl(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadLayerTable obj, DimensionData cf)
	{
		return new FilterValidator(hand, obj, cf);
	}

	/// <summary>
	/// Reached from LWPOLYLINE. LWPLINE is a separate code in the null group and does not come
	/// here.
	/// </summary>
	public virtual CadObjectRecord3 CreateLwPolyline(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadLwPolyline obj, DimensionData cf)
	{
		return new PolylineDeltaCalculator(hand, obj, cf);
	}

	/// <summary>
	/// Reached from PLOTSETTINGS; builds a PlotStyleApplier.
	/// </summary>
	public virtual CadObjectRecord3 CreatePlotSettings(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadPlotSettings obj, DimensionData cf)
	{
		return new PlotStyleApplier(hand, obj, cf);
	}

	/// <summary>
	/// Reached from POINT; builds a PointObject2.
	/// </summary>
	public virtual CadObjectRecord3 CreatePoint(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadPoint obj, DimensionData cf)
	{
		return new PointObject2(hand, obj, cf);
	}

	/// <summary>
	/// Reached from POLYLINE_2D; builds a Polyline2DEntityHandler.
	/// </summary>
	public virtual CadObjectRecord3 CreatePolyline2D(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyline obj, DimensionData cf)
	{
		return new Polyline2DEntityHandler(hand, obj, cf);
	}

	/// <summary>
	/// Reached from POLYLINE_3D; builds a VertexCountingWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreatePolyline3D(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyline3D obj, DimensionData cf)
	{
		return new VertexCountingWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from POLYLINE_PFACE; builds a PolyFaceMeshEntity.
	/// </summary>
	public virtual CadObjectRecord3 CreatePolyFaceMesh(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyFaceMesh obj, DimensionData cf)
	{
		return new PolyFaceMeshEntity(hand, obj, cf);
	}

	/// <summary>
	/// Reached from POLYLINE_MESH; builds a PolygonMeshEntry.
	/// </summary>
	public virtual CadObjectRecord3 CreatePolygonMesh(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolygonMesh obj, DimensionData cf)
	{
		return new PolygonMeshEntry(hand, obj, cf);
	}

	/// <summary>
	/// Reached from RAPIDRTRENDERSETTINGS; builds a RapidRenderSettingsObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateRapidRtRenderSettings(BitWriter5 hand, RapidRtRenderSettings obj, DimensionData cf)
	{
		return new RapidRenderSettingsObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from RAY; builds a RayObject, which is separate from the XLINE record.
	/// </summary>
	public virtual CadObjectRecord3 CreateRay(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadRay obj, DimensionData cf)
	{
		return new RayObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from VBA_PROJECT. VBA_PROJECT_500 is in the null group.
	/// </summary>
	public virtual CadObjectRecord3 CreateVbaProject(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadVbaProject obj, DimensionData cf)
	{
		return new VbaProjectObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from VERTEX_2D; the only vertex kind with its own record class other than the face
	/// record.
	/// </summary>
	public virtual CadObjectRecord3 CreateVertex2D(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad2DVertex obj, DimensionData cf)
	{
		return new Vertex2DObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from VERTEX_3D. CadVertexRecord also serves mesh and poly-face vertices, so a change
	/// to that class affects all three vertex kinds.
	/// </summary>
	public virtual CadObjectRecord3 CreateVertex3D(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad3DVertex obj, DimensionData cf)
	{
		return new CadVertexRecord(hand, obj, cf);
	}

	/// <summary>
	/// Reached from VERTEX_MESH; builds the same CadVertexRecord class as the 3D vertex, here from
	/// a CadPolygonMeshVertex.
	/// </summary>
	public virtual CadObjectRecord3 CreateMeshVertex(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadPolygonMeshVertex obj, DimensionData cf)
	{
		return new CadVertexRecord(hand, obj, cf);
	}

	/// <summary>
	/// Reached from VERTEX_PFACE; builds a CadVertexRecord from a CadVertexPolyFaceMesh.
	/// </summary>
	public virtual CadObjectRecord3 CreatePolyFaceVertex(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadVertexPolyFaceMesh obj, DimensionData cf)
	{
		return new CadVertexRecord(hand, obj, cf);
	}

	/// <summary>
	/// Reached from VERTEX_PFACE_FACE; the face record gets a MeshVertexIndexWriter rather than a
	/// CadVertexRecord.
	/// </summary>
	public virtual CadObjectRecord3 CreateFaceRecord(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadFaceRecord obj, DimensionData cf)
	{
		return new MeshVertexIndexWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from SEQEND; builds a SeqendObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateSeqend(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadSeqend obj, DimensionData cf)
	{
		return new SeqendObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DICTIONARY; builds a CadDefaultsApplier.
	/// </summary>
	public virtual CadObjectRecord3 CreateDictionary(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionary obj, DimensionData cf)
	{
		return new CadDefaultsApplier(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DICTIONARYVAR; builds a DefaultEnabledEntity.
	/// </summary>
	public virtual CadObjectRecord3 CreateDictionaryVar(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadDictionaryVar obj, DimensionData cf)
	{
		return new DefaultEnabledEntity(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DICTIONARYWDFLT; builds a ReactorEnabledHandler.
	/// </summary>
	public virtual CadObjectRecord3 CreateDictionaryWithDefault(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionaryWithDefault obj, DimensionData cf)
	{
		return new ReactorEnabledHandler(hand, obj, cf);
	}

	/// <summary>
	/// Reached from MATERIAL; builds a CadMaterialRecord.
	/// </summary>
	public virtual CadObjectRecord3 CreateMaterial(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadMaterial obj, DimensionData cf)
	{
		return new CadMaterialRecord(hand, obj, cf);
	}

	/// <summary>
	/// Reached from MESH; builds a MeshEntityWriter. The polyline mesh types use their own methods.
	/// </summary>
	public virtual CadObjectRecord3 CreateMesh(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadMesh obj, DimensionData cf)
	{
		return new MeshEntityWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from SCALE; builds a ScaleObjectWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateScale(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadScale obj, DimensionData cf)
	{
		return new ScaleObjectWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from SECTIONVIEWSTYLE; builds a SectionViewStyleRecord.
	/// </summary>
	public virtual CadObjectRecord3 CreateSectionViewStyle(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadSectionViewStyle obj, DimensionData cf)
	{
		return new SectionViewStyleRecord(hand, obj, cf);
	}

	/// <summary>
	/// Reached from SKYLIGHT_BACKGROUND; builds a SkyLightBackgroundEntity.
	/// </summary>
	public virtual CadObjectRecord3 CreateSkyLightBackground(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadSkyLightBackGround obj, DimensionData cf)
	{
		return new SkyLightBackgroundEntity(hand, obj, cf);
	}

	/// <summary>
	/// Reached from SOLID_BACKGROUND; builds a SolidBackgroundObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateSolidBackground(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Background.CadSolidBackground obj, DimensionData cf)
	{
		return new SolidBackgroundObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from SOLID3D; builds a Solid3DObjectReader. The planar SOLID code uses CreateSolid
	/// instead.
	/// </summary>
	public virtual CadObjectRecord3 CreateSolid3D(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Cad3DSolid obj, DimensionData cf)
	{
		return new Solid3DObjectReader(hand, obj, cf);
	}

	/// <summary>
	/// Reached from SOLID; builds a SolidEntityWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateSolid(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadSolid obj, DimensionData cf)
	{
		return new SolidEntityWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from SORTENTSTABLE; a SortEntsTableObject2 gets a DefaultViewSetup.
	/// </summary>
	public virtual CadObjectRecord3 CreateSortEntsTable(BitWriter5 hand, SortEntsTableObject2 obj, DimensionData cf)
	{
		return new DefaultViewSetup(hand, obj, cf);
	}

	/// <summary>
	/// Reached from SPLINE; builds a CadObjectLoaderBase from the CadSpline.
	/// </summary>
	public virtual CadObjectRecord3 CreateSpline(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadSpline obj, DimensionData cf)
	{
		return new CadObjectLoaderBase(hand, obj, cf);
	}

	/// <summary>
	/// Reached from STYLE; builds a CadTextStyleHandler.
	/// </summary>
	public virtual CadObjectRecord3 CreateStyle(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadStyleTableObject obj, DimensionData cf)
	{
		return new CadTextStyleHandler(hand, obj, cf);
	}

	/// <summary>
	/// Reached from STYLE_CONTROL; builds a TrueFlagSetter for the same CadStyleTableObject class.
	/// </summary>
	public virtual CadObjectRecord3 CreateStyleControl(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadStyleTableObject obj, DimensionData cf)
	{
		return new TrueFlagSetter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from TABLESTYLES; a CadTableStyle gets a TextRecord.
	/// </summary>
	public virtual CadObjectRecord3 CreateTableStyle(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.TableStyle.CadTableStyle obj, DimensionData cf)
	{
		return new TextRecord(hand, obj, cf);
	}

	/// <summary>
	/// Reached from TEXT; builds a TextEntityWriter3.
	/// </summary>
	public virtual CadObjectRecord3 CreateText(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadText obj, DimensionData cf)
	{
		return new TextEntityWriter3(hand, obj, cf);
	}

	/// <summary>
	/// Reached from MTEXT; builds a BackgroundFillWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateMText(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadMText obj, DimensionData cf)
	{
		return new BackgroundFillWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from OLE2FRAME. OLEFRAME and OLE2FRAME_500 are in the null group.
	/// </summary>
	public virtual CadObjectRecord3 CreateOle2Frame(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadOle2Frame obj, DimensionData cf)
	{
		return new ShadowModeWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from PDFDEFINITION; builds a PdfDefinitionWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreatePdfDefinition(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition.CadPdfDefinition obj, DimensionData cf)
	{
		return new PdfDefinitionWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from PDFUNDERLAY; builds a PdfUnderlayWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreatePdfUnderlay(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadPdfUnderlay obj, DimensionData cf)
	{
		return new PdfUnderlayWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from ACDBPERSSUBENTMANAGER; builds a PersSubentManagerRecord.
	/// </summary>
	public virtual CadObjectRecord3 CreatePersSubentManager(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager.CadAcDbPersSubentManager obj, DimensionData cf)
	{
		return new PersSubentManagerRecord(hand, obj, cf);
	}

	/// <summary>
	/// Reached from ACDBASSOCPERSSUBENTMANAGER; builds a PersSubentManagerObject2, separate from
	/// the plain manager record above.
	/// </summary>
	public virtual CadObjectRecord3 CreateAssocPersSubentManager(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager.CadAcDbAssocPersSubentManager obj, DimensionData cf)
	{
		return new PersSubentManagerObject2(hand, obj, cf);
	}

	/// <summary>
	/// Reached from ACAD_EVALUATION_GRAPH; builds an EvaluationGraphObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateEvaluationGraph(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraph obj, DimensionData cf)
	{
		return new EvaluationGraphObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from ACSH_BOX_CLASS; builds an AcshBoxWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateAcshBox(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadAcshBoxClass obj, DimensionData cf)
	{
		return new AcshBoxWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from ACSH_CONE_CLASS; builds an AcshConeClassRecord.
	/// </summary>
	public virtual CadObjectRecord3 CreateAcshCone(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadAcshConeClass obj, DimensionData cf)
	{
		return new AcshConeClassRecord(hand, obj, cf);
	}

	/// <summary>
	/// Reached from ACSH_CYLINDER_CLASS; builds a CylinderClassWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateAcshCylinder(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadAcshCylinderClass obj, DimensionData cf)
	{
		return new CylinderClassWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from ACSH_PYRAMID_CLASS; builds an AcshPyramidObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateAcshPyramid(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadAcshPyramidClass obj, DimensionData cf)
	{
		return new AcshPyramidObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from ACSH_SPHERE_CLASS; builds a SphereClassEntry.
	/// </summary>
	public virtual CadObjectRecord3 CreateAcshSphere(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadAcshSphereClass obj, DimensionData cf)
	{
		return new SphereClassEntry(hand, obj, cf);
	}

	/// <summary>
	/// Reached from ACSH_TORUS_CLASS; builds a TorusClassObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateAcshTorus(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadAcshTorusClass obj, DimensionData cf)
	{
		return new TorusClassObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from ACSH_WEDGE_CLASS; builds a WedgeClassObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateAcshWedge(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadAcshWedgeClass obj, DimensionData cf)
	{
		return new WedgeClassObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from VISUALSTYLE; builds a VisualStyleObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateVisualStyle(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadVisualStyle obj, DimensionData cf)
	{
		return new VisualStyleObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from VLO_VL; builds a VloVlObjectRecord.
	/// </summary>
	public virtual CadObjectRecord3 CreateVloVl(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadVloVlObject obj, DimensionData cf)
	{
		return new VloVlObjectRecord(hand, obj, cf);
	}

	/// <summary>
	/// Reached from XRECORD; builds a DefaultFlagSetter. XRECORD_500 is in the null group.
	/// </summary>
	public virtual CadObjectRecord3 CreateXRecord(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadXRecord obj, DimensionData cf)
	{
		return new DefaultFlagSetter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from LTYPE; builds a LineTypeTableWriter2.
	/// </summary>
	public virtual CadObjectRecord3 CreateLineType(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject obj, DimensionData cf)
	{
		return new LineTypeTableWriter2(hand, obj, cf);
	}

	/// <summary>
	/// Reached from DIMSTYLE; builds a DimStyleColorDefaults.
	/// </summary>
	public virtual CadObjectRecord3 CreateDimStyleTable(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable obj, DimensionData cf)
	{
		return new DimStyleColorDefaults(hand, obj, cf);
	}

	/// <summary>
	/// Reached from UCS_CONTROL; builds a PltEnableStateCommand.
	/// </summary>
	public virtual CadObjectRecord3 CreateUcsControl(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadUcsTableObject obj, DimensionData cf)
	{
		return new PltEnableStateCommand(hand, obj, cf);
	}

	/// <summary>
	/// Reached from UCS; builds a UcsDataWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateUcs(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadUcsTableObject obj, DimensionData cf)
	{
		return new UcsDataWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from VIEW_CONTROL; builds a DefaultFlagsWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateViewControl(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadViewTableObject obj, DimensionData cf)
	{
		return new DefaultFlagsWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from VP_ENT_HDR; builds a ViewportWriter from the CadViewport.
	/// </summary>
	public virtual CadObjectRecord3 CreateViewportHeader(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadViewport obj, DimensionData cf)
	{
		return new ViewportWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from VPORT_CONTROL; builds a FlaggedObject2.
	/// </summary>
	public virtual CadObjectRecord3 CreateVportControl(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject obj, DimensionData cf)
	{
		return new FlaggedObject2(hand, obj, cf);
	}

	/// <summary>
	/// Reached from VPORT; builds a VportTableRecord.
	/// </summary>
	public virtual CadObjectRecord3 CreateVport(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject obj, DimensionData cf)
	{
		return new VportTableRecord(hand, obj, cf);
	}

	/// <summary>
	/// Reached from VIEWPORT; builds a ShadePlotSetting from the same CadViewport class used by
	/// VP_ENT_HDR.
	/// </summary>
	public virtual CadObjectRecord3 CreateViewport(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadViewport obj, DimensionData cf)
	{
		return new ShadePlotSetting(hand, obj, cf);
	}

	/// <summary>
	/// Reached from VIEW; builds a UcsReferenceHandler.
	/// </summary>
	public virtual CadObjectRecord3 CreateView(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadTables.CadViewTableObject obj, DimensionData cf)
	{
		return new UcsReferenceHandler(hand, obj, cf);
	}

	/// <summary>
	/// Reached from XLINE; builds an XLineObject.
	/// </summary>
	public virtual CadObjectRecord3 CreateXLine(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadXLine obj, DimensionData cf)
	{
		return new XLineObject(hand, obj, cf);
	}

	/// <summary>
	/// Reached from WIPEOUT in the Complex Objects region; builds a WipeoutWriter.
	/// </summary>
	public virtual CadObjectRecord3 CreateWipeout(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.Wipeout.CadWipeout obj, DimensionData cf)
	{
		return new WipeoutWriter(hand, obj, cf);
	}

	/// <summary>
	/// Reached from WIPEOUTVARIABLE; builds a WipeoutVariablesObject, which is separate from the
	/// wipeout entity record.
	/// </summary>
	public virtual CadObjectRecord3 CreateWipeoutVariables(BitWriter5 hand, ZenviNor.FileFormats.Cad.CadObjects.CadWipeoutVariables obj, DimensionData cf)
	{
		return new WipeoutVariablesObject(hand, obj, cf);
	}

	/// <summary>
	/// This implementation always throws NotSupportedException, with a message fetched from a
	/// resource lookup, and never returns normally. Because it is virtual, a derived factory can
	/// replace it.
	/// </summary>
	public virtual void ThrowUnsupported()
	{
		throw new System.NotSupportedException(ResourceStrings2.GetString(-923363069));
	}
	#endregion
}
