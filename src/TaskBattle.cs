/*
 * Runs one battle between a left-side GameObjectHuman and a right-side actor chosen by the encount
 * string, as a frame-driven state machine. Start resets input, audio, both combination managers
 * and the camera, and fills six effect pools with 512 objects each; BattleInitialize builds the
 * two actors, picks the BGM and sets the first status; End drops these objects again. Each Update
 * advances camera, background, telop, actors and effects, then loops over battleStatus: a case
 * that calls SetBattleStatus, which raises statusProcessFirst, usually runs on into the next state
 * in the same frame, while a waiting case sets the local isExit to end the frame. A turn is the
 * left attack then the right attack with a life check after each, until one side is out and the
 * finish screen waits for the A button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
	/// <summary>
	/// バトルのタスク
	/// </summary>
	public class TaskBattle : TaskBase
	{
		/// <summary>
		/// カメラを管理するクラスを追加する
		/// </summary>
		public CameraManager cameraManager = new CameraManager();

		/// <summary>
		/// 左サイドアクションマトリクスを管理するクラスを追加する
		/// </summary>
		public CombinationManager combinationManagerLeftSide = new CombinationManager(CombinationPosition.Left);

		/// <summary>
		/// 右サイドアクションマトリクスを管理するクラスを追加する
		/// </summary>
		public CombinationManager combinationManagerRightSide = new CombinationManager(CombinationPosition.Right);

		/// <summary>
		/// バトルスコアを管理するクラスを追加する
		/// </summary>
		public BattleScore battleScore = new BattleScore();

		/// <summary>
		/// 必殺技のクラスを追加する
		/// </summary>
		public Attack_ID0000N attack_ID0000N = new Attack_ID0000N();
		/// <summary>
		/// One instance of each attack class lives as long as this task; Attack_ID0001S keeps its
		/// frame counters on the instance and resets them in AttackInitialize, which is what makes
		/// reuse across turns work.
		/// </summary>
		public Attack_ID0001N attack_ID0001N = new Attack_ID0001N();
		public Attack_ID0002N attack_ID0002N = new Attack_ID0002N();
		public Attack_ID0003N attack_ID0003N = new Attack_ID0003N();
		public Attack_ID0004N attack_ID0004N = new Attack_ID0004N();
		public Attack_ID0000S attack_ID0000S = new Attack_ID0000S();
		public Attack_ID0001S attack_ID0001S = new Attack_ID0001S();
		public Attack_ID0002S attack_ID0002S = new Attack_ID0002S();
		public Attack_ID0003S attack_ID0003S = new Attack_ID0003S();

		/// <summary>
		/// 終了するかどうかのフラグ
		/// </summary>
		bool isExit;

		/// <summary>
		/// ビュー行列を取得する
		/// </summary>
		public Matrix matrixView;

		/// <summary>
		/// ビュー反転行列を取得する
		/// </summary>
		public Matrix matrixViewInverse;

		/// <summary>
		/// プロジェクション行列を取得する
		/// </summary>
		public Matrix matrixProjection;

		/// <summary>
		/// プロジェクション射影行列を取得する
		/// </summary>
		public Matrix matrixViewProjection;

		/// <summary>
		/// ゲームコアのクラス
		/// </summary>
		public GameCore gameCore;

		/// <summary>
		/// バトルのステータスを取得する
		/// </summary>
		public TaskBattleStatus battleStatus;

		/// <summary>
		/// ステータスの初回処理かどうかを指定する
		/// </summary>
		public bool statusProcessFirst = true;

		/// <summary>
		/// フレームを取得する
		/// </summary>
		public int frame;

		/// <summary>
		/// フレームカウンターを取得する
		/// </summary>
		public int frameCnt;

		/// <summary>
		/// 左サイドのゲームオブジェクトを取得する
		/// </summary>
		public GameObjectActor gameObjectLeftSide;

		/// <summary>
		/// 右サイドのゲームオブジェクトを取得する
		/// </summary>
		public GameObjectActor gameObjectRightSide;

		/// <summary>
		/// ゲームオブジェクトキャッシュエフェクトを取得する
		/// </summary>
		public GameObjectCache gameObjectCacheEffect_ID0000;
		/// <summary>
		/// Effect pools, one per effect class; attack code takes objects from them with Get and
		/// adds them to arrayEffect. They exist only between Start, which creates them, and End,
		/// which sets them to null.
		/// </summary>
		public GameObjectCache gameObjectCacheEffect_ID0001;
		public GameObjectCache gameObjectCacheEffect_ID0002;
		public GameObjectCache gameObjectCacheEffect_ID0003;
		public GameObjectCache gameObjectCacheEffect_ID0004;
		public GameObjectCache gameObjectCacheEffect_ID0005;

		/// <summary>
		/// エフェクトの配列を取得する
		/// </summary>
		public ArrayList arrayEffect;

		/// <summary>
		/// 背景を取得する
		/// </summary>
		public Background background;

		/// <summary>
		/// テロップを取得する
		/// </summary>
		public Telop telop;

		/// <summary>
		/// スペシャルアタックかどうかのフラグを取得する
		/// </summary>
		public bool specialAttack;

		/// <summary>
		/// BGM名を指定する
		/// </summary>
		string bgm;

		/// <summary>
		/// バトルを開始する
		/// </summary>
		/// <param name="content">コンテントマネージャ</param>
		/// <param name="gameCore">ゲームコアのクラス</param>
		public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// 終了しない
			isExit = false;

			// ゲームコアのクラスを追加する
			this.gameCore = gameCore;

			// 入力管理を初期化する
			inputManager.Initialize(gameCore.currentPlayerIndex);

			// 音管理を初期化する
			audioManager.Initialize();

			// 左サイドアクションマトリクスを初期化する
			combinationManagerLeftSide.Reset(gameCore);

			// 右サイドアクションマトリクスを初期化する
			combinationManagerRightSide.Reset(gameCore);

			// カメラの振動を最初の位置に戻す
			cameraManager.VibrationStop();

			// ゲームオブジェクトキャッシュエフェクトを初期化する
			gameObjectCacheEffect_ID0000 = new GameObjectCache();
			// New caches on every Start mean effect objects pooled in a previous battle are not
			// carried over.
			gameObjectCacheEffect_ID0001 = new GameObjectCache();
			gameObjectCacheEffect_ID0002 = new GameObjectCache();
			gameObjectCacheEffect_ID0003 = new GameObjectCache();
			gameObjectCacheEffect_ID0004 = new GameObjectCache();
			gameObjectCacheEffect_ID0005 = new GameObjectCache();

			// エフェクトの配列を作成する
			arrayEffect = new ArrayList();

			// 背景を作成する
			background = new Background();

			// テロップを作成する
			telop = new Telop();

			// エフェクトをキャッシュに登録する
			for (int i = 0; i < 512; i++)
			{
				// 512 passes over six caches pre-create 3072 effect objects before play begins, so
				// attack code takes effects with Get rather than constructing them mid-battle.
				gameObjectCacheEffect_ID0000.Cache(new GameObjectEffect_ID0000());
				gameObjectCacheEffect_ID0001.Cache(new GameObjectEffect_ID0001());
				gameObjectCacheEffect_ID0002.Cache(new GameObjectEffect_ID0002());
				gameObjectCacheEffect_ID0003.Cache(new GameObjectEffect_ID0003());
				gameObjectCacheEffect_ID0004.Cache(new GameObjectEffect_ID0004());
				gameObjectCacheEffect_ID0005.Cache(new GameObjectEffect_ID0005());
			}
		}

		/// <summary>
		/// バトルを終了する
		/// </summary>
		/// <param name="content">コンテントマネージャ</param>
		/// <param name="gameCore">ゲームコアのクラス</param>
		public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// 音を停止する
			audioManager.Stop(soundBank);

			// ユーザーインターフェイスのリストをクリアする
			userinterfaceList.Clear();

			// ゲームオブジェクトキャッシュエフェクトを削除する
			gameObjectCacheEffect_ID0000 = null;
			// After End, the caches, arrayEffect, background and telop are all null, so Start has
			// to run again before the next Update or Draw.
			gameObjectCacheEffect_ID0001 = null;
			gameObjectCacheEffect_ID0002 = null;
			gameObjectCacheEffect_ID0003 = null;
			gameObjectCacheEffect_ID0004 = null;
			gameObjectCacheEffect_ID0005 = null;

			// エフェクトの配列を削除する
			arrayEffect = null;

			// 背景を削除する
			background = null;

			// テロップを削除する
			telop = null;

			// メモリを開放する
			System.GC.Collect();
		}

		/// <summary>
		/// バトルを更新する
		/// </summary>
		/// <param name="content">コンテントマネージャ</param>
		/// <param name="gameCore">ゲームコアのクラス</param>
		public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// ゲームコアのクラスを追加する
			this.gameCore = gameCore;

			// 入力管理を更新する
			inputManager.Update();

			// ゲームが非アクティブで何もしない
			if (Guide.IsVisible)
			{
				// While the guide overlay is shown, everything after input polling is skipped,
				// including the state machine, the UI update and RequestExecute, so the battle
				// stands still for those frames.
				return TaskReturnVal.None;
			}

			// カメラ管理を更新する
			cameraManager.Update(gameCore);

			// ビュー行列などを作成する
			CreateMatrix(graphics);

			// 背景を更新する
			background.Update(gameCore);

			// テロップを更新する
			telop.Update(gameCore);

			// ゲームオブジェクトを移動させる
			gameObjectLeftSide.Move(gameCore);
			// Both actors move before the combination managers and the effect list update, and
			// before the state machine below reads their results.
			gameObjectRightSide.Move(gameCore);

			// 左サイドアクションマトリクスを更新する
			combinationManagerLeftSide.Update(gameCore);

			// 右サイドアクションマトリクスを更新する
			combinationManagerRightSide.Update(gameCore);

			// ゲームオブジェクトを管理する
			GameObjectManager.Move(gameCore, arrayEffect);

			// バトルのステータスで分岐する
			bool isExit = false;
			// This local isExit hides the field of the same name, which only BattleFinish uses.
			// The loop repeats while no case has set the local flag, so Initialize followed by
			// both passes of BattleStartCameraWork completes within one frame.
			do
			{
				// Every status that can be reached here needs a case that eventually sets isExit
				// or returns, otherwise this loop never ends within Update.
				switch (battleStatus)
				{
					#region バトルの前処理1
					case TaskBattleStatus.Initialize:

						// BGMを再生する
						if (bgm != null)
						{
							// bgm stays null when no encount branch in BattleInitialize has set
							// it, and then no music is requested; requests reach the sound bank
							// only through RequestExecute at the end of Update.
							audioManager.RequestPlay(bgm);
						}

						// バトルスコアが開始する
						battleScore.OnBattleStart();

						// 位置、向き、拡大率などを初期化する
						SetBattleStatus(TaskBattleStatus.BattleStartCameraWork);

						// No isExit here, so the opening camera setup runs in this same frame.
						break;
					#endregion

					#region バトルの前処理2
					case TaskBattleStatus.BattleStartCameraWork:
						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							// 右サイドの視点に変更する
							cameraManager.SetLookAt(new Vector3(0.0f, 80.0f, 300.0f));
							// The camera is placed instantly with SetLookAt and SetPosition, then
							// moved toward the centre view with a duration argument of 300,
							// against 60 for every later camera move.
							cameraManager.SetPosition(new Vector3(-200.0f, 300.0f, 500.0f));
							cameraManager.MoveLookAt(new Vector3(0.0f, 50.0f, 0.0f), 300);
							cameraManager.MovePosition(new Vector3(0.0f, 80.0f, 450.0f), 300);

							// 今回でなくする
							statusProcessFirst = false;
						}
						else
						{
							// 視点の移動完了を確認する
							if (!cameraManager.CameraMoveCheck())
							{
								// バトルのステータスを変更する
								SetBattleStatus(TaskBattleStatus.LeftSideAttackWait);
							}

							// Unlike the other waiting states, this one ends the frame even on the
							// pass that changes status, so LeftSideAttackWait starts on the next
							// Update.
							isExit = true;
						}

						break;
					#endregion

					#region 左サイドの車輪
					case TaskBattleStatus.LeftSideAttackWait:

						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							// ターンを開始する
							battleScore.OnTurn();

							// 左サイドの視点に変更する
							cameraManager.MoveLookAt(new Vector3(-200.0f, 75.0f, 0.0f), 60);
							// Each turn begins in this state, reached from BattleStartCameraWork
							// and from TurnEndCameraWork, so OnTurn above is counted once per full
							// left-and-right turn.
							cameraManager.MovePosition(new Vector3(-300.0f, 100.0f, 150.0f), 60);

							// 今回でなくする
							statusProcessFirst = false;
						}
						else
						{
							// 視点の移動完了を確認する
							if (!cameraManager.CameraMoveCheck())
							{
								// バトルのステータスを変更する
								SetBattleStatus(TaskBattleStatus.LeftSideAttackCommand);
							}
							else
							{
								// While CameraMoveCheck returns true the state holds for another
								// frame; once it returns false, command input starts.
								isExit = true;
							}
						}

						break;

					// 左サイドのコマンド入力を制御する
					case TaskBattleStatus.LeftSideAttackCommand:

						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							// テロップを表示する
							telop.SetString("攻撃方法を選択してください。通常攻撃を選択するとアクションマトリクスはランダムに配置されます。スペシャルアタックを選択するとアクションマトリクスは選択したスペシャルアタックの数手前の状態に配置されます。");

							// ゲームオブジェクトコマンドを作成する
							gameObjectLeftSide.CommandInitialize(gameCore);

							// 今回でなくする
							statusProcessFirst = false;
						}

						// コマンドが選択したかで分岐する
						else if (gameObjectLeftSide.uiCommand != -1)
						{
							// uiCommand is polled every frame, and any value other than -1 counts
							// as a chosen command.
							SetBattleStatus(TaskBattleStatus.LeftSideAttackInitialize);
						}
						else
						{
							isExit = true;
						}

						break;
					#endregion

					#region 左サイドの攻撃
					// Single-pass state: it resets the left matrix, starts both actors' actions
					// with the left one passed true, and moves on in the same frame.
					case TaskBattleStatus.LeftSideAttackInitialize:
						// 左サイドの視点に変更する
						cameraManager.MoveLookAt(new Vector3(-50.0f, 0.0f, 0.0f), 60);
						cameraManager.MovePosition(new Vector3(-250.0f, 200.0f, 500.0f), 60);

						// テロップを表示する
						telop.SetString("アタックフェイズです。相手のアクションマトリクスをよく見て攻撃が多く当たるようにパネルを反転しましょう。特定のパターンを完成させることが出来たら大ダメージが与えられるスペシャルアタックが発動！");

						// 左サイドアクションマトリクスを初期化する
						combinationManagerLeftSide.Reset(gameCore);

						// 左サイドのゲームオブジェクトのアクション
						gameObjectLeftSide.ActionInitialize(gameCore, true);

						// 右サイドのゲームオブジェクトアクションを初期化する
						gameObjectRightSide.ActionInitialize(gameCore, false);

						// タスクバトルのステータスを変更する
						SetBattleStatus(TaskBattleStatus.LeftSideAttackControl);

						// Leaving without isExit lets LeftSideAttackControl make its first Action
						// calls in this frame.
						break;
					// Both Action calls are made every frame, and the phase ends only on a frame
					// where both return true together.
					case TaskBattleStatus.LeftSideAttackControl:
						// 左サイドのゲームオブジェクトのアクション
						bool leftSideObjectActionExit = gameObjectLeftSide.Action(gameCore);

						// 右サイドのゲームオブジェクトアクションを初期化する
						bool rightSideObjectActionExit = gameObjectRightSide.Action(gameCore);

						// どちらかが動作中かで分岐する
						if (leftSideObjectActionExit == false || rightSideObjectActionExit == false)
						{
							// At least one actor is still acting, so the frame ends here and both
							// are called again next Update.
							isExit = true;
						}
						else
						{
							// テロップを表示する
							telop.SetString(null);

							// 左サイドの攻撃を開始する
							SetBattleStatus(TaskBattleStatus.LeftSideAttack1);
						}

						break;

					// 攻撃の初期化の準備をする
					case TaskBattleStatus.LeftSideAttack1:
						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							// 攻撃を開始する
							battleScore.OnAttackStart();

							// スペシャルアタックかどうかで分岐する
							specialAttack = gameObjectLeftSide.AttackInitialize(gameCore, gameObjectRightSide);

							// The effect is spawned right after AttackInitialize, so it runs with
							// whatever state that call set up.
							gameObjectLeftSide.AttackEffect(gameCore);

							// カメラを映画にする
							cameraManager.MoveLookAt(new Vector3(-200.0f, 60.0f, 0.0f), 60);
							cameraManager.MovePosition(new Vector3(-200.0f, 80.0f, 200.0f), 60);

							// フレームを作成する
							frameCnt = 0;
							// Here frame only fixes the posture trigger point, frame * 6 / 10 =
							// 36; frameCnt counts the frames spent waiting for the camera.
							frame = 60;

							// 今回でなくする
							statusProcessFirst = false;

							// Leaving without isExit makes the waiting branch below run in this
							// same frame.
							break;
						}

						// カメラの移動完了で分岐する
						if (cameraManager.CameraMoveCheck())
						{
							// フレームが制御フレームに達したかを処理する
							if (frameCnt == frame * 6 / 10)
							{
								// ゲームオブジェクトの状態リクエストを行う
								gameObjectLeftSide.PostureRequest(ActorDrawPosture.Attack);
							}

							// フレームが終了フレームに達したかで分岐する
							frameCnt++;
							// The attack posture is requested on the frame where frameCnt equals
							// 36; once CameraMoveCheck returns false, the state moves on whatever
							// the count.
							isExit = true;
							break;
						}

						// バトルのステータスを変更する
						SetBattleStatus(TaskBattleStatus.LeftSideAttack2);

						break;

					// 攻撃の初期化2
					case TaskBattleStatus.LeftSideAttack2:
						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							// カメラを映画にする
							cameraManager.MoveLookAt(new Vector3(200.0f, 60.0f, 0.0f), 60);
							// The camera swings to x = 200, the right side that is about to be
							// hit.
							cameraManager.MovePosition(new Vector3(150.0f, 80.0f, 200.0f), 60);
							 
							// 今回でなくする
							statusProcessFirst = false;
						}
						else if (!cameraManager.CameraMoveCheck())
						{
							// 攻撃方法で分岐する
							if (specialAttack)
							{
								// バトルのステータスを変更する
								SetBattleStatus(TaskBattleStatus.LeftSideAttack3);
							}
							else
							{
								// バトルのステータスを変更する
								SetBattleStatus(TaskBattleStatus.LeftSideAttack4);
							}
						}
						else
						{
							// The camera is still moving, so the special or normal branch is
							// chosen on a later frame.
							isExit = true;
						}

						break;

					// スペシャル攻撃ならカットインを表示する
					case TaskBattleStatus.LeftSideAttack3:
						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							// フレーム数を変更する
							frame = 270;

							// フレームカウンターを変更する
							frameCnt = 0;

							// frame and frameCnt set here also drive CutinDraw, which draws the
							// left cut-in with progress frameCnt / frame going from 0 to 1 over
							// 270 frames.
							gameObjectLeftSide.Voice(gameCore, ActorVoice.SpecialAttack);

							// 今回でなくする
							statusProcessFirst = false;

							// Breaking without isExit lets the counting branch run in this same
							// frame, taking frameCnt to 1.
							break;
						}

						// フレームが終了フレームに達したかで分岐する
						if (frameCnt == frame)
						{
							// バトルのステータスを変更する
							SetBattleStatus(TaskBattleStatus.LeftSideAttack4);
						}
						else
						{
							// With frame 270, frameCnt hits 270 after 270 increments and the next
							// frame hands over to LeftSideAttack4; at frameCnt 135 the cut-in
							// progress is 0.5.
							frameCnt++;
							isExit = true;
						}

						break;
					// The voice plays on the first pass; then, in the same frame, Attack is called
					// once per Update until it returns true, which for Attack_ID0001S takes 271
					// calls.
					case TaskBattleStatus.LeftSideAttack4:
						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							gameObjectLeftSide.Voice(gameCore, ActorVoice.Attack);

							// 今回でなくする
							statusProcessFirst = false;
						}
						else
						{
							// 動作の終了を求める
							bool actionExit = gameObjectLeftSide.Attack(gameCore, gameObjectRightSide);

							// 動作が終了したかで分岐する
							if (actionExit)
							{
								// The attack class reported completion, so the camera is recentred
								// before the life check.
								SetBattleStatus(TaskBattleStatus.LeftSideAttack5);
							}
							else
							{
								isExit = true;
							}
						}

						break;

					// 攻撃の終了
					case TaskBattleStatus.LeftSideAttack5:
						// ステータス変数が初回かで分岐する
						if (statusProcessFirst)
						{
							// 攻撃を終了する
							battleScore.OnAttackEnd();

							// カメラを中央にする
							cameraManager.MoveLookAt(new Vector3(0.0f, 50.0f, 0.0f), 60);
							// OnAttackEnd pairs with the OnAttackStart call in LeftSideAttack1.
							cameraManager.MovePosition(new Vector3(0.0f, 80.0f, 450.0f), 60);

							// 今回でなくする
							statusProcessFirst = false;
						}
						else
						{
							// 終了かを求める
							bool cameraMoving = cameraManager.CameraMoveCheck();

							// 終了かで分岐する
							if (cameraMoving == false)
							{
								// The life check runs only after the camera has settled at the
								// centre view.
								SetBattleStatus(TaskBattleStatus.LeftSideAttackLifeCheck); // 体力確認 
							}
							else
							{
								isExit = true;
							}
						}

						break;

					// 体力確認
					case TaskBattleStatus.LeftSideAttackLifeCheck:
						// 体力がゼロかで分岐する
						if (gameObjectRightSide.LifeCheck())
						{
							// 右サイドのバトルが終了する
							battleScore.OnWin();

							// バトルのステータスを変更する
							SetBattleStatus(TaskBattleStatus.BattleFinishWait);
						}
						else
						{
							// バトルのステータスを変更する
							SetBattleStatus(TaskBattleStatus.RightSideAttackWait);
						}

						// Both outcomes of the life check move on within this frame; LifeCheck
						// returning true is treated as that actor being out, and only this
						// left-side path calls OnWin.
						break;
					#endregion

					#region 右サイドの攻撃
					// 右サイドのターン開始処理
					case TaskBattleStatus.RightSideAttackWait:
						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							// 右サイドの視点に変更する
							cameraManager.MoveLookAt(new Vector3(50.0f, 0.0f, 0.0f), 60);
							// Mirror of LeftSideAttackWait for the right side, without an OnTurn
							// call.
							cameraManager.MovePosition(new Vector3(250.0f, 200.0f, 500.0f), 60);

							// 今回でなくする
							statusProcessFirst = false;
						}
						else
						{
							// 視点の移動完了を確認する
							if (!cameraManager.CameraMoveCheck())
							{
								// バトルのステータスを変更する
								SetBattleStatus(TaskBattleStatus.RightSideAttackCommand);
							}
							else
							{
								isExit = true;
							}
						}

						break;

					// 右サイドのコマンド入力を制御する
					case TaskBattleStatus.RightSideAttackCommand:
						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							// ゲームオブジェクトコマンドを作成する
							gameObjectRightSide.CommandInitialize(gameCore);

							// 今回でなくする
							statusProcessFirst = false;
						}

						// コマンドが選択したかで分岐する
						else if (gameObjectRightSide.uiCommand != -1)
						{
							// Any uiCommand other than -1 starts the right side's attack setup in
							// this same frame.
							SetBattleStatus(TaskBattleStatus.RightSideAttackInitialize);
						}
						else
						{
							isExit = true;
						}

						break;

					// 右サイドの攻撃の制御
					case TaskBattleStatus.RightSideAttackInitialize:
						// テロップを表示する
						telop.SetString("ディフェンスフェイズです。相手のアクションマトリクスをよく見て攻撃を多く防げるようにパネルを反転しましょう。");

						// 右サイドアクションマトリクスを初期化する
						combinationManagerRightSide.Reset(gameCore);

						// 左サイドのゲームオブジェクトのアクション
						gameObjectLeftSide.ActionInitialize(gameCore, false);

						// 右サイドのゲームオブジェクトアクションを初期化する
						gameObjectRightSide.ActionInitialize(gameCore, true);

						// タスクバトルのステータスを変更する
						SetBattleStatus(TaskBattleStatus.RightSideAttackControl);

						break;
					// Same rule as LeftSideAttackControl: both Action calls must return true on
					// the same frame.
					case TaskBattleStatus.RightSideAttackControl:
						// 左サイドのゲームオブジェクトのアクション
						bool leftSideObjectActionExit_ = gameObjectLeftSide.Action(gameCore);

						// 右サイドのゲームオブジェクトアクションを初期化する
						bool rightSideObjectActionExit_ = gameObjectRightSide.Action(gameCore);

						// どちらかが動作中かで分岐する
						if (leftSideObjectActionExit_ == false || rightSideObjectActionExit_ == false)
						{
							isExit = true;
						}
						else
						{
							// テロップを表示する
							telop.SetString(null);

							// 右サイドの攻撃を開始する
							SetBattleStatus(TaskBattleStatus.RightSideAttack1);
						}

						break;

					// 攻撃1
					case TaskBattleStatus.RightSideAttack1:
						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							// スペシャルアタックかどうかで分岐する
							specialAttack = gameObjectRightSide.AttackInitialize(gameCore, gameObjectLeftSide);

							// Unlike LeftSideAttack1, no OnAttackStart is called on this path, so
							// battleScore's start and end hooks wrap only left-side attacks.
							gameObjectRightSide.AttackEffect(gameCore);

							// カメラを映画にする
							cameraManager.MoveLookAt(new Vector3(200.0f, 60.0f, 0.0f), 60);
							cameraManager.MovePosition(new Vector3(200.0f, 80.0f, 200.0f), 60);

							// フレームを作成する
							frameCnt = 0;
							// As on the left, 60 serves only to put the posture trigger at
							// frameCnt 36.
							frame = 60;

							// 今回でなくする
							statusProcessFirst = false;

							break;
						}

						// カメラの移動完了で分岐する
						if (cameraManager.CameraMoveCheck())
						{
							// フレームが制御フレームに達したかを処理する
							if (frameCnt == frame * 6 / 10)
							{
								// ゲームオブジェクトの状態リクエストを行う
								gameObjectRightSide.PostureRequest(ActorDrawPosture.Attack);
							}

							// フレームが終了フレームに達したかで分岐する
							frameCnt++;
							isExit = true;
							break;
						}

						// バトルのステータスを変更する
						SetBattleStatus(TaskBattleStatus.RightSideAttack2);

						break;

					// 攻撃の初期化2
					case TaskBattleStatus.RightSideAttack2:
						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							// カメラを映画にする
							cameraManager.MoveLookAt(new Vector3(-200.0f, 60.0f, 0.0f), 60);
							// The camera swings to x = -200, the left side that takes this hit.
							cameraManager.MovePosition(new Vector3(-150.0f, 80.0f, 200.0f), 60);

							// 今回でなくする
							statusProcessFirst = false;
						}
						else if (!cameraManager.CameraMoveCheck())
						{
							// 攻撃方法で分岐する
							if (specialAttack)
							{
								// バトルのステータスを変更する
								SetBattleStatus(TaskBattleStatus.RightSideAttack3);
							}
							else
							{
								// バトルのステータスを変更する
								SetBattleStatus(TaskBattleStatus.RightSideAttack4);
							}
						}
						else
						{
							isExit = true;
						}

						break;

					// スペシャル攻撃ならカットインを表示する
					case TaskBattleStatus.RightSideAttack3:
						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							// フレーム数を変更する
							frame = 270;

							// フレームカウンターを変更する
							frameCnt = 0;

							// During this state CutinDraw shows the right actor's cut-in with the
							// same 270-frame progress.
							gameObjectRightSide.Voice(gameCore, ActorVoice.SpecialAttack);

							// 今回でなくする
							statusProcessFirst = false;

							break;
						}

						// フレームが終了フレームに達したかで分岐する
						if (frameCnt == frame)
						{
							// バトルのステータスを変更する
							SetBattleStatus(TaskBattleStatus.RightSideAttack4);
						}
						else
						{
							frameCnt++;
							isExit = true;
						}

						break;
					case TaskBattleStatus.RightSideAttack4:
						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							// As on the left, Attack starts being called in this same frame once
							// the voice is requested.
							gameObjectRightSide.Voice(gameCore, ActorVoice.Attack);

							// 今回でなくする
							statusProcessFirst = false;
						}
						else
						{
							// 動作の終了を求める
							bool actionExit = gameObjectRightSide.Attack(gameCore, gameObjectLeftSide);

							// 動作が終了したかで分岐する
							if (actionExit)
							{
								// RightSideAttack5 recentres the camera before the left actor's
								// life check.
								SetBattleStatus(TaskBattleStatus.RightSideAttack5);
							}
							else
							{
								isExit = true;
							}
						}

						break;

					// 攻撃の終了
					case TaskBattleStatus.RightSideAttack5:
						// ステータス変数が初回かで分岐する
						if (statusProcessFirst)
						{

							// カメラを中央にする
							cameraManager.MoveLookAt(new Vector3(0.0f, 50.0f, 0.0f), 60);
							// No OnAttackEnd here, matching RightSideAttack1, which calls no
							// OnAttackStart.
							cameraManager.MovePosition(new Vector3(0.0f, 80.0f, 450.0f), 60);

							// 今回でなくする
							statusProcessFirst = false;
						}
						else
						{
							// 終了かを求める
							bool cameraMoving = cameraManager.CameraMoveCheck();

							// 終了かで分岐する
							if (cameraMoving == false)
							{
								SetBattleStatus(TaskBattleStatus.RightSideAttackLifeCheck); // 体力確認 
							}
							else
							{
								isExit = true;
							}
						}

						break;

					// 体力確認
					case TaskBattleStatus.RightSideAttackLifeCheck:
						// 体力がゼロかで分岐する
						if (gameObjectLeftSide.LifeCheck())
						{
							// バトルのステータスを変更する
							SetBattleStatus(TaskBattleStatus.BattleFinishWait);
						}
						else
						{
							// バトルのステータスを変更する
							SetBattleStatus(TaskBattleStatus.TurnEndCameraWork);
						}

						// When the left actor is out the battle goes to BattleFinishWait with no
						// OnWin; otherwise the turn closes.
						break;
					#endregion

					#region ターン終了処理
					// タスクバトルの左右両方の終了
					case TaskBattleStatus.TurnEndCameraWork:
						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							// カメラを戻す
							cameraManager.MoveLookAt(new Vector3(0.0f, 50.0f, 0.0f), 60);
							// The camera is recentred before TurnEndCameraWork loops back to
							// LeftSideAttackWait, so every turn is the left attack followed by the
							// right attack.
							cameraManager.MovePosition(new Vector3(0.0f, 80.0f, 450.0f), 60);

							// 今回でなくする
							statusProcessFirst = false;
						}
						else
						{
							// 視点の移動完了を確認する
							if (!cameraManager.CameraMoveCheck())
							{
								// バトルのステータスを変更する
								SetBattleStatus(TaskBattleStatus.LeftSideAttackWait);
							}
							else
							{
								// The next turn begins only after the camera has stopped.
								isExit = true;
							}
						}

						break;
					#endregion

					#region バトル終了処理
					// バトル終了前のウエイト
					case TaskBattleStatus.BattleFinishWait:
						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							// フレームを作成する
							frame = 120;
							// A 120-frame pause before the finish screen; the first pass loops
							// straight into the counting branch, taking frameCnt to 1 in this same
							// frame.
							frameCnt = 0;

							// 今回でなくする
							statusProcessFirst = false;
						}
						else
						{
							// フレームが終了フレームに達したか
							if (frame == frameCnt)
							{
								// フレームを作成する
								frame = 0;
								// These values are overwritten by BattleFinish's first pass, which
								// runs in this same frame and sets frame to 60.
								frameCnt = 0;

								// バトルのステータスを変更する
								SetBattleStatus(TaskBattleStatus.BattleFinish);
							}
							else
							{
								// フレームが終了フレームに達したかで分岐する
								frameCnt++;
								isExit = true;
							}
						}
						break;

					// タスクバトルの終了
					case TaskBattleStatus.BattleFinish:
						// ステータス変数が初回かどうかで分岐する
						if (statusProcessFirst)
						{
							 // バトルが終了する
							battleScore.OnBattleEnd(gameObjectLeftSide.life);

							// 左サイドがゼロだった場合はカメラが右を中心にする
							if (!gameObjectLeftSide.LifeCheck())
							{
								// When the left actor's LifeCheck is false the camera frames the
								// left side at x = -200; otherwise it frames the right side at x =
								// 200.
								cameraManager.MoveLookAt(new Vector3(-200.0f, 75.0f, 0.0f), 60);
								cameraManager.MovePosition(new Vector3(-200.0f, 100.0f, 200.0f), 60);
							}
							else
							{
								cameraManager.MoveLookAt(new Vector3(200.0f, 75.0f, 0.0f), 60);
								cameraManager.MovePosition(new Vector3(200.0f, 100.0f, 200.0f), 60);
							}

							// バトルのBGMを停止して終了BGMを再生する
							audioManager.RequestStop(bgm);
							// Stopping the battle BGM and starting the finish BGM are both
							// requested in the same frame and carried out by RequestExecute.
							audioManager.RequestPlay("bgm_battlefinish");

							// フレームの作成
							frame = 60;
							// 60 is the slide-in length that BattleFinishDraw divides by.
							frameCnt = 0;

							// 今回でなくする
							statusProcessFirst = false;
						}
						else
						{
							// フレームカウンターを動かす
							if (frameCnt < frame)
							{
								// Clamping at frame holds BattleFinishDraw's progress at 1, on
								// which its score display depends.
								frameCnt++;
							}

							// バトル終了の演出中の場合に操作可能とする
							if (cameraManager.CameraMoveCheck() == false &&

								// 終了前なら
								this.isExit == false &&

								// Aボタンが押されたタイミングで抜ける
								inputManager.GetStateDown(InputButton.A))
							{
								// 終了する
								this.isExit = true;

								// The field this.isExit stays true until the next Start clears it,
								// so any Update before the task switch cannot pass the check above
								// again and add the score twice.
								gameCore.taskBattleLevel.IncrementBattleScore(battleScore.GetScore());

								// 右サイドのバトルが終了する
								if (!gameObjectLeftSide.LifeCheck())
								{
									// 右サイドにトライアルの制限が発生
									if (Guide.IsTrialMode)
									{
										// In trial mode, a battle the left actor is not out of
										// sets the level to 5 instead of advancing it.
										gameCore.taskBattleLevel.SetBattleLevel(5); // レベル5番
									}
									else
									{
										// バトルレベルを増加させる
										gameCore.taskBattleLevel.IncrementBattleLevel();
									}
								}

								// 左サイドのバトルが終わった場合はバトルレベルを戻す
								else
								{
									// A battle where the left actor is out also puts the level to
									// 5.
									gameCore.taskBattleLevel.SetBattleLevel(5); // レベル5番
								}

								// 次のタスクを指定する
								gameCore.taskManager.SetNextTask(gameCore.taskBattleLevel);

								// このタスクを終了する
								return TaskReturnVal.ExitTask;
							}

							// その他
							isExit = true;
						}

						break;
					#endregion
				}
			}
			while (isExit == false);

			// ユーザーインターフェイスを更新する
			UserInterfaceManager.Update(gameTime, graphics, content, soundBank, gameCore, inputManager, userinterfaceList);

			// 音を再生する
			audioManager.RequestExecute(soundBank);

			// Normal frames end here after the UI update and audio execution; only the finish path
			// returns ExitTask.
			return TaskReturnVal.None;
		}

		/// <summary>
		/// バトルを描画する
		/// </summary>
		/// <param name="content">コンテントマネージャ</param>
		/// <param name="gameCore">ゲームコアのクラス</param>
		public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// 背景を描画する
			background.Draw(graphics, content, gameCore);

			// ゲームオブジェクトを描画する
			gameObjectLeftSide.Draw(graphics, content, gameCore);
			// Background, then both actors, then pooled effects are drawn, with the interface
			// layers on top.
			gameObjectRightSide.Draw(graphics, content, gameCore);

			// ゲームオブジェクトを管理する
			GameObjectManager.Draw(graphics, content, gameCore, arrayEffect);

			// バトルのステータスがバトル終了の時はインターフェースを描画しない
			if (battleStatus != TaskBattleStatus.BattleFinish)
			{
				// ゲームオブジェクトのインターフェイスを描画する
				gameObjectLeftSide.DrawInterface(graphics, content, gameCore, battleStatus);
				// All interface layers, including cut-in, matrices, telop and the UI list, are
				// hidden during BattleFinish, leaving only the finish banner and score.
				gameObjectRightSide.DrawInterface(graphics, content, gameCore, battleStatus);

				// カットインを描画する
				CutinDraw(graphics, content, gameCore);

				// 左サイドアクションマトリクスを描画する
				combinationManagerLeftSide.Draw(graphics, content, gameCore);

				// 右サイドアクションマトリクスを描画する
				combinationManagerRightSide.Draw(graphics, content, gameCore);

				// テロップを描画する
				telop.Draw(graphics, content, gameCore);

				// ユーザーインターフェイスを描画する
				UserInterfaceManager.Draw(gameTime, graphics, content, soundBank, gameCore, userinterfaceList);
			}

			// バトル終了の演出を描画する
			BattleFinishDraw(graphics, content, gameCore);

			// フェードのレンダリング
			if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
			{
				// The fade parameter is scaled to an alpha byte: 0.5 gives 127.5, which the byte
				// cast truncates to 127.
				byte param = (byte)(gameCore.taskManager.GetFadeParam() * 255);
				// A black overlay at that alpha is drawn last, over everything else.
				gameCore.drawManager.DrawFade(graphics, content, gameCore.effectColor, new Color((byte)0, (byte)0, (byte)0, param));
			}
		}

		/// <summary>
		/// バトルを終了時の処理
		/// </summary>
		public void OnExiting()
		{
		}

		/// <summary>
		/// ビュー行列などを作成する
		/// </summary>
		void CreateMatrix(GraphicsDeviceManager graphics)
		{
			// ビュー行列を求める
			matrixView = cameraManager.CreateMatrix();

			// ビュー反転行列を求める
			matrixViewInverse = Matrix.Invert(matrixView);
			// XNA keeps translation in M41 to M43, so zeroing them leaves only the camera's
			// rotation in the inverse view.
			matrixViewInverse.M41 = matrixViewInverse.M42 = matrixViewInverse.M43 = 0.0f;
			// M44 set to 1 keeps the result an affine matrix after the translation row is cleared.
			matrixViewInverse.M44 = 1.0f;

			// プロジェクション行列を求める
			matrixProjection = Matrix.CreatePerspectiveFieldOfView(
				MathHelper.ToRadians(45.0f), 
				1280.0f / 720.0f,
				1.0f,
				5000.0f);

			// プロジェクション射影行列を求める
			matrixViewProjection = matrixView * matrixProjection;
		}

		/// <summary>
		/// カットインを描画する
		/// </summary>
		void CutinDraw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
		{
			//  左サイドの攻撃かどうか
			if (battleStatus == TaskBattleStatus.LeftSideAttack3)
			{
				//ゲームオブジェクトのカットインを描画する
				gameObjectLeftSide.DrawCutin(graphics, content, gameCore, (float)frameCnt / (float)frame);
				// frame is 270 whenever Draw sees this status, so the progress division is never
				// by zero.
				return;
			}

			//  右サイドの攻撃かどうか
			if (battleStatus == TaskBattleStatus.RightSideAttack3)
			{
				//ゲームオブジェクトのカットインを描画する
				gameObjectRightSide.DrawCutin(graphics, content, gameCore, (float)frameCnt / (float)frame);
				return;
			}
		}

		/// <summary>
		/// タスクバトルの終了を描画する
		/// </summary>
		void BattleFinishDraw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
		{
			// 終了の処理かどうかで分岐する
			if (battleStatus != TaskBattleStatus.BattleFinish)
			{
				// Only the finish state draws the banner; by the time Draw sees that state, frame
				// is already 60.
				return;
			}

			// パーセンテージを作成する 
			float percentage = (float)frameCnt / (float)frame;
			// The sine eases the slide-in: at frameCnt 30 of 60, 0.5 becomes sin 45° ≈ 0.707,
			// giving a top of 150 + 18 = 168 and a height of 90; the score is drawn only once this
			// reaches 1.0f.
			percentage = (float)Math.Sin(MathHelper.ToRadians(percentage * 90.0f));

			// テクスチャを描画する
			gameCore.drawManager.DrawSprite2D(
				graphics,
				content,
				gameCore.effectSprite2D,
				gameCore.textureBattlefinish,
				96,
				150 + (int)(64.0f - 64.0f * percentage),	// 0 ～ 64
				512,
				(int)(128.0f * percentage),
				0, 0, 512, 128,
				Color.White,
				SpriteAttribute.None);

			// テクスチャの描画制御が終了かで分岐する
			if (percentage == 1.0f)
			{
				// バトルスコアを描画する
				battleScore.Draw(graphics, content, gameCore);
			}
		}

		/// <summary>
		/// バトルを初期化する
		/// </summary>
		public void BattleInitialize(GameCore gameCore, string encount)
		{
			// プレイヤーのゲームオブジェクトを作成する
			gameObjectLeftSide = new GameObjectHuman(gameCore, "ソフィア", ActorPosition.Left, gameCore.currentPlayerIndex);

			// 対戦相手を切り替える
			if (encount == "0")
			{
				// 対戦相手のゲームオブジェクトを作成する
				gameObjectRightSide = new GameObjectAi_ID0000(gameCore, "鏡の騎士", ActorPosition.Right);

				// BGMを切り替える
				bgm = "bgm_battle1";
			}
			else if (encount == "1")
			{
				// 対戦相手のゲームオブジェクトを作成する
				gameObjectRightSide = new GameObjectAi_ID0001(gameCore, "鏡の騎士", ActorPosition.Right);

				// BGMを切り替える
				bgm = "bgm_battle2";
			}
			else if (encount == "2")
			{
				// 対戦相手のゲームオブジェクトを作成する
				gameObjectRightSide = new GameObjectAi_ID0002(gameCore, "鏡の騎士", ActorPosition.Right);

				// BGMを切り替える
				bgm = "bgm_battle3";
			}
			else if (encount == "3")
			{
				// 対戦相手のゲームオブジェクトを作成する
				gameObjectRightSide = new GameObjectAi_ID0003(gameCore, "鏡の騎士", ActorPosition.Right);

				// BGMを切り替える
				bgm = "bgm_battle4";
			}

			// フレームを作成する
			frame = 0;

			// フレームカウンターを作成する
			frameCnt = 0;

			// スペシャルアタックにしない
			specialAttack = false;

			// 最初のステータスにする
			SetBattleStatus(TaskBattleStatus.Initialize);
		}

		/// <summary>
		/// バトルのステータスを変更する
		/// </summary>
		void SetBattleStatus(TaskBattleStatus battleStatus)
		{
			// ステータスを変更する 
			this.battleStatus = battleStatus;

			// 初回処理にする
			statusProcessFirst = true;
		}

		/// <summary>
		/// 入力管理を追加する
		/// </summary>
		public InputManager inputManager = new InputManager();

		/// <summary>
		/// 音を管理するクラスを追加する
		/// </summary>
		public AudioManager audioManager = new AudioManager();

		/// <summary>
		/// ユーザーインターフェイスのリストを設定する
		/// </summary>
		public List<UserInterfaceBase> userinterfaceList = new List<UserInterfaceBase>();
	}
}
