/*
 * Reads one embedded part of the package as tokens and hands each recognised child element to its
 * reader. It then links the default list's levels to styles and finishes numbering. The context
 * carries the reader and gathers styles and numbering across these calls, so the readers run
 * before ApplyListToStyles.
 */
using System.Collections;
using ZenbeMex;

internal static class DocumentListFixer
{
  internal static void ApplyFieldCommands(DocumentContext3 context)
  {
    context.SetActive(false);
    // Without the part the method returns early, leaving the context inactive and numbering
    // unfinished.
    EmbeddedPart part = context.GetPackage().FindPart(new string[1]
    {
      StringTable.GetString(1247755667)
    });
    if (part == null)
      return;
    TokenReader4 reader = new TokenReader4(part.GetStream());
    context.SetReader(reader);
    DocumentContext3.BeginElement(context, StringTable.GetString(1247337169));
    // Each child's local name selects one handler; unrecognised children go to reader.Skip before
    // the loop continues.
    while (reader.ReadToChild(StringTable.GetString(1247337169)))
    {
      string str = reader.GetLocalName();
      if (!(str == StringTable.GetString(1247755603)))
      {
        if (!(str == StringTable.GetString(1247643667)))
        {
          if (!(str == StringTable.GetString(1247755626)))
          {
            if (!(str == StringTable.GetString(1247345993)))
            {
              reader.Skip();
              continue;
            }
            HeaderFooterUtilities.ProcessDocument(context);
            continue;
          }
          ListHandler.ReadLists(context, null);
          continue;
        }
        ElementReader2.ReadSection(context);
        continue;
      }
      FontTableReader2.WalkTokens(context, (LoadingNotifier) null);
    }
    if (context.GetStyles().GetDefaultList() is ListSource source)
      DocumentListFixer.ApplyListToStyles(context, source);
    context.GetNumbering().Finish();
  }

  /// <summary>
  /// Links each style to the default list when the list has a level at the style's level index and
  /// that level's NumberStyle is not None. It sets the style's list id and level number, then
  /// resets list id and level to 0 on every document style whose base is one of those styles. For a
  /// list with three levels, a style at index 1 with a numbered level 1 is linked, while a level
  /// index of 5 is skipped.
  /// </summary>
  private static void ApplyListToStyles(DocumentContext3 context, ListSource source)
  {
    ZenbeMex.Lists.List list = source.GetList();
    UniqueSet<int> styleIds = new UniqueSet<int>();
    foreach (ZenbeMex.Style style in context.GetStyles().GetStyleList())
    {
      int levelIndex = (int) style.GetListFormat().GetListLevel();
      if (levelIndex < list.ListLevels.Count)
      {
        ZenbeMex.Lists.ListLevel listLevel = list.ListLevels[levelIndex];
        if (listLevel.NumberStyle != NumberStyle.None)
        {
          style.GetListFormat().SetListId(list.ListId);
          style.GetListFormat().SetListLevel(listLevel.GetLevelNumber());
          styleIds.Add(style.GetIdentifier());
        }
      }
    }
    if (styleIds.GetCount() == 0)
      return;
    foreach (ZenbeMex.Style style in (IEnumerable) context.GetDocument().Styles)
    {
      if (styleIds.Contains(style.GetBaseIdentifier()))
      {
        style.GetListFormat().SetListId(0);
        style.GetListFormat().SetListLevel(0);
      }
    }
  }
}
