namespace GalnoRas.Editor.Words.FieldManagement
{
    /// <summary>
    /// A form field of a word-processing document, as the editor reads and edits it.
    /// </summary>
    public interface IFormField
    {
        string Name { get; }

        FormFieldType Type { get; }

        bool Readonly { get; set; }

        int LocaleId { get; set; }

        HelpText HelpText { get; set; }

        HelpText StatusText { get; set; }
    }
}
