using System;
using System.ComponentModel;

/// <summary>
/// Provides implicit way of accessing description of enumeration
/// </summary>
[Tag]
internal static class EnumDescriptions
{
    /// <summary>
    /// Getting description for enumeration
    /// </summary>
    /// <param name="enumVal">Enum value for wich method get description attribute value</param>
    /// <returns>Returns string description if it contains in the code or null else way</returns>
    public static string GetDescription(System.Enum enumVal)
    {
        var attributeType = typeof(DescriptionAttribute);
        // Only a single defined member has a matching field. For other values GetMember returns an
        // empty array and null is returned. Inherited attributes are ignored, and only the first
        // DescriptionAttribute is used.
        var members = enumVal.GetType().GetMember(enumVal.ToString());
        if (members.Length == 0)
        {
            return null;
        }

        object[] attributesList = members[0].GetCustomAttributes(attributeType, false);
        if (attributesList == null || attributesList.Length == 0)
        {
            return null;
        }

        return ((DescriptionAttribute)attributesList[0]).Description;
    }

    /// <summary>
    /// Gets enumference description or if it's not exists, returnes string value of that element
    /// </summary>
    /// <param name="enumVal">Provided enumeration element</param>
    /// <returns>String description</returns>
    public static string GetDescriptionOrName(System.Enum enumVal)
    {
        var ret = GetDescription(enumVal);
        if (ret == null)
        {
            // Falls back to the value's name when no description is attached.
            ret = enumVal.ToString();
        }

        return ret;
    }
}
