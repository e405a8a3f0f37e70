    /// <summary>
    /// Keeps six values fixed at construction and returns them through the CellRange7 overrides,
    /// plus one settable flag. The owner cell is what both MinValue and FirstDefined return and
    /// what IsFirstResult compares against through CellRange7.SameCell. IsReadOnly returns the
    /// fifth constructor argument and IsEmpty the sixth.
    /// </summary>
    internal abstract class ArrayIteratorBase : CellRange7
    {
        /// <summary>
        /// The only state callers can change, through SetFlag; it starts false.
        /// </summary>
        private bool flag;
        protected readonly Cell2 cipher;

        protected readonly ValueKind4 parameters;

        protected readonly bool forEncryption;

        protected readonly bool usesPadding;

        /// <summary>
        /// Starts as the keyLen argument. Unlike the readonly fields, it and nonceLength can be
        /// changed by subclasses after construction.
        /// </summary>
        protected int macBits;

        protected int nonceLength;

        public ArrayIteratorBase(ValueKind4 algorithm, Cell2 ownerInfo, int keyLen, int saltLen, bool isSha512, bool isForIntegrity)
        {
            parameters = algorithm;
            cipher = ownerInfo;
            macBits = keyLen;
            nonceLength = saltLen;
            forEncryption = isSha512;
            usesPadding = isForIntegrity;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override bool GetFlag()
        {
            return flag;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override void SetFlag(bool value)
        {
            flag = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override ValueKind4 Context()
        {
            return parameters;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override Cell2 MinValue()
        {
            return cipher;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override Cell2 FirstDefined()
        {
            return cipher;
        }

        public override bool IsFirstResult(Cell2 cell)
        {
            return CellRange7.SameCell(cell, cipher);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override bool IsReadOnly()
        {
            return forEncryption;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override bool IsEmpty()
        {
            return usesPadding;
        }
    }
