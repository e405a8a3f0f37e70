/*
 * Runs one side of a two-party, password-based exchange as a stage machine. Each public step
 * checks stage, computes through ExchangeHelpers, then raises stage to that step's constant. The
 * working order is BeginExchange, ApplyHandshake, SealMessage, ApplyMessage, ReleaseSecrets,
 * WrapKey, FinishWrap. Outgoing messages carry participantId with values derived from the secrets,
 * and incoming ones pass ExchangeHelpers checks against both ids. The password copy and secrets
 * are dropped in ReleaseSecrets, and the public values in FinishWrap.
 */
using System;

internal sealed class SessionBuilder
{
	private string participantId;

	private char[] password;

	private BlockCipher cipher;

	private readonly RandomSource3 random;

	private readonly BigNumber2 modulus;

	private readonly BigNumber2 coefficient;

	private readonly BigNumber2 order;

	private string partnerId;

	private BigNumber2 secret1;

	private BigNumber2 secret2;

	private BigNumber2 public1;

	private BigNumber2 public2;

	private BigNumber2 partnerPublic1;

	private BigNumber2 partnerPublic2;

	private BigNumber2 partnerBody;

	/// <summary>
	/// Only ever rises, and each method accepts a fixed range of it, so a step that has completed
	/// cannot run again.
	/// </summary>
	private int stage;

	/// <summary>
	/// Stage values are spaced by 10 and compared only with &lt; and &gt;=, so only their order
	/// matters.
	/// </summary>
	public static readonly int StageCreated = 0;

	public static readonly int StageExchangeBegun = 10;

	public static readonly int StageImported = 20;

	public static readonly int StageSealed = 30;

	public static readonly int StageBodyWritten = 40;

	public static readonly int StageSecretsReleased = 50;

	public static readonly int StageWrapped = 60;

	public static readonly int StageFinished = 70;

	public SessionBuilder(string participantId, char[] password, CurveParameters parameters, BlockCipher cipher, RandomSource3 random)
	{
		ExchangeHelpers.RequireNotNull(participantId, StringPool.Lookup(-188409244));
		ExchangeHelpers.RequireNotNull(password, StringPool.Lookup(-187988990));
		ExchangeHelpers.RequireNotNull(parameters, StringPool.Lookup(-187791466));
		ExchangeHelpers.RequireNotNull(cipher, StringPool.Lookup(-188409232));
		ExchangeHelpers.RequireNotNull(random, StringPool.Lookup(-188409273));
		// An empty password is rejected after the null checks.
		if (password.Length == 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188409270));
		}
		this.participantId = participantId;
		// Keeps a private copy, so clearing it in ReleaseSecrets leaves the caller's array
		// untouched, and later changes by the caller do not reach it.
		this.password = new char[password.Length];
		Array.Copy(password, this.password, password.Length);
		modulus = parameters.GetModulus();
		coefficient = parameters.GetCoefficient();
		order = parameters.GetOrder();
		this.cipher = cipher;
		this.random = random;
		stage = StageCreated;
	}

	public int CurrentStage()
	{
		return stage;
	}

	public HandshakeMessage BeginExchange()
	{
		// Allowed only at StageCreated; because ApplyHandshake raises stage to 20, running it
		// first makes this throw.
		if (stage >= StageExchangeBegun)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188409292) + participantId);
		}
		// Two secrets and their public values, each public value paired with its own proof
		// computed with participantId.
		secret1 = ExchangeHelpers.ModPow(coefficient, random);
		secret2 = ExchangeHelpers.ModPowFromZero(coefficient, random);
		public1 = ExchangeHelpers.ReduceModulo(modulus, order, secret1);
		public2 = ExchangeHelpers.ReduceModulo(modulus, order, secret2);
		BigNumber2[] proof1 = ExchangeHelpers.ComputeSignatureParts(modulus, coefficient, order, public1, secret1, participantId, cipher, random);
		BigNumber2[] proof2 = ExchangeHelpers.ComputeSignatureParts(modulus, coefficient, order, public2, secret2, participantId, cipher, random);
		stage = StageExchangeBegun;
		return new HandshakeMessage(participantId, public1, public2, proof1, proof2);
	}

	public void ApplyHandshake(HandshakeMessage message)
	{
		// Accepts any stage below 20, so this alone does not require BeginExchange to have run.
		if (stage >= StageImported)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188409319) + participantId);
		}
		partnerId = message.GetId();
		partnerPublic1 = message.GetFirstValue();
		partnerPublic2 = message.GetSecondValue();
		BigNumber2[] proof1 = message.GetFirstProof();
		BigNumber2[] proof2 = message.GetSecondProof();
		// If a check throws, stage stays below StageImported, but the partner fields keep the
		// values just read.
		ExchangeHelpers.RequireMatch(participantId, message.GetId());
		ExchangeHelpers.ValidateNonZero(partnerPublic2);
		ExchangeHelpers.VerifySignatureParts(modulus, coefficient, order, partnerPublic1, proof1, message.GetId(), cipher);
		ExchangeHelpers.VerifySignatureParts(modulus, coefficient, order, partnerPublic2, proof2, message.GetId(), cipher);
		stage = StageImported;
	}

	public ColumnGroup SealMessage()
	{
		// Needs stage 20 to 29; ApplyMessage raises it to 40, so SealMessage must run before
		// ApplyMessage.
		if (stage >= StageSealed)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188409123) + participantId);
		}
		if (stage < StageImported)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188409210) + participantId);
		}
		// Built from this side's first public value and the partner's two; ApplyMessage builds the
		// mirror value from the partner's first and this side's two.
		BigNumber2 generator = ExchangeHelpers.ModExpCompute(modulus, public1, partnerPublic1, partnerPublic2);
		BigNumber2 passwordValue = ExchangeHelpers.FromCharsUtf8(password);
		// The password value is combined with secret2 under coefficient, so the sealed value
		// depends on both.
		BigNumber2 combinedSecret = ExchangeHelpers.MultiplyMod(coefficient, secret2, passwordValue);
		BigNumber2 sealedValue = ExchangeHelpers.PowerMod(modulus, coefficient, generator, combinedSecret);
		BigNumber2[] proof = ExchangeHelpers.ComputeSignatureParts(modulus, coefficient, generator, sealedValue, combinedSecret, participantId, cipher, random);
		stage = StageSealed;
		return new ColumnGroup(participantId, sealedValue, proof);
	}

	public void ApplyMessage(ColumnGroup message)
	{
		if (stage >= StageBodyWritten)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188408489) + participantId);
		}
		if (stage < StageImported)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188408565) + participantId);
		}
		BigNumber2 generator = ExchangeHelpers.ModExpCompute(modulus, partnerPublic1, public1, public2);
		partnerBody = message.GetKeyColumn();
		BigNumber2[] proof = message.GetColumns();
		ExchangeHelpers.RequireMatch(participantId, message.GetName());
		ExchangeHelpers.ThrowIfMismatch(partnerId, message.GetName());
		ExchangeHelpers.ValidateNonOne(generator);
		ExchangeHelpers.VerifySignatureParts(modulus, coefficient, generator, partnerBody, proof, message.GetName(), cipher);
		stage = StageBodyWritten;
	}

	public BigNumber2 ReleaseSecrets()
	{
		// Needs StageBodyWritten, and afterwards the password copy and secrets are gone, so this
		// can run only once.
		if (stage >= StageSecretsReleased)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188408358) + participantId);
		}
		if (stage < StageBodyWritten)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188408444) + participantId);
		}
		BigNumber2 passwordValue = ExchangeHelpers.FromCharsUtf8(password);
		// The password value is taken first; then its characters are zeroed before the reference
		// is dropped.
		Array.Clear(password, 0, password.Length);
		password = null;
		BigNumber2 result = ExchangeHelpers.ComputeChallenge(modulus, coefficient, partnerPublic2, secret2, passwordValue, partnerBody);
		secret1 = null;
		secret2 = null;
		partnerBody = null;
		stage = StageSecretsReleased;
		return result;
	}

	public KeyConfirmation WrapKey(BigNumber2 key)
	{
		// Needs stage 50 to 59, that is, right after ReleaseSecrets.
		if (stage >= StageWrapped)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188408767) + participantId);
		}
		if (stage < StageSecretsReleased)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188408790) + participantId);
		}
		BigNumber2 mac = ExchangeHelpers.SealMessage(participantId, partnerId, public1, public2, partnerPublic1, partnerPublic2, key, cipher);
		stage = StageWrapped;
		return new KeyConfirmation(participantId, mac);
	}

	public void FinishWrap(KeyConfirmation confirmation, BigNumber2 key)
	{
		// Accepts stage 50 to 69, so it may follow ReleaseSecrets or WrapKey; once it runs, stage
		// is 70 and WrapKey throws.
		if (stage >= StageFinished)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188408582) + participantId);
		}
		if (stage < StageSecretsReleased)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188408642) + participantId);
		}
		ExchangeHelpers.RequireMatch(participantId, confirmation.GetId());
		ExchangeHelpers.ThrowIfMismatch(partnerId, confirmation.GetId());
		ExchangeHelpers.VerifyResult(participantId, partnerId, public1, public2, partnerPublic1, partnerPublic2, key, cipher, confirmation.GetValue());
		// Public values are dropped only here, because WrapKey and the check above both need them.
		public1 = null;
		public2 = null;
		partnerPublic1 = null;
		partnerPublic2 = null;
		stage = StageFinished;
	}
}
