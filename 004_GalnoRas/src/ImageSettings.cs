/// <summary>
/// Holds an image name, width, height and quality, set once in the constructor through private
/// setters and read through internal getters. No value is checked, so zero or negative sizes pass
/// through unchanged.
/// </summary>
internal sealed class ImageSettings : ImageSettingsBase
{
    private string _name;
    private int _width;
    private int _height;
    private int _quality;

    internal ImageSettings(string name, int width, int height, int quality)
    {
        SetName(name);
        SetWidth(width);
        SetHeight(height);
        SetQuality(quality);
    }

	internal string GetName() { return _name; }
	private void SetName(string value) { _name = value; }

	internal int GetWidth() { return _width; }
	private void SetWidth(int value) { _width = value; }

	internal int GetHeight() { return _height; }
	private void SetHeight(int value) { _height = value; }

	internal int GetQuality() { return _quality; }
	private void SetQuality(int value) { _quality = value; }
}
