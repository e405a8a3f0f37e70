/// <summary>
/// A PinSet fixed to object type BLOCKROTATEACTION at construction, holding a list of
/// ValueDescriptorBase items that starts empty; SetItems replaces the list object itself, and
/// Accept dispatches to the visitor's VisitRecord40.
/// </summary>
[TagAttribute]
internal sealed class ItemCollection2 : PinSet
    {
        private System.Collections.Generic.List<ValueDescriptorBase> items;

        public ItemCollection2()
            : base()
        {
            SetObjectType(ObjectType.BLOCKROTATEACTION);
            items = new System.Collections.Generic.List<ValueDescriptorBase>();
        }

        public System.Collections.Generic.List<ValueDescriptorBase> GetItems()
        {
            return items;
        }

        public void SetItems(System.Collections.Generic.List<ValueDescriptorBase> value)
        {
            items = value;
        }

        internal override void Accept(RecordVisitor visitor)
        {
            visitor.VisitRecord40(this);
        }
    }
