/*
 * Abstract base that passes each subclass's name to nUA, with false, null and RC3.clq.
 */
namespace ZenbeMex
{
    internal abstract class PageFieldBase : nUA
    {
        protected PageFieldBase(string name)
            : base(name, false, null, RC3.clq)
        {
        }
    }
}
