/*
 * Reads a ModelEntity from the header of a render state and attaches it to the element on top of
 * the state's stack. ReadEntity fills the model in a fixed sequence: one value from
 * __n58bdc1ade8140a15f907e032(1), then three values from __ne72e56a37e6939219efab4b5 with sizes 3,
 * 3 and 3, then ChannelCount() (2) values into a new int array. ProcessEntity then adds the model
 * and lets the base reset the state.
 */
using ZenviNor.FileFormats.Cad;
using System;
using System.Text;
internal sealed class DataBlockCodec : CodecBase4
{
    internal int HeaderSize()
    {
        return 3;
    }

    internal int BlockSize()
    {
        return 3;
    }

    internal int ChannelCount()
    {
        return 2;
    }

    internal override StyledElement CreateEntity()
    {
        return new ModelEntity();
    }

    /// <summary>
    /// A null state throws, while an entity that is not a ModelEntity, or a missing header, only
    /// returns false.
    /// </summary>
    internal override bool ReadEntity(IRenderState2 state, StyledElement entity)
    {
        if (state == null)
            throw new Exception(ResourceStrings2.GetString(-923393497));
        ModelEntity model = entity as ModelEntity;
        if (model == null)
        {
            return false;
        }

        if (state.GetHeader() == null)
        {
            return false;
        }

        // Any exception from the header calls yields false, but the setters that ran before it
        // stay applied, so the model may be left partly filled.
        try
        {
            model.estg(state.GetHeader().__n58bdc1ade8140a15f907e032(1)[0]);
            model.esti(state.GetHeader().__ne72e56a37e6939219efab4b5(HeaderSize()));
            model.estk(state.GetHeader().__ne72e56a37e6939219efab4b5(BlockSize()));
            model.estm(state.GetHeader().__ne72e56a37e6939219efab4b5(BlockSize()));
            model.esto(new int[ChannelCount()]);
            for (int index = 0; index < ChannelCount(); index++)
            {
                model.estn()[index] = state.GetHeader().__nb8657ea6b4170abd9ef9976c();
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    internal override bool ProcessEntity(IRenderState2 state, StyledElement entity)
    {
        if (state == null)
            return false;
        ModelEntity model = entity as ModelEntity;
        if (model != null)
        {
            // With an empty stack the model is not attached, yet the state is still reset and true
            // is returned.
            if (state.GetStack().Count > 0)
            {
                state.GetStack().Peek().emlr().Add(model);
            }

            return base.ProcessEntity(state, entity);
        }

        return false;
    }
}
