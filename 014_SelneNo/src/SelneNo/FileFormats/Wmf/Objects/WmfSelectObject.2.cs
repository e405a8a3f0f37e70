namespace SelneNo.FileFormats.Wmf.Objects
{
	/// <summary>
	/// Selects a graphics object into a playback device context.
	/// </summary>
	public class WmfSelectObject : WmfObject
	{
		/// <summary>
		/// When present, this object's Index overrides the stored index value.
		/// </summary>
		private readonly WmfGraphicObject wmfObject;
		private int index;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="WmfSelectObject"/> class.
		/// </summary>
		/// <param name="wmfObject">The WMF object.</param>
		public WmfSelectObject(WmfGraphicObject wmfObject)
		{
			this.wmfObject = wmfObject;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WmfSelectObject"/> class.
		/// </summary>
		public WmfSelectObject()
		{
		}
		/// <summary>
		/// Gets or sets the Index of a graphics object contained in the metafile object handle table.
		/// </summary>
		/// <value>The index of object.</value>
		public int ObjectIndex
		{
			get
			{
				// Once built with an object, writes to ObjectIndex are ignored by the getter,
				// which reads the object's current Index instead.
				if (this.wmfObject != null)
				{
					return this.wmfObject.Index;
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
