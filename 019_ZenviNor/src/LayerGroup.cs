[MarkedCode]
internal sealed partial class LayerGroup : PsdImage
	{
		/// <summary>
		/// Chains to the (ImageSource, palette) constructor with the header and palette of a.
		/// </summary>
		internal LayerGroup(PsdImage4 a) : this(a.GetHeader(), a.GetPalette())
		{
		}

		/// <summary>
		/// Copies bounds, channels, opacity, flags, data, name and resource blocks from an existing
		/// layer. The signature is set through base, which skips this class's override and its
		/// write into the adjustment block.
		/// </summary>
		internal LayerGroup(PsdImage a) : this(a.GetSourceStream(), a.GetColorPalette())
		{
			this.SetTop(a.GetTop());
			this.SetBottom(a.GetBottom());
			this.SetLeft(a.GetLeft());
			this.SetRight(a.GetRight());
			this.SetChannels(a.GetChannels());
			this.SetOpacity(a.GetOpacity());
			this.SetSampleMode(a.GetSampleMode());
			this.SetFlags(a.GetFlags());
			this.SetExtraFlag(a.GetExtraFlag());
			this.SetImageData(a.GetImageData());
			this.SetMetadata(a.GetMetadata());
			this.SetDisplayNameRaw(a.GetDisplayName());
			this.SetResourceBlocks(a.GetResourceBlocks());
			this.RestoreChannelDefaults();
			base.SetFormatSignature(a.GetFormatSignature());
		}

		/// <summary>
		/// firstAdjustment starts out null; GetFirstAdjustment fills it from the resource blocks
		/// the first time it is needed.
		/// </summary>
		internal LayerGroup(ImageSource a, ZenviNor.IColorPalette b)
		{
			this.firstAdjustment = null;
			this.SetSourceStream(a);
			this.SetPalette(b);
			this.SetRenderer(new LayerGroupRenderer(this));
		}

		/// <summary>
		/// The signature is read from the first AdjustmentLayer block, so that block must exist.
		/// </summary>
		public sealed override BlendModeValue GetFormatSignature()
		{
			BlendModeValue a = this.GetFirstAdjustment().GetBlendMode();
			return a;
		}

		public sealed override void SetFormatSignature(BlendModeValue a)
		{
			this.GetFirstAdjustment().SetBlendMode(a);
			// The adjustment block keeps PassThrough, while the base layer stores Normal in its
			// place; any other mode is stored in both.
			base.SetFormatSignature(a == BlendModeValue.PassThrough ? BlendModeValue.Normal : a);
		}

		public PsdImage[] GetChildren()
		{
			PsdImage[] a = this.CollectChildren();
			return a;
		}

		public sealed override int GetWidth()
		{
			ZenviNor.Rectangle a = this.CalculateBounds();
			int b = a.Width;
			return b;
		}

		public sealed override int GetHeight()
		{
			ZenviNor.Rectangle a = this.CalculateBounds();
			int b = a.Height;
			return b;
		}

		public void AddChild(PsdImage a)
		{
			this.AddChild(a, -1);
		}

		/// <summary>
		/// Moves a into this group's container and splices it into the owner's flat layer array. A
		/// b outside [0, range[1]) becomes range[1]; e.g. with 5 layers, range[1]=3 and b=-1, a
		/// lands at index 3 and the old layers 3 and 4 move to 4 and 5.
		/// </summary>
		internal void AddChild(PsdImage a, int b)
		{
			bool l = (object)a.GetContainer() != (object)this.GetContainer();
			if (l)
			{
				a.SetContainer(this.GetContainer());
			}
			PsdImage4 owner = this.GetOwnerImage();
			int[] range = new ColorIndexFinder(owner).FindRange(this);
			b = ((b < 0 || b >= range[1]) ? range[1] : b);
			PsdImage[] layers = owner.GetLayers();
			PsdImage[] updated = new PsdImage[layers.Length + 1];
			for (int d = 0; d < b; d++)
			{
				updated[d] = layers[d];
			}
			updated[b] = a;
			for (int g = b + 1; g < updated.Length; g++)
			{
				updated[g] = layers[g - 1];
			}
			owner.SetLayers(updated);
		}

		/// <summary>
		/// Clears the cached adjustment block after the base refresh and looks it up again, so it
		/// matches the new resource blocks.
		/// </summary>
		internal sealed override void RefreshResources()
		{
			base.RefreshResources();
			this.firstAdjustment = null;
			this.GetFirstAdjustment();
		}

		/// <summary>
		/// Inserts a pair of layers, a default palette-entry layer followed by the new group,
		/// counting b from just after range[0] when that is non-negative. b must lie in
		/// 0..range[1]-range[0]-1 or PsdImageException is thrown; e.g. range {2,6} allows b in
		/// 0..3, and b=1 places the pair at 4 and 5.
		/// </summary>
		public LayerGroup AddGroup(string a, int b)
		{
			PsdImage4 owner = this.GetOwnerImage();
			int[] range = new ColorIndexFinder(owner).FindRange(this);
			int maxIndex = range[1] - (range[0] + 1);
			if (b < 0 || b > maxIndex)
			{
				throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(StringTable.GetString(-933816008));
			}
			PsdImage[] pair = LayerGroup.CreateLayerPair(a, false, this.GetSourceStream(), this.GetPalette());
			PsdImage[] layers = owner.GetLayers();
			if (range[0] >= 0)
			{
				b += range[0] + 1;
			}
			PsdImage[] updated = new PsdImage[layers.Length + 2];
			for (int g = 0; g < b; g++)
			{
				updated[g] = layers[g];
			}
			updated[b] = pair[0];
			updated[b + 1] = pair[1];
			for (int h = b; h < layers.Length; h++)
			{
				updated[h + 2] = layers[h];
			}
			owner.SetLayers(updated);
			// Both new layers join this group's container; the group layer is the one returned.
			pair[0].SetContainer(this.GetContainer());
			pair[1].SetContainer(this.GetContainer());
			return (LayerGroup)pair[1];
		}

		internal static PsdImage[] CreateLayerPair(string a, bool b, ImageSource c, ZenviNor.IColorPalette d)
		{
			PaletteEntryLayer g = PaletteEntryLayer.CreateDefault(c, d);
			LayerGroup h = LayerGroup.CreateGroupLayer(a, b, c, d);
			PsdImage[] i = new PsdImage[]
			{
				g,
				h
			};
			PsdImage[] k = i;
			return k;
		}

		/// <summary>
		/// Returns empty when there is no container. Otherwise it starts from the first child's
		/// bounds and unions each later child that is not a LayerGroup; with no children it returns
		/// a default rectangle.
		/// </summary>
		internal ZenviNor.Rectangle CalculateBounds()
		{
			if (this.GetContainer() == null)
			{
				return ZenviNor.Rectangle.Empty;
			}

			PsdImage[] children = this.CollectChildren();
			ZenviNor.Rectangle bounds = default(ZenviNor.Rectangle);
			if (children != null && children.Length > 0)
			{
				bounds = children[0].GetBounds();
				for (int b = 1; b < children.Length; b++)
				{
					if (!(children[b] is LayerGroup))
					{
						bounds = ZenviNor.Rectangle.Union(bounds, children[b].GetBounds());
					}
				}
			}
			return bounds;
		}

		/// <summary>
		/// Offsets the area by the negated bounds origin; e.g. bounds at (10,20) give an offset of
		/// (-10,-20).
		/// </summary>
		internal sealed override LayerOffset CreateRenderArea(ZenviNor.Rectangle a)
		{
			ZenviNor.Rectangle b = this.CalculateBounds();
			LayerOffset c = new LayerOffset(a, new ZenviNor.Point(-b.X, -b.Y));
			return c;
		}

		/// <summary>
		/// Caches the first AdjustmentLayer among the resource blocks. When there is none it
		/// returns null, and the next call searches again.
		/// </summary>
		internal AdjustmentLayer GetFirstAdjustment()
		{
			if (this.firstAdjustment == null)
			{
				for (int b = 0; b < this.GetResourceBlocks().Length; b++)
				{
					AdjustmentLayer c = this.GetResourceBlocks()[b] as AdjustmentLayer;
					if (c != null)
					{
						this.firstAdjustment = c;
						break;
					}
				}
			}
			return this.firstAdjustment;
		}

		/// <summary>
		/// A new group gets a name block, an open or closed folder adjustment chosen by b, the
		/// Group flag, opacity 255 and PassThrough. SetResourceBlocks must come before
		/// SetFormatSignature, which writes into the adjustment block.
		/// </summary>
		private static LayerGroup CreateGroupLayer(string a, bool b, ImageSource c, ZenviNor.IColorPalette d)
		{
			LayerGroup g = new LayerGroup(c, d);
			ColorItem[] h = new ColorItem[2];
			h[0] = new LayerNameInfo(a);
			h[1] = new AdjustmentLayer(b ? AdjustmentType.OpenFolder : AdjustmentType.ClosedFolder, AdjustmentFlags.None);
			g.SetResourceBlocks(h);
			g.SetDisplayName(a);
			g.SetFlags(ChannelDepth.Group);
			g.SetOpacity(255);
			g.SetFormatSignature(BlendModeValue.PassThrough);
			LayerGroup i = g;
			return i;
		}

		private PsdImage[] CollectChildren()
		{
			PsdImage[] a = ColorIndexFinder.GetChildLayers(this, false);
			PsdImage[] b = a;
			return b;
		}

		/// <summary>
		/// Layer insertion needs the owning PsdImage4; a missing container, or one of any other
		/// type, throws PsdImageException.
		/// </summary>
		private PsdImage4 GetOwnerImage()
		{
			PsdImage4 a = this.GetContainer() as PsdImage4;
			bool b = a == null;
			if (b)
			{
				throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(StringTable.GetString(-933815826));
			}
			PsdImage4 c = a;
			return c;
		}
}
