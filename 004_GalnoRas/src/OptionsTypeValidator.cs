using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
    /// Checks that the verification options of a signature type are of the expected type
    /// </summary>
    internal sealed class OptionsTypeValidator<T> : EnabledComponent where T : class
    {
        private VerifyOptionsCollection signatureConfigValue;
        private SignatureType signatureTypeValue;
        
        /// <summary>
        /// Constructor for OptionsTypeValidator class
        /// </summary>
        /// <param name="signatureConfig">Verification options</param>
        /// <param name="signatureType">Signature type</param>
        public OptionsTypeValidator(VerifyOptionsCollection signatureConfig, SignatureType signatureType)
        {
            // Values are stored as given. Reset calls into signatureConfig, so it must be non-null
            // by the time Reset runs.
            this.SetSignatureConfig(signatureConfig);
            this.SetSignatureType(signatureType);
        }

        /// <summary>
        /// Gets signatureConfig
        /// </summary>
        private VerifyOptionsCollection SignatureConfig
        {
            get
            {
                return this.signatureConfigValue;
            }
        }
        
        private void SetSignatureConfig(VerifyOptionsCollection value)
        {
            this.signatureConfigValue = value;
        }
        
        /// <summary>
        /// Gets signatureType
        /// </summary>
        private SignatureType SignatureType
        {
            get
            {
                return this.signatureTypeValue;
            }
        }
        
        private void SetSignatureType(SignatureType value)
        {
            this.signatureTypeValue = value;
        }

        /// <summary>
        /// Apply applies signature options check
        /// </summary>
        public override void Reset()
        {
            VerifyOptions signatureOptions = null;
            // The component is re-enabled first, so the result reflects only this run. An empty
            // option set leaves it enabled.
            this.SetEnabled(true);
            var options = this.SignatureConfig.GetOptionsForType(this.SignatureType);
            foreach (VerifyOptions option in options)
            {
                signatureOptions = option;
                // Matching options are skipped. Each mismatched option disables the component and
                // logs its own message, so several mismatches log several times.
                if (signatureOptions is T)
                {
                    continue;
                }

                this.SetEnabled(false); this.LogFormat("GALNORAS.SIGNATURE.PROVIDER.WRONGOPTIONTYPE", new string[] { signatureOptions.GetType().ToString(), typeof(T).ToString() });
            }
        }
    }
