using System;

namespace Zenderen.Gauges
{
	/// <summary>
	/// Фатальная ошибка, нет смысла сохранять набор.
	/// </summary>
	public class GaugeException : Exception
	{
		String text;

		public GaugeException()
		{
			text = "Неопределенная ошибка GaugeException.";
		}
		public GaugeException(string text) : base(text)
		{
			this.text = text;
		}
		public override string ToString()
		{
			return "GaugeException: " + text;
		}
	}
}
