/*
 * Declares no members of its own, so all its settings come from MetafileOptions.
 */
namespace SelneNo.ImageOptions
{
    public class WmfOptions : MetafileOptions
    {
        public WmfOptions()
        {
        }
    }
}
