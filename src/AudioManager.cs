/*
 * Keeps at most one tracked XACT Cue per sound name and lets game code queue play and stop
 * requests that run together later. RequestPlay and RequestStop record names in tables keyed by
 * name, so repeated requests before execution count once. RequestExecute then plays every queued
 * name, stops every queued name and clears both queues. Play restarts a sound by stopping the
 * tracked Cue with that name before creating a new one from the SoundBank.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using System.Collections;

namespace TormeBex
{
    /// <summary>
    /// オーディオ再生
    /// </summary>
    public class AudioManager
    {
        /// <summary>
        /// Maps each name to its tracked Cue; Hashtable's indexer returns null for a missing name,
        /// which the methods treat as nothing to stop.
        /// </summary>
        Hashtable audio = new Hashtable();
        /// <summary>
        /// Pending requests, stored name to name so each table acts as a set.
        /// </summary>
        Hashtable requestPlay = new Hashtable();
        Hashtable requestStop = new Hashtable();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AudioManager()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            audio.Clear();
            requestPlay.Clear();
            requestStop.Clear();
        }

        /// <summary>
        /// Cueを再生する
        /// </summary>
        /// <param name="soundBank">SoundBank</param>
        /// <param name="name">オーディオ名</param>
        public void Play(SoundBank soundBank, string name)
        {
            // A name with no tracked Cue yields null here; a null name would make the Hashtable
            // throw.
            Cue currentCue = (Cue)audio[name];

            if (currentCue != null)
            {
                currentCue.Stop(AudioStopOptions.Immediate);
                audio.Remove(name);
            }

            currentCue = soundBank.GetCue(name);
            currentCue.Play();
            // The Remove above is what lets this Add succeed, since Hashtable.Add throws on an
            // existing key.
            audio.Add(name, currentCue);
        }

        /// <summary>
        /// Cueを停止する
        /// </summary>
        /// <param name="soundBank">SoundBank</param>
        /// <param name="name">オーディオ名</param>
        public void Stop(SoundBank soundBank, string name)
        {
            // The soundBank argument is not used; only the tracked Cue is stopped.
            Cue currentCue = (Cue)audio[name];

            if (currentCue != null)
            {
                currentCue.Stop(AudioStopOptions.Immediate);
                audio.Remove(name);
            }
        }

        /// <summary>
        /// Cueを停止する
        /// </summary>
        /// <param name="soundBank">SoundBank</param>
        public void Stop(SoundBank soundBank)
        {
            Cue currentCue;
            foreach (DictionaryEntry currentAudio in audio)
            {
                currentCue = (Cue)currentAudio.Value;
                currentCue.Stop(AudioStopOptions.Immediate);
            }
            // Cleared after the loop, because removing entries inside the foreach would invalidate
            // the enumerator.
            audio.Clear();
        }


        /// <summary>
        /// 再生リクエストを要求
        /// </summary>
        /// <param name="name">オーディオ名</param>
        public void RequestPlay(string name)
        {
            string currentRequestPlay = (string)requestPlay[name];
            // Guard needed because Hashtable.Add throws when the name is already queued.
            if (currentRequestPlay == null)
            {
                requestPlay.Add(name, name);
            }
        }

        /// <summary>
        /// 停止リクエストを要求
        /// </summary>
        /// <param name="name">オーディオ名</param>
        public void RequestStop(string name)
        {
            string currentRequestStop = (string)requestStop[name];
            if (currentRequestStop == null)
            {
                requestStop.Add(name, name);
            }
        }

        /// <summary>
        /// リクエスト実行
        /// </summary>
        /// <param name="soundBank">SoundBank</param>
        public void RequestExecute(SoundBank soundBank)
        {
            // Plays run before stops, so a name both requested to play and to stop since the last
            // execute ends up stopped.
            foreach (DictionaryEntry entry in requestPlay)
            {
                Play(soundBank, (string)entry.Value);
            }

            foreach (DictionaryEntry entry in requestStop)
            {
                Stop(soundBank, (string)entry.Value);
            }

            // Each request is served once, and the queues start empty for the next batch.
            requestPlay.Clear();
            requestStop.Clear();
        }

    }
}
