/// <summary>
/// Base for visitors that supply app-info data; IsEmpty reports false unless a subclass overrides
/// it.
/// </summary>
internal abstract class AppInfoWriterBase : EntityVisitor
{
    public abstract EntityCode GetAppInfoData();

    public virtual bool IsEmpty()
    {
        return false;
    }
}
