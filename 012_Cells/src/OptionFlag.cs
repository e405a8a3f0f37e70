/*
 * Field-only record that pairs a string name with an enabled bool.
 */
using System.Web;

internal sealed class OptionFlag
{
    internal string Name;

    internal bool Enabled;
}
