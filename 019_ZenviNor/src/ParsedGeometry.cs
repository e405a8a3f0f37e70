/// <summary>
/// Mutable bundle of parsed geometry data. It holds coordinate values, offsets, indices, counts,
/// types, segments, edges and faces, alongside count fields, a dimension, depth, factor, and grid
/// rows and columns.
/// </summary>
internal struct ParsedGeometry
{
	public double[] Values;
	
	public int ValueCount;
	
	public int Dimension;
	
	public int Depth;
	
	public int OffsetCount;
	
	public int[] Offsets;
	
	public int[] Indices;
	
	public int[] Counts;
	
	public int[] Types;
	
	public Geometry3.rzc[] Segments;
	
	public int SegmentCount;
	
	public double Factor;
	
	public int EdgeCount;
	
	public Geometry3.Segment[] Edges;
	
	public int Rows;
	
	public int Columns;
	
	public Geometry3.rzd[] Faces;
}
