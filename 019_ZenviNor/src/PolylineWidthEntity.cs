/*
 * Reads and writes nothing itself; instead it copies vertex properties between its vertex and a
 * MeshVertexSource2 handler. Subscribe pulls the widths, bulge, flags, tangent direction and
 * location into the vertex, and Unsubscribe pushes the same values back.
 */
using System;

internal sealed class PolylineWidthEntity : VertexHandler, IEventRegistrar
{
	public override void ReadBody()
	{
	}

	public override void Process(BitWriter5 writer)
	{
	}

	public void Subscribe(CadEntityHandler2 handler)
	{
		// Any handler that is not a MeshVertexSource2 is ignored.
		MeshVertexSource2 source = handler as MeshVertexSource2;
		if (source != null)
		{
			this.GetVertex().StartingWidth = source.GetStartingWidth();
			this.GetVertex().EndingWidth = source.GetEndingWidth();
			this.GetVertex().Bugle = source.GetBulge();
			this.GetVertex().Flags = new short?((short)source.GetFlags());
			this.GetVertex().CurveFitTangentDirection = new double?(source.GetCurveFitTangentDirection());
			this.GetVertex().LocationPoint = source.GetLocationPoint();
		}
	}

	public void Unsubscribe(CadEntityHandler2 handler)
	{
		MeshVertexSource2 source = handler as MeshVertexSource2;
		if (source != null)
		{
			source.SetStartingWidth(this.GetVertex().StartingWidth);
			source.SetEndingWidth(this.GetVertex().EndingWidth);
			source.SetBulge(this.GetVertex().Bugle);
			MeshVertexSource2 flagsTarget = source;
			short? flags = this.GetVertex().Flags;
			// Missing flags are written as 0, and the cast to byte keeps only the low 8 bits of
			// the short; a missing tangent direction is written as 0.0.
			byte value = (byte)flags.GetValueOrDefault();
			flagsTarget.SetFlags(value);
			MeshVertexSource2 tangentTarget = source;
			double? curveFitTangentDirection = this.GetVertex().CurveFitTangentDirection;
			double value2 = curveFitTangentDirection.GetValueOrDefault();
			tangentTarget.SetCurveFitTangentDirection(value2);
			source.SetLocationPoint(this.GetVertex().LocationPoint);
		}
	}
}
