namespace ZenbeMex.Markup
{
    /// <summary>
    /// The kind of a structured document tag (content control).
    /// </summary>
    public enum SdtType
    {
        None,
        Bibliography,
        Citation,
        Equation,
        DropDownList,
        ComboBox,
        Date,
        BuildingBlockGallery,
        DocPartObj,
        Group,
        Picture,
        RichText,
        PlainText,
        Checkbox,
        RepeatingSection,
        RepeatingSectionItem,
        EntityPicker
    }
}
