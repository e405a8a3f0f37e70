using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Writes the data of dimensions that carry text.
/// </summary>
internal class DimensionRenderer : EntityHandlerBase
{
    /// <summary>
    /// The dimension
    /// </summary>
    protected CadDimensionBase Dimension;

    /// <summary>
    /// The Dimension Elevation
    /// </summary>
    private double dimensionElevation;

    /// <summary>
    /// Base value is zero; subclasses may read or change it, but nothing in this class does.
    /// </summary>
    protected int styleIndex = 0;

    private ScalarValue2 insertPoint;
    /// <summary>
    /// predefined functions 
    /// </summary>
    private readonly OwnerHelper predefFunc;

    /// <summary>Initializes a new instance of the <see cref="DimensionRenderer"/> class.</summary>
    /// <param name="streamContainer">The writer.</param>
    /// <param name="cadObject">The dimension.</param>
    /// <param name="file">The file.</param>
    /// <param name="dataType">Type of the data.</param>
    public DimensionRenderer(BitWriter5 streamContainer, CadDimensionBase cadObject, DimensionData file, AcDbObjectType dataType)
        : base(streamContainer, cadObject, dataType, file)
    {
        // Starts at zero on both axes so HasExtraData can write it even when StorePoint never ran.
        this.insertPoint = new ScalarValue2();
        this.Dimension = cadObject;
        // The helper is chosen from the file's label and decides which optional sub-parts get
        // written; it receives this renderer so it can write through it.
        this.predefFunc = CadEntityFactory.CreateByName(file.GetLabel()).CreateLwObject(this);
    }

    /// <summary>
    /// Writes the dimension data.
    /// </summary>
    /// <returns></returns>
    protected override bool HasExtraData()
    {
        // The field order here is the record layout, so reordering, adding or dropping any write
        // shifts every later field for the reader.
        this.WriteCommonData();
        this.WriteTextParts();
        this.WritePoint3D(this.Dimension.ExtrusionDirection);
        //Middle text/dimension line location point
        this.WriteReal(this.Dimension.MiddleTextLocation.X);
        this.WriteReal(this.Dimension.MiddleTextLocation.Y);
        // Stays zero unless StorePoint saw a non-zero Z.
        this.WriteDouble(dimensionElevation);

        this.WriteByte(this.Dimension.Flag1);
        this.WriteString(this.Dimension.Text);
        this.WriteDouble(GeometryMath.DegreesToRadians(this.Dimension.TextRotationAngle));
        // A missing horizontal direction is written as 0 so the field is always present.
        this.WriteDouble((this.Dimension.HorizontalDirection == null) ? 0 : (double)this.Dimension.HorizontalDirection);
        // Three constant 1.0 values followed by a constant 0.0 fill fixed slots in the layout;
        // they do not come from the dimension.
        this.WriteDouble(1D);
        this.WriteDouble(1D);
        this.WriteDouble(1D);
        this.WriteDouble(0D);
        this.WriteAttributeParts();

        this.WriteLineParts();
        // The insert point goes last, after the line parts, and carries only what StorePoint kept.
        this.WriteReal(insertPoint.GetX());
        this.WriteReal(insertPoint.GetY());
        return true;
    }

    /// <summary>
    /// Clears the names of the xdata entries.
    /// </summary>
    /// <param name="extendedData">The extended data.</param>
    public override void ReadXDataSection(ItemCollection12 extendedData)
    {
        // Names are cleared in place on the dimension's own xdata, so the change persists after
        // writing. Nothing is done when the container is null or empty.
        if (this.Dimension.XdataContainer != null
                && this.Dimension.XdataContainer.Xdatas.Count > 0)
            foreach (CadXdata xData in this.Dimension.XdataContainer.Xdatas)
                xData.Name = null;
    }

    /// <summary>
    /// Writes the subclass1 of dimension data.
    /// </summary>
    protected virtual void WriteCommonData()
    {
    }

    /// <summary>
    /// Writes subclass2.
    /// </summary>
    protected virtual void WriteTextParts()
    {
        this.predefFunc.WriteTextParts();
    }

    /// <summary>
    /// Writes subclass3 of dimension.
    /// </summary>
    protected virtual void WriteAttributeParts()
    {
        this.predefFunc.WriteAttributeParts();
    }

    /// <summary>
    /// Writes the subclass4.
    /// </summary>
    protected virtual void WriteLineParts()
    {
        this.predefFunc.WriteLineParts();
    }

    /// <summary>
    /// Fills the point with the stored insert point and elevation.
    /// </summary>
    /// <param name="cybeVikPoint">The point.</param>
    protected void FillPoint(Cad3DPoint cybeVikPoint)
    {
        // imagePoint refers to the same object as cybeVikPoint, so all three assignments change the
        // caller's point.
        Cad3DPoint imagePoint = cybeVikPoint;
        imagePoint.X = this.insertPoint.GetX();
        imagePoint.Y = this.insertPoint.GetY();
        cybeVikPoint.Z = this.dimensionElevation;
    }

    /// <summary>
    /// Stores the non-zero coordinates of the point.
    /// </summary>
    /// <param name="imagePoint">The image point.</param>
    protected void StorePoint(Cad3DPoint imagePoint)
    {
        // A zero coordinate is treated as absent, so it never overwrites an earlier value. An
        // actual 0 cannot replace a non-zero one.
        if (imagePoint.X != 0)
            this.insertPoint.SetX(imagePoint.X);

        if (imagePoint.Y != 0)
            this.insertPoint.SetY(imagePoint.Y);

        if (imagePoint.Z != 0)
            this.dimensionElevation = imagePoint.Z;
    }

    /// <summary>
    /// Writes the text string.
    /// </summary>
    /// <param name="value">The value.</param>
    public override void WriteString(string value)
    {
        this.WriteStringField(value);
    }

    /// <summary>
    /// Base helper whose three write hooks do nothing; subclasses override them to decide what goes
    /// into the record.
    /// </summary>
    internal class OwnerHelper
    {
        private DimensionRenderer owner;

        /// <summary>Initializes a new instance of the <see cref="OwnerHelper"/> class.</summary>
        public OwnerHelper(DimensionRenderer currDim)
        {
            this.SetOwner(currDim);
        }

        /// <summary>
        /// Gets the dimension.
        /// </summary>
        /// <returns></returns>
        protected DimensionRenderer GetOwner()
        {
            return this.owner;
        }

        protected void SetOwner(DimensionRenderer currDim)
        {
            this.owner = currDim;
        }

        public virtual void WriteLineParts()
        {
        }

        public virtual void WriteAttributeParts()
        {
        }

        public virtual void WriteTextParts()
        {
        }
    }

    /// <summary>
    /// Adds three false flags for the line parts and a single zero byte for the text parts.
    /// Attribute writing comes from AttachmentWriter.
    /// </summary>
    internal class FlagsWriter : AttachmentWriter
    {
        public FlagsWriter(DimensionRenderer currDim) : base(currDim)
        {
        }

        public override void WriteLineParts()
        {
            for (int i = 0; i < 3; i++)
                this.GetOwner().WriteFlag(false);
        }

        public override void WriteTextParts()
        {
            this.GetOwner().WriteByte(0);
        }
    }

    internal class AttachmentWriter : OwnerHelper
    {
        public AttachmentWriter(DimensionRenderer currDim) : base(currDim)
        {
        }

        public override void WriteAttributeParts()
        {
            // Null line spacing and null line spacing factor are written as 0 through
            // GetValueOrDefault.
            this.GetOwner().WriteSmallInt(this.GetOwner().Dimension.AttachmentType);
            this.GetOwner().WriteSmallInt(this.GetOwner().Dimension.TextLineSpacing.GetValueOrDefault());
            this.GetOwner().WriteDouble(this.GetOwner().Dimension.DimensionTextLineSpacingFactor.GetValueOrDefault());
            this.GetOwner().WriteDouble(this.GetOwner().Dimension.ActualMeasurement);
        }
    }

    /// <summary>
    /// Same output as FlagsWriter except that the text part is left out completely.
    /// </summary>
    internal sealed class NoOpWriter : FlagsWriter
    {
        public NoOpWriter(DimensionRenderer currDim) : base(currDim)
        {
        }

        public override void WriteTextParts()
        {
        }
    }
}
