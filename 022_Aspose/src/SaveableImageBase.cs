/*
 * Abstract IStreamSaver that leaves Save to subclasses and holds a closeOnSave flag, which stays
 * false until SetCloseOnSave changes it.
 */
using global::System.IO;

internal abstract class SaveableImageBase : IStreamSaver
{
    private bool closeOnSave;

    public abstract void Save(Stream stream);

    protected SaveableImageBase()
    {

    }

    public bool GetCloseOnSave()
    {
        return closeOnSave;
    }

    public void SetCloseOnSave(bool value)
    {
        closeOnSave = value;
    }

}
