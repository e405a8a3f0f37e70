/*
 * Stores a progress callback and a source pointer for subclasses; SetProgress passes both back and
 * continues only when the callback returns 1.
 */
using DorroNix.Entity;

namespace DorroNix
{
    public abstract class ProcessBase
    {
        private ConvertProgress _CallBack;
        private int _SourcePtr;

        public ProcessBase(ConvertProgress callBack, int sourcePtr)
        {
            _CallBack = callBack;
            _SourcePtr = sourcePtr;
        }

        protected bool SetProgress(int pageNo)
        {
            return _CallBack(pageNo, _SourcePtr) == 1;
        }
    }
}
