/*
 * Generic sampler that returns a value of type T for a float offset.
 */
namespace ZenviNor.FileFormats.GLB.Animations
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ICurveSampler<T>
    {
        T GetPoint(float offset);
    }
}
