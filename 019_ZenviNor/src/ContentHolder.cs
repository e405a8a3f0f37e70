/// <summary>
/// A component that holds a ResourceSet2 content value and an ObjectRecord5 settings value, with
/// typed getters and setters. It also has private object-typed wrappers around them. The object
/// setters cast their argument, so a value of another type throws InvalidCastException, while null
/// passes through.
/// </summary>
internal sealed class ContentHolder : ComponentBase2
{
    private ResourceSet2 content;
    
    private ObjectRecord5 settings;
    
    public ResourceSet2 GetContent()
    {
        ResourceSet2 a = content;
        return a;
    }
    
    public void SetContent(ResourceSet2 a)
    {
        content = a;
    }
    
    public ObjectRecord5 GetSettings()
    {
        ObjectRecord5 a = settings;
        return a;
    }
    
    public void SetSettings(ObjectRecord5 a)
    {
        settings = a;
    }
    
    private object GetContentObject()
    {
        return GetContent();
    }
    
    private void SetContentObject(object a)
    {
        SetContent((ResourceSet2)a);
    }
    
    private object GetSettingsObject()
    {
        return GetSettings();
    }
    
    private void SetSettingsObject(object a)
    {
        SetSettings((ObjectRecord5)a);
    }
}
