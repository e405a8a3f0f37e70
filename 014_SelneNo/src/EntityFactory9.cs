    /// <summary>
    /// Returns a new BlockLinearGrip on every GetPage call.
    /// </summary>
    [LabelAttribute]
    internal sealed class EntityFactory9 : IPageSource
    {
        public EntityFactory9()
        {
        }

        public CadEntity8 GetPage()
        {
            return new BlockLinearGrip();
        }
    }
