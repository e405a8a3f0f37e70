/*
 * Turns HTML form controls into document form fields through the shared builder. Date and
 * plain-text inputs both become text inputs via Initialize and differ only in type. Lists build
 * one combo box and then add each option through AddValue. List overflow is reported through the
 * document's warning callback.
 */
namespace ZenbeMex
{
    using ZenbeMex.Fields;
    using System.Collections.Generic;

    internal sealed class XDocumentHandler : HtmlDocumentHandler
    {
        internal XDocumentHandler(DocumentBuilder builder, SParams @params) : base(builder, @params)
        {
        }

        protected override void DeliverDate(string name, bool isNameEmpty, string value, int size)
        {
            Initialize(name, value, isNameEmpty, size, TextFormFieldType.Date);
        }

        protected override void DeliverCheckBox(string name, bool isNameEmpty, bool @checked, bool defState)
        {
            Builder.InsertCheckBox(name, defState, HtmlUtils.GPt(Builder.Font.Size)).Enabled = !isNameEmpty;
        }

        protected override void DeliverPlainText(string name, string value, bool isNameEmpty, int size, string limit)
        {
            Initialize(name, value, isNameEmpty, size, TextFormFieldType.Regular);
        }

        protected override void DeliverList(string name, bool isNameEmpty, IEnumerable<IFormField> infos)
        {
            FormField comboBox = CreateComboBox(name);

            foreach (IFormField item in infos)
            {
                AddValue(comboBox, item.Value, item.Selected);
            }
        }

        private void Initialize(string name, string value, bool isNameEmpty, int size, TextFormFieldType type)
        {
            SetFont(Builder.Font, Builder.CurrentParagraph.ParagraphFormat);
            FormField formField = Builder.InsertTextInput(name, type, string.Empty, value, size);
            formField.Enabled = isNameEmpty;

            // A null or empty value leaves the field showing the default text-input result.
            if (string.IsNullOrEmpty(value))
            {
                formField.Result = FormField.DefaultTextInputResult;
            }
        }

        private FormField CreateComboBox(string name)
        {
            SetFont(Builder.Font, Builder.CurrentParagraph.ParagraphFormat);
            // The combo box needs one empty placeholder item to be inserted, so it is cleared
            // below and only the list's own options remain.
            FormField formField = Builder.InsertComboBox(name, new string[] { string.Empty }, 0);
            SetFont(formField.Font, Builder.CurrentParagraph.ParagraphFormat);
            formField.DropDownItems.Clear();
            formField.Enabled = true;

            return formField;
        }

        private void AddValue(FormField comboBox, string value, bool selected)
        {
            // At most 25 items are kept. Past that, a selected option overwrites slot 24 and the
            // displaced item is named in the warning, while an unselected option is dropped and
            // names itself. With 30 options and the 28th selected, slot 24 ends up holding the
            // 28th.
            if (comboBox.DropDownItems.Count < 25)
            {
                comboBox.DropDownItems.Add(value);
            }
            else
            {
                string str = value;
                if (selected)
                {
                    str = comboBox.DropDownItems[24];
                    comboBox.DropDownItems[24] = value;
                }

                Warning(WarningType.DataLoss, string.Format(StringResources.GetString(StringResources.MaxItemsInListReached), str));
            }

            if (selected)
            {
                // Past the cap, Count stays 25, so this selects index 24, the overwritten slot.
                comboBox.DropDownSelectedIndex = comboBox.DropDownItems.Count - 1;
            }
        }

        private void Warning(WarningType type, string description)
        {
            // With no callback set, the warning is dropped.
            if (Builder.Document.WarningCallback != null)
            {
                Builder.Document.WarningCallback.Warning(new WarningInfo(type, WarningSource.Html, description));
            }
        }
    }
}
