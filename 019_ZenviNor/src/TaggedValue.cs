/// <summary>
/// Pairs a name with a ResourceContext in plain public fields.
/// </summary>
internal struct TaggedValue
{
  public string Name;
  public ResourceContext Resource;

  public TaggedValue(string name, ResourceContext resource)
  {
    Name = name;
    Resource = resource;
  }
}
