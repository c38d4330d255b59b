namespace Requirements.Controls.PopupWindow
{
	/// <summary>
	/// Callback invoked on the receiver control when a popup's text is clicked.
	/// </summary>
	public delegate void DataCallback(object argument);

	/// <summary>
	/// Callback without arguments, used to close a popup on its own thread.
	/// </summary>
	public delegate void VoidCallback();

	/// <summary>
	/// Hands a value (a new location) to a popup on its own thread.
	/// </summary>
	public delegate void PopupDataHandler(object data);
}
