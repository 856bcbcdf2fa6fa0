/*
 * Stand-in for SerialPortFixer, outside code that adjusts the Windows serial driver of a port
 * before a transfer. Off Windows there is no such driver setting, so Execute changes nothing.
 */
namespace Zenderen.Zenderen_DATA.Connection
{
    public static class SerialPortFixer
    {
        /// <summary>
        /// Правка драйвера порта перед чтением; здесь ничего не меняет.
        /// </summary>
        /// <param name="portName">Имя порта.</param>
        public static void Execute(string portName)
        {
        }
    }
}
