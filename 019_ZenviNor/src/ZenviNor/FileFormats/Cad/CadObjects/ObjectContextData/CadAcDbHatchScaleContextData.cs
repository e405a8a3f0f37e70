/*
 * Stores hatch state for one annotation scale: a list of pattern data, a list of StateHolder5
 * entries exposed as boundary paths, a double exposed as the hatch scale, and a point exposed as
 * the origin. The constructor tags the object type and gives the origin a fresh point. Both lists
 * are created lazily by their getters, so callers can add to them without calling a setter first.
 * Accept passes the object to the visitor's Visit overload for this type.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    /// <summary>
    /// Represents AcDbHatchScaleContextData class object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CadAcDbHatchScaleContextData : CadAcDbAnnotScaleObjectContextData
    {
        private List<CadHatchPatternData> hatchPaterns;
        private List<StateHolder5> seedPoints;
        private Double elevation_z;
        private Cad3DPoint normal;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbHatchScaleContextData" /> class.
        /// </summary>
        public CadAcDbHatchScaleContextData():base()
        {
            SetObject(CadObjectTypeName.ACDB_HATCHSCALECONTEXTDATA_CLASS);
            // Without this, the origin field stays null until SetOriginPoint is called.
            SetOriginPoint(new Cad3DPoint());
        }

        /// <summary>
        /// Gets object type code.
        /// </summary>
        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.ACDB_HATCHSCALECONTEXTDATA_CLASS;
        }
        internal List<CadHatchPatternData> GetPatternData()
        {
            // Creates an empty list on first read, including after SetPatternData(null), so this
            // getter never returns null. It returns the stored list itself, so additions made by
            // callers persist.
            if (hatchPaterns == null)
                hatchPaterns = new List<CadHatchPatternData>();

            return hatchPaterns;
        }
        internal void SetPatternData(List<CadHatchPatternData> value)
        {
            hatchPaterns = value;
        }

        internal Double GetHatchScale()
        {
            return elevation_z;
        }
        internal void SetHatchScale(Double value)
        {
            elevation_z = value;
        }

        internal Cad3DPoint GetOriginPoint()
        {
            return normal;
        }
        internal void SetOriginPoint(Cad3DPoint value)
        {
            normal = value;
        }

        internal List<StateHolder5> GetBoundaryPaths()
        {

            // Uses the same lazy creation as GetPatternData, so a null from SetBoundaryPaths
            // becomes a new empty list on the next read.
            if (seedPoints == null)
                seedPoints = new List<StateHolder5>();
            return seedPoints;
        }
        internal void SetBoundaryPaths(List<StateHolder5> value)
        {
            seedPoints = value;
        }
        internal override void Accept(ICadEntityVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
