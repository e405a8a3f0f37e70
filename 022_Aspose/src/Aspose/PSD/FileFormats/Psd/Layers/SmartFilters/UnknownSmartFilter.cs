/*
 * A sealed smart filter built from a descriptor, which it passes to the base constructor; Name and
 * FilterId come from its own fields.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD.FileFormats.Psd.Layers.SmartFilters
{
    public sealed class UnknownSmartFilter : SmartFilter
    {
        private string name;
        private int filterId;

        internal UnknownSmartFilter(DescriptorStructure descriptor) : 
            base(descriptor)
        {
        }

        public override string Name
        {
            get { return this.name; }
        }

        public override int FilterId
        {
            get { return this.filterId; }
        }
    }
}
