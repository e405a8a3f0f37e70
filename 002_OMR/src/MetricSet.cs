/*
 * Holds thirteen independent double scores, each read and written through its own getter and
 * setter with no validation or derived values. All scores start at 0 because the constructor
 * assigns nothing. ToString renders labelled lines for the first ten scores only.
 */
using System.Text;

internal sealed class MetricSet
{
	// Constructor
	public MetricSet()
	{
	}

	/// <summary>
	/// Each score field is reached only through its matching accessor pair below; no method
	/// combines or compares scores.
	/// </summary>
	private double score1;

	private double score2;

	private double score3;

	private double score4;

	private double score5;

	private double score6;

	private double score7;

	private double score8;

	private double score9;

	private double score10;

	private double score11;

	private double score12;

	private double score13;

	// Methods
	public double GetScore1()
	{
		return this.score1;
	}

	public void SetScore1(double value)
	{
		this.score1 = value;
	}

	public double GetScore2()
	{
		return this.score2;
	}

	public void SetScore2(double value)
	{
		this.score2 = value;
	}

	public double GetScore3()
	{
		return this.score3;
	}

	public void SetScore3(double value)
	{
		this.score3 = value;
	}

	public double GetScore4()
	{
		return this.score4;
	}

	public void SetScore4(double value)
	{
		this.score4 = value;
	}

	public double GetScore5()
	{
		return this.score5;
	}

	public void SetScore5(double value)
	{
		this.score5 = value;
	}

	public double GetScore6()
	{
		return this.score6;
	}

	public void SetScore6(double value)
	{
		this.score6 = value;
	}

	public double GetScore7()
	{
		return this.score7;
	}

	public void SetScore7(double value)
	{
		this.score7 = value;
	}

	public double GetScore8()
	{
		return this.score8;
	}

	public void SetScore8(double value)
	{
		this.score8 = value;
	}

	public double GetScore9()
	{
		return this.score9;
	}

	public void SetScore9(double value)
	{
		this.score9 = value;
	}

	public double GetScore10()
	{
		return this.score10;
	}

	public void SetScore10(double value)
	{
		this.score10 = value;
	}

	public double GetScore11()
	{
		return this.score11;
	}

	public void SetScore11(double value)
	{
		this.score11 = value;
	}

	public double GetScore12()
	{
		return this.score12;
	}

	public void SetScore12(double value)
	{
		this.score12 = value;
	}

	public double GetScore13()
	{
		return this.score13;
	}

	public void SetScore13(double value)
	{
		this.score13 = value;
	}

	/// <summary>
	/// Each line is a looked-up label followed by the score's default double formatting, which
	/// follows the current culture, ending in a newline from AppendLine. Scores 11 to 13 are not
	/// written, so the output always has ten lines.
	/// </summary>
	public override string ToString()
	{
		return new StringBuilder().AppendLine(StringResolver.Lookup(-1098471980) + this.GetScore1().ToString()).AppendLine(StringResolver.Lookup(-1098471973) + this.GetScore2().ToString()).AppendLine(StringResolver.Lookup(-1098472402) + this.GetScore3().ToString()).AppendLine(StringResolver.Lookup(-1098472387) + this.GetScore4().ToString()).AppendLine(StringResolver.Lookup(-1098472448) + this.GetScore5().ToString()).AppendLine(StringResolver.Lookup(-1098472425) + this.GetScore6().ToString())
			.AppendLine(StringResolver.Lookup(-1098472422) + this.GetScore7().ToString())
			.AppendLine(StringResolver.Lookup(-1098472343) + this.GetScore8().ToString())
			.AppendLine(StringResolver.Lookup(-1098472324) + this.GetScore9().ToString())
			.AppendLine(StringResolver.Lookup(-1098472381) + this.GetScore10().ToString())
			.ToString();
	}
}
