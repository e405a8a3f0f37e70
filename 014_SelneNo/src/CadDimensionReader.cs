/// <summary>
/// Reads one dimension record out of a byte buffer into typed fields. The constructor tags the
/// reader with the Dimension record type and prepares two empty 3D points and an empty vertex list.
/// Initialize then takes values in one fixed order: two points as x, y, z doubles, an Int32 vertex
/// count followed by that many x/y double pairs, two matrices, two Int32 values, two doubles and a
/// final Int32. The getters only return meaningful data after Initialize has run. Because each
/// field's place depends on everything read before it, changing the order of any read shifts every
/// later field.
/// </summary>
[LabelAttribute]
internal sealed class CadDimensionReader : BinaryBufferReader
    {
        private CadPoint insertionPoint;
        private CadPoint secondPoint;
        private System.Collections.Generic.List<CadPoint2D> vertices;
        private TransformMatrix firstAxis;
        private TransformMatrix secondAxis;
        private int pointCount;
        private int attachmentFlags;
        private double textHeight;
        private double rotationAngle;
        private int style;

        /// <summary>
        /// Both points are built with the same 010/020/030 attribute codes. The vertex list must
        /// exist before Initialize runs, because Initialize appends to it rather than replacing it.
        /// </summary>
        public CadDimensionReader(byte[] data) : base(data)
        {
            this.SetOwner(BinaryRecordType.Dimension);
            this.SetInsertionPoint(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad030));
            this.SetSecondPoint(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad030));
            this.SetVertices(new System.Collections.Generic.List<CadPoint2D>());
        }

        public CadPoint GetInsertionPoint() => this.insertionPoint;
        public void SetInsertionPoint(CadPoint value) => this.insertionPoint = value;
        public CadPoint GetSecondPoint() => this.secondPoint;
        public void SetSecondPoint(CadPoint value) => this.secondPoint = value;
        public System.Collections.Generic.List<CadPoint2D> GetVertices() => this.vertices;
        public void SetVertices(System.Collections.Generic.List<CadPoint2D> value) => this.vertices = value;
        public TransformMatrix GetFirstAxis() => this.firstAxis;
        public void SetFirstAxis(TransformMatrix value) => this.firstAxis = value;
        public TransformMatrix GetSecondAxis() => this.secondAxis;
        public void SetSecondAxis(TransformMatrix value) => this.secondAxis = value;
        public int GetPointCount() => this.pointCount;
        public void SetPointCount(int value) => this.pointCount = value;
        public int GetAttachmentFlags() => this.attachmentFlags;
        public void SetAttachmentFlags(int value) => this.attachmentFlags = value;
        public double GetTextHeight() => this.textHeight;
        public void SetTextHeight(double value) => this.textHeight = value;
        public double GetRotationAngle() => this.rotationAngle;
        public void SetRotationAngle(double value) => this.rotationAngle = value;
        public int GetStyle() => this.style;
        public void SetStyle(int value) => this.style = value;

        public override void Initialize()
        {
            // Each coordinate is one double, taken in x, y, z order, so one point uses three
            // reads.
            this.GetInsertionPoint().GetXSource().SetValue(this.ReadDouble());
            this.GetInsertionPoint().GetYSource().SetValue(this.ReadDouble());
            this.GetInsertionPoint().GetZAttribute().SetValue(this.ReadDouble());

            this.GetSecondPoint().GetXSource().SetValue(this.ReadDouble());
            this.GetSecondPoint().GetYSource().SetValue(this.ReadDouble());
            this.GetSecondPoint().GetZAttribute().SetValue(this.ReadDouble());

            // The count is read once before the loop starts. A zero or negative count adds no
            // vertices and reads no pairs. A count of 3 reads six doubles, as three x/y pairs.
            for (int count = this.ReadInt32(), index = 0; index < count; index++)
            {
                // A new CadPoint2D is made on every pass, so the list entries never share
                // coordinate objects.
                var vertex = new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020);
                vertex.GetXSource().SetValue(this.ReadDouble());
                vertex.GetYSource().SetValue(this.ReadDouble());
                this.GetVertices().Add(vertex);
            }

            // Where these trailing fields sit depends on the vertex count read above. A wrong
            // count misaligns both matrices and every value after them.
            this.SetFirstAxis(this.ReadMatrix());
            this.SetSecondAxis(this.ReadMatrix());
            this.SetPointCount(this.ReadInt32());
            this.SetAttachmentFlags(this.ReadInt32());
            this.SetTextHeight(this.ReadDouble());
            this.SetRotationAngle(this.ReadDouble());
            this.SetStyle(this.ReadInt32());
        }
    }
