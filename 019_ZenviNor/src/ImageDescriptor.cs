/// <summary>
/// Stores width, height and bit depth, and reads the flag from whichever source object it holds.
/// </summary>
internal sealed class ImageDescriptor : ilh, dfm, ekj
{
    /// <summary>
    /// Initializes a new instance of <see cref="ImageDescriptor"/> class using
    /// instance of <see cref="glf" /> class.
    /// </summary>
    /// <param name="source">The instance of <see cref="glf" /> class.</param>
    public ImageDescriptor(glf source)
    {
        // Size and depth are copied now, so later changes to the source do not update them.
        dulv = source.__nc2d481a0e19fb711cebe5bc6();
        dulu = source.__ncadee28e5728058a4f2bab55();
        dult = source.__nc72049aad6e3d3907e9efc79();
        blqg(new hih(source));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageDescriptor" /> class.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    public ImageDescriptor(int width, int height)
    {
        dulv = width;
        dulu = height;

        // An image built from a size alone defaults to 32 bits per pixel.
        dult = 32;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageDescriptor" /> class.
    /// </summary>
    /// <param name="image">The image that is used to retrieve resolutions.</param>
    internal ImageDescriptor(jft image)
    {
        // The info wrapper supplies the flag and bit depth, and is kept as the source for later
        // flag queries.
        var info = new zfj(image);
        dulv = image.bxjb();
        dulu = image.bxjc();
        dulw = info.emae();
        __n5dc7c7e3eefe7c2a55eefc86((short)image.bxjd());

        dult = info.emad();
        blqg(info);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsFlagSet()
    {
        // A zfj source is checked first, then a glf source, then the stored dulw field.
        if (this.blqf() is zfj info)
        {
            return info.emae();
        }
        if (this.blqf() is glf meta)
        {
            return meta.__n7c72fff30c22576eb8b901f9();
        }
        return this.dulw;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override awr GetDataBlock()
    {
        // The owner's data block is used when an owner exists; otherwise the base block is
        // returned.
        if (this.cgmf() != null)
           return this.cgmf().__n03ec45f491a32463f65d5ea6();
        return base.GetDataBlock();
    }

    /// <summary>
    /// Only the size changes; bit depth and flags stay as they were.
    /// </summary>
    protected override void SetSize(int width, int height)
    {
        dulv = width;
        dulu = height;
    }
}
