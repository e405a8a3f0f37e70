/*
 * Converts between NamedRecord4 pages and a GraphicGroup with one converted child per page. Going
 * to a group, the code scales it by a size; coming back, it numbers each page.
 */
using System;

internal static class PageSetConverter
  {
    public static GraphicGroup CreatePageSet(NamedRecord4[] a, ZenviNor.Size b)
    {
      if (a == null)
        throw new ArgumentNullException(ResourceStrings2.GetString(-923763011));
      GraphicGroup group = new GraphicGroup();
      PageSetConverter.AddPages(group, a);
      // The matrix scales x by the width and y by the height, with no shear or translation.
      group.Paint(new AffineMatrix7((float) b.Width, 0.0f, 0.0f, (float) b.Height, 0.0f, 0.0f));
      return group;
    }

    public static NamedRecord4[] ExtractPages(
      GraphicGroup a,
      ZenviNor.Size b)
    {
      if (a == null)
        throw new ArgumentNullException(ResourceStrings2.GetString(-923763070));
      CompositeShape[] shapes = a.GetChildren();
      NamedRecord4[] records = new NamedRecord4[shapes.Length];
      for (int index = 0; index < shapes.Length; ++index)
      {
        NamedRecord4 record = GroupConverter.ConvertFromGroup(shapes[index], b);
        // Codes start at 2000 while labels use a 1-based number, so the third child gets code 2002
        // and label number 3.
        record.SetCode((short) (2000 + index));
        record.SetLabel(string.Format(ResourceStrings2.GetString(-923763049), (object) (index + 1)));
        records[index] = record;
      }
      return records;
    }

    private static void AddPages(GraphicGroup a, System.Collections.Generic.IEnumerable<NamedRecord4> b)
    {
      foreach (NamedRecord4 c in b)
      {
        // Records with null entries are skipped, so the group can have fewer children than there
        // are records.
        if (c.GetEntries() == null)
          continue;
        a.Add(GroupConverter.ConvertToGroup(c));
      }
    }
  }
