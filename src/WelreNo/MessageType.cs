namespace WelreNo
{
	/// <summary>
	/// Types de messages.
	/// </summary>
	public enum MessageType
	{
		/// <summary>
		/// None is 0, the value of any MessageType field left unset.
		/// </summary>
		None,
		Info,
		Warning,
		Error,
	}
}
