/// <summary>
/// A public two-element Argument array plus a public completion flag, neither checked here.
/// </summary>
internal sealed class ArgumentSlots
    {
        public bool isComplete;
        public readonly Argument[] slots = new Argument[2];
    }
