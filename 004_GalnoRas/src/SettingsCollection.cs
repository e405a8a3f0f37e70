/*
 * Read-only list of settings filled from constructor arguments, skipping nulls, with lookup of the
 * single entry of a given type.
 */
using System;
using GalnoRas.Watermark.Common;

internal sealed class SettingsCollection : ReadOnlyListBase<SettingsBase>
{
    public SettingsCollection(params SettingsBase[] settings)
    {
        foreach (SettingsBase val in settings)
        {
            if (val != null)
            {
                GetItems().Add(val);
            }
        }
    }

    /// <summary>
    /// Returns null if no entry is a T and throws ArgumentException if two are, counting subclasses
    /// of T.
    /// </summary>
    internal T GetSetting<T>() where T : class, SettingsBase
    {
        T result = null;
        foreach (SettingsBase item in GetItems())
        {
            T setting = item as T;
            if (setting == null)
            {
                continue;
            }

            if (result != null)
            {
                throw new ArgumentException("Duplicate settings.");
            }

            result = setting;
        }

        return result;
    }
}
