/*
 * Handles a sample-curve element: the factory method creates the SampleBuffer6 that ReadEntity
 * fills from the header and that ProcessEntity attaches to the current owner before the base
 * processing.
 */
using System; // Exception

/// <seealso cref="SolidStreamHandler" />
/// <seealso cref="CodecBase4" />
internal class SolidStreamHandler : CodecBase4
{
    #region Methods

    #region Internal Methods

    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new SampleBuffer6();
    }

    /// <exception cref="Exception">Thrown when the render state is missing.</exception>
    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        SampleBuffer6 vRCurve;
        int vCount;

        // A missing state throws, while a wrong element type or a missing header returns false.
        if (state == null)
        {
            throw new Exception("DwgApplication == NULL!");
        }

        vRCurve = element as SampleBuffer6;
        if (vRCurve == null)
        {
            return false;
        }

        if (state.GetHeader() == null)
        {
            return false;
        }

        try
        {
            // The header first yields a count, then three times that many values are read as the
            // samples, so a count of 4 requests 12. Any exception during these reads makes the
            // method return false.
            vCount = state.GetHeader().__nb8657ea6b4170abd9ef9976c();
            vRCurve.SetSamples(state.GetHeader().__ne72e56a37e6939219efab4b5(vCount * 3));
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
    {
        SampleBuffer6 vRCurve;

        if (state == null)
        {
            return false;
        }

        vRCurve = element as SampleBuffer6;
        if (vRCurve == null)
        {
            return false;
        }

        // add to owner list
        if (state.GetStack().Count > 0)
        {
            (state.GetStack().Peek()).emlr().Add(vRCurve);
        }

        // When the state stack is not empty, the element has already been added to the emlr list
        // of the top entry; with an empty stack it is only passed on to the base.
        return base.ProcessEntity(state, vRCurve);
    }

    #endregion Internal Methods

    #endregion Methods
}
