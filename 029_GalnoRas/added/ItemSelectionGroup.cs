internal sealed partial class ItemSelectionGroup
{
    internal sealed partial class ItemEntry
    {
        public ItemSelectionGroup GetOwner()
        {
            return owner;
        }

        public bool IsActive()
        {
            return isActive;
        }

        private void SetEnabled(bool value)
        {
            enabled = value;
        }

        private void SetText(string value)
        {
            text = value;
        }

        private void SetValue(string value)
        {
            this.value = value;
        }
    }
}
