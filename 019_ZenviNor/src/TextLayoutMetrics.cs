/*
 * Holds adjustable text layout ratios and static helpers for scale, bounds and alignment.
 * SplitCaseWords applies caps styles by splitting text into font and string pairs, and sizes small
 * caps with the instance's scale factor.
 */
using System;

[StringValue]
internal sealed class TextLayoutMetrics
  {
    private float textHeightRatio = (float) 0.583;
    private float textWidthRatio = (float) 0.333;
    private float spacingRatio = (float) 0.583;
    private float offsetRatio = (float) 0.333;
    private float scaleFactor = (float) 0.7;
    /// <summary>
    /// Carriage return and the 0x03 control character are trimmed before SplitCaseWords decides
    /// whether the text is blank.
    /// </summary>
    private static char[] lineBreakChars = new char[2]
    {
      '\r',
      '\x0003'
    };

    public static char[] GetLineBreakChars() => TextLayoutMetrics.lineBreakChars;

    public float GetTextHeightRatio() => this.textHeightRatio;

    public void SetTextHeightRatio(float a) => this.textHeightRatio = a;

    public float GetTextWidthRatio() => this.textWidthRatio;

    public void SetTextWidthRatio(float a) => this.textWidthRatio = a;

    public float GetSpacingRatio() => this.spacingRatio;

    public void SetSpacingRatio(float a) => this.spacingRatio = a;

    public float GetOffsetRatio() => this.offsetRatio;

    public void SetOffsetRatio(float a) => this.offsetRatio = a;

    public float GetScaleFactor() => this.scaleFactor;

    public void SetScaleFactor(float a) => this.scaleFactor = a;

    public static float ComputeScale(double[] a)
    {
      return a == null ? 1f : System.Math.Abs(TextLayoutMetrics.GetScaleVector(a).Y);
    }

    /// <summary>
    /// Splits the determinant of the four values over the length of the first pair, or of the
    /// second pair when the first is near zero. For [2, 0, 0, 3] the determinant is 6, X = 2 and Y
    /// = 3. If both pairs are near zero, the result is (0, 0).
    /// </summary>
    private static ZenviNor.PointF GetScaleVector(double[] a)
    {
      double num1 = a[0];
      double num2 = a[1];
      double num3 = a[2];
      double num4 = a[3];
      double num5 = num1 * num4 - num2 * num3;
      ZenviNor.PointF pointF = new ZenviNor.PointF();
      if (System.Math.Abs(num1) > 0.0001 || System.Math.Abs(num2) > 0.0001)
      {
        double num6 = System.Math.Sqrt(num1 * num1 + num2 * num2);
        pointF.X = (float) num6;
        pointF.Y = (float) (num5 / num6);
      }
      else if (System.Math.Abs(num3) > 0.0001 || System.Math.Abs(num4) > 0.0001)
      {
        double num7 = System.Math.Sqrt(num3 * num3 + num4 * num4);
        pointF.X = (float) (num5 / num7);
        pointF.Y = (float) num7;
      }
      return new ZenviNor.PointF(System.Math.Abs(pointF.X), System.Math.Abs(pointF.Y));
    }

    public static ZenviNor.Rectangle GetBounds(RasterCanvas a)
    {
      DualStrokeGroup strokeGroup = new DualStrokeGroup(a, 0);
      TileWriter2.WriteTiles(a.__n18bb25ccec122b23cebc0db1(), strokeGroup, (IContentSource) null);
      int num1 = 0;
      int num2 = 0;
      int width;
      int height;
      // A finished stroke group gives inclusive corners, e.g. SecondarySecond 5 and PrimarySecond
      // 14 give x 5 and width 10. Otherwise the rectangle spans the full size returned by
      // __n18bb25ccec122b23cebc0db1.
      if (strokeGroup.CanFinish())
      {
        num1 = strokeGroup.GetSecondarySecond();
        num2 = strokeGroup.GetSecondaryFirst();
        width = strokeGroup.GetPrimarySecond() - strokeGroup.GetSecondarySecond();
        height = strokeGroup.GetPrimaryFirst() - strokeGroup.GetSecondaryFirst();
      }
      else
      {
        width = a.__n18bb25ccec122b23cebc0db1().Width - 1;
        height = a.__n18bb25ccec122b23cebc0db1().Height - 1;
      }
      return new ZenviNor.Rectangle(num1, num2, width + 1, height + 1);
    }

    public static float GetFontScale(TextLabel a)
    {
      float num = 1f;
      // Italic alone scales by 1.3 and italic with bold by 1.3 x 1.05 = 1.365; bold without italic
      // stays at 1.
      if (a.GetStyle().IsItalic())
      {
        num *= (float) 1.3;
        if (a.GetStyle().IsBold())
          num *= (float) 1.05;
      }
      return num;
    }

    public static AlignmentKind4 ToAlignment(int a)
    {
      AlignmentKind4 alignment;
      // Codes 1 and 2 choose Far and Center; every other value, including 0 and negatives, gives
      // Near.
      switch (a)
      {
        case 1:
          alignment = AlignmentKind4.Far;
          break;
        case 2:
          alignment = AlignmentKind4.Center;
          break;
        default:
          alignment = AlignmentKind4.Near;
          break;
      }
      return alignment;
    }

    public Pair5<FontSpec, string>[] SplitCaseWords(CapsKind a, FontSpec b, string c)
    {
      System.Collections.Generic.List<Pair5<FontSpec, string>> tupleList = new System.Collections.Generic.List<Pair5<FontSpec, string>>();
      // Blank text after trimming is returned unchanged whatever the caps kind. Caps kinds other
      // than the three handled give an empty array.
      if (a == CapsKind.None || string.IsNullOrEmpty(c.Trim(TextLayoutMetrics.GetLineBreakChars())))
        tupleList.Add(new Pair5<FontSpec, string>(b, c));
      else if (a == CapsKind.AllCaps)
        tupleList.Add(new Pair5<FontSpec, string>(b, c.ToUpperInvariant()));
      else if (a == CapsKind.SmallCaps)
      {
        // Small caps use the size times the scale factor rounded to a whole number, e.g. 12 x 0.7
        // = 8.4 gives 8.
        float size = (float) System.Math.Round((double) (b.GetSize() * this.GetScaleFactor()), 0);
        FontSpec font = new FontSpec(b.GetName(), size, b.GetFontStyle(), b.GetUnit(), b.GetRendering());
        string text = string.Empty;
        // Runs are split by whether characters are lowercase. Digits, spaces and punctuation count
        // as not lowercase and stay in the original font.
        bool flag = char.IsLower(c[0]);
        for (int index = 0; index < c.Length; ++index)
        {
          string str = c[index].ToString();
          bool isLower = char.IsLower(str, 0);
          if (isLower && flag)
            text += str;
          else if (!isLower && !flag)
            text += str;
          else if (isLower)
          {
            tupleList.Add(new Pair5<FontSpec, string>(b, text));
            text = str;
            flag = true;
          }
          else
          {
            // A finished lowercase run is emitted uppercased in the smaller font, and the
            // character that ended it starts the next run.
            tupleList.Add(new Pair5<FontSpec, string>(font, text.ToUpperInvariant()));
            text = str;
            flag = false;
          }
        }
        // The last run follows the same rule after the loop, so "Hello" gives ("H", original font)
        // then ("ELLO", small font).
        if (flag)
          tupleList.Add(new Pair5<FontSpec, string>(font, text.ToUpperInvariant()));
        else
          tupleList.Add(new Pair5<FontSpec, string>(b, text));
      }
      return tupleList.ToArray();
    }
  }
