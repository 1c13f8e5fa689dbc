/*
 * Runs one task at a time and switches tasks through a fade. The current task is updated and drawn
 * every frame. An ExitTask result starts a fade-out, and when it completes the current task is
 * ended, the task set by SetNextTask is started, and a fade-in begins. GetFadeParam turns the
 * counters into a 0-to-1 value for the caller. If no next task was set, the manager is left with
 * no task and its following Update reports Exit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex {
public class TaskManager {
	TaskBase taskCurrent;
	TaskBase taskNext;

	TaskManagerStatus status;
	int fadeFrame;
	/// <summary>
	/// Frames elapsed in the current fade; it starts at 0 by default.
	/// </summary>
	int fadeFrameCnt;

	//*********************************************************
	//*	コンストラクタ
	//*********************************************************
	public TaskManager(
		GraphicsDeviceManager graphics,
		ContentManager content,
		SoundBank soundBank,
		GameCore gameCore,
		TaskBase taskBoot,
		int fadeFrame) {

		taskCurrent = taskBoot;
		status = TaskManagerStatus.FadeIn;
		this.fadeFrame = fadeFrame;

		// A null boot task leaves taskCurrent null, so the first Update reports Exit.
		if (taskBoot != null)
			taskBoot.Start(graphics, content, soundBank, gameCore);
	}

	//*********************************************************
	//*	更新処理
	//*********************************************************
	public TaskManagerReturnVal Update(
		GameTime gameTime,
		GraphicsDeviceManager graphics,
		ContentManager content,
		SoundBank soundBank,
		GameCore gameCore) {

		TaskReturnVal ret;
		if (taskCurrent != null) {
			ret = taskCurrent.Update(gameTime, graphics, content, soundBank, gameCore);
		} else {
			ret = TaskReturnVal.ExitApp;
		}

		//*****************
		//*	終了要求
		//*****************
		if (ret == TaskReturnVal.ExitTask) {
			// Leaving mid fade-in mirrors the count so the fade value does not jump. With
			// fadeFrame 30 and fadeFrameCnt 10, fade-in gives 1 - 10/30 = 0.67, and the fade-out
			// count becomes 20, giving 20/30 = 0.67.
			if (status == TaskManagerStatus.FadeIn) {
				if (fadeFrameCnt > fadeFrame) {
					fadeFrameCnt = 0;
				} else {
					fadeFrameCnt = fadeFrame - fadeFrameCnt;
				}
			} else {
				// From the idle state the fade-out starts at 0. This branch also runs on every
				// further ExitTask during a fade-out and restarts it, so a task should report
				// ExitTask only once.
				fadeFrameCnt = 0;
			}
			status = TaskManagerStatus.FadeOut;
		}

		//*****************
		//*	フェード
		//*****************
		if (status == TaskManagerStatus.FadeIn) {
			if (fadeFrameCnt == fadeFrame) {
				fadeFrameCnt = 0;
				status = TaskManagerStatus.None;
			} else {
				fadeFrameCnt ++;
			}
		} else if (status == TaskManagerStatus.FadeOut) {
			// The old task keeps receiving Update and Draw calls throughout the fade-out and is
			// ended only here, before the next task's Start.
			if (fadeFrameCnt == fadeFrame) {
				taskCurrent.End(
					graphics,
					content,
					soundBank,
					gameCore);

				if (taskNext != null) {
					taskNext.Start(
						graphics,
						content,
						soundBank,
						gameCore);
				}

				// When no next task was set, this leaves taskCurrent null, and the next Update
				// returns Exit.
				taskCurrent = taskNext;
				taskNext = null;
				status = TaskManagerStatus.FadeIn;
				fadeFrameCnt = 0;
			} else {
				fadeFrameCnt ++;
			}
		}

		// ExitApp is checked after the fade bookkeeping, so the counters still advance on the
		// frame the exit is reported.
		if (ret == TaskReturnVal.ExitApp) {
			return TaskManagerReturnVal.Exit;
		}
		return TaskManagerReturnVal.None;
	}

	//*********************************************************
	//*	描画処理
	//*********************************************************
	public void Draw(
		GameTime gameTime,
		GraphicsDeviceManager graphics,
		ContentManager content,
		SoundBank soundBank,
		GameCore gameCore) {

		if (taskCurrent != null) {
			taskCurrent.Draw(gameTime, graphics, content, soundBank, gameCore);
		}
	}

	//*********************************************************
	//*	アプリ終了処理
	//*********************************************************
	public void OnExiting() {
		if (taskCurrent != null) {
			taskCurrent.OnExiting();
		}
	}

	//*********************************************************
	//*	状態を返す
	//*********************************************************
	public TaskManagerStatus GetStatus() {
		return status;
	}

	//*********************************************************
	//*	アルファ値取得
	//*********************************************************
	public float GetFadeParam() {
		if (status == TaskManagerStatus.None) {
			return 0.0f;
		}
		// Guards the division below; with fadeFrame 0, each fade also completes within a single
		// Update.
		if (fadeFrame == 0) {
			return 0.0f;
		}

		float val = 0.0f;
		if (status == TaskManagerStatus.FadeIn) {
			// Fade-in runs from 1 down to 0 and fade-out from 0 up to 1; with fadeFrame 30 and a
			// count of 15, both give 0.5.
			val = 1.0f - (float)fadeFrameCnt / (float)fadeFrame;
		} else {
			val = (float)fadeFrameCnt / (float)fadeFrame;
		}
		return val;
	}

	//*********************************************************
	//*	NEXTタスクセット処理
	//*********************************************************
	public void SetNextTask(TaskBase taskNext) {
		this.taskNext = taskNext;
	}

	//*********************************************************
	//*	FADEフレーム設定
	//*********************************************************
	public void SetFadeFrame(int fadeFrame) {
		// Applies to a fade already in progress as well as to later fades.
		this.fadeFrame = fadeFrame;
	}
}
}
