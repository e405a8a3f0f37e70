/*
 * Gathers encryption settings into a Qpb builder and keeps the password, the key derived from it,
 * its key info and a separate recipient collection. Setters pass their values to the builder. The
 * password setter also derives the key and key info and adds the key info to the builder. r later
 * combines all of this: it moves any recipients into the builder and builds a header. It then
 * encodes the header, the key info and the MDb.h output into one sequence. l must run before r,
 * because r reads passwordKey and keyInfo.
 */
using System;
using System.Collections;

namespace ZenbeMex
{
    internal sealed class PDb
    {
        Qpb builder;
        Ilb passwordKey;
        Qnb keyInfo;
        string password;
        /// <summary>
        /// Recipients are held here rather than in the builder and are pushed into it only when r
        /// runs.
        /// </summary>
        readonly aqb recipients = new aqb();

        public PDb()
        {
            this.builder = new Qpb();
        }

        /// <summary>
        /// Only the builder and recipients are reset; password, passwordKey and keyInfo survive, so
        /// a later r reuses the earlier password.
        /// </summary>
        public void f()
        {
            this.builder = new Qpb();
            this.recipients.c();
        }

        public void g(iDb value)
        {
            this.builder.k(value.a);
        }

        public void h(jDb value)
        {
            this.builder.p(Fob.c(value.a));
        }

        public void i(Hzb value)
        {
            this.builder.n(new nlb(value));
        }

        public void j(DateTime dateTime)
        {
            this.builder.q(new Elb(dateTime));
        }

        public void k(DateTime dateTime)
        {
            this.builder.r(new Elb(dateTime));
        }

        /// <summary>
        /// Any exception from MDb.e is replaced by an ArgumentException without the original cause,
        /// and keyInfo is derived only once the key succeeds.
        /// </summary>
        public void l(string password)
        {
            this.password = password;

            try
            {
                this.passwordKey = MDb.e(password);
            }
            catch (Exception)
            {
                throw new ArgumentException("Password is wrong.");
            }

            this.keyInfo = MDb.f(this.passwordKey, password);
            this.builder.o(this.keyInfo);
        }

        public void m(CDb value)
        {
            this.builder.m(pob.c(value.kib1RIa()));
        }

        public void n(bool[] flags)
        {
            // This mode offers no certificate decryption, so every call throws.
            throw TCb.e("Certificate decryption is not supported in Cell Level Encryption mode.");
        }

        public void o(string name, bool enabled, lib value)
        {
            this.recipients.d(new Ilb(name), enabled, value);
        }

        public void p(string name, bool enabled, byte[] data)
        {
            this.recipients.e(new Ilb(name), enabled, data);
        }

        public nDb q(bub input)
        {
            return this.r(input, null);
        }

        public nDb r(bub input, OBb options)
        {
            // Recipients are handed to the builder only when recipients.f() returns false.
            if (!this.recipients.f())
            {
                this.builder.t(this.recipients.g());
            }

            // The header is built outside the try, so its exceptions pass through unwrapped, while
            // failures in MDb.h or the final encoding are wrapped in uBb with the cause kept.
            Iob header = this.builder.u();

            mib sequence = new mib();
            sequence.b(header, this.keyInfo);

            try
            {
                sequence.b(new Cjb(MDb.h(this.passwordKey, this.password, input, options, header)));
                return new ODb(Hob.d(new Uib(sequence)));
            }
            catch (Exception e)
            {
                throw new uBb("End Encryption is failed.", e);
            }
        }

        public IEnumerable s()
        {
            return MDb.g();
        }
    }
}
