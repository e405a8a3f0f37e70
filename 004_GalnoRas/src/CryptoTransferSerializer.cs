/*
 * Converts a CryptoCurrencyTransfer to and from a string of the form
 * "type:address?amount=…&message=…". Serialize returns an empty string for any other object.
 * Deserialize creates T with its parameterless constructor. It fills the object only when T is
 * CryptoCurrencyTransfer and the pattern matches the source string.
 */
using System;
using System.Text.RegularExpressions;
using GalnoRas.Signature.Domain.Extensions;

internal sealed class CryptoTransferSerializer : IDataSerializer
{
    public string Serialize(object data)
    {
        string result = string.Empty;
        if (data is CryptoCurrencyTransfer cryptoCurrencyTransfer)
        {
            // A known type is written as its lowercase enum name; Custom writes CustomType exactly
            // as stored.
            string text = ((cryptoCurrencyTransfer.Type != CryptoCurrencyType.Custom) ? cryptoCurrencyTransfer.Type.ToString().ToLower() : cryptoCurrencyTransfer.CustomType);
            result = $"{text}:{cryptoCurrencyTransfer.Address}?amount={cryptoCurrencyTransfer.Amount}&message={cryptoCurrencyTransfer.Message}";
        }

        return result;
    }

    public T Deserialize<T>(string source) where T : class
    {
        // Activator.CreateInstance needs a public parameterless constructor on T and throws if
        // there is none. When the pattern does not match, T is returned with its default values.
        T val = (T)Activator.CreateInstance(typeof(T));
        if (val is CryptoCurrencyTransfer cryptoCurrencyTransfer)
        {
            Match match = new Regex("(?<TYPE>[\\w\\d0-9]*):(?<ADDR>[\\w\\d0-9\\s-!@#^&*(%)]*)\\?amount=(?<AMNT>[\\d.,\\s]*)&message=(?<MSSG>[\\w\\s0-9\\s-!@#^&*(%)]*)").Match(source);
            if (match.Success)
            {
                string value = match.Groups["TYPE"].Value;
                string value2 = match.Groups["ADDR"].Value;
                string value3 = match.Groups["AMNT"].Value;
                string value4 = match.Groups["MSSG"].Value;
                // The type is matched against the enum names without regard to case. An unknown or
                // empty name falls back to Custom, with CustomType set to the lowercased text.
                // Example: "foo:abc?amount=1.5&message=hi" gives Custom, CustomType "foo", Address
                // "abc", Message "hi", and Amount 1.5 where the current culture uses "." as the
                // decimal separator.
                CryptoCurrencyType type = CryptoCurrencyType.Custom;
                string text = value;
                if (!string.IsNullOrEmpty(text))
                {
                    text = text.ToLower();
                    foreach (CryptoCurrencyType currencyType in Enum.GetValues(typeof(CryptoCurrencyType)))
                    {
                        if (currencyType.ToString().ToLower() == text)
                        {
                            type = currencyType;
                            break;
                        }
                    }
                }

                cryptoCurrencyTransfer.Type = type;
                if (type == CryptoCurrencyType.Custom)
                {
                    cryptoCurrencyTransfer.CustomType = text;
                }

                cryptoCurrencyTransfer.Address = value2;
                // The amount is reset to zero first, so an amount that cannot be parsed leaves
                // zero instead of throwing.
                cryptoCurrencyTransfer.Amount = decimal.Zero;
                cryptoCurrencyTransfer.Message = value4;
                if (decimal.TryParse(value3, out var result))
                {
                    cryptoCurrencyTransfer.Amount = result;
                }
            }
        }

        return val;
    }
}
