namespace ZenbeMex.Drawing
{
    // Public enumeration the library files use; members from their uses.
    public enum TextBoxWrapMode
    {
        None,
        Square
    }
}
