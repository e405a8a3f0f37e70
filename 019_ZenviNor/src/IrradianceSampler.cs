/// <summary>
/// Acts as a point light whose contribution falls off with distance. Both SampleLighting overloads
/// derive light and view directions from the surface position and pass them to the SurfaceMaterial
/// evaluators. They then scale the diffuse, specular and ambient terms alike by 1/(constant +
/// linear*d + quadratic*d²) and sum them. The two overloads differ only in taking a NamedSlotRecord
/// or a single base color.
/// </summary>
internal sealed class IrradianceSampler : SurfaceMaterial
{
	public Vector33 Center = Vector33.UnitZ();
	/// <summary>
	/// With the constant at 1 and the linear and quadratic terms at 0, the attenuation is 1 at
	/// every distance.
	/// </summary>
	public float AttenuationConstant = 1f;
	public float AttenuationLinear;
	public float AttenuationQuadratic;
	public IrradianceSampler(Vector33 center)
	{
		Center = center;
	}
	public static Vector33 SampleLighting(IrradianceSampler sampler, NamedSlotRecord slot, Vector33 normal, Vector33 position, Vector33 eye)
	{
		Vector33 diffuse;
		Vector33 specular;
		Vector33 ambient;
		Vector33 toLight = sampler.Center - position;
		Vector33 lightDirection = toLight.SafeNormalized();
		Vector33 viewDirection = (eye - position).SafeNormalized();
		SurfaceMaterial.EvaluateLighting(sampler, slot, normal, lightDirection, viewDirection, out diffuse, out specular, out ambient);
		float distance = toLight.Length();
		// Example: constant 1, linear 0.5, quadratic 0 and a distance of 4 give 1/(1+2) = 1/3.
		float attenuation = 1f / (sampler.AttenuationConstant + sampler.AttenuationLinear * distance + sampler.AttenuationQuadratic * (distance * distance));
		diffuse *= attenuation;
		specular *= attenuation;
		// Ambient is attenuated too, so a distant light contributes little of any term.
		ambient *= attenuation;
		return diffuse + specular + ambient;
	}
	public static Vector33 SampleLighting(IrradianceSampler sampler, Vector33 baseColor, Vector33 normal, Vector33 position, Vector33 eye)
	{
		Vector33 diffuse;
		Vector33 specular;
		Vector33 ambient;
		Vector33 toLight = sampler.Center - position;
		Vector33 lightDirection = toLight.SafeNormalized();
		Vector33 viewDirection = (eye - position).SafeNormalized();
		SurfaceMaterial.EvaluateUniformLighting(sampler, baseColor, normal, lightDirection, viewDirection, out diffuse, out specular, out ambient);
		float distance = toLight.Length();
		float attenuation = 1f / (sampler.AttenuationConstant + sampler.AttenuationLinear * distance + sampler.AttenuationQuadratic * (distance * distance));
		diffuse *= attenuation;
		specular *= attenuation;
		ambient *= attenuation;
		return diffuse + specular + ambient;
	}
}
