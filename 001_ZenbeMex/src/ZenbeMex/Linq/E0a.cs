/*
 * Reads a list element's item children into a new list on the context, skipping other children and
 * items whose n() is null.
 */
using System.Collections.Generic;
namespace ZenbeMex.Linq
{
    /// <summary>
    /// Reads the item elements of a list element.
    /// </summary>
    internal static class E0a
    {
        internal static void a(X0a context)
        {
            // When the element is absent, nothing is set on the context.
            u2a element = context.mb().d(iEb.i(-612601871));
            if (element == null)
            {
                return;
            }

            V0a reader = new V0a(element.f());
            // The new list and the reader are set on the context before the loop, because ReadItem
            // reads through the context.
            context.oc(new List<NYa>());
            context.ob(reader);
            while (reader.d(iEb.i(-612470837)))
            {
                if (reader.z() == iEb.i(-612384686))
                {
                    ReadItem(context);
                }
                else
                {
                    // Children with any other name are handed to Lua1RIg.
                    reader.Lua1RIg();
                }
            }
        }

        private static void ReadItem(X0a context)
        {
            NYa item = new NYa();
            item.e(context);
            // Items whose n() is null are discarded.
            if (item.n() != null)
            {
                ((ICollection<NYa>)context.nc()).Add(item);
            }
        }

    }
}
