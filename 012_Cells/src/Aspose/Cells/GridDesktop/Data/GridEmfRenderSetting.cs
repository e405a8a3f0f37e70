/*
 * Two EMF rendering settings; EmfOnly is 0 and so the default value.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public enum GridEmfRenderSetting
    {
        EmfOnly = 0,
        EmfPlusPrefer = 1,
    }
}
