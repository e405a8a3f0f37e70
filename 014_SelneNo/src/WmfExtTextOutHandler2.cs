/*
 * Turns a WMF extended text-out record into an EmfText and passes it to the target's text routine,
 * which returns rectangles. When updateBounds is true, each rectangle is passed to
 * target.SetPosition.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal class WmfExtTextOutHandler2 : WmfRecordHandler
{
  public override void ProcessRecord(
    WmfObject wmfObject,
    bool updateBounds,
    IPositionable target)
  {
    WmfExtTextOut wmfExtTextOut;
    // Any other record type throws ArgumentException with both type names in its message.
    switch (wmfObject)
    {
      case WmfExtTextOut _:
        wmfExtTextOut = (WmfExtTextOut) wmfObject;
        break;
      default:
        throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312921183) + wmfObject.GetType().Name);
    }
    // Zero-length text returns before any call on the target.
    if (wmfExtTextOut.StringLength == 0)
      return;
    EmfText emfText = new EmfText()
    {
      Chars = wmfExtTextOut.StringLength,
      StringBuffer = wmfExtTextOut.Text,
      Options = (EmfExtTextOutOptions) wmfExtTextOut.FwOpts,
      Rectangle = wmfExtTextOut.Rectangle,
      Reference = wmfExtTextOut.Point
    };
    if (wmfExtTextOut.Dx != null && wmfExtTextOut.Dx.Length != 0)
    {
      int[] numArray = new int[wmfExtTextOut.Dx.Length];
      int index = 0;
      // Widens each 16-bit spacing value to int; a null or empty Dx leaves DxBuffer unset.
      foreach (short num in wmfExtTextOut.Dx)
        numArray[index++] = (int) num;
      emfText.DxBuffer = numArray;
    }
    // With glyph indexes on, each code-page 1250 byte of the text becomes one int index, so 3
    // bytes give 3 entries.
    if ((emfText.Options & EmfExtTextOutOptions.ETO_GLYPH_INDEX) == EmfExtTextOutOptions.ETO_GLYPH_INDEX)
    {
      byte[] bytes = EncodingHelper.GetEncodingByCodePage(1250).GetBytes(emfText.StringBuffer);
      int length = bytes.Length;
      int[] numArray = new int[length];
      for (int index = 0; index < length; ++index)
        numArray[index] = (int) bytes[index];
      emfText.GlyphIndexBuffer = numArray;
    }
    WmfCharacterSet charSet = target.__n5494c4c189119ddac4bbeb55().bxzg().adjd().CharSet;
    // A non-zero character set re-decodes the text: it is encoded to code-page 1250 bytes, then
    // read back with that set's encoding.
    if ((byte) charSet != (byte) 0)
    {
      byte[] bytes = EncodingHelper.GetEncodingByCodePage(1250).GetBytes(emfText.StringBuffer);
      emfText.StringBuffer = GeometryHelper2.GetEncoding(charSet).GetString(bytes);
    }
    // The rectangles are computed in both cases but used only when updateBounds is true.
    Rectangle[] rectangleArray = target.__n5494c4c189119ddac4bbeb55().bxzp(emfText, EmfGraphicsMode.GM_COMPATIBLE, 0.0f, 0.0f, updateBounds);
    if (!updateBounds)
      return;
    for (int index = 0; index < rectangleArray.Length; ++index)
      target.SetPosition(rectangleArray[index]);
  }
}
