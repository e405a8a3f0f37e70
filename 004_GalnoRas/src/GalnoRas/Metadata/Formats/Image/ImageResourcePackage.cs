/*
 * Groups Photoshop image resource blocks into one package keyed by resource ID and returns them as
 * a read-only list.
 */
using GalnoRas.Metadata.Common;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Provides image resource blocks for Photoshop format.
    /// </summary>
    [ComVisible(false)]
    public sealed class ImageResourcePackage : CustomPackage
    {
        internal ImageResourcePackage(IEnumerable<ImageResourceBlock> metadata)
            : base(Common.MetadataType.ImageResourceBlock)
        {
            foreach (var block in metadata)
            {
                // The key is the enum's ToString. That is the member name for a defined ID and the
                // numeric text for a value outside the enum.
                SetValue(block.ID.ToString(), block);
            }
        }

        /// <summary>
        /// Returns the collection of Photoshop image resource blocks.
        /// </summary>
        /// <returns>Collection of image resource blocks.</returns>
        public Common.IReadOnlyList<ImageResourceBlock> ToList()
        {
            ReadOnlyList<ImageResourceBlock> blocks = new ReadOnlyList<ImageResourceBlock>();
            
            foreach (MetadataProperty property in this)
            {
                // Properties with no value, or whose value is a collection, are left out; every
                // other value is converted back to an ImageResourceBlock.
                if (property.Value == null)
                {
                    continue;
                }
                else if (!property.Value.IsCollection())
                {
                    blocks.AddItem(property.Value.ToClass<ImageResourceBlock>());
                }
            }
            return blocks;
        }
    }
}
