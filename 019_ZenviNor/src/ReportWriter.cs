/// <summary>
/// Emits an XML document through an XmlEmitter. The header always comes first; the full report then
/// adds two size and orientation features and a feature chosen by a flag, and EndDocument always
/// comes last. The Start helpers each open an element and set one attribute, and leave the element
/// open, so every caller must close it with WriteEndElement.
/// </summary>
internal static class ReportWriter
{
  public static void WriteFullReport(XmlEmitter writer, FloatPoint size, bool flag)
  {
    ReportWriter.WriteHeader(writer);
    ReportWriter.WriteMediaSize(writer, size);
    ReportWriter.WriteFlagFeature(writer, flag);
    writer.EndDocument();
  }

  public static void WriteSimpleReport(XmlEmitter writer)
  {
    ReportWriter.WriteHeader(writer);
    writer.EndDocument();
  }

  private static void WriteHeader(XmlEmitter writer)
  {
    writer.StartDocument(ResourceStrings2.GetString(-922772327));
    writer.WriteAttribute(ResourceStrings2.GetString(-923391652), ResourceStrings2.GetString(-923326934));
    writer.WriteAttribute(ResourceStrings2.GetString(-922772365), ResourceStrings2.GetString(-922772413));
    writer.WriteAttribute(ResourceStrings2.GetString(-922808219), ResourceStrings2.GetString(-922808203));
    writer.WriteAttribute(ResourceStrings2.GetString(-922772462), ResourceStrings2.GetString(-922771998));
    writer.WriteAttribute(ResourceStrings2.GetString(-922772021), ResourceStrings2.GetString(-922772008));
    writer.WriteAttribute(ResourceStrings2.GetString(-922772147), ResourceStrings2.GetString(-922772131));
  }

  private static void WriteMediaSize(XmlEmitter writer, FloatPoint size)
  {
    // Sizes are written shorter side first: when X is greater than Y, num1 comes from Y and num2
    // from X, and the orientation option is chosen on the same test. Equal sides count as not
    // wider, so num1 comes from X.
    bool flag = size.GetX() > size.GetY();
    int num1 = flag ? UnitConverter3.PointsToMillimetersRounded(size.GetY()) : UnitConverter3.PointsToMillimetersRounded(size.GetX());
    int num2 = flag ? UnitConverter3.PointsToMillimetersRounded(size.GetX()) : UnitConverter3.PointsToMillimetersRounded(size.GetY());
    ReportWriter.StartFeature(writer, ResourceStrings2.GetString(-922771731));
    ReportWriter.StartOption(writer, PaperSizeLookup.GetPaperName(size));
    ReportWriter.StartScoredProperty(writer, ResourceStrings2.GetString(-922771771));
    ReportWriter.WriteValue(writer, ResourceStrings2.GetString(-922771748), num1.ToString());
    // Closes the first scored property. The value element inside it was already closed by
    // WriteValue.
    writer.WriteEndElement();
    ReportWriter.StartScoredProperty(writer, ResourceStrings2.GetString(-922771798));
    ReportWriter.WriteValue(writer, ResourceStrings2.GetString(-922771748), num2.ToString());
    writer.WriteEndElement();
    // These two calls close the option and then the feature opened above, so the second feature
    // becomes their sibling.
    writer.WriteEndElement();
    writer.WriteEndElement();
    ReportWriter.StartFeature(writer, ResourceStrings2.GetString(-922771840));
    XmlEmitter orientationWriter = writer;
    string orientation = !flag ? ResourceStrings2.GetString(-922771866) : ResourceStrings2.GetString(-922771853);
    ReportWriter.StartOption(orientationWriter, orientation);
    writer.WriteEndElement();
    writer.WriteEndElement();
  }

  private static void WriteFlagFeature(XmlEmitter writer, bool flag)
  {
    // The flag chooses which feature is written. The option inside it is the same either way.
    ReportWriter.StartFeature(writer, flag ? ResourceStrings2.GetString(-922771879) : ResourceStrings2.GetString(-922771889));
    ReportWriter.StartOption(writer, ResourceStrings2.GetString(-922771918));
    writer.WriteEndElement();
    writer.WriteEndElement();
  }

  private static void StartFeature(XmlEmitter writer, string name)
  {
    writer.WriteStartElement(ResourceStrings2.GetString(-922771955));
    writer.WriteAttribute(ResourceStrings2.GetString(-923301175), name);
  }

  private static void StartOption(XmlEmitter writer, string name)
  {
    writer.WriteStartElement(ResourceStrings2.GetString(-922771941));
    writer.WriteAttribute(ResourceStrings2.GetString(-923301175), name);
  }

  private static void StartScoredProperty(XmlEmitter writer, string name)
  {
    writer.WriteStartElement(ResourceStrings2.GetString(-922771478));
    writer.WriteAttribute(ResourceStrings2.GetString(-923301175), name);
  }

  /// <summary>
  /// Writes one complete element with a type attribute and a text body, and closes it, unlike the
  /// Start helpers.
  /// </summary>
  private static void WriteValue(XmlEmitter writer, string type, string value)
  {
    writer.WriteStartElement(ResourceStrings2.GetString(-922771519));
    writer.WriteAttribute(ResourceStrings2.GetString(-922807853), type);
    writer.WriteText(value);
    writer.WriteEndElement();
  }
}
