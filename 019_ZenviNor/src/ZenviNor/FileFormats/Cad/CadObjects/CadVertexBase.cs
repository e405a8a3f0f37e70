using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    public class CadVertexBase : CadBaseEntity
    {
        internal CadDoubleParameter bugleParameter;
        internal CadDoubleParameter curveFitTangentDirectionParameter;
        internal CadDoubleParameter endingWidthParameter;
        internal CadShortParameter flagsParameter;
        internal CadShortParameter meshVertexIndex1Parameter;
        internal CadShortParameter meshVertexIndex2Parameter;
        internal CadShortParameter meshVertexIndex3Parameter;
        internal CadShortParameter meshVertexIndex4Parameter;
        internal CadDoubleParameter startingWidthParameter;
        internal CadIntParameter vertexIdParameter;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadVertexBase"/> class.
        /// </summary>
        public CadVertexBase()
        {
            // The type name is set first, so the entity is already tagged as VERTEX before any of
            // its parameters exist.
            this.SetTypeName(CadEntityTypeName.VERTEX);
            // Each cast assumes the factory returns the matching parameter type for the attribute.
            // A mismatch throws InvalidCastException when the vertex is constructed.
            startingWidthParameter = (CadDoubleParameter)CadParameterFactory.CreateParameter(CadEntityAttribute.Cad040);
            endingWidthParameter = (CadDoubleParameter)CadParameterFactory.CreateParameter(CadEntityAttribute.Cad041);
            bugleParameter = (CadDoubleParameter)CadParameterFactory.CreateParameter(CadEntityAttribute.Cad042);
            flagsParameter = (CadShortParameter)CadParameterFactory.CreateParameter(CadEntityAttribute.Cad070);
            curveFitTangentDirectionParameter = (CadDoubleParameter)CadParameterFactory.CreateParameter(CadEntityAttribute.Cad050);
            // The four mesh indices are created together so that all four properties read a
            // parameter created here unless the internal fields are reassigned.
            meshVertexIndex1Parameter = (CadShortParameter)CadParameterFactory.CreateParameter(CadEntityAttribute.Cad071);
            meshVertexIndex2Parameter = (CadShortParameter)CadParameterFactory.CreateParameter(CadEntityAttribute.Cad072);
            meshVertexIndex3Parameter = (CadShortParameter)CadParameterFactory.CreateParameter(CadEntityAttribute.Cad073);
            meshVertexIndex4Parameter = (CadShortParameter)CadParameterFactory.CreateParameter(CadEntityAttribute.Cad074);
            // The vertex ID is the only int-sized value. The flags and mesh indices are shorts, so
            // values outside that range cannot be stored through these properties.
            vertexIdParameter = (CadIntParameter)CadParameterFactory.CreateParameter(CadEntityAttribute.Cad091);
        }

        /// <summary>
        /// Gets or sets bulge.
        /// </summary>
        /// <value>Bulge.</value>
        public CadDoubleParameter Bugle
        {
            // Unlike the other properties, Bugle hands out the parameter object itself rather than
            // its value, so a caller holding it edits this vertex's bulge directly.
            get { return bugleParameter; }
            // This replaces the parameter object instead of copying a value into it, so setting
            // null makes later reads of Bugle return null.
            set { bugleParameter = value; }
        }
        /// <summary>
        /// Gets or sets curve fit tangent direction.
        /// </summary>
        /// <value>Curve fit tangent direction.</value>
        public double CurveFitTangentDirection
        {
            // Every value property below reads straight through its parameter field. If that field
            // has been set to null, both get and set throw NullReferenceException.
            get { return curveFitTangentDirectionParameter.Value; }
            set { curveFitTangentDirectionParameter.Value = value; }
        }
        /// <summary>
        /// Gets or sets ending width.
        /// </summary>
        /// <value>Ending width.</value>
        public double EndingWidth
        {
            get { return endingWidthParameter.Value; }
            set { endingWidthParameter.Value = value; }
        }
        /// <summary>
        /// Get or sets vertex flag.
        /// </summary>
        /// <value>Vertex flag.</value>
        public short Flags
        {
            get { return flagsParameter.Value; }
            set { flagsParameter.Value = value; }
        }
        /// <summary>
        /// Gets or sets M triangle vertex index 1.
        /// </summary>
        /// <value>Vertex index.</value>
        public short MeshVertexIndex1
        {
            get { return meshVertexIndex1Parameter.Value; }
            set { meshVertexIndex1Parameter.Value = value; }
        }
        /// <summary>
        /// Gets or sets M triangle vertex index 2.
        /// </summary>
        /// <value>Vertex index.</value>
        public short MeshVertexIndex2
        {
            get { return meshVertexIndex2Parameter.Value; }
            set { meshVertexIndex2Parameter.Value = value; }
        }
        /// <summary>
        /// Gets or sets the M triangle vertex index 3.
        /// </summary>
        /// <value>Vertex index.</value>
        public short MeshVertexIndex3
        {
            get { return meshVertexIndex3Parameter.Value; }
            set { meshVertexIndex3Parameter.Value = value; }
        }
        /// <summary>
        /// Gets or sets M triangle vertex index 4.
        /// </summary>
        /// <value>Vertex index.</value>
        public short MeshVertexIndex4
        {
            get { return meshVertexIndex4Parameter.Value; }
            set { meshVertexIndex4Parameter.Value = value; }
        }
        /// <summary>
        /// Gets or sets starting width.
        /// </summary>
        /// <value>Starting width.</value>
        public double StartingWidth
        {
            get { return startingWidthParameter.Value; }
            set { startingWidthParameter.Value = value; }
        }
        /// <summary>
        /// Gets or sets vertex ID.
        /// </summary>
        /// <value>Vertex ID.</value>
        public int VertexId
        {
            get { return vertexIdParameter.Value; }
            set { vertexIdParameter.Value = value; }
        }
    }
}
