using System;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadConsts;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// CadPolyline
    /// </summary>    
    public class CadPolylineBase : CadBaseExtrudedEntity
    {
        internal CadDoubleParameter ElevationParameter;
        internal CadDoubleParameter EndWidthParameter;
        internal CadShortParameter FlagParameter;
        internal CadShortParameter MeshMVertexCountParameter;
        internal CadShortParameter MeshNVertexCountParameter;
        internal CadDoubleParameter StartWidthParameter;
        internal CadShortParameter SurfaceMDensityParameter;
        internal CadShortParameter SurfaceNDensityParameter;
        internal CadShortParameter SurfaceTypeParameter;
        internal CadDoubleParameter ThicknessParameter;
        /// <summary>
        /// Written as DXF group code 66 and read or replaced through the entities-follow accessors,
        /// so the field name does not match what it carries.
        /// </summary>
        private CadShortParameter vertxCount;

        /// <summary>
        /// CadPolyline
        /// </summary>
        public CadPolylineBase() : base()
        {
            // Elevation, thickness and flag are created without an optional default, unlike the
            // width, mesh and surface parameters that follow, which are optional and start at
            // zero.
            ElevationParameter = (CadDoubleParameter)CadParameterFactory.Create(CadEntityAttribute.Cad030);
            ThicknessParameter = (CadDoubleParameter)CadParameterFactory.Create(CadEntityAttribute.Cad039);
            FlagParameter = (CadShortParameter)CadParameterFactory.Create(CadEntityAttribute.Cad070);
            // The widths default to 0.0, so a polyline built here has no width until one is set.
            StartWidthParameter = (CadDoubleParameter)CadParameterFactory.Create(CadEntityAttribute.Cad040, CadParameterType.Optional, 0.0);
            EndWidthParameter = (CadDoubleParameter)CadParameterFactory.Create(CadEntityAttribute.Cad041, CadParameterType.Optional, 0.0);
            // Mesh counts, surface densities and surface type all start at zero as optional
            // values, so a plain polyline carries no mesh or smoothing data by default.
            MeshMVertexCountParameter = (CadShortParameter)CadParameterFactory.Create(CadEntityAttribute.Cad071, CadParameterType.Optional, (Int16)0);
            MeshNVertexCountParameter = (CadShortParameter)CadParameterFactory.Create(CadEntityAttribute.Cad072, CadParameterType.Optional, (Int16)0);
            SurfaceMDensityParameter = (CadShortParameter)CadParameterFactory.Create(CadEntityAttribute.Cad073, CadParameterType.Optional, (Int16)0);
            SurfaceNDensityParameter = (CadShortParameter)CadParameterFactory.Create(CadEntityAttribute.Cad074, CadParameterType.Optional, (Int16)0);
            SurfaceTypeParameter = (CadShortParameter)CadParameterFactory.Create(CadEntityAttribute.Cad075, CadParameterType.Optional, (Int16)0);
            // Group 66 starts at zero, so a new polyline does not mark that vertex entities follow
            // it.
            vertxCount = (CadShortParameter)CadParameterFactory.Create(CadEntityAttribute.Cad066, CadParameterType.Optional, (Int16)0);

            // Tags the entity as POLYLINE after the parameters exist; derived types share this
            // constructor.
            SetCadType(CadEntityTypeName.POLYLINE);
        }

        /// <summary>
        /// Hands out the stored group 66 parameter itself, not a copy, so changes made through it
        /// show up on this entity.
        /// </summary>
        internal CadShortParameter GetEntitiesFollowFlagParameter()
        {
            return vertxCount;
        }

        /// <summary>
        /// Replaces the whole parameter object rather than its value, so the caller's instance
        /// becomes the one this entity uses.
        /// </summary>
        internal void SetEntitiesFollowFlagParameter(CadShortParameter vertxCount)
        {
            this.vertxCount = vertxCount;
        }

        /// <summary>
        /// DXF: 30 Specifies the elevation of the entire polyline.
        /// </summary>
        public double Elevation
        {
            get
            {
                return ElevationParameter.Value;
            }
            set
            {
                ElevationParameter.Value = value;
            }
        }

        /// <summary>
        /// DXF: 41 the entire polyline wide end.
        /// </summary>
        public double EndWidth
        {
            get
            {
                return EndWidthParameter.Value;
            }
            set
            {
                EndWidthParameter.Value = value;
            }
        }

        /// <summary>
        /// DXF: 70 Polyline flag
        /// 
        /// 1 This is a closed polyline (or a polygon mesh closed in the M direction)
        /// 
        /// 128 The linetype pattern is generated continuously around the vertex of this polyline;
        /// otherwise each segment starts with a line-type pattern. CAD Applications use this bit as default for new polylines.
        /// </summary>
        public CadPolylineFlag Flag
        {
            get
            {
                // The stored short is cast straight to the flag enum, so bits with no named member
                // pass through unchanged.
                return (CadConsts.CadPolylineFlag)FlagParameter.Value;
            }
            set
            {
                // The flag must fit in an Int16; combined bits are stored as one short value.
                FlagParameter.Value = (Int16)value;
            }
        }

        /// <summary>
        /// DXF: 71 Polygon mesh M vertex count.
        /// </summary>
        public Int16 MeshMVertexCount
        {
            // These counts are plain shorts with no check against the number of vertices actually
            // present.
            get
            {
                return MeshMVertexCountParameter.Value;
            }
            set
            {
                MeshMVertexCountParameter.Value = value;
            }
        }

        /// <summary>
        /// DXF: 72 Polygon mesh N vertex count
        /// </summary>
        public Int16 MeshNVertexCount
        {
            get
            {
                return MeshNVertexCountParameter.Value;
            }
            set
            {
                MeshNVertexCountParameter.Value = value;
            }
        }

        /// <summary>
        /// DXF: 40 Specifies the start width used for the entire polyline
        /// </summary>
        public double StartWidth
        {
            get
            {
                return StartWidthParameter.Value;
            }
            set
            {
                StartWidthParameter.Value = value;
            }
        }

        /// <summary>
        /// DXF: 73 Smooth surface M density. Surface smoothness value (set by SURFTYPE) for a face defined by vertices stored in
        /// M direction. Smoothness values are 0 through 6.
        /// </summary>
        public Int16 SurfaceMDensity
        {
            // No range check is made here, so values outside 0 through 6 are stored as given.
            get
            {
                return SurfaceMDensityParameter.Value;
            }
            set
            {
                SurfaceMDensityParameter.Value = value;
            }
        }

        /// <summary>
        /// DXF: 74 Smooth surface N density.
        /// </summary>
        public Int16 SurfaceNDensity
        {
            get
            {
                return SurfaceNDensityParameter.Value;
            }
            set
            {
                SurfaceNDensityParameter.Value = value;
            }
        }

        /// <summary>
        /// DXF: 75. Fit curves type
        /// 
        /// 0: N0 smooth surface
        /// 
        /// 5: Quadratic B-spline surface
        /// 
        /// 6.Cubic B-spline surface
        /// 
        /// 8: Bezier surface
        /// </summary>
        public Int16 SurfaceType
        {
            get
            {
                // Any short is accepted; only the values listed above carry a surface type
                // meaning.
                return SurfaceTypeParameter.Value;
            }
            set
            {
                SurfaceTypeParameter.Value = value;
            }
        }

        /// <summary>
        /// DXF: 39 Specifies the thickness of the entire polyline
        /// </summary>
        public double Thickness
        {
            get
            {
                return ThicknessParameter.Value;
            }
            set
            {
                ThicknessParameter.Value = value;
            }
        }

        /// <summary>
        /// Double dispatch: the visitor chooses its handling from this entity's type.
        /// </summary>
        internal override void Accept(CadEntityVisitor v)
        {
            v.Visit(this);
        }

    }
}
