/*
 * Builds signed time-stamp responses. The constructor stores the signing key, certificate, digest
 * OID and default policy, and adds a signed attribute built from a hash of the certificate. The
 * setters n through t then set certificates, CRLs, accuracy, ordering and the tsa name before u is
 * called. The u method combines the request with these stored settings, signs the result and wraps
 * library failures in cCb.
 */
using System;
using System.IO;
using System.Collections;

namespace ZenbeMex.Internal
{
    internal sealed class ZBb
    {
        private bool ordering;
        private apb tsa;
        private string tsaPolicyId;
        private bub key;
        private EDb certificate;
        private string digestOid;
        private Xjb signedAttributes;
        private Xjb unsignedAttributes;
        private qDb certificates;
        private qDb crls;

        public ZBb(bub key, EDb certificate, string digestOid, string tsaPolicyId)
            : this(key, certificate, digestOid, tsaPolicyId, null, null)
        {
        }

        /// <summary>
        /// The -1 defaults matter because u treats any value of zero or less as absent, so only
        /// positive values set through p, q or r are written.
        /// </summary>
        private int accuracySeconds = -1;
        private int accuracyMillis = -1;
        private int accuracyMicros = -1;
        public ZBb(bub key, EDb certificate, string digestOid, string tsaPolicyId, Xjb signedAttributes, Xjb unsignedAttributes)
        {
            this.key = key;
            this.certificate = certificate;
            this.digestOid = digestOid;
            this.tsaPolicyId = tsaPolicyId;
            this.unsignedAttributes = unsignedAttributes;
            dCb.d(certificate);
            IDictionary attributes;
            // Attribute entries come from the supplied collection's g(), or from TCb.j() when no
            // signed attributes are given.
            if (signedAttributes != null)
                attributes = signedAttributes.g();
            else
                attributes = (IDictionary)TCb.j();
            try
            {
                // The certificate hash is computed by ABb.h over certificate.EDb1RIv(), then
                // wrapped through ymb, Cmb and Yib into an attribute under aob.za.
                byte[] certHash = ABb.h(iEb.i(-612517947), certificate.EDb1RIv());
                ymb certId = new ymb(certHash);
                Wjb attribute = new Wjb(aob.za, (Aib)new Yib((lib)new Cmb(certId)));
                // Stored under attribute.d(), so an existing entry with the same key is replaced,
                // not duplicated.
                attributes[(object)attribute.d()] = (object)attribute;
            }
            catch (uBb ex)
            {
                throw new cCb(iEb.i(-612646318), (Exception)ex);
            }
            catch (PBb ex)
            {
                throw new cCb(iEb.i(-612646486), (Exception)ex);
            }
            // This is built after the insertion above, so the certificate attribute is part of the
            // signed attributes.
            this.signedAttributes = new Xjb(attributes);
        }
        public void n(qDb value)
        {
            this.certificates = value;
        }

        public void o(qDb value)
        {
            this.crls = value;
        }

        public void p(int value)
        {
            this.accuracySeconds = value;
        }

        public void q(int value)
        {
            this.accuracyMillis = value;
        }

        public void r(int value)
        {
            this.accuracyMicros = value;
        }

        public void s(bool value)
        {
            this.ordering = value;
        }

        public void t(apb value)
        {
            this.tsa = value;
        }

        public YBb u(UBb request, Hzb serialNumber, System.DateTime generationTime)
        {
            Ilb algorithmOid = new Ilb(request.c());
            Qnb algorithm = new Qnb(algorithmOid, (lib)Mib.a);
            xob messageImprint = new xob(algorithm, request.e());
            wob accuracy = (wob)null;
            // With seconds 1, millis -1 and micros 500, accuracy gets seconds 1, no millis and
            // micros 500. If all three are zero or less, accuracy stays null.
            if (this.accuracySeconds > 0 || this.accuracyMillis > 0 || this.accuracyMicros > 0)
            {
                nlb seconds = (nlb)null;
                if (this.accuracySeconds > 0)
                    seconds = new nlb(this.accuracySeconds);
                nlb millis = (nlb)null;
                if (this.accuracyMillis > 0)
                    millis = new nlb(this.accuracyMillis);
                nlb micros = (nlb)null;
                if (this.accuracyMicros > 0)
                    micros = new nlb(this.accuracyMicros);
                accuracy = new wob(seconds, millis, micros);
            }
            zlb orderingValue = (zlb)null;
            // When ordering is false the value stays null instead of holding an explicit false.
            if (this.ordering)
                orderingValue = zlb.e(this.ordering);
            nlb nonce = (nlb)null;
            if (request.g() != null)
                nonce = new nlb(request.g());
            Ilb policy = new Ilb(this.tsaPolicyId);
            // A policy in the request, returned by request.d(), overrides the tsaPolicyId given to
            // the constructor.
            if (request.d() != null)
                policy = new Ilb(request.d());

            Aob extensionsSequence =
                new Aob(policy, messageImprint, new nlb(serialNumber), new Elb(generationTime), accuracy, orderingValue, nonce, this.tsa, request.j());
            try
            {
                Zsb generator = new Zsb();
                byte[] content = extensionsSequence.b();

                // Certificates are added only when request.h() is true, while the CRL value is
                // always passed as stored.
                if (request.h())
                    generator.H(this.certificates);

                generator.I(this.crls);
                generator.g(this.key, this.certificate, this.digestOid, this.signedAttributes, this.unsignedAttributes);
                // The encoded content is wrapped in Usb and signed under the content type from
                // aob.la.e().
                Xsb signedData = generator.q(aob.la.e(), new Usb(content), true);
                return new YBb(signedData);
            }
            catch (tsb ex)
            {
                throw new cCb(iEb.i(-612646523), (Exception)ex);
            }
            catch (IOException ex)
            {
                throw new cCb(iEb.i(-612646435), (Exception)ex);
            }
            catch (sDb ex)
            {
                throw new cCb(iEb.i(-612646597), (Exception)ex);
            }
        }
    }
}
