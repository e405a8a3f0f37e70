/*
 * Holds a string and a flag that defaults to true, exposes both read-only, and passes them
 * unchanged to Kv.d when QTiFd is called.
 */
namespace bcff2a011dbfc26dcc3a6ab41db
{
    #region Using Directives

    using System;
    #endregion
    [pUb((sUb)1)]
    internal sealed class HT : aT
    {
        public HT(String d)
            : this(d, true)
        {
        }

        [FUb]
        public HT(String d, bool v)
        {
            cav = d;
            caw = v;
        }

        [yUb]
        public string d
        {
            get
            {
                return cav;
            }
        }

        [yUb]
        public override bool v
        {
            get { return caw; }
        }

        /// <summary>
        /// The fields are set only in the constructor, so repeated calls pass the same values.
        /// </summary>
        public override Cz QTiFd()
        {
            return Kv.d(cav, caw);
        }
    }
}
