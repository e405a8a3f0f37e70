using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using GalnoRas.Signature.Options;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Represents base metadata signature.<br/>
    /// Metadata signatures describe data which could be added into document without visual appearance.<br/>
    /// Arbitrary application metadata signatures could be added into document (supported only for Pdf documents)
    /// and then read by the same application.<br/>
    /// Document property metadata signatures reflect document properties and could be read by other applications.
    /// Not all document types support document properties metadata signatures.<br/>
    /// <br/>
    /// Metadata signatures could be added into document and then read or verified.<br/>
    /// Each metadata signature has name and value. There could be several metadata signatures in document
    /// with the same name. In example, you could add multiple Pdf application metadata signatures with the same name
    /// "MetadataSignature".<br/>
    /// Value of metadata signature could be changed when it has been added to document.<br/>
    /// When metadata signature is verified name and value could be provided to compare with original.
    /// </summary>
    [ComVisible(false)]
    public abstract class MetadataSignature : BaseSignature
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MetadataType type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IDataEncryption dataEncryption;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object fValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MetadataSignOptions fSignOptions;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public object Value { 
            get { return GetValue(); }
            // Assigning goes through SetValue, which resets Type to Undefined before detecting it
            // again. Without that reset, TrySetType would refuse to replace a type set earlier.
            // Null and unsupported kinds leave Type Undefined: 5 gives Integer, 5L stays
            // Undefined, "5" gives String.
            set { SetValue(value); }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public MetadataType Type
        {
            get { return type; }
            private set { type = value; }
        }

        /// <summary>
        /// Gets or Sets the data encryption.
        /// </summary>
        /// <value>
        /// The data encryption.
        /// </value>
        public IDataEncryption DataEncryption
        {
            get { return dataEncryption; }
            set { dataEncryption = value; }
        }

        #endregion Properties

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataSignature"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        protected MetadataSignature(string name, object value) : base(SignatureType.Metadata)
        {
            Name = name;
            // SetValue is virtual, so an override in a derived class runs here before that class's
            // own constructor body.
            SetValue(value);
        }

        #endregion Constructors and Destructors

        #region Public Methods and Operators

        /// <summary>
        /// Gets the data.
        /// If the metadata signature data encryption is null
        /// the metadata search options data encryption will be used to decrypt the data.
        /// </summary>
        /// <typeparam name="T">The type of the result.</typeparam>
        /// <returns>Returns the data.</returns>
        public T GetData<T>() where T : class
        {
            // The signature's own encryption takes precedence. The search options are used only
            // when it is null, and base.GetData receives null when neither is set.
            IDataEncryption dataEncryptionToUse = this.dataEncryption;
            if (dataEncryptionToUse == null)
            {
                var searchOptions = this.GetSearchOptions() as MetadataSearchOptions;
                dataEncryptionToUse = searchOptions?.DataEncryption;
            }

            return base.GetData<T>(dataEncryptionToUse);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// Returns true if the specified object is equal to the current object have equals names and equals values; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // probably passed object is not the same signature instance
            var result = base.Equals(obj);
            if (result)
            {
                // cast "obj" to MetadataSignature
                var otherMetadataSignature = obj as MetadataSignature;
                // Any object that is not a MetadataSignature makes the result false. Name and
                // value are compared only after base equality holds.
                result = otherMetadataSignature != null;
                if (result)
                {
                    // compare Name
                    result &= Name == otherMetadataSignature.Name;
                    // compare Value
                    result &= object.Equals(Value, otherMetadataSignature.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// Returns 4-byte hash code for the current Object.
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns the boolean value of the metadata signature.
        /// </summary>
        /// <returns>
        /// Returns the boolean value of the metadata signature.
        /// </returns>
        public virtual bool ToBoolean()
        {
            // Check whether the value has been typecasted successfully.
            var result = false;
            // Returned unchanged when no branch succeeds, so a failed conversion yields false
            // together with a reported error.
            var temp = false;
            // Check the metadata type and typecast the value.
            if (Value != null)
            {
                // Reached only for a non-null value. A null value skips the switch and ends in the
                // WRONGTYPECASTING report, returning false.
                try
                {
                    switch (this.Type)
                    {
                        case MetadataType.Boolean:
                            temp = (bool)Value;
                            result = true;
                            break;
                        case MetadataType.Integer:
                            // Any nonzero value is true; for example, -3 gives true.
                            int intValue = (int)Value;
                            temp = intValue != 0;
                            result = true;
                            break;
                        case MetadataType.Double:
                            // Both 0.0 and -0.0 give false. NaN compares unequal to zero and gives
                            // true.
                            temp = (double)Value != 0;
                            result = true;
                            break;
                        case MetadataType.String:
                            // If the string presents a number, classify '0' as 'False'.
                            var str = this.ToString();
                            // Integer text is tried first. "0" gives false, while "42" and " 7 "
                            // give true, since the default integer style allows surrounding white
                            // space.
                            if (int.TryParse(str, out int i))
                            {
                                temp = i != 0;
                                result = true;
                            }

                            // Only text that is not an integer reaches the boolean parse, which
                            // accepts "True" or "false" in any letter case. Text such as "yes"
                            // fails and is reported.
                            if (!result)
                            {
                                // If the string presents a boolean, parse it.
                                if (bool.TryParse(str, out bool b))
                                {
                                    temp = b;
                                    result = true;
                                }
                            }

                            break;
                        // DateTime and Undefined values have no boolean form and end in the report
                        // below.
                        default:
                            temp = false;
                            result = false;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // An exception from a cast leaves result false, so when ReportError returns,
                    // the WRONGTYPECASTING report below follows this one.
                    ErrorReporter2.ReportError(GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.ERRORTYPECASTING",
                        new object[] { this.Value, "Boolean", ex.Message });
                }
            }

            // Check whether the value has been typecasted successfully. If there was a problem report the error.
            if (!result)
            {
                ErrorReporter2.ReportError(GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.WRONGTYPECASTING",
                    new object[] { this.Value, "Boolean" });
            }

            return temp;
        }

        /// <summary>
        /// Returns the interger value of the metadata signature.
        /// </summary>
        /// <returns>
        /// Returns the interger value of the metadata signature.
        /// </returns>
        public virtual int ToInteger()
        {
            // Check the metadata type and typecast the value.
            int temp = 0;
            var result = false;
            try
            {
                // Unlike ToBoolean, there is no null check here. A null Value under a
                // non-Undefined Type fails its unboxing cast and lands in the catch block.
                switch (this.Type)
                {
                    case MetadataType.Boolean:
                        temp = ((bool)Value) ? 1 : 0;
                        result = true;
                        break;
                    case MetadataType.Integer:
                        temp = (int)Value;
                        result = true;
                        break;
                    case MetadataType.Double:
                        // The cast truncates toward zero: 2.9 gives 2, and -2.9 gives -2. In an
                        // unchecked context, a double outside the int range gives an unspecified
                        // value instead of an exception.
                        temp = (int)(double)Value;
                        result = true;
                        break;
                    case MetadataType.String:
                        // Parsed with the current culture and the plain integer style, so "12.0"
                        // or "1,000" fail and return 0 with a report.
                        result = int.TryParse(this.ToString(), out temp);
                        break;
                    // DateTime values have no integer form and return 0 with a report.
                    default:
                        temp = 0;
                        result = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorReporter2.ReportError(GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.ERRORTYPECASTING",
                    new object[] { Value, "Integer", ex.Message });
            }

            // Check whether the value has been typecasted successfully. If there was a problem report the error.
            if (!result)
            {
                ErrorReporter2.ReportError(GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.WRONGTYPECASTING",
                    new object[] { Value, "Integer" });
            }

            return temp;
        }

        /// <summary>
        /// Returns the decimal value of the metadata signature.
        /// </summary>
        /// <returns>
        /// Returns the decimal value of the metadata signature.
        /// Using IFormatProvider equals to the default culture of the settings.
        /// </returns>
        public virtual decimal ToDecimal()
        {
            // Text values are parsed with the settings' DefaultCulture, not the current thread
            // culture.
            return this.ToDecimal(this.GetSettings().DefaultCulture);
        }

        /// <summary>
        /// Returns the decimal value of the metadata signature.
        /// </summary>
        /// <param name="provider">An object that provides culture-specific formatting information about string.</param>
        /// <returns>
        /// Returns the decimal value of the metadata signature.
        /// </returns>
        public virtual decimal ToDecimal(IFormatProvider provider)
        {
            // Check the metadata type and typecast the value.
            decimal temp = 0;
            var result = false;
            try
            {
                switch (this.Type)
                {
                    case MetadataType.Boolean:
                        // Boolean goes through ToBoolean, giving exactly 1 or 0.
                        temp = (decimal)(ToBoolean() ? 1 : 0);
                        result = true;
                        break;
                    case MetadataType.Integer:
                        temp = (int)Value;
                        result = true;
                        break;
                    case MetadataType.Double:
                        // Convert.ToDecimal throws OverflowException for NaN, infinity or
                        // magnitudes beyond the decimal range. The catch reports that, and 0 is
                        // returned.
                        temp = Convert.ToDecimal(Value);
                        result = true;
                        break;
                    case MetadataType.String:
                        var str = this.ToString();
                        // With a null provider no parse is attempted, so result stays false and 0
                        // is returned with a report.
                        if (provider != null)
                        {
                            // Float plus AllowThousands accepts a sign, decimal point, exponent,
                            // surrounding white space and group separators, but no currency
                            // symbol. Under the invariant culture, "1,234.5e2" gives 123450.
                            result = decimal.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, provider, out temp);
                        }

                        break;
                    // DateTime values land here and return 0 with a report.
                    default:
                        temp = 0;
                        result = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorReporter2.ReportError(GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.ERRORTYPECASTING",
                    new object[] { Value, "Decimal", ex.Message });
            }

            // Check whether the value has been typecasted successfully. If there was a problem report the error.
            if (!result)
            {
                ErrorReporter2.ReportError(GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.WRONGTYPECASTING",
                    new object[] { Value, "Decimal" });
            }

            return temp;
        }

        /// <summary>
        /// Returns the double value of the metadata signature.
        /// </summary>
        /// <returns>
        /// Returns the double value of the metadata signature.
        /// Using IFormatProvider equals to the default culture of the settings.
        /// </returns>
        public virtual double ToDouble()
        {
            return this.ToDouble(this.GetSettings().DefaultCulture);
        }

        /// <summary>
        /// Returns the double value of the metadata signature.
        /// </summary>
        /// <param name="provider">An object that provides culture-specific formatting information about string.</param>
        /// <returns>
        /// Returns the double value of the metadata signature.
        /// </returns>
        public virtual double ToDouble(IFormatProvider provider)
        {
            // Check the metadata type and typecast the value.
            double temp = 0;
            var result = false;
            try
            {
                switch (this.Type)
                {
                    case MetadataType.Boolean:
                        temp = ToBoolean() ? 1 : 0;
                        result = true;
                        break;
                    case MetadataType.Integer:
                        temp = (int)Value;
                        result = true;
                        break;
                    case MetadataType.Double:
                        temp = Convert.ToDouble(Value);
                        result = true;
                        break;
                    case MetadataType.String:
                        var str = this.ToString();
                        if (provider != null)
                        {
                            // The provider decides the separators: under de-DE, "1.234,5" gives
                            // 1234.5.
                            result = double.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, provider, out temp);
                        }

                        break;
                    default:
                        temp = 0;
                        result = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorReporter2.ReportError(GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.ERRORTYPECASTING",
                    new object[] { Value, "Double", ex.Message });
            }

            // Check whether the value has been typecasted successfully. If there was a problem report the error.
            if (!result)
            {
                ErrorReporter2.ReportError(GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.WRONGTYPECASTING",
                    new object[] { Value, "Double" });
            }

            return temp;
        }

        /// <summary>
        /// Returns the single value of the metadata signature.
        /// </summary>
        /// <returns>
        /// Returns the single value of the metadata signature.
        /// Using IFormatProvider equals to the default culture of the settings.
        /// </returns>
        public virtual float ToSingle()
        {
            return this.ToSingle(this.GetSettings().DefaultCulture);
        }

        /// <summary>
        /// Returns the single value of the metadata signature.
        /// </summary>
        /// <param name="provider">An object that provides culture-specific formatting information about string.</param>
        /// <returns>
        /// Returns the single value of the metadata signature.
        /// </returns>
        public virtual float ToSingle(IFormatProvider provider)
        {
            // Check the metadata type and typecast the value.
            float temp = 0;
            var result = false;
            try
            {
                switch (this.Type)
                {
                    case MetadataType.Boolean:
                        temp = ToBoolean() ? 1 : 0;
                        result = true;
                        break;
                    case MetadataType.Integer:
                        temp = (int)Value;
                        result = true;
                        break;
                    case MetadataType.Double:
                        // Narrowing to float keeps about 7 significant digits. A double beyond the
                        // float range becomes infinity rather than throwing.
                        temp = Convert.ToSingle(Value);
                        result = true;
                        break;
                    case MetadataType.String:
                        var str = this.ToString();
                        if (provider != null)
                        {
                            result = float.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, provider, out temp);
                        }

                        break;
                    default:
                        temp = 0;
                        result = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorReporter2.ReportError(GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.ERRORTYPECASTING",
                    new object[] { Value, "Double", ex.Message });
            }

            // Check whether the value has been typecasted successfully. If there was a problem report the error.
            if (!result)
            {
                ErrorReporter2.ReportError(GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.WRONGTYPECASTING",
                    new object[] { Value, "Double" });
            }

            return temp;
        }

        /// <summary>
        /// Returns the DateTime value of the metadata signature.
        /// </summary>
        /// <returns>
        /// Returns the DateTime value of the metadata signature.
        /// Using IFormatProvider equals to the default culture of the settings.
        /// </returns>
        public virtual DateTime ToDateTime()
        {
            return this.ToDateTime(this.GetSettings().DefaultCulture);
        }

        /// <summary>
        /// Returns the DateTime value of the metadata signature.
        /// </summary>
        /// <param name="provider">An object that provides culture-specific formatting information about string.</param>
        /// <returns>
        /// Returns the DateTime value of the metadata signature.
        /// </returns>
        public virtual DateTime ToDateTime(IFormatProvider provider)
        {
            // Check the metadata type and typecast the value.
            DateTime temp = DateTime.MinValue;
            var result = false;
            try
            {
                switch (this.Type)
                {
                    case MetadataType.DateTime:
                        temp = (DateTime)Value;
                        result = true;
                        break;
                    // An Integer value is first formatted as text and then parsed as a date, so it
                    // converts only when that text is a valid date under the provider.
                    case MetadataType.Integer:
                    case MetadataType.String:
                        // A null provider makes TryParse use the current culture.
                        // DateTimeStyles.None leaves text without an offset as an unspecified
                        // kind.
                        result = DateTime.TryParse(this.ToString(), provider, DateTimeStyles.None, out temp);
                        break;
                    // Boolean and Double values are not dates. They return DateTime.MinValue with
                    // a report.
                    default:
                        temp = DateTime.MinValue;
                        result = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorReporter2.ReportError(GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.ERRORTYPECASTING",
                    new object[] { Value, "DateTime", ex.Message });
            }

            // Check whether the value has been typecasted successfully. If there was a problem report the error.
            if (!result)
            {
                ErrorReporter2.ReportError(GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.WRONGTYPECASTING",
                    new object[] { Value, "DateTime" });
            }

            return temp;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            var result = String.Empty;
            // Boolean, Integer, Double and DateTime go through the conversion methods and are
            // formatted with the current thread culture, not DefaultCulture. Types outside the
            // switch give an empty string.
            switch (Type)
            {
                case MetadataType.Undefined:
                    result = String.Empty;
                    break;
                case MetadataType.Boolean:
                    result = ToBoolean().ToString();
                    break;
                case MetadataType.Integer:
                    result = ToInteger().ToString();
                    break;
                case MetadataType.Double:
                    result = ToDouble().ToString();
                    break;
                case MetadataType.DateTime:
                    result = ToDateTime().ToString();
                    break;
                case MetadataType.String:
                    result = Value != null ? Value.ToString() : string.Empty;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance using the specified format.
        /// 
        /// ToString(String)	Converts (formats) the value of the current instance to its equivalent string representation by using the specified format.
        /// For Boolean metadata signature, this method produces String values that are identical to those produced by the <see cref="ToString()"/> method. 
        /// For Integer metadata signature, this method produces String values that are identical to those produced by the <see cref="ToString()"/> method. 
        /// For Double metadata signature, this method produces String values that are identical to those produced by the <see cref="ToString()"/> method. 
        /// For DateTime metadata signature, this method produces String values that are identical to those produced by the <see cref="ToString()"/> method. 
        /// For Undefined metadata type DateTime metadata signature, returns empty string.
        /// 
        /// Refer to the samples for more details.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance using the specified format.
        /// </returns>
        public virtual string ToString(string format)
        {
            return this.ToString(format, GetSettings().DefaultCulture);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance using the specified format using the specified localized formatting conventions.
        /// 
        /// ToString(String, IFormatProvider)	Converts (formats) the value of the current instance to its equivalent string representation by using the specified format and culture-specific formatting information.
        /// For Boolean metadata signature, the provider parameter is ignored. This method produces String values that are identical to those produced by the ToString() method. 
        /// For Integer metadata signature, this method produces String values that are identical to those produced by the <see cref="ToString()"/> method. 
        /// For Double metadata signature, this method produces String values that are identical to those produced by the <see cref="ToString()"/> method. 
        /// For DateTime metadata signature, this method produces String values that are identical to those produced by the <see cref="ToString()"/> method. 
        /// For Undefined metadata type DateTime metadata signature, returns empty string.
        /// 
        /// Refer to the samples for more details.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="provider">The provider.</param>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance using the specified format and provider.
        /// </returns>
        public virtual string ToString(string format, IFormatProvider provider)
        {
            switch (Type)
            {
                case MetadataType.Undefined:
                    return String.Empty;
                case MetadataType.Boolean:
                    return ToBoolean().ToString(provider);
                case MetadataType.Integer:
                    return ToInteger().ToString(format, provider);
                case MetadataType.Double:
                    return ToDouble().ToString(format, provider);
                case MetadataType.DateTime:
                    return ToDateTime().ToString(format, provider);
                case MetadataType.String:
                    return string.Format("{0}", Value);
                default:
                    return String.Empty;
            }
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Gets the field value.
        /// </summary>
        /// <value>
        /// The field value.
        /// </value>
        protected object FValue {
            get { return fValue; }
            set { fValue = value; }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>value of the MetadataSignature.</returns>
        protected virtual object GetValue()
        {
            // Type is detected from FValue when the value is set. An override returning something
            // else leaves Type describing the stored field, and the conversions still cast by that
            // Type.
            return FValue;
        }

        /// <summary>
        /// Tries to Set the metadata type and returns if metadata exists and type defined exactly. 
        /// </summary>
        /// <typeparam name="T">Type of the metadata.</typeparam>
        /// <param name="metadataType">The metadata type to set.</param>
        /// <returns>Returns true if metadata exists and type defined exactly.</returns>
        internal bool TrySetType<T>(MetadataType metadataType)
        {
            // Detection succeeds only while Type is still Undefined, so the first match in
            // SetValue's chain wins. The runtime type must equal T exactly: a long, float or
            // decimal value matches none and stays Undefined. FValue must not be null here,
            // because GetType would throw.
            var result = Type == MetadataType.Undefined && FValue.GetType().Equals(typeof(T));
            if (result)
            {
                // Set type.
                SetType(metadataType);
            }

            return result;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        protected virtual void SetValue(object value)
        {
            // Set type Undefined.
            SetType(MetadataType.Undefined);
            // Set value.
            FValue = value;
            // Check value.
            if (FValue != null)
            {
                // Check value type.
                if (!(
                    // Boolean value.
                    TrySetType<bool>(MetadataType.Boolean) ||
                    // Integer value.
                    TrySetType<int>(MetadataType.Integer) ||
                    // Double value.
                    TrySetType<double>(MetadataType.Double) ||
                    // DateTime value.
                    TrySetType<DateTime>(MetadataType.DateTime) ||
                    // String value.
                    TrySetType<string>(MetadataType.String)))
                {
                    // For not supported value set type Undefined.
                    SetType(MetadataType.Undefined);
                }
            }
        }

        /// <summary>
        /// Get the signature sign options.
        /// </summary>
        /// <returns>Returns the signature sign options.</returns>
        internal MetadataSignOptions GetSignOptions()
        {
            return fSignOptions;
        }

        /// <summary>
        /// Sets the signature sign options.
        /// </summary>
        /// <param name="signOptions">The sign options.</param>
        internal void SetSignOptions(MetadataSignOptions signOptions)
        {
            this.fSignOptions = signOptions;
        }

        /// <summary>
        /// Checks if signature value should be encrypted.
        /// </summary>
        /// <returns>
        /// Returns true if DataEncryption of the signature or of the sign options is set.
        /// </returns>
        internal bool HasEncryption()
        {
            // The signature's own encryption is checked before the sign options, the same order
            // EncryptValue uses to pick one.
            if (this.DataEncryption != null)
            {
                return true;
            }

            var signOptions = GetSignOptions();
            if (signOptions != null)
            {
                return signOptions.DataEncryption != null;
            }

            return false;
        }

        /// <summary>
        /// Converts the signature value to string using DataEncryption of the signature or sign options.
        /// Uses the signature DataEncryption if it is set, if not - uses the sign options DataEncryption. 
        /// </summary>
        /// <returns>The string value of the signature.</returns>
        internal string GetEncryptedText()
        {
            return EncryptValue(Value);
        }

        /// <summary>
        /// Converts the object to string using DataEncryption of the signature or sign options.
        /// Uses the signature DataEncryption if it is set, if not - uses the sign options DataEncryption. 
        /// </summary>
        /// <param name="value">The object to converting.</param>
        /// <returns>
        /// The string value of the object.
        /// </returns>
        internal string EncryptValue(object value)
        {
            // Same precedence as HasEncryption. When neither is set, the serializer receives null.
            var dataEncryption = DataEncryption ?? GetSignOptions()?.DataEncryption;
            return SerializationHelper.SerializeValue(value, dataEncryption);
        }

        /// <summary>
        /// Returns a shallow copy of metadata signature.
        /// </summary>
        /// <returns>Shallow copy of the metadata signature.</returns>
        public override object Clone()
        {
            return null;
        }

        /// <summary>
        /// Returns a shallow copy of metadata signature with specified value.
        /// </summary>
        /// <returns>Shallow copy of the metadata signature with specified value.</returns>
        public virtual MetadataSignature Clone(object value)
        {
            return null;
        }

        /// <summary>
        /// Returns the value of the metadata signature as a <see cref="System.String"/>. 
        /// Encrypts the value (if data encryption is specified).
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents value of this instance.
        /// </returns>
        internal string GetDisplayValue()
        {
            var result = string.Empty;
            switch (Type)
            {
                // A non-null Undefined value, such as a long, is always serialized through
                // GetEncryptedText, whether or not any encryption is set.
                case MetadataType.Undefined:
                    result = string.Empty;
                    if (FValue != null)
                    {
                        result = GetEncryptedText();
                    }

                    break;
                case MetadataType.Boolean:
                    result = ToBoolean().ToString();
                    break;
                case MetadataType.Integer:
                    result = ToInteger().ToString();
                    break;
                case MetadataType.Double:
                    result = ToDouble().ToString();
                    break;
                case MetadataType.DateTime:
                    result = ToDateTime().ToString();
                    break;
                // Only String values go through encryption. The Boolean, number and date cases
                // above write plain text in the current culture.
                case MetadataType.String:
                    result = string.Empty;
                    if (Value != null)
                    {
                        result = Value.ToString();
                    }

                    // When encryption applies, the encrypted text replaces the plain text.
                    if (HasEncryption())
                    {
                        result = GetEncryptedText();
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> value of signature that represents this instance using the specified format and provider.
        /// Encrypts the value.
        /// </summary>
        /// <param name="format">A <see cref="System.String"/> specifying the format to use.</param>
        /// <param name="provider">A <see cref="System.IFormatProvider"/> to use to format the value.</param>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        internal string FormatValue(string format, IFormatProvider provider)
        {
            // Format and provider apply only to Integer, Double and DateTime, and Boolean uses the
            // provider alone. Undefined and String follow the same encryption rules as
            // GetDisplayValue.
            switch (Type)
            {

                case MetadataType.Undefined:
                    // A variable declared in one case belongs to the whole switch block, which is
                    // why the String case below assigns it without declaring it.
                    string result = String.Empty;
                    if (FValue != null)
                    {
                        result = GetEncryptedText();
                    }

                    return result;

                case MetadataType.Boolean:
                    return ToBoolean().ToString(provider);

                case MetadataType.Integer:
                    return ToInteger().ToString(format, provider);

                case MetadataType.Double:
                    return ToDouble().ToString(format, provider);

                case MetadataType.DateTime:
                    return ToDateTime().ToString(format, provider);

                case MetadataType.String:
                    result = String.Empty;
                    if (Value != null)
                    {
                        result = Value.ToString();
                    }

                    if (HasEncryption())
                    {
                        result = GetEncryptedText();
                    }

                    return result;
                default:
                    return String.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Converting signature settings.
        /// </summary>
        /// <returns>Always null.</returns>
        internal override SignatureMetaInfo CreateMetaInfo()
        {
            return null;
        }

        /// <summary>
        /// Converting validations.
        /// </summary>
        /// <returns>Always false.</returns>
        internal override bool GetValidationSignInvisible()
        {
            return false;
        }

        /// <summary>
        /// Sets the metadata type.
        /// </summary>
        /// <param name="metadataType">The metadata type to set.</param>
        protected internal void SetType(MetadataType metadataType)
        {
            // Does not look at the stored value. Every conversion casts Value according to Type,
            // so a Type that disagrees with the value's runtime kind sends the cast into the catch
            // block and returns the default result.
            type = metadataType;
        }
    }
}
