/*
 * Converts MeCard objects to and from a MECARD text string. Serialize writes a MECARD: prefix
 * followed by one tagged field per card property through FormatWithArguments. Deserialize fills a
 * new instance by pulling each tag's value out with a pattern that stops at the next semicolon.
 * The address is written as one space-separated ADR field and read back by splitting on spaces.
 */
using System;
using GalnoRas.Signature.Domain.Extensions;

internal sealed class MeCardSerializer : FormattedTextBase, IDataSerializer
{
    internal static readonly string ListSeparator = ";";
    internal static readonly string DateFormat = "yyyyMMdd";

    public MeCardSerializer() : base(ListSeparator)
    {
    }

    public string Serialize(object obj)
    {
        // Anything that is not a MeCard, including null, serializes to an empty string.
        string result = String.Empty;

        MeCard card = obj as MeCard;
        if (card != null)
        {
            string value = $"MECARD:";

            value += FormatWithArguments("N:{0}", new object[] { card.Name });
            value += FormatWithArguments("SOUND:{0}", new object[] { card.Reading });
            value += FormatWithArguments("TEL:{0}", new object[] { card.Phone });
            value += FormatWithArguments("TEL-AV:{0}", new object[] { card.AltPhone });
            value += FormatWithArguments("EMAIL:{0}", new object[] { card.Email });
            value += FormatWithArguments("NOTE:{0}", new object[] { card.Note });

            // BDAY is written only when the birthday has a value, as yyyyMMdd in the invariant
            // culture.
            if (card.BirthDay.HasValue)
            {
                value += FormatWithArguments("BDAY:{0}", new object[] { card.BirthDay.Value.ToString(DateFormat, System.Globalization.CultureInfo.InvariantCulture) });
            }

            value += SerializeAddress(card.Address);

            value += FormatWithArguments("URL:{0}", new object[] { card.Url });
            value += FormatWithArguments("NICKNAME:{0}", new object[] { card.Nickname });

            result = value;
        }

        return result;
    }

    public T Deserialize<T>(string serializedData) where T : class
    {
        // T needs a public parameterless constructor. A T that is not a MeCard is returned as
        // created, with no fields set.
        var instance = (T)Activator.CreateInstance(typeof(T));
        var card = instance as MeCard;
        
        if (card != null)
        {
            card.Name = ExtractData(serializedData, "N:(?<DATA>[^;]*)");
            card.Reading = ExtractData(serializedData, "SOUND:(?<DATA>[^;]*)");
            card.Phone = ExtractData(serializedData, "TEL:(?<DATA>[^;]*)");
            card.AltPhone = ExtractData(serializedData, "TEL-AV:(?<DATA>[^;]*)");
            card.Email = ExtractData(serializedData, "EMAIL:(?<DATA>[^;]*)");
            card.Note = ExtractData(serializedData, "NOTE:(?<DATA>[^;]*)");

            var birthDay = ExtractData(serializedData, "BDAY:(?<DATA>[^;]*)");
            if (!string.IsNullOrEmpty(birthDay)) 
            {
                DateTime dateTime;
                // A birthday that is not exactly in yyyyMMdd form is ignored, and the property
                // keeps its constructed value.
                if (DateTime.TryParseExact(birthDay, DateFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateTime))
                    card.BirthDay = dateTime;
            }
            

            card.Address = DeserializeAddress(serializedData);
            card.Email = ExtractData(serializedData, "EMAIL:(?<DATA>[^;]*)");
            card.Url = ExtractData(serializedData, "URL:(?<DATA>[^;]*)");
            card.Nickname = ExtractData(serializedData, "NICKNAME:(?<DATA>[^;]*)");
        }
        return instance;
    }

    private string SerializeAddress(Address address)
    {
        string serializedAddress = String.Empty;
        if (address != null)
        {
            // Empty address parts leave runs of spaces, which the loop collapses until the length
            // stops changing; Replace does not touch overlapping pairs, so one pass can leave
            // doubles. With Street Main, empty City and State, ZIP 12345 and Country US, 'Main
            // 12345' becomes 'Main  12345' and then 'Main 12345'.
            serializedAddress = FormatWithArguments("ADR: {0} {1} {2} {3} {4};", new object[] { address.Street, address.City, address.State, address.ZIP, address.Country });
            int length = 0;
            while (length != serializedAddress.Length)
            {
                length = serializedAddress.Length;
                serializedAddress = serializedAddress.Replace("  ", " ");
            }
        }
        return serializedAddress;
    }

    private string SafeGetAt(string[] arr, int index)
    {
        string result = string.Empty;
        if (arr.Length > index)
        {
            result = arr[index];
        }
        return result;
    }

    private Address DeserializeAddress(string data)
    {
        Address address = null;
        var adr = ExtractData(data, "ADR:(?<DATA>[^;]*)");
        // Trimming drops the space written after ADR:, so the first split element is the street.
        adr = adr.Trim();
        if (!string.IsNullOrEmpty(adr))
        {
            // Parts are assigned by position, so fewer than five words leave the later fields
            // empty through SafeGetAt.
            var arr = adr.Split(' ');
            if (arr.Length > 0)
            {
                address = new Address()
                {
                    Street = SafeGetAt(arr, 0),
                    City = SafeGetAt(arr, 1),
                    State = SafeGetAt(arr, 2),
                    ZIP = SafeGetAt(arr, 3),
                    Country = SafeGetAt(arr, 4),
                };
            }
        }
        return address;
    }
}
