using System.Text;
using System.Resources;
using System.Reflection;

namespace Zenderen.Zenderen_DATA.Connection {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class strings_Connection {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal strings_Connection() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zenderen_DATA.Resources.Strings.strings.Connection", typeof(strings_Connection).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключите Булат 1M к ПК и включите его (нажатие кнопки ВКЛ (вверху) включает устройство, повторное нажатие - выключает). Дождитесь в течение одной минуты определения устройства программой. .
        /// </summary>
        internal static string Bulat1M10ConnectionHelp {
            get {
                return ResourceManager.GetString("Bulat1M10ConnectionHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отменить.
        /// </summary>
        internal static string CancelButtonText {
            get {
                return ResourceManager.GetString("CancelButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключить.
        /// </summary>
        internal static string ConnectButtonText {
            get {
                return ResourceManager.GetString("ConnectButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство обнаружено..
        /// </summary>
        internal static string ConnectionDetected {
            get {
                return ResourceManager.GetString("ConnectionDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство НЕ обнаружено..
        /// </summary>
        internal static string ConnectionNotDetected {
            get {
                return ResourceManager.GetString("ConnectionNotDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключите устройство к Вашему компьютеру. Программа упешно инсталлировала драйвера для грамотного обнаружения устройства, однако, технология Plug and Play срабатывает после того, как устройство будет упозитивно определено окном программы. Дождитесь в течение одной минуты определения устройства программой..
        /// </summary>
        internal static string CP2101ConnectionHelp {
            get {
                return ResourceManager.GetString("CP2101ConnectionHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Драйвер USB устройства не загружен или отсутствует. Вставьте installation диск, чтобы исправить данную проблему..
        /// </summary>
        internal static string ErrorCDCDriverNotValidOrNotFound {
            get {
                return ResourceManager.GetString("ErrorCDCDriverNotValidOrNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка принятия данных. Возможные причины возникновения проблем: ПК не обнаружил CP2101 USB-devise; периферийное устройство Вашего ПК не смогло обработать поток приходящих данных скорость, с которой данные обрабатываются, превышает способность компьютера обработать эти данные. Прервите текущий сеанс, перезагрузите компьютер, вставьте installation диск и попробуйте обнаружить устройство с самого начала, если все диагностированные ошибки будут устранены, программа сможет быть обнаружено и откроет окно Получения данных. Не получилось? Обратитесь к разработчикам. Спасибо Вам!.
        /// </summary>
        internal static string ErrorDatagramCorrupted {
            get {
                return ResourceManager.GetString("ErrorDatagramCorrupted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на С этим устройством нельзя работать, так как его тип не определен..
        /// </summary>
        internal static string ErrorDeviceType {
            get {
                return ResourceManager.GetString("ErrorDeviceType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка Открытия CP2101 USB Устройства. Драйвер устройства либо еще не загружен, либо загружен неверно. Пожалуйста, перезагрузите компьютер и попробуйте снова..
        /// </summary>
        internal static string ErrorOpenCP2101SerialPort {
            get {
                return ResourceManager.GetString("ErrorOpenCP2101SerialPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключите устройство к компьютеру.
        /// </summary>
        internal static string FormConnectorHeader {
            get {
                return ResourceManager.GetString("FormConnectorHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключите устройство к компьютеру. Дождитесь в течение одной минуты определения устройства программой. .. Руководство пользователя: Для выключения: удерживать кнопку 2-4 секунды, на экране появится обратный отсчёт, затем примерно 30 секунд в течение которых нельзя будет ничего сделать. После этого программа может обнаружить устройство и показать информацию по газовому счётчику, с которым работает устройство. Для включения: то же самое.
        /// </summary>
        internal static string PureCOMConnectionHelp {
            get {
                return ResourceManager.GetString("PureCOMConnectionHelp", resourceCulture);
            }
        }
    }
}
