/*
 * Captures the calling thread's current culture once at type initialization, alongside a second
 * culture built from a table string.
 */
using System.Globalization;
using System.Threading;

internal static class CultureHolder
{
    private static readonly CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
    private static readonly CultureInfo formatCulture = new CultureInfo(StringTable.szd(1625701638));
}
