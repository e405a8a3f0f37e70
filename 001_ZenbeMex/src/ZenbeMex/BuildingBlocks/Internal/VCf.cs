/*
 * Sealed ICf subclass that passes its owner and index to the base constructor and reports kCf.u
 * from its TCfiFx override.
 */
namespace ZenbeMex.BuildingBlocks.Internal
{
    internal sealed class VCf : ZenbeMex.BuildingBlocks.Internal.ICf
    {
        public VCf(ZenbeMex.BuildingBlocks.Internal.xCf owner, int index) : base(owner, index)
        {
        }

        internal override ZenbeMex.BuildingBlocks.Internal.kCf TCfiFx()
        {
            return ZenbeMex.BuildingBlocks.Internal.kCf.u;
        }
    }

}
