/*
 * Per-type handler for CAD entities. It reports its entity type and whether that type is closed,
 * prepares an entity, and extracts its points or point sets. It also converts an entity into a
 * node using a transform and applies entity data back to a node.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal interface ICadEntityHandler
{
	CadEntityTypeName GetEntityType();

	bool GetIsClosed();

	NodeBase5 Convert(CadEntityBase entity, CadRenderer renderer, TransformEntry transform);

	List<Vector3D2> GetPoints(CadEntityBase entity, CadRenderer renderer);

	CadEntityBase Prepare(CadEntityBase entity, CadRenderer renderer);

	List<Vector3D2[]> GetPointSets(CadEntityBase entity, CadRenderer renderer);

	void Apply(CadEntityBase entity, NodeBase5 node);

	VisitableNode2 Clone(VisitableNode2 entity);
}
