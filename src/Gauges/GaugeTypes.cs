namespace Zenderen.Gauges
{
	/// <summary>
	/// Тип прибора
	/// </summary>
	public enum GaugeTypes
	{
		/// <summary>
		/// Булат-1S
		/// </summary>
		Булат_1S = 1,
        Булат_1SN = 8,
		/// <summary>
		/// Булат-1М
		/// </summary>
		Булат_1М = 2,
		/// <summary>
		/// Константа-К5
		/// </summary>
		Константа_К5 = 3,
		/// <summary>
		/// Булат-2
		/// </summary>
		Булат_2 = 4,
		/// <summary>
		/// Булат-5
		/// </summary>
		Булат_5 = 5,
        /// <summary>
        /// Булат-1М/10
        /// </summary>
        Булат_1М10 = 9,
		/// <summary>
		/// Константа-Т
		/// </summary>
		Константа_Т = 6,
		/// <summary>
		/// Константа-ВД1
		/// </summary>
		Константа_ВД1 = 7
	}
}
