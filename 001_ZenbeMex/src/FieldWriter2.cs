/*
 * Writes fields as elements through the writer obtained from the exporter when the visitor is
 * built. For each field character, OnFieldChar marks the field as entered in the exporter and
 * registered with the handler, then opens an element holding the rest of the field code. It adds
 * flags and hyperlink or form-field binary for a start, or end data for an end, then closes the
 * element and undoes the registration and entry in reverse order. OnHyperlink opens an element
 * that only EndField closes, so those two calls must come in pairs.
 */
using System.IO;
using ZenbeMex;

internal sealed class FieldWriter2 : FieldVisitor
{
    [ZenbeMex.XAttr.SPropCollectionItem]
    private readonly WordMlExporter exporter;

    private readonly FieldHandler fieldHandler;

    /// <summary>
    /// Captured once, so later writes from OnFieldChar go to the writer returned at construction.
    /// </summary>
    private readonly ElementWriter4 writer;

    internal FieldWriter2(WordMlExporter box, FieldHandler shapeDataStorage)
    {
      exporter = box;
      fieldHandler = shapeDataStorage;
      writer = exporter.GetSettings();
    }

    ///<inheritdoc/>
    protected override void OnHyperlink(string id, string mappedId, string shapeTypeId, string left, string top, bool link)
    {
      writer.StartElement(StringTable.GetString(1247378271));
      writer.WriteAttribute(StringTable.GetString(1247378249), id);
      writer.WriteAttribute(StringTable.GetString(1247378244), mappedId);
      writer.WriteAttribute(StringTable.GetString(1247378219), shapeTypeId);
      writer.WriteAttribute(StringTable.GetString(1247378212), left);
    }

    internal override void EndField()
    {
      exporter.GetSettings().CloseElement(StringTable.GetString(1247378271));
    }

    ///<inheritdoc/>
    protected override void OnFieldChar(ZenbeMex.Fields.FieldChar child, string restOfFieldCode)
    {
      // No try/finally surrounds the writes, so if one throws, Unregister and ExitField are not
      // reached.
      exporter.EnterField(child.GetFieldId());

      fieldHandler.Register(child.GetFieldId(), (IItemStore)child, false);

      writer.StartElementWithAttributes(StringTable.GetString(1247636142), new object[] { StringTable.GetString(1247636126), restOfFieldCode });
      // Attributes are written before WriteHyperlinkData starts a child element; for a field
      // start, hyperlink data and form-field data may both be written as two child elements with
      // the same name.
      if (child.NodeType == NodeType.FieldStart)
      {
        writer.WriteBoolAttribute(StringTable.GetString(1247636098), child.IsDirty);
        writer.WriteBoolAttribute(StringTable.GetString(1247636092), child.IsLocked);

        this.WriteHyperlinkData(child);
      }

      this.WriteFormFieldData(child);
      this.WriteFieldEndData(child);

      writer.EndElement();

      fieldHandler.Unregister(child.GetFieldId());
      exporter.ExitField(child.GetFieldId());
    }

    /// <summary>
    /// Writes the data of a form field to the stream.
    /// </summary>
    private void WriteFormFieldData(ZenbeMex.Fields.FieldChar child)
    {
      if (child.NodeType != NodeType.FieldStart)
        return;

      if (!FieldRules.IsFormInputField(child.FieldType))
        return;

      ZenbeMex.Fields.FormField formField = ((ZenbeMex.Fields.FieldStart)child).GetFormField();
      if (formField == null)
        return;

      if (formField.GetFormData() == null)
        return;

      writer.StartElement(StringTable.GetString(1247635580));
      MemoryStream textInputStream = FormFieldCodec.SerializeFormField(formField);
      writer.WriteBinary((Stream)textInputStream);
      writer.EndElement();
    }

    private void WriteFieldEndData(ZenbeMex.Fields.FieldChar child)
    {
      if (child.NodeType != NodeType.FieldEnd)
        return;

      ZenbeMex.Fields.FieldEnd fieldEnd = (ZenbeMex.Fields.FieldEnd)child;
      if (fieldEnd.GetEndData() == null)
        return;

      writer.WriteData(fieldEnd.GetEndData(), exporter.GetWarningCount());
    }

    /// <summary>
    /// Writes the hyperlink data of the field to the stream.
    /// </summary>
    private void WriteHyperlinkData(ZenbeMex.Fields.FieldChar child)
    {
      ZenbeMex.Fields.Field field = child.GetField();

      if (HyperlinkFieldData.IsHyperlinkCapable(child.FieldType) && HyperlinkFieldData.ShouldInsertHyperlink(field))
      {
        // This local shadows the writer field, which is why the element calls below use
        // this.writer.
        BinaryWriter writer = new BinaryWriter(new MemoryStream());
        HyperlinkFieldData.Write(writer, field);

        this.writer.StartElement(StringTable.GetString(1247635580));
        this.writer.WriteBinary(writer.BaseStream);
        this.writer.EndElement();
      }
    }
}
