namespace Zaltenor.SmartFormats.Agents
{
	/// <summary>
	/// Describes one conversion and makes its converter. Weight is the cost of the step when
	/// conversions are chained; "*" stands for any format.
	/// </summary>
	internal interface IAgent
	{
		string Description { get; }

		string From { get; }

		string To { get; }

		int Weight { get; }

		Converters.IConverter Create();
	}
}
