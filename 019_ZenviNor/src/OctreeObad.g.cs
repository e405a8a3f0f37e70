internal class RasterImage2
{
  protected internal IDocumentState host;

  private int frameIndex;

  private int blockIndex;

  protected internal int transparentIndex;

  private System.Collections.Generic.Dictionary<int, FontGlyph> images;

  internal IndexedItemList source;

  private System.Collections.Generic.Dictionary<int, GlyphRangeTable> blocks;

  internal GlyphRangeTable currentBlock;

  internal EntityBase pendingFrame;

  protected internal OperandWriter codec;

  internal RasterImage2(IDocumentState documentState)
  {
    host = documentState;
    Initialize();
  }

  private void Initialize()
  {
    images = new System.Collections.Generic.Dictionary<int, FontGlyph>();
    blocks = new System.Collections.Generic.Dictionary<int, GlyphRangeTable>();
  }

  public virtual int GetFrameIndex()
  {
    return frameIndex;
  }

  public virtual void SetFrameIndex(int value)
  {
    if (frameIndex != value)
    {
      if (images.ContainsKey(value))
      {
        source = images[value].RawGlyph();
      }
      else
      {
        source = null;
      }
    }
    frameIndex = value;
  }

  public virtual int GetBlockIndex()
  {
    return blockIndex;
  }

  public virtual void SetBlockIndex(int value)
  {
    if (blockIndex != value)
    {
      if (blocks.ContainsKey(value))
      {
        currentBlock = blocks[value];
      }
      else
      {
        currentBlock = null;
      }
    }
    blockIndex = value;
  }

  public virtual int GetTransparentIndex()
  {
    return transparentIndex;
  }

  public virtual void SetTransparentIndex(int value)
  {
    transparentIndex = value;
  }

  public virtual void SetCodec(OperandWriter value)
  {
    codec = value;
  }

  internal virtual void LoadHeader(byte[] data)
  {
    BinaryStreamReader bs = new BinaryStreamReader(new System.IO.MemoryStream(data));

    int version = bs.ReadBigEndianUInt16();

    int typeInt = bs.ReadByte() & 255;

    GammaKind type = (GammaKind) (-1);

    if (typeInt == FieldLookupTables.GetWidth((GammaKind) 0) || typeInt == FieldLookupTables.GetWidth((GammaKind) 1))
    {
      if (typeInt == FieldLookupTables.GetWidth((GammaKind) 0))
      {
        type = (GammaKind) 0;
      }
      else
      {
        type = (GammaKind) 1;
      }
      EncodedRecordAttribute defaultGradientFill = new EncodedRecordAttribute(type);

      IndexedCollection2 p = new IndexedCollection2(defaultGradientFill, this.frameIndex);

      codec = new BinaryRecordCodec();
      codec.WriteIntOperand(bs, defaultGradientFill, version);
      source = p;
    }
    else
    {
      if (typeInt == FieldLookupTables.GetWidth((GammaKind) 4))
      {
        type = (GammaKind) 4;

        ImageCodecState solid = new ImageCodecState(type);

        IndexedCollection p = new IndexedCollection(solid, this.frameIndex);

        codec = new ProtocolReader();
        codec.WriteIntOperand(bs, solid, version);
        source = p;
      }
      else if (typeInt == FieldLookupTables.GetWidth((GammaKind) 2) || typeInt == FieldLookupTables.GetWidth((GammaKind) 3))
      {
        if (typeInt == FieldLookupTables.GetWidth((GammaKind) 2))
        {
          type = (GammaKind) 2;
        }
        else
        {
          type = (GammaKind) 3;
        }
        throw new System.NotSupportedException(string.Format(ResourceStrings2.GetString(-922795652), FieldLookupTables.GetName(type)));
      }
      else
        throw new System.NotSupportedException(string.Format(ResourceStrings2.GetString(-922795687), typeInt));
    }
    FontGlyph descriptor;

    if (source == null)
    {
      descriptor = new FontGlyph(host.GetHeader().CreateFont(DefaultFontSettings.FontFamily, DefaultFontSettings.FontSize, DefaultFontSettings.FontStyle));
    }
    else
    {
      descriptor = new FontGlyph(source);
    }
    images.Add(this.frameIndex, descriptor);

    int sid;
    if (int.TryParse(source.GetSource().GetLabel(), out sid))
    {
      CharsetLookup.AddName(sid, source.GetSource().GetLabel());
    }
  }

  internal virtual void SaveFrame(byte[] data)
  {
    BinaryStreamReader bs = new BinaryStreamReader(new System.IO.MemoryStream(data));

    int type = bs.ReadByte();

    if (type == FieldLookupTables.GetOffset((GammaKind) 2) || type == FieldLookupTables.GetOffset((GammaKind) 3))
    {
      return;
    }
    bool multi = bs.ReadBoolean();

    if (type != FieldLookupTables.GetOffset(source.GetSource().GetOwner()))
    {
      return;
    }
    if (source.GetSource().GetOwner().Equals((object) (GammaKind) 0) || source.GetSource().GetOwner().Equals((object) (GammaKind) 1))
    {
      LayerCell gradient = null;

      if (multi)
      {
        if (pendingFrame == null)
        {
          throw new System.SystemException(ResourceStrings2.GetString(-922795775));
        }
        gradient = (LayerCell) pendingFrame;
      }
      else
      {
        gradient = new LayerCell(source.GetSource().GetOwner());

        gradient.SetPosition(transparentIndex);

        if (gradient.GetPosition() == 32)
        {
          gradient.SetPosition(255);
        }
        ((IndexedCollection2) source).AddItem(gradient, transparentIndex);
      }
      codec.WriteUnaryOperand(bs, gradient);

      if (gradient.IsComplete())
      {
        pendingFrame = null;

        return;
      }
      pendingFrame = gradient;

      return;
    }
    if (type == FieldLookupTables.GetOffset((GammaKind) 4))
    {
      MetafileRecordState solid = null;

      if (multi)
      {
        solid = (MetafileRecordState) pendingFrame;
      }
      else if (transparentIndex == 65535)
      {
        solid = (MetafileRecordState) pendingFrame;

        solid.SetIsComplete(true);
      }
      else
      {
        solid = new MetafileRecordState(source.GetSource().GetOwner());

        ((IndexedCollection) source).AddItem(solid, transparentIndex);

        solid.SetPosition(transparentIndex);

        if (solid.GetPosition() == 32)
        {
          solid.SetPosition(255);
        }
      }
      codec.WriteUnaryOperand(bs, solid);

      if (transparentIndex != 65535)
      {
        pendingFrame = solid;
      }
    }
  }

  internal IndexedItemList GetSource()
  {
    return source;
  }

  internal void SetSource(IndexedItemList value)
  {
    source = value;
  }

  internal virtual FontGlyph GetImage(int id)
  {
    if (images.ContainsKey(id))
    {
      return images[id];
    }
    else
      return null;
  }

  internal virtual void SetImage(int id, FontGlyph descriptor)
  {
    if (images.ContainsKey(id))
    {
      images[id] = descriptor;

      return;
    }
    images.Add(id, descriptor);
  }

  internal virtual FontGlyph FindBestImage(string sid, bool isEmf, bool isVmf, float penWidth, bool isBounded)
  {
    int maxMatch = 0;

    int id = -1;

    int match = 0;

    FontGlyph result = null;

    int i = 0;
    foreach (int key in images.Keys)
    {
      FontGlyph des = images[key];

      if (des.GlyphSource().GetSource().GetLabel().Equals(sid))
      {
        match += 16;

        if (des.GlyphSource().GetSource().GetOwner() > (GammaKind) 1 || RasterImage2.RoundedDifference(des.Size(), penWidth) == 0)
        {
          match += 8;

          if (RasterImage2.IsVectorType(des.GlyphSource().GetSource().GetBrush()) == isVmf)
          {
            match += 4;

            if (RasterImage2.IsEnhancedType(des.GlyphSource().GetSource().GetCursor()) == isEmf)
            {
              match += 1;

              if (des.GlyphSource().GetSource().GetIsVisible() == isBounded)
              {
                match += 2;
              }
            }
            else if (des.GlyphSource().GetSource().GetIsVisible() == isBounded)
            {
              match += 2;
            }
          }
          else if (RasterImage2.IsEnhancedType(des.GlyphSource().GetSource().GetCursor()) == isEmf)
          {
            match += 1;

            if (des.GlyphSource().GetSource().GetIsVisible() == isBounded)
            {
              match += 2;
            }
          }
          else if (des.GlyphSource().GetSource().GetIsVisible() == isBounded)
          {
            match += 2;
          }
        }
      }
      if (i == 0)
      {
        maxMatch = match;

        id = key;
      }
      else if (match > maxMatch)
      {
        maxMatch = match;

        id = key;
      }
      match = 0;

      i++;
    }
    if (maxMatch >= 24)
    {
      result = images[id];
    }
    return result;
  }

  internal void AddBlock(byte[] data)
  {
    GlyphRangeTable des = new GlyphRangeTable(new BinaryStreamReader(new System.IO.MemoryStream(data)));

    blocks.Add(this.blockIndex, des);
  }

  internal void ClearBlocks()
  {
    blocks.Clear();
  }

  internal void RemoveBlocksByFlag(bool filtered)
  {
    System.Collections.Generic.IList<int> remove = new System.Collections.Generic.List<int>();

    int tmp = default(int);
    foreach (int k in blocks.Keys)
    {
      tmp = k;

      if (blocks[tmp].IsEnabled() != filtered)
      {
        continue;
      }
      remove.Add(tmp);
    }
    foreach (int i in remove)
    {
      blocks.Remove(i);
    }
  }

  internal void RemoveCurrentBlock()
  {
    blocks.Remove(this.blockIndex);
  }

  internal void SetCurrentBlockFlag(bool value)
  {
    blocks[this.blockIndex].SetEnabled(value);
  }

  private static int RoundedDifference(float value1, float value2)
  {
    return (int) System.Math.Round(System.Math.Abs(value1 - value2));
  }

  private static bool IsEnhancedType(ColorCode enhancedMetaFileType)
  {
    if (enhancedMetaFileType > (ColorCode) 7)
    {
      return true;
    }
    return false;
  }

  private static bool IsVectorType(GradientMode vectorMetaFileType)
  {
    if (vectorMetaFileType == (GradientMode) 1 || vectorMetaFileType == (GradientMode) 2)
    {
      return true;
    }
    return false;
  }

  internal object Clone()
  {
    RasterImage2 clone = new RasterImage2(host);

    clone.pendingFrame = pendingFrame;

    clone.transparentIndex = transparentIndex;

    clone.source = source;

    clone.frameIndex = frameIndex;

    clone.codec = this.codec;

    clone.images = this.images;

    return clone;
  }
}
