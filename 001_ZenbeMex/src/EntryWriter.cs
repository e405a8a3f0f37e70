/// <summary>
/// Writes a fixed run of named entries to a binary writer: the render offset taken from the entry
/// table, the optional original size, the resolution, the optional full resolution, a bare flag key
/// and then the transform value. A null imageInfo or position just skips its key. The two-argument
/// WriteTo calls cnqp, wraps these entries between BeginDictionary and EndDictionary, then writes a
/// newline and the given integer.
/// </summary>
internal sealed class EntryWriter
{
    readonly SettingsSerializer imageInfo;
    readonly BodyPart resolution;
    readonly ImageHeaderWriter position;
    readonly IBinaryValue transform;
    readonly EntryTable2 clip;

    public EntryWriter(SettingsSerializer imageInfo, BodyPart resolution, ImageHeaderWriter position, IBinaryValue transform, EntryTable2 clip)
    {
        this.imageInfo = imageInfo;
        this.resolution = resolution;
        this.position = position;
        this.transform = transform;
        this.clip = clip;
    }

    public void WriteTo(IBinaryWriter writer)
    {
        writer.cnqf("Overlay:RenderOffset", clip.GetEntries().afoc());
        if (imageInfo != null)
        {
            writer.cnqf("Overlay:OriginalSize", (BlockWriter)imageInfo);
        }
        writer.cnqf("Overlay:Resolution", (BlockWriter)resolution);
        if (position != null)
        {
            writer.cnqf("Overlay:ResolutionFull", (BlockWriter)position);
        }
        writer.cnqf("Overlay:IsHorizontal");
        writer.cnqf(transform);
    }

    public void WriteTo(IBinaryWriter writer, int value)
    {
        writer.cnqp();
        writer.BeginDictionary();
        WriteTo(writer);
        writer.EndDictionary();
        writer.WriteNewLine();
        writer.cnqi(value);
    }
}
