/*
 * Maps four shared environment instances to the base address of a remote API. Each static instance
 * is built with a fixed FormatKind, and GetApiBaseUrl switches on the current kind: Local comes
 * from GetLocalApiBaseUrl, Qa and QaSecondary give the same address, and any kind outside the four
 * throws NotSupportedException.
 */
using System;

internal sealed class ApiEnvironment
{
    private FormatKind environmentKind;

    private ApiEnvironment(FormatKind flag)
    {
        SetEnvironment(flag);
    }

    /// <summary>
    /// These fields are public and writable, and SetEnvironment is public, so the kind an instance
    /// reports can change after start-up; GetApiBaseUrl reads the current value on every call.
    /// </summary>
    public static ApiEnvironment LocalEnvironment = new ApiEnvironment(FormatKind.Local);

    public static ApiEnvironment QaEnvironment = new ApiEnvironment(FormatKind.Qa);

    public static ApiEnvironment QaSecondaryEnvironment = new ApiEnvironment(FormatKind.QaSecondary);

    public static ApiEnvironment ProductionEnvironment = new ApiEnvironment(FormatKind.Production);

    public FormatKind GetEnvironment()
    {
        return environmentKind;
    }

    public void SetEnvironment(FormatKind value)
    {
        environmentKind = value;
    }

    public string GetApiBaseUrl()
    {
        switch (GetEnvironment())
        {
            case FormatKind.Local:
                return GetLocalApiBaseUrl();
            case FormatKind.Qa:
                return "https://purchase-api-qa.licensing.example/v1.2";
            case FormatKind.QaSecondary:
                return "https://purchase-api-qa.licensing.example/v1.2";
            case FormatKind.Production:
                return "https://purchase-api.licensing.example/v1.2";
            default:
                throw new NotSupportedException("Unsupported environment.");
        }
    }

    private static string GetLocalApiBaseUrl()
    {
        return "http://purchase-api-local.licensing.example/v1.2";
    }
}
