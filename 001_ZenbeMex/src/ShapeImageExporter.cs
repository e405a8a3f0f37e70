/*
 * Turns document shapes into image references for output, either as names registered with an
 * ImageResourceWriter or as base64 data URIs. ExportShape renders group shapes to PNG and routes
 * other shapes through BuildImage. BuildImage decides whether the shape's stored image bytes can
 * be written as they are or whether the shape must be rendered through its ShapeRenderer. The
 * imageNames cache is keyed by a CacheKey3 built from each byte range, so a repeated range reuses
 * the name first issued for it. When the NameSequencer's save format is Mobi, BuildImage always
 * produces JPEG.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;

internal sealed class ShapeImageExporter
{
   private readonly ImageResourceWriter writer;
   private readonly bool embedLinkedImages;
   private readonly NameSequencer nameSequencer;
   private readonly bool isMobi;

   private readonly ByteArrayDictionary<string> imageNames = new ByteArrayDictionary<string>();

   internal ShapeImageExporter(ImageResourceWriter writer, bool embedLinkedImages, NameSequencer nameSequencer)
   {
      this.writer = writer;
      this.embedLinkedImages = embedLinkedImages;
      this.nameSequencer = nameSequencer;
      isMobi = this.nameSequencer != null && this.nameSequencer.GetSaveFormat() == SaveFormat.Mobi;
   }

   /// <summary>
   /// An ImageConversionException during export becomes a data-loss warning and a null result
   /// instead of propagating.
   /// </summary>
   internal ShapeImageInfo ExportShape(ShapeBase shape, ImageSaveSettings settings)
   {
      try
      {
         if (shape.ShapeType == ShapeType.Group)
         {
            return ExportGroupShape((GroupShape)shape, settings);
         }

         return ExportSimpleShape((Shape)shape, settings);
      }
      catch (ImageConversionException)
      {
         Warn(shape, WarningType.DataLoss, StringTable.GetString(1247789918));
         return null;
      }
   }

   /// <summary>
   /// Возвращает атрибут HTML-тэга IMG, описывающий графическое представление заданной фигуры.
   /// </summary>
   internal string EncodeShapeImage(byte[] bytes, Shape shape, BlockKind3 kind, bool exportBase64)
   {
      return GetImageSource(shape, bytes, 0, bytes.Length, kind, true, exportBase64);
   }

   private ShapeImageInfo ExportSimpleShape(Shape shape, ImageSaveSettings settings)
   {
      ShapeRenderer renderer;
      GroupShape4 model;
      RectangleF bounds;
      ImageExportResult result;
      // original keeps the unmodified shape. shape may become a clone with the stroke off and
      // image borders cleared, so the rendered picture leaves out that border.
      Shape original = shape;

      if (HtmlShapeWriter.IsBorderedImage(shape))
      {
         shape = (Shape)shape.Clone(false);
         shape.Stroke.On = false;
         if (shape.ImageData != null)
         {
            shape.ImageData.Borders.ClearFormatting();
         }
      }

      renderer = shape.GetShapeRenderer();
      model = renderer.GetShapeModel();
      bounds = renderer.BoundsInPoints;

      // A shape whose bounds and opaque bounds are both empty produces no image, and the method
      // returns null.
      if (bounds.IsEmpty && renderer.OpaqueBoundsInPoints.IsEmpty)
      {
         return null;
      }

      // A link-only image whose source is a URL is referenced by that URL, unless linked images
      // are to be embedded or the shape has child nodes.
      if (IsImageShape(shape) && !embedLinkedImages && !shape.HasChildNodes
         && shape.ImageData.IsLinkOnly && UrlHelper.IsUrl(shape.ImageData.SourceFullName))
      {
         return new ShapeImageInfo(shape.ImageData.SourceFullName, shape.ImageData.GetImageKind(), bounds, model);
      }

      // BuildImage bases its decisions on the original shape and uses the border-free clone as the
      // source to render from.
      result = BuildImage(original, shape, renderer, settings);
      return new ShapeImageInfo(result.GetSource(), result.GetKind(), bounds, model);
   }

   private ShapeImageInfo ExportGroupShape(GroupShape group, ImageSaveSettings settings)
   {
      ShapeRenderer renderer = group.GetShapeRenderer();
      return new ShapeImageInfo(RenderToImage(group, renderer, BlockKind3.Png, true, settings), BlockKind3.Png, renderer.BoundsInPoints, renderer.GetShapeModel());
   }

   private static bool IsImageShape(Shape shape)
   {
      return shape.ShapeType == ShapeType.Image || shape.ShapeType == ShapeType.OleObject || shape.ShapeType == ShapeType.OleControl;
   }

   /// <summary>
   /// Collects its decisions in an ImageExportState. Rendering is forced by child nodes, rendering
   /// attributes, non-image shapes and, for Mobi, any kind other than JPEG. Otherwise the stored,
   /// linked or cropped bytes are used directly.
   /// </summary>
   private ImageExportResult BuildImage(Shape shape, Shape renderSource, ShapeRenderer renderer, ImageSaveSettings settings)
   {
      ImageExportState state = new ImageExportState();

      if (shape.HasChildNodes || RequiresRendering(shape))
      {
         state.renderRequired = true;
      }

      if (IsImageShape(shape))
      {
         PrepareImageData(shape, renderer, state, settings);
      }
      else
      {
         state.renderRequired = true;
      }

      if (!IsWebFormat(state.kind))
      {
         state.Invalidate();
      }

      if (isMobi && state.kind != BlockKind3.Jpeg)
      {
         state.renderRequired = true;
      }

      byte[] bytes;
      if (!state.renderRequired)
      {
         // Bytes that were loaded or cropped take precedence over the shape's own image bytes.
         bytes = state.bytes;
         if (bytes == null && shape.ImageData != null)
         {
            bytes = shape.ImageData.ImageBytes;
         }

         return new ImageExportResult(GetImageSource(shape, bytes, 0, bytes.Length, state.kind, state.IsOriginalImage(), settings.exportBase64), state.kind);
      }

      Shape renderedShape = shape;
      // When prepared bytes exist, rendering uses a clone of the render source that carries them
      // under attribute 4102, so the shape itself stays unchanged.
      if (state.bytes != null)
      {
         renderedShape = (Shape)renderSource.Clone(false);
         renderedShape.SetAttr(4102, state.bytes);
         renderer = renderedShape.GetShapeRenderer();
      }

      // Metafiles are rendered to PNG. JPEG with a transparent image switches to PNG with a
      // warning, except for Mobi, which is set to JPEG in every case.
      if (ByteTransform.IsMetafile(state.kind))
      {
         state.kind = BlockKind3.Png;
      }

      if (!isMobi && state.kind == BlockKind3.Jpeg && HasTransparentImage(renderedShape))
      {
         Warn(shape, WarningType.MinorFormattingLoss, StringTable.GetString(1247789845));
         state.kind = BlockKind3.Png;
      }

      if (isMobi)
      {
         state.kind = BlockKind3.Jpeg;
      }

      return new ImageExportResult(RenderToImage(shape, renderer, state.kind, state.IsOriginalImage(), settings), state.kind);
   }

   /// <summary>
   /// Renders through the renderer with options derived from settings and returns the source string
   /// for the produced bytes. The format is read back from the options rather than taken from kind.
   /// </summary>
   private string RenderToImage(ShapeBase shape, ShapeRenderer renderer, BlockKind3 kind, bool isOriginal, ImageSaveSettings settings)
   {
      if (settings == null)
      {
         throw new ArgumentNullException(StringTable.GetString(1247789746));
      }

      ImageSaveOptions options;
      int resolution = settings.resolution;

      // For groups that are not resized to the shape, the resolution rises to the highest found
      // among child images. If the search returns int.MaxValue, the settings' resolution is kept.
      if (!settings.resizeToShape && shape is GroupShape)
      {
         int imageResolution = GetMaxImageResolution((GroupShape)shape, resolution);
         if (imageResolution != int.MaxValue)
         {
            resolution = imageResolution;
         }
      }

      options = new ImageSaveOptions(FileFormatUtil.ToSaveFormat(kind));
      options.SetUseJpeg(kind == BlockKind3.Jpeg);
      options.Resolution = resolution;
      options.Scale = settings.scale;
      options.UseAntiAliasing = settings.useAntiAliasing;
      options.MetafileRenderingOptions.RenderingMode = MetafileRenderingMode.VectorWithFallback;

      if (kind == BlockKind3.Jpeg)
      {
         // Small images get full JPEG quality. For example, a 200 by 400 point shape has a smaller
         // side of 200, which is under 256, so quality is 100; a 300 by 400 shape gets 85.
         float minSide = Math.Min(renderer.SizeInPoints.Width, renderer.SizeInPoints.Height);
         options.JpegQuality = minSide < 256f ? 100 : 85;
      }

      using (MemoryStream stream = new MemoryStream())
      {
         renderer.Save(stream, options);
         // GetBuffer exposes the stream's internal array, which can be longer than the data, so
         // the count is taken from stream.Length.
         return GetImageSource(shape, stream.GetBuffer(), 0, (int)stream.Length, FileFormatUtil.FromSaveFormat(options.SaveFormat), isOriginal, settings.exportBase64);
      }
   }

   /// <summary>
   /// Walks the group's direct children and nested groups and keeps the largest resolution seen. A
   /// child shape that is not a raster image with readable bytes yields int.MaxValue, and so does
   /// any non-ignorable node that is not a shape. Reaching int.MaxValue stops the walk. An image
   /// with the default resolution leaves the current value unchanged. For example, children at 96
   /// and 300 with a current value of 150 give 300.
   /// </summary>
   private static int GetMaxImageResolution(GroupShape group, int current)
   {
      foreach (Node node in group.GetChildNodes(NodeType.Any, false))
      {
         if (node is Shape)
         {
            int resolution = int.MaxValue;
            Shape child = (Shape)node;

            if (child.ShapeType == ShapeType.Image)
            {
               byte[] bytes = child.ImageData.ImageBytes;
               if (bytes != null && !ByteTransform.IsMetafileData(bytes))
               {
                  ImageData3 info = ByteTransform.ReadImage(bytes);
                  if (!info.IsDefaultResolution())
                  {
                     resolution = Math.Max(MathUtil.Round(info.GetHorizontalResolution()), MathUtil.Round(info.GetVerticalResolution()));
                  }
                  else
                  {
                     resolution = current;
                  }
               }
            }

            current = Math.Max(current, resolution);
         }
         else if (node is GroupShape)
         {
            current = GetMaxImageResolution((GroupShape)node, current);
         }
         else if (!NodeFilter2.IsIgnorable(node))
         {
            current = int.MaxValue;
         }

         if (current == int.MaxValue)
         {
            break;
         }
      }

      return current;
   }

   /// <summary>
   /// Warnings are delivered only when the document has a warning callback; otherwise they are
   /// dropped.
   /// </summary>
   private static void Warn(ShapeBase shape, WarningType type, string message)
   {
      IWarningCallback callback = shape.Document.WarningCallback;
      if (callback != null)
      {
         callback.Warning(new WarningInfo(type, WarningSource.Image, message));
      }
   }

   private static bool HasTransparentImage(Shape shape)
   {
      return shape.ImageData != null && shape.ImageData.HasTransparency();
   }

   /// <summary>
   /// Fills the state for image shapes. The kind is detected from the embedded bytes or from loaded
   /// linked bytes, and rendering is required when there is no image source at all. Metafiles are
   /// kept as they are only when EmfOrWmf output is chosen. Positive crops are applied to the bytes
   /// when not resizing to the shape, and resizing forces rendering on a pixel-size mismatch.
   /// </summary>
   private static void PrepareImageData(Shape shape, ShapeRenderer renderer, ImageExportState state, ImageSaveSettings settings)
   {
      if (ArrayHelper.HasData(shape.ImageData.ImageBytes))
      {
         state.kind = ByteTransform.DetectImageKind(shape.ImageData.ImageBytes);
      }
      else if (!StringHelper.HasValue(shape.ImageData.SourceFullName))
      {
         state.renderRequired = true;
      }
      else
      {
         state.bytes = shape.ImageData.LoadLinkedImage();
         if (ArrayHelper.HasData(state.bytes))
         {
            state.kind = ByteTransform.DetectImageKind(state.bytes);
         }
         else
         {
            state.Invalidate();
         }
      }

      if (state.renderRequired)
      {
         return;
      }

      CropMargins crop = shape.ImageData.GetCropMargins();
      if (ByteTransform.IsMetafile(state.kind))
      {
         if (settings.metafileFormat != HtmlMetafileFormat.EmfOrWmf)
         {
            state.renderRequired = true;
            state.kind = BlockKind3.Png;
         }

         return;
      }

      if (!crop.IsZero())
      {
         // The crop is applied to the bytes and re-encoded in the same kind. A crop without
         // positive margins, or any crop while resizing to the shape, falls through to full
         // rendering.
         if (!settings.resizeToShape && crop.HasPositive())
         {
            byte[] source = state.bytes != null ? state.bytes : shape.ImageData.ImageBytes;
            using (Bitmap2 cropped = crop.CropImage(source))
            using (MemoryStream stream = new MemoryStream())
            {
               cropped.Save(stream, state.kind);
               state.bytes = stream.ToArray();
               return;
            }
         }

         state.renderRequired = true;
         return;
      }

      if (settings.resizeToShape)
      {
         ImageData3 image = ByteTransform.ReadImage(state.bytes != null ? state.bytes : shape.ImageData.ImageBytes, state.kind);
         // The target pixel size comes from the shape's size in points, the scale and the
         // resolution. Any difference from the image's own pixel size means it must be
         // re-rendered.
         Size size = UnitConverter4.ToPixelSize(renderer.SizeInPoints, settings.scale, (double)settings.resolution, (double)settings.resolution);
         if (image.GetPixelSize() != size)
         {
            state.renderRequired = true;
         }
      }
   }

   /// <summary>
   /// BuildImage invalidates the state for any kind outside this list.
   /// </summary>
   private static bool IsWebFormat(BlockKind3 kind)
   {
      switch (kind)
      {
         case BlockKind3.Emf:
         case BlockKind3.Wmf:
         case BlockKind3.Jpeg:
         case BlockKind3.Png:
         case BlockKind3.Bmp:
         case BlockKind3.WebP:
            return true;
         default:
            return false;
      }
   }

   /// <summary>
   /// Returns true when the shape's container holds child items. Otherwise it scans the shape's
   /// attributes, skips ignored keys, and returns true at the first attribute that calls for
   /// rendering. That covers keys 256 to 259 always, border keys when visible, the listed boolean
   /// keys when set, a flip other than None, keys 128 to 191 when the shape has text, and any key
   /// not excluded by IsRenderingAttribute.
   /// </summary>
   private static bool RequiresRendering(ShapeBase shape)
   {
      ChildSink sink = shape.GetContainer() as ChildSink;
      if (sink != null && sink.GetItems() != null && sink.GetItems().GetCount() > 0)
      {
         return true;
      }

      ShapeAttributes attributes = shape.GetAttributes();
      for (int i = 0; i < attributes.GetCount(); i++)
      {
         int key = attributes.GetKey(i);
         if (IsIgnoredAttribute(key))
         {
            continue;
         }

         object value = attributes.GetValue(i);
         if (key == 257 || key == 258 || key == 256 || key == 259)
         {
            return true;
         }

         if (key == 4106 || key == 4107 || key == 4108 || key == 4109)
         {
            if (((Border)value).IsVisible)
            {
               return true;
            }
         }
         else if (key == 508 || key == 443 || key == 441 || key == 442 || key == 317 || key == 318)
         {
            if ((bool)value)
            {
               return true;
            }
         }
         else if (key == 4096)
         {
            if ((FlipOrientation)value != FlipOrientation.None)
            {
               return true;
            }
         }
         else if (key >= 128 && key <= 191)
         {
            if (shape.HasText())
            {
               return true;
            }
         }
         else if (key >= 512 && key <= 575)
         {
            object flag = attributes[574];
            if (flag != null && (bool)flag)
            {
               return true;
            }
         }
         else if (IsRenderingAttribute(key))
         {
            return true;
         }
      }

      return false;
   }

   /// <summary>
   /// Returns true for every key except the listed ones, so any unlisted attribute that reaches
   /// this check forces rendering.
   /// </summary>
   private static bool IsRenderingAttribute(int key)
   {
      return key != 4155 && key != 4102 && key != 4104 && key != 260 && key != 261 && key != 446 && key != 447
         && key != 1988 && key != 1989 && key != 4122 && key != 1984 && key != 1985 && key != 1343
         && key != 378 && key != 379 && key != 380;
   }

   /// <summary>
   /// RequiresRendering skips the keys listed here entirely, including the whole 64 to 127 range.
   /// </summary>
   private static bool IsIgnoredAttribute(int key)
   {
      if (key >= 64 && key <= 127)
      {
         return true;
      }

      switch (key)
      {
         case 128:
         case 267:
         case 319:
         case 509:
         case 827:
         case 828:
         case 829:
         case 830:
         case 772:
            return true;
      }

      if ((key >= 896 && key <= 914) || (key >= 919 && key <= 922) || (key >= 937 && key <= 945) || (key >= 949 && key <= 959))
      {
         return true;
      }

      if (key == 4157 || key == 897 || key == 4097 || key == 4098 || key == 4099 || key == 4103 || key == 4112
         || key == 4113 || key == 4114 || key == 4115 || key == 4116 || key == 4117 || key == 4118 || key == 4119
         || key == 4120 || key == 4124 || key == 4129 || key == 4130 || key == 4131 || key == 4132 || key == 4154 || key == 4155)
      {
         return true;
      }

      return key >= 4140 && key <= 4146;
   }

   private string GetImageSource(ShapeBase shape, byte[] bytes, int offset, int count, BlockKind3 kind, bool isOriginal, bool exportBase64)
   {
      if (!exportBase64)
      {
         return GetImageFileName(shape, bytes, offset, count, kind, isOriginal);
      }

      return ToDataUri(shape, bytes, offset, count, kind, isOriginal);
   }

   /// <summary>
   /// Registers the image with the writer without passing its bytes. It then builds the URI from a
   /// fixed prefix, the format name, a separator and the base64 of the byte range.
   /// </summary>
   private string ToDataUri(ShapeBase shape, byte[] bytes, int offset, int count, BlockKind3 kind, bool isOriginal)
   {
      writer.RegisterImage(shape, kind, isOriginal);
      StringBuilder builder = new StringBuilder(StringTable.GetString(1247678124));
      builder.Append(StyleRegistry.GetFormatName(kind));
      builder.Append(StringTable.GetString(1247789743));
      builder.Append(Convert.ToBase64String(bytes, offset, count));
      return builder.ToString();
   }

   /// <summary>
   /// The writer receives the bytes only the first time a byte range is seen. If a NameSequencer
   /// exists, its next name for the format replaces the name the writer returned. Later identical
   /// ranges reuse the cached name.
   /// </summary>
   private string GetImageFileName(ShapeBase shape, byte[] bytes, int offset, int count, BlockKind3 kind, bool isOriginal)
   {
      CacheKey3 key = new CacheKey3(bytes, offset, count);
      string name = imageNames[key];
      if (name == null)
      {
         name = writer.RegisterImage(shape, bytes, offset, count, kind, isOriginal);
         if (nameSequencer != null)
         {
            string format = StyleRegistry.GetFormatName(kind);
            name = nameSequencer.NextNamed(format);
         }

         imageNames.Add(key, name);
      }

      return name;
   }
}
