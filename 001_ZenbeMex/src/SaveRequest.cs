/*
 * Builds signed responses to requests. A request is verified against the allowed algorithms,
 * policies and extensions, a token is generated on success, and the outcome is wrapped with a
 * status block. Status, status strings and fail bits are fields that each call adds to and never
 * clears, so a second response from one instance carries the earlier strings and bits. Validation
 * failures become rejection responses, and I/O failures while generating or wrapping become
 * ResponseException.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SaveRequest
{
    public SaveRequest(TokenGenerator generator, IList<string> algorithms)
        : this(generator, algorithms, null, null)
    {
    }

    public SaveRequest(TokenGenerator generator, IList<string> algorithms, IList<string> policies)
        : this(generator, algorithms, policies, null)
    {
    }

    public SaveRequest(TokenGenerator generator, IList<string> algorithms, IList<string> policies, IList<string> extensions)
    {
        mGenerator = generator;
        mAlgorithms = algorithms;
        mPolicies = policies;
        mExtensions = extensions;
        mStatusStrings = new ItemList5();
    }

    private void AddStatusString(string statusString)
    {
        mStatusStrings.Add(new BinaryBlob(statusString));
    }

    private void AddFailInfo(int failInfo)
    {
        // Bits accumulate by OR: 512 and then 4 leaves 516.
        mFailInfo |= failInfo;
    }

    private ContainerWrapper CreateStatusInfo()
    {
        // The status comes first, then the strings only when any exist, then the fail bits only
        // when they are non-zero.
        ItemList5 statusInfo = new ItemList5(new HeaderBlock((int) mStatus));
        if (mStatusStrings.Count > 0)
            statusInfo.Add(new OwnerRef(new ValueCollection2(mStatusStrings)));

        if (mFailInfo != 0)
            statusInfo.Add(new SaveRequest.FlagRecord(mFailInfo));

        return ContainerWrapper.Wrap(new ValueCollection2(statusInfo));
    }

    public DocumentWrapper Save(SignedDocument request, BigNumber serialNumber, DateTime? genTime)
    {
        ResponseData response;
        try
        {
            // A missing time takes the same rejection path as failed verification, with fail code
            // 512.
            if (!genTime.HasValue)
                throw new ValidationException(StringTable2.Lookup(-2077851369), 512);

            request.VerifyAgainst(mAlgorithms, mPolicies, mExtensions);

            // The success string is added before the status block is built, so the block includes
            // it.
            mStatus = ResponseStatus.Granted;
            AddStatusString(StringTable2.Lookup(-2077851345));
            
            // Built before the token is generated, so it reflects only the Granted status and the
            // strings so far.
            ContainerWrapper statusInfo = CreateStatusInfo();
            ContentPart token;
            try
            {
                token = mGenerator.Generate(request, serialNumber, genTime.Value).GetSignedData().GetContentInfo();
            }
            catch (IOException e)
            {
                throw new ResponseException(StringTable2.Lookup(-2077851310), e);
            }

            response = new ResponseData(statusInfo, token);
        }
        catch (ValidationException e)
        {
            mStatus = ResponseStatus.Rejection;
            AddFailInfo(e.GetFailureCode());
            AddStatusString(e.Message);
            response = new ResponseData(CreateStatusInfo(), null);
        }

        try
        {
            // Wrapping can fail with IOException for granted and rejected responses alike.
            return new DocumentWrapper(response);
        }
        catch (IOException e)
        {
            throw new ResponseException(StringTable2.Lookup(-2077851248), e);
        }
    }

    public DocumentWrapper SaveWithOptions(SignedDocument request, BigNumber serialNumber, DateTime? genTime, string statusString, OrderedMap2 additionalInfo)
    {
        ResponseData response;
        try
        {
            if (!genTime.HasValue)
                throw new ValidationException(StringTable2.Lookup(-2077851369), 512);

            request.VerifyAgainst(mAlgorithms, mPolicies, mExtensions);

            mStatus = ResponseStatus.Granted;
            // The caller's string takes the place of the fixed success string used by Save;
            // additionalInfo goes only to the generator.
            AddStatusString(statusString);

            ContainerWrapper statusInfo = CreateStatusInfo();
            ContentPart token;
            try
            {
                token = mGenerator.Generate(request, serialNumber, genTime.Value, additionalInfo).GetSignedData().GetContentInfo();
            }
            catch (IOException e)
            {
                throw new ResponseException(StringTable2.Lookup(-2077851310), e);
            }

            response = new ResponseData(statusInfo, token);
        }
        catch (ValidationException e)
        {
            mStatus = ResponseStatus.Rejection;
            AddFailInfo(e.GetFailureCode());
            AddStatusString(e.Message);
            response = new ResponseData(CreateStatusInfo(), null);
        }

        try
        {
            return new DocumentWrapper(response);
        }
        catch (IOException e)
        {
            throw new ResponseException(StringTable2.Lookup(-2077851248), e);
        }
    }

    public DocumentWrapper Fail(ResponseStatus status, int failInfo, string statusString)
    {
        mStatus = status;
        AddFailInfo(failInfo);
        // A null statusString adds no entry to the strings.
        if (statusString != null)
            AddStatusString(statusString);

        ResponseData response = new ResponseData(CreateStatusInfo(), null);

        try
        {
            return new DocumentWrapper(response);
        }
        catch (IOException e)
        {
            throw new ResponseException(StringTable2.Lookup(-2077851248), e);
        }
    }

    /// <summary>
    /// Left at its default until a Save or Fail call sets it.
    /// </summary>
    private ResponseStatus mStatus;

    private ItemList5 mStatusStrings;

    private int mFailInfo;

    private TokenGenerator mGenerator;

    private IList<string> mAlgorithms;
    private IList<string> mPolicies;
    private IList<string> mExtensions;

    /// <summary>
    /// Carries the accumulated fail bits as the last element of the status block.
    /// </summary>
    private sealed class FlagRecord : ContextRef2
    {
        internal FlagRecord(int flags)
            : base(flags)
        {
        }
    }
}
