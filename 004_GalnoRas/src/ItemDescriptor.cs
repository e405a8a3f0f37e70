/*
 * Abstract named item resolved through a charset detector, with a description defaulting to null.
 */
using System.Drawing.Imaging;

internal abstract class ItemDescriptor
{
    public abstract string GetName();
    public abstract DetectionResult Resolve(CharsetDetector2 detector);

    public virtual string GetDescription()
    {
        return null;
    }
}
