/// <summary>
/// Holds a font name, text, language and style as strings, plus an int size and an enabled flag.
/// Each sits behind a plain get/set pair that stores values as given. Strings start null, the size
/// at 0 and the flag false.
/// </summary>
internal sealed class TextRecordInfo
{
  private string fontName;
  private string text;
  private string language;
  private string style;
  private int size;
  private bool isEnabled;

  public string GetFontName() => this.fontName;

  public void SetFontName(string value) => this.fontName = value;

  public string GetText() => this.text;

  public void SetText(string value) => this.text = value;

  public string GetLanguage() => this.language;

  public void SetLanguage(string value) => this.language = value;

  public string GetStyle() => this.style;

  public void SetStyle(string value) => this.style = value;

  public int GetSize() => this.size;

  public void SetSize(int value) => this.size = value;

  public bool GetIsEnabled() => this.isEnabled;

  public void SetIsEnabled(bool value) => this.isEnabled = value;
}
