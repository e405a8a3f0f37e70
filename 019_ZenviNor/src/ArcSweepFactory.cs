using System.Collections.Generic;

/// <summary>
/// Builds a full arc sweep for a profile definition.
/// </summary>
internal sealed class ArcSweepFactory : IPrimitiveVisitor
{
    /// <exclude />
    /// <summary>
    /// Creates the items of a full 360 degree arc for the profile.
    /// </summary>
    /// <param name="profile">An object to build a geometry for.</param>
    /// <returns>The collection holding the arc.</returns>
    public ItemCollections Visit(IProfileDefinition profile)
    {
        // The profile must also implement IEntity or this cast throws InvalidCastException.
        IEntity entity = (IEntity) profile;
        // Center comes from the X and Y positions and radius from the length; a start angle of 0
        // and an end of 360 describe a full circle, for example center (2, 3) with radius 5.
        var arcSweep = new ItemCollections(new List<IRelatedItems>()
        { new ArcGeometry5(entity.GetPositionX(), entity.GetPositionY(), entity.GetLength(), 0d, 360d) });

        return arcSweep;
    }
}
