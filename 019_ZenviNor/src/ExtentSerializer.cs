/*
 * Reads a marker entity and turns its samples into the render state's weight array, sized by
 * GetSize. For channel 1, the first three samples minus sample 3 become the first three weights,
 * and the same samples plus sample 3 become the next three. Other channels are copied one to one.
 * Any exception during the conversion, such as a sample or weight array that is too short, yields
 * false instead of propagating.
 */
using System;

internal sealed class ExtentSerializer : SizedDecoderState
{
    internal override StyledElement CreateEntity()
    {
        return new MarkerByte();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        MarkerByte marker;
        bool result;
        if (state == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }
        if (!base.ReadEntity(state, element))
        {
            result = false;
        }
        else
        {
            marker = element as MarkerByte;
            if (marker == null)
            {
                result = false;
            }
            else
            {
                try
                {
                    // The new array is stored before it is filled, so a failure below leaves a
                    // partly filled array in the state.
                    state.SetWeights(new float[GetSize()]);
                    if (marker.GetChannel() == 1)
                    {
                        // Example: samples (5, 6, 7, 2) give weights (3, 4, 5, 7, 8, 9).
                        state.GetWeights()[0] = marker.GetSamples()[0] - marker.GetSamples()[3];
                        state.GetWeights()[1] = marker.GetSamples()[1] - marker.GetSamples()[3];
                        state.GetWeights()[2] = marker.GetSamples()[2] - marker.GetSamples()[3];
                        state.GetWeights()[3] = marker.GetSamples()[0] + marker.GetSamples()[3];
                        state.GetWeights()[4] = marker.GetSamples()[1] + marker.GetSamples()[3];
                        state.GetWeights()[5] = marker.GetSamples()[2] + marker.GetSamples()[3];
                    }
                    else
                    {
                        for (int i = 0; i < GetSize(); i++)
                        {
                            state.GetWeights()[i] = marker.GetSamples()[i];
                        }
                    }
                    result = true;
                }
                catch (Exception)
                {
                    result = false;
                }
            }
        }
        return result;
    }
}
