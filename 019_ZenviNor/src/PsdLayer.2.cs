	[MarkerAttribute]
	internal sealed partial class PsdLayer : ImageHost
	{
		internal PsdLayer(PsdDocument document)
			: this(document.aalq(), document.csrf())
		{
		}
		/// <summary>
		/// Copies another host's settings through matching getter and setter pairs, then calls
		/// aqhs. The blend mode goes straight to base, so a PassThrough value is stored unchanged
		/// rather than being mapped to Normal by this class's setter.
		/// </summary>
		internal PsdLayer(ImageHost layer)
			: this(layer.aqgw(), layer.aqgz())
		{
			this.aqfq(layer.aqfp());
			this.aqfu(layer.aqft());
			this.aqfs(layer.aqfr());
			this.aqfw(layer.aqfv());
			this.aqfz(layer.aqfy());
			this.aqgc(layer.aqgb());
			this.aqge(layer.aqgd());
			this.aqgg(layer.aqgf());
			this.aqgi(layer.aqgh());
			this.aqgm(layer.aqgl());
			this.aqgo(layer.aqgn());
			this.aqho(layer.aqfe());
			this.aqfd(layer.aqfc());
			this.aqhs();
			base.BlendMode = layer.BlendMode;
		}
		internal PsdLayer(ImageSource csInfoAttr, ZenviNor.IColorPalette colorPalette)
		{
			this.chrb = null;
			this.aqgx(csInfoAttr);
			this.csrg(colorPalette);
			this.cagl(new ChangeListener(this));
		}
		/// <summary>
		/// The effective mode lives in the first AdjustmentEffect among the layer's options, while
		/// base holds Normal in place of PassThrough.
		/// </summary>
		public override BlendMode BlendMode
		{
			get
			{
				BlendMode blendMode = this.GetCachedEffect().afea();
				return blendMode;
			}
			set
			{
				this.GetCachedEffect().afeb(value);
				base.BlendMode = (value == BlendMode.PassThrough) ? BlendMode.Normal : value;
			}
		}
		public ImageHost[] GetChildLayers()
		{
			ImageHost[] result = this.GetDescendants();
			return result;
		}
		public override int Width
		{
			get
			{
				ZenviNor.Rectangle rectangle = this.GetBounds();
				int width = rectangle.Width;
				return width;
			}
		}
		public override int Height
		{
			get
			{
				ZenviNor.Rectangle rectangle = this.GetBounds();
				int height = rectangle.Height;
				return height;
			}
		}
		public void InsertLayer(ImageHost layerSection)
		{
			this.InsertLayer(layerSection, -1);
		}
		/// <summary>
		/// Moves layerSection under this layer's owner if it belongs elsewhere, then inserts it
		/// into the document's flat layer list. A negative index, or one at or past range[1],
		/// becomes range[1]. Example: with 5 layers and index 2, old entries 0 and 1 stay, the
		/// section goes to 2, and old entries 2 to 4 shift to 3 to 5.
		/// </summary>
		internal void InsertLayer(ImageHost layerSection, int index)
		{
			bool differentOwner = layerSection.csre() != this.csre();
			if (differentOwner)
			{
				layerSection.cssa(this.csre());
			}
			PsdDocument document = this.GetDocument();
			int[] range = new LayerTreeHelper(document).cfhz(this);
			index = ((index >= 0 && index < range[1]) ? index : range[1]);
			ImageHost[] layers = document.aakx();
			ImageHost[] newLayers = new ImageHost[layers.Length + 1];
			int i = 0;
			while (i < index)
			{
				newLayers[i] = layers[i];
				i++;
			}
			newLayers[index] = layerSection;
			int j = index + 1;
			while (j < newLayers.Length)
			{
				newLayers[j] = layers[j - 1];
				j++;
			}
			document.aaky(newLayers);
		}
		/// <summary>
		/// Clearing chrb before calling GetCachedEffect makes the search run again over the current
		/// options.
		/// </summary>
		internal override void ResetCache()
		{
			base.ResetCache();
			this.chrb = null;
			this.GetCachedEffect();
		}
		/// <summary>
		/// index counts from just after range[0]; with range [3, 7] it may be 0 to 3, and index 0
		/// lands at position 4. The divider and then the group go in at that spot, their owner is
		/// set afterwards, and the group is returned.
		/// </summary>
		public PsdLayer AddLayerPair(string name, int index)
		{
			PsdDocument document = this.GetDocument();
			int[] range = new LayerTreeHelper(document).cfhz(this);
			int maxIndex = range[1] - (range[0] + 1);
			bool outOfRange = index < 0 || index > maxIndex;
			if (outOfRange)
			{
				throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings.uvc(-646547673));
			}
			ImageHost[] pair = PsdLayer.CreateLayerPair(name, false, this.aqgw(), this.csrf());
			ImageHost[] layers = document.aakx();
			bool hasStart = range[0] >= 0;
			if (hasStart)
			{
				index += range[0] + 1;
			}
			ImageHost[] newLayers = new ImageHost[layers.Length + 2];
			int i = 0;
			while (i < index)
			{
				newLayers[i] = layers[i];
				i++;
			}
			newLayers[index] = pair[0];
			newLayers[index + 1] = pair[1];
			int j = index;
			while (j < layers.Length)
			{
				newLayers[j + 2] = layers[j];
				j++;
			}
			document.aaky(newLayers);
			pair[0].cssa(this.csre());
			pair[1].cssa(this.csre());
			PsdLayer result = (PsdLayer)pair[1];
			return result;
		}
		internal static ImageHost[] CreateLayerPair(string name, bool isOpen, ImageSource csinfoAttr, ZenviNor.IColorPalette colorPalette)
		{
			MaskLayer divider = MaskLayer.Create(csinfoAttr, colorPalette);
			PsdLayer group = PsdLayer.CreateGroupLayer(name, isOpen, csinfoAttr, colorPalette);
			ImageHost[] result = new ImageHost[]
			{
				divider,
				group
			};
			return result;
		}
		/// <summary>
		/// With no owner the bounds are empty. Otherwise the first descendant's rectangle is taken
		/// whatever its type, and each later descendant that is not a PsdLayer is unioned in; no
		/// descendants gives a default rectangle.
		/// </summary>
		internal ZenviNor.Rectangle GetBounds()
		{
			bool noOwner = this.csre() == null;
			ZenviNor.Rectangle result;
			if (noOwner)
			{
				result = ZenviNor.Rectangle.Empty;
			}
			else
			{
				ImageHost[] layers = this.GetDescendants();
				ZenviNor.Rectangle rectangle = default(ZenviNor.Rectangle);
				bool hasLayers = layers != null && layers.Length != 0;
				if (hasLayers)
				{
					rectangle = layers[0].aqgu();
					for (int i = 1; i < layers.Length; i++)
					{
						bool isGroup = layers[i] is PsdLayer;
						if (!isGroup)
						{
							rectangle = ZenviNor.Rectangle.Union(rectangle, layers[i].aqgu());
						}
					}
				}
				result = rectangle;
			}
			return result;
		}
		/// <summary>
		/// Offsets by the negated bounds origin, so bounds starting at (10, 20) give (-10, -20).
		/// </summary>
		internal override LayerView CreateTranslatedView(ZenviNor.Rectangle bounds)
		{
			ZenviNor.Rectangle rectangle = this.GetBounds();
			LayerView result = new LayerView(bounds, new ZenviNor.Point(-rectangle.X, -rectangle.Y));
			return result;
		}
		/// <summary>
		/// Keeps the first AdjustmentEffect found; if none is found the result stays null and the
		/// next call searches again.
		/// </summary>
		internal AdjustmentEffect GetCachedEffect()
		{
			bool notCached = this.chrb == null;
			if (notCached)
			{
				for (int i = 0; i < this.aqfc().Length; i++)
				{
					AdjustmentEffect effect = this.aqfc()[i] as AdjustmentEffect;
					bool found = effect != null;
					if (found)
					{
						this.chrb = effect;
						break;
					}
				}
			}
			AdjustmentEffect result = this.chrb;
			return result;
		}
		/// <summary>
		/// The options must be set before BlendMode, because its setter stores the value in the
		/// AdjustmentEffect it finds among them.
		/// </summary>
		private static PsdLayer CreateGroupLayer(string name, bool isOpen, ImageSource csinfoAttr, ZenviNor.IColorPalette colorPalette)
		{
			PsdLayer layer = new PsdLayer(csinfoAttr, colorPalette);
			layer.aqfd(new IImageOption[]
			{
				new NamedEffect(name),
				new AdjustmentEffect(isOpen ? ChannelType.OpenFolder : ChannelType.ClosedFolder, ChannelMode.None)
			});
			layer.aqff(name);
			layer.aqgg(LayerAttribute.Bit4Useful | LayerAttribute.PixelDataIrrelevant);
			layer.aqgc(255);
			layer.BlendMode = BlendMode.PassThrough;
			return layer;
		}
		private ImageHost[] GetDescendants()
		{
			ImageHost[] result = LayerTreeHelper.cfhy(this, false);
			return result;
		}
		private PsdDocument GetDocument()
		{
			PsdDocument document = this.csre() as PsdDocument;
			bool missing = document == null;
			if (missing)
			{
				throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings.uvc(-646547627));
			}
			return document;
		}
	}
