/*
 * Base for transformed entities that also carry a placement point and SurfaceMaterial items,
 * starting at the zero vector with an empty list.
 */
using System.Collections.Generic;
using ZenviNor.CADImaging.MotionJPEG;

internal abstract class EntityWithItemsBase : TransformState {
    protected Vector33 Placement = Vector33.Zero();
    protected List<SurfaceMaterial> EntityItems = new List<SurfaceMaterial>();
    protected EntityWithItemsBase() {
    }
    /// <summary>
    /// Transforms are updated first. The caller's list is stored by reference, so later changes to
    /// it show here.
    /// </summary>
    public void Initialize(SegmentDescriptor descriptor, Matrix42 transform, List<SurfaceMaterial> items) {
        UpdateTransforms(descriptor, transform);
        this.EntityItems = items;
        this.Placement = descriptor.origin;
    }
}
