using System;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents 'SoLd' resource.
    /// </summary>
    public class SoLdResource : SmartObjectResource
    {
        #region Constants

        /// <summary>
        /// Type-Tool key. Value: 1399802980
        /// </summary>
        public const int TypeToolKey = 1399802980;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SoLdResource" /> class.
        /// </summary>
        /// <param name="uniqueId">The unique identifier.</param>
        /// <param name="isCustom">if set to <c>true</c> [is custom].</param>
        /// <param name="hasCompInfo">if set to <c>true</c> [has comp information].</param>
        public SoLdResource(Guid uniqueId, bool isCustom, bool hasCompInfo) : base(TypeToolKey, uniqueId, isCustom, hasCompInfo)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SoLdResource"/> class.
        /// </summary>
        public SoLdResource() : base(TypeToolKey)
        {
        }
    }
}
