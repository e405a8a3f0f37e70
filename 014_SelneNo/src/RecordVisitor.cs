/*
 * Provides one empty virtual visit method per record kind, numbered VisitRecord01 to
 * VisitRecord121, plus a byte helper. A subclass overrides only the kinds it handles, and calls
 * for any other kind fall through to the empty defaults and do nothing. Because the class is not
 * abstract, a plain instance is a visitor that ignores every record. It keeps no state, and
 * AppendHexBytes does not touch the visit methods; it only joins an attribute's bytes onto an
 * existing array.
 */
#pragma warning disable
    [Tag]
    internal class RecordVisitor
#pragma warning restore
    {
#pragma warning disable
        /// <summary>
        /// Every default body is empty and returns nothing, so a caller cannot tell from the return
        /// whether a record was handled, and an override loses nothing by skipping the base call.
        /// </summary>
        public virtual void VisitRecord01(PathSection item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord02(HatchDefinitionBlock item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord03(CadPointEntity item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord04(SubentityManagerData item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord05(NamedComponent item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord06(DefaultEntity item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord07(AcdSeeDataBlock item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord08(AcdsSchemaObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord09(AcdsRecordItem item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord10(Solid3DObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord11(MeshObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord12(PlaneSurfaceEntity item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord13(RegionResourceBlock item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord14(BodyEntity item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord15(ShapeSettings2 item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord16(AttributeRecord item) { }
#pragma warning restore
#pragma warning disable
        /// <summary>
        /// RevolvedSurface, ExtrudedSurfaceEntity, DwgLoftedSurface and SweptSurfaceEntity each
        /// have their own method from VisitRecord17 to VisitRecord20, so handling all four means
        /// overriding all four.
        /// </summary>
        public virtual void VisitRecord17(RevolvedSurface item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord18(ExtrudedSurfaceEntity item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord19(DwgLoftedSurface item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord20(SweptSurfaceEntity item) { }
#pragma warning restore
#pragma warning disable
        /// <summary>
        /// VisitRecord21 and VisitRecord22 both take a DxfObject, so the caller's choice of name
        /// decides which override runs, and overriding only one leaves calls through the other
        /// doing nothing.
        /// </summary>
        public virtual void VisitRecord21(DxfObject item) { }
#pragma warning restore
#pragma warning disable
        /// <summary>
        /// Twin of VisitRecord21 for the same parameter type; both need checking when the handling
        /// of DxfObject records changes.
        /// </summary>
        public virtual void VisitRecord22(DxfObject item) { }
#pragma warning restore
#pragma warning disable
        /// <summary>
        /// The only visit method with a second argument; the default ignores both item and flag,
        /// and an override receives flag exactly as the caller passed it.
        /// </summary>
        public virtual void VisitRecord23(SettingsStore item, bool flag) { }
#pragma warning restore
#pragma warning disable
        /// <summary>
        /// Shares BlockHeaderObject with VisitRecord82; the two are separate entry points, so an
        /// override of one is not reached through the other.
        /// </summary>
        public virtual void VisitRecord24(BlockHeaderObject item) { }
#pragma warning restore
#pragma warning disable
        /// <summary>
        /// Takes CadObjectBase, while VisitRecord83 takes CadObject; these are different types with
        /// separate overrides.
        /// </summary>
        public virtual void VisitRecord25(CadObjectBase item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord26(ProxyEntity item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord27(DwgDataObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord28(ShapeGroup item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord29(DocumentNode item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord30(TableContent item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord31(GeometryTable item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord32(DgnUnderlayBase item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord33(SectionManagerObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord34(SectionSettings item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord35(BlockEntity item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord36(ActionPanel item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord37(ShapeActionNode item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord38(BlockFlipActionObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord39(BlockMoveAction item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord40(ItemCollection2 item) { }
#pragma warning restore
#pragma warning disable
        /// <summary>
        /// TextEntity2 here and TextEntity in VisitRecord71 are distinct parameter types, each with
        /// its own default.
        /// </summary>
        public virtual void VisitRecord41(TextEntity2 item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord42(FieldListNode item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord43(ShapeContainer item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord44(MeasurementRecord item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord45(DwgViewport item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord46(CadProxyObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord47(EffectStack item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord48(RenderContext5 item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord49(RenderSettings2 item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord50(ProfileSet item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord51(NavisworksModelDefinition item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord52(RenderEnvironment item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord53(TableRecord item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord54(SpatialFilter item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord55(LightListView item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord56(LayerFilter item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord57(DropShadowEffect item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord58(ReportWriter item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord59(ViewHost item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord60(ReportSection item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord61(DictionaryObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord62(AcmDictionaryBinder item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord63(ParameterGroup item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord64(ItemList4 item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord65(HelixCurveData item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord66(ChannelState item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord67(LightweightPolyline item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord68(StyledEntity item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord69(MultiLeaderObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord70(ImageSettings item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord71(TextEntity item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord72(ImageObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord73(DocumentSettings item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord74(BoundedShape item) { }
#pragma warning restore
#pragma warning disable
        /// <summary>
        /// DwgPropertyObject is also the type whose origin PositionOffset.ApplyTransform adds to
        /// its offsets.
        /// </summary>
        public virtual void VisitRecord75(DwgPropertyObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord76(GeometryNode item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord77(SplineWriter item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord78(MetadataGroup item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord79(TableObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord80(ViewRecord item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord81(ViewportSettings item) { }
#pragma warning restore
#pragma warning disable
        /// <summary>
        /// Second method for BlockHeaderObject, besides VisitRecord24.
        /// </summary>
        public virtual void VisitRecord82(BlockHeaderObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord83(CadObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord84(ExtendedRecord item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord85(DimensionSettings item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord86(StringDictionaryEntry item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord87(DetailViewStyleSubscriber item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord88(BlockVisibilityFilter item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord89(PointParameterBlock item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord90(BlockAlignmentObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord91(BlockAlignmentGripObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord92(ItemCollectionHolder item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord93(BlockPointParameterList item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord94(MLeaderContextObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord95(BlockLinearParametersRecord item) { }
#pragma warning restore
#pragma warning disable
        /// <summary>
        /// CadDrawingSettings2 here and CadDrawingSettings in VisitRecord108 are separate parameter
        /// types with separate defaults.
        /// </summary>
        public virtual void VisitRecord96(CadDrawingSettings2 item) { }
#pragma warning restore
#pragma warning disable
        /// <summary>
        /// The grip types in VisitRecord97 to VisitRecord101, and GripNode in VisitRecord105, each
        /// have their own method and none forwards to another, so shared grip handling has to be
        /// called from each override.
        /// </summary>
        public virtual void VisitRecord97(BlockVisibilityGrip item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord98(RotationGripTool item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord99(BlockGripLocationHandler item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord100(BlockGripNode item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord101(BlockLinearGripper item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord102(HistoryObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord103(SkylightBackground item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord104(PyramidLayerSet item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord105(GripNode item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord106(AssociationNetwork item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord107(MaterialCatalog item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord108(CadDrawingSettings item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord109(PlaceholderObject item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord110(CadScaleHandler item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord111(StyleRecord item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord112(TableStyleSet item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord113(ViewRoot item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord114(CadRegistration item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord115(CellStyleMapObject item) { }
#pragma warning restore
#pragma warning disable
        /// <summary>
        /// Table-named types appear in several methods, VisitRecord30, 53, 79 and 116 among them,
        /// and the defaults don't forward between them.
        /// </summary>
        public virtual void VisitRecord116(TableEntity item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord117(ContentFormatNode item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord118(MarginAwareElement item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord119(CellMarginContainer item) { }
#pragma warning restore
#pragma warning disable
        public virtual void VisitRecord120(GridFormatRecord item) { }
#pragma warning restore
#pragma warning disable
        /// <summary>
        /// Last numbered visit method; the numbers run from 01 to 121 with no gaps, in declaration
        /// order.
        /// </summary>
        public virtual void VisitRecord121(ObjectRecord4 item) { }
#pragma warning restore
#pragma warning disable
        /// <summary>
        /// Returns data followed by the attribute's bytes. A BinaryValue contributes its raw data,
        /// and any other attribute's Value is read as pairs of hex digits, e.g. data [0x01] with
        /// Value "A0FF" gives [0x01, 0xA0, 0xFF]. The array passed in is never written to, and the
        /// method is not virtual, so every subclass shares it.
        /// </summary>
        public byte[] AppendHexBytes(byte[] data, CadAttribute attribute)
#pragma warning restore
        {
            // A binary attribute has its own data appended to data without hex decoding.
            var binary = (object)attribute as BinaryValue;
            if (binary != null)
            {
                // This branch never reads attribute.Value, so any text value a BinaryValue carries
                // is ignored.
                var bytes = binary.GetData();
                // With nothing to append to, the array GetData returned is handed back directly
                // instead of a new copy.
                if (data == null || data.Length == 0)
                    return bytes;
                // Data comes first and the attribute bytes follow, e.g. [1, 2] and [3] give [1, 2,
                // 3].
                var combined = new byte[data.Length + bytes.Length];
                data.CopyTo(combined, 0);
                bytes.CopyTo(combined, data.Length);
                return combined;
            }

            // A null or empty text value yields null, whatever data holds; binary attributes have
            // already returned above and never reach this check.
            if (string.IsNullOrEmpty(attribute.Value))
                return null;

            // From here data must be non-null, since its Length is read. Integer division drops a
            // trailing odd digit, so a five-character Value adds two bytes and its last character
            // is never parsed.
            var n = data.Length + attribute.Value.Length / 2;
            var array = new byte[n];
            data.CopyTo(array, 0);
            var j = data.Length;
            var k = 0;

            // k advances two characters for each byte j fills, so the loop ends once the n -
            // data.Length new bytes are written.
            while (j < array.Length)
            {
                // NumberStyles.HexNumber accepts upper or lower case digits; a pair that is not
                // hex throws FormatException, and no partial result is returned.
                array[j] = byte.Parse(attribute.Value.Substring(k, 2), System.Globalization.NumberStyles.HexNumber);
                j++;
                k += 2;
            }
            // The result is a new array, separate from both the caller's data and the working
            // array.
            data = new byte[n];
            array.CopyTo(data, 0);

            return data;
        }
    }
