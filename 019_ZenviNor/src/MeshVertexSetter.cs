/*
 * Copies four mesh vertex indices between an entity and this handler's vertex. Subscribe pulls
 * them from a MeshVertexSource2 into the vertex, and Unsubscribe writes them back. Objects of any
 * other type are ignored, and ReadBody and Process do nothing.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class MeshVertexSetter : MeshVertexIndexHandler, IEventRegistrar
{
	public override void ReadBody()
	{
	}

	public override void Process(BitWriter5 section)
	{
	}

	public void Subscribe(CadEntityHandler2 cadObject)
	{
		MeshVertexSource2 source;
		if ((source = cadObject as MeshVertexSource2) != null)
		{
			GetVertex().MeshVertexIndex1 = source.GetMeshVertexIndex1();
			GetVertex().MeshVertexIndex2 = source.GetMeshVertexIndex2();
			GetVertex().MeshVertexIndex3 = source.GetMeshVertexIndex3();
			GetVertex().MeshVertexIndex4 = source.GetMeshVertexIndex4();
		}
	}

	public void Unsubscribe(CadEntityHandler2 cadObject)
	{
		MeshVertexSource2 source;
		if ((source = cadObject as MeshVertexSource2) != null)
		{
			// An unset index is written back as its type's default value instead of being skipped.
			source.SetMeshVertexIndex1(GetVertex().MeshVertexIndex1.GetValueOrDefault());
			source.SetMeshVertexIndex2(GetVertex().MeshVertexIndex2.GetValueOrDefault());
			source.SetMeshVertexIndex3(GetVertex().MeshVertexIndex3.GetValueOrDefault());
			source.SetMeshVertexIndex4(GetVertex().MeshVertexIndex4.GetValueOrDefault());
		}
	}
}
