namespace Zenderen.Gauges
{
	/// <summary>
	/// Названия типов приборов и расширения их файлов
	/// </summary>
	public static class GaugeTypesStrings
	{
		/// <summary>
		/// Название типа прибора для пользователя
		/// </summary>
		public static string GetString(GaugeTypes type)
		{
			switch (type)
			{
				case GaugeTypes.Булат_1S:
					return strings_Gauges_names.Bulat1s;
				case GaugeTypes.Булат_1SN:
					return strings_Gauges_names.Bulat1sn;
				case GaugeTypes.Булат_1М:
					return strings_Gauges_names.Bulat1m;
				case GaugeTypes.Булат_1М10:
					return strings_Gauges_names.Bulat1m10;
				case GaugeTypes.Булат_2:
					return strings_Gauges_names.Bulat2;
				case GaugeTypes.Булат_5:
					return strings_Gauges_names.Bulat5;
				case GaugeTypes.Константа_К5:
					return strings_Gauges_names.K5;
				case GaugeTypes.Константа_Т:
					return strings_Gauges_names.KT;
				case GaugeTypes.Константа_ВД1:
					return strings_Gauges_names.VD1;
			}
			return type.ToString();
		}

		/// <summary>
		/// Расширение файлов прибора. Булат-1SN и Булат-1М/10 пишутся под кодами Булат-1S и Булат-1М,
		/// поэтому у них те же расширения.
		/// </summary>
		/// <param name="forFilter">true - часть фильтра диалога файлов: " (*.ext)|*.ext"</param>
		public static string GetFileExtension(GaugeTypes type, bool forFilter)
		{
			string extension = "";
			switch (type)
			{
				case GaugeTypes.Булат_1S:
				case GaugeTypes.Булат_1SN:
					extension = "is1";
					break;
				case GaugeTypes.Булат_1М:
				case GaugeTypes.Булат_1М10:
					extension = "b1m";
					break;
				case GaugeTypes.Булат_2:
					extension = "b2";
					break;
				case GaugeTypes.Булат_5:
					extension = "b5";
					break;
				case GaugeTypes.Константа_К5:
					extension = "k5";
					break;
				case GaugeTypes.Константа_Т:
					extension = "kt";
					break;
				case GaugeTypes.Константа_ВД1:
					extension = "vd1";
					break;
			}
			if (forFilter)
				return " (*." + extension + ")|*." + extension;
			return extension;
		}

		/// <summary>
		/// Тип прибора по расширению файла; для неизвестного расширения - значение вне перечисления (0)
		/// </summary>
		public static GaugeTypes GetTypeOfExtension(string extension)
		{
			foreach (GaugeTypes type in new GaugeTypes[] { GaugeTypes.Булат_1S, GaugeTypes.Булат_1М, GaugeTypes.Булат_2,
				GaugeTypes.Булат_5, GaugeTypes.Константа_К5, GaugeTypes.Константа_Т, GaugeTypes.Константа_ВД1 })
			{
				if (string.Compare(GetFileExtension(type, false), extension, true) == 0)
					return type;
			}
			return (GaugeTypes)0;
		}
	}
}
