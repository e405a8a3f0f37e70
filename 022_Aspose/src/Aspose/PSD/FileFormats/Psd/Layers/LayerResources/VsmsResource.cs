using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents the vsms resource that contains vector path data.
    /// </summary>
    public class VsmsResource : VectorPathDataResource
    {
		/// <summary>
		/// The type tool key
		/// </summary>
		public const int TypeToolKey = 1987276147; //vsms
        /// <summary>
        /// Initializes a new instance of the <see cref="VsmsResource"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public VsmsResource(System.Byte[] data)
            : base(TypeToolKey, data)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VsmsResource"/> class.
        /// </summary>
        public VsmsResource()
            : base(TypeToolKey)
        {
        }
    }
}
