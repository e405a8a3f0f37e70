/*
 * Pairs fractions with colors in parallel arrays. The constructor checks that the arrays match in
 * length, hold at least two entries and keep every fraction within 0 to 1. It then pads the ends
 * so the fractions run from 0 to 1.
 */
using System;

internal sealed class uFs {
 private readonly float[] fractions;
 private readonly global::System.Drawing.Color[] colors;
 public uFs(float[] fractions, global::System.Drawing.Color[] colors) {
  if (fractions == null)
   throw new ArgumentNullException(YFP.O(-744941218));
  if (colors == null)
   throw new ArgumentNullException(YFP.O(-744941253));
  if (fractions.Length != colors.Length)
   throw new global::System.ArgumentException(YFP.O(-744941307));
  if (colors.Length < 2)
   throw new global::System.ArgumentException(YFP.O(-744939819));
  foreach (float fraction in fractions) {
   if (fraction < 0f || fraction > 1f)
    throw new global::System.ArgumentException(YFP.O(-744939841) + fraction.ToString());
  }
  // Take fractions 0.25 and 0.75 with colors red and blue: both ends are added. The fractions
  // become 0, 0.25, 0.75, 1 and the colors red, red, blue, blue, because offset 1 copies the input
  // one slot to the right.
  bool addStart = false, addEnd = false;
  int count = fractions.Length, offset = 0;
  if (fractions[0] != 0f)
  {
   addStart = true;
   count++;
   offset++;
  }
  if (fractions[fractions.Length - 1] != 1f)
  {
   addEnd = true;
   count++;
  }
  this.fractions = new float[count];
  Array.Copy(fractions, 0, this.fractions, offset, fractions.Length);
  this.colors = new global::System.Drawing.Color[count];
  Array.Copy(colors, 0, this.colors, offset, colors.Length);
  if (addStart)
  {
   this.fractions[0] = 0f;
   this.colors[0] = colors[0];
  }
  if (addEnd)
  {
   this.fractions[count - 1] = 1f;
   this.colors[count - 1] = colors[colors.Length - 1];
  }
 }
 public float[] c() {
  return this.fractions;
 }
 public global::System.Drawing.Color[] t() {
  return this.colors;
 }
 public int[] n() {
  // Converts each stored color with Color.ToArgb and keeps their order.
  int[] argb = new int[this.t().Length];
  for (int i = 0; i < argb.Length; ++i)
   argb[i] = this.t()[i].ToArgb();
  return argb;
 }
}
