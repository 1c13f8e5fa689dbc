/*
 * Starts the game with no pads and, on its second frame, runs a check on GameCore. The checks are
 * that every listed sound cue plays from the loaded sound bank and that the Japanese font map
 * finds sample characters whose cells lie inside their textures.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using TormeBex;
using Xunit;

namespace Game.Tests
{
    // What the game loads at its start: sound and font map.
    public class ContentTests
    {
        static void Loaded(Action<GameCore> check)
        {
            using (GameRun run = new GameRun(0))
                run.Play(g => Check(g, check));
        }

        static System.Collections.Generic.IEnumerable<bool> Check(GameRun g, Action<GameCore> check)
        {
            // The first yield lets one frame pass, so the check runs on the next frame; then the
            // script ends and the run exits.
            yield return true;
            check(g.Core);
        }

        [Fact]
        public void EveryCueTheCodeNamesPlaysFromTheGamesSoundBank()
        {
            string[] cues = {
                "bgm_battle1", "bgm_battle2", "bgm_battle3", "bgm_battle4", "bgm_battlefinish", "bgm_instruction",
                "se_attackhit", "se_attackstart", "se_burstbeat", "se_controlstart", "se_grandcrosssymphony_1",
                "se_grandcrosssymphony_2", "se_grandcrosssymphony_3", "se_harmonyslash", "se_iceflarenocturne",
                "se_keyclick", "se_system_click", "vo_attack", "vo_damage", "vo_sattack", "vo_sattack1",
                "vo_sattack2", "vo_sattack3", "vo_sattack4", "vo_story" };
            Loaded(core =>
            {
                SoundBank soundBank = (SoundBank)GameRun.Get(core, "soundBank");
                // A fresh AudioManager means its record holds only these cues.
                AudioManager audioManager = new AudioManager();
                foreach (string cue in cues)
                {
                    audioManager.Play(soundBank, cue);
                    // Played reads the manager's table of cues, so this shows the cue name was
                    // recorded.
                    Assert.True(GameRun.Played(audioManager, cue), cue);
                }
                // Stop clears the record, so even the first cue is no longer found.
                audioManager.Stop(soundBank);
                Assert.False(GameRun.Played(audioManager, cues[0]));
            });
        }

        [Fact]
        public void TheJapaneseFontMapFindsTheCharactersTheGameDrawsAndNoOthers()
        {
            Loaded(core =>
            {
                FontDictionaryData data;
                foreach (char c in "ソフィア鏡の騎士ゲームスタート")
                {
                    Assert.True(core.fontDictionary.TryGetValue(c, out data), c.ToString());
                    Assert.InRange(data.textureID, 0, core.textureFontJpSet.Length - 1);
                    // U and V must leave at least 32 pixels before the texture's right and bottom
                    // edges, room for a 32-pixel cell.
                    Assert.InRange(data.textureU, 0, core.textureFontJpSet[data.textureID].Width - 32);
                    Assert.InRange(data.textureV, 0, core.textureFontJpSet[data.textureID].Height - 32);
                }
                // A character outside the map must not be found.
                Assert.False(core.fontDictionary.TryGetValue('x', out data));
            });
        }
    }
}
