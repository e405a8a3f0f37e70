internal sealed partial class CachedRasterImage2 : ImageBase
{
		public CachedRasterImage2()
		{
			this.SetInnerData(new ImageHeader());
		}

		public CachedRasterImage2(int a, int b)
		{
			this.SetInnerData(new ImageHeader(a, b));
		}

		internal CachedRasterImage2(ImageHeader a)
		{
			this.SetInnerData(a);
		}

		/// <summary>
		/// True once the record list holds at least one record; this differs from the isDataCached
		/// flag, so an image whose load yielded no records still reports false after CacheData has
		/// run.
		/// </summary>
		public sealed override bool IsCached
		{
			get
			{
				bool a = this.GetRecords().Count > 0;
				return a;
			}
		}

		public sealed override int Width()
		{
			int a = this.GetInnerData().GetWidth();
			return a;
		}

		public sealed override int Height()
		{
			int a = this.GetInnerData().GetHeight();
			return a;
		}

		public int GetResolution()
		{
			int a = this.GetInnerData().GetPlaceableHeader().GetResolution();
			return a;
		}

		public void SetResolution(int a)
		{
			this.GetInnerData().GetPlaceableHeader().SetResolution(a);
		}

		/// <summary>
		/// Reports the Wmf format for every instance, whatever records it holds.
		/// </summary>
		public sealed override ImageFormat GetFileFormat()
		{
			ImageFormat a = ImageFormat.Wmf;
			return a;
		}

		public ZenviNor.Rectangle GetBounds()
		{
			ZenviNor.Rectangle a = this.GetInnerData().GetPlaceableHeader().GetBounds();
			return a;
		}

		internal ImageHeader GetInnerData()
		{
			return this.innerData;
		}

		private void SetInnerData(ImageHeader a)
		{
			this.innerData = a;
		}

		/// <summary>
		/// Loads records from the container stream at most once per instance, because isDataCached
		/// blocks a second load; VerifyNotDisposed runs first, so a disposed image throws instead
		/// of reading.
		/// </summary>
		public sealed override void CacheData()
		{
			this.VerifyNotDisposed();
			bool a = !this.isDataCached;
			if (a)
			{
				new StreamDataLoader(DataStreamContainer.Stream).Load(this);
				this.isDataCached = true;
			}
		}

		/// <summary>
		/// Only the header width and height change here; the records themselves are not rescaled.
		/// </summary>
		public sealed override void SetSize(int a, int b, InterpolationMode2 c)
		{
			this.GetInnerData().SetWidth(a);
			this.GetInnerData().SetHeight(b);
		}

		public sealed override void SetSize(int a, int b, BrushStyle c)
		{
			this.Resize(a, b, InterpolationMode2.None);
		}

		/// <summary>
		/// Loads records if none are present, then collects the resource name of each NamedResource
		/// record in first-seen order and drops repeats; e.g. names A, B, A give [A, B]. With no
		/// named records the array is empty.
		/// </summary>
		public sealed override string[] GetDistinctNames()
		{
			System.Collections.Generic.List<string> a;
			string d;
			bool h = !this.IsCached;
			if (h)
			{
				this.CacheData();
			}

			a = new System.Collections.Generic.List<string>();
			foreach (ImageResource c in this.GetRecords())
			{
				NamedResource k = c as NamedResource;
				if (k != null)
				{
					d = k.GetResource().GetName();
					bool l = !a.Contains(d);
					if (l)
					{
						a.Add(d);
					}
				}
			}
			return a.ToArray();
		}

		/// <summary>
		/// Requires the rectangle to lie inside the frame's size placed at the origin, and throws
		/// ArgumentOutOfRangeException otherwise; e.g. a 100x50 frame rejects (90,0,20,10) because
		/// that rectangle reaches x=110.
		/// </summary>
		public sealed override void Crop(ZenviNor.Rectangle a)
		{
			this.VerifyNotDisposed();
			ZenviNor.RectangleF b = this.GetInnerData().GetPlaceableHeader().GetFrame();
			ZenviNor.RectangleF c = new ZenviNor.RectangleF(ZenviNor.PointF.Empty, b.Size);
			bool d = !c.Contains((ZenviNor.RectangleF)a);
			if (d)
			{
				throw new System.ArgumentOutOfRangeException(StringTable.GetString(-933786509), StringTable.GetString(-933801160));
			}

			this.ApplyCrop(a);
		}

		/// <summary>
		/// Shifts and resizes the placeable frame, then inserts a MarkerItem and a CropRecord
		/// straight after the last path, shape, marker or special record.
		/// </summary>
		public sealed override void ApplyCrop(ZenviNor.Rectangle a)
		{
			this.VerifyNotDisposed();
			ZenviNor.RectangleF frame = this.GetInnerData().GetPlaceableHeader().GetFrame();
			// Negative offsets are clamped to zero for the frame shift only; the marker origin
			// below still uses the unclamped a.X and a.Y.
			int left = a.X < 0 ? 0 : a.X;
			int top = a.Y < 0 ? 0 : a.Y;
			ZenviNor.RectangleF cropped = new ZenviNor.RectangleF(frame.X + left, frame.Y + top, (float)a.Width, (float)a.Height);
			// If the header keeps its origin, the frame keeps the shifted position; otherwise it
			// is rebuilt at (0,0) with the cropped size. ConvertFrame converts the frame before it
			// is stored.
			this.GetInnerData().GetPlaceableHeader().SetFrame(this.GetInnerData().GetPlaceableHeader().ConvertFrame(this.GetInnerData().KeepsOrigin() ? cropped : new ZenviNor.RectangleF(ZenviNor.PointF.Empty, cropped.Size)));
			this.GetInnerData().GetPlaceableHeader().SetFrameSize(new ZenviNor.Size(this.GetInnerData().GetPlaceableHeader().ConvertLength(a.Width), this.GetInnerData().GetPlaceableHeader().ConvertLength(a.Height)));
			// The record scan below needs records, so they are loaded here if absent, after the
			// header has already been changed.
			if (!this.IsCached)
			{
				this.CacheData();
			}

			int lastIndex = -1;
			int index = 0;
			float maxX = 0f;
			float maxY = 0f;
			// lastIndex tracks the last drawing-type record. Only instances of exactly PathNode,
			// not subclasses, feed the largest X and Y.
			foreach (object item in this.GetRecords())
			{
				if (item is PathNode || item is ShapeItem || item is MarkerItem || item is SpecialItem)
				{
					if (item.GetType() == typeof(PathNode))
					{
						ZenviNor.PointF point = (ZenviNor.PointF)((PathNode)item).GetPoint();
						if (maxX < point.X)
						{
							maxX = point.X;
						}
						if (maxY < point.Y)
						{
							maxY = point.Y;
						}
					}
					lastIndex = index;
				}
				index++;
			}

			// If no point has a positive coordinate, the maxima fall back to the frame size, which
			// makes the scale 1.
			if (maxX == 0f)
			{
				maxX = frame.Width;
			}
			if (maxY == 0f)
			{
				maxY = frame.Height;
			}

			// e.g. a frame width of 200 and a maxX of 400 give scaleX 2, so a crop at X 10 puts
			// the marker at X 20.
			float scaleX = maxX / frame.Width;
			float scaleY = maxY / frame.Height;
			// With no drawing record, lastIndex stays -1 and both new records go to the start of
			// the list.
			int insertAt = lastIndex + 1;
			MarkerItem marker = new MarkerItem();
			marker.SetOrigin(new ZenviNor.Point((int)System.Math.Round((double)(a.X * scaleX)), (int)System.Math.Round((double)(a.Y * scaleY))));
			this.GetRecords().Insert(insertAt++, marker);
			CropRecord crop = new CropRecord();
			// Sizes are narrowed to short, so values outside -32768..32767 wrap around.
			crop.SetCroppedWidth((short)a.Width);
			crop.SetOriginalWidth((short)frame.Width);
			crop.SetCroppedHeight((short)a.Height);
			crop.SetOriginalHeight((short)frame.Height);
			this.GetRecords().Insert(insertAt, crop);
		}

		/// <summary>
		/// Accepts exactly three arguments, read as (Color, page width, page height), and builds
		/// ColorRenderOptions from them; any other count, or a failed cast or conversion, falls
		/// back to the base implementation.
		/// </summary>
		public sealed override ParentFrame CreateFromArguments(object[] a)
		{
			if (a.Length != 3)
			{
				return base.CreateFromArguments(a);
			}

			ZenviNor.Color d;
			int g;
			int h;
			try
			{
				d = (ZenviNor.Color)a[0];
				g = System.Convert.ToInt32(a[1]);
				h = System.Convert.ToInt32(a[2]);
			}
			catch
			{
				return base.CreateFromArguments(a);
			}

			ColorRenderOptions m = new ColorRenderOptions();
			m.SetBackgroundColor(d);
			m.SetPageWidth(g);
			m.SetPageHeight(h);
			return m;
		}

		/// <summary>
		/// Before a ColorModeItem is added, the header's object count is set from the compacted
		/// list, so the count does not include that item. Returns the index at which the list
		/// stored it.
		/// </summary>
		public int AddItem(DocumentItem a)
		{
			bool b = a is ColorModeItem;
			if (b)
			{
				this.GetInnerData().SetObjectCount(GetItemCount(this.GetRecords()));
			}

			int c = this.GetRecords().Add(a);
			return c;
		}

		/// <summary>
		/// Loads records, then joins the text of each ExtTextOut TextItem whose content is
		/// TextContent, in record order and with no separators; the result is empty if none match.
		/// </summary>
		public string GetText()
		{
			string a = string.Empty;
			this.CacheData();
			foreach (DocumentItem c in this.GetRecords())
			{
				TextContent d;
				TextItem textItem = c as TextItem;
				if (textItem != null && textItem.GetElementType() == TextElementType.ExtTextOut)
				{
					d = textItem.GetContent() as TextContent;
					if (d != null)
					{
						a += d.GetText();
					}
				}
			}
			return a;
		}

		/// <summary>
		/// Requests that are not ColorRenderOptions use the default color mode; the records are
		/// rendered into the processor's target before it is returned.
		/// </summary>
		internal sealed override ImageProcessor CreateOperation(RenderRequest a)
		{
			ColorRenderOptions b = a as ColorRenderOptions;
			ColorModeType c = b != null ? (ColorModeType)b.GetColorMode() : default(ColorModeType);
			ImageProcessor d = new HeaderProcessor(this.GetInnerData());
			ImageRenderer.RenderTo((IRenderTarget)d.GetTarget(), this, this.DataStreamContainer, c);
			return d;
		}

		/// <summary>
		/// Rendering is serialized on the stream container's SyncRoot, or on the image itself when
		/// there is no container, so renders that share a stream do not interleave.
		/// </summary>
		internal sealed override RenderResult Render(ParentFrame a, LoadOptions2 b, ZenviNor.Rectangle c)
		{
			ImageRenderer d = new ImageRenderer(this, b);
			object g = this.DataStreamContainer == null ? this : this.DataStreamContainer.SyncRoot;
			RenderResult k;
			lock (g)
			{
				k = d.RenderCore(a.GetContext(), c);
			}
			return k;
		}

		/// <summary>
		/// With a progress callback, the image is first written to a random temporary file and then
		/// copied into a; otherwise it is written straight into a.
		/// </summary>
		protected sealed override void SaveData(System.IO.Stream a)
		{
			System.IO.Stream b = a;
			string c = string.Empty;
			try
			{
				bool d = this.progressCallback != null;
				ZenviNor.StreamContainer h;
				if (d)
				{
					c = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
					b = new System.IO.FileStream(c, System.IO.FileMode.Create);
				}

				ImageWriter l;
				// Holds a lock on the destination stream while writing; the StreamContainer
				// wrapper is disposed even if Write throws.
				lock (a)
				{
					h = new ZenviNor.StreamContainer(b);
					try
					{
						l = new ImageWriter(h);
						l.Write(this);
					}
					finally
					{
						((System.IDisposable)h).Dispose();
					}
				}

				if (d)
				{
					// Rewinds the temporary file so the copy starts at its first byte.
					b.Position = 0L;
					StreamCopier.Copy(b, a, StringTable.GetString(-933972379));
				}
			}
			finally
			{
					try
					{
						// Only the temporary stream differs from a. It is closed before the file
						// is deleted, and any error in this cleanup is swallowed, so it never
						// replaces the outcome of the write.
						bool n = !object.ReferenceEquals(b, a);
						if (n)
						{
							b.Dispose();
							System.IO.File.Delete(c);
						}
					}
					catch
					{
					}
			}
		}

		/// <summary>
		/// Calls ListHelper.Compact on the list before ListHelper.GetCount, so calling this method
		/// may change the list.
		/// </summary>
		internal static int GetItemCount(ResourceList a)
		{
			ListHelper.Compact((System.Collections.IList)a);
			int b = ListHelper.GetCount(a);
			return b;
		}
}
