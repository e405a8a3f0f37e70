/*
 * Serializes BitmapTexture nodes as named entries and rebuilds them when reading. WriteValue adds
 * the pixel bytes to the context scope and writes only the returned id, then writes origin, size,
 * the optional value, palette and mask, and the flags as an int. CreateEntry reads the same keys
 * back and takes the bytes from the reader's scope by that id.
 */
using System.Runtime.CompilerServices;

internal sealed class EntityHandler : TiffTagWriter2
{
  [SpecialName]
  protected override string GetTagName() => ResourceStrings2.GetString(-922774816);

  /// <summary>
  /// WriteValue casts with as and then dereferences the result, so it expects a node that has
  /// passed this check.
  /// </summary>
  public override bool CanHandle(NodeBase5 node) => node is BitmapTexture;

  protected override void WriteValue(NodeBase5 node, StreamRenderContext context)
  {
    BitmapTexture texture = node as BitmapTexture;
    // The pixel bytes are not written inline. Only the id that the scope returns is stored, under
    // the reference key.
    int dataId = context.GetScope().AddData(texture.GetPixelData());
    context.GetLayerRenderer().WriteReference(ResourceStrings2.GetString(-922775101), dataId);
    context.GetLayerRenderer().Write(ResourceStrings2.GetString(-923776018), texture.GetOrigin());
    context.GetLayerRenderer().Write(ResourceStrings2.GetString(-922771663), texture.GetSize());
    if (texture.GetValue() != null)
      context.GetLayerRenderer().Write(ResourceStrings2.GetString(-923689178), texture.GetValue());
    if (texture.GetPalette() != null)
      context.GetLayerRenderer().Write(ResourceStrings2.GetString(-923790406), texture.GetPalette());
    if (texture.GetMask() != null)
      context.GetLayerRenderer().Write(ResourceStrings2.GetString(-922774796), texture.GetMask());
    context.GetLayerRenderer().Write(ResourceStrings2.GetString(-922774844), (int) texture.GetFlags());
  }

  protected override NodeBase5 CreateEntry(ScopedValueReader reader)
  {
    Offset2D origin;
    FloatPoint size;
    int dataId;
    // Origin, size and data id are all required; if any one is missing, null is returned and no
    // texture is built.
    if (reader.TryGetPoint(ResourceStrings2.GetString(-923776018), out origin) && reader.TryGetSize(ResourceStrings2.GetString(-922771663), out size) && reader.TryGetInt(ResourceStrings2.GetString(-922775101), out dataId))
    {
      Margins4 palette;
      // The TryGet results for palette and mask are not checked, so the constructor receives
      // whatever the reader left in these out values.
      reader.TryGetDoubleRect(ResourceStrings2.GetString(-923790406), out palette);
      ColorRange mask;
      reader.TryGetRange(ResourceStrings2.GetString(-922774796), out mask);
      byte[] data = reader.GetScope().GetData(dataId);
      BitmapTexture texture = new BitmapTexture((Vector3D2) origin, size, data, palette, mask);
      LinkTarget border;
      if (reader.TryGetBorder(ResourceStrings2.GetString(-923689178), out border))
        texture.SetValue(border);
      string flagsText;
      int flags;
      // The flags are written as an int but read back as a name string and parsed. Text that does
      // not parse leaves the flags unset.
      if (reader.TryGetName(ResourceStrings2.GetString(-922774844), out flagsText) && int.TryParse(flagsText, out flags))
        texture.SetFlags((ImageFormat2) flags);
      return texture;
    }
    return null;
  }
}
