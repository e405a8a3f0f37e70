/*
 * Holds a type code, a vertex list, a dogleg flag and points for block position, offset and scale,
 * as leader context data. The constructor passes the type-name constant to fokl and gives the list
 * and each point a fresh instance, so none starts null. GetObjectType reports the matching
 * object-type code.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    [ComVisible(false)]
    public class CadAcDbLeaderObjectContextData : CadAcDbAnnotScaleObjectContextData
    {
        private short leaderType;
        /// <summary>
        /// This list carries no parameter attribute. GetVertices hands out the live list, so a
        /// caller's edits change this object, and SetVertices replaces it whole.
        /// </summary>
        private List<Cad3DPoint> vertices;
        private Cad3DPoint blockPosition;
        private bool enableDogleg;
        private Cad3DPoint blockOffset;
        private Cad3DPoint blockScale;

        #region Constructors

        /// <summary>
        /// Create object context data instance.
        /// </summary>
        public CadAcDbLeaderObjectContextData()
        {
            this.fokl(CadObjectTypeName.ACDB_LEADEROBJECTCONTEXTDATA_CLASS);
            // The list starts empty rather than null, so GetVertices is usable immediately.
            this.SetVertices(new List<Cad3DPoint>());
            this.BlockPosition = new Cad3DPoint();
            this.BlockOffset = new Cad3DPoint();
            this.BlockScale = new Cad3DPoint();
        }

        #endregion

        #region Parameters

        /// <summary>
        /// This stays 0 until set. The attribute marks it optional with a declared default value.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal short LeaderType { get { return this.leaderType; } set { this.leaderType = value; } }

        /// <summary>
        /// 控制点
        /// </summary>
        internal List<Cad3DPoint> GetVertices() { return this.vertices; }
        /// <summary>
        /// 控制点
        /// </summary>
        internal void SetVertices(List<Cad3DPoint> value) { this.vertices = value; }

        /// <summary>
        /// Each point property maps three CadEntityAttribute codes, one per coordinate, and passes
        /// a false flag where the short and bool properties set HasDefaultValue.
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", false)]
        internal Cad3DPoint BlockPosition { get { return this.blockPosition; } set { this.blockPosition = value; } }

        [CadBool(CadEntityAttribute.Cad290, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal bool EnableDogleg { get { return this.enableDogleg; } set { this.enableDogleg = value; } }

        [Cad3DPointAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", false)]
        internal Cad3DPoint BlockOffset { get { return this.blockOffset; } set { this.blockOffset = value; } }

        [Cad3DPointAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", false)]
        internal Cad3DPoint BlockScale { get { return this.blockScale; } set { this.blockScale = value; } }

        #endregion

        internal override AcDbObjectType GetObjectType() => AcDbObjectType.ACDB_LEADEROBJECTCONTEXTDATA_CLASS;
    }
}
