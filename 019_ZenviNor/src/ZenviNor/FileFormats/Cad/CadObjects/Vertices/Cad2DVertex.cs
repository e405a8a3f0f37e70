using System;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Blocks;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.HelperClasses;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.Dwg.DwgObjectManagement.Entities;
using ZenviNor.FileFormats.Cad.Dwg.DwgObjectManagement.TypedObjectProvider;

namespace ZenviNor.FileFormats.Cad.CadObjects.Vertices
{
	/// <summary>
	/// Cad2DVertex class represents an VERTEX2D objects.
	/// </summary>
	[ComVisible(false)]
    public class Cad2DVertex : CadVertexBase
    {
		///<summary>
        /// Gets or sets location of the point, in the ECS. 
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDb2dVertex", false)]
        public override Cad3DPoint LocationPoint
        {
            // Every property below only delegates to the base. The override exists to attach the
            // AcDb2dVertex attribute, with its Cad code and required or optional marking, for this
            // subclass.
            get { return base.LocationPoint; }
            set { base.LocationPoint = value; }
        }
		
		///<summary>
        /// Gets or sets bulge (used when the entity is a segment of a 2D polyline). 
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad042, CadParameterType.Optional, "AcDb2dVertex", HasDefaultValue = true)]
        public override double Bugle
        {
            // Bugle and both widths are non-nullable and flagged HasDefaultValue, unlike the
            // nullable members that follow.
            get { return base.Bugle; }
            set { base.Bugle = value; }
        }
		
		///<summary>
        /// Gets or sets curve fit tangent direction. 
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad050, CadParameterType.Optional, "AcDb2dVertex")]
        public override double? CurveFitTangentDirection
        {
            // Nullable, so null leaves the tangent direction unset, which is distinct from a
            // direction of 0.
            get { return base.CurveFitTangentDirection; }
            set { base.CurveFitTangentDirection = value; }
        }

		
		///<summary>
        /// Gets or sets ending width (multiline entities only) 
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDb2dVertex", HasDefaultValue = true)]
        public override double EndingWidth
        {
            get { return base.EndingWidth; }
            set { base.EndingWidth = value; }
        }

		///<summary>
        /// Gets or sets starting width (multiline entities only). 
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.Optional, "AcDb2dVertex", HasDefaultValue = true)]
        public override double StartingWidth
        {
            get { return base.StartingWidth; }
            set { base.StartingWidth = value; }
        }

		///<summary>
        /// Gets or sets flags bit-coded; 
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDb2dVertex")]
        public override short? Flags
        {
            // Null means no flags value was given, not that all bits are clear.
            get { return base.Flags; }
            set { base.Flags = value; }
        }

		///<summary>
        /// Gets or sets polyface mesh vertex index 1. 
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.Optional, "AcDb2dVertex")]
        public override short? MeshVertexIndex1
        {
            // The four mesh indices are independent nullable shorts; any of them may be null while
            // the others hold values.
            get { return base.MeshVertexIndex1; }
            set { base.MeshVertexIndex1 = value; }
        }
		
		///<summary>
        /// Gets or sets polyface mesh vertex index 2. 
        /// </summary>
        [CadShort(CadEntityAttribute.Cad072, CadParameterType.Optional, "AcDb2dVertex")]
        public override short? MeshVertexIndex2
        {
            get { return base.MeshVertexIndex2; }
            set { base.MeshVertexIndex2 = value; }
        }
		
		///<summary>
        /// Gets or sets polyface mesh vertex index 3. 
        /// </summary>
        [CadShort(CadEntityAttribute.Cad073, CadParameterType.Optional, "AcDb2dVertex")]
        public override short? MeshVertexIndex3
        {
            get { return base.MeshVertexIndex3; }
            set { base.MeshVertexIndex3 = value; }
        }
		
		/// <summary>
        /// Gets or sets polyface mesh vertex index 4.  
        /// </summary>
        [CadShort(CadEntityAttribute.Cad074, CadParameterType.Optional, "AcDb2dVertex")]
        public override short? MeshVertexIndex4
        {
            get { return base.MeshVertexIndex4; }
            set { base.MeshVertexIndex4 = value; }
        }
		
		///<summary>
        /// Gets or sets vertex identifier.  
        /// </summary>
        [CadInt(CadEntityAttribute.Cad091, CadParameterType.Optional, "AcDb2dVertex")]
        public override int? VertexId
        {
            // VertexId is an int, unlike the other optional integers here, which are shorts.
            get { return base.VertexId; }
            set { base.VertexId = value; }
        }

		///<summary>
        /// Gets type of object.
        /// </summary>
        internal override AcDbObjectType GetObjectType()
        {
            // Always reports VERTEX_2D, whatever the flags or other values hold.
            return AcDbObjectType.VERTEX_2D;
        }
		
		internal override void CopyFrom(CadObjectBase obj)
        {
            // Base state is copied first for any obj, whatever its type.
            base.CopyFrom(obj);
            Cad2DVertex source = obj as Cad2DVertex;
            // A null obj or one that is not a Cad2DVertex skips CopyVertexState, so only base
            // state is copied.
            if (source != null)
            {
                this.CopyVertexState(source);
            }
        }
    }
}
