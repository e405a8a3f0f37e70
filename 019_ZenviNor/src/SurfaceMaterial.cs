/*
 * Computes ambient, diffuse and specular light terms for a surface, and sums light over a list of
 * surface objects. The defaults give ambient and diffuse colours of 0.8 and a zero specular
 * colour, so specular stays black until specularColor is set. EvaluateLighting takes separate
 * intensities and the exponent from a light record. EvaluateUniformLighting uses one colour for
 * every term and a fixed exponent of 32. The two AccumulateLighting overloads pick a static helper
 * by each item's runtime type and add the results.
 */
using System;
using System.Collections.Generic;

public abstract class SurfaceMaterial
{
	public Vector33 ambientColor = new Vector33(0.8f);

	public Vector33 diffuseColor = new Vector33(0.8f);

	public Vector33 specularColor = new Vector33(0f);

	public LightingModel lightModel = LightingModel.BlinnPhong;

	public static void EvaluateLighting(SurfaceMaterial surface, NamedSlotRecord light, Vector33 normal, Vector33 lightDirection, Vector33 viewDirection, out Vector33 ambient, out Vector33 diffuse, out Vector33 specular)
	{
		ambient = surface.ambientColor * light.Start;
		// The clamp removes diffuse light from surfaces facing away. Example: N·L of -0.5 becomes
		// 0, while 0.5 halves the colour product.
		diffuse = surface.diffuseColor * light.End * Math.Max(Vector33.Dot(normal, lightDirection), 0f);
		// Any lightModel other than Phong or BlinnPhong throws NotSupportedException, after
		// ambient and diffuse have already been assigned.
		switch (surface.lightModel)
		{
		case LightingModel.Phong:
			{
				// Reflects the incoming light about the normal and compares the reflected ray with
				// the view direction.
				Vector33 b2 = Vector33.Reflect(-lightDirection, normal);
				Vector33 v3 = b2.SafeNormalized();
				// Light.Control scales the specular term, and light.Weight is its exponent.
				specular = surface.specularColor * light.Control * (float)Math.Pow(Math.Max(Vector33.Dot(v3, viewDirection), 0f), light.Weight);
				break;
			}
		case LightingModel.BlinnPhong:
			{
				// The half vector is built from lightDirection plus viewDirection, so the sign
				// convention of viewDirection matters here.
				Vector33 b = lightDirection + viewDirection;
				Vector33 v2 = b.SafeNormalized();
				specular = surface.specularColor * light.Control * (float)Math.Pow(Math.Max(Vector33.Dot(normal, v2), 0f), light.Weight);
				break;
			}
		default:
			throw new NotSupportedException();
		}
	}

	public static void EvaluateUniformLighting(SurfaceMaterial surface, Vector33 lightColor, Vector33 normal, Vector33 lightDirection, Vector33 viewDirection, out Vector33 ambient, out Vector33 diffuse, out Vector33 specular)
	{
		ambient = surface.ambientColor * lightColor;
		diffuse = surface.diffuseColor * lightColor * Math.Max(Vector33.Dot(normal, lightDirection), 0f);
		switch (surface.lightModel)
		{
		case LightingModel.Phong:
		{
			Vector33 b2 = Vector33.Reflect(-lightDirection, normal);
			Vector33 v3 = b2.SafeNormalized();
			// Fixed exponent 32. Example: a cosine of 0.9 gives about 0.034, so the highlight
			// falls off fast away from the reflection.
			specular = surface.specularColor * lightColor * (float)Math.Pow(Math.Max(Vector33.Dot(v3, viewDirection), 0f), 32.0);
			break;
		}
		case LightingModel.BlinnPhong:
		{
			Vector33 b = lightDirection + viewDirection;
			Vector33 v2 = b.SafeNormalized();
			specular = surface.specularColor * lightColor * (float)Math.Pow(Math.Max(Vector33.Dot(normal, v2), 0f), 32.0);
			break;
		}
		default:
			throw new NotSupportedException();
		}
	}

	public static Vector33 AccumulateLighting(List<SurfaceMaterial> lightObjectsCollection, NamedSlotRecord light, Vector33 normal, Vector33 lightDirection, Vector33 viewDirection)
	{
		// An empty list returns zero.
		Vector33 result = Vector33.Zero();
		foreach (SurfaceMaterial item in lightObjectsCollection)
		{
			// Types are tested in this order, and only the first matching branch adds. Items of
			// any other type contribute nothing.
			if (item is IrradianceSampler)
			{
				result += IrradianceSampler.SampleLighting((IrradianceSampler)item, light, normal, lightDirection, viewDirection);
			}
			else if (item is SpecularShader)
			{
				result += SpecularShader.Shade((SpecularShader)item, light, normal, lightDirection, viewDirection);
			}
			else if (item is TripleSumCalculator)
			{
				result += TripleSumCalculator.ComputeSum((TripleSumCalculator)item, light, normal, lightDirection, viewDirection);
			}
		}
		return result;
	}

	public static Vector33 AccumulateLighting(List<SurfaceMaterial> lightObjectsCollection, Vector33 lightColor, Vector33 normal, Vector33 lightDirection, Vector33 viewDirection)
	{
		// Same dispatch as the overload above, but passes a single light colour instead of a light
		// record.
		Vector33 result = Vector33.Zero();
		foreach (SurfaceMaterial item in lightObjectsCollection)
		{
			if (item is IrradianceSampler)
			{
				result += IrradianceSampler.SampleLighting((IrradianceSampler)item, lightColor, normal, lightDirection, viewDirection);
			}
			else if (item is SpecularShader)
			{
				result += SpecularShader.Shade((SpecularShader)item, lightColor, normal, lightDirection, viewDirection);
			}
			else if (item is TripleSumCalculator)
			{
				result += TripleSumCalculator.ComputeSum((TripleSumCalculator)item, lightColor, normal, lightDirection, viewDirection);
			}
		}
		return result;
	}
}
