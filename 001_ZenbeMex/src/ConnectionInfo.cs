/// <summary>
/// Copies document layout settings into read-only fields when the object is built: the subject and
/// title, the property bag, the compact and tab-overflow flags, and the extended property bag if
/// the caller asks for it.
/// </summary>
internal sealed class ConnectionInfo
{
    private string currentTitle;
    private string currentSubject;
    private ColorValue3 currentPropertyBag;
    private ColorValue3 currentExtendedPropertyBag;
    private readonly string title;
    private readonly string subject;
    private readonly ColorValue3 propertyBag;
    private readonly bool isCompact;
    private readonly bool allowTabOverflow;
    private readonly ColorValue3 extendedPropertyBag;

    private ConnectionInfo(LayoutSettings settings, bool includeExtended)
    {
        // A subject or title that fails StringHelper.HasValue is stored as null.
        this.subject = !StringHelper.HasValue(settings.DocumentSubject()) ? (string) null : settings.DocumentSubject();
        this.title = !StringHelper.HasValue(settings.DocumentTitle()) ? (string) null : settings.DocumentTitle();
        // If only one of title and subject has a value, the missing one becomes an empty string,
        // so the two are either both null or both non-null.
        if (this.title == null && this.subject != null)
            this.title = string.Empty;
        if (this.subject == null && this.title != null)
            this.subject = string.Empty;
        this.propertyBag = settings.PropertyBag();
        this.isCompact = settings.IsCompact();
        this.allowTabOverflow = settings.AllowTabOverflow();
        // When includeExtended is false, the settings are not read and the field keeps the default
        // ColorValue3.
        this.extendedPropertyBag = !includeExtended ? default(ColorValue3) : (ColorValue3) settings.ExtendedPropertyBag();
    }
}
