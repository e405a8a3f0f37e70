/*
 * Reads and writes a polyline vertex's flags and location for a CadVertexBase, attaches the vertex
 * to its polyline, and uses labels for text.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class VertexHandler : CadEntityHandler2 {
	
	private CadVertexBase vertex;
	
	public VertexHandler(CadVertexBase vertexBase,AcDbObjectType objectType,DimensionData data) : base(vertexBase,objectType,data) {
		vertex = vertexBase;
	}
	
	public override bool HasExtendedData() {
		// Reads the flags as one byte widened to short, then the 3D location, and returns true.
		vertex.Flags = (short)ReadByteValue();
		Read3DPointInto(vertex.LocationPoint);
		return true;
	}
	
	
	protected override bool HasExtraData(BitWriter5 writer) {
		// Null flags are written as 0, and values above 255 keep only their low byte.
		reader.WriteByte((byte)vertex.Flags.GetValueOrDefault());
		reader.WritePoint3D(vertex.LocationPoint);
		return true;
	}
	
	
	public override void ReadPolylineBase(CadPolylineBase polyline) {
		polyline.ChildObjects.Add((CadEntityBase)vertex);
		// The handler is disabled right after its vertex joins the polyline's ChildObjects.
		SetEnabled(false);
	}
	
	
	public  CadVertexBase GetVertex() {
		return vertex;
	}
	
	
	internal override string ReadText() {
		return ReadLabel();
	}
	
	
	internal override void WriteText(string text) {
		WriteLabel(text);
	}
	
	
	protected override void ReadTail() {
		SeekToOwnerHandle();
		base.ReadTail();
	}
	
	
	protected override void WriteFields(BitWriter5 writer) {
		base.WriteFields(writer);
	}
	
	
	protected override void OnEntityAssigned(CadEntityBase entity) {
		// Any entity that is not a Cad3DVertex makes this cast throw InvalidCastException.
		vertex = (Cad3DVertex)entity;
	}
}
