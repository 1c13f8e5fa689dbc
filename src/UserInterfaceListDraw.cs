namespace TormeBex
{
	/// <summary>
	/// リストの Sound メッセージの param2
	/// </summary>
	public static class UserInterfaceListDraw
	{
		/// <summary>
		/// 0 : 決定, 2 : 選択の移動 (1 のキャンセルは名前なし)
		/// </summary>
		public enum SoundParam : int
		{
			Push = 0,
			Change = 2,
		}
	}
}
