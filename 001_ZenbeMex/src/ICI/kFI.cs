/*
 * Implements rFU by returning a new TGenerator instance from each rFUiFB call.
 */
namespace ICI
{
    sealed class kFI<TGenerator>
        : rFU where TGenerator : fFU, new()
    {
        public kFI()
        {
        }

        public override fFU rFUiFB()
        {
            return new TGenerator();
        }
    }
}
