/*
 * Builds an ItemProvider element and fills it from the state's header. The base reader runs first,
 * and then one color for each pair counted by GetPairCount is read into the provider's color
 * array.
 */
using System;

internal sealed class ContainerCodec : VectorMatcher
{
    internal override StyledElement CreateElement()
    {
        return new ItemProvider();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        if (!base.ReadEntity(state, element))
        {
            return false;
        }

        if (state == null)
        {
            return false;
        }

        ItemProvider provider = element as ItemProvider;
        if (provider == null)
        {
            return false;
        }

        if (state.GetHeader() == null)
        {
            return false;
        }

        try
        {
            // A color array shorter than GetPairCount throws inside the try, so the method returns
            // false.
            for (int i = 0; i < GetPairCount(); i++)
            {
                provider.GetColors()[i] = state.GetHeader().ReadColor();
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}
