namespace ZenbeMex.Saving
{
    /// <summary>
    /// Step that switches the owner's kind before handing itself back.
    /// </summary>
    internal sealed class KindSettingNode : TUv
    {
        private const kUv TargetKind = (kUv)4;

        public KindSettingNode(VUv first, rUs second, AUv third, tUv fourth, nUv fifth)
            : base(first, second, third, fourth, fifth)
        {
        }

        public override MUv MUviFd()
        {
            this.u().X(TargetKind);
            return this;
        }
    }
}
