/*
 * Holds a text value whose equality and hash code both ignore case under ordinal rules, so case
 * variants act as one key in hashed collections. GetName wraps the text, when present, in two
 * StringTable fragments and wraps that result in two more.
 */
using System;

internal sealed class DeclarationInfo : INameProvider, IEquatable<DeclarationInfo>
    {
        private string text;

        public DeclarationInfo()
        {
        }

        public DeclarationInfo(string text)
        {
            this.SetText(text);
        }

        public string GetText()
        {
            return this.text;
        }

        public void SetText(string value)
        {
            this.text = value;
        }

        public string GetName()
        {
            // Null text drops the inner fragments entirely, so only the outer pair is returned.
            string str = this.GetText() == null ? string.Empty : StringTable.d(2013520455) + this.GetText() + StringTable.d(2013520458);
            return StringTable.d(2013520435) + str + StringTable.d(2013520386);
        }

        public bool Equals(DeclarationInfo other)
        {
            if (other == null)
                return false;
            // With no operator overload, != compares references here, so the same instance is
            // equal at once.
            if (this != other)
                return string.Equals(this.GetText(), other?.GetText(), StringComparison.OrdinalIgnoreCase);
            return true;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as DeclarationInfo);
        }

        public override int GetHashCode()
        {
            // Using the same OrdinalIgnoreCase comparer as Equals keeps equal objects' hashes
            // equal; null text hashes to 0.
            return this.GetText() == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(this.GetText());
        }

        internal DeclarationInfo Clone()
        {
            return new DeclarationInfo(this.GetText());
        }
    }
