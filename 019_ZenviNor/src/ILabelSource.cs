/*
 * Supplies a single string label through one getter method, with no setter.
 */
#nullable disable
internal interface ILabelSource
{
  string GetLabel();
}
