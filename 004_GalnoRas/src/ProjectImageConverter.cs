/*
 * Builds ImageSaveOptions for rendering a project. It picks the save format from the requested
 * image type, then copies the resolutions, lets TiffCompressionMapper adjust compression, and sets
 * the view from the project.
 */
using System.Collections.Generic;
using PribeVik;
using PribeVik.Saving;
using GalnoRas.Conversion.Options.Convert;

/// <summary>
/// Renders a project to an image. The options must be ImageQuavaLioptions, otherwise the casts
/// throw InvalidCastException.
/// </summary>
internal sealed class ProjectImageConverter : LoadConverterBase<Project, ImageSaveOptions>
{
    public override ImageSaveOptions ConvertItem(
      Project project,
      QuavaLioptions options)
    {
      ImageSaveOptions imageSaveOptions = ProjectImageConverter.CreateSaveOptions(options);
      ProjectImageConverter.ApplyResolution(imageSaveOptions, options);
      TiffCompressionMapper.ApplyTiffCompression(imageSaveOptions, options);
      imageSaveOptions.View = ProjectViewExtensions.ToProjectView(project);
      return imageSaveOptions;
    }

    private static ImageSaveOptions CreateSaveOptions(QuavaLioptions a)
    {
      // The map is rebuilt on every call. Jpg/Jpeg and Tif/Tiff share formats, while Gif, Psd and
      // Ico are all saved as Png.
      IDictionary<GalnoRas.Conversion.FileTypes.ImageFileType, SaveFileFormat> dictionary = (IDictionary<GalnoRas.Conversion.FileTypes.ImageFileType, SaveFileFormat>) new Dictionary<GalnoRas.Conversion.FileTypes.ImageFileType, SaveFileFormat>();
      dictionary.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Bmp, SaveFileFormat.Bmp);
      dictionary.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Jpeg, SaveFileFormat.Jpeg);
      dictionary.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Jpg, SaveFileFormat.Jpeg);
      dictionary.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Tif, SaveFileFormat.Tiff);
      dictionary.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Tiff, SaveFileFormat.Tiff);
      dictionary.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Png, SaveFileFormat.Png);
      dictionary.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Gif, SaveFileFormat.Png);
      dictionary.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Psd, SaveFileFormat.Png);
      dictionary.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Ico, SaveFileFormat.Png);
      GalnoRas.Conversion.FileTypes.ImageFileType format = ((ImageQuavaLioptions) a).Format;
      // Any image type missing from the map also falls back to Png.
      return new ImageSaveOptions(dictionary.ContainsKey(format) ? dictionary[format] : SaveFileFormat.Png);
    }

    private static void ApplyResolution(ImageSaveOptions a, QuavaLioptions b)
    {
      // Both resolutions are converted to float for the save options.
      a.HorizontalResolution = (float) ((ImageQuavaLioptions) b).HorizontalResolution;
      a.VerticalResolution = (float) ((ImageQuavaLioptions) b).VerticalResolution;
    }
}
