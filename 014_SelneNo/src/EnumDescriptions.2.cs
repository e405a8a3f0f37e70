/*
 * Uses reflection to look up the DescriptionAttribute text on an enum value's field, falling back
 * to the value's name.
 */
using System;
using System.ComponentModel;

[Label]
internal static class EnumDescriptions {
    public static string GetDescription(System.Enum value) {
        // For flag combinations and undefined values, ToString gives a comma list or a number that
        // matches no member, so null is returned.
        System.Reflection.MemberInfo[] members = value.GetType().GetMember(value.ToString());
        if (members.Length == 0) {
            return null;
        }
        object[] attributes = members[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
        if (attributes == null || attributes.Length == 0) {
            return null;
        }
        return ((System.ComponentModel.DescriptionAttribute)attributes[0]).Description;
    }
    public static string GetDescriptionOrName(System.Enum value) {
        return GetDescription(value) ?? value.ToString();
    }
}
