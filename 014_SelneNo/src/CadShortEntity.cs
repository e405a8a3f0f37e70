using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[EntityMarker]
internal sealed class CadShortEntity : CadEntityBase<short> {
        /// <summary>
        /// Initializes a new instance of the <see cref="CadShortEntity"/> class.
        /// </summary>
        /// <param name="tag">The tag.</param>
        public CadShortEntity(CadEntityAttribute tag) {
            // Unlike the two-argument and three-argument constructors, this one assigns only the
            // tag field and passes no codes or default value to the base.
            this.bmkx = tag;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CadShortEntity"/> class.
        /// </summary>
        public CadShortEntity() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CadShortEntity"/> class.
        /// </summary>
        /// <param name="tag">Entity attribute tag.</param>
        /// <param name="codes">Accepted codes.</param>
        public CadShortEntity(CadEntityAttribute tag, CadEntityOwner codes) : base(tag, codes) {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CadShortEntity" /> class.
        /// </summary>
        /// <param name="tag">Entity attribute tag.</param>
        /// <param name="codes">Accepted codes.</param>
        /// <param name="defaultValue">Default attribute value.</param>
        public CadShortEntity(CadEntityAttribute tag, CadEntityOwner codes, short defaultValue) : base(tag, codes, defaultValue) {
        }

        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name="code">The code.</param>
        public override void ReadValue(CadShortReader code) {
            // Reads the value from the reader here, rather than taking a boxed object.
            this.tzi(code.__na3b363f36a8f89a4a9f4339a());
        }
        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void ReadValue(object value) {
            // Unboxing requires the boxed object to be exactly a short. A boxed int or other
            // numeric type throws InvalidCastException, and null throws NullReferenceException, so
            // callers must convert before passing the value.
            this.tzi((short)value);
        }
        /// <summary>
        /// Gets the attribute value.
        /// </summary>
        internal override object ReadValue() {
            // The short is boxed on each call, so every call returns a new object.
            return this.tzh();
        }
    }
