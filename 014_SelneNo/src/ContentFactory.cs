/*
 * Picks a mesh source for decoded image data from the type of the first value in the state. A lone
 * stream gives a DataStreamReader, an ObjectArrayList gives a LayerGroupProcessor and a ByteText
 * gives an ImageRowCounter. A single-channel TreeNode4 state is first wrapped in a BitInputStream
 * at the state's depth. With only one value, it then takes the stream case.
 */
using System;
using System.IO;

internal static class ContentFactory
{
    public static IMeshSource Create(DecoderState7 state, LoadContext2 context)
    {
        PixelDecoder decoder = new PixelDecoder(state, context.GetCurrentNode().aedm());
        object[] resource = state.GetValues();
        bool isTiled = state.IsTiled();
        object obj = resource[0];
        if (state is TreeNode4 && state.GetChannels() == 1)
        {
            StreamWrapper stream = obj as StreamWrapper;
            BitInputStream input;
            if (stream != null)
            {
                input = new BitInputStream((Stream)stream.GetSource(), state.GetDepth());
            }
            else
            {
                ByteText text = obj as ByteText;
                if (text != null)
                {
                    input = new BitInputStream(text, state.GetDepth());
                }
                else
                {
                    throw new NotImplementedException(StringTable.GetString(1522703425) + (obj != null ? obj.ToString() : null));
                }
            }
            // Storing the wrapper back into resource matters because that same array is what the
            // chosen source receives below.
            obj = (resource[0] = new StreamWrapper((Stream)input, false));
        }
        if (resource.Length == 1 && obj is StreamWrapper)
        {
            return new DataStreamReader(isTiled, resource, decoder);
        }
        if (obj is ObjectArrayList)
        {
            return new LayerGroupProcessor(context, isTiled, resource, decoder);
        }
        if (obj is ByteText)
        {
            return new ImageRowCounter(isTiled, resource, decoder);
        }
        throw new NotSupportedException(StringTable.GetString(1522703420));
    }
}
