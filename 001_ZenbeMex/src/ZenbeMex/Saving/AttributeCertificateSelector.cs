/*
 * Decides whether an object is an attribute certificate that meets a set of optional criteria: a
 * whole certificate, serial number, holder, issuer, a validity time, and sets of target names and
 * target groups. Setters fill the criteria and Match tests a candidate against each one that is
 * set, returning false at the first check that fails. Target checks read the certificate's
 * target-information extension and use ContainsTarget to scan its entries. Clone builds a new
 * selector from an existing one so it can be changed separately.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace ZenbeMex.Saving
{
    internal sealed class AttributeCertificateSelector : ISelector, ICloneable
    {
        public AttributeCertificateSelector()
        {
        }

        /// <summary>
        /// The clone shares the same criterion objects as the source, but gets its own HashSet
        /// instances for target names and groups, so a later Add on one selector's set does not
        /// change the other's set.
        /// </summary>
        private AttributeCertificateSelector(AttributeCertificateSelector src)
        {
            m_AttributeCert = src.m_AttributeCert;
            m_AttributeCertificateValid = src.m_AttributeCertificateValid;
            m_Holder = src.m_Holder;
            m_Issuer = src.m_Issuer;
            m_SerialNumber = src.m_SerialNumber;

            m_TargetGroups = new HashSet(src.m_TargetGroups);
            m_TargetNames = new HashSet(src.m_TargetNames);
        }

        /// <summary>
        /// A null criterion or an empty target set adds no constraint, so a fresh selector matches
        /// every IAttributeCertificate. A null argument throws, while a non-certificate object just
        /// returns false.
        /// </summary>
        public bool Match(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));

            IAttributeCertificate attrCert = obj as IAttributeCertificate;
            if (attrCert == null)
                return false;

            if ((m_AttributeCert != null) && !m_AttributeCert.Equals(attrCert))
                return false;

            if ((m_SerialNumber != null) && !attrCert.GetSerialNumber().Equals(m_SerialNumber))
                return false;

            if ((m_Holder != null) && !attrCert.GetHolder().Equals(m_Holder))
                return false;

            if ((m_Issuer != null) && !attrCert.GetIssuer().Equals(m_Issuer))
                return false;

            // The candidate must be valid at the stored time, so a certificate that has expired or
            // is not yet valid at that instant fails.
            if ((m_AttributeCertificateValid != null) && !attrCert.IsValidOn(m_AttributeCertificateValid.GetValue()))
                return false;

            // When target criteria are set but the certificate has no target-information
            // extension, this block is skipped and the certificate still matches.
            if (m_TargetNames.Count > 0 || m_TargetGroups.Count > 0)
            {
                OctetString targetInfoExtension = attrCert.GetExtensionValue(X509Extensions.TargetInformation);
                if (targetInfoExtension != null)
                {
                    TargetInformation targetInfo;
                    try
                    {
                        targetInfo = TargetInformation.GetInstance(ExtensionUtil.FromExtensionValue(targetInfoExtension));
                    }
                    catch (Exception)
                    {
                        // An extension that cannot be parsed counts as a mismatch instead of
                        // letting the exception leave Match.
                        return false;
                    }

                    Targets[] targetsList = targetInfo.GetTargetsObjects();

                    if (m_TargetNames.Count > 0 && !ContainsTarget(targetsList, m_TargetNames, false))
                        return false;

                    if (m_TargetGroups.Count > 0 && !ContainsTarget(targetsList, m_TargetGroups, true))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true if any Target in any Targets entry has a name in the set. Each Target is
        /// checked by its group name when matchGroups is true and by its target name otherwise, and
        /// a Target without that kind of name is skipped.
        /// </summary>
        private static bool ContainsTarget(Targets[] targetsList, ISet names, bool matchGroups)
        {
            for (int i = 0; i < targetsList.Length; i++)
            {
                foreach (Target target in targetsList[i].GetTargets())
                {
                    GeneralName name = matchGroups ? target.GetTargetGroup() : target.GetTargetName();
                    if (name != null && names.Contains(name))
                        return true;
                }
            }

            return false;
        }

        public object Clone()
        {
            return new AttributeCertificateSelector(this);
        }

        public IAttributeCertificate GetAttributeCert()
        {
            return m_AttributeCert;
        }

        public void SetAttributeCert(IAttributeCertificate value)
        {
            m_AttributeCert = value;
        }

        public DateTimeObject GetAttributeCertificateValid()
        {
            return m_AttributeCertificateValid;
        }

        public void SetAttributeCertificateValid(DateTimeObject value)
        {
            m_AttributeCertificateValid = value;
        }

        /// <summary>
        /// Shares its field with GetAttributeCertificateValid, so both accessor pairs read and
        /// write the same validity time.
        /// </summary>
        public DateTimeObject GetValidityCheckTime()
        {
            return m_AttributeCertificateValid;
        }

        public void SetValidityCheckTime(DateTimeObject value)
        {
            m_AttributeCertificateValid = value;
        }

        public AttributeCertificateHolder GetHolder()
        {
            return m_Holder;
        }

        public void SetHolder(AttributeCertificateHolder value)
        {
            m_Holder = value;
        }

        public AttributeCertificateIssuer GetIssuer()
        {
            return m_Issuer;
        }

        public void SetIssuer(AttributeCertificateIssuer value)
        {
            m_Issuer = value;
        }

        public BigInteger GetSerialNumber()
        {
            return m_SerialNumber;
        }

        public void SetSerialNumber(BigInteger value)
        {
            m_SerialNumber = value;
        }

        public void AddTargetName(GeneralName name)
        {
            m_TargetNames.Add(name);
        }

        /// <summary>
        /// The bytes are parsed as an ASN.1 object and turned into a GeneralName before being
        /// added, so byte and object forms end up in the same set.
        /// </summary>
        public void AddTargetName(byte[] name)
        {
            AddTargetName(GeneralName.GetInstance(Asn1Object.FromByteArray(name)));
        }

        /// <summary>
        /// Replaces the whole set instead of adding to it, and passing null leaves the selector
        /// with an empty set, which removes the target-name constraint.
        /// </summary>
        public void SetTargetNames(IEnumerable names)
        {
            m_TargetNames = ExtractGeneralNameSet(names);
        }

        public IEnumerable GetTargetNames()
        {
            return new UnmodifiableSet(m_TargetNames);
        }

        public void AddTargetGroup(GeneralName group)
        {
            m_TargetGroups.Add(group);
        }

        public void AddTargetGroup(byte[] group)
        {
            AddTargetGroup(GeneralName.GetInstance(Asn1Object.FromByteArray(group)));
        }

        public void SetTargetGroups(IEnumerable groups)
        {
            m_TargetGroups = ExtractGeneralNameSet(groups);
        }

        public IEnumerable GetTargetGroups()
        {
            return new UnmodifiableSet(m_TargetGroups);
        }

        /// <summary>
        /// Builds a new set from a mix of GeneralName objects and encoded byte arrays. Any other
        /// element type fails the byte[] cast with an InvalidCastException.
        /// </summary>
        private ISet ExtractGeneralNameSet(IEnumerable names)
        {
            ISet result = new HashSet();
            if (names != null)
            {
                foreach (object name in names)
                {
                    if (name is GeneralName)
                        result.Add(name);
                    else
                        result.Add(GeneralName.GetInstance(Asn1Object.FromByteArray((byte[])name)));
                }
            }

            return result;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IAttributeCertificate m_AttributeCert;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTimeObject m_AttributeCertificateValid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AttributeCertificateHolder m_Holder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AttributeCertificateIssuer m_Issuer;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BigInteger m_SerialNumber;
        /// <summary>
        /// Both target sets start empty, not null, so Match can check Count without a null test.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ISet m_TargetNames = new HashSet();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ISet m_TargetGroups = new HashSet();
    }
}
