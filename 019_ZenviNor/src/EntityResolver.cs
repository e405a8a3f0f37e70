using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.Primitives;
using ZenviNor.System.Drawing;

/// <summary>
/// Builds child entities and colored background entities for a layout node from the parts its owner
/// supplies.
/// </summary>
internal sealed class EntityResolver
{
    protected ElementBuilder Source { get; }

    public EntityResolver(ElementBuilder drawingObject)
    {
        Source = drawingObject;
    }

    /// <summary>
    /// Method returning the entities built for the drawing object by its owner.
    /// </summary>
    /// <param name="entity">Drawing object containing geometric data</param>
    /// <returns>An array of drawable entities.</returns>
    public NodeBase5[] ResolveChildren(LayoutNode2 entity)
    {
        var entities = new List<NodeBase5>();
        var owner = entity.GetOwner();
        // A missing owner or a missing third part gives an empty array, not null.
        if (owner != null)
        {
            if (owner.GetThird() != null)
            {
                entities.AddRange(owner.GetThird().BuildEntities(entity));
            }
        }

        return entities.ToArray();
    }

    /// <summary>
    /// Method returning a collection of entities to be rendered for the drawable object.
    /// </summary>
    /// <param name="entity">Drawing object whose owner provides the fill color</param>
    /// <returns>
    /// An array with a filled rectangle covering the object, or an empty array
    /// </returns>
    public NodeBase5[] CreateColoredEntities(LayoutNode2 entity)
    {
        var owner = entity.GetOwner();
        var result = new List<NodeBase5>();
        if (owner != null)
        {
            // The color is compared against Transparent before the null check. Both must pass for
            // a fill to be produced.
            if (owner.GetSecond() != ArgbColor3.Transparent && owner.GetSecond() != null)
            {
                // The rectangle spans the entity position and its padding, wrapped in a container
                // node so the caller gets a single child.
                var shape = ShapeGroup.FromBounds(new FloatRect(entity.GetPosition(), entity.GetPadding()));
                shape.SetFill(new SolidFill(owner.GetSecond()));
                var container = new VisitableNode3();
                container.AddChild(shape);
                result.Add(container);
            }
        }

        return result.ToArray();
    }
}
