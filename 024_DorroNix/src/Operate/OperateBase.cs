/*
 * Abstract base for document operations: it adds Merge and Extract, each returning a MethodResult
 * with error text in an out parameter, and passes the callback and source pointer to ProcessBase.
 */
using DorroNix.App;

namespace DorroNix.Operate
{
    public abstract class OperateBase : ProcessBase
    {
        /// <summary>
        /// 合并文档
        /// </summary>
        public abstract Entity.MethodResult Merge(Entity.MergeTaskInput input, out string errorInfo);

        /// <summary>
        /// 分割文档
        /// </summary>
        public abstract Entity.MethodResult Extract(Entity.ExtractTaskInput input, out string errorInfo);

        public OperateBase(Entity.ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }
    }
}
