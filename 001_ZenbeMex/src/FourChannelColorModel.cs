/*
 * Evaluates a fixed two-layer network: four input floats feed twelve hidden units, which feed
 * three outputs returned as a Vector4 whose fourth component is always 1. Hidden units add a bias
 * to a weighted input sum and zero any negative result; outputs add a bias to a weighted hidden
 * sum and are clamped to 0..1. Weights are read-only static tables, so calls share no mutable
 * state.
 */
using System;
using System.Numerics;
internal static class FourChannelColorModel {
  /// <summary>
  /// Index h holds the weight from input[0] to hidden unit h; the other three per-input arrays use
  /// the same layout.
  /// </summary>
  private static readonly float[] FirstInputWeights = new float[12] {
    -0.08551299f,
    0.56876665f,
    -0.087052666f,
    -0.16355044f,
    -0.1510815f,
    0.38458484f,
    -0.45023283f,
    -0.09162408f,
    -0.022522133f,
    -0.16211317f,
    -0.33933204f,
    0.22507091f
  };
  private static readonly float[] SecondInputWeights = new float[12] {
    -0.26829427f,
    -0.30391094f,
    -0.18929723f,
    -0.10309265f,
    0.11016426f,
    -0.1601386f,
    0.20427844f,
    -0.0916899f,
    0.19923145f,
    0.41886303f,
    -0.2194996f,
    0.3842771f
  };
  private static readonly float[] ThirdInputWeights = new float[12] {
    -0.3183435f,
    -0.0763148f,
    0.36713102f,
    -0.033201087f,
    0.1927531f,
    -0.082017444f,
    0.118801974f,
    -0.05782005f,
    -0.36859217f,
    -0.08420158f,
    0.0055941744f,
    0.15230308f
  };
  private static readonly float[] FourthInputWeights = new float[12] {
    -0.24378423f,
    -0.22242315f,
    -0.2178693f,
    0.3328802f,
    -0.18752229f,
    -0.25592703f,
    -0.248457f,
    0.49395636f,
    -0.19199534f,
    -0.25788173f,
    -0.28339663f,
    0.7658998f
  };
  private static readonly float[] HiddenBias = new float[12] { 0.39722878f, -0.08361577f, 0.030180594f, 0.016965162f, 0.022023585f, 0.12538245f, 0.42317098f, -0.22308771f, 0.42989928f, 0.0021909345f, 0.36935514f, -0.005054697f };
  /// <summary>
  /// Stored hidden-major: entry h*3+o links hidden unit h to output o, so entries 0..2 all belong
  /// to hidden unit 0.
  /// </summary>
  private static readonly float[] OutputWeights = new float[36] {
    -0.015244446f,
    0.1691343f,
    0.45989874f,
    -0.68417716f,
    -0.058553003f,
    -0.0016425453f,
    0.029473724f,
    0.10122817f,
    -0.46331617f,
    -0.27039558f,
    -0.18602337f,
    -0.20360762f,
    0.15196157f,
    -0.13399333f,
    -0.2573969f,
    -0.46807468f,
    0.06654962f,
    0.1485512f,
    0.5486008f,
    -0.05178546f,
    -0.1293068f,
    -0.28920293f,
    -0.3210069f,
    -0.27820253f,
    0.12517592f,
    -0.24105653f,
    0.37288997f,
    0.060234237f,
    -0.51941323f,
    -0.04243909f,
    0.37510958f,
    0.32005373f,
    0.01567236f,
    -0.44632426f,
    -0.61727744f,
    -0.47734502f
  };
  private static readonly float[] OutputBias = new float[3] {
    0.53664094f,
    0.8324074f,
    0.590602f
  };
  /// <summary>
  /// The span must hold at least four values; fewer makes the span indexer throw, and any values
  /// past the fourth are ignored.
  /// </summary>
  internal static Vector4 Predict(ReadOnlySpan<float> input) {
    int hiddenIndex;
    Span<float> hidden;
    float sum;
    int outputIndex;
    int inputIndex;
    float activation;
    hidden = (Span<float>)stackalloc float[12];
    for (hiddenIndex = 0; hiddenIndex < 12; hiddenIndex++) {
      activation = input[0] * FirstInputWeights[hiddenIndex] + input[1] * SecondInputWeights[hiddenIndex] + input[2] * ThirdInputWeights[hiddenIndex] + input[3] * FourthInputWeights[hiddenIndex] + HiddenBias[hiddenIndex];
      // A negative activation such as -0.3 becomes 0, so that hidden unit adds nothing to any
      // output.
      hidden[hiddenIndex] = Math.Max(0f, activation);
    }
    Span<float> output = (Span<float>)stackalloc float[3];
    for (outputIndex = 0; outputIndex < 3; outputIndex++) {
      sum = 0f;
      for (inputIndex = 0; inputIndex < 12; inputIndex++) {
        sum += hidden[inputIndex] * OutputWeights[inputIndex * 3 + outputIndex];
      }
      sum += OutputBias[outputIndex];
      // Clamps to 0..1: a sum of 1.3 yields 1 and -0.2 yields 0.
      output[outputIndex] = sum < 0f ? 0f : sum > 1f ? 1f : sum;
    }
    return new Vector4(output[0], output[1], output[2], 1f);
  }
}
