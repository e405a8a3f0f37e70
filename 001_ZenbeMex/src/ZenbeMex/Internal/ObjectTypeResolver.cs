using System.Text;

using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Internal;
using ZenbeMex.Shaping;

#if !NETSTANDARD2_0
using System.Drawing.Text;
#endif

namespace ZenbeMex.Internal
{
    internal sealed class ObjectTypeResolver
    {
        /// <summary>
        ///Key under which resolved items are stored.
        /// </summary>
        public static readonly string ItemKey = StringTable.GetString(1246135642);

        /// <summary>
        ///Returns the depth given by the context's value, or one more than the context's level.
        /// </summary>
        public static int GetDepth(CurveContext context)
        {
            BigNumber2 value = context.GetNumber();
            if (value != null)
            {
                return value.GetValue();
            }
            return context.GetLevel() + 1;
        }

        /// <summary>
        ///Returns the item as a styled element, or null if it is not one.
        /// </summary>
        public static StyledElement AsTypedItem(CountedBase item)
        {
            return item as StyledElement;
        }

        public static StyledElement ResolveItem(TreeNode4 item)
        {
            DocumentBase document = item.GetDocument();
            return (StyledElement)document.GetOrAdd(item, ObjectTypeResolver.ItemKey,
                new ResolveItemHandler(item));
        }

        private sealed class ResolveItemHandler : ResolverCallback
        {
            internal ResolveItemHandler(TreeNode4 item)
            {
                this.item = item;
            }

            private readonly TreeNode4 item;
        }
    }
}
