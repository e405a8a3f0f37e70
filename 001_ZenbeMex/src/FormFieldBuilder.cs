/*
 * Inserts HTML-sourced form fields through the document builder. Text and date fields share one
 * insertion path that applies the current font first. A checkbox is sized from the builder's font
 * size. A drop-down is created empty and then filled item by item up to a limit of 25. Items
 * dropped by that limit are reported as data-loss warnings, through the document's warning
 * callback when one is set.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class FormFieldBuilder : FormFieldBuilderBase
{
  internal FormFieldBuilder(ZenbeMex.DocumentBuilder builder, FormFieldContext context)
    : base(builder, context)
  {
  }

  protected override void AddDateField(string name, bool enabled, string defaultText, int maxLength)
  {
    // A date field goes through the same text-input path as a plain text field; only the field
    // type differs.
    this.InsertTextField(name, defaultText, enabled, maxLength, ZenbeMex.Fields.TextFormFieldType.Date);
  }

  protected override void AddCheckBox(string name, bool disabled, bool isDefault, bool isChecked)
  {
    // The checkbox size is the builder's current font size, rounded to a whole number.
    ZenbeMex.Fields.FormField checkBox = this.GetBuilder().InsertCheckBox(name, isChecked, MathUtil.RoundToInt(this.GetBuilder().Font.Size));
    // The incoming flag means disabled, so it is inverted to set Enabled.
    checkBox.Enabled = !disabled;
  }

  protected override void AddTextField(string name, string defaultText, bool enabled, int maxLength, string format)
  {
    this.InsertTextField(name, defaultText, enabled, maxLength, ZenbeMex.Fields.TextFormFieldType.Regular);
  }

  protected override void AddDropDown(string name, bool disabled, System.Collections.Generic.IEnumerable<LabelEntry> items)
  {
    ZenbeMex.Fields.FormField comboBox = this.InsertDropDown(name);
    foreach (LabelEntry item in items)
      this.AddDropDownItem(comboBox, item.GetPrimaryText(), item.GetIsFlagged());
  }

  private void InsertTextField(string name, string defaultText, bool enabled, int maxLength, ZenbeMex.Fields.TextFormFieldType type)
  {
    // The builder font is combined with the paragraph break font before insertion, so the new
    // field takes that formatting.
    this.GetFontFormatter().ApplyFont(this.GetBuilder().Font, this.GetBuilder().CurrentParagraph.GetBreakFont());
    ZenbeMex.Fields.FormField textInput = this.GetBuilder().InsertTextInput(name, type, string.Empty, defaultText, maxLength);
    textInput.Enabled = enabled;
    // The result is replaced with the default-text placeholder only when there is no default text.
    if (!StringHelper.IsNullOrEmpty(defaultText))
      return;
    textInput.GetField().Result = ZenbeMex.Fields.FormField.DefaultTextResult;
  }

  private ZenbeMex.Fields.FormField InsertDropDown(string name)
  {
    this.GetFontFormatter().ApplyFont(this.GetBuilder().Font, this.GetBuilder().CurrentParagraph.GetBreakFont());
    // The combo box has to be created with one empty entry selected at index 0. That entry is
    // removed by the Clear below, so only the items that are added afterwards remain.
    ZenbeMex.Fields.FormField comboBox = this.GetBuilder().InsertComboBox(name, new string[1]
    {
      string.Empty
    }, 0);
    this.GetFontFormatter().ApplyFont(comboBox.Font, this.GetBuilder().CurrentParagraph.GetBreakFont());
    comboBox.DropDownItems.Clear();
    comboBox.Enabled = true;
    return comboBox;
  }

  private void AddDropDownItem(ZenbeMex.Fields.FormField comboBox, string text, bool isSelected)
  {
    // At most 25 items are kept. An overflowing item that is not selected is dropped and named in
    // the warning. An overflowing item that is selected replaces slot 24, and the text it
    // displaces is named in the warning instead. Example: with 30 items where the 27th is
    // selected, slot 24 ends up holding the 27th item's text.
    if (comboBox.DropDownItems.Count < 25)
    {
      comboBox.DropDownItems.Add(text);
    }
    else
    {
      string droppedText = text;
      if (isSelected)
      {
        droppedText = comboBox.DropDownItems[24];
        comboBox.DropDownItems[24] = text;
      }
      this.Warn(WarningType.DataLoss, string.Format(StringTable.GetString(1247676449), (object) droppedText));
    }
    if (!isSelected)
      return;
    // Count minus 1 is the right index in both cases: after a plain append, and after the
    // replacement at slot 24, where the count stays at 25.
    comboBox.DropDownSelectedIndex = comboBox.DropDownItems.Count - 1;
  }

  private void Warn(WarningType type, string message)
  {
    // Without a callback, warnings are silently discarded.
    if (this.GetBuilder().Document.WarningCallback == null)
      return;
    this.GetBuilder().Document.WarningCallback.Warning(new WarningInfo(type, WarningSource.Html, message));
  }
}
