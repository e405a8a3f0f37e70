namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// The kinds of form fields a form-field signature is put in or found as.
    /// </summary>
    public enum FormFieldType
    {
        Text,

        Checkbox,

        Combobox,

        Radio,

        DigitalSignature
    }
}
