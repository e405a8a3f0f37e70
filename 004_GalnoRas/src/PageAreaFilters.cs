/// <summary>
/// Returns the sequence unchanged when it is null or LayoutMath is activated. Otherwise it drops
/// null areas and keeps an area that has no page or whose page index LayoutMath accepts.
/// </summary>
internal static class PageAreaFilters
{
    public static global::System.Collections.Generic.IEnumerable<T> FilterPageAreas<T>(
      global::System.Collections.Generic.IEnumerable<T> areas)
      where T : global::GalnoRas.Parser.Data.PageArea
    {
      if (areas == null || LayoutMath.IsActivated())
        return areas;
      global::System.Collections.Generic.List<T> result = new global::System.Collections.Generic.List<T>();
      foreach (T area in areas)
      {
        if (area == null)
          continue;
        if (area.Page == null || LayoutMath.IsBelowHeight(area.Page.Index))
          result.Add(area);
      }
      return result;
    }
}
