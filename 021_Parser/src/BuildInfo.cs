/*
 * Captures two values once, at construction: a build-date string from the assembly's date
 * attribute and a three-part version of the parser assembly. The AppInfo overrides then return
 * these two values and two fixed resource strings.
 */
using System;
using System.Globalization;
using System.Text;

sealed class BuildInfo : AppInfo
{
    private readonly string buildDateText;

    private readonly string versionText;

    public BuildInfo()
    {
        DateTime buildDate = default;
        try
        {
            object[] customAttributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDateAttribute), false);
            object[] array = customAttributes;
            if (array == null || array.Length == 0)
            {
                // With no date attribute the date falls back to DateTime.MaxValue, formatted with
                // the same invariant-culture pattern a real date would get.
                buildDate = DateTime.MaxValue;
            }
            else
            {
                buildDate = ((AssemblyDateAttribute)array[0]).GetDate();
            }

            buildDateText = buildDate.ToString(ResourceStrings.GetString(844100515), CultureInfo.InvariantCulture);
            versionText = typeof(GalnoRas.Parser.Parser).Assembly.GetName().Version.ToString(3);
        }
        catch (Exception)
        {
            DateTime dateTime = DateTime.MaxValue;
            buildDateText = dateTime.ToString(ResourceStrings.GetString(844100515), CultureInfo.InvariantCulture);
            versionText = ResourceStrings.GetString(844095531);
        }
    }

    public override string Publisher()
    {
        return buildDateText;
    }

    public override string Version()
    {
        return ResourceStrings.GetString(844090752);
    }

    public override string ProductName()
    {
        return ResourceStrings.GetString(844095711);
    }

    public override string Edition()
    {
        return versionText;
    }
}
