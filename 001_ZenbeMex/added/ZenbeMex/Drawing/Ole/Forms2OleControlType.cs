namespace ZenbeMex.Drawing.Ole
{
    // Public enumeration the library files use; members from their uses.
    public enum Forms2OleControlType
    {
        CheckBox,
        ComboBox,
        CommandButton,
        Form,
        Frame,
        Image,
        Label,
        ListBox,
        MultiPage,
        OptionButton,
        ScrollBar,
        SpinButton,
        TabStrip,
        Textbox,
        ToggleButton
    }
}
