/*
 * Converts signature data values to and from strings. A serializer is chosen per type: a custom
 * attribute that implements IDataSerializer wins, then a fixed list of known types, with JSON as
 * the fallback. An encryption is likewise taken from an IDataEncryption attribute unless one is
 * passed in. SerializeValue serializes and then encodes, while the generic DecodeValue decodes and
 * then deserializes, the reverse order.
 */
using System;

internal static class SerializationHelper
{
    internal static GalnoRas.Signature.Domain.Extensions.IDataSerializer ResolveSerializer(object value)
    {
      return FindSerializer(value.GetType());
    }

    /// <summary>
    /// Attributes are read without inheritance (false), so a serializer attribute on a base class
    /// is not found for a subclass. SignatureMetaInfo subclasses still get JSON through the
    /// explicit check below.
    /// </summary>
    internal static GalnoRas.Signature.Domain.Extensions.IDataSerializer FindSerializer(System.Type type)
    {
      GalnoRas.Signature.Domain.Extensions.IDataSerializer serializer = null;
      foreach (object attribute in type.GetCustomAttributes(false))
      {
        serializer = attribute as GalnoRas.Signature.Domain.Extensions.IDataSerializer;
        if (serializer != null)
        {
          break;
        }
      }
      if (serializer == null)
      {
        if (type == typeof(GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo)
            || type.IsSubclassOf(typeof(GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo)))
        {
          serializer = new JsonDataSerializer();
        }
      }
      // The remaining checks match the exact type only, so a subclass of VCard, for example, falls
      // through to JSON.
      if (serializer == null && type == typeof(GalnoRas.Signature.Domain.Extensions.VCard))
      {
        serializer = new VCardSerializer();
      }
      if (serializer == null && type == typeof(GalnoRas.Signature.Domain.Extensions.MeCard))
      {
        serializer = new MeCardSerializer();
      }
      if (serializer == null && type == typeof(GalnoRas.Signature.Domain.Extensions.EPC))
      {
        serializer = new EpcDataSerializer();
      }
      if (serializer == null && type == typeof(GalnoRas.Signature.Domain.Extensions.Event))
      {
        serializer = new CalendarEventSerializer();
      }
      if (serializer == null && type == typeof(GalnoRas.Signature.Domain.Extensions.Email))
      {
        serializer = new EmailSerializer();
      }
      if (serializer == null && type == typeof(GalnoRas.Signature.Domain.Extensions.CryptoCurrencyTransfer))
      {
        serializer = new CryptoTransferSerializer();
      }
      if (serializer == null && type == typeof(GalnoRas.Signature.Domain.Extensions.WiFi))
      {
        serializer = new WiFiSerializer();
      }
      if (serializer == null && type == typeof(GalnoRas.Signature.Domain.Extensions.SMS))
      {
        serializer = new SmsDataSerializer();
      }
      // Because of this fallback, FindSerializer never returns null.
      if (serializer == null)
      {
        serializer = new JsonDataSerializer();
      }
      return serializer;
    }

    internal static string SerializeValue(object value, GalnoRas.Signature.Domain.Extensions.IDataEncryption encryption)
    {
      // A null value gives an empty string, and no encryption is applied to it.
      string result = string.Empty;
      if (value != null)
      {
        // Primitives and strings keep their ToString text; for example, 42 becomes "42". Other
        // objects have this text replaced by their serializer's output.
        result = value.ToString();
        if (!IsPlainObject(value))
        {
          GalnoRas.Signature.Domain.Extensions.IDataSerializer serializer = ResolveSerializer(value);
          if (serializer != null)
          {
            result = serializer.Serialize(value);
          }
        }
        // An encryption passed in takes priority. Otherwise one is looked up on the value's
        // runtime type.
        GalnoRas.Signature.Domain.Extensions.IDataEncryption usedEncryption = encryption;
        if (usedEncryption == null)
        {
          usedEncryption = ResolveEncryption(value);
        }
        if (usedEncryption != null)
        {
          result = usedEncryption.Encode(result);
        }
      }
      return result;
    }

    internal static bool IsPlainObject(object value)
    {
      // Null counts as plain, but SerializeValue never calls this with null.
      bool result = true;
      if (value != null)
      {
        result = IsPrimitiveType(value.GetType());
      }
      return result;
    }

    internal static bool IsPrimitiveType(System.Type type)
    {
      // IsPrimitive covers types such as int, bool, char and double but not decimal or DateTime,
      // so those go through a serializer.
      if (type.IsPrimitive)
      {
        return true;
      }
      return type.Equals(typeof(string));
    }

    internal static string DecodeValue(string value, GalnoRas.Signature.Domain.Extensions.IDataEncryption encryption)
    {
      // Without an encryption the text is returned unchanged. Unlike the generic overload, no
      // attribute lookup happens here.
      string result = value;
      if (encryption != null)
      {
        result = encryption.Encode(result);
      }
      return result;
    }

    internal static T DecodeValue<T>(string value, GalnoRas.Signature.Domain.Extensions.IDataEncryption encryption) where T : class
    {
      T result = null;
      // A null or empty string gives null without any decoding.
      if (!string.IsNullOrEmpty(value))
      {
        System.Type type = typeof(T);
        string text = value;
        GalnoRas.Signature.Domain.Extensions.IDataEncryption usedEncryption = encryption;
        if (usedEncryption == null)
        {
          // The encryption is looked up on the target type T, which mirrors the lookup on the
          // runtime type that SerializeValue does.
          usedEncryption = FindEncryption(type);
        }
        if (usedEncryption != null)
        {
          text = usedEncryption.Decode(text);
        }
        // Strings are converted directly, and any other class type is handed to the serializer
        // found for it.
        if (type == typeof(string) || type == typeof(string))
        {
          result = System.Convert.ChangeType(text, typeof(T)) as T;
        }
        else
        {
          GalnoRas.Signature.Domain.Extensions.IDataSerializer serializer = FindSerializer(type);
          if (serializer != null)
          {
            result = serializer.Deserialize<T>(text);
          }
        }
      }
      return result;
    }

    internal static GalnoRas.Signature.Domain.Extensions.IDataEncryption ResolveEncryption(object value)
    {
      return FindEncryption(value.GetType());
    }

    /// <summary>
    /// Returns the first attribute that implements IDataEncryption, ignoring inherited attributes,
    /// or null if there is none.
    /// </summary>
    internal static GalnoRas.Signature.Domain.Extensions.IDataEncryption FindEncryption(System.Type type)
    {
      GalnoRas.Signature.Domain.Extensions.IDataEncryption encryption = null;
      foreach (object attribute in type.GetCustomAttributes(false))
      {
        if (attribute is GalnoRas.Signature.Domain.Extensions.IDataEncryption)
        {
          encryption = attribute as GalnoRas.Signature.Domain.Extensions.IDataEncryption;
          break;
        }
      }
      return encryption;
    }
}
