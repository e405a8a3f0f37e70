/// <summary>
/// Recognises and reads a pattern-fill layer resource. CanLoad compares the first 8 bytes, read as
/// two big-endian integers, against fixed values, and returns false if fewer than 8 bytes arrive.
/// Load seeks past those 8 bytes, reads a block length and then a second integer that must be 16.
/// It builds a PtFlResource from the structures that follow and finally seeks to the end of the
/// declared block.
/// </summary>
internal sealed class PatternFillResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
	public bool CanLoad(Aspose.PSD.StreamContainer reader, int length)
	{
		bool result = false;
		byte[] array = new byte[8];
		if (reader.Read(array) == 8)
		{
			int num = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>)array, 0);
			int num2 = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>)array, 4);
			result = num == 943868237 && 1349797484 == num2;
		}
		return result;
	}

	public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer reader, int length)
	{
		int num = 8;
		reader.Seek(num, Aspose.PSD.SeekOrigin.Begin);
		byte[] array = PsdStringIO.ReadBytes(reader, 4L);
		int num2 = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>)array, 0);
		array = PsdStringIO.ReadBytes(reader, 4L);
		int num3 = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>)array, 0);
		if (num3 != 16)
		{
			throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109657207));
		}
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PtFlResource result = ReadResource(reader);
		// The end position ignores how much ReadResource consumed: with a block length of 100 the
		// reader lands at 8 + 100 + 4 = 112, just past the length field and its block.
		reader.Seek(num + num2 + 4, Aspose.PSD.SeekOrigin.Begin);
		return result;
	}

	private static Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PtFlResource ReadResource(Aspose.PSD.StreamContainer reader)
	{
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] array = Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructuresRegistry.amxy(reader, out var key, out var classId);
		Aspose.PSD.FileFormats.Psd.Layers.FillSettings.PatternFillSettings patternFillSettings = new Aspose.PSD.FileFormats.Psd.Layers.FillSettings.PatternFillSettings();
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] array2 = array;
		foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure structure in array2)
		{
			FillSettingsMapper.ApplyPatternProperty(patternFillSettings, structure);
		}
		// Name and id go to the constructor; the remaining settings are copied as properties, with
		// the two offsets joined into one Point.
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PtFlResource ptFlResource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PtFlResource(patternFillSettings.PatternName, patternFillSettings.PatternId);
		ptFlResource.anbn(key, classId);
		ptFlResource.Scale = patternFillSettings.Scale;
		ptFlResource.IsLinkedWithLayer = patternFillSettings.Linked;
		ptFlResource.AlignWithLayer = patternFillSettings.AlignWithLayer;
		ptFlResource.Offset = new Aspose.PSD.Point(patternFillSettings.HorizontalOffset, patternFillSettings.VerticalOffset);
		ptFlResource.Angle = patternFillSettings.Angle;
		return ptFlResource;
	}
}
