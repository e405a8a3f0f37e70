/*
 * Serializes a section by registering a band tag and a float array setting with the handle, each
 * given a resource string, then setting as output a character command that carries the stored id;
 * TryRead always returns false.
 */
using System.IO;

internal sealed class MetadataSection : CodecBase3
{
    private int id;

    internal MetadataSection(RenderJob job, int beginPictureBodyID) : base(job)
    {
        this.id = beginPictureBodyID;
    }

    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(BufferedStream bufferedStream)
    {
        BandTag bandTag = new BandTag();
        bandTag.IndexOf(ResourceStrings2.GetString(-922793006));
        GetHandle().RegisterListener(bandTag);

        FloatArraySetting floatArraySetting = new FloatArraySetting();
        floatArraySetting.IndexOf(ResourceStrings2.GetString(-922793049));
        GetHandle().RegisterListener(floatArraySetting);

        GetHandle().SetOutput(new CharacterCommand(GetHandle(), id));
    }
}
