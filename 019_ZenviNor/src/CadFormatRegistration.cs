/*
 * Registers two ObjectSceneState handlers under two resource keys, a default one and an enabled
 * one, when constructed. It claims any options that are an ObjectSceneState, whatever the image,
 * and reports Svg as its format. Each filter result logs a warning and returns a new raster
 * exporter.
 */
using System.Text;

internal sealed class CadFormatRegistration : ICadFilterWithCriteria, IDataProvider
{
	internal CadFormatRegistration()
	{
		HandlerRegistry9.RegisterHandler(ResourceStrings2.GetString(-923696785), new ObjectSceneState());
		string key = ResourceStrings2.GetString(-923696779);
		ObjectSceneState state = new ObjectSceneState();
		state.SetEnabled(true);
		HandlerRegistry9.RegisterHandler(key, state);
	}

	public ImageFormat5 Format
	{
		get
		{
			return ImageFormat5.Svg;
		}
	}

	public bool Matches(CadRasterImage2 image, ImageBase options)
	{
		return options is ObjectSceneState;
	}

	public IExporter GetFilterResult()
	{
		MessageBus.Publish(ResourceStrings2.GetString(-923696774), LogLevel.Warning);
		return new RasterImageExporter();
	}
}
