/*
 * Keeps seven boolean options per TagFlags instance and provides two shared presets, built once by
 * the static constructor.
 */
#nullable disable
internal static partial class TagParsing
{
  internal sealed partial class TagFlags
  {
    private bool option1;
    private bool option2;
    private bool option3;
    private bool option4;
    private bool option5;
    private bool option6;
    private bool option7;

    /// <summary>
    /// Assigned only in the static constructor, which the runtime runs before the first access to
    /// either preset.
    /// </summary>
    public static readonly TagParsing.TagFlags Default;

    public static readonly TagParsing.TagFlags None;

    static TagFlags()
    {
      TagParsing.TagFlags defaultFlags = new TagParsing.TagFlags();
      defaultFlags.SetOption1(true);
      defaultFlags.SetOption2(true);
      defaultFlags.SetOption3(true);
      // Option4 is the only option that Default leaves false; None sets every option false.
      defaultFlags.SetOption4(false);
      defaultFlags.SetOption5(true);
      defaultFlags.SetOption6(true);
      defaultFlags.SetOption7(true);
      TagParsing.TagFlags.Default = defaultFlags;
      TagParsing.TagFlags noFlags = new TagParsing.TagFlags();
      noFlags.SetOption1(false);
      noFlags.SetOption2(false);
      noFlags.SetOption3(false);
      noFlags.SetOption4(false);
      noFlags.SetOption5(false);
      noFlags.SetOption6(false);
      noFlags.SetOption7(false);
      TagParsing.TagFlags.None = noFlags;
    }
  }

  private enum TagKind
  {
    StartTag,
    EndTag,
    SelfClosingTag,
  }
}
