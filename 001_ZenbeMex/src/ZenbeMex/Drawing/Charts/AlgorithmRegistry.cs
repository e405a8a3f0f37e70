/*
 * Maps mF3 keys to algorithm name strings in a static table and, from either a key or a name
 * string, builds a new object picked by name. There are three families: TFf primitives, keyed TFf
 * objects that wrap a parameter string and a new xFf, and DFf digests. Key-based methods look the
 * name up in the table. String-based methods first try GetConstantCandidate and otherwise use the
 * upper-cased input. Each private factory returns null when no name matches, and the public caller
 * turns that into a CFx.
 */
namespace ZenbeMex.Drawing.Charts {
    using ZenbeMex.Comparison;
    using System.Collections.Generic;

    internal static class AlgorithmRegistry {
        /// <summary>
        /// Holds 17 entries, filled once by the static constructor. The other methods in this class
        /// only read it.
        /// </summary>
        private static readonly Dictionary<mF3, string> names;

        static AlgorithmRegistry() {
            names = new Dictionary<mF3, string>();

            names[QFg.J] = "GOST 28147-89";
            names[QFg.G] = "ECMA-376";
            names[QFg.Z] = "Word97";
            names[ZFr.z] = "MD2";
            names[ZFr.S] = "MD4";
            names[ZFr.q] = "MD5";
            names[ZFr.l] = "RIPEMD128";
            names[ZFr.R] = "RIPEMD160";
            names[ZFr.D] = "RIPEMD256";
            names[ZFr.x] = "RIPEMD320";
            names[ZFr.P] = "SHA1";
            names[ZFr.h] = "SHA256";
            names[ZFr.k] = "SHA384";
            names[ZFr.E] = "SHA512";
            names[ZFr.C] = "SHA224";
            names[jF3.v] = "TIGER";
            names[jF3.c] = "WHIRLPOOL";
        }

        public static string GetName(mF3 oid) {
            return CFt.n<mF3, string>(names, oid);
        }

        /// <summary>
        /// The null check has to come first, because Dictionary.TryGetValue throws on a null key.
        /// Example: ZFr.E maps to "SHA512", which gives a new UFf. ZFr.q maps to "MD5", which has
        /// no primitive, so CFx is thrown.
        /// </summary>
        public static TFf GetPrimitive(mF3 oid) {
            if (oid == null) {
                throw new System.ArgumentNullException(nameof(oid));
            }

            if (names.TryGetValue(oid, out string name)) {
                TFf query = CreatePrimitive(name);
                if (query != null) {
                    return query;
                }
            }

            throw new CFx("Algorithm not found.");
        }

        public static TFf GetPrimitive(string algorithm) {
            if (algorithm == null) {
                throw new System.ArgumentNullException(nameof(algorithm));
            }

            // If GetConstantCandidate finds nothing, "sha256" becomes "SHA256" and yields a new
            // jFf.
            TFf result = CreatePrimitive(GetConstantCandidate(algorithm) ?? algorithm.ToUpperInvariant());
            if (result != null) {
                return result;
            }

            // The message quotes the caller's original string, not the normalized name.
            throw new CFx("Algorithm " + algorithm + " is not supported.");
        }

        /// <summary>
        /// Comparisons are exact and case-sensitive. Each match returns a fresh instance, and null
        /// means no match.
        /// </summary>
        private static TFf CreatePrimitive(string name) {
            if (name == "TIGER" || name == "WHIRLPOOL") {
                return new KFf();
            }
            if (name == "RIPEMD") {
                return new VFf();
            }
            if (name == "SHA1" || name == "SHA512") {
                return new UFf();
            }
            if (name == "SHA256") {
                return new jFf();
            }
            return null;
        }

        public static TFf GetKeyedPrimitive(mF3 oid, mF3 parameterOid) {
            // A null parameterOid becomes a null string, so the overload below throws
            // ArgumentNullException for parameter.
            return GetKeyedPrimitive(oid, parameterOid?.e());
        }

        /// <summary>
        /// The key is checked before the parameter, so if both are null the exception names oid.
        /// </summary>
        public static TFf GetKeyedPrimitive(mF3 oid, string parameter) {
            if (oid == null) {
                throw new System.ArgumentNullException(nameof(oid));
            }
            if (parameter == null) {
                throw new System.ArgumentNullException(nameof(parameter));
            }

            if (names.TryGetValue(oid, out string name)) {
                TFf query = CreateKeyedPrimitive(name, parameter);
                if (query != null) {
                    return query;
                }
            }

            throw new CFx("Algorithm not found.");
        }

        public static TFf GetKeyedPrimitive(string algorithm, string parameter) {
            if (algorithm == null) {
                throw new System.ArgumentNullException(nameof(algorithm));
            }
            if (parameter == null) {
                throw new System.ArgumentNullException(nameof(parameter));
            }

            // Lookup is case-sensitive, so a mixed-case name like "Word97" matches only when
            // GetConstantCandidate supplies it from the table.
            TFf result = CreateKeyedPrimitive(GetConstantCandidate(algorithm) ?? algorithm.ToUpperInvariant(), parameter);
            if (result != null) {
                return result;
            }

            throw new CFx("Algorithm " + algorithm + " is not supported.");
        }

        /// <summary>
        /// The name picks both the outer type (FFf, XFf or pFf) and the inner object passed to a
        /// new xFf (GFc, ZFc, dFh, vFh or tFh), and the parameter is passed through unchanged.
        /// Example: "MD5" gives new pFf(parameter, new xFf(new ZFc())). "GOST28147" is accepted
        /// here even though the table holds only "GOST 28147-89".
        /// </summary>
        private static TFf CreateKeyedPrimitive(string name, string parameter) {
            if (name == "GOST28147" || name == "GOST 28147-89") {
                return new FFf(parameter, new xFf(new GFc()));
            }
            if (name == "MD2") {
                return new FFf(parameter, new xFf(new ZFc()));
            }
            if (name == "RIPEMD128") {
                return new FFf(parameter, new xFf(new dFh()));
            }
            if (name == "RIPEMD320") {
                return new FFf(parameter, new xFf(new vFh()));
            }
            if (name == "SHA384") {
                return new FFf(parameter, new xFf(new tFh()));
            }
            if (name == "ECMA-376") {
                return new XFf(parameter, new xFf(new GFc()));
            }
            if (name == "MD4") {
                return new XFf(parameter, new xFf(new ZFc()));
            }
            if (name == "RIPEMD160") {
                return new XFf(parameter, new xFf(new dFh()));
            }
            if (name == "SHA1") {
                return new XFf(parameter, new xFf(new vFh()));
            }
            if (name == "SHA512") {
                return new XFf(parameter, new xFf(new tFh()));
            }
            if (name == "Word97") {
                return new pFf(parameter, new xFf(new GFc()));
            }
            if (name == "MD5") {
                return new pFf(parameter, new xFf(new ZFc()));
            }
            if (name == "RIPEMD256") {
                return new pFf(parameter, new xFf(new dFh()));
            }
            if (name == "SHA256") {
                return new pFf(parameter, new xFf(new vFh()));
            }
            if (name == "SHA224") {
                return new pFf(parameter, new xFf(new tFh()));
            }
            return null;
        }

        /// <summary>
        /// Only keys whose table name is "TIGER" (jF3.v) or "WHIRLPOOL" (jF3.c) produce a digest.
        /// Every other key throws CFx.
        /// </summary>
        public static DFf GetDigest(mF3 oid) {
            if (oid == null) {
                throw new System.ArgumentNullException(nameof(oid));
            }

            if (names.TryGetValue(oid, out string name)) {
                DFf query = CreateDigest(name);
                if (query != null) {
                    return query;
                }
            }

            throw new CFx("Algorithm not found.");
        }

        public static DFf GetDigest(string algorithm) {
            if (algorithm == null) {
                throw new System.ArgumentNullException(nameof(algorithm));
            }

            DFf result = CreateDigest(GetConstantCandidate(algorithm) ?? algorithm.ToUpperInvariant());
            if (result != null) {
                return result;
            }

            throw new CFx("Algorithm " + algorithm + " is not supported.");
        }

        /// <summary>
        /// TIGER gives hFf and WHIRLPOOL gives CFf. Both checks are exact string comparisons.
        /// </summary>
        private static DFf CreateDigest(string name) {
            if (name == "TIGER") {
                return new hFf();
            }
            if (name == "WHIRLPOOL") {
                return new CFf();
            }
            return null;
        }

        /// <summary>
        /// Returns the table name only when mF3.O succeeds and its out key is in the table.
        /// Otherwise it returns null, and callers then fall back to the upper-cased input.
        /// </summary>
        private static string GetConstantCandidate(string name) {
            if (mF3.O(name, out mF3 oid) && names.TryGetValue(oid, out string candidate)) {
                return candidate;
            }
            return null;
        }
    }
}
