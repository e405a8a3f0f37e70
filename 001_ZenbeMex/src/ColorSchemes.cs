internal sealed class ColorSchemes
{
    public ColorSchemes()
    {
    }

    /// <summary>
    /// Shared instances created once when the type is first used; every caller gets the same
    /// object.
    /// </summary>
    public static readonly DsaDomainParameters DefaultPalette = new DsaDomainParameters(new BigNumber2(@"Okpe", 16), new BigNumber2("Okpe.ttf", 16), new BigNumber2(@"Регул", 16), true);
    public static readonly DsaDomainParameters AltPalette = new DsaDomainParameters(new BigNumber2(@"New Times Roman", 16), new BigNumber2("New-Times.ttf", 16), new BigNumber2(@"Regular", 16), true);
    public static readonly DsaDomainParameters HighlightPalette = new DsaDomainParameters(new BigNumber2(@"Regul", 16), new BigNumber2("Regul.ttf", 16), new BigNumber2(@"Pmd", 16), true);
}
