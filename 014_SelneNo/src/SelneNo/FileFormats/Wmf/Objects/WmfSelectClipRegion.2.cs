namespace SelneNo.FileFormats.Wmf.Objects
{
	/// <summary>
	/// Specifies the region to which subsequent graphics output is to be clipped.
	/// </summary>
	public class WmfSelectClipRegion : WmfObject
	{
		/// <summary>
		/// When a region is supplied, its Index takes precedence over this stored value.
		/// </summary>
		private readonly WmfGraphicObject clipRegion;
		private int index;

		/// <summary>
		/// Initializes a new instance of the <see cref="WmfSelectClipRegion"/> class.
		/// </summary>
		public WmfSelectClipRegion()
		{
        }


		/// <summary>
		/// Initializes a new instance of the <see cref="WmfSelectClipRegion"/> class.
		/// </summary>
		/// <param name="region">The region.</param>
		public WmfSelectClipRegion(WmfGraphicObject region)
		{
			this.clipRegion = region;
		}
        
		/// <summary>
		/// Gets or Sets the Index of a logical metafile object selected by a WMR_SELECTOBJECT record.
		/// </summary>
		/// <value>The index of object.</value>
		public int ObjectIndex
		{
			get
			{
				// The index is read from the region on each get, so it follows later changes to
				// the region's Index. The setter never changes it while a region is present.
				if (this.clipRegion != null)
				{
					return this.clipRegion.Index;
				}
				return this.index;
			}
			set
			{
				this.index = value;
			}
		}
		
	}
}
