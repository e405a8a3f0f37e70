/// <summary>
/// Holds a header, a title, a description and an options value for one entry, read and written only
/// through get and set methods. Both constructors start options at the default value; the
/// three-argument one chains to the parameterless one before storing the other three values.
/// </summary>
internal sealed class EntryInfo
{
      private ApiEnvironment header;
      private string title;
      private string description;
      private ContentKind2 options;

      public EntryInfo()
      {
        SetOptions(default(ContentKind2));
      }

      public EntryInfo(
        ApiEnvironment header,
        string title,
        string description)
        : this()
      {
        SetHeader(header);
        SetTitle(title);
        SetDescription(description);
      }

      public ApiEnvironment GetHeader() => header;

      public void SetHeader(ApiEnvironment value) => header = value;

      public string GetTitle() => title;

      public void SetTitle(string value) => title = value;

      public string GetDescription() => description;

      public void SetDescription(string value) => description = value;

      public ContentKind2 GetOptions() => options;

      public void SetOptions(ContentKind2 value) => options = value;
}
