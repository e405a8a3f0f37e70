/// <summary>
/// Holds one search's settings: a label, a BidiLevels configuration, and forward and strict flags.
/// Read-only fields take these from the constructor, which does no validation and sets no defaults,
/// and plain getters return them.
/// </summary>
internal sealed class SearchParameters

{

  private readonly string label;

  private readonly BidiLevels config;

  private readonly bool isForward;

  private readonly bool isStrict;

  public SearchParameters(string label, BidiLevels config, bool isForward, bool isStrict)

  {

    this.label = label;

    this.config = config;

    this.isForward = isForward;

    this.isStrict = isStrict;

  }

  public string GetLabel()

  {

    return label;

  }

  public BidiLevels GetConfig()

  {

    return config;

  }

  public bool GetIsForward()

  {

    return isForward;

  }

  public bool GetIsStrict()

  {

    return isStrict;

  }

}
