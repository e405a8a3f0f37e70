/// <summary>
/// Abstract base for field records, built through the static Create. Create picks a concrete
/// subclass from the field type, gives it the input and the next-field offset, and then calls
/// OnCreated. Subclasses read both values through the protected getters. The setters are private,
/// so both values stay as Create set them.
/// </summary>
internal abstract class RecordParser4
{
    private BinaryInput parameters;
    private long offset;

    protected RecordParser4()
    {
    }

    /// <summary>
    /// The input and offset are stored before OnCreated runs, so an override can already read them.
    /// Create never returns null, because every path through CreateRecord returns an object.
    /// Example: Create(FillInOnceUsingDialog, input, 120) gives a FillInRecord(true) whose offset
    /// is 120.
    /// </summary>
    public static RecordParser4 Create(BuiltinStyleCode fieldType, BinaryInput fieltParse, long nextFieldOffset) {
        RecordParser4 createdField = CreateRecord(fieldType);
        createdField.SetParameters(fieltParse);
        createdField.SetOffset(nextFieldOffset);
        createdField.OnCreated();

        return createdField;
    }

    /// <summary>
    /// Hook that runs after the input and offset are assigned; it does nothing unless a subclass
    /// overrides it.
    /// </summary>
    protected virtual void OnCreated()
    {
    }

    /// <summary>
    /// Maps each field type to its record class. Several codes share a class and are told apart by
    /// a constructor flag or by the code itself. Any code with no case, including values outside
    /// the enum's named members, falls through to UnknownRecord.
    /// </summary>
    private static RecordParser4 CreateRecord(BuiltinStyleCode fieldType)
    {
        switch (fieldType) {
            // These three codes share CommandRecord, which receives the code so it can tell them
            // apart.
            case BuiltinStyleCode.Macro:
            case BuiltinStyleCode.Command:
            case BuiltinStyleCode.AutoText:
                return new CommandRecord(fieldType);
            case BuiltinStyleCode.UnknownFieldType:
                return new ImageRecord2();
            // The two dialog fill-in codes differ only by this flag: false here, true for the
            // once-only variant.
            case BuiltinStyleCode.FillInUsingDialog:
                return new FillInRecord(false);
            case BuiltinStyleCode.FillInOnceUsingDialog:
                return new FillInRecord(true);
            case BuiltinStyleCode.AutoTextList:
                return new AutoTextListRecord();
            case BuiltinStyleCode.MacroButton:
                return new MacroButtonRecord();
            case BuiltinStyleCode.PrintMerge:
                return new RectangleHolder();
            case BuiltinStyleCode.ConditionalText:
                return new ConditionalTextRecord();
            case BuiltinStyleCode.Merge:
                return new BoundsElement();
            case BuiltinStyleCode.MergeNext:
                return new MergeNextRecord();
            case BuiltinStyleCode.GotoButton:
                return new SectionReader2();
            case BuiltinStyleCode.Jump:
                return new ObjectMapReader();
            case BuiltinStyleCode.MergeSequenceNumber:
                return new MergeSequenceRecord();
            case BuiltinStyleCode.AdvancedFormula:
                return new MapRecordReader();
            case BuiltinStyleCode.EnhancedCompareValue:
                return new PositionHolder();
            case BuiltinStyleCode.ImplicitPageBreak:
                return new PageBreakRecord();
            // First flag: true for the UC variants. Second flag: true for the topic variants.
            // Example: UCIncrementTopicNumber gives (true, true).
            case BuiltinStyleCode.LCIncrementNumber:
                return new IncrementNumberRecord(false, false);
            case BuiltinStyleCode.UCIncrementNumber:
                return new IncrementNumberRecord(true, false);
            case BuiltinStyleCode.LCIncrementTopicNumber:
                return new IncrementNumberRecord(false, true);
            case BuiltinStyleCode.UCIncrementTopicNumber:
                return new IncrementNumberRecord(true, true);
            // The LC and UC pairs that follow all pass false and true as the first constructor
            // argument. This holds for PathGeometryReader, PathShape, PolylineGeometry2,
            // ReferenceRecord and DelimitedReferenceRecord.
            case BuiltinStyleCode.LCCrossReference:
                return new PathGeometryReader(false);
            case BuiltinStyleCode.UCCrossReference:
                return new PathGeometryReader(true);
            case BuiltinStyleCode.LCPageReference:
                return new PathShape(false);
            case BuiltinStyleCode.UCPageReference:
                return new PathShape(true);
            case BuiltinStyleCode.LCAboveBelowReference:
                return new PolylineGeometry2(false, false);
            case BuiltinStyleCode.UCAboveBelowReference:
                return new PolylineGeometry2(true, false);
            // PolylineGeometry2's second flag marks the topic variants, in the same way as
            // IncrementNumberRecord.
            case BuiltinStyleCode.LCTopicAboveBelowReference:
                return new PolylineGeometry2(false, true);
            case BuiltinStyleCode.UCTopicAboveBelowReference:
                return new PolylineGeometry2(true, true);
            case BuiltinStyleCode.LCReference:
                return new ReferenceRecord(false);
            case BuiltinStyleCode.UCReference:
                return new ReferenceRecord(true);
            case BuiltinStyleCode.LCReferenceWithDelimiter:
                return new DelimitedReferenceRecord(false);
            case BuiltinStyleCode.UCReferenceWithDelimiter:
                return new DelimitedReferenceRecord(true);
            case BuiltinStyleCode.Directive:
                return new DirectiveRecord();
            case BuiltinStyleCode.MoreInformation:
                return new GradientReader();
            case BuiltinStyleCode.User:
                return new UserRecord();
            // LetterAddress and AddressBlock share ShapeRecordReader and differ only by true or
            // false. LetterSalutation and GreetingLine follow the same pattern with
            // SalutationRecord.
            case BuiltinStyleCode.LetterAddress:
                return new ShapeRecordReader(true);
            case BuiltinStyleCode.AddressBlock:
                return new ShapeRecordReader(false);
            case BuiltinStyleCode.LetterSalutation:
                return new SalutationRecord(true);
            case BuiltinStyleCode.GreetingLine:
                return new SalutationRecord(false);
            case BuiltinStyleCode.DocumentProperty:
                return new DocumentPropertyRecord();
            case BuiltinStyleCode.DocumentVariable:
                return new BoundsBox();
            case BuiltinStyleCode.Minute:
                return new MinuteRecord();
            case BuiltinStyleCode.FileName:
                return new FileNameRecord();
            case BuiltinStyleCode.CreationTime:
                return new CreationTimeRecord();
            case BuiltinStyleCode.KeyWords:
                return new ContextLoader();
            case BuiltinStyleCode.SubjectTopic:
                return new SubjectRecord();
            case BuiltinStyleCode.Title:
                return new LayoutBuilder();
            case BuiltinStyleCode.EditingTime:
                return new EditingTimeRecord();
            case BuiltinStyleCode.Comments:
                return new DocumentPropertyWriter();
            case BuiltinStyleCode.Author:
                return new SectionPart();
            case BuiltinStyleCode.DocumentIdentifier:
                return new DocumentIdRecord();
            case BuiltinStyleCode.PrintTime:
                return new Int32Element();
            case BuiltinStyleCode.DocumentInformationCustomProperty:
                return new CustomPropertyRecord();
            case BuiltinStyleCode.Date:
                return new DateRecord();
            case BuiltinStyleCode.TemplateObtained:
                return new LevelRecord();
            case BuiltinStyleCode.Time:
                return new TimeRecord();
            case BuiltinStyleCode.FileSize:
                return new FileSizeRecord();
            case BuiltinStyleCode.RevisionNumber:
                return new MeasuredSizeBox();
            case BuiltinStyleCode.VersionNumber:
                return new PointAnchor2();
            case BuiltinStyleCode.PageNumber:
                return new PageNumberRecord();
            case BuiltinStyleCode.NumberPages:
                return new PageCountRecord();
            case BuiltinStyleCode.NumberWords:
                return new ValueHolder2();
            case BuiltinStyleCode.NumberCharacters:
                return new StateHolder();
            case BuiltinStyleCode.PageReference:
                return new StateReader();
            case BuiltinStyleCode.SectionCustomProperty:
                return new ValueHolder();
            case BuiltinStyleCode.Eq:
                return new EquationRecord();
            case BuiltinStyleCode.TableOfFigures:
                return new TableOfFiguresRecord();
            case BuiltinStyleCode.Section:
                return new KindReader2();
            case BuiltinStyleCode.SectionPages:
                return new ResultNode();
            case BuiltinStyleCode.Private:
                return new CompressionModeRecord();
            // These nine control-type codes share ControlRecord, which receives the code.
            case BuiltinStyleCode.ActiveXControl:
            case BuiltinStyleCode.Consent:
            case BuiltinStyleCode.CheckBox:
            case BuiltinStyleCode.Drawing:
            case BuiltinStyleCode.Drop_Down:
            case BuiltinStyleCode.InkAnnotation:
            case BuiltinStyleCode.Legacy:
            case BuiltinStyleCode.List:
            case BuiltinStyleCode.OfficeArt:
                return new ControlRecord(fieldType);
        }

        // Fallback for every code without a case; the code is kept so the record still knows its
        // type.
        return new UnknownRecord(fieldType);
    }

    /// <summary>
    /// Returns exactly the input that was passed to Create, with no null check, so it is null if
    /// Create was given null.
    /// </summary>
    protected BinaryInput GetParameters()
    {
        return parameters;
    }

    private void SetParameters(BinaryInput fp)
    {
        parameters = fp;
    }

    /// <summary>
    /// The next-field offset exactly as passed to Create; it is not validated.
    /// </summary>
    protected long GetOffset()
    {
        return offset;
    }

    private void SetOffset(long nextFieldOffset)
    {
        offset = nextFieldOffset;
    }
}
