/*
 * Maps case-insensitive names to algorithm identifiers, identifiers to singleton providers, and
 * identifiers back to their primary names. Resolving a name goes through fccc to get an
 * identifier, then fccb to get its provider, then canw on that provider to get the curve object.
 * The static constructor fills all three maps through Register and RegisterAlias, so lookups see
 * the complete table once the class is first touched. Most nested providers build their key the
 * same way: a context from the inherited canv, a NamedCurve made by CreateCurve, and an optional
 * byte array decoded by FieldFactory.defb.
 */
using System;
using System.Collections.Generic;

internal static partial class ProviderRegistry2
{
    /// <summary>
    /// Name-to-identifier lookup, holding both primary names and aliases. Its OrdinalIgnoreCase
    /// comparer makes names that differ only in letter case the same key, so such a pair would
    /// collide on Add.
    /// </summary>
    private static readonly Dictionary<string, AlgorithmIdentifier2> NameMap;

    /// <summary>
    /// Identifier-to-provider lookup; Register is the only method here that adds to it, so an
    /// identifier is present only if it was given a provider.
    /// </summary>
    private static readonly Dictionary<AlgorithmIdentifier2, IProvider> ProviderMap;

    /// <summary>
    /// Reverse lookup from identifier to its primary name only; RegisterAlias never adds here, so
    /// an identifier maps back to the name it was first registered under, not to an alias.
    /// </summary>
    private static readonly Dictionary<AlgorithmIdentifier2, string> NameByIdentifier;

    /// <summary>
    /// The 31 Register calls come first and the 15 RegisterAlias calls after them, because
    /// RegisterAlias needs the target identifier to be in ProviderMap already. Any duplicate name
    /// or identifier makes Dictionary.Add throw here, which fails type initialization, so every
    /// later use of the class fails too.
    /// </summary>
    static ProviderRegistry2()
    {
        NameMap = new Dictionary<string, AlgorithmIdentifier2>(StringComparer.OrdinalIgnoreCase);
        ProviderMap = new Dictionary<AlgorithmIdentifier2, IProvider>();
        NameByIdentifier = new Dictionary<AlgorithmIdentifier2, string>();
        Register(StringTable.cgza(1246100563), dvs.aviz, SentinelProvider.Instance);
        Register(StringTable.cgza(1246100531), dvs.avio, RawProvider.Instance);
        Register(StringTable.cgza(1246100515), dvs.avin, TokenProvider.Instance);
        Register(StringTable.cgza(1246100499), dvs.avjb, PlainProvider.Instance);
        Register(StringTable.cgza(1246100483), dvs.avjc, MarkerProvider.Instance);
        Register(StringTable.cgza(1246098419), dvs.avjl, RoundProvider.Instance);
        Register(StringTable.cgza(1246098403), dvs.avjd, CurveProvider.Instance);
        Register(StringTable.cgza(1246098387), dvs.avje, ExponentProvider.Instance);
        Register(StringTable.cgza(1246098371), dvs.avip, WrapProvider.Instance);
        Register(StringTable.cgza(1246098355), dvs.avjm, ParameterProvider.Instance);
        Register(StringTable.cgza(1246098339), dvs.avjf, StreamProvider.Instance);
        Register(StringTable.cgza(1246098323), dvs.avjg, BlockProvider.Instance);
        Register(StringTable.cgza(1246098307), dvs.avij, DigestProvider.Instance);
        Register(StringTable.cgza(1246098291), dvs.avik, KeyAgreementProvider.Instance);
        Register(StringTable.cgza(1246098275), dvs.avit, CertificateProvider.Instance);
        Register(StringTable.cgza(1246098259), dvs.aviu, PaddingProvider.Instance);
        Register(StringTable.cgza(1246098243), dvs.avig, EncodingProvider.Instance);
        Register(StringTable.cgza(1246098227), dvs.avih, CipherProvider.Instance);
        Register(StringTable.cgza(1246098211), dvs.aviq, ModulusProvider.Instance);
        Register(StringTable.cgza(1246098195), dvs.aviv, IterationProvider.Instance);
        Register(StringTable.cgza(1246098179), dvs.aviw, HashProvider.Instance);
        Register(StringTable.cgza(1246098163), dvs.avix, VectorProvider.Instance);
        Register(StringTable.cgza(1246098147), dvs.aviy, RandomProvider.Instance);
        Register(StringTable.cgza(1246098131), dvs.avii, NonceProvider.Instance);
        Register(StringTable.cgza(1246098115), dvs.avir, MacProvider.Instance);
        Register(StringTable.cgza(1246098099), dvs.avis, SaltProvider.Instance);
        Register(StringTable.cgza(1246098083), dvs.avjh, ChecksumProvider.Instance);
        Register(StringTable.cgza(1246098067), dvs.avji, SignatureProvider.Instance);
        Register(StringTable.cgza(1246098051), dvs.avjj, CounterProvider.Instance);
        Register(StringTable.cgza(1246098035), dvs.avjk, DerivationProvider.Instance);
        // Unlike the lines above, this identifier comes from NameTable3 instead of dvs, and it is
        // paired with EmptyProvider, which overrides neither BuildSpec nor BuildKey.
        Register(StringTable.cgza(1245985251), NameTable3.Key31, EmptyProvider.Instance);
        // Aliases only add a second name for an identifier already registered above. For example,
        // this line points at the identifier ModulusProvider was registered with, and the next one
        // points at RandomProvider's.
        RegisterAlias(StringTable.cgza(1245984091), dvs.aviq);
        RegisterAlias(StringTable.cgza(1245984087), dvs.aviy);
        RegisterAlias(StringTable.cgza(1245984067), dvs.avis);
        RegisterAlias(StringTable.cgza(1245984063), dvs.avji);
        RegisterAlias(StringTable.cgza(1245984043), dvs.avjk);
        RegisterAlias(StringTable.cgza(1245984039), dvs.avig);
        RegisterAlias(StringTable.cgza(1245984019), dvs.avix);
        RegisterAlias(StringTable.cgza(1245984015), dvs.avir);
        RegisterAlias(StringTable.cgza(1245983995), dvs.avjh);
        RegisterAlias(StringTable.cgza(1245983991), dvs.avjj);
        RegisterAlias(StringTable.cgza(1245983971), dvs.avjl);
        RegisterAlias(StringTable.cgza(1245983967), dvs.avje);
        RegisterAlias(StringTable.cgza(1245983947), dvs.avjm);
        RegisterAlias(StringTable.cgza(1245983943), dvs.avjf);
        RegisterAlias(StringTable.cgza(1245983923), dvs.avjg);
    }

    /// <summary>
    /// Parses the string e with FieldFactory.defb, wraps the result with the context in a
    /// NamedCurve, and hands curve.fbzm() to ProviderRegistry.dmrx before returning. This runs on
    /// every BuildKey call that uses it, not once per provider.
    /// </summary>
    private static NamedCurve CreateCurve(CurveContext d, string e)
    {
        NamedCurve curve = new NamedCurve(d, FieldFactory.defb(e));
        ProviderRegistry.dmrx(curve.fbzm());
        return curve;
    }

    /// <summary>
    /// Returns its argument unchanged, so the providers' BuildSpec bodies that call it yield the
    /// object they construct.
    /// </summary>
    private static CurveContext Prepare(CurveContext d)
    {
        return d;
    }

    /// <summary>
    /// Chains aoeq, then aofe with a new mda built from the context and the parameters, then a bare
    /// aofe on d. The result is whatever that chain returns, which need not be d itself.
    /// </summary>
    private static CurveContext Configure(CurveContext d, fgs e)
    {
        return d.aoeq().aofe(new mda(d, e)).aofe();
    }

    /// <summary>
    /// Adds to all three maps in turn. If the second or third Add throws on a duplicate key, the
    /// earlier maps keep the entries that were already added.
    /// </summary>
    private static void Register(string d, AlgorithmIdentifier2 e, IProvider x)
    {
        NameMap.Add(d, e);
        NameByIdentifier.Add(e, d);
        ProviderMap.Add(e, x);
    }

    /// <summary>
    /// Checks only ProviderMap, so the target identifier must have been passed to Register first,
    /// or InvalidOperationException is thrown. A name that is already taken, ignoring case, still
    /// makes NameMap.Add throw.
    /// </summary>
    private static void RegisterAlias(string d, AlgorithmIdentifier2 e)
    {
        if (!ProviderMap.ContainsKey(e))
        {
            throw new InvalidOperationException();
        }
        NameMap.Add(d, e);
    }

    /// <summary>
    /// Returns null when fccc gives no identifier for the name, and also when ResolveValue yields
    /// null for the identifier it gives.
    /// </summary>
    public static ICurve Resolve(string d)
    {
        AlgorithmIdentifier2 e = fccc(d);
        if (e != null)
        {
            return ResolveValue(e);
        }
        return null;
    }

    /// <summary>
    /// Same null handling as Resolve, but stops at the provider and does not call canw on it.
    /// </summary>
    public static IProvider ResolveProvider(string d)
    {
        AlgorithmIdentifier2 e = fccc(d);
        if (e != null)
        {
            return fccb(e);
        }
        return null;
    }

    /// <summary>
    /// The null-conditional operator means a null provider from fccb gives a null result instead of
    /// an exception; otherwise the provider's canw supplies the curve.
    /// </summary>
    public static ICurve ResolveValue(AlgorithmIdentifier2 d)
    {
        return fccb(d)?.canw();
    }

    /// <summary>
    /// Registered under the NameTable3 identifier. Its only member is the singleton instance, so
    /// all of its behaviour comes from the IProvider base.
    /// </summary>
    internal sealed class EmptyProvider : IProvider
    {
        internal static readonly IProvider Instance = new EmptyProvider();

        private EmptyProvider()
        {
        }
    }

    /// <summary>
    /// Its spec is a new PointSetDescriptor passed through Prepare. Its key takes a byte array
    /// parsed from one string plus a NamedCurve parsed from a second string.
    /// </summary>
    internal sealed class KeyAgreementProvider : IProvider
    {
        internal static readonly IProvider Instance = new KeyAgreementProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new PointSetDescriptor());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1245974439));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245974384));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private KeyAgreementProvider()
        {
        }
    }

    /// <summary>
    /// One of only two providers whose spec is built from explicit numbers instead of a ready-made
    /// descriptor object; WrapProvider is the other.
    /// </summary>
    internal sealed class CurveProvider : IProvider
    {
        internal static readonly IProvider Instance = new CurveProvider();

        protected override CurveContext BuildSpec()
        {
            // Every BigNumber here is parsed from a string in radix 16. The first element of the
            // first array and the second element of the second array come from the same string
            // key.
            fgs parameters = new fgs(
                new BigNumber(StringTable.cgza(1245977972), 16),
                new BigNumber(StringTable.cgza(1245977909), 16),
                new CurveSpec(
                    new BigNumber[] { new BigNumber(StringTable.cgza(1245977846), 16), new BigNumber(StringTable.cgza(1245977803), 16) },
                    new BigNumber[] { new BigNumber(StringTable.cgza(1245977775), 16), new BigNumber(StringTable.cgza(1245977846), 16) },
                    new BigNumber(StringTable.cgza(1245977731), 16),
                    new BigNumber(StringTable.cgza(1245977700), 16),
                    240));
            // The parameters are applied to a new CurveFactory through Configure, not returned
            // as-is through Prepare.
            return Configure(new CurveFactory(), parameters);
        }

        /// <summary>
        /// Passes null as the last ICurve argument, so no extra byte array is decoded for this key.
        /// </summary>
        protected override ICurve BuildKey()
        {
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245977661));
            return new ICurve(context, curve, context.aoev(), context.aoew(), null);
        }

        private CurveProvider()
        {
        }
    }

    /// <summary>
    /// Same key pattern as KeyAgreementProvider, with a ply as its spec and an alias registered for
    /// its identifier.
    /// </summary>
    internal sealed class SignatureProvider : IProvider
    {
        internal static readonly IProvider Instance = new SignatureProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new ply());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1246099803));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1246099764));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private SignatureProvider()
        {
        }
    }

    /// <summary>
    /// Builds its spec from a new cdn; its key carries a decoded byte array as the last ICurve
    /// argument.
    /// </summary>
    internal sealed class HashProvider : IProvider
    {
        internal static readonly IProvider Instance = new HashProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new cdn());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1245970608));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245970561));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private HashProvider()
        {
        }
    }

    /// <summary>
    /// Has no overrides, so spec and key building rely wholly on IProvider.
    /// </summary>
    internal sealed class PlainProvider : IProvider
    {
        internal static readonly IProvider Instance = new PlainProvider();

        private PlainProvider()
        {
        }
    }

    /// <summary>
    /// Spec comes from a new wnq; the key gets a decoded byte array.
    /// </summary>
    internal sealed class CipherProvider : IProvider
    {
        internal static readonly IProvider Instance = new CipherProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new wnq());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1245973540));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245971445));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private CipherProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new kvp; the key includes a decoded byte array. An alias also points at this
    /// provider's identifier.
    /// </summary>
    internal sealed class StreamProvider : IProvider
    {
        internal static readonly IProvider Instance = new StreamProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new kvp());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1245975750));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245975703));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private StreamProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new auo; the key passes null for the byte array argument.
    /// </summary>
    internal sealed class MacProvider : IProvider
    {
        internal static readonly IProvider Instance = new MacProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new auo());
        }

        protected override ICurve BuildKey()
        {
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245971751));
            return new ICurve(context, curve, context.aoev(), context.aoew(), null);
        }

        private MacProvider()
        {
        }
    }

    /// <summary>
    /// Only the singleton instance, with no overrides of its own.
    /// </summary>
    internal sealed class RawProvider : IProvider
    {
        internal static readonly IProvider Instance = new RawProvider();

        private RawProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new bfp; the key includes a decoded byte array.
    /// </summary>
    internal sealed class PaddingProvider : IProvider
    {
        internal static readonly IProvider Instance = new PaddingProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new bfp());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1245973945));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245973898));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private PaddingProvider()
        {
        }
    }

    /// <summary>
    /// Built like CurveProvider, but from its own set of strings, a different final CurveSpec
    /// argument (272 instead of 240), and an hnz as the object that Configure works on.
    /// </summary>
    internal sealed class WrapProvider : IProvider
    {
        internal static readonly IProvider Instance = new WrapProvider();

        protected override CurveContext BuildSpec()
        {
            // All values are hex strings parsed with radix 16. As in CurveProvider, one string key
            // is reused for the first element of the first array and the second element of the
            // second array.
            fgs parameters = new fgs(
                new BigNumber(StringTable.cgza(1245974922), 16),
                new BigNumber(StringTable.cgza(1245974851), 16),
                new CurveSpec(
                    new BigNumber[] { new BigNumber(StringTable.cgza(1245974788), 16), new BigNumber(StringTable.cgza(1245974749), 16) },
                    new BigNumber[] { new BigNumber(StringTable.cgza(1245974709), 16), new BigNumber(StringTable.cgza(1245974788), 16) },
                    new BigNumber(StringTable.cgza(1245974669), 16),
                    new BigNumber(StringTable.cgza(1245974618), 16),
                    272));
            return Configure(new hnz(), parameters);
        }

        /// <summary>
        /// Passes null for the byte array argument.
        /// </summary>
        protected override ICurve BuildKey()
        {
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245974583));
            return new ICurve(context, curve, context.aoev(), context.aoew(), null);
        }

        private WrapProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new CurveConstants; the key includes a decoded byte array.
    /// </summary>
    internal sealed class DerivationProvider : IProvider
    {
        internal static readonly IProvider Instance = new DerivationProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new CurveConstants());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1246100939));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1246100900));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private DerivationProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new GlyphShape; the key includes a decoded byte array.
    /// </summary>
    internal sealed class RandomProvider : IProvider
    {
        internal static readonly IProvider Instance = new RandomProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new GlyphShape());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1245972180));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245972133));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private RandomProvider()
        {
        }
    }

    /// <summary>
    /// Only a singleton instance; everything else is inherited.
    /// </summary>
    internal sealed class TokenProvider : IProvider
    {
        internal static readonly IProvider Instance = new TokenProvider();

        private TokenProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new eub; the key passes null for the byte array argument.
    /// </summary>
    internal sealed class EncodingProvider : IProvider
    {
        internal static readonly IProvider Instance = new EncodingProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new eub());
        }

        protected override ICurve BuildKey()
        {
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245973780));
            return new ICurve(context, curve, context.aoev(), context.aoew(), null);
        }

        private EncodingProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new vvs; the key includes a decoded byte array.
    /// </summary>
    internal sealed class ParameterProvider : IProvider
    {
        internal static readonly IProvider Instance = new ParameterProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new vvs());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1245976202));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245976155));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private ParameterProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new muu; the key passes null for the byte array argument.
    /// </summary>
    internal sealed class NonceProvider : IProvider
    {
        internal static readonly IProvider Instance = new NonceProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new muu());
        }

        protected override ICurve BuildKey()
        {
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245971929));
            return new ICurve(context, curve, context.aoev(), context.aoew(), null);
        }

        private NonceProvider()
        {
        }
    }

    /// <summary>
    /// Registered first in the static constructor, and defines nothing beyond its singleton
    /// instance.
    /// </summary>
    internal sealed class SentinelProvider : IProvider
    {
        internal static readonly IProvider Instance = new SentinelProvider();

        private SentinelProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new BinaryCurveFactory; the key includes a decoded byte array.
    /// </summary>
    internal sealed class CertificateProvider : IProvider
    {
        internal static readonly IProvider Instance = new CertificateProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new BinaryCurveFactory());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1245974192));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245974145));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private CertificateProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new tjc; the key includes a decoded byte array.
    /// </summary>
    internal sealed class ExponentProvider : IProvider
    {
        internal static readonly IProvider Instance = new ExponentProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new tjc());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1245975232));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245975185));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private ExponentProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new GeometryFactory; the key passes null for the byte array argument.
    /// </summary>
    internal sealed class CounterProvider : IProvider
    {
        internal static readonly IProvider Instance = new CounterProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new GeometryFactory());
        }

        protected override ICurve BuildKey()
        {
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1246101495));
            return new ICurve(context, curve, context.aoev(), context.aoew(), null);
        }

        private CounterProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new fsa; the key passes null for the byte array argument.
    /// </summary>
    internal sealed class VectorProvider : IProvider
    {
        internal static readonly IProvider Instance = new VectorProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new fsa());
        }

        protected override ICurve BuildKey()
        {
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245972435));
            return new ICurve(context, curve, context.aoev(), context.aoew(), null);
        }

        private VectorProvider()
        {
        }
    }

    /// <summary>
    /// Only a singleton instance, with no overrides.
    /// </summary>
    internal sealed class MarkerProvider : IProvider
    {
        internal static readonly IProvider Instance = new MarkerProvider();

        private MarkerProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new nwd; the key includes a decoded byte array.
    /// </summary>
    internal sealed class ModulusProvider : IProvider
    {
        internal static readonly IProvider Instance = new ModulusProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new nwd());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1245971254));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245971207));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private ModulusProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new bxt; the key includes a decoded byte array.
    /// </summary>
    internal sealed class BlockProvider : IProvider
    {
        internal static readonly IProvider Instance = new BlockProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new bxt());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1245973041));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245972994));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private BlockProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new htv; the key includes a decoded byte array.
    /// </summary>
    internal sealed class SaltProvider : IProvider
    {
        internal static readonly IProvider Instance = new SaltProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new htv());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1245971462));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1246100439));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private SaltProvider()
        {
        }
    }

    /// <summary>
    /// Only a singleton instance, with no overrides.
    /// </summary>
    internal sealed class RoundProvider : IProvider
    {
        internal static readonly IProvider Instance = new RoundProvider();

        private RoundProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new rqe; the key includes a decoded byte array.
    /// </summary>
    internal sealed class IterationProvider : IProvider
    {
        internal static readonly IProvider Instance = new IterationProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new rqe());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1245970943));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245970888));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private IterationProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new xel; the key includes a decoded byte array.
    /// </summary>
    internal sealed class DigestProvider : IProvider
    {
        internal static readonly IProvider Instance = new DigestProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new xel());
        }

        protected override ICurve BuildKey()
        {
            byte[] array = FieldFactory.defb(StringTable.cgza(1245972610));
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1245972563));
            return new ICurve(context, curve, context.aoev(), context.aoew(), array);
        }

        private DigestProvider()
        {
        }
    }

    /// <summary>
    /// Spec from a new MatrixStyle; the key passes null for the byte array argument.
    /// </summary>
    internal sealed class ChecksumProvider : IProvider
    {
        internal static readonly IProvider Instance = new ChecksumProvider();

        protected override CurveContext BuildSpec()
        {
            return Prepare(new MatrixStyle());
        }

        protected override ICurve BuildKey()
        {
            CurveContext context = canv();
            NamedCurve curve = CreateCurve(context, StringTable.cgza(1246100213));
            return new ICurve(context, curve, context.aoev(), context.aoew(), null);
        }

        private ChecksumProvider()
        {
        }
    }
}
