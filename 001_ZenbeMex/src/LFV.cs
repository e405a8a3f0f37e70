/*
 * Keeps a shared on/off flag, read by n and set by B, plus an init-only factory delegate; t always
 * returns the one static instance.
 */
#pragma warning disable
using System;
using System.Runtime.CompilerServices;

internal sealed class LFV
{
	private bool enabled;
	private readonly System.Func<rFV, gFV, gFV> factory;

	public LFV()
	{
	}

	/// <summary>
	/// The shared instance is built without an initializer, so its d stays null.
	/// </summary>
	private static readonly LFV instance = new LFV();
	public static LFV t() => instance;

	public bool n()
	{
		return this.enabled;
	}

	public void B(bool value)
	{
		this.enabled = value;
	}

	public System.Func<rFV, gFV, gFV> d
	{
		get
		{
			return this.factory;
		}
		init
		{
			this.factory = value;
		}
	}
}
