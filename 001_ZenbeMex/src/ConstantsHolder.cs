internal sealed partial class ConstantsHolder : BaseHolder
{
    private sealed partial class NullMarkerA
    {
        private NullMarkerA()
        {
        }
        static NullMarkerA()
        {
            // The static constructor creates Instance the first time the type is used, and the
            // private constructor keeps code outside the class from making others.
            Instance = new ConstantsHolder.NullMarkerA();
        }
    }
    private sealed partial class NullMarkerB
    {
        private NullMarkerB()
        {
        }
        static NullMarkerB()
        {
            // Same pattern as NullMarkerA, with its own separate Instance.
            Instance = new ConstantsHolder.NullMarkerB();
        }
    }
}
