/// <summary>
/// Parses a length-prefixed layer section into a PsdLayerInfo. LoadLayerContainer reads the section
/// length and passes the layer block to ReadLayers, then reads the global mask header and the
/// resource blocks that run to the section end. ReadLayers works in two passes: ReadLayerRecords
/// builds every layer from its record and collects channel lengths keyed by layer index, and
/// ReadChannelData then decodes each channel using those lengths. Resources that carry an embedded
/// block are parsed recursively through LoadNestedLayers against the same PsdLayerInfo. Catch
/// blocks dispose layers already created and then rethrow.
/// </summary>
[Tag]
internal sealed class PsdLoader2
{
	/// <summary>
	/// Starts at the current stream position and returns one DefaultLayerContainer, which stays
	/// empty when skipLayers is set. The stream is moved to the section end when skipping, or when
	/// the section holds at least 4 bytes and parsing succeeds.
	/// </summary>
	internal static PsdLayerInfo LoadLayerContainer(SelneNo.StreamContainer stream, PsdHeader header, SelneNo.IColorPalette palette, bool skipLayers, IProgressSource progressSource)
	{
		if (stream == null)
		{
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312874220));
		}

		PsdLayerInfo layerInfo = new DefaultLayerContainer();

		try
		{
			// sectionEnd also counts the length field itself: in version 1, a section starting at
			// 100 with length 500 ends at 100 + 500 + 4 = 604.
			long sectionStart = stream.Position;
			long sectionLength = PsdIoHelpers.ReadSizedInteger(stream, header.Version);
			int lengthFieldSize = GetLengthFieldSize(header.Version);
			long sectionEnd = sectionStart + sectionLength + lengthFieldSize;

			if (skipLayers)
			{
				stream.Seek(sectionEnd, SelneNo.SeekOrigin.Begin);
				return layerInfo;
			}

			// A section shorter than 4 bytes has no room for the inner layer-info length, so
			// parsing stops and the container stays empty.
			if (sectionLength >= 4)
			{
				long layerInfoStart = stream.Position;
				long layerInfoLength = PsdIoHelpers.ReadSizedInteger(stream, header.Version);

				// Layer info shorter than 2 bytes cannot hold the 16-bit layer count that
				// ReadLayers reads first, so layer parsing is skipped.
				if (layerInfoLength >= 2)
				{
					long layerInfoEnd = layerInfoStart + layerInfoLength + lengthFieldSize;

					ReadLayers(stream, header, palette, layerInfo, progressSource);
					// Seeking to the declared end, rather than keeping the position ReadLayers
					// left, skips any bytes it did not consume.
					stream.Seek(layerInfoEnd, SelneNo.SeekOrigin.Begin);
				}

				System.Collections.Generic.List<ResourceBase> globalResources = new System.Collections.Generic.List<ResourceBase>();
				if (stream.Position < sectionEnd)
				{
					// The global mask block length is read as a fixed 4-byte big-endian value,
					// whatever the version.
					int maskInfoLength = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4), 0);

					// The first 13 bytes form the ColorMaskHeader and the rest of the declared
					// length is skipped; a length of 16 reads 13 bytes and skips 3.
					if (maskInfoLength > 0 && maskInfoLength >= 13)
					{
						ColorMaskHeader maskHeader = ReadColorMaskHeader(stream);

						stream.Seek(maskInfoLength - 13, SelneNo.SeekOrigin.Current);
						layerInfo.SetGlobalLayerMaskInfo(maskHeader);
					}

					// resourcesStart is the anchor for the 4-byte alignment below.
					long resourcesStart = stream.Position;
					while (stream.Position < sectionEnd)
					{
						ResourceBase resource = ImageFormatRegistry.ReadImageInfo(stream.Stream, header.Version);
						long resourceEnd = stream.Position;
						try
						{
							if (resource == null)
							{
								throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312874233));
							}

							resource.Header = header;

							globalResources.Add(resource);
							// A PatternSet is passed to each layer already held in layerInfo, so
							// it only reaches layers that ReadLayers loaded earlier in this
							// section.
							if (resource is PatternSet)
							{
								foreach (PsdLayer layer in layerInfo.GetLayers())
								{
									layer.ApplyEffectsSource((PatternSet)resource);
								}
							}

							// Alignment is measured from resourcesStart: with 10 bytes read since
							// then, 10 % 4 = 2, so the stream skips 4 - 2 = 2 bytes.
							if ((resourceEnd - resourcesStart) % 4 != 0)
							{
								stream.Seek(4 - (resourceEnd - resourcesStart) % 4, SelneNo.SeekOrigin.Current);
							}

							// A block found directly or inside a ResourceBundle is parsed into
							// nested layers, and the container is marked as holding embedded
							// layers.
							IBlockData blockData;
							if (TryGetBlockData(resource, out blockData))
							{
								LoadNestedLayers(blockData, header, palette, layerInfo, progressSource);
								layerInfo.SetIsEmbeddedLayers(true);
							}
						}
						catch
						{
							// Here only the failing resource's nested layers are disposed; the
							// rethrow reaches the outer catch, which disposes the top-level
							// layers.
							IBlockData failedBlock = resource as IBlockData;
							if (failedBlock != null && failedBlock.Layers != null)
							{
								foreach (PsdLayer nestedLayer in failedBlock.Layers)
								{
									if (nestedLayer != null && !nestedLayer.Disposed)
									{
										nestedLayer.Dispose();
									}
								}
							}

							throw;
						}
					}
				}

				// When no resource loop ran, an empty array is stored.
				layerInfo.SetGlobalResources(globalResources.ToArray());
				stream.Seek(sectionEnd, SelneNo.SeekOrigin.Begin);
			}
		}
		catch
		{
			// Disposes each top-level layer that is not yet disposed, so a failed load releases
			// what it built, then rethrows the original exception.
			PsdLayer[] loadedLayers = layerInfo.GetLayers();
			if (loadedLayers != null)
			{
				foreach (PsdLayer layer in loadedLayers)
				{
					if (layer != null && !layer.Disposed)
					{
						layer.Dispose();
					}
				}
			}

			throw;
		}

		return layerInfo;
	}

	/// <summary>
	/// Rasterizes the vector path at width by height and stores the pixels along with the
	/// rasterizer's bounds. An existing mask is updated in place. A new PaddedRecord is attached
	/// through SetMaskWithValidation only after it has been filled.
	/// </summary>
	internal static void ApplyLayerMask(PsdLayer layer, VectorPathDataBase pathData, int width, int height)
	{
		bool isNewMask = layer.GetLayerMaskData() == null;

		ImageSegment mask = isNewMask ? new PaddedRecord() : layer.GetLayerMaskData();

		VectorPathRasterizer rasterizer = new VectorPathRasterizer(pathData, width, height);
		byte[] maskData = rasterizer.RasterizeMask(true);

		mask.SetImageData(maskData);
		mask.SetBounds(rasterizer.GetMaskBounds());
		if (isNewMask)
		{
			layer.SetMaskWithValidation(mask);
		}
	}

	/// <summary>
	/// Reads layerCount records one after another and builds one layer per record. It returns each
	/// layer's channel data lengths keyed by layer index, which ReadChannelData needs later to read
	/// the pixel data that follows the records. On success the layers are stored on layerInfo in
	/// file order.
	/// </summary>
	internal static System.Collections.Generic.Dictionary<int, System.Collections.ObjectModel.Collection<long>> ReadLayerRecords(SelneNo.StreamContainer stream, int layerCount, PsdHeader header, SelneNo.IColorPalette palette, PsdLayerInfo layerInfo, IProgressSource progressSource)
	{
		byte[] buffer;

		PsdLayer layer;

		System.Collections.Generic.List<ResourceBase> resources;

		ImageSegment maskData;

		string name;

		BlendRangeSet blendingRanges;

		System.Collections.Generic.List<PsdLayer> layers = new System.Collections.Generic.List<PsdLayer>();

		System.Collections.Generic.Dictionary<int, System.Collections.ObjectModel.Collection<long>> channelLengths = new System.Collections.Generic.Dictionary<int, System.Collections.ObjectModel.Collection<long>>();
		for (int layerIndex = 0; layerIndex < layerCount; layerIndex++)
		{
			// The 18-byte head holds four big-endian 32-bit edges (top, left, bottom, right)
			// followed by a 16-bit channel count.
			buffer = PsdIoHelpers.ReadBytes(stream, 18);
			int top = ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
			int left = ByteOrderConverter.ReadInt32BigEndian(buffer, 4);
			int bottom = ByteOrderConverter.ReadInt32BigEndian(buffer, 8);
			int right = ByteOrderConverter.ReadInt32BigEndian(buffer, 12);
			short channelCount = ByteOrderConverter.ReadInt16BigEndian(buffer, 16);
			// Inverted edges are clamped to zero size: bottom 5 with top 10 becomes 10, giving
			// height 0 rather than a negative one.
			bottom = (bottom < top ? top : bottom);
			right = (right < left ? left : right);
			channelLengths[layerIndex] = new System.Collections.ObjectModel.Collection<long>();

			System.Collections.ObjectModel.Collection<long> lengths = channelLengths[layerIndex];
			// A negative channel count makes this allocation throw an OverflowException.
			PsdChannelInfo[] channels = new PsdChannelInfo[channelCount];
			for (int channelIndex = 0; channelIndex < channelCount; channelIndex++)
			{
				// Each channel entry is a 16-bit id followed by a version-sized length. The length
				// is kept in lengths, in the same order as channels.
				buffer = PsdIoHelpers.ReadBytes(stream, 2);
				PsdChannelInfo channel = new PsdChannelInfo();
				channel.SetChannelId(ByteOrderConverter.ReadInt16BigEndian(buffer, 0));
				long channelLength = PsdIoHelpers.ReadSizedInteger(stream, header.Version);
				lengths.Add(channelLength);
				channels[channelIndex] = channel;
			}

			buffer = PsdIoHelpers.ReadBytes(stream, 16);
			// The blend part must start with a fixed signature constant; any other value throws,
			// with that value formatted into the message.
			if (943868237 != ByteOrderConverter.ReadInt32BigEndian(buffer, 0))
			{
				string format = StringDecoder.DecodeString(312874139);
				int signature = ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
				throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(string.Format(format, signature.ToString(StringDecoder.DecodeString(312641105), System.Globalization.CultureInfo.CurrentCulture)));
			}

			// Offsets within the 16 bytes: blend key at 4, opacity at 8, clipping at 9, flags at
			// 10, filler at 11, extra-data length at 12.
			BlendModeKind blendMode = (BlendModeKind)ByteOrderConverter.ReadUInt32BigEndian(buffer, 4);
			byte opacity = buffer[8];
			byte clipping = buffer[9];
			ColorMode flags = (ColorMode)buffer[10];
			byte filler = buffer[11];
			maskData = null;
			name = null;
			blendingRanges = null;
			// resources starts as an empty list so the catch below can iterate it even when the
			// failure comes before any resource is read.
			resources = new System.Collections.Generic.List<ResourceBase>();
			try
			{
				int extraLength = ByteOrderConverter.ReadInt32BigEndian(buffer, 12);
				SectionType sectionType = SectionType.Other;
				// Extra data is optional; with a length of 0 the layer keeps no mask, blending
				// ranges, name or resources.
				if (extraLength > 0)
				{
					// extraEnd is taken before the mask length is read, so the 4-byte mask length
					// counts toward extraLength.
					long extraEnd = stream.Position + extraLength;
					buffer = PsdIoHelpers.ReadBytes(stream, 4);
					uint maskLength = ByteOrderConverter.ReadUInt32BigEndian(buffer, 0);
					maskData = ReadLayerMask(stream, maskLength);
					blendingRanges = ReadBlendingRanges(stream);
					name = PsdIoHelpers.ReadPaddedPascalString(stream);
					// ReadLayerResources reports the section type that CreateLayer uses, and for
					// folder sections it can replace blendMode through the ref argument.
					resources = ReadLayerResources(stream, header, extraEnd, out sectionType, ref blendMode);
					// Embedded blocks in a layer's resources are parsed into nested layers while
					// the records are still being read.
					foreach (ResourceBase resource in resources)
					{
						IBlockData blockData;
						if (TryGetBlockData(resource, out blockData))
						{
							LoadNestedLayers(blockData, header, palette, layerInfo, progressSource);
						}
					}

					// Seeking to extraEnd skips any bytes the readers above left unconsumed, so
					// the next record starts at its declared place.
					stream.Seek(extraEnd, SelneNo.SeekOrigin.Begin);
				}

				layer = CreateLayer(header, palette, layerInfo, resources, sectionType);
				try
				{
					layer.SetRectangle(SelneNo.Rectangle.FromLeftTopRightBottom(left, top, right, bottom));
					layer.SetChannels(channels);
					layer.SetBlendModeKey(blendMode);
					layer.SetOpacity(opacity);
					layer.SetClipping(clipping);
					layer.SetFlags(flags);
					layer.SetFiller(filler);
					if (maskData != null)
					{
						layer.SetLayerMaskData(maskData);
					}

					if (blendingRanges != null)
					{
						layer.SetLayerBlendingRanges(blendingRanges);
					}

					if (name != null)
					{
						layer.SetRawName(name);
					}

					// The modified state is reset only after every setter has run.
					layer.SetModified(false);
					ProgressTracker.TryRaiseProgressEvent(progressSource, SelneNo.ProgressManagement.EventType.RelativeProgress);
					layers.Add(layer);
				}
				catch
				{
					// A layer that fails during setup is disposed here. The outer catch then
					// disposes nested layers and the layers already added.
					layer.Dispose();
					throw;
				}
			}
			catch
			{
				// Only nested layers inside this record's resources and the layers from earlier
				// records are disposed before rethrowing.
				foreach (ResourceBase resource in resources)
				{
					IBlockData blockData = resource as IBlockData;
					if (blockData != null && blockData.Layers != null)
					{
						foreach (PsdLayer nestedLayer in blockData.Layers)
						{
							if (nestedLayer != null && !nestedLayer.Disposed)
							{
								nestedLayer.Dispose();
							}
						}
					}
				}

				foreach (PsdLayer loadedLayer in layers)
				{
					loadedLayer.Dispose();
				}

				throw;
			}
		}

		// Layers are stored only after every record succeeds; ReadLayers reads them back from
		// layerInfo.
		layerInfo.SetLayers(layers.ToArray());
		return channelLengths;
	}

	/// <summary>
	/// Writes each resource with WriteBody, passing its GetFourthCode value, into one memory
	/// stream. The stream is then rewound and ReadResource reads back one resource per input, in
	/// order, each with the original resource's header. Returns null for null input and an empty
	/// array for empty input.
	/// </summary>
	internal static ResourceBase[] ReloadBlocks(ResourceBase[] resources)
	{
		if (resources == null)
		{
			return null;
		}

		System.Collections.Generic.List<ResourceBase> result = new System.Collections.Generic.List<ResourceBase>();

		SelneNo.StreamContainer container = new SelneNo.StreamContainer(new System.IO.MemoryStream(), true);
		try
		{
			for (int index = 0; index < resources.Length; index++)
			{
				ResourceBase resource = resources[index];
				resource.WriteBody(container, resource.GetFourthCode());
			}

			// endPosition limits ReadResource's length check to the bytes that were written.
			long endPosition = container.Position;
			container.Seek(0, SelneNo.SeekOrigin.Begin);

			int count = resources.Length;
			for (int index = 0; index < count; index++)
			{
				ResourceBase reloaded = ReadResource(container, resources[index].Header, endPosition);
				result.Add(reloaded);
			}
		}
		finally
		{
			((System.IDisposable)container).Dispose();
		}

		return result.ToArray();
	}

	/// <summary>
	/// Maps the header version to the byte width of its length fields: 4 for version 1 and 8 for
	/// version 2. Any other version throws a PsdImageException.
	/// </summary>
	private static int GetLengthFieldSize(int version)
	{
		if (version == 1)
		{
			return 4;
		}

		if (version == 2)
		{
			return 8;
		}

		throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312974490));
	}

	/// <summary>
	/// Returns a LayerMaskInfo with a second rectangle for a length of 36 or more, a PaddedRecord
	/// with a 16-bit padding value for 20 to 35, and null below 20.
	/// </summary>
	private static ImageSegment ReadLayerMask(SelneNo.StreamContainer stream, uint length)
	{
		ImageSegment mask = null;

		long start = stream.Position;
		bool hasMask = length >= 20;
		bool hasRealMask = length >= 36;

		if (hasMask || hasRealMask)
		{
			byte[] buffer;
			if (hasRealMask)
			{
				mask = new LayerMaskInfo();
				buffer = PsdIoHelpers.ReadBytes(stream, 36);
			}
			else
			{
				mask = new PaddedRecord();
				buffer = PsdIoHelpers.ReadBytes(stream, 20);
			}

			// Both mask kinds share the first 18 bytes: four big-endian edges, a default color and
			// a flag byte.
			mask.SetTop(ByteOrderConverter.ReadInt32BigEndian(buffer, 0));
			mask.SetLeft(ByteOrderConverter.ReadInt32BigEndian(buffer, 4));
			mask.SetBottom(ByteOrderConverter.ReadInt32BigEndian(buffer, 8));
			mask.SetRight(ByteOrderConverter.ReadInt32BigEndian(buffer, 12));
			mask.SetDefaultColor(buffer[16]);
			mask.SetFlags((PixelFormat2)buffer[17]);
			if (hasRealMask)
			{
				LayerMaskInfo maskInfo = (LayerMaskInfo)mask;
				maskInfo.SetFlags2((PixelFormat2)buffer[18]);
				maskInfo.SetBackgroundColor(buffer[19]);
				maskInfo.SetTop2(ByteOrderConverter.ReadInt32BigEndian(buffer, 20));
				maskInfo.SetLeft2(ByteOrderConverter.ReadInt32BigEndian(buffer, 24));
				maskInfo.SetBottom2(ByteOrderConverter.ReadInt32BigEndian(buffer, 28));
				maskInfo.SetRight2(ByteOrderConverter.ReadInt32BigEndian(buffer, 32));
			}
			else
			{
				((PaddedRecord)mask).SetPadding(ByteOrderConverter.ReadInt16BigEndian(buffer, 18));
			}
		}

		// Skips the rest of the block whatever was parsed: length 40 reads 36 bytes and skips 4,
		// and length 0 leaves the stream in place.
		stream.Seek(length - (stream.Position - start), SelneNo.SeekOrigin.Current);
		return mask;
	}

	/// <summary>
	/// Reads the records first and all channel data after them. Each pass gets its own progress
	/// wrapper sized to layerCount.
	/// </summary>
	private static PsdLayer[] ReadLayers(SelneNo.StreamContainer stream, PsdHeader header, SelneNo.IColorPalette palette, PsdLayerInfo layerInfo, IProgressSource progressSource)
	{
		// The sign of the 16-bit count records whether transparency data is present, and its
		// magnitude is the layer count.
		short rawCount = ByteOrderConverter.ReadInt16BigEndian(PsdIoHelpers.ReadBytes(stream, 2), 0);
		layerInfo.SetHasTransparencyData(rawCount < 0);

		// A raw count of -32768 makes Math.Abs throw an OverflowException.
		int layerCount = System.Math.Abs(rawCount);
		IProgressSource progress = ProgressHandlerWrapper.CreateFromInfo(layerCount, progressSource);
		PsdLayer[] result;

		System.Collections.Generic.Dictionary<int, System.Collections.ObjectModel.Collection<long>> channelLengths = ReadLayerRecords(stream, layerCount, header, palette, layerInfo, progress);

		// This depends on ReadLayerRecords having stored its layers on layerInfo.
		System.Collections.Generic.List<PsdLayer> layers = new System.Collections.Generic.List<PsdLayer>(layerInfo.GetLayers());
		progress = ProgressHandlerWrapper.CreateFromInfo(layerCount, progressSource);
		ReadChannelData(stream, header.GetBitDepth(), layerCount, layers, channelLengths, header.Version, progress);

		SelneNo.Rectangle bounds;

		// A fill layer with an empty rectangle takes the bounds of its first vector path. It takes
		// the whole canvas when it has no path or the path's bounds are empty.
		foreach (PsdLayer layer in layers)
		{
			if (layer.GetRectangle().IsEmpty && layer is FillLayer)
			{
				bounds = GetVectorBounds(new System.Collections.Generic.List<ResourceBase>(layer.GetResources()), header.GetWidth(), header.GetHeight());

				if (bounds.IsEmpty)
				{
					layer.SetRectangle(new SelneNo.Rectangle(0, 0, header.GetWidth(), header.GetHeight()));
				}
				else
				{
					layer.SetRectangle(bounds);
				}
			}
		}

		result = layers.ToArray();
		layerInfo.SetLayers(result);

		return result;
	}

	/// <summary>
	/// Reads resources until fewer than 12 bytes remain before endPosition, which is the size of
	/// the header read by ReadResource's fallback. Null results, where the declared length runs
	/// past endPosition, are dropped.
	/// </summary>
	private static System.Collections.Generic.List<ResourceBase> ReadLayerResources(SelneNo.StreamContainer stream, PsdHeader header, long endPosition, out SectionType sectionType, ref BlendModeKind blendMode)
	{
		sectionType = SectionType.Other;
		ResourceBase resource;

		System.Collections.Generic.List<ResourceBase> resources = new System.Collections.Generic.List<ResourceBase>();

		while (endPosition - stream.Position >= 12)
		{
			resource = ReadResource(stream, header, endPosition);
			if (resource != null)
			{
				try
				{
					BlendModeSection section = resource as BlendModeSection;
					if (section != null)
					{
						sectionType = section.SectionType;
						// Any BlendModeSection sets sectionType. Its nonzero blend key replaces
						// the layer's blend mode only for open or closed folders.
						if (section.GetBlendModeKey() != 0)
						{
							if (sectionType == SectionType.ClosedFolder || sectionType == SectionType.OpenFolder)
							{
								blendMode = section.GetBlendModeKey();
							}
						}
					}

					resources.Add(resource);
					// Alignment uses GetThirdCode: a value of 6 skips 4 - 6 % 4 = 2 bytes, and a
					// multiple of 4 skips nothing.
					if (resource.GetThirdCode() % 4 != 0)
					{
						stream.Seek(4 - resource.GetThirdCode() % 4, SelneNo.SeekOrigin.Current);
					}
				}
				catch
				{
					// Disposes the nested layers of the resource that failed, then rethrows.
					IBlockData blockData = resource as IBlockData;
					if (blockData != null && blockData.Layers != null)
					{
						foreach (PsdLayer nestedLayer in blockData.Layers)
						{
							if (nestedLayer != null && !nestedLayer.Disposed)
							{
								nestedLayer.Dispose();
							}
						}
					}

					throw;
				}
			}
		}

		return resources;
	}

	/// <summary>
	/// Tries the registry reader first and, when it returns null, falls back to a 12-byte header of
	/// signature, key and 32-bit length. Each path sets the header on the resource it returns.
	/// </summary>
	private static ResourceBase ReadResource(SelneNo.StreamContainer stream, PsdHeader header, long endPosition)
	{
		ResourceBase resource = ImageFormatRegistry.ReadImageInfo(stream.Stream, header.Version);
		if (resource == null)
		{
			byte[] buffer = PsdIoHelpers.ReadBytes(stream, 12);
			// When the declared length runs past endPosition, null is returned without reading the
			// body.
			int length = ByteOrderConverter.ReadInt32BigEndian(buffer, 8);
			if (length > endPosition - stream.Position)
			{
				return null;
			}

			int signature = ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
			string text;

			int key = ByteOrderConverter.ReadInt32BigEndian(buffer, 4);
			// The 12 header bytes are decoded as text with a named encoding, for the prefix check
			// and for the error message.
			text = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312534038)).GetString(buffer, 0, buffer.Length);
			if (!text.StartsWith(StringDecoder.DecodeString(312874052)))
			{
				throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312874077) + text);
			}

			// The body bytes follow the header directly and are stored unparsed in a KeyedBlock.
			resource = new KeyedBlock(signature, key);
			((KeyedBlock)resource).SetData(PsdIoHelpers.ReadBytes(stream, length));
		}

		resource.Header = header;
		return resource;
	}

	/// <summary>
	/// Resource-derived kinds take precedence over the section type, so a text or smart-object
	/// resource wins over a folder or divider section. When a factory returns null, PsdLayer.Create
	/// is used instead. A smart-object layer receives the array through its constructor and is
	/// returned without SetResources.
	/// </summary>
	private static PsdLayer CreateLayer(PsdHeader header, SelneNo.IColorPalette palette, PsdLayerInfo layerInfo, System.Collections.Generic.List<ResourceBase> resources, SectionType sectionType)
	{
		LayerKind kind = GetLayerKind(resources);
		ResourceBase[] resourceArray = resources.ToArray();

		PsdLayer layer;

		if (kind == LayerKind.Text)
		{
			layer = new TextLayer(header, palette, layerInfo, resourceArray);
		}
		else
		{
			if (kind == LayerKind.SmartObject)
			{
				return new SmartObjectLayer(header, palette, layerInfo.GetLinkedLayersRegistry(), resourceArray);
			}

			if (kind == LayerKind.BinaryData)
			{
				layer = RasterLayerFactory.CreateLayer(header, palette, resourceArray);
				if (layer == null)
				{
					layer = PsdLayer.Create(header, palette, layerInfo.GetLinkedLayersRegistry());
				}
			}
			else if (kind == LayerKind.Serialized)
			{
				layer = HandlerFactory.CreateHandler(header, palette, resourceArray, layerInfo);
				if (layer == null)
				{
					layer = PsdLayer.Create(header, palette, layerInfo.GetLinkedLayersRegistry());
				}
			}
			else if (sectionType == SectionType.OpenFolder || sectionType == SectionType.ClosedFolder)
			{
				layer = new PsdLayerGroup(header, palette);
			}
			else if (sectionType == SectionType.BoundingSectionDivider)
			{
				layer = new ColorPaletteObject(header, palette);
			}
			else
			{
				layer = PsdLayer.Create(header, palette, layerInfo.GetLinkedLayersRegistry());
			}
		}

		layer.SetResources(resourceArray);
		return layer;
	}

	/// <summary>
	/// Returns the kind of the first resource that matches, so list order decides when several
	/// match. Within one resource the checks run text, binary, serialized, smart object. Null
	/// entries are skipped and an empty list yields Regular.
	/// </summary>
	private static LayerKind GetLayerKind(System.Collections.Generic.List<ResourceBase> resources)
	{
		foreach (ResourceBase resource in resources)
		{
			if (resource == null)
			{
				continue;
			}

			if (resource is WarpedTextDescriptor || resource is CmxFileHeader2)
			{
				return LayerKind.Text;
			}

			if (resource is BinaryPayload)
			{
				return LayerKind.BinaryData;
			}

			if (resource is SerializedEntryBase)
			{
				return LayerKind.Serialized;
			}

			if (resource is IRenderOptions)
			{
				return LayerKind.SmartObject;
			}
		}

		return LayerKind.Regular;
	}

	/// <summary>
	/// Reads exactly 13 bytes: six big-endian 16-bit values and a one-byte kind. The caller skips
	/// any further bytes of the block.
	/// </summary>
	private static ColorMaskHeader ReadColorMaskHeader(SelneNo.StreamContainer stream)
	{
		ColorMaskHeader maskHeader = new ColorMaskHeader();

		byte[] buffer = PsdIoHelpers.ReadBytes(stream, 13);

		maskHeader.SetOverlayColorSpace(ByteOrderConverter.ReadInt16BigEndian(buffer, 0));
		maskHeader.SetRedMask(ByteOrderConverter.ReadInt16BigEndian(buffer, 2));
		maskHeader.SetGreenMask(ByteOrderConverter.ReadInt16BigEndian(buffer, 4));
		maskHeader.SetBlueMask(ByteOrderConverter.ReadInt16BigEndian(buffer, 6));
		maskHeader.SetAlphaMask(ByteOrderConverter.ReadInt16BigEndian(buffer, 8));
		maskHeader.SetOpacity(ByteOrderConverter.ReadInt16BigEndian(buffer, 10));
		maskHeader.SetKind(buffer[12]);

		return maskHeader;
	}

	/// <summary>
	/// Reads channel data in the order the records listed layers and channels, using channelLengths
	/// for sizes. Each channel is loaded into memory and decoded into InfoData according to its
	/// 2-byte compression code, and the stream is then set to the channel's end. Channel ids -2 and
	/// -3 are sized by mask rectangles rather than by the layer.
	/// </summary>
	private static void ReadChannelData(SelneNo.StreamContainer stream, short bitDepth, int layerCount, System.Collections.Generic.List<PsdLayer> layers, System.Collections.Generic.Dictionary<int, System.Collections.ObjectModel.Collection<long>> channelLengths, int version, IProgressSource progressSource)
	{
		LayerMaskInfo maskInfo = null;

		PsdLayer layer;

		PsdChannelInfo channel;

		for (int layerIndex = 0; layerIndex < layerCount; layerIndex++)
		{
			layer = layers[layerIndex];
			ProgressTracker.TryRaiseProgressEvent(progressSource, SelneNo.ProgressManagement.EventType.RelativeProgress);
			if (layer.GetChannels() != null)
			{
				if (layer.GetChannels().Length != 0)
				{
					maskInfo = layer.GetLayerMaskData() as LayerMaskInfo;

					for (int channelIndex = 0; channelIndex < layer.GetChannels().Length; channelIndex++)
					{
						int rowBytes = layer.GetChannelRowBytes(bitDepth);
						channel = layer.GetChannels()[channelIndex];
						int height = layer.Height;

						// If a mask channel has no mask data, a vector path is rasterized into one
						// first. With neither, the channel's full recorded length is skipped.
						if (channel.GetChannelId() == -3 || channel.GetChannelId() == -2)
						{
							if (layer.GetLayerMaskData() == null)
							{
								VectorPathDataBase pathData = (VectorPathDataBase)layer.GetResourceByType(typeof(VectorPathDataBase));

								if (pathData == null)
								{
									stream.Seek(channelLengths[layerIndex][channelIndex], SelneNo.SeekOrigin.Current);
									continue;
								}

								ApplyLayerMask(layer, pathData, layer.GetHeader().GetWidth(), layer.GetHeader().GetHeight());
							}

							SelneNo.Rectangle maskBounds = layer.GetLayerMaskData().GetBounds();

							rowBytes = layer.GetLayerMaskRowBytes(bitDepth);
							// For channel -3 with a LayerMaskInfo, the second rectangle is used,
							// built as left, top, width, height: left 10 and right 50 give width
							// 40.
							if (channel.GetChannelId() == -3 && maskInfo != null)
							{
								maskBounds = new SelneNo.Rectangle(maskInfo.GetLeft2(), maskInfo.GetTop2(), maskInfo.GetRight2() - maskInfo.GetLeft2(), maskInfo.GetBottom2() - maskInfo.GetTop2());
								rowBytes = layer.GetMaskRowBytes(bitDepth);
							}

							// Mask channels use the mask height instead of the layer height.
							height = maskBounds.Height;
						}

						// Each channel's data begins with a 16-bit compression code.
						byte[] buffer = PsdIoHelpers.ReadBytes(stream, 2);
						channel.SetCompressionMethod((SelneNo.FileFormats.Psd.CompressionMethod)ByteOrderConverter.ReadInt16BigEndian(buffer, 0));

						long dataStart = stream.Position;
						// The recorded length includes the 2-byte compression code, hence the -2.
						// A length beyond the remaining stream throws before any read.
						long dataLength = channelLengths[layerIndex][channelIndex] - 2;
						if (dataLength > stream.Length - dataStart)
						{
							throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Channel data length exceeds the available data.");
						}

						channel.SetData(PsdIoHelpers.ReadBytes(stream, dataLength));

						long dataEnd = stream.Position;
						stream.Seek(dataStart, SelneNo.SeekOrigin.Begin);

						SelneNo.FileFormats.Tiff.FileManagement.TiffBigEndianStreamReader reader = new SelneNo.FileFormats.Tiff.FileManagement.TiffBigEndianStreamReader(channel.GetData());

						switch (channel.GetCompressionMethod())
						{
							case SelneNo.FileFormats.Psd.CompressionMethod.Raw:
								// Raw data is copied as height × rowBytes bytes from the start of
								// the channel data.
								channel.SetInfoData(reader.ReadBytes(0, height * rowBytes));
								break;

							case SelneNo.FileFormats.Psd.CompressionMethod.RLE:
								// RLE data starts with one byte count per row, 2 bytes each in
								// version 1 and 4 in version 2. In version 1, 100 rows need at
								// least 200 bytes; empty data skips both the check and the row
								// table.
								int rleInfoSize = GetChannelDataSize(height, rowBytes);
								if (reader.Length > 0 && (long)height * (version == 2 ? 4 : 2) > reader.Length)
								{
									throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Channel row count exceeds the available data.");
								}

								// GetChannelDataSize keeps height × rowBytes within int range
								// before the output is allocated.
								channel.SetInfoData(new byte[rleInfoSize]);
								int[] rowLengths = new int[height];
								long offset = 0;
								if (reader.Length > 0)
								{
									for (int row = 0; row < rowLengths.Length; row++)
									{
										if (version == 2)
										{
											rowLengths[row] = reader.ReadSInt(offset);
											offset += 4;
										}
										else
										{
											rowLengths[row] = reader.ReadSShort(offset);
											offset += 2;
										}
									}
								}

								// The compressed rows follow the row table, so offset is the table
								// size, for example 200 for 100 version-1 rows.
								int remaining = channel.GetData().Length - (int)offset;
								if (remaining < 0)
								{
									throw new System.BadImageFormatException(StringDecoder.DecodeString(312874109));
								}

								System.IO.MemoryStream rleStream = new System.IO.MemoryStream(channel.GetData(), (int)offset, remaining);
								try
								{
									// Each row is decoded into its own rowBytes slot: with
									// 256-byte rows, row 3 starts at 768.
									for (int row = 0; row < height; row++)
									{
										int rowOffset = row * rowBytes;
										PsdChannelInfo.DecodeRunLength(rleStream, channel.GetInfoData(), rowOffset, rowBytes);
									}
								}
								finally
								{
									((System.IDisposable)rleStream).Dispose();
								}

								break;

							case SelneNo.FileFormats.Psd.CompressionMethod.ZipWithPrediction:
								// The decoder is chosen by bit depth, and the output is sized from
								// layer.Size.Height and rowBytes.
								RasterBuffer2 decoder = CreatePredictionDecoder(bitDepth, channel.GetData(), layer.Size);
								long infoSize = GetChannelDataSize(layer.Size.Height, rowBytes);
								channel.SetInfoData(new byte[infoSize]);
								decoder.Encode(channel.GetInfoData());
								break;

							// Any other compression code throws a NotImplementedException that
							// includes the code's name.
							default:
								throw new System.NotImplementedException(StringDecoder.DecodeString(312874016) + channel.GetCompressionMethod().ToString());
						}

						if (channel.GetChannelId() == -2)
						{
							// The decoded mask is kept only when its byte count equals mask width
							// × height, so 20 × 10 needs 200 bytes. Otherwise an empty array is
							// stored.
							if (layer.GetLayerMaskData().GetWidth() * layer.GetLayerMaskData().GetHeight() == channel.GetInfoData().Length)
							{
								layer.GetLayerMaskData().SetImageData(channel.GetInfoData());
							}
							else
							{
								layer.GetLayerMaskData().SetImageData(new byte[0]);
							}
						}

						// Channel -3 data becomes the user mask on the LayerMaskInfo.
						if (channel.GetChannelId() == -3 && maskInfo != null)
						{
							maskInfo.SetUserMaskData(channel.GetInfoData());
						}

						// The stream is set to the position reached after reading the channel's
						// bytes, where the next channel starts.
						stream.Seek(dataEnd, SelneNo.SeekOrigin.Begin);
					}
				}
			}
		}
	}

	/// <summary>
	/// Multiplies in 64 bits so overflow is detected: height 70000 with rowBytes 40000 gives
	/// 2,800,000,000, which is above int.MaxValue and throws. Negative inputs also throw.
	/// </summary>
	private static int GetChannelDataSize(int height, int rowBytes)
	{
		long size = (long)height * rowBytes;
		if (height < 0 || rowBytes < 0 || size > int.MaxValue)
		{
			throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Channel image size is out of range.");
		}

		return (int)size;
	}

	/// <summary>
	/// Reads a 4-byte length and, when it is at least 8, a composite source/destination pair
	/// followed by channel pairs. Shorter blocks are skipped and null is returned.
	/// </summary>
	private static BlendRangeSet ReadBlendingRanges(SelneNo.StreamContainer stream)
	{
		byte[] buffer;

		BlendRangeSet ranges = null;

		buffer = PsdIoHelpers.ReadBytes(stream, 4);

		uint length = ByteOrderConverter.ReadUInt32BigEndian(buffer, 0);
		if (length >= 8)
		{
			long endPosition = stream.Position + length;

			buffer = PsdIoHelpers.ReadBytes(stream, 8);
			ranges = new BlendRangeSet();

			ranges.SetCompositeBlendRange(new SourceDestinationPair());
			ranges.GetCompositeBlendRange().SetSource(ByteOrderConverter.ReadInt32BigEndian(buffer, 0));
			ranges.GetCompositeBlendRange().SetDestination(ByteOrderConverter.ReadInt32BigEndian(buffer, 4));
			// As many 8-byte pairs as fit before the end are read: a length of 40 gives (40 - 8) /
			// 8 = 4 channel pairs.
			SourceDestinationPair[] channelRanges = new SourceDestinationPair[(endPosition - stream.Position) / 8];

			SourceDestinationPair pair;
			for (int index = 0; index < channelRanges.Length; index++)
			{
				buffer = PsdIoHelpers.ReadBytes(stream, 8);

				pair = new SourceDestinationPair();
				pair.SetSource(ByteOrderConverter.ReadInt32BigEndian(buffer, 0));
				pair.SetDestination(ByteOrderConverter.ReadInt32BigEndian(buffer, 4));
				channelRanges[index] = pair;
			}

			ranges.SetChannelBlendRanges(channelRanges);
		}
		else
		{
			stream.Seek(length, SelneNo.SeekOrigin.Current);
		}

		return ranges;
	}

	/// <summary>
	/// Searches depth first: the resource itself when it is an IBlockData, otherwise the first
	/// match among a ResourceBundle's sub-resources, recursing into nested bundles. blockData is
	/// null whenever false is returned.
	/// </summary>
	private static bool TryGetBlockData(ResourceBase resource, out IBlockData blockData)
	{
		blockData = resource as IBlockData;
		if (blockData != null)
		{
			return true;
		}

		ResourceBundle bundle = resource as ResourceBundle;
		if (bundle == null || bundle.GetSubResources() == null)
		{
			return false;
		}

		ResourceBase[] subResources = bundle.GetSubResources();

		for (int index = 0; index < subResources.Length; index++)
		{
			if (TryGetBlockData(subResources[index], out blockData))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Parses the block's bytes as a layer block through ReadLayers, in a memory stream, and stores
	/// the resulting layers on the block.
	/// </summary>
	private static void LoadNestedLayers(IBlockData blockData, PsdHeader header, SelneNo.IColorPalette palette, PsdLayerInfo layerInfo, IProgressSource progressSource)
	{
		SelneNo.StreamContainer container = new SelneNo.StreamContainer(new System.IO.MemoryStream(blockData.GetData()), true);
		try
		{
			// The MemoryStream already wraps the array, so clearing the block's data does not
			// affect the parse that follows.
			blockData.SetData(null);
			blockData.Layers = ReadLayers(container, header, palette, layerInfo, progressSource);
		}
		finally
		{
			((System.IDisposable)container).Dispose();
		}
	}

	/// <summary>
	/// Uses the first VectorPathDataBase in the list, rasterized at width by height; returns
	/// Rectangle.Empty when there is none.
	/// </summary>
	private static SelneNo.Rectangle GetVectorBounds(System.Collections.Generic.List<ResourceBase> resources, int width, int height)
	{
		VectorPathDataBase pathData = null;

		foreach (ResourceBase resource in resources)
		{
			pathData = resource as VectorPathDataBase;
			if (pathData != null)
			{
				break;
			}
		}

		if (pathData != null)
		{
			VectorPathRasterizer rasterizer = new VectorPathRasterizer(pathData, width, height);
			return rasterizer.GetMaskBounds();
		}

		return SelneNo.Rectangle.Empty;
	}

	/// <summary>
	/// Picks the decoder by bit depth: 8 gives PredictiveCodec, 16 gives
	/// HorizontalDifferencingRaster and 32 gives PredictedImageData. Any other depth throws a
	/// PsdImageException.
	/// </summary>
	private static RasterBuffer2 CreatePredictionDecoder(int bitDepth, byte[] data, SelneNo.Size size)
	{
		RasterBuffer2 decoder = null;

		if (bitDepth == 8)
		{
			decoder = new PredictiveCodec(data, size);
		}
		else if (bitDepth == 16)
		{
			decoder = new HorizontalDifferencingRaster(data, size);
		}
		else if (bitDepth == 32)
		{
			decoder = new PredictedImageData(data, size);
		}
		else
		{
			throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312874961));
		}

		return decoder;
	}
}
