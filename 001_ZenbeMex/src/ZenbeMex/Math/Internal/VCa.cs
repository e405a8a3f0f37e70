namespace ZenbeMex.Math.Internal
{
    /// <summary>
    /// Provides an options to export OfficeMath objects in WordML format.
    /// </summary>
    internal sealed class VCa : ZenbeMex.Math.Internal.UCi
    {
        internal VCa(ZenbeMex.Document document) : base(document, ZenbeMex.SaveFormat.WordML)
        {
        }

        protected override void UCiiFO(ZenbeMex.Math.OfficeMath officeMath, ZenbeMex.Drawing.Shape shape)
        {
            // The shape gets property 780 from the formula image size computed by YCa.c for this
            // OfficeMath.
            shape.V3(780, ZenbeMex.Math.Internal.YCa.c(officeMath, true));
        }
    }

}
