[Tag]
internal sealed partial class ViewportSettings : DwgObjectBase
{
    /// <summary>
    /// Points and vectors are kept as fields here, while scalar values live in property objects
    /// made by ColumnFactory; both kinds register with this object in the constructor under the
    /// same subclass marker.
    /// </summary>
    private BindablePoint centerPoint;
    private Vector3D viewDirection;
    private Vector3D targetPoint;
    private Vector3D ucsOrigin;
    private Vector3D ucsXAxis;
    private Vector3D ucsYAxis;

    /// <summary>
    /// Initializes a new instance of the <see cref="ViewportSettings" /> class.
    /// </summary>
    public ViewportSettings()
    {
        // The marker is decoded once and passed to every column and point registered below, so all
        // of them fall under one subclass.
        string subclassMarker = StringDecoder.DecodeString(312965205);
        // Each CreateAndRegisterColumn call builds a column for one group code, registers it with
        // this object under the marker and returns it; the explicit cast throws
        // InvalidCastException if the returned object is not of the expected property type.
        this.nameValue = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, subclassMarker);
        this.flagValue = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, subclassMarker);
        this.viewHeightValue = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, subclassMarker);
        // The center point takes only two group codes, Cad010 and Cad020, whereas every other
        // point and vector here takes three; SaveTo on the next line registers it with this
        // object.
        this.centerPoint = new BindablePoint(CadGroupCode.Cad010, CadGroupCode.Cad020);
        this.centerPoint.SaveTo(subclassMarker, this);
        this.viewWidthValue = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, subclassMarker);
        // View direction and target point use the Cad011 to Cad031 and Cad012 to Cad032 triples,
        // so their codes do not overlap those of the center point.
        this.viewDirection = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        this.viewDirection.SaveTo(subclassMarker, this);
        this.targetPoint = new Vector3D(CadGroupCode.Cad012, CadGroupCode.Cad022, CadGroupCode.Cad032);
        this.targetPoint.SaveTo(subclassMarker, this);
        this.lensLengthValue = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, this, subclassMarker);
        this.frontClippingValue = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, this, subclassMarker);
        this.backClippingValue = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad044, this, subclassMarker);
        this.twistAngleValue = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad050, this, subclassMarker);
        this.viewModeValue = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, subclassMarker);
        // Render mode uses Cad281, outside the Cad07x range of the other short columns registered
        // around it.
        this.renderModeValue = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad281, this, subclassMarker);
        this.associatedUcsValue = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, this, subclassMarker);
        this.cameraPlottableValue = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad073, this, subclassMarker);
        // The handle and ownership columns are string properties, so handles are held as text.
        this.backgroundHandleValue = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad332, this, subclassMarker);
        this.liveSectionHandleValue = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad334, this, subclassMarker);
        this.visualStyleHandleValue = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad348, this, subclassMarker);
        this.sunHardOwnershipValue = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad361, this, subclassMarker);
        // The UCS origin and its two axes use the Cad11x, Cad12x and Cad13x codes, one triple
        // each.
        this.ucsOrigin = new Vector3D(CadGroupCode.Cad110, CadGroupCode.Cad120, CadGroupCode.Cad130);
        this.ucsOrigin.SaveTo(subclassMarker, this);
        this.ucsXAxis = new Vector3D(CadGroupCode.Cad111, CadGroupCode.Cad121, CadGroupCode.Cad131);
        this.ucsXAxis.SaveTo(subclassMarker, this);
        this.ucsYAxis = new Vector3D(CadGroupCode.Cad112, CadGroupCode.Cad122, CadGroupCode.Cad132);
        this.ucsYAxis.SaveTo(subclassMarker, this);
        this.ucsTypeValue = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad079, this, subclassMarker);
        this.elevationValue = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad146, this, subclassMarker);
        this.ucsHandleValue = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad345, this, subclassMarker);
        this.ucsBaseHandleValue = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad346, this, subclassMarker);
    }

    public string Name
    {
        get
        {
            // Reads the Value of the Cad002 column made in the constructor; the setter writes to
            // the same object, so no separate field holds the name.
            return this.nameValue.Value;
        }

        set
        {
            this.nameValue.Value = value;
        }
    }

    public short Flag
    {
        get
        {
            // Backed by the Cad070 column; getter and setter go straight through to its Value.
            return this.flagValue.Value;
        }

        set
        {
            this.flagValue.Value = value;
        }
    }

    public double ViewHeight
    {
        get
        {
            // Backed by the Cad040 column.
            return this.viewHeightValue.Value;
        }

        set
        {
            this.viewHeightValue.Value = value;
        }
    }

    public BindablePoint CenterPoint
    {
        get
        {
            return this.centerPoint;
        }

        // The setter only swaps the field; unlike the instance made in the constructor, the new
        // point is not passed to SaveTo here.
        set
        {
            this.centerPoint = value;
        }
    }

    public double ViewWidth
    {
        get
        {
            // Backed by the Cad041 column.
            return this.viewWidthValue.Value;
        }

        set
        {
            this.viewWidthValue.Value = value;
        }
    }

    public Vector3D ViewDirection
    {
        get
        {
            return this.viewDirection;
        }

        set
        {
            // As with CenterPoint, the assigned vector is stored without a SaveTo call.
            this.viewDirection = value;
        }
    }

    public Vector3D TargetPoint
    {
        get
        {
            return this.targetPoint;
        }

        set
        {
            // Stored without a SaveTo call, as with the other point setters.
            this.targetPoint = value;
        }
    }

    public double LensLength
    {
        get
        {
            // Backed by the Cad042 column.
            return this.lensLengthValue.Value;
        }

        set
        {
            this.lensLengthValue.Value = value;
        }
    }

    public double FrontClipping
    {
        get
        {
            // Backed by the Cad043 column.
            return this.frontClippingValue.Value;
        }

        set
        {
            this.frontClippingValue.Value = value;
        }
    }

    public double BackClipping
    {
        get
        {
            // Backed by the Cad044 column.
            return this.backClippingValue.Value;
        }

        set
        {
            this.backClippingValue.Value = value;
        }
    }

    public double TwistAngle
    {
        get
        {
            // Backed by the Cad050 column.
            return this.twistAngleValue.Value;
        }

        set
        {
            this.twistAngleValue.Value = value;
        }
    }

    public short ViewMode
    {
        get
        {
            // Backed by the Cad071 column.
            return this.viewModeValue.Value;
        }

        set
        {
            this.viewModeValue.Value = value;
        }
    }

    public ShortProperty AssociatedUcs
    {
        get
        {
            // Unlike the scalar properties, this returns the ShortProperty object itself, so
            // callers go through its Value; assigning replaces the field reference rather than the
            // value of the registered column.
            return this.associatedUcsValue;
        }

        set
        {
            this.associatedUcsValue = value;
        }
    }

    public ShortProperty CameraPlottable
    {
        get
        {
            // Also returns the property object itself, here the Cad073 column.
            return this.cameraPlottableValue;
        }

        set
        {
            this.cameraPlottableValue = value;
        }
    }

    public ShortProperty RenderMode
    {
        get
        {
            // Returns the Cad281 property object itself, not its short value.
            return this.renderModeValue;
        }

        set
        {
            this.renderModeValue = value;
        }
    }

    public string BackgroundHandle
    {
        get
        {
            // Backed by the Cad332 string column.
            return this.backgroundHandleValue.Value;
        }

        set
        {
            this.backgroundHandleValue.Value = value;
        }
    }

    public string LiveSectionHandle
    {
        get
        {
            // Backed by the Cad334 string column.
            return this.liveSectionHandleValue.Value;
        }

        set
        {
            this.liveSectionHandleValue.Value = value;
        }
    }

    public string VisualStyleHandle
    {
        get
        {
            // Backed by the Cad348 string column.
            return this.visualStyleHandleValue.Value;
        }

        set
        {
            this.visualStyleHandleValue.Value = value;
        }
    }

    public string SunHardOwnership
    {
        get
        {
            // Backed by the Cad361 string column.
            return this.sunHardOwnershipValue.Value;
        }

        set
        {
            this.sunHardOwnershipValue.Value = value;
        }
    }

    public Vector3D UcsOrigin
    {
        get
        {
            return this.ucsOrigin;
        }

        set
        {
            // Like the other vector setters, this swaps the field without calling SaveTo.
            this.ucsOrigin = value;
        }
    }

    public Vector3D UcsXaxis
    {
        get
        {
            return this.ucsXAxis;
        }

        set
        {
            // Stored without a SaveTo call, as with UcsOrigin.
            this.ucsXAxis = value;
        }
    }

    public Vector3D UcsYaxis
    {
        get
        {
            return this.ucsYAxis;
        }

        set
        {
            // Stored without a SaveTo call, as with UcsOrigin.
            this.ucsYAxis = value;
        }
    }

    public short UcsType
    {
        get
        {
            // Backed by the Cad079 column.
            return this.ucsTypeValue.Value;
        }

        set
        {
            this.ucsTypeValue.Value = value;
        }
    }

    public double Elevation
    {
        get
        {
            // Backed by the Cad146 column.
            return this.elevationValue.Value;
        }

        set
        {
            this.elevationValue.Value = value;
        }
    }

    public string UcsHandle
    {
        get
        {
            // Backed by the Cad345 string column.
            return this.ucsHandleValue.Value;
        }

        set
        {
            this.ucsHandleValue.Value = value;
        }
    }

    public string UcsBaseHandle
    {
        get
        {
            // Backed by the Cad346 string column.
            return this.ucsBaseHandleValue.Value;
        }

        set
        {
            this.ucsBaseHandleValue.Value = value;
        }
    }

    internal override void Accept(RecordVisitor dest)
    {
        // Double dispatch: passes this object to the visitor's VisitRecord81 overload.
        dest.VisitRecord81(this);
    }
}
