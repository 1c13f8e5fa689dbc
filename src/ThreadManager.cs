using System.Linq;
using System.Threading;

namespace TormeBex
{
	/// <summary>
	/// Wraps one worker thread and two lock-guarded flags. process marks one unit of work as
	/// requested or running; exit asks the worker to stop and releases anyone waiting.
	/// </summary>
	public class ThreadManager
	{
		// コンストラクタ
		public ThreadManager(ThreadStart threadStart)
		{
			thread = new Thread(threadStart);
		}

		// プロセッサーアフィニティ設定
		public void SetProcessorAffinity(int hardwareThread)
		{
			// Pins the thread to a single hardware thread on Xbox 360; this only applies to the
			// thread it is called from, so call it inside the worker.
#if XBOX
			thread.SetProcessorAffinity(new int[] { hardwareThread });
#endif
		}

		// スレッド開始
		public void Start()
		{
			thread.Start();
		}

		// スレッド終了
		public void Join()
		{
			// 排他制御
			lock (this)
			{
				// exit is raised under the lock before Join, so ProcessBegin and ProcessJoin spin
				// loops see it and return instead of waiting forever.
				exit = true;
			}

			// スレッド終了待ち
			thread.Join();
		}

		// 処理開始
		public void ProcessStart()
		{
			// 排他制御
			lock (this)
			{
				process = true;
			}
		}

		// 処理終了待ち
		public void ProcessJoin()
		{
			// Busy-waits until the worker clears process or exit is set. Sleep(0) yields the time
			// slice on every pass.
			for (; ; )
			{
				bool isEnd = false;

				// 排他制御
				lock (this)
				{
					// 終了判定
					if (exit == true)
					{
						isEnd = true;
					}

					// 終了判定
					if ((isEnd == false) && (process == false))
					{
						isEnd = true;
					}
				}

				Thread.Sleep(0);

				if (isEnd == true)
				{
					break;
				}
			}
		}

		// 処理開始待ち
		public void ProcessBegin()
		{
			// Called by the worker: it waits until ProcessStart sets process, or until exit is
			// set, so the worker must check IsExit after this returns.
			for (; ; )
			{
				bool isEnd = false;

				// 排他制御
				lock (this)
				{
					// 終了判定
					if (exit == true)
					{
						isEnd = true;
					}

					// 終了判定
					if ((isEnd == false) && (process == true))
					{
						isEnd = true;
					}
				}

				Thread.Sleep(0);

				if (isEnd == true)
				{
					break;
				}
			}
		}

		// 処理終了
		public void ProcessEnd()
		{
			// 排他制御
			lock (this)
			{
				process = false;
			}
		}

		// スレッド終了取得
		public bool IsExit()
		{
			// 排他制御
			bool val = false;
			lock (this)
			{
				val = exit;
			}

			return val;
		}

		private Thread thread;

		private bool process	= false;
		private bool exit		= false;
	}
}
