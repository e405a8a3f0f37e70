using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Represents a base class for extruded CAD entities
/// </summary>
[ComVisible(false)]
public abstract class CadExtrudedEntityBase : CadEntityBase
{
    /// <summary>
    /// Defaults to the +Z unit vector (0, 0, 1), so an entity with no direction set is extruded
    /// along Z.
    /// </summary>
    private Cad3DPoint extrusionDirection = new Cad3DPoint(0, 0, 1);

    /// <summary>
    /// Initializes a new instance of the <see cref="ZenviNor.FileFormats.Cad.CadObjects.CadExtrudedEntityBase"/> class.
    /// </summary>
    protected CadExtrudedEntityBase()
    {
    }

    /// <summary>
    /// Gets or sets extrusion direction.
    /// </summary>
    public virtual Cad3DPoint ExtrusionDirection { get => extrusionDirection; set => extrusionDirection = value; }

    internal override void CopyFrom(CadObjectBase cadObject)
    {
        base.CopyFrom(cadObject);
        CadExtrudedEntityBase obj = cadObject as CadExtrudedEntityBase;
        if (obj != null)
        {
            // Shares the source's point object instead of cloning it.
            ExtrusionDirection = obj.ExtrusionDirection;
        }
    }
}
