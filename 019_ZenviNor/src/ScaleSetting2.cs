/*
 * Parses a single float from a setting string, applies it as the document body's opacity after
 * converting inches to points, and formats it back into a template string.
 */
using System;

    internal sealed class ScaleSetting2 : NumericFormatBase
    {
        private float _scale;

        public override string GetName()
        {
            return ResourceStrings2.GetString(-922797011);
        }

        public float GetScale()
        {
            return _scale;
        }

        public void SetScale(float value)
        {
            _scale = value;
        }

        /// <summary>
        /// Drops the first two characters and the last one, so xx1.5; parses as 1.5. A string
        /// shorter than three characters makes Substring throw.
        /// </summary>
        public override int IndexOf(string s)
        {
            _scale = float.Parse(s.Substring(2, s.Length - 1 - 2), DefaultFormat);
            
			return 0;
        }

        public override void Accept(IDocumentState state)
        {
	        // Only values from 0 to 32767 inclusive are applied; any other value leaves the body
	        // unchanged.
	        if (_scale >= 0f)
	        {
		        if (_scale <= 32767f)
		        {
			        state.GetBody().SetOpacity(LayoutMath.InchesToPoints(_scale));
		        }
	        }
        }

        public override string ToString()
        {
            var result = _scale.ToString(FourDigitFormat);

            return string.Concat(TextSeparator, ResourceStrings2.GetString(-922797008).Replace(ResourceStrings2.GetString(-923331296), result));
        }
    }
