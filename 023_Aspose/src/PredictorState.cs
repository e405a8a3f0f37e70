/*
 * Holds the mutable settings and working buffers of one predictor: four coefficients, three
 * complex values, transform models, scalar tuning values and five buffer slots, where Left, Right
 * and Centre each alias either Main or Cache. The constructor fills defaults, Load swaps in
 * buffers built from a sample, and Reset restores the transforms, step counters and lengths. Clone
 * copies the rest, keeps the buffer aliasing, then calls Reset.
 */
using System.Collections;

internal sealed class PredictorState
{
	internal Codec.CodecProfile Mode;

	internal int Depth;

	internal int Width;

	internal bool IsEnabled;

	internal double[] Coefficients;

	internal Complex Forward;

	internal Complex Backward;

	internal Transform2 ForwardModel;

	internal Transform2 BackwardModel;

	internal Complex Identity;

	internal Transform2 Model;

	internal double Scale;

	internal double Offset;

	internal double Bias;

	internal bool IsActive;

	internal double Gain;

	internal int StepA;

	internal int StepB;

	internal int StepC;

	internal Buffer3 Cache;

	internal Buffer3 Main;

	internal Buffer3 Left;

	internal Buffer3 Right;

	internal Buffer3 Centre;

	internal ushort HeadLength;

	internal ushort TailLength;

	internal ushort Stride;

	internal double Energy;

	internal double Power;

	internal double Level;

	internal ushort Resolution;

	internal ushort Precision;

	internal int Phase;

	internal Context Context = new Context();

	internal Hashtable Properties = new Hashtable();

	internal double Multiplier = 1.0;

	/// <summary>
	/// Initializes a new instance of the <see cref="PredictorState"/> class.
	/// </summary>
	public PredictorState()
	{
		Coefficients = new double[4];
		for (int i = 0; i < 4; i++)
		{
			Coefficients[i] = 0.0;
		}
		Forward = new Complex();
		Forward.d(1.0, 0.0);
		Backward = new Complex();
		Backward.d(1.0, 0.0);
		Identity = new Complex();
		Identity.d(1.0, 0.0);
		// Multiplier's field initializer runs before this body, so both models are built with 1.0;
		// Model stays unassigned until Reset.
		ForwardModel = new ScaledTransform(Multiplier);
		BackwardModel = new ScaledTransform(Multiplier);
		Bias = 0.0;
		Offset = 0.0;
		IsActive = true;
		Gain = 1.0;
		Width = 1;
		Scale = 1.0625;
		Offset = 0.0;
		Bias = 0.0;
		IsEnabled = false;
		Resolution = 9;
		Precision = 3;
		Phase = 0;
		Mode = Codec.CodecProfile.Standard;
		Main = new Buffer3(ChannelSource.d());
		// Cache is derived from Main, and all three side slots start out pointing at Main itself.
		Cache = (Buffer3)Main.obn();
		Left = Main;
		Right = Main;
		Centre = Main;
		HeadLength = 1;
		TailLength = 1;
		Stride = 1;
	}

	public void Load(FallbackSample sample)
	{
		// Only the buffer slots change; coefficients, models and scalars keep their values.
		Main = new Buffer3((ChannelSource)sample.jfiFd());
		Cache = (Buffer3)Main.obn();
		Left = Main;
		Right = Main;
		Centre = Main;
		HeadLength = 1;
		TailLength = 1;
		Stride = 1;
	}

	public void Reset()
	{
		Forward.d(1.0, 0.0);
		Backward.d(1.0, 0.0);
		Identity.d(1.0, 0.0);
		Multiplier = 1.0;
		ForwardModel = new ScaledTransform(Multiplier);
		// Reset is the only place shown that assigns Model.
		Model = new ScaledTransform(Multiplier);
		BackwardModel = new ScaledTransform(Multiplier);
		StepA = 0;
		StepB = 0;
		StepC = 0;
		HeadLength = 1;
		TailLength = 1;
		Stride = 1;
		Resolution = 9;
		Precision = 3;
	}

	/// <summary>
	/// Clones this instance.
	/// </summary>
	/// <returns></returns>
	public PredictorState Clone()
	{
		PredictorState state = new PredictorState();
		state.Mode = Mode;
		state.Depth = Depth;
		state.Width = Width;
		state.IsEnabled = IsEnabled;
		state.Coefficients = (double[])Coefficients.Clone();
		state.Context = new Context(Context);
		state.Properties = (Hashtable)Properties.Clone();
		state.Scale = Scale;
		state.Offset = Offset;
		state.Bias = Bias;
		state.IsActive = IsActive;
		state.Gain = Gain;
		state.Cache = new Buffer3(Cache);
		state.Main = new Buffer3(Main);
		// Aliasing is kept by identity: a slot sharing the source's Cache object gets the clone's
		// Cache, and any other slot gets the clone's Main.
		state.Left = (object)Left == (object)Cache ? state.Cache : state.Main;
		state.Right = (object)Right == (object)Cache ? state.Cache : state.Main;
		state.Centre = (object)Centre == (object)Cache ? state.Cache : state.Main;
		state.Energy = Energy;
		state.Power = Power;
		state.Level = Level;
		state.Phase = Phase;
		// Called last, so the clone's complex values, models, step counters, lengths, Resolution
		// and Precision are reset rather than copied.
		state.Reset();
		return state;
	}
}
