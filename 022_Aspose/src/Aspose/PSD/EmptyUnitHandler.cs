/*
 * Adds nothing to BlendBase except a public parameterless constructor, so all of its behaviour
 * comes from the base.
 */
namespace Aspose.PSD
{
    internal sealed class EmptyUnitHandler : BlendBase
    {
        public EmptyUnitHandler()
        {
        }
    }
}
