/// <summary>
/// Wraps a LabelEntry: kind, name and label read and write straight through to the model's owner,
/// name and description, so no state is kept here apart from the model itself. CreateWrapper builds
/// a new EntityStore over an ApiClient for the current model on each call, so later SetModel calls
/// do not affect stores already made.
/// </summary>
internal sealed class ProfileWrapper2
{
    private LabelEntry model;

    public ProfileWrapper2()
    {
        SetModel(new LabelEntry());
    }

    public ProfileWrapper2(Credentials kind, string name, string label)
    {
        SetModel(new LabelEntry(kind, name, label));
    }

    public Credentials GetKind()
    {
        return GetModel().GetOwner();
    }

    public void SetKind(Credentials kind)
    {
        GetModel().SetOwner(kind);
    }

    public string GetName()
    {
        return GetModel().GetName();
    }

    public void SetName(string name)
    {
        GetModel().SetName(name);
    }

    public string GetLabel()
    {
        return GetModel().GetDescription();
    }

    public void SetLabel(string label)
    {
        GetModel().SetDescription(label);
    }

    public LabelEntry GetModel()
    {
        return model;
    }

    public void SetModel(LabelEntry value)
    {
        model = value;
    }

    public EntityStore CreateWrapper()
    {
        return new EntityStore(new ApiClient(GetModel()));
    }
}
