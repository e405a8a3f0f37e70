/*
 * Holds one entity record as a set of attribute holders, one per group code, which the constructor
 * creates and binds to this instance and which are exposed through paired get and set methods. The
 * constructor looks up a single name from StringTable and passes it, with each group code, to
 * CadAttributeFactory.GetContent, casting the result to a string, short or double holder. Points
 * are instead built from two or three group codes and registered with SaveTo. Scalar accessors go
 * through the holder, reading with GetValue52 and writing with SetValue, while the point accessors
 * and three short accessors return or swap the holder object itself. AcceptPrimary hands the
 * record to CadEntityVisitor.VisitCadEntityRecord.
 */
using System.Text;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

#pragma warning disable CS1591

[Label]
internal sealed partial class CadEntityRecord5 : CadEntityWithHandles
{
    /// <summary>
    /// Each point field is created and registered once in the constructor; its setter later only
    /// swaps the reference.
    /// </summary>
    private CadPoint extrusionDirection;
    /// <summary>
    /// The only two-coordinate point, built from group codes 010 and 020; the others take three
    /// codes.
    /// </summary>
    private CadPoint2D flipIndicator;
    private CadPoint indicatorDirection;
    private CadPoint legAngle;
    private CadPoint legEnd;
    private CadPoint legStart;
    #region Constructor
    public CadEntityRecord5()
    {
        // One lookup result is reused for every GetContent and SaveTo call below, so all holders
        // of this record are created under the same name.
        var cadEntityName = StringTable.GetString(1522672097);
        // Each GetContent result is cast explicitly to the expected holder type, so a factory
        // result of another type makes the constructor throw InvalidCastException.
        this.section = (CadStringEntry)CadAttributeFactory.GetContent(CadEntityAttribute.Cad002, this, cadEntityName);
        this.name = (CadShortEntry)CadAttributeFactory.GetContent(CadEntityAttribute.Cad070, this, cadEntityName);
        this.borderColor = (CadDoubleProperty)CadAttributeFactory.GetContent(CadEntityAttribute.Cad040, this, cadEntityName);
        // The point is constructed first and then given the shared name and this record through
        // SaveTo, the same pair of arguments GetContent receives for scalar holders.
        this.flipIndicator = new CadPoint2D(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020);
        this.flipIndicator.SaveTo(cadEntityName, this);
        this.indicatorBorder = (CadDoubleProperty)CadAttributeFactory.GetContent(CadEntityAttribute.Cad041, this, cadEntityName);
        this.indicatorDirection = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
        this.indicatorDirection.SaveTo(cadEntityName, this);
        this.extrusionDirection = new CadPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032);
        this.extrusionDirection.SaveTo(cadEntityName, this);
        this.gripPointAngle = (CadDoubleProperty)CadAttributeFactory.GetContent(CadEntityAttribute.Cad042, this, cadEntityName);
        this.labelX = (CadDoubleProperty)CadAttributeFactory.GetContent(CadEntityAttribute.Cad043, this, cadEntityName);
        this.labelY = (CadDoubleProperty)CadAttributeFactory.GetContent(CadEntityAttribute.Cad044, this, cadEntityName);
        this.numberGripPoints = (CadDoubleProperty)CadAttributeFactory.GetContent(CadEntityAttribute.Cad050, this, cadEntityName);
        this.gripType = (CadShortEntry)CadAttributeFactory.GetContent(CadEntityAttribute.Cad071, this, cadEntityName);
        this.flipGripType = (CadShortEntry)CadAttributeFactory.GetContent(CadEntityAttribute.Cad281, this, cadEntityName);
        this.gripValue = (CadShortEntry)CadAttributeFactory.GetContent(CadEntityAttribute.Cad072, this, cadEntityName);
        this.gripValueOpposite = (CadShortEntry)CadAttributeFactory.GetContent(CadEntityAttribute.Cad073, this, cadEntityName);
        this.pickfield = (CadStringEntry)CadAttributeFactory.GetContent(CadEntityAttribute.Cad332, this, cadEntityName);
        this.lookupTable = (CadStringEntry)CadAttributeFactory.GetContent(CadEntityAttribute.Cad334, this, cadEntityName);
        this.start = (CadStringEntry)CadAttributeFactory.GetContent(CadEntityAttribute.Cad348, this, cadEntityName);
        this.end = (CadStringEntry)CadAttributeFactory.GetContent(CadEntityAttribute.Cad361, this, cadEntityName);
        // The three leg points use the 11x/12x/13x code series, with the last digit 0, 1 or 2
        // selecting the point: legAngle is 110/120/130 and legStart is 112/122/132.
        this.legAngle = new CadPoint(CadEntityAttribute.Cad110, CadEntityAttribute.Cad120, CadEntityAttribute.Cad130);
        this.legAngle.SaveTo(cadEntityName, this);
        this.legEnd = new CadPoint(CadEntityAttribute.Cad111, CadEntityAttribute.Cad121, CadEntityAttribute.Cad131);
        this.legEnd.SaveTo(cadEntityName, this);
        this.legStart = new CadPoint(CadEntityAttribute.Cad112, CadEntityAttribute.Cad122, CadEntityAttribute.Cad132);
        this.legStart.SaveTo(cadEntityName, this);
        this.gripSelectionSet = (CadShortEntry)CadAttributeFactory.GetContent(CadEntityAttribute.Cad079, this, cadEntityName);
        this.entityTransparency = (CadDoubleProperty)CadAttributeFactory.GetContent(CadEntityAttribute.Cad146, this, cadEntityName);
        this.gripPointHandle = (CadStringEntry)CadAttributeFactory.GetContent(CadEntityAttribute.Cad345, this, cadEntityName);
        this.optionalBlockDefinitionToInsert = (CadStringEntry)CadAttributeFactory.GetContent(CadEntityAttribute.Cad346, this, cadEntityName);
    }
    #endregion

    #region Additional
    /// <summary>
    /// Label and SetLabel work on the holder for group code 002, the first one built in the
    /// constructor.
    /// </summary>
    public string Label()
    {
        return this.section.GetValue52();
    }
    public void SetLabel(string value)
    {
        this.section.SetValue(value);
    }
    #endregion
    #region Common Methods
    /// <summary>
    /// Level reads and writes the short holder for group code 070; Weight below uses the double
    /// holder for code 040.
    /// </summary>
    public short Level()
    {
        return name.GetValue52();
    }
    public void SetLevel(short value)
    {
        name.SetValue(value);
    }

    public double Weight()
    {
        return borderColor.GetValue52();
    }
    public void SetWeight(double value)
    {
        borderColor.SetValue(value);
    }
    #endregion
    #region Get, Set methods
    /// <summary>
    /// Pattern returns the point for codes 010/020; SetPattern replaces the field reference and
    /// makes no SaveTo call as the constructor does.
    /// </summary>
    public CadPoint2D Pattern()
    {
        return this.flipIndicator;
    }
    public void SetPattern(CadPoint2D value)
    {
        this.flipIndicator = value;
    }
    /// <summary>
    /// Scale maps to group code 041 and is read and written through the holder rather than by
    /// replacing it.
    /// </summary>
    public double Scale()
    {
        return this.indicatorBorder.GetValue52();
    }
    public void SetScale(double value)
    {
        this.indicatorBorder.SetValue(value);
    }
    /// <summary>
    /// Style and Layout return the point holders for codes 011/021/031 and 012/022/032
    /// respectively.
    /// </summary>
    public CadPoint Style()
    {
        return this.indicatorDirection;
    }
    public void SetStyle(CadPoint value)
    {
        this.indicatorDirection = value;
    }
    public CadPoint Layout()
    {
        return this.extrusionDirection;
    }
    public void SetLayout(CadPoint value)
    {
        this.extrusionDirection = value;
    }
    /// <summary>
    /// The next four pairs each wrap one double holder, for codes 042, 043, 044 and 050 in that
    /// order; the grip point count is a double because its holder is a CadDoubleProperty.
    /// </summary>
    public double GetGripPointAngle()
    {
        return this.gripPointAngle.GetValue52();
    }
    public void SetGripPointAngle(double value)
    {
        this.gripPointAngle.SetValue(value);
    }
    public double GetLabelX()
    {
        return this.labelX.GetValue52();
    }
    public void SetLabelX(double value)
    {
        this.labelX.SetValue(value);
    }
    public double GetLabelY()
    {
        return this.labelY.GetValue52();
    }
    public void SetLabelY(double value)
    {
        this.labelY.SetValue(value);
    }
    public double GetNumberGripPoints()
    {
        return this.numberGripPoints.GetValue52();
    }
    public void SetNumberGripPoints(double value)
    {
        this.numberGripPoints.SetValue(value);
    }
    /// <summary>
    /// GetGripType returns the short value of code 071, whereas the three pairs after it return and
    /// replace the CadShortEntry holders for codes 281, 072 and 073 themselves.
    /// </summary>
    public short GetGripType()
    {
        return this.gripType.GetValue52();
    }
    public void SetGripType(short value)
    {
        this.gripType.SetValue(value);
    }
    public CadShortEntry GetFlipGripType()
    {
        return this.flipGripType;
    }
    /// <summary>
    /// Replacing a holder here changes only this record's field; the constructor's GetContent
    /// binding is not repeated for the new value.
    /// </summary>
    public void SetFlipGripType(CadShortEntry value)
    {
        this.flipGripType = value;
    }
    public CadShortEntry GetGripValue()
    {
        return this.gripValue;
    }
    public void SetGripValue(CadShortEntry value)
    {
        this.gripValue = value;
    }
    public CadShortEntry GetGripValueOpposite()
    {
        return this.gripValueOpposite;
    }
    public void SetGripValueOpposite(CadShortEntry value)
    {
        this.gripValueOpposite = value;
    }
    /// <summary>
    /// Prefix, Suffix, Unit and Note wrap the string holders for codes 332, 334, 348 and 361 in
    /// that order.
    /// </summary>
    public string Prefix()
    {
        return this.pickfield.GetValue52();
    }
    public void SetPrefix(string value)
    {
        this.pickfield.SetValue(value);
    }
    public string Suffix()
    {
        return this.lookupTable.GetValue52();
    }
    public void SetSuffix(string value)
    {
        this.lookupTable.SetValue(value);
    }
    public string Unit()
    {
        return this.start.GetValue52();
    }
    public void SetUnit(string value)
    {
        this.start.SetValue(value);
    }
    public string Note()
    {
        return this.end.GetValue52();
    }
    public void SetNote(string value)
    {
        this.end.SetValue(value);
    }
    /// <summary>
    /// The leg point accessors swap references like the other point setters, with no SaveTo call on
    /// the new value.
    /// </summary>
    public CadPoint GetLegAngle()
    {
        return this.legAngle;
    }
    public void SetLegAngle(CadPoint value)
    {
        this.legAngle = value;
    }
    public CadPoint GetLegEnd()
    {
        return this.legEnd;
    }
    public void SetLegEnd(CadPoint value)
    {
        this.legEnd = value;
    }
    public CadPoint GetLegStart()
    {
        return this.legStart;
    }
    public void SetLegStart(CadPoint value)
    {
        this.legStart = value;
    }
    /// <summary>
    /// Color wraps the short holder for code 079, Height the double for 146, and Font and
    /// Description the strings for 345 and 346.
    /// </summary>
    public short Color()
    {
        return this.gripSelectionSet.GetValue52();
    }
    public void SetColor(short value)
    {
        this.gripSelectionSet.SetValue(value);
    }
    public double Height()
    {
        return this.entityTransparency.GetValue52();
    }
    public void SetHeight(double value)
    {
        this.entityTransparency.SetValue(value);
    }
    public string Font()
    {
        return this.gripPointHandle.GetValue52();
    }
    public void SetFont(string value)
    {
        this.gripPointHandle.SetValue(value);
    }
    public string Description()
    {
        return this.optionalBlockDefinitionToInsert.GetValue52();
    }
    public void SetDescription(string value)
    {
        this.optionalBlockDefinitionToInsert.SetValue(value);
    }
    #endregion
    #region CadEntityWithHandles implementation

    /// <summary>
    /// This override picks the visitor method, so a visitor sees this record only if it overrides
    /// VisitCadEntityRecord.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitCadEntityRecord(this);
    }

    #endregion
}
