    /// <summary>
    /// Mutable record of a named numeric parameter, with plain getters and setters for each field.
    /// It holds five strings (name, description, unit, category, tag), minimum, maximum and default
    /// doubles, and an enabled flag. No setter validates its input, so nothing keeps MinValue at or
    /// below MaxValue, or DefaultValue between them. NaN and null are stored as given.
    /// </summary>
    internal sealed class ParameterSet
    {
        private string name;

        private string description;

        private string unit;

        private string category;

        private string tag;

        /// <summary>
        /// Until they are set, the three doubles are 0.0, the strings are null and isEnabled is
        /// false.
        /// </summary>
        private double minValue;

        private bool isEnabled;

        private double maxValue;

        private double defaultValue;

        public string GetName()
        {
            return name;
        }

        public void SetName(string value)
        {
            name = value;
        }

        public string GetDescription()
        {
            return description;
        }

        public void SetDescription(string value)
        {
            description = value;
        }

        public string GetUnit()
        {
            return unit;
        }

        public void SetUnit(string value)
        {
            unit = value;
        }

        public string GetCategory()
        {
            return category;
        }

        public void SetCategory(string value)
        {
            category = value;
        }

        public string GetTag()
        {
            return tag;
        }

        public void SetTag(string value)
        {
            tag = value;
        }

        public double GetMinValue()
        {
            return minValue;
        }

        public void SetMinValue(double value)
        {
            minValue = value;
        }

        /// <summary>
        /// Reports the stored flag only; no other member of this class reads it.
        /// </summary>
        public bool GetIsEnabled()
        {
            return isEnabled;
        }

        public void SetIsEnabled(bool value)
        {
            isEnabled = value;
        }

        public double GetMaxValue()
        {
            return maxValue;
        }

        public void SetMaxValue(double value)
        {
            maxValue = value;
        }

        public double GetDefaultValue()
        {
            return defaultValue;
        }

        public void SetDefaultValue(double value)
        {
            defaultValue = value;
        }
    }
