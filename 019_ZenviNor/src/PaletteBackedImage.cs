[juz]
internal sealed class PaletteBackedImage : rhh
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PaletteBackedImage"/> class.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="palette">The palette.</param>
    internal PaletteBackedImage(iih path, ZenviNor.IColorPalette palette)
    {
        this.dfpy(path);
        this.cgmh(palette);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEnabled()
    {
                // Returns true when no entry is selected, because GetSelectedEntry then returns null
                // and a layer without an owning group is treated as visible.
                var entry = this.GetSelectedEntry();
                return entry == null || entry.dfpr();
    }

    public duz GetSelectedEntry()
    {
        // Without an owner of type hyk there is no selection, so null is returned.
        if (!(this.cgmf() is hyk owner))
            return null;

        // The second element of the returned array is the entry index, and a negative value means
        // not found.
        var index = new rti(owner).dhzv(this)[1];
        if (index < 0)
            return null;

        return (duz)owner.bsey()[index];
    }

    internal static PaletteBackedImage CreateWithPalette(iih path, ZenviNor.IColorPalette palette)
    {
                var c = new PaletteBackedImage(path, palette);
                c.dfoe(new xbo[]
                {
                    new aauq(StringTable.edrd(-1250643408)),
                    new mgl(kcq.Default, mkb.Undefined)
                });
                // The same StringTable value is used for both the first item and this setting.
                c.dfog(StringTable.edrd(-1250643408));
                c.dfph(abdf.Indexed2);
                // The value 0xff is passed to dfpd as it stands.
                c.dfpd(0xff);
                c.__n8a1d31f5cf329f22f5f2e5ba(grm.None);
                return c;
    }
}
