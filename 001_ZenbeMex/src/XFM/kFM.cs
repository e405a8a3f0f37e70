/*
 * Marker attribute that applies only to methods and is not inherited by overriding members.
 */
namespace XFM
{
    [System.AttributeUsageAttribute(System.AttributeTargets.Method, Inherited = false)]
    sealed class kFM : System.Attribute
    {
        public kFM()
        {
        }
    }
}
