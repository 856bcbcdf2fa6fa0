using Zenderen.Gauges;

namespace Zenderen.Zenderen_DATA.Connection
{
	/// <summary>
	/// Делегат для приема GaugeBasic
	/// </summary>
	public delegate void NewGaugeAccepter(GaugeBasic newGauge);

}
