using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>A specialization of the tessellated face set where all faces are triangles. Indexing to a list of points. Optionally normals per triangle node or per point can be assigned. Triangle strips and fans are not supported.</summary>
	/// <remarks>
	///   <para>The use of the triangulated face set allows efficient rendering of triangulated meshes using hardware support found in graphics cards. The optional normals supports the correct interpolation of shaded 3D views. Closed indicates a solid boundary supporting boolean operations.</para>
	///   </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTriangulatedFaceSet : IfcTessellatedFaceSet
	{
		private IfcCollection2D<IfcParameterValue> normals;
		private IfcBoolean closed;
		private IfcCollection2D<IfcPositiveInteger> coordIndex;
		private IfcCollection<IfcPositiveInteger> pnIndex;

		/// <summary>The normal vectors per point or per line defined in the index map.</summary>
		[IfcProperty]
		[IfcItemType(ItemType=typeof(IfcParameterValue))]
		public IfcCollection2D<IfcParameterValue> Normals
		{
			get { return this.normals;}
			set { this.normals = value; }
		}

		/// <summary>Information about the closure of the shell. If it is TRUE, the shell is closed. If it is FALSE it is open.</summary>
		[IfcProperty]
		public IfcBoolean Closed
		{
			get { return this.closed;}
			set { this.closed = value; }
		}

		/// <summary>The index into the coordinate list for each corner of the triangles. A triangle is formed by three indexed points.</summary>
		[IfcProperty]
		[IfcItemType(ItemType=typeof(IfcPositiveInteger))]
		public IfcCollection2D<IfcPositiveInteger> CoordIndex
		{
			get { return this.coordIndex;}
			set { this.coordIndex = value; }
		}

		/// <summary>A list of corresponding index values, one per each point. The order is the same as defined in IfcPointList. If this attribute is not provided, the IndexMap shall be applied.</summary>
		[IfcProperty]
		[IfcItemType(ItemType=typeof(IfcPositiveInteger))]
		public IfcCollection<IfcPositiveInteger> PnIndex
		{
			get { return this.pnIndex;}
			set { this.pnIndex = value; }
		}
	}
	
}
