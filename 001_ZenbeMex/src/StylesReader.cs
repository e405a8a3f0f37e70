/*
 * Finds one named document part, reads it as XML and hands each child element to UC7, GC7, wCY or
 * CC7 according to its name, passing any other element to TUbiFb. When the part is missing,
 * nothing is read. After the loop, if reader.TK().U() is an lC7, its list is applied to styles,
 * and reader.IK().b() runs last.
 */
using System;

using ZenbeMex;

using ZenbeMex.Lists;

using System.Collections.Generic;




internal static class StylesReader

{

    internal static void Read(

      OCZ reader)

    {

      reader.AK(false);

      

      zC5 part = reader.NK().t(new string[] { YFP.O(-746565666) });

      // A missing part returns before reader.MK or reader.IK().b() is called.
      if (part == null)

        return;

      

      bCZ xmlReader = new bCZ(part.b());

      reader.MK(xmlReader);

      OCZ.nK(reader, YFP.O(-746085060));

      while (xmlReader.t(YFP.O(-746085060)))

      {

        string str = xmlReader.s();

        if (str == YFP.O(-746565730))

          UC7.d(reader, null);

        else if (str == YFP.O(-746389955))

          GC7.d(reader);

        else if (str == YFP.O(-746565721))

          wCY.d(reader, null);

        else if (str == YFP.O(-746090596))

          CC7.d(reader);

        else

          xmlReader.TUbiFb();

      }

      

      lC7 date = reader.TK().U() as lC7;

      if (date != null)

        ResetListStyles(reader, date);

      reader.IK().b();

    }



    /// <summary>
    /// Works in two passes. The first sets the list id and the level's Q() on each style whose
    /// level index names a numbered level, recording its B3() key. The second zeroes both values on
    /// those styles in reader.eK() whose b3() matches a recorded key.
    /// </summary>
    private static  void ResetListStyles(

      OCZ reader,

      lC7 source)

    {

      List list = source.n();

      

      Kg<int> styleKeys = new Kg<int>();

      int levelIndex;

      foreach (ZenbeMex.Style style in reader.TK().p())

      {

        levelIndex = (int) style.i3().Z3();

        // Styles whose index is past the end of ListLevels, or whose level has NumberStyle.None,
        // are left unchanged and are not recorded.
        if (levelIndex < list.ListLevels.Count)

        {

          ListLevel listLevel = list.ListLevels[levelIndex];

          if (listLevel.NumberStyle != NumberStyle.None)

          {

            style.i3().a(list.ListId);

            style.i3().Q(listLevel.Q());

            styleKeys.OgiFd(style.B3());

          }

        }

      }

      if (styleKeys.OgiFn() == 0)

        return;

      

      foreach (ZenbeMex.Style style in reader.eK().Styles)

      {

        if (styleKeys.OgiFv(style.b3()))

        {

          style.i3().a(0);

          style.i3().Q(0);

        }

      }

    }

}
