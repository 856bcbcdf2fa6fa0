namespace Zenderen.Zenderen_DATA.Connection
{
	/// <summary>
	/// Делегат для закрытия формы с ProgressBar
	/// </summary>
	public delegate void CloseForm();
}
