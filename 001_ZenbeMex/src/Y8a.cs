/*
 * Writes a document's font table. It first writes four attributes taken from the style defaults
 * and resolved against the theme, then writes one entry per FontInfo. Each vJ1RIb call is balanced
 * by a later vJ1RIi: the calls at 263 and 264 are closed at 297 and 271. A font-embedding warning
 * is raised only after the whole table has been written.
 */
using ZenbeMex;
using ZenbeMex.Fonts;

internal static class Y8a
{
  internal static void a(Document document, T8a writer)
  {
    writer.vJ1RIb(iEb.i(-612370492));
    writer.vJ1RIb(iEb.i(-612506211));
    jbb defaults = document.Styles.D();
    ZenbeMex.Themes.Theme theme = document.vakp4t7mrajd5nwq2uqljxjc9uatfalc1RIna();
    writer.vJ1RIn(iEb.i(-612376019), KZ.g(defaults.yb(), theme));
    writer.vJ1RIn(iEb.i(-612376147), KZ.g(defaults.zb(), theme));
    writer.vJ1RIn(iEb.i(-612376163), KZ.g(defaults.Ab(), theme));
    writer.vJ1RIn(iEb.i(-612375979), KZ.g(defaults.Bb(), theme));
    writer.vJ1RIi();
    foreach (FontInfo fontInfo in document.FontInfos)
    {
      writer.vJ1RIb(iEb.i(-613310367));
      writer.vJ1RIn(iEb.i(-613310060), fontInfo.Name);
      // uYa.a writes its part between the name and the optional Panose value, so the order of the
      // per-font values is fixed.
      uYa.a(fontInfo, writer, SaveFormat.WordML);
      if (fontInfo.Panose != null)
        writer.f(iEb.i(-612506240), VO.W(fontInfo.Panose));
      writer.f(iEb.i(-613313042), Tf.D(fontInfo.Charset));
      writer.f(iEb.i(-613313083), pYa.h(fontInfo.Family));
      if (!fontInfo.IsTrueType)
        writer.vJ1RIf(iEb.i(-613313230));
      writer.f(iEb.i(-613313242), Vua.r(fontInfo.Pitch));
      // The six values are read from K() at offsets 0 to 20, in steps of 4.
      if (fontInfo.K() != null)
      {
        writer.vJ1RIb(iEb.i(-613313260));
        writer.vJ1RIn(iEb.i(-612506125), Nua.h(fontInfo.K(), 0));
        writer.vJ1RIn(iEb.i(-612506143), Nua.h(fontInfo.K(), 4));
        writer.vJ1RIn(iEb.i(-612506145), Nua.h(fontInfo.K(), 8));
        writer.vJ1RIn(iEb.i(-612506163), Nua.h(fontInfo.K(), 12));
        writer.vJ1RIn(iEb.i(-612506309), Nua.h(fontInfo.K(), 16));
        writer.vJ1RIn(iEb.i(-612506327), Nua.h(fontInfo.K(), 20));
        writer.vJ1RIi();
      }
      writer.vJ1RIi();
    }
    writer.vJ1RIi();
    // The warning is raised only when ca().f is set.
    if (!((DocumentBase) document).ca().f)
      return;
    zeb.b(document.WarningCallback, WarningType.FontEmbedding, WarningSource.WordML, iEb.i(-612628398), iEb.i(-612506329));
  }
}
