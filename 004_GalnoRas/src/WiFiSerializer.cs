/*
 * Converts WiFi settings to and from text of the form WIFI:S:ssid;T:type;P:password;H:hidden; .
 * Serialize writes the four fields in a fixed order. Deserialize strips the prefix, splits on
 * semicolons and offers each part to every key, so fields may come in any order and unknown parts
 * are ignored.
 */
using System;
using GalnoRas.Signature.Domain.Extensions;

internal sealed partial class WiFiSerializer : FormattedTextBase, IDataSerializer
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly string Prefix;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly string Separator;

    static WiFiSerializer()
    {
        Prefix = "WIFI";
        Separator = ";";
    }

    public string Serialize(object data)
    {
        // Anything that is not a WiFi, null included, serializes to an empty string. Example: SSID
        // Home, type WPAEAP, password pw and not hidden gives WIFI:S:Home;T:WPA-EAP;P:pw;H:;.
        string result = string.Empty;
        WiFi wifi = data as WiFi;
        if (wifi != null)
        {
            string encryption = GetEncryptionName(wifi);
            string hidden = wifi.Hidden ? "hidden" : string.Empty;
            string separator = Separator;
            result = Prefix + ":S:" + wifi.SSID + separator + "T:" + encryption + separator + "P:" + wifi.Password + separator + "H:" + hidden + separator;
        }
        return result;
    }

    public T Deserialize<T>(string data) where T : class
    {
        // T needs a public parameterless constructor for Activator.CreateInstance. For a type
        // other than WiFi, or for data not starting with WIFI, the fresh default instance is
        // returned.
        T result = (T)Activator.CreateInstance(typeof(T));
        if ((object)result is WiFi)
        {
            WiFi wifi = (object)result as WiFi;
            if (!data.StartsWith(Prefix))
            {
                return result;
            }
            // Every occurrence of WIFI: is removed, not just the leading one, and the split uses a
            // literal semicolon matching Separator.
            string[] parts = data.Replace(Prefix + ":", string.Empty).Split(new char[] { ';' });
            string encryption = WiFiEncryptionType.None.ToString();
            string hidden = string.Empty;
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                if (!string.IsNullOrEmpty(part))
                {
                    // ExtractValue returns its default unless the part starts with that key, so
                    // each part changes at most the field whose key it begins with.
                    wifi.SSID = ExtractValue("S:", part, wifi.SSID);
                    encryption = ExtractValue("T:", part, encryption);
                    wifi.Encryption = ParseEncryption(encryption, wifi.Encryption);
                    wifi.Password = ExtractValue("P:", part, wifi.Password);
                    hidden = ExtractValue("H:", part, hidden);
                }
            }
            // A trimmed, lower-cased H: value of hidden or h sets Hidden to true; any other
            // non-empty value, such as true, sets it to false.
            if (!string.IsNullOrEmpty(hidden))
            {
                string hiddenValue = hidden.Trim().ToLower();
                wifi.Hidden = hiddenValue == "hidden" || hiddenValue == "h";
            }
            // Hidden is also set when the final part, trimmed and lower-cased, is exactly hidden
            // or h. Input ending in ; without an H: value leaves the default.
            if (parts.Length != 0 && !string.IsNullOrEmpty(parts[parts.Length - 1]))
            {
                string last = parts[parts.Length - 1].Trim().ToLower();
                wifi.Hidden = wifi.Hidden || last == "hidden" || last == "h";
            }
        }
        return result;
    }

    private string ExtractValue(string key, string text, string defaultValue)
    {
        string value = defaultValue;
        if (!string.IsNullOrEmpty(text))
        {
            string lowerKey = key.ToLower();
            // The prefix test ignores case and newlines, but the value is captured by ExtractData
            // using the key as given, followed by everything up to the next semicolon.
            if (text.ToLower().Replace("\n", string.Empty).StartsWith(lowerKey))
            {
                value = ExtractData(text, key + "(?<DATA>[^;]*)");
            }
        }
        return value;
    }

    private string GetEncryptionName(WiFi wifi)
    {
        WiFiEncryptionType encryption = wifi.Encryption;
        string name = encryption.ToString();
        if (wifi.Encryption == WiFiEncryptionType.WPAEAP)
        {
            name = "WPA-EAP";
        }
        return name;
    }
}
