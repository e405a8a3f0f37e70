/*
 * Reads a gradient fill layer resource. CanLoad accepts the stream when its first 8 bytes are two
 * expected big-endian 32-bit values. Load then reads a length and a descriptor version, parses the
 * descriptor structures and maps them to gradient fill settings. It copies those settings into a
 * new GdFlResource and finally seeks past the resource using the length.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
internal sealed class GradientResourceLoader : ILayerResourceLoader
{
    public GradientResourceLoader() {
    }
    public bool CanLoad(StreamContainer stream, int version) {
        bool canLoad = false;
        byte[] header = new byte[8];
        // If fewer than 8 bytes can be read, the result stays false.
        if (stream.Read(header) == 8) {
            int signature = BigEndianConverter.ReadInt32(header, 0);
            int key = BigEndianConverter.ReadInt32(header, 4);
            canLoad = signature == 943868237 && 1197753964 == key;
        }
        return canLoad;
    }
    public LayerResource Load(StreamContainer stream, int version) {
        // Seeking to absolute position 8 skips the 8 bytes that CanLoad checked, so position 0 of
        // the stream must be the start of the resource.
        int offset = 8;
        stream.Seek(offset, SeekOrigin.Begin);
        byte[] header = PsdStringIO.ReadBytes(stream, 8L);
        int length = BigEndianConverter.ReadInt32(header, 0);
        int descriptorVersion = BigEndianConverter.ReadInt32(header, 4);
        // Only descriptor version 16 is accepted; any other value throws PsdImageException.
        if (descriptorVersion != 16) {
            throw new PsdImageException(StringTable.DecodeString(2109657777));
        }
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] structures = OSTypeStructuresRegistry.amxy(stream, out string className, out ClassID classId);
        GdFlResource resource = new GdFlResource();
        ApplyDescriptor(resource, structures);
        // The length counts from the end of the length field at position 12. A length of 200
        // leaves the stream at 212, however much the parser consumed.
        stream.Seek(offset + 4 + length, SeekOrigin.Begin);
        return resource;
    }
    private void ApplyDescriptor(GdFlResource resource, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] structures) {
        // The structures are wrapped in a descriptor with fixed class ids and a fixed name so the
        // shared gradient-fill mapper can turn them into GradientFillSettings.
        DescriptorStructure descriptor = new DescriptorStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610411)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610411)), StringTable.DecodeString(2109579731), structures);
        Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientFillSettings settings = FillSettingsMapper.ApplyGradientDescriptor(descriptor, null);
        resource.Reverse = settings.Reverse;
        resource.Dither = settings.Dither;
        resource.AlignWithLayer = settings.AlignWithLayer;
        UnitValueDescriptor offset = new UnitValueDescriptor();
        offset.SetHorizontal(settings.HorizontalOffset);
        offset.SetVertical(settings.VerticalOffset);
        // The horizontal and vertical offsets travel together in one UnitValueDescriptor.
        resource.amtq(offset);
        resource.Angle = settings.Angle;
        resource.GradientType = settings.GradientType;
        resource.Scale = settings.Scale;
        resource.InterpolationMethod = settings.InterpolationMethod;
        resource.GradientName = settings.Gradient.GradientName;
        resource.GradientMode = EnumConverter.wvo(settings.Gradient.GradientMode);
        // Mode value 0 is handled as a solid gradient, which copies its interpolation and its
        // color and transparency stops. Noise copies the noise parameters, and any other mode
        // throws ArgumentException naming the mode.
        if ((int)settings.Gradient.GradientMode == 0) {
            Aspose.PSD.FileFormats.Psd.Layers.Gradient.SolidGradient solid = settings.Gradient as Aspose.PSD.FileFormats.Psd.Layers.Gradient.SolidGradient;
            resource.GradientInterval = solid.Interpolation;
            resource.ColorPoints = solid.ColorPoints;
            resource.TransparencyPoints = solid.TransparencyPoints;
        }
        else {
            if (settings.Gradient.GradientMode == Aspose.PSD.FileFormats.Psd.Layers.Gradient.GradientKind.Noise) {
                Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseGradient noise = settings.Gradient as Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseGradient;
                resource.ShowTransparency = noise.ShowTransparency;
                resource.UseVectorColor = noise.UseVectorColor;
                resource.ColorModel = EnumConverter.wvo(noise.ColorModel);
                resource.RndNumberSeed = noise.RndNumberSeed;
                resource.Roughness = noise.Roughness;
                resource.MinimumColor = noise.MinimumColor;
                resource.MaximumColor = noise.MaximumColor;
            }
            else {
                throw new System.ArgumentException(StringTable.DecodeString(2109662483) + resource.GradientMode + StringTable.DecodeString(2109662468));
            }
        }
    }
}
