/*
 * Maps an integer to an EMF+ language identifier, keeping only its low 16 bits.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

internal static class LanguageIds
{
    public static EmfPlusLanguageIdentifierType ToLanguageIdentifier(int value)
    {
        return (EmfPlusLanguageIdentifierType)(short)value;
    }
}
