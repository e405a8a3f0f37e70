/*
 * Maps an environment kind to a base URL for API calls. Four shared instances, one per
 * EnvironmentKind, are built through the private constructor. GetBaseUrl switches on the stored
 * kind and returns a fixed string, throwing NotSupportedException for any value without a case.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class ApiEnvironment2
{
	private EnvironmentKind environment;

	/// <summary>
	/// These fields are public and not readonly, and SetEnvironment is public, so changing a shared
	/// instance changes the URL every holder of it gets.
	/// </summary>
	public static ApiEnvironment2 Local = new ApiEnvironment2(EnvironmentKind.Local);

	public static ApiEnvironment2 Qa = new ApiEnvironment2(EnvironmentKind.Qa);

	public static ApiEnvironment2 Staging = new ApiEnvironment2(EnvironmentKind.Staging);

	public static ApiEnvironment2 Production = new ApiEnvironment2(EnvironmentKind.Production);

	private ApiEnvironment2(EnvironmentKind environment)
	{
		SetEnvironment(environment);
	}

	public EnvironmentKind GetEnvironment()
	{
		return this.environment;
	}

	public void SetEnvironment(EnvironmentKind environment)
	{
		this.environment = environment;
	}

	public string GetBaseUrl()
	{
		switch (this.GetEnvironment())
		{
		default:
			// Reached by any EnvironmentKind value without a case, such as an integer cast to the
			// enum.
			throw new global::System.NotSupportedException("Unsupported environment.");
		case EnvironmentKind.Local:
			return GetLocalUrl();
		case EnvironmentKind.Qa:
			return "https://purchase-api-qa.example/v1.2";
		case EnvironmentKind.Staging:
			return "https://purchase-api-qa.example/v1.2";
		case EnvironmentKind.Production:
			return "https://purchase-api.example/v1.2";
		}
	}

	private static string GetLocalUrl()
	{
		return "http://purchase-api-local.example/v1.2";
	}
}
