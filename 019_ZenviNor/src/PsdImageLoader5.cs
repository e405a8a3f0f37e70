/*
 * Builds a PSD image by reading a stream's sections in order: header, an ImageBlob, image
 * resources, then layers. A rasterizer created from the appearance goes to ReaderCursor.TryApply
 * between stages and to the layer reader. When the appearance is a FlagSet, its locked flag is
 * applied to the header and passed to the resource and layer readers.
 */
using ZenviNor.FileFormats.Psd;

[StringValue]
internal sealed class PsdImageLoader5 : IShapeReader
{
	public CadRasterImage2 ReadShape(ZenviNor.StreamContainer stream, EntityAppearance appearance)
	{
		PsdLayerInfo layerInfo;
		PathRasterizer2 rasterizer = PathRasterizer2.Create(6, appearance);
		stream.SeekBegin();
		ReaderCursor.TryApply((IRootProvider)rasterizer, PathCommand.None);
		PsdHeader header = PsdHeader.Load(stream);
		ReaderCursor.TryApply((IRootProvider)rasterizer, PathCommand.None);
		ImageBlob blob = ImageBlob.FromStream(stream);
		layerInfo = null;
		FlagSet flags = appearance as FlagSet;
		bool isLocked = false;
		if (flags != null)
		{
			isLocked = flags.GetLocked();
			HandlerRegistry4.UpdateLegacy(flags);
		}
		else
		{
			HandlerRegistry4.RemoveUnusedLegacy();
		}
		header.SetIsValidated(isLocked);
		ReaderCursor.TryApply((IRootProvider)rasterizer, PathCommand.None);
		ImageResourceSet resources = ImageResourceSet.ReadResources(stream, isLocked);
		IIndexedPalette palette = null;
		// A palette is built for Indexed or Duotone colour modes, or whenever the blob holds data;
		// otherwise null is passed on.
		if (header.GetColorMode() == ColorModes.Indexed || header.GetColorMode() == ColorModes.Duotone || blob.GetData().Length != 0)
		{
			palette = CreatePalette(resources, blob);
		}
		PsdImage2 image;
		try
		{
			ReaderCursor.TryApply((IRootProvider)rasterizer, PathCommand.None);
			layerInfo = PsdLayerLoader.ReadLayers(stream, header, palette, isLocked, rasterizer);
			// Each resource gets the layer info as its Owner.
			for (int i = 0; i < resources.ToArray().Length; i++)
			{
				resources.ToArray()[i].Owner = layerInfo;
			}
			ReaderCursor.TryApply((IRootProvider)rasterizer, PathCommand.None);
			ColorTableResource colorTable;
			if (resources.TryGetResource<ColorTableResource>(out colorTable))
			{
				colorTable.ApplyPalette();
				layerInfo.GetLayerCodec().UpdateLayers(layerInfo.GetLayers());
			}
			ReaderCursor.TryApply((IRootProvider)rasterizer, PathCommand.None);
			PsdImageLoader6 loader = PsdImageLoader6.Create(stream, header, palette, layerInfo.GetIsHighBitDepth());
			bool hasNoLayers = layerInfo.GetLayers().Length == 0;
			image = PsdImage2.CreateImage(header, blob, resources, layerInfo, loader, palette, 6, appearance, hasNoLayers);
			if (appearance != null && appearance.GetTag() != null)
			{
				image.SetUserData(appearance.GetTag());
			}
		}
		catch
		{
			// On failure, layers already read and not yet disposed are disposed before the
			// exception is rethrown.
			if (layerInfo != null && layerInfo.GetLayers() != null)
			{
				foreach (ImageSource layer in layerInfo.GetLayers())
				{
					if (layer != null && !layer.Disposed)
					{
						layer.Dispose();
					}
				}
			}
			throw;
		}
		return image;
	}

	private static IIndexedPalette CreatePalette(ImageResourceSet resources, ImageBlob blob)
	{
		ShortRecord4 record;
		// A ShortRecord4 resource supplies an extra short value to the palette.
		if (resources.TryGetResource<ShortRecord4>(out record))
		{
			return new IndexedPalette(blob.GetData(), record.GetShortValue());
		}
		return new IndexedPalette(blob.GetData());
	}
}
