/*
 * Builds one channel handler per component, keyed by the component's phr value. The handler type
 * depends on how phq and aepk compare with the given horizontal and vertical maxima. Matching both
 * maxima, being half the horizontal maximum only, or being half of both each lead to their own
 * type. In the two half cases, phv below 2 chooses between two types. Any other pair that divides
 * both maxima evenly falls to iw, and components that match no case get no entry.
 */
using System.Collections.Generic;

internal sealed class ResourceTileMap
{
    private readonly System.Collections.Generic.Dictionary<int, ChannelBase> channels;

    public ResourceTileMap(ComponentInfo[] components, int maxHorizontal, int maxVertical)
    {
        channels = new System.Collections.Generic.Dictionary<int, ChannelBase>();
        for (int index = 0; index < components.Length; index++)
        {
            ComponentInfo component = components[index];
            if (component.phq() == maxHorizontal && component.aepk() == maxVertical)
            {
                // Two components with the same phr value throw here, because Dictionary.Add
                // rejects duplicate keys.
                channels.Add((int)component.phr(), new cat());
            }
            else if (component.phq() * 2 == maxHorizontal && component.aepk() == maxVertical)
            {
                if (component.phv() < 2)
                {
                    channels.Add((int)component.phr(), new RowSource(component, index));
                }
                else
                {
                    channels.Add((int)component.phr(), new ComponentBinding(component, index, maxVertical));
                }
            }
            else if (component.phq() * 2 == maxHorizontal && component.aepk() * 2 == maxVertical)
            {
                if (component.phv() < 2)
                {
                    channels.Add((int)component.phr(), new cch(component, index));
                }
                else
                {
                    channels.Add((int)component.phr(), new biu(component, index, maxVertical));
                }
            }
            else if (maxHorizontal % component.phq() == 0 && maxVertical % component.aepk() == 0)
            {
                channels.Add((int)component.phr(), new iw(component, index, maxHorizontal, maxVertical));
            }
        }
    }
}
