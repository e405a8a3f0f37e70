/*
 * Pairs the width and height passed to the base PaperSettings with an image stream. At
 * construction it rejects a stream that is null or eight bytes long or shorter.
 */
using System;

internal sealed class ImageStreamBox : PaperSettings
{
    private readonly System.IO.Stream stream;

    public ImageStreamBox(float width, float height, System.IO.Stream imageStream) : base(width, height)
    {
        if (imageStream == null || imageStream.Length <= 0x8)
        {
            throw new ArgumentException("The image stream is null or too short.", "imageStream");
        }
        this.stream = imageStream;
    }
    
    public System.IO.Stream ImageStream { get { return this.stream; } }
}
