/*
 * Converts Version values to and from string tokens. Read returns null for a null token, reports
 * any other non-string kind, and passes strings to ParseVersion. ParseVersion checks the first and
 * last characters before calling Version.TryParse. Write emits ToString or null, WriteValue writes
 * a version as a property name, and CreateSchema describes the value as a string.
 */
using System;

/// <summary>
/// Serializer and deserializer for <see cref="T:System.Version"/> values.
/// </summary>
internal sealed class VersionConverter : ValueSerializer<Version>
{
  /// <inheritdoc />
  public override Version Read(ref ValueReader d, Type e, SerializationContext x)
  {
    if (d.GetKind() == ValueKind.Null)
    {
      return null;
    }

    if (d.GetKind() != ValueKind.String)
    {
      ErrorReporter3.ReportUnexpectedKind(d.GetKind());
    }

    return ParseVersion(ref d);
  }

  private static Version ParseVersion(ref ValueReader d)
  {
    string text = d.GetString();
    // Text must begin and end with a digit, so "v1.2" is reported here; empty text skips this
    // check and fails in TryParse.
    if (!string.IsNullOrEmpty(text) && (!char.IsDigit(text[0]) || !char.IsDigit(text[text.Length - 1])))
    {
      ErrorReporter3.ReportInvalid(ValueKind8.Version);
    }

    // TryParse needs two to four numeric parts, so "7" fails while "7.5.50" parses.
    if (Version.TryParse(text, out Version result))
    {
      return result;
    }

    ErrorReporter3.ReportParseError((string)null);
    return null;
  }

  /// <inheritdoc />
  public override void Write(JsonWriter2 d, Version e, SerializationContext x)
  {
    if (e == null)
    {
      d.WriteNull();
    }
    else
    {
      d.WriteString(e.ToString());
    }
  }

  internal override Version ReadValue(ref ValueReader d, Type e, SerializationContext x)
  {
    // Unlike Read, this skips the null and kind checks and reads the token directly as a string.
    return ParseVersion(ref d);
  }

  internal override void WriteValue(JsonWriter2 d, Version e, SerializationContext x, bool y)
  {
    if (e == null)
    {
      // A null version cannot serve as a property name, so it is reported as invalid.
      ErrorReporter3.ReportInvalid("Version");
    }

    d.WritePropertyName(e.ToString());
  }

  internal override JsonSchema CreateSchema(SchemaContext d)
  {
    JsonSchema schema = new JsonSchema();
    schema.SetKind(SchemaKind.String);
    schema.SetDescription("GdPicture system");
    schema.SetExample("7.5.50");
    return schema;
  }
}
