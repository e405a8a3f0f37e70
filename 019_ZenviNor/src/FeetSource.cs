/*
 * Lazily turns each container of an entity collection into a drawing node. It passes the whole
 * collection to the representation builder along with the container, and skips containers that
 * yield null.
 */
using System.Collections.Generic;

internal sealed class FeetSource
{
	public IEnumerable<IDrawingNode> EnumerateFeet(IIfcEntityCollection collection)
	{
		foreach (IIfcContainer container in collection.GetEntities())
		{
			IDrawingNode node = IfcRepresentationBuilder.BuildRepresentation(collection, container);
			if (node == null)
			{
				continue;
			}
			yield return node;
		}
	}
}
