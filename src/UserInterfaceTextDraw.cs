namespace TormeBex
{
	/// <summary>
	/// テキストの Sound メッセージの param2
	/// </summary>
	public static class UserInterfaceTextDraw
	{
		/// <summary>
		/// 0 : A, 1 : B, 2 : 単独 (送る側はない)
		/// </summary>
		public enum SoundParam : int
		{
			Push1 = 0,
			Push2 = 1,
			Single = 2,
		}
	}
}
