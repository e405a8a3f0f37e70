namespace Aspose.Draco
{
	/// <summary>
	/// Possible types of mesh element values.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public enum MeshAttributeElementType
	{
		/// <summary>
		/// Individually specified values for each mesh vertex.
		/// </summary>
		Vertex,
		/// <summary>
		/// Individually specified values for each mesh corner.
		/// </summary>
		Corner,
		/// <summary>
		/// Individually specified values for each mesh face.
		/// </summary>
		Face
	}
}
