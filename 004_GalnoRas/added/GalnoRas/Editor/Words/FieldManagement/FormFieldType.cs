namespace GalnoRas.Editor.Words.FieldManagement
{
    /// <summary>
    /// The kinds of form fields a word-processing document holds.
    /// </summary>
    public enum FormFieldType
    {
        Text,

        Number,

        Date,

        CurrentDate,

        CurrentTime,

        CheckBox,

        DropDown
    }
}
