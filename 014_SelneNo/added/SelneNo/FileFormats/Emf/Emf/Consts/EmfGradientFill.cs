namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Gradient fill modes of an EMF gradient record, as the EMF format gives them.
    /// </summary>
    public enum EmfGradientFill
    {
        GRADIENT_FILL_RECT_H = 0,
        GRADIENT_FILL_RECT_V = 1,
        GRADIENT_FILL_TRIANGLE = 2
    }
}
