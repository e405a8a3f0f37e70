using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
	///<summary>
	/// Layer resource, which holds an information about a artboard auto-expandable.
	/// The AbddResource types: "abdd", 0x61626464, 1633838180
	/// </summary>
	public sealed class AbddResource : BaseArtboardInfoResource
	{
        /// <summary>
        /// AbddResource TypeToolKey - 1633838180 or 0x61626464 or 'abdd'
        /// </summary>
        public const int TypeToolKey = 1633838180;

        /// <summary>
        /// Initializes a new instance of the <see cref="Aspose.PSD.FileFormats.Psd.Layers.LayerResources.AbddResource"/> class.
        /// </summary>
		public AbddResource() : base(TypeToolKey)
		{
		}
    }
}
