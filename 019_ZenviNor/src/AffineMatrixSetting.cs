/*
 * Holds six float coefficients read from a delimited text setting and pushes them into the
 * document body's transform. IndexOf fills the coefficients from text, Accept copies them into the
 * transform with defaults for out-of-range values, and ToString writes them back in the same
 * order. A coefficient of -32769 means not set, one below the accepted range of -32768 to 32768.
 */
using System.Globalization;
using System.Text;

    internal sealed class AffineMatrixSetting : NumericFormatBase
    {
        /// <summary>
        /// Each coefficient starts at -32769, which Accept treats as out of range and ToString
        /// skips, so a coefficient that was never parsed is neither applied nor written.
        /// </summary>
        internal float CoefficientA = -32769f;
        internal float CoefficientB = -32769f;
        internal float CoefficientC = -32769f;
        internal float CoefficientD = -32769f;
        internal float CoefficientE = -32769f;
        internal float CoefficientF = -32769f;

        public override string GetName()
        {
            return ResourceStrings2.GetString(-922801164);
        }

        public float GetCoefficientA()
        {
            return CoefficientA;
        }

        public void SetCoefficientA(float value)
        {
            CoefficientA = value;
        }

        public float GetCoefficientB()
        {
            return CoefficientB;
        }

        public void SetCoefficientB(float value)
        {
            CoefficientB = value;
        }

        public float GetCoefficientC()
        {
            return CoefficientC;
        }

        public void SetCoefficientC(float value)
        {
            CoefficientC = value;
        }

        public float GetCoefficientD()
        {
            return CoefficientD;
        }

        public void SetCoefficientD(float value)
        {
            CoefficientD = value;
        }

        public float GetCoefficientE()
        {
            return CoefficientE;
        }

        public void SetCoefficientE(float value)
        {
            CoefficientE = value;
        }

        public float GetCoefficientF()
        {
            return CoefficientF;
        }

        public void SetCoefficientF(float value)
        {
            CoefficientF = value;
        }

        /// <summary>
        /// Skips the first two characters, then assigns the delimited tokens to A through F in
        /// order. With fewer than six tokens the later coefficients keep their previous values, and
        /// tokens past the sixth are ignored; for example, tokens 1.5 and 2 set only A=1.5 and B=2.
        /// A token that float.Parse rejects throws, and the coefficients before it stay changed. A
        /// string of two characters or fewer changes nothing. The method returns 0 in every case.
        /// </summary>
        public override int IndexOf(string s)
        {
            if ((s.Length <= 2))
            {
                return 0;
            }

            StringTokenizer t = new StringTokenizer(s.Substring(2), ResourceStrings2.GetString(-923333588));
            
            if ((t.HasMoreTokens()))
            {
                CoefficientA = float.Parse(t.NextToken(), DefaultFormat);
            }

            if ((t.HasMoreTokens()))
            {
                CoefficientB = float.Parse(t.NextToken(), DefaultFormat);
            }

            if ((t.HasMoreTokens()))
            {
                CoefficientC = float.Parse(t.NextToken(), DefaultFormat);
            }

            if ((t.HasMoreTokens()))
            {
                CoefficientD = float.Parse(t.NextToken(), DefaultFormat);
            }

            if ((t.HasMoreTokens()))
            {
                CoefficientE = float.Parse(t.NextToken(), DefaultFormat);
            }

            if ((t.HasMoreTokens()))
            {
                CoefficientF = float.Parse(t.NextToken(), DefaultFormat);
            }

            return 0;
        }

        /// <summary>
        /// Each coefficient within -32768 to 32768 inclusive goes to its transform slot in order A
        /// to F. Otherwise a default replaces it: 0 for A, C and E, and 255 for B, D and F. An
        /// unset coefficient of -32769 therefore always yields its default.
        /// </summary>
        public override void Accept(IDocumentState state)
        {
            if (CoefficientA >= -32768f 
                && CoefficientA <= 32768f)
            {
                state.GetBody().GetTransform().SetX(CoefficientA);
            }
            else
            {
                state.GetBody().GetTransform().SetX(0f);
            }

            if (CoefficientB >= -32768f
                && CoefficientB <= 32768f)
            {
                state.GetBody().GetTransform().SetY(CoefficientB);
            }
            else
            {
                state.GetBody().GetTransform().SetY(255f);
            }

            if (CoefficientC >= -32768f
                && CoefficientC <= 32768f)
            {
                state.GetBody().GetTransform().SetZ(CoefficientC);
            }
            else
            {
                state.GetBody().GetTransform().SetZ(0f);
            }
            
            if (CoefficientD >= -32768f
                && CoefficientD <= 32768f)
            {
                state.GetBody().GetTransform().SetD(CoefficientD);
            }
            else
            {
                state.GetBody().GetTransform().SetD(255f);
            }

            if (CoefficientE >= -32768f
                && CoefficientE <= 32768f)
            {
                state.GetBody().GetTransform().SetE(CoefficientE);
            }
            else
            {
                state.GetBody().GetTransform().SetE(0f);
            }
            
            if (CoefficientF >= -32768f
                && CoefficientF <= 32768f)
            {
                state.GetBody().GetTransform().SetF(CoefficientF);
            }
            else
            {
                state.GetBody().GetTransform().SetF(255f);
            }
        }

        /// <summary>
        /// Starts from the same resource string GetName returns, appends every coefficient not
        /// below -32768 in invariant culture, and ends with a semicolon. A has no leading comma
        /// while B to F each get one, so A=1 and B=2 with the rest unset gives the name followed by
        /// 1,2;.
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder(ResourceStrings2.GetString(-922801164));

            if (CoefficientA >= -32768f)
            {
                result.Append(CoefficientA.ToString(CultureInfo.InvariantCulture));
            }

            if (CoefficientB >= -32768f)
            {
                result.Append(',');
                result.Append(CoefficientB.ToString(CultureInfo.InvariantCulture));
            }
            
            if (CoefficientC >= -32768f)
            {
                result.Append(',');
                result.Append(CoefficientC.ToString(CultureInfo.InvariantCulture));
            }
            
            if (CoefficientD >= -32768f)
            {
                result.Append(',');
                result.Append(CoefficientD.ToString(CultureInfo.InvariantCulture));
            }
            
            if (CoefficientE >= -32768f)
            {
                result.Append(',');
                result.Append(CoefficientE.ToString(CultureInfo.InvariantCulture));
            }
            
            if (CoefficientF >= -32768f)
            {
                result.Append(',');
                result.Append(CoefficientF.ToString(CultureInfo.InvariantCulture));
            }

            result.Append(';');

            return result.ToString();
        }
    }
