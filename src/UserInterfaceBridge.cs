using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace TormeBex
{
	/// <summary>
	/// ユーザーインターフェースから持ち主へ通知を渡すクラス
	/// </summary>
	public class UserInterfaceBridge
	{
		/// <summary>
		/// 通知を受ける持ち主の関数
		/// </summary>
		/// <param name="message"></param>
		/// <param name="userinterface"></param>
		/// <param name="param1"></param>
		/// <param name="param2"></param>
		public delegate void MessageBridge(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2);

		/// <summary>
		/// 通知先
		/// </summary>
		private UserInterfaceBridge.MessageBridge messageBridge;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="messageBridge"></param>
		public UserInterfaceBridge(UserInterfaceBridge.MessageBridge messageBridge)
		{
			this.messageBridge = messageBridge;
		}

		/// <summary>
		/// 通知を渡す
		/// </summary>
		/// <param name="message"></param>
		/// <param name="userinterface"></param>
		/// <param name="param1"></param>
		/// <param name="param2"></param>
		public void SendMessage(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			this.messageBridge(message, userinterface, param1, param2);
		}
	}
}
