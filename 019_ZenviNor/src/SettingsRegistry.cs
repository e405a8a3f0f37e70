/*
 * Keeps a Hashtable of named entries that each constructor seeds with null values under a shared
 * list of default names, plus a tolerance and three scale values.
 */
using System.Collections;

internal class SettingsRegistry
{
  /// <summary>
  /// Static and shared by every instance: SetDefaultNames changes the seed keys only for registries
  /// constructed afterwards.
  /// </summary>
  private static ArrayList defaultNames = new ArrayList((ICollection) new string[3]
  {
    ResourceStrings2.GetString(-923316577),
    ResourceStrings2.GetString(-922768477),
    ResourceStrings2.GetString(-923310864)
  });
  private Hashtable entries = new Hashtable();
  private float tolerance;
  internal float scaleX;
  internal float scaleY;
  internal float scaleZ;

  public SettingsRegistry()
  {
    // Hashtable.Add throws on a duplicate or null key, so a default name list with repeats or
    // nulls makes construction fail.
    foreach (string str in SettingsRegistry.GetDefaultNames())
      this.GetEntries().Add((object) str, (object) null);
  }

  public static ArrayList GetDefaultNames() => SettingsRegistry.defaultNames;

  public static void SetDefaultNames(ArrayList value) => SettingsRegistry.defaultNames = value;

  public Hashtable GetEntries() => this.entries;

  public void SetEntries(Hashtable value) => this.entries = value;

  public float GetTolerance() => this.tolerance;

  public void SetTolerance(float value) => this.tolerance = value;
}
