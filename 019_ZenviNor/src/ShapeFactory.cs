/// <summary>
/// Maps a numeric record code or a keyword string to a new IBinaryRecord, and returns null when
/// nothing matches. Both overloads are chains of equality tests that return on the first hit, so
/// each call creates a fresh object and nothing is kept between calls. The string overload compares
/// the name against keywords fetched from ResourceStrings2, one test at a time. Near its end, it
/// also compares against control-character constants exposed by token classes.
/// </summary>
internal sealed class ShapeFactory
{
    /// <summary>
    /// Codes are not tested in numeric order, but each value appears only once in this chain, so
    /// the order does not change the result. A code with no branch, such as 69, 70, 154 or 183,
    /// falls through to null. So do negative codes and any code above 185.
    /// </summary>
    public static IBinaryRecord Create(int code)
    {
        // An unmatched code passes every test below before it returns null, so the cost of a
        // lookup grows with how late its branch sits.
        if (code == 73)
        {
            return new ApplicationDataRecord();
        }

        if (code == 72)
        {
            return new DataSourceInfo();
        }

        if (code == 96)
        {
            return new HeaderFormatter();
        }

        if (code == 97)
        {
            return new KeywordElementHandler();
        }

        if (code == 148)
        {
            return new ObjectTypeFilter();
        }

        if (code == 99)
        {
            return new PatternFillRecord();
        }

        if (code == 100)
        {
            return new CharAngleProperty();
        }

        if (code == 86)
        {
            return new WritingModeProperty();
        }

        if (code == 125)
        {
            return new CharBoldAttribute();
        }

        if (code == 101)
        {
            return new CharScaleRenderer();
        }

        if (code == 102)
        {
            return new CharShearProperty();
        }

        if (code == 103)
        {
            return new ClipRegionRecord();
        }

        if (code == 127)
        {
            return new ClipModeHandler();
        }

        if (code == 104)
        {
            return new ClipRegionRecord2();
        }

        if (code == 98)
        {
            return new ColorValueRecord();
        }

        if (code == 105)
        {
            return new KeywordedStyle();
        }

        if (code == 106)
        {
            return new PaletteComponent();
        }

        if (code == 146)
        {
            return new AllObjectsRecord();
        }

        if (code == 88)
        {
            return new ColorTreatmentEffect();
        }

        if (code == 107)
        {
            return new PointMarkerAttribute();
        }

        if (code == 108)
        {
            return new PointPrimitive();
        }

        if (code == 87)
        {
            return new CharacterSetRecord();
        }

        if (code == 110)
        {
            return new FillModeWriter();
        }

        if (code == 111)
        {
            return new TextStyleAttribute();
        }

        if (code == 109)
        {
            return new DitherSettings();
        }

        if (code == 113)
        {
            return new LineCapStyleOperator();
        }

        if (code == 112)
        {
            return new DashRecord();
        }

        if (code == 114)
        {
            return new LineJoinStyleWriter();
        }

        if (code == 115)
        {
            return new MiterLengthProperty();
        }

        if (code == 126)
        {
            return new ObjectFilterSet();
        }

        if (code == 116)
        {
            return new ElementStyleVisitor();
        }

        if (code == 117)
        {
            return new PageOriginHandler();
        }

        if (code == 118)
        {
            return new PageRotation();
        }

        if (code == 119)
        {
            return new MeasureScaleHandler();
        }

        if (code == 128)
        {
            return new ReferenceResetVisitor();
        }

        if (code == 120)
        {
            return new TxModeHandler();
        }

        if (code == 121)
        {
            return new PenRecord();
        }

        if (code == 122)
        {
            return new PenWidthProperty();
        }

        if (code == 123)
        {
            return new RasterBindingEntity();
        }

        if (code == 124)
        {
            return new TransformOperation();
        }

        // The chain jumps back to codes in the 60s here; this placement has no effect on the
        // result because no two tests share a value.
        if (code == 67)
        {
            return new PrintAttributeSet();
        }

        if (code == 65)
        {
            return new MeasureEntry();
        }

        if (code == 71)
        {
            return new CommentRecord();
        }

        if (code == 68)
        {
            return new PageCopiesObject();
        }

        if (code == 66)
        {
            return new TrackingAttribute();
        }

        // Codes 145 to 163 follow, mixed with 132 to 134; 154 and 156 have no branch and yield
        // null.
        if (code == 145)
        {
            return new ArcGeometryRecord();
        }

        if (code == 147)
        {
            return new BezierPathObject();
        }

        if (code == 149)
        {
            return new CurveRecord2();
        }

        if (code == 150)
        {
            return new BoundingBoxPrimitive();
        }

        if (code == 151)
        {
            return new ArcShape();
        }

        if (code == 132)
        {
            return new ItemProvider2();
        }

        if (code == 152)
        {
            return new BoundingBoxEntity();
        }

        if (code == 153)
        {
            return new BoundingBoxLayer();
        }

        if (code == 155)
        {
            return new SplineData();
        }

        if (code == 157)
        {
            return new SplineEntity3();
        }

        if (code == 133)
        {
            return new ClosePathRecord();
        }

        if (code == 134)
        {
            return new RecordEmitter();
        }

        if (code == 158)
        {
            return new BoundaryPrimitive();
        }

        if (code == 159)
        {
            return new ArcRecord2();
        }

        if (code == 160)
        {
            return new BoundingBoxFeature();
        }

        if (code == 161)
        {
            return new BoundingBoxNode();
        }

        if (code == 162)
        {
            return new EllipseShapeElement();
        }

        if (code == 163)
        {
            return new EllipseShape();
        }

        // The 176 to 185 range is spread over the next branches out of sequence; 183 is missing
        // and yields null.
        if (code == 176)
        {
            return new PrinterImageSettings();
        }

        if (code == 179)
        {
            return new ColorMappingRecord();
        }

        if (code == 182)
        {
            return new UnsupportedRecord();
        }

        if (code == 178)
        {
            return new ListItemProvider();
        }

        if (code == 181)
        {
            return new MarkerNode();
        }

        if (code == 184)
        {
            return new MarkerTag();
        }

        if (code == 177)
        {
            return new ImageBlockRecord();
        }

        if (code == 180)
        {
            return new ImageBlockSettings();
        }

        if (code == 185)
        {
            return new ScanLinesRecord();
        }

        // Codes in the low 80s and 90s appear again here in scattered order; 89 and 90 have no
        // branch anywhere and yield null.
        if (code == 91)
        {
            return new StreamNameAttribute();
        }

        if (code == 93)
        {
            return new PlaceholderNode();
        }

        if (code == 94)
        {
            return new DirectoryEntryRecord();
        }

        if (code == 92)
        {
            return new StreamDataLengthAttribute();
        }

        if (code == 95)
        {
            return new StreamNameRecord();
        }

        if (code == 82)
        {
            return new FontNameProperty();
        }

        if (code == 79)
        {
            return new FontIndexRecord();
        }

        if (code == 84)
        {
            return new CommandHandler2();
        }

        if (code == 81)
        {
            return new CommandHandler();
        }

        if (code == 83)
        {
            return new CadCharacterRecord();
        }

        if (code == 80)
        {
            return new FontHeaderRecord();
        }

        if (code == 85)
        {
            return new FontNameRecord();
        }

        // Codes 168 and 169 are the only ones between 164 and 175 with a branch.
        if (code == 168)
        {
            return new PlotSeriesElement();
        }

        if (code == 169)
        {
            return new SpacingDataRecord();
        }

        // Reached for any code without a branch. Callers receive null rather than an exception, so
        // any caller that uses the result must check it first.
        return null;
    }

    /// <summary>
    /// The name is compared with ==, which for C# strings is ordinal and case-sensitive equality. A
    /// name that differs from a keyword only in case or surrounding spaces matches nothing and
    /// yields null.
    /// </summary>
    public static IBinaryRecord Create(string name)
    {
        // Each test calls ResourceStrings2.GetString again, so resolving a name late in the chain
        // performs every earlier lookup first. If two lookups yield the same text, the earlier
        // branch wins because each match returns at once.
        if (name == ResourceStrings2.GetString(-922798063))
        {
            return new IndexedObjectRef();
        }

        if (name == ResourceStrings2.GetString(-922798037))
        {
            return new NumberedValue();
        }

        if (name == ResourceStrings2.GetString(-922798074))
        {
            return new FloatParameter();
        }

        if (name == ResourceStrings2.GetString(-922797588))
        {
            return new SingleValueField();
        }

        if (name == ResourceStrings2.GetString(-922797625))
        {
            return new NumberedIntItem();
        }

        if (name == ResourceStrings2.GetString(-923526744))
        {
            return new DocumentSyncHandler();
        }

        if (name == ResourceStrings2.GetString(-922797322))
        {
            return new FloatParameter3();
        }

        if (name == ResourceStrings2.GetString(-922797375))
        {
            return new CounterField();
        }

        if (name == ResourceStrings2.GetString(-922797348))
        {
            return new NumericSetting();
        }

        if (name == ResourceStrings2.GetString(-922797385))
        {
            return new HandleReference2();
        }

        if (name == ResourceStrings2.GetString(-922797438))
        {
            return new AttributeBuilder();
        }

        if (name == ResourceStrings2.GetString(-922797466))
        {
            return new SequenceNumberTag();
        }

        if (name == ResourceStrings2.GetString(-922797455))
        {
            return new EntityHandle();
        }

        if (name == ResourceStrings2.GetString(-922797492))
        {
            return new LevelCommand();
        }

        if (name == ResourceStrings2.GetString(-922797548))
        {
            return new RotateCommand();
        }

        if (name == ResourceStrings2.GetString(-922797073))
        {
            return new IndexedItem3();
        }

        if (name == ResourceStrings2.GetString(-922797062))
        {
            return new IntegerValue2();
        }

        if (name == ResourceStrings2.GetString(-922797099))
        {
            return new CountValue2();
        }

        if (name == ResourceStrings2.GetString(-922797152))
        {
            return new AssociatedValue();
        }

        if (name == ResourceStrings2.GetString(-922802185))
        {
            return new EntityReference3();
        }

        if (name == ResourceStrings2.GetString(-922802238))
        {
            return new IndexedStatement();
        }

        if (name == ResourceStrings2.GetString(-922802211))
        {
            return new IntValueRecord();
        }

        if (name == ResourceStrings2.GetString(-922802264))
        {
            return new ValueTag();
        }

        if (name == ResourceStrings2.GetString(-922802301))
        {
            return new PlaceholderSerializer2();
        }

        if (name == ResourceStrings2.GetString(-922802295))
        {
            return new NumberedSwitchItem();
        }

        if (name == ResourceStrings2.GetString(-922802332))
        {
            return new IndexedEntry2();
        }

        if (name == ResourceStrings2.GetString(-922802305))
        {
            return new NumberedRecord();
        }

        if (name == ResourceStrings2.GetString(-923423722))
        {
            return new TextFormatSpec();
        }

        if (name == ResourceStrings2.GetString(-922802344))
        {
            return new ScaleSetting3();
        }

        if (name == ResourceStrings2.GetString(-922802381))
        {
            return new LineWeight3();
        }

        if (name == ResourceStrings2.GetString(-922802418))
        {
            return new FontSizeOption();
        }

        if (name == ResourceStrings2.GetString(-923333573))
        {
            return new TextEntry();
        }

        if (name == ResourceStrings2.GetString(-923333629))
        {
            return new StringValueNode();
        }

        if (name == ResourceStrings2.GetString(-922802407))
        {
            return new IndexedColorRecord();
        }

        if (name == ResourceStrings2.GetString(-922797834))
        {
            return new ParenthesisTokenSpec();
        }

        if (name == ResourceStrings2.GetString(-922797828))
        {
            return new CountedLabel();
        }

        if (name == ResourceStrings2.GetString(-922797865))
        {
            return new OffsetCode();
        }

        if (name == ResourceStrings2.GetString(-922797918))
        {
            return new FlaggedCodePoint();
        }

        if (name == ResourceStrings2.GetString(-922797981))
        {
            return new DscLevelBlock();
        }

        if (name == ResourceStrings2.GetString(-922797954))
        {
            return new NamedCodePoint();
        }

        if (name == ResourceStrings2.GetString(-922798007))
        {
            return new LayerIndex();
        }

        if (name == ResourceStrings2.GetString(-922797125))
        {
            return new IntegerValue4();
        }

        if (name == ResourceStrings2.GetString(-922797162))
        {
            return new FloatValue5();
        }

        if (name == ResourceStrings2.GetString(-922797215))
        {
            return new OptionalFloat();
        }

        if (name == ResourceStrings2.GetString(-922797188))
        {
            return new ClosePathOp();
        }

        if (name == ResourceStrings2.GetString(-922797246))
        {
            return new EmptyDescriptor();
        }

        if (name == ResourceStrings2.GetString(-922797240))
        {
            return new LayerTag();
        }

        if (name == ResourceStrings2.GetString(-922797217))
        {
            return new IndexedRecord2();
        }

        if (name == ResourceStrings2.GetString(-922797270))
        {
            return new TimingCode();
        }

        if (name == ResourceStrings2.GetString(-922797300))
        {
            return new RasterSettings();
        }

        if (name == ResourceStrings2.GetString(-922797263))
        {
            return new ColorSpaceOp();
        }

        if (name == ResourceStrings2.GetString(-922797293))
        {
            return new LineWeightRecord();
        }

        if (name == ResourceStrings2.GetString(-922796818))
        {
            return new IndexedRecord5();
        }

        if (name == ResourceStrings2.GetString(-922796807))
        {
            return new ObjectIndex();
        }

        if (name == ResourceStrings2.GetString(-922796844))
        {
            return new IndexSettingValue();
        }

        if (name == ResourceStrings2.GetString(-922796881))
        {
            return new ShortIndexItem();
        }

        if (name == ResourceStrings2.GetString(-922796870))
        {
            return new IntegerParameter();
        }

        if (name == ResourceStrings2.GetString(-922803088))
        {
            return new TokenSettings();
        }

        if (name == ResourceStrings2.GetString(-922797671))
        {
            return new ModeCommand();
        }

        if (name == ResourceStrings2.GetString(-922797708))
        {
            return new IntTag();
        }

        if (name == ResourceStrings2.GetString(-922797745))
        {
            return new FlagSetting();
        }

        if (name == ResourceStrings2.GetString(-922797734))
        {
            return new IndentCommand();
        }

        if (name == ResourceStrings2.GetString(-922797771))
        {
            return new ModeRecord();
        }

        if (name == ResourceStrings2.GetString(-922797824))
        {
            return new GraphicsStateOp();
        }

        if (name == ResourceStrings2.GetString(-922797797))
        {
            return new PositiveIntTag();
        }

        if (name == ResourceStrings2.GetString(-922803032))
        {
            return new PlotCommand();
        }

        if (name == ResourceStrings2.GetString(-922802953))
        {
            return new IndexedRecord3();
        }

        if (name == ResourceStrings2.GetString(-922803006))
        {
            return new FloatValueRecord2();
        }

        if (name == ResourceStrings2.GetString(-922802979))
        {
            return new PenWidthOperation();
        }

        if (name == ResourceStrings2.GetString(-922803009))
        {
            return new NonNegativeFloatValue();
        }

        if (name == ResourceStrings2.GetString(-922803062))
        {
            return new LineWeightValue();
        }

        if (name == ResourceStrings2.GetString(-922802492))
        {
            return new PositionSpec();
        }

        if (name == ResourceStrings2.GetString(-922802485))
        {
            return new CoordinateValue();
        }

        if (name == ResourceStrings2.GetString(-923302744))
        {
            return new EmptyTemplateNode();
        }

        if (name == ResourceStrings2.GetString(-922802478))
        {
            return new SignedScaleOperator();
        }

        if (name == ResourceStrings2.GetString(-922802515))
        {
            return new SignedFloatTag();
        }

        if (name == ResourceStrings2.GetString(-922802504))
        {
            return new CadIntegerValue();
        }

        if (name == ResourceStrings2.GetString(-922802541))
        {
            return new IndexOption();
        }

        if (name == ResourceStrings2.GetString(-922802597))
        {
            return new PageNumberTag();
        }

        if (name == ResourceStrings2.GetString(-922802634))
        {
            return new RelativeSizeValue();
        }

        if (name == ResourceStrings2.GetString(-922802687))
        {
            return new FloatValueRecord();
        }

        if (name == ResourceStrings2.GetString(-922802660))
        {
            return new IntegerValue3();
        }

        if (name == ResourceStrings2.GetString(-922796936))
        {
            return new IndexedItem4();
        }

        if (name == ResourceStrings2.GetString(-922797051))
        {
            return new BoundedFloatParameter();
        }

        if (name == ResourceStrings2.GetString(-922796971))
        {
            return new LineWidthItem();
        }

        if (name == ResourceStrings2.GetString(-922797011))
        {
            return new ScaleSetting2();
        }

        if (name == ResourceStrings2.GetString(-922797040))
        {
            return new NamedTagHandler();
        }

        if (name == ResourceStrings2.GetString(-922796565))
        {
            return new BandTag();
        }

        if (name == ResourceStrings2.GetString(-922796552))
        {
            return new LineWeightTag();
        }

        if (name == ResourceStrings2.GetString(-922796907))
        {
            return new ChannelSetting();
        }

        if (name == ResourceStrings2.GetString(-923320014))
        {
            return new ActionTextNode();
        }

        if (name == ResourceStrings2.GetString(-922803099))
        {
            return new IndexTag();
        }

        if (name == ResourceStrings2.GetString(-922803129))
        {
            return new ScalarFloatValue();
        }

        if (name == ResourceStrings2.GetString(-922803155))
        {
            return new CadFloatValue();
        }

        if (name == ResourceStrings2.GetString(-922803118))
        {
            return new RealValue();
        }

        if (name == ResourceStrings2.GetString(-922803144))
        {
            return new TagInstruction();
        }

        if (name == ResourceStrings2.GetString(-922803181))
        {
            return new IndexedSegment();
        }

        if (name == ResourceStrings2.GetString(-922802706))
        {
            return new IndexedOperand();
        }

        if (name == ResourceStrings2.GetString(-922802695))
        {
            return new OffsetTag();
        }

        if (name == ResourceStrings2.GetString(-922802732))
        {
            return new IndexedTokenValue();
        }

        if (name == ResourceStrings2.GetString(-922802769))
        {
            return new IndexToken();
        }

        if (name == ResourceStrings2.GetString(-922802758))
        {
            return new FloatValue8();
        }

        if (name == ResourceStrings2.GetString(-922802795))
        {
            return new HandleReference5();
        }

        if (name == ResourceStrings2.GetString(-922802848))
        {
            return new ParsedCodeSpec();
        }

        if (name == ResourceStrings2.GetString(-922802825))
        {
            return new IndexedLabel();
        }

        if (name == ResourceStrings2.GetString(-922802878))
        {
            return new IndexValue();
        }

        if (name == ResourceStrings2.GetString(-922802851))
        {
            return new GroupCommand();
        }

        if (name == ResourceStrings2.GetString(-922802904))
        {
            return new PenSelectCommand();
        }

        if (name == ResourceStrings2.GetString(-922802941))
        {
            return new LabelCommand();
        }

        if (name == ResourceStrings2.GetString(-922802914))
        {
            return new IndexedCode();
        }

        if (name == ResourceStrings2.GetString(-922802455))
        {
            return new TypeTagRecord();
        }

        if (name == ResourceStrings2.GetString(-922797645))
        {
            return new ActionCommand();
        }

        if (name == ResourceStrings2.GetString(-922797682))
        {
            return new NumericAttributeValue();
        }

        if (name == ResourceStrings2.GetString(-922801328))
        {
            return new FloatArrayValue4();
        }

        if (name == ResourceStrings2.GetString(-922801369))
        {
            return new FloatArrayValue2();
        }

        if (name == ResourceStrings2.GetString(-922801362))
        {
            return new FloatVectorEntry();
        }

        if (name == ResourceStrings2.GetString(-922800676))
        {
            return new CounterValue();
        }

        if (name == ResourceStrings2.GetString(-922800727))
        {
            return new PatternDescriptor();
        }

        if (name == ResourceStrings2.GetString(-923662018))
        {
            return new BoundingBoxEntry();
        }

        if (name == ResourceStrings2.GetString(-922801627))
        {
            return new ClipBounds();
        }

        if (name == ResourceStrings2.GetString(-922801620))
        {
            return new StepCartesianPoint2();
        }

        if (name == ResourceStrings2.GetString(-922801613))
        {
            return new EllipseCommand();
        }

        if (name == ResourceStrings2.GetString(-922801663))
        {
            return new FloatArrayParameter2();
        }

        if (name == ResourceStrings2.GetString(-922801656))
        {
            return new FloatListRecord();
        }

        if (name == ResourceStrings2.GetString(-922801171))
        {
            return new FloatPairValue();
        }

        if (name == ResourceStrings2.GetString(-922800985))
        {
            return new FloatArraySetting2();
        }

        if (name == ResourceStrings2.GetString(-922800971))
        {
            return new FloatArrayValue3();
        }

        if (name == ResourceStrings2.GetString(-922801014))
        {
            return new FloatArrayValue();
        }

        if (name == ResourceStrings2.GetString(-922801007))
        {
            return new FloatArrayParameter();
        }

        if (name == ResourceStrings2.GetString(-922801028))
        {
            return new TiffPrefixTag();
        }

        if (name == ResourceStrings2.GetString(-922801214))
        {
            return new PropertyHandler2();
        }

        if (name == ResourceStrings2.GetString(-922801185))
        {
            return new FloatPairStyle();
        }

        if (name == ResourceStrings2.GetString(-922801242))
        {
            return new Point2DValue();
        }

        if (name == ResourceStrings2.GetString(-922801235))
        {
            return new InputCommand();
        }

        if (name == ResourceStrings2.GetString(-922801278))
        {
            return new ModeEntry();
        }

        if (name == ResourceStrings2.GetString(-922801271))
        {
            return new PointCommand();
        }

        if (name == ResourceStrings2.GetString(-922801264))
        {
            return new CoordinatePair2();
        }

        if (name == ResourceStrings2.GetString(-922801298))
        {
            return new Point3DValue();
        }

        if (name == ResourceStrings2.GetString(-922801041))
        {
            return new CounterNode();
        }

        if (name == ResourceStrings2.GetString(-922800784))
        {
            return new CharOption();
        }

        if (name == ResourceStrings2.GetString(-923319584))
        {
            return new FloatPair2();
        }

        if (name == ResourceStrings2.GetString(-922801305))
        {
            return new LevelsAdjustment();
        }

        if (name == ResourceStrings2.GetString(-922800907))
        {
            return new IndexedColorSetting();
        }

        if (name == ResourceStrings2.GetString(-923661626))
        {
            return new SlotParameter();
        }

        if (name == ResourceStrings2.GetString(-922800964))
        {
            return new PenSetting();
        }

        if (name == ResourceStrings2.GetString(-922801111))
        {
            return new MonochromeBitmap();
        }

        if (name == ResourceStrings2.GetString(-922800754))
        {
            return new LineWidthOption();
        }

        if (name == ResourceStrings2.GetString(-923661668))
        {
            return new LevelValuesOption();
        }

        if (name == ResourceStrings2.GetString(-922800395))
        {
            return new RecordToken();
        }

        if (name == ResourceStrings2.GetString(-922801547))
        {
            return new PairedFloatSetting();
        }

        if (name == ResourceStrings2.GetString(-922801570))
        {
            return new NamedToken();
        }

        if (name == ResourceStrings2.GetString(-922801633))
        {
            return new IntPairToken();
        }

        if (name == ResourceStrings2.GetString(-922801355))
        {
            return new PlotWindowCommand();
        }

        if (name == ResourceStrings2.GetString(-922801348))
        {
            return new ModeSettings();
        }

        if (name == ResourceStrings2.GetString(-922801405))
        {
            return new MeasurePair();
        }

        if (name == ResourceStrings2.GetString(-922801398))
        {
            return new ScaleFactor();
        }

        if (name == ResourceStrings2.GetString(-922801391))
        {
            return new StepStringValue();
        }

        if (name == ResourceStrings2.GetString(-923661569))
        {
            return new ValueTag2();
        }

        if (name == ResourceStrings2.GetString(-922800914))
        {
            return new CodePairSettings();
        }

        if (name == ResourceStrings2.GetString(-922800683))
        {
            return new OffsetPair2();
        }

        if (name == ResourceStrings2.GetString(-922800761))
        {
            return new ScriptStatement();
        }

        if (name == ResourceStrings2.GetString(-922800741))
        {
            return new BlockTypeDescriptor();
        }

        if (name == ResourceStrings2.GetString(-922800798))
        {
            return new StringTokenValue();
        }

        if (name == ResourceStrings2.GetString(-923661689))
        {
            return new SemicolonStatement();
        }

        if (name == ResourceStrings2.GetString(-922800791))
        {
            return new NullTag();
        }

        if (name == ResourceStrings2.GetString(-922801164))
        {
            return new AffineMatrixSetting();
        }

        if (name == ResourceStrings2.GetString(-923706219))
        {
            return new LinkCommand();
        }

        if (name == ResourceStrings2.GetString(-922800944))
        {
            return new ShapeRecord2();
        }

        if (name == ResourceStrings2.GetString(-922796936))
        {
            return new IndexedItem4();
        }

        if (name == ResourceStrings2.GetString(-922803400))
        {
            return new IntegerTag();
        }

        if (name == ResourceStrings2.GetString(-922803242))
        {
            return new TemplateValue();
        }

        if (name == ResourceStrings2.GetString(-922803298))
        {
            return new ScaleDirective();
        }

        if (name == ResourceStrings2.GetString(-922803295))
        {
            return new ScaleModifier();
        }

        if (name == ResourceStrings2.GetString(-922803379))
        {
            return new ModeSetting();
        }

        // From here the keywords come from static members of the token classes themselves, so
        // changing one of those constants changes which input creates that token.
        if (name == BackspaceToken.Backspace)
        {
            return new BackspaceToken();
        }

        if (name == TabSeparator.Separator)
        {
            return new TabSeparator();
        }

        if (name == NewlineToken.Newline)
        {
            return new NewlineToken();
        }

        if (name == VerticalTabSentinel.VerticalTab)
        {
            return new VerticalTabSentinel();
        }

        if (name == FormFeedMarker.FormFeed)
        {
            return new FormFeedMarker();
        }

        if (name == CarriageReturnText.CarriageReturn)
        {
            return new CarriageReturnText();
        }

        if (name == ShiftOutMarker.ShiftOut)
        {
            return new ShiftOutMarker();
        }

        if (name == ShiftInTerminator.ShiftInText)
        {
            return new ShiftInTerminator();
        }

        if (name == SpaceToken.Space)
        {
            return new SpaceToken();
        }

        // This is the only keyword test placed after the control-character tokens; its position
        // matters only if its key resolves to the same text as one of them.
        if (name == ResourceStrings2.GetString(-922800402))
        {
            return new IntArrayValue();
        }

        // Names that match no keyword return null, as in the integer overload.
        return null;
    }
}
