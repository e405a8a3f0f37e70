/// <summary>
/// Formats a data URI as data:&lt;mime&gt;;base64,&lt;content&gt;, taking the MIME code from the
/// resource's descriptor and inserting its textual content unchanged.
/// </summary>
internal sealed class DataUriBuilder : IResourceNameProvider
{
    public string BuildDataUri(IResourceHandle resource)
    {
        return string.Format("data:{0};base64,{1}", resource.__n71bca714b6286273e45faedc().MimeCode, resource.GetTextualContent());
    }
}
