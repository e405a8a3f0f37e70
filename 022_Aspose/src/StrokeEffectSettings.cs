/*
 * Holds stroke parameters taken from IStrokeSettings and keeps a square, smoothed disc kernel in
 * step with the size, because every ApplyScalar rebuilds it. Combiner, flag and vector are plain
 * settable values, and flag starts as true.
 */
using System;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources;

internal sealed class StrokeEffectSettings : IEffectSettings
{
	private bool flag = true;

	private double size;

	private byte[][] kernel;

	private LineCapType lineCap;

	private LineJoinType lineJoin;

	private StrokePosition lineAlignment;

	private ICombiner combiner;

	private double[] vector;

	public StrokeEffectSettings(IStrokeSettings settings)
	{
		this.ApplyScalar(settings.Size);
		this.lineCap = settings.LineCap;
		this.lineJoin = settings.LineJoin;
		this.lineAlignment = settings.LineAlignment;
	}

	public double Scalar()
	{
		return this.size;
	}

	public void ApplyScalar(double value)
	{
		this.size = value;
		this.RebuildKernel();
	}

	private void RebuildKernel()
	{
		int offset = 0;
		// The radius is half the size but at least 1. For example, size 5 gives radius 2.5,
		// halfSize round(2.51) = 3, and a 7x7 kernel.
		double radius = Math.Max(1.0, this.size / 2.0);
		int halfSize = (int)Math.Round(radius + 0.01);
		int dimension = (int)Math.Round((double)(halfSize * 2) + 1.0);
		this.kernel = new byte[dimension][];
		for (int row = 0; row < this.kernel.Length; row++)
		{
			this.kernel[row] = new byte[dimension];
		}
		// Cells within radius + 1 get 255 * (radius - distance), clamped to 0..255. For radius
		// 2.5, the center is 255, distance 2 gives 127, and distance 3 gives 0.
		double limit = (radius + 1.0) * (radius + 1.0);
		for (int y = -halfSize; y <= halfSize; y++)
		{
			for (int x = -halfSize; x <= halfSize; x++)
			{
				if ((double)(x * x + y * y) <= limit)
				{
					this.kernel[y + halfSize][x + halfSize] = (byte)Math.Min(255.0, Math.Max(0.0, 255.0 * (radius - Math.Sqrt((double)(x * x + y * y + offset)))));
				}
			}
		}
	}

	public byte[][] Kernel()
	{
		return this.kernel;
	}

	public ICombiner Combiner()
	{
		return this.combiner;
	}

	public void ApplyCombiner(ICombiner value)
	{
		this.combiner = value;
	}

	public bool Flag()
	{
		return this.flag;
	}

	public void ApplyFlag(bool value)
	{
		this.flag = value;
	}

	public double[] Vector()
	{
		return this.vector;
	}

	public void ApplyVector(double[] value)
	{
		this.vector = value;
	}
}
