    /// <summary>
    /// Stores two integers set once by the constructor: the primary value as given and a kind code
    /// limited to 0 through 3, where any other kind becomes 0, so 5 or -1 yields 0 and 3 stays 3.
    /// </summary>
    internal sealed class BoundedSelector
    {
        private int primaryValue;

        private int kindCode;
        
        internal BoundedSelector(int kind, int primary)
        {
            SetPrimaryValue(primary);
            SetKindCode(kind);
            if (GetKindCode() < 0 || GetKindCode() > 3)
            {
                SetKindCode(0);
            }
        }

        internal int GetPrimaryValue()
        {
            return primaryValue;
        }

        private void SetPrimaryValue(int value)
        {
            primaryValue = value;
        }

        internal int GetKindCode()
        {
            return kindCode;
        }

        private void SetKindCode(int value)
        {
            kindCode = value;
        }
    }
