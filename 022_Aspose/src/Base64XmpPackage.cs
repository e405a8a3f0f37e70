/*
 * Keeps an XMP package under the "bpc" prefix whose string values are stored Base64-encoded.
 * Create fills a new package through the embedded resource host and three fixed entries, then
 * encodes every string value, and DecodeValues turns them back into plain ASCII text in place.
 * Every key is added through AddPrefixedValue, so each key starts with the four characters that
 * both converters drop with Substring(4). RemovePrefixedPackages removes every "bpc" package from
 * a packet.
 */
using Aspose.PSD.Xmp;
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class Base64XmpPackage : XmpPackage
{
    public Base64XmpPackage()
        : base("bpc", "bpc")
    {
    }

    public void AddPrefixedValue(string name, string value)
    {
        // Null and empty both become an empty string, so no null value reaches the package.
        if (string.IsNullOrEmpty(value)) value = "";
        AddValue("bpc:" + name, value);
    }

    public static void RemovePrefixedPackages(XmpPacketWrapper packet)
    {
        // The packages are copied into a new list first, because removing them while enumerating
        // packet.Packages would change the collection under the loop.
        List<XmpPackage> packages = new List<XmpPackage>(packet.Packages);
        foreach (XmpPackage package in packages)
        {
            if (package.Prefix == "bpc")
            {
                packet.RemovePackage(package);
            }
        }
    }

    public static Base64XmpPackage Create()
    {
        Base64XmpPackage newPackage = new Base64XmpPackage();
        EmbeddedResourceHost.GetHostInstance().Invoke(
            EmbeddedResourceHost.GetResourceStream(), "5Z^rb;c6Ia", new object[] { newPackage });

        newPackage.AddPrefixedValue("BlackPoint", "0, 0, 0");
        newPackage.AddPrefixedValue("WhitePoint", "3276, 3483, 3300");
        newPackage.AddPrefixedValue("ConvertToLab", "True");

        // This runs last, so the three fixed entries and any string entries added by the host call
        // are all stored encoded. For example, "True" becomes "VHJ1ZQ==".
        ConvertBpcToAscii(newPackage);
        return newPackage;
    }

    internal static void DecodeValues(Base64XmpPackage package)
    {
        // Entries are copied before the loop because each one is removed and added again. A value
        // that is not valid Base64 makes Convert.FromBase64String throw.
        List<KeyValuePair<string, object>> packages = new List<KeyValuePair<string, object>>(package);

        foreach (KeyValuePair<string, object> item in packages)
        {
            if (item.Value is string)
            {
                String key = item.Key.Substring(4); // Trimming "bpc:" prefix
                String value =
                    Encoding.ASCII.GetString(
                        Convert.FromBase64String((item.Value as string)));

                package.Remove(item.Key);
                package.AddPrefixedValue(key, value);
            }
        }
    }

    private static void ConvertBpcToAscii(Base64XmpPackage package)
    {
        List<KeyValuePair<string, object>> packages = new List<KeyValuePair<string, object>>(package);

        foreach (KeyValuePair<string, object> item in packages.ToArray())
        {
            if (item.Value is string)
            {
                String key = item.Key.Substring(4); // Trimming "bpc:" prefix
                String value =
                    Convert.ToBase64String(Encoding.ASCII.GetBytes((item.Value as string)));
                package.Remove(item.Key);
                package.AddPrefixedValue(key, value);
            }
        }
    }
}
