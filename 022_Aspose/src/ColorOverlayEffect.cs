/*
 * Holds a solid color overlay layer effect: its blend mode, color, opacity, clipping, visibility
 * and enabled flags. The constructor fills these from the effect's descriptor structure.
 * Descriptor writes them back into the same structures by key name. RenderPixels paints the
 * overlay color over the image while keeping each pixel's own alpha. Opacity is kept as a byte
 * from 0 to 255, while the descriptor stores it as a percentage.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class ColorOverlayEffect : LayerEffect
{
    private Aspose.PSD.FileFormats.Core.Blending.BlendMode blendMode;
    private Color color;
    private byte opacity;
    private bool clipped;
    private bool visible;
    /// <summary>
    /// Defaults to true, so an effect whose descriptor has no enabled key stays enabled.
    /// </summary>
    private bool enabled = true;

    public ColorOverlayEffect(DescriptorStructure structure)
      : base(structure, LayerEffectsTypes.ColorOverlay)
    {
      // The descriptor is read during construction, and it goes through the public setters, so
      // SetEnabled's side effect on visibility applies here as well.
      ColorOverlayEffect.ReadDescriptor((OSTypeStructure) this.abot, this);
    }

    public override bool IsEnabled()
    {
      return this.enabled;
    }

    public override void SetEnabled(bool value)
    {
      this.enabled = value;
      // Enabling also makes the effect visible, but disabling leaves visibility as it is.
      if (!value)
        return;
      this.SetVisible(true);
    }

    public override Aspose.PSD.FileFormats.Core.Blending.BlendMode GetBlendMode()
    {
      return this.blendMode;
    }

    public override void SetBlendMode(Aspose.PSD.FileFormats.Core.Blending.BlendMode value)
    {
      this.blendMode = value;
    }

    public Color OverlayColor()
    {
      return this.color;
    }

    internal void OverlayColor(Color value)
    {
      this.color = value;
    }

    public override byte GetOpacity()
    {
      return this.opacity;
    }

    public override void SetOpacity(byte value)
    {
      this.opacity = value;
    }

    public override bool IsVisible()
    {
      return this.visible;
    }

    public override void SetVisible(bool value)
    {
      this.visible = value;
    }

    public override bool IsClipped()
    {
      return this.clipped;
    }

    public override void SetClipped(bool value)
    {
      this.clipped = value;
    }

    public override PixelsData RenderPixels(PixelsData imageData, Point offset, Point transparentColorOffset, LayerSnapshot options)
    {
      // Each pixel in the overlap of the image bounds and the layer bounds takes its alpha from
      // the source pixel and its RGB from the overlay color. For example, source 0x80112233 with
      // color 0xFFAABBCC gives 0x80AABBCC. If there is no overlap, the input is returned
      // unchanged.
      Rectangle layerBounds = options.LayerBounds;
      int num1 = this.OverlayColor().ToArgb();
      int[] numArray = new int[layerBounds.Width * layerBounds.Height];
      Rectangle rectangle = Rectangle.Intersect(imageData.Bounds, layerBounds);
      if (rectangle.IsEmpty)
        return imageData;
      for (int left = rectangle.Left; left < rectangle.Right; ++left)
      {
        for (int top = rectangle.Top; top < rectangle.Bottom; ++top)
        {
          // Row-major index into the source pixels, measured from the image's own top-left corner.
          int num2 = left - imageData.Bounds.Left + (top - imageData.Bounds.Top) * imageData.Bounds.Width;
          // Row-major index into the result, measured from the top-left of the overlap rectangle,
          // whose bounds the returned PixelsData carries.
          int num3 = left - rectangle.Left + (top - rectangle.Top) * rectangle.Width;
          numArray[num3] = (imageData.Pixels[num2] >> 24 & (int) byte.MaxValue) << 24 | (num1 >> 16 & (int) byte.MaxValue) << 16 | (num1 >> 8 & (int) byte.MaxValue) << 8 | num1 & (int) byte.MaxValue;
        }
      }
      return new PixelsData(numArray, rectangle);
    }

    /// <summary>
    /// Copies the current state into the existing descriptor structures, matched by key name. Keys
    /// that are not recognized are left untouched. Opacity is written as a percentage, so a byte of
    /// 128 becomes about 50.2.
    /// </summary>
    public override void Descriptor()
    {
      foreach (OSTypeStructure structure1 in this.abot.Structures)
      {
        string str;
        // Structures whose key has a null class name are skipped.
        if ((str = structure1.KeyName.ClassName) != null)
        {
          if (str == StringTable.DecodeString(2109604915))
          {
            ((BooleanStructure) structure1).Value = this.enabled;
          }
          else if (str == StringTable.DecodeString(2109609345))
          {
            ((BooleanStructure) structure1).Value = this.IsVisible();
          }
          else if (str == StringTable.DecodeString(2109609395))
          {
            ((BooleanStructure) structure1).Value = this.clipped;
          }
          else if (str == StringTable.DecodeString(2109610988))
          {
            ((EnumeratedDescriptorStructure) structure1).EnumName = new ClassID(BlendModeConverter.BlendModeName(this.GetBlendMode()));
          }
          else if (str == StringTable.DecodeString(2109622944))
          {
            // The first three substructures receive the color's R, G and B in that order.
            DescriptorStructure descriptorStructure = (DescriptorStructure) structure1;
            ((DoubleStructure) descriptorStructure.Structures[0]).Value = this.color.R;
            ((DoubleStructure) descriptorStructure.Structures[1]).Value = this.color.G;
            ((DoubleStructure) descriptorStructure.Structures[2]).Value = this.color.B;
          }
          else if (str == StringTable.DecodeString(2109610758))
          {
            ((UnitStructure) structure1).Value = (double) this.opacity / (double) byte.MaxValue * 100.0;
          }
        }
      }
    }

    /// <summary>
    /// Walks every structure in the descriptor and applies each recognized key through the setters.
    /// The visible and clipped checks are separate ifs, while the remaining keys form a single
    /// else-if chain.
    /// </summary>
    private static void ReadDescriptor(OSTypeStructure structure, ColorOverlayEffect infos)
    {
      DescriptorStructure descriptorStructure1 = (DescriptorStructure) structure;
      for (int index = 0; index < descriptorStructure1.Structures.Length; ++index)
      {
        OSTypeStructure structure1 = descriptorStructure1.Structures[index];
        // A descriptor that lists the visible key before the enabled key can still have visibility
        // forced on later by SetEnabled(true).
        if (structure1.KeyName.ClassName.Equals(StringTable.DecodeString(2109609345)))
        {
          BooleanStructure booleanStructure = (BooleanStructure) structure1;
          infos.SetVisible(booleanStructure.Value);
        }
        if (structure1.KeyName.ClassName.Equals(StringTable.DecodeString(2109609395)))
        {
          BooleanStructure booleanStructure = (BooleanStructure) structure1;
          infos.SetClipped(booleanStructure.Value);
        }
        if (structure1.KeyName.ClassName.Equals(StringTable.DecodeString(2109610988)))
        {
          EnumeratedDescriptorStructure descriptorStructure2 = (EnumeratedDescriptorStructure) structure1;
          infos.SetBlendMode(BlendModeDecoder.kgy(descriptorStructure2));
        }
        else if (structure1.KeyName.ClassName.Equals(StringTable.DecodeString(2109622944)))
        {
          DescriptorStructure descriptorStructure3 = (DescriptorStructure) structure1;
          infos.OverlayColor(BlendModeDecoder.kgy(descriptorStructure3));
        }
        else if (structure1.KeyName.ClassName.Equals(StringTable.DecodeString(2109610758)))
        {
          UnitStructure unitStructure = (UnitStructure) structure1;
          // Converts a percentage to a byte with rounding, so 50 becomes 50 * 2.55 + 0.5 = 128.0,
          // stored as 128.
          infos.SetOpacity((byte) (unitStructure.Value * 2.55 + 0.5));
        }
        else if (structure1.KeyName.ClassName.Equals(StringTable.DecodeString(2109604915)))
        {
          BooleanStructure booleanStructure = (BooleanStructure) structure1;
          infos.SetEnabled(booleanStructure.Value);
        }
      }
    }
}
