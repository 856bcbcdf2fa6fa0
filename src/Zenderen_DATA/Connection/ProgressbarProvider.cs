namespace Zenderen.Zenderen_DATA.Connection
{
	/// <summary>
	/// Делегат для ProgressBar
	/// </summary>
	public delegate void ProgressbarProvider(int max, int value);
}
