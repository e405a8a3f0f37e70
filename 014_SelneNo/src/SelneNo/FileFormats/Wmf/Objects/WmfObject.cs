using SelneNo.FileFormats.Emf;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfObject object.
    /// </summary>
    public abstract class WmfObject : MetaObject
    {
    }
}
