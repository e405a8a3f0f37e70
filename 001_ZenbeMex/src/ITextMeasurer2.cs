/*
 * Measures a string's width and returns it as a double.
 */
#nullable disable
internal interface ITextMeasurer2
{
  double MeasureWidth(string text);
}
