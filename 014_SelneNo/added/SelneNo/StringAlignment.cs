namespace SelneNo
{
    /// <summary>
    /// Where text lines up in its layout box; the numbers are those of the GDI+ alignment the code mirrors (far is 2 - near).
    /// </summary>
    public enum StringAlignment
    {
        Near = 0,
        Center = 1,
        Far = 2
    }
}
