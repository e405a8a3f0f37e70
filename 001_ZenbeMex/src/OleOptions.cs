/*
 * Supplies property defaults through one shared map built in the static constructor. That map
 * starts as a copy of base PropertyDefaults, then four property ids are overridden with colour,
 * border-style and edit-flag values. Every instance names this map as its parent collection.
 */
#nullable disable
internal sealed class OleOptions : PropertyDefaults
{
  private static readonly OleOptions defaults;

  static OleOptions()
  {
    OleOptions.defaults = new OleOptions();
    PropertyDefaults baseDefaults = new PropertyDefaults();
    // Base values are copied first so that the four assignments below replace them.
    baseDefaults.CopyTo((PropertyMap) OleOptions.defaults, true);
    OleOptions.defaults[31005] = (object) ColorValue.FromValue(2147483653U);
    OleOptions.defaults[31000] = (object) ColorValue.FromValue(2147483656U);
    OleOptions.defaults[31055] = (object) BorderStyle3.Sunken;
    OleOptions.defaults[31010] = (object) (EditFlags.Reserved1 | EditFlags.Enabled | EditFlags.BackStyle | EditFlags.Reserved2 | EditFlags.IntegralHeight | EditFlags.WordWrap | EditFlags.SelectionMargin | EditFlags.AutoWordSelect | EditFlags.HideSelection);
  }

  public OleOptions()
  {
  }

  protected override PropertyMap GetParentCollection() => (PropertyMap) OleOptions.defaults;
}
