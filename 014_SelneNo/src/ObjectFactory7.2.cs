    /// <summary>
    /// Returns a new CadDimensionEntity2, typed as CadEntity5, on every GetPage call.
    /// </summary>
    [LabelAttribute]
    internal sealed class ObjectFactory7 : IPageProvider
    {
        public ObjectFactory7()
        {
        }

        public CadEntity5 GetPage()
        {
            return new CadDimensionEntity2();
        }
    }
