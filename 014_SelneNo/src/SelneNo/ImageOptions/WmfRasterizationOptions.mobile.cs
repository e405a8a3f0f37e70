using SelneNo.FileFormats.Wmf;

namespace SelneNo.ImageOptions
{
	using System;
#if !LIGHT
	using System.Runtime.Versioning;
#endif

	/// <summary>
	/// Represent Wmf rasterization options.
	/// </summary>
	public class WmfRasterizationOptions : MetafileRasterizationOptions
	{
		private WmfRenderMode renderMode;

		public WmfRasterizationOptions()
		{
			this.RenderMode = WmfRenderMode.WmfRecordsOnly;
		}

		/// <summary>
		/// Gets or sets rendering mode used for internal WMF processing.
		/// </summary>
		public WmfRenderMode RenderMode { get => this.renderMode; set => this.renderMode = value; }

		/// <summary>
		/// Copies to.
		/// </summary>
		/// <param name="vectorRasterizationOptions">The vector rasterization options.</param>
		public override void CopyTo(VectorRasterizationOptions vectorRasterizationOptions)
		{
			var wmfRasterizationOptions = vectorRasterizationOptions as WmfRasterizationOptions;
			if (wmfRasterizationOptions != null)
			{
				wmfRasterizationOptions.RenderMode = this.RenderMode;
			}

			base.CopyTo(vectorRasterizationOptions);
		}
	}
}
