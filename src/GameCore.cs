/*
 * Sets up and holds the game's shared state: the device settings, audio objects, task objects, a
 * task manager, a draw manager, a random generator and every model, texture, effect and font
 * asset, most of it in public fields. The constructor sets up the graphics device manager and the
 * game. Initialize then creates the audio objects, tasks and managers. LoadGraphicsContent(true)
 * must run before any frame uses assets, because it fills every asset field and builds the
 * material sets, skinning data, animation players, digit table and font tables from them. Each
 * frame, Update hands control to the task manager and then updates audio, returning Exit when the
 * manager asks for it. Draw hands drawing to the same manager, and both pass this instance along;
 * OnExiting forwards shutdown, and UnloadGraphicsContent(true) disposes the audio objects.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SkinnedModel;

namespace TormeBex
{
    public class GameCore
    {
        // 汎用系メンバー
        GraphicsDeviceManager graphics;
        /// <summary>
        /// Every asset load in LoadGraphicsContent goes through this one content manager, and the
        /// same instance is handed to the task manager on every Update and Draw. Loaded assets
        /// therefore stay in its cache and are shared rather than reloaded.
        /// </summary>
        ContentManager content;

        // sound系(キューのみ)
        AudioEngine audioEngine;
        /// <summary>
        /// Wave bank opened with the plain path-only constructor. Together with audioBank below, it
        /// supplies the waves that the sound bank's cues play.
        /// </summary>
        WaveBank waveBank;
        /// <summary>
        /// Wave bank opened through the overload that takes an offset and a packet size, which XNA
        /// uses for streaming wave banks. Unlike waveBank, it is not loaded into memory all at
        /// once.
        /// </summary>
        WaveBank audioBank;
        /// <summary>
        /// The task manager receives this sound bank at construction and again on every Update and
        /// Draw call, so playing cues only needs this reference. All three audio objects belong to
        /// audioEngine and are disposed together in UnloadGraphicsContent.
        /// </summary>
        SoundBank soundBank;

        // プレイヤーインデックスをDefaultPlayerとしてずっとつかいまわす(仮)
        public PlayerIndex currentPlayerIndex;

        // タスク(実体)
        public TaskStartup taskStartup;
        /// <summary>
        /// Each task is created once in Initialize and kept for the life of the game. These public
        /// fields can be reached by anything holding the GameCore, and the task manager is handed
        /// this instance on every Update and Draw.
        /// </summary>
        public TaskTitle taskTitle;
        public TaskInstruction taskInstruction;
        public TaskStory taskStory;
        public TaskBattleLevel taskBattleLevel;
        public TaskBattle taskBattle;

        // タスクマネージャー
        public TaskManager taskManager;

        // グローバルに使用したい3D描画マネージャー(銃砲権限はGameCoreが集中管理)
        public DrawManager drawManager;

        // グローバル乱数器
        public Random random;

        // モデルデータ群
        public Model modelVolumeRendering;
        /// <summary>
        /// All model fields stay null until LoadGraphicsContent(true) runs. Anything reading them
        /// between Initialize and that call would get null.
        /// </summary>
        public Model modelSprite3D;
        public Model modelCharacterSprite; // モーション描画の製造過程では、Character0,1系と木ごと独自にモデルファイルがあったが、よく練れてきたので統一した
        public Model modelPillar;
        public Model modelPlaneXZ;
        public Model modelRing;
        public Model modelBattlefield;            // 戦場に散らばるオブジェクト達

        // テクスチャデータ群
        public Texture2D textureEnergyballR;
        public Texture2D textureEnergyballG;
        public Texture2D textureEnergyballB;
        public Texture2D textureEnergyballP;
        public Texture2D textureEnergyballY;
        public Texture2D textureRadioactiveraysR;
        public Texture2D textureRadioactiveraysG;
        public Texture2D textureRadioactiveraysB;
        public Texture2D textureRadioactiveraysP;
        public Texture2D textureRadioactiveraysY;
        public Texture2D texturePillarR;
        public Texture2D texturePillarG;
        public Texture2D texturePillarB;
        public Texture2D texturePillarP;
        public Texture2D texturePillarY;
        public Texture2D textureMagiccircleR;
        public Texture2D textureMagiccircleG;
        public Texture2D textureMagiccircleB;
        public Texture2D textureMagiccircleP;
        public Texture2D textureMagiccircleY;
        public Texture2D textureMagicspellR;
        public Texture2D textureMagicspellG;
        public Texture2D textureMagicspellB;
        public Texture2D textureMagicspellP;
        public Texture2D textureMagicspellY;
        public Texture2D textureVolumeRenderingFlameR;
        public Texture2D textureVolumeRenderingFlameG;
        public Texture2D textureVolumeRenderingFlameB;
        public Texture2D textureVolumeRenderingFlameP;
        public Texture2D textureVolumeRenderingFlameY;
        /// <summary>
        /// This is the only 3D texture loaded. XNA 4.0's Reach profile cannot use volume textures,
        /// so it depends on the HiDef profile chosen in the constructor.
        /// </summary>
        public Texture3D textureVolumeRenderingNoise;
        public Texture2D textureExplosionMask;
        public Texture2D textureUserinterfaceFrame;
        public Texture2D textureUserinterfaceCursor;
        public Texture2D textureScreenCommon;
        public Texture2D textureScreenTitle;
        public Texture2D textureScreenStory;
        public Texture2D textureScreenSophia;
        public Texture2D textureScreenGarnet;
        public Texture2D textureInstructionAttack;
        public Texture2D textureInstructionDefence;
        public Texture2D textureBattlefield;
        public Texture2D textureBattlefieldNormal;
        public Texture2D textureBattlefinish;
        public Texture2D textureActionmatrixAttack;
        public Texture2D textureActionmatrixDefence;
        public Texture2D textureActionmatrixPointer;
        public Texture2D textureShadowCircle;
        public Texture2D textureSpecialAttack_0;
        public Texture2D textureSpecialAttack_1;
        public Texture2D textureAtNumber1;
        public Texture2D textureAtNumber2;
        public Texture2D textureAtNumber3;
        public Texture2D textureAtNumber4;
        public Texture2D textureAtNumber5;
        public Texture2D textureAtNumber6;
        public Texture2D textureAtNumber7;
        public Texture2D textureAtNumber8;
        public Texture2D textureAtNumber9;
        /// <summary>
        /// Lookup table built at the end of LoadGraphicsContent from textureAtNumber1 to 9. Index n
        /// holds the texture for digit n, and index 0 holds null.
        /// </summary>
        public Texture2D[] textureAtNumber;
        public Texture2D textureFont;
        public Texture2D textureFontJp0;
        public Texture2D textureFontJp1;
        /// <summary>
        /// Two-entry array. Index 0 is texture_xnafont_jp_0 and index 1 is texture_xnafont_jp_1,
        /// filled right after fontDictionary is built.
        /// </summary>
        public Texture2D[] textureFontJpSet;

        // エフェクトデータ群
        public Effect effectColor;
        public Effect effectExplosion;
        public Effect effectLava;
        public Effect effectLightning;
        public Effect effectNormalMap;
        public Effect effectPhong;
        public Effect effectSprite2D;
        public Effect effectSprite3D;
        public Effect effectTextureMap;
        public Effect effectSkinned;
        public Effect effectMotionSprite;
        public Effect effectShadow;

        // フォントデータ群
        public Dictionary<string, string> xmlFontJp;
        /// <summary>
        /// Built from the string-to-string dictionary in xmlFontJp, so it can only exist once that
        /// XML asset has been loaded.
        /// </summary>
        public FontDictionary fontDictionary;

        // キャラクター0系寄せ集め

        // モデルデータ
        public Model modelCharacter0_0;
        public Model modelCharacter0_1;
        public Model modelCharacter0_2;
        public Model modelCharacter0_3;

        // スキニング情報
        public SkinningData skinningCharacter0_0;
        public SkinningData skinningCharacter0_1;
        public SkinningData skinningCharacter0_2;
        public SkinningData skinningCharacter0_3;

        // アニメーションプレイヤー
        public AnimationPlayer animationCharacter0_0;
        public AnimationPlayer animationCharacter0_1;
        public AnimationPlayer animationCharacter0_2;
        public AnimationPlayer animationCharacter0_3;

        // テクスチャ情報
        public Texture2D textureCharacter0_0_0;
        public Texture2D textureCharacter0_0_1;
        public Texture2D textureCharacter0_0_2;
        public Texture2D textureCharacter0_0_3;
        public Texture2D textureCharacter0_0_4;
        public Texture2D textureCharacter0_0_5;
        public Texture2D textureCharacter0_0_6;
        public Texture2D textureCharacter0_0_7;
        public Texture2D textureCharacter0_1_0;
        public Texture2D textureCharacter0_1_1;
        public Texture2D textureCharacter0_1_2;
        public Texture2D textureCharacter0_1_3;
        public Texture2D textureCharacter0_1_4;
        public Texture2D textureCharacter0_1_5;
        public Texture2D textureCharacter0_1_6;
        public Texture2D textureCharacter0_1_7;
        public Texture2D textureCharacter0_1_8;
        public Texture2D textureCharacter0_1_9;
        public Texture2D textureCharacter0_1_10;
        public Texture2D textureCharacter0_1_11;
        public Texture2D textureCharacter0_2_0;
        public Texture2D textureCharacter0_3_0;

        // マテリアル情報
        public MaterialSet[] materialCharacter0_0;
        /// <summary>
        /// Each character model has a material array whose length is fixed when it is created in
        /// LoadGraphicsContent: 7, 11, 1 and 1 for character 0, and 11, 11, 1 and 1 for character
        /// 1.
        /// </summary>
        public MaterialSet[] materialCharacter0_1;
        public MaterialSet[] materialCharacter0_2;
        public MaterialSet[] materialCharacter0_3;


        // キャラクター1系寄せ集め

        // モデルデータ
        public Model modelCharacter1_0;
        public Model modelCharacter1_1;
        public Model modelCharacter1_2;
        public Model modelCharacter1_3;

        // スキニング情報
        public SkinningData skinningCharacter1_0;
        public SkinningData skinningCharacter1_1;
        public SkinningData skinningCharacter1_2;
        public SkinningData skinningCharacter1_3;

        // アニメーションプレイヤー
        public AnimationPlayer animationCharacter1_0;
        public AnimationPlayer animationCharacter1_1;
        public AnimationPlayer animationCharacter1_2;
        public AnimationPlayer animationCharacter1_3;

        // テクスチャ情報
        public Texture2D textureCharacter1_0_0;
        public Texture2D textureCharacter1_0_1;
        public Texture2D textureCharacter1_0_2;
        public Texture2D textureCharacter1_0_3;
        public Texture2D textureCharacter1_0_4;
        public Texture2D textureCharacter1_0_5;
        public Texture2D textureCharacter1_0_6;
        public Texture2D textureCharacter1_0_7;
        public Texture2D textureCharacter1_0_8;
        public Texture2D textureCharacter1_0_9;
        public Texture2D textureCharacter1_0_10;
        public Texture2D textureCharacter1_0_11;
        public Texture2D textureCharacter1_1_0;
        public Texture2D textureCharacter1_1_1;
        public Texture2D textureCharacter1_1_2;
        public Texture2D textureCharacter1_1_3;
        public Texture2D textureCharacter1_1_4;
        public Texture2D textureCharacter1_1_5;
        public Texture2D textureCharacter1_1_6;
        public Texture2D textureCharacter1_1_7;
        public Texture2D textureCharacter1_1_8;
        public Texture2D textureCharacter1_1_9;
        public Texture2D textureCharacter1_1_10;
        public Texture2D textureCharacter1_1_11;
        public Texture2D textureCharacter1_2_0;
        public Texture2D textureCharacter1_3_0;

        // マテリアル情報
        public MaterialSet[] materialCharacter1_0;
        public MaterialSet[] materialCharacter1_1;
        public MaterialSet[] materialCharacter1_2;
        public MaterialSet[] materialCharacter1_3;




        // 明示的コンストラクタ
        public GameCore(GraphicsDeviceManager graphics, ContentManager content, Game game)
        {
            // The graphics device manager and content manager are kept for Initialize,
            // LoadGraphicsContent, Update and Draw, which all use them later. The settings below
            // are preferences that the graphics device manager applies when it creates the device,
            // so this constructor has to run before that happens.
            this.graphics = graphics;
            this.content = content;

            // 固定時間ステップを使用
            game.IsFixedTimeStep = true;
            // With a fixed time step, XNA calls Update at the game's target interval rather than
            // as fast as possible. Vertical sync ties presenting each frame to the display's
            // refresh.
            graphics.SynchronizeWithVerticalRetrace = true;

            // ターゲットとなるシェーダーモデル
            graphics.GraphicsProfile = GraphicsProfile.HiDef;

            // バックバッファサイズを設定する前にウインドウサイズが更新されてしまったので…
            graphics.PreferredBackBufferWidth = 1280;
            // The back buffer is requested at 1280 by 720 under the HiDef profile set just above.
            // The handler subscribed next runs when the device's settings are prepared and sets
            // MultiSampleCount to 4 in the presentation parameters. The back buffer is then
            // created with four samples per pixel, and the game also gets a GamerServicesComponent
            // in its component list.
            graphics.PreferredBackBufferHeight = 720;
            // ハードウェアアンチエイリアスを有効化
            graphics.PreparingDeviceSettings += new System.EventHandler<PreparingDeviceSettingsEventArgs>(PreparingDeviceSettings);

            // shared Gamer Service componentを追加
            game.Components.Add(new GamerServicesComponent(game));
        }

        // 初期化処理
        public void Initialize()
        {
            // sound関連の実体化(キューのみ)
            audioEngine = new AudioEngine("Content/res/Audio Engine_xbox360.xgs");
            // The engine has to exist before any bank, because each WaveBank and the SoundBank
            // constructor take it as their first argument. The three banks are opened from files
            // under Content/res in this order, and the engine is updated once right after.
            waveBank = new WaveBank(audioEngine, "Content/res/Wave Bank_xbox360.xwb");
            // Offset 0 and packet size 16 are passed to the streaming overload. This bank is
            // opened the same way as waveBank and disposed with it on a full unload.
            audioBank = new WaveBank(audioEngine, "Content/res/Audio Bank_xbox360.xwb", 0, 16);
            // Cues are looked up through this sound bank, which the TaskManager constructor
            // receives next. It therefore has to be created before the manager.
            soundBank = new SoundBank(audioEngine, "Content/res/Sound Bank_xbox360.xsb");

            // オーディオ初期化
            audioEngine.Update();

            // タスク群の実体化
            taskStartup = new TaskStartup();
            taskTitle = new TaskTitle();
            taskInstruction = new TaskInstruction();
            taskStory = new TaskStory();
            taskBattleLevel = new TaskBattleLevel();
            // All six tasks must exist before the TaskManager is constructed, since it takes
            // taskStartup, the sound bank and this GameCore as arguments. The DrawManager only
            // needs the graphics device manager, and the Random created last is one instance
            // shared through the public field.
            taskBattle = new TaskBattle();

            // マネージャーの実体化
            taskManager = new TaskManager(graphics, content, soundBank, this, taskStartup, 60);

            // 初期化後即座にLoadするので、先に3D描画マネージャを初期化しておく
            drawManager = new DrawManager(graphics);

            // 乱数器初期化
            random = new Random();
        }

        // グラフィックスコンテンツ読み込み
        public void LoadGraphicsContent(bool loadAllContent)
        {
            // 全コンテンツをロードするパターン
            if (loadAllContent == true)
            {
                // プリセットモデルデータ群ロード
                modelVolumeRendering = content.Load<Model>("Content/res/model_volumerendering");
                // ContentManager.Load caches by asset name, so loading a name again returns the
                // instance already loaded instead of reading the file twice. Everything in this
                // block happens only when loadAllContent is true; a call with false leaves every
                // asset field untouched.
                modelSprite3D = content.Load<Model>("Content/res/model_sprite3D");
                modelCharacterSprite = content.Load<Model>("Content/res/model_characterSprite");
                modelVolumeRendering = content.Load<Model>("Content/res/model_volumerendering");
                modelPillar = content.Load<Model>("Content/res/model_pillar");
                modelPlaneXZ = content.Load<Model>("Content/res/model_planeXZ");
                modelRing = content.Load<Model>("Content/res/model_Ring");
                modelBattlefield = content.Load<Model>("Content/res/model_battlefield");

                // プリセットテクスチャデータ群ロード
                textureEnergyballR = content.Load<Texture2D>("Content/res/texture_EnergyballR");
                // Each effect texture family is loaded in five variants, marked by the suffixes R,
                // G, B, P and Y. Every variant sits in its own field, so callers pick a variant by
                // choosing the field.
                textureEnergyballG = content.Load<Texture2D>("Content/res/texture_EnergyballG");
                textureEnergyballB = content.Load<Texture2D>("Content/res/texture_EnergyballB");
                textureEnergyballP = content.Load<Texture2D>("Content/res/texture_EnergyballP");
                textureEnergyballY = content.Load<Texture2D>("Content/res/texture_EnergyballY");
                textureRadioactiveraysR = content.Load<Texture2D>("Content/res/texture_radioactiveraysR");
                textureRadioactiveraysG = content.Load<Texture2D>("Content/res/texture_radioactiveraysG");
                textureRadioactiveraysB = content.Load<Texture2D>("Content/res/texture_radioactiveraysB");
                textureRadioactiveraysP = content.Load<Texture2D>("Content/res/texture_radioactiveraysP");
                textureRadioactiveraysY = content.Load<Texture2D>("Content/res/texture_radioactiveraysY");
                texturePillarR = content.Load<Texture2D>("Content/res/texture_pillarR");
                texturePillarG = content.Load<Texture2D>("Content/res/texture_pillarG");
                texturePillarB = content.Load<Texture2D>("Content/res/texture_pillarB");
                texturePillarP = content.Load<Texture2D>("Content/res/texture_pillarP");
                texturePillarY = content.Load<Texture2D>("Content/res/texture_pillarY");
                textureMagiccircleR = content.Load<Texture2D>("Content/res/texture_magiccircleR");
                textureMagiccircleG = content.Load<Texture2D>("Content/res/texture_magiccircleG");
                textureMagiccircleB = content.Load<Texture2D>("Content/res/texture_magiccircleB");
                textureMagiccircleP = content.Load<Texture2D>("Content/res/texture_magiccircleP");
                textureMagiccircleY = content.Load<Texture2D>("Content/res/texture_magiccircleY");
                textureMagicspellR = content.Load<Texture2D>("Content/res/texture_magicspellR");
                textureMagicspellG = content.Load<Texture2D>("Content/res/texture_magicspellG");
                textureMagicspellB = content.Load<Texture2D>("Content/res/texture_magicspellB");
                textureMagicspellP = content.Load<Texture2D>("Content/res/texture_magicspellP");
                textureMagicspellY = content.Load<Texture2D>("Content/res/texture_magicspellY");
                textureVolumeRenderingFlameR = content.Load<Texture2D>("Content/res/texture_VolumeRenderingFlameR");
                textureVolumeRenderingFlameG = content.Load<Texture2D>("Content/res/texture_VolumeRenderingFlameG");
                textureVolumeRenderingFlameB = content.Load<Texture2D>("Content/res/texture_VolumeRenderingFlameB");
                textureVolumeRenderingFlameP = content.Load<Texture2D>("Content/res/texture_VolumeRenderingFlameP");
                textureVolumeRenderingFlameY = content.Load<Texture2D>("Content/res/texture_VolumeRenderingFlameY");
                textureExplosionMask = content.Load<Texture2D>("Content/res/texture_ExplosionMask");
                textureUserinterfaceFrame = content.Load<Texture2D>("Content/res/texture_userinterface_frame");
                textureUserinterfaceCursor = content.Load<Texture2D>("Content/res/texture_userinterface_cursor");
                textureScreenCommon = content.Load<Texture2D>("Content/res/texture_screen_common");
                textureScreenTitle = content.Load<Texture2D>("Content/res/texture_screen_title");
                textureScreenStory = content.Load<Texture2D>("Content/res/texture_screen_story");
                textureScreenSophia = content.Load<Texture2D>("Content/res/texture_screen_sophia");
                textureScreenGarnet = content.Load<Texture2D>("Content/res/texture_screen_garnet");
                textureInstructionAttack = content.Load<Texture2D>("Content/res/texture_instruction_attack");
                textureInstructionDefence = content.Load<Texture2D>("Content/res/texture_instruction_defence");
                textureBattlefield = content.Load<Texture2D>("Content/res/texture_battlefield");
                textureBattlefieldNormal = content.Load<Texture2D>("Content/res/texture_battlefield_normal");
                textureBattlefinish = content.Load<Texture2D>("Content/res/texture_battlefinish");
                textureActionmatrixAttack = content.Load<Texture2D>("Content/res/texture_actionmatrix_attack");
                textureActionmatrixDefence = content.Load<Texture2D>("Content/res/texture_actionmatrix_defence");
                textureActionmatrixPointer = content.Load<Texture2D>("Content/res/texture_actionmatrix_pointer");
                textureShadowCircle = content.Load<Texture2D>("Content/res/texture_shadowCircle");
                textureSpecialAttack_0 = content.Load<Texture2D>("Content/res/texture_specialattack_0");
                textureSpecialAttack_1 = content.Load<Texture2D>("Content/res/texture_specialattack_1");
                // The nine digit textures are loaded one by one here. Further down they are copied
                // into textureAtNumber, where each one's array index equals the digit in its asset
                // name.
                textureAtNumber1 = content.Load<Texture2D>("Content/res/texture_at_number_1");
                textureAtNumber2 = content.Load<Texture2D>("Content/res/texture_at_number_2");
                textureAtNumber3 = content.Load<Texture2D>("Content/res/texture_at_number_3");
                textureAtNumber4 = content.Load<Texture2D>("Content/res/texture_at_number_4");
                textureAtNumber5 = content.Load<Texture2D>("Content/res/texture_at_number_5");
                textureAtNumber6 = content.Load<Texture2D>("Content/res/texture_at_number_6");
                textureAtNumber7 = content.Load<Texture2D>("Content/res/texture_at_number_7");
                textureAtNumber8 = content.Load<Texture2D>("Content/res/texture_at_number_8");
                textureAtNumber9 = content.Load<Texture2D>("Content/res/texture_at_number_9");

                // fontテクスチャセットアップ
                textureFont = content.Load<Texture2D>("Content/res/texture_xnafont");
                // Both Japanese font pages are loaded into separate fields and later gathered into
                // textureFontJpSet. The ASCII font texture above stays a field on its own.
                textureFontJp0 = content.Load<Texture2D>("Content/res/texture_xnafont_jp_0");
                textureFontJp1 = content.Load<Texture2D>("Content/res/texture_xnafont_jp_1");

                // プリセット3Dテクスチャデータロード
                textureVolumeRenderingNoise = content.Load<Texture3D>("Content/res/texture_VolumeRenderingNoise");

                // プリセットエフェクトデータ群ロード
                effectColor = content.Load<Effect>("Content/res/effect_color");
                // Effects have to load before the material setup further down. Every material slot
                // of both characters copies the effectMotionSprite reference, which would still be
                // null if the order were reversed.
                effectExplosion = content.Load<Effect>("Content/res/effect_explosion");
                effectLava = content.Load<Effect>("Content/res/effect_lava");
                effectLightning = content.Load<Effect>("Content/res/effect_lightning");
                effectNormalMap = content.Load<Effect>("Content/res/effect_normalMap");
                effectPhong = content.Load<Effect>("Content/res/effect_phong");
                effectSprite2D = content.Load<Effect>("Content/res/effect_sprite2D");
                effectSprite3D = content.Load<Effect>("Content/res/effect_sprite3D");
                effectTextureMap = content.Load<Effect>("Content/res/effect_textureMap");
                effectSkinned = content.Load<Effect>("Content/res/effect_skinned");
                // This one effect is assigned to every material slot built below, so changing it
                // changes the look of all character 0 and character 1 models.
                effectMotionSprite = content.Load<Effect>("Content/res/effect_motionSprite");
                effectShadow = content.Load<Effect>("Content/res/effect_shadow");

                // プリセットフォントデータ群ロード
                xmlFontJp = content.Load<Dictionary<string, string>>("Content/res/xml_xnafont_jp");

                // プリセットキャラクタデータ
                modelCharacter0_0 = content.Load<Model>("Content/res/model_Character0_0");
                // Character 0 uses four models, _0 to _3, and each model's textures share its
                // middle index. Model 0_0 uses texture_character0_0_*, model 0_1 uses
                // texture_character0_1_*, and so on.
                modelCharacter0_1 = content.Load<Model>("Content/res/model_Character0_1");
                modelCharacter0_2 = content.Load<Model>("Content/res/model_Character0_2");
                modelCharacter0_3 = content.Load<Model>("Content/res/model_Character0_3");
                textureCharacter0_0_0 = content.Load<Texture2D>("Content/res/texture_character0_0_0");
                textureCharacter0_0_1 = content.Load<Texture2D>("Content/res/texture_character0_0_1");
                textureCharacter0_0_2 = content.Load<Texture2D>("Content/res/texture_character0_0_2");
                textureCharacter0_0_3 = content.Load<Texture2D>("Content/res/texture_character0_0_3");
                textureCharacter0_0_4 = content.Load<Texture2D>("Content/res/texture_character0_0_4");
                textureCharacter0_0_5 = content.Load<Texture2D>("Content/res/texture_character0_0_5");
                textureCharacter0_0_6 = content.Load<Texture2D>("Content/res/texture_character0_0_6");
                textureCharacter0_0_7 = content.Load<Texture2D>("Content/res/texture_character0_0_7");
                textureCharacter0_1_0 = content.Load<Texture2D>("Content/res/texture_character0_1_0");
                textureCharacter0_1_1 = content.Load<Texture2D>("Content/res/texture_character0_1_1");
                textureCharacter0_1_2 = content.Load<Texture2D>("Content/res/texture_character0_1_2");
                textureCharacter0_1_3 = content.Load<Texture2D>("Content/res/texture_character0_1_3");
                textureCharacter0_1_4 = content.Load<Texture2D>("Content/res/texture_character0_1_4");
                textureCharacter0_1_5 = content.Load<Texture2D>("Content/res/texture_character0_1_5");
                textureCharacter0_1_6 = content.Load<Texture2D>("Content/res/texture_character0_1_6");
                textureCharacter0_1_7 = content.Load<Texture2D>("Content/res/texture_character0_1_7");
                textureCharacter0_1_8 = content.Load<Texture2D>("Content/res/texture_character0_1_8");
                textureCharacter0_1_9 = content.Load<Texture2D>("Content/res/texture_character0_1_9");
                textureCharacter0_1_10 = content.Load<Texture2D>("Content/res/texture_character0_1_10");
                textureCharacter0_1_11 = content.Load<Texture2D>("Content/res/texture_character0_1_11");
                textureCharacter0_2_0 = content.Load<Texture2D>("Content/res/texture_character0_2_0");
                textureCharacter0_3_0 = content.Load<Texture2D>("Content/res/texture_character0_3_0");
                // Seven slots for model 0_0. The slot index does not follow the texture suffix:
                // slot 0 takes texture _1, slot 1 takes _3, slot 2 takes _2 and slot 3 takes _6.
                // Reordering these lines therefore changes which texture each slot draws. Texture
                // 0_0_0 is loaded but assigned to no slot here.
                materialCharacter0_0 = new MaterialSet[7];
                // Initialize runs on each array element first, and effect and tex0 are set
                // afterwards. Whatever Initialize puts in those two fields is overwritten, while
                // its other settings stay.
                materialCharacter0_0[0].Initialize();
                materialCharacter0_0[0].effect = effectMotionSprite;
                materialCharacter0_0[0].tex0 = textureCharacter0_0_1;
                materialCharacter0_0[1].Initialize();
                materialCharacter0_0[1].effect = effectMotionSprite;
                materialCharacter0_0[1].tex0 = textureCharacter0_0_3;
                materialCharacter0_0[2].Initialize();
                materialCharacter0_0[2].effect = effectMotionSprite;
                materialCharacter0_0[2].tex0 = textureCharacter0_0_2;
                materialCharacter0_0[3].Initialize();
                materialCharacter0_0[3].effect = effectMotionSprite;
                materialCharacter0_0[3].tex0 = textureCharacter0_0_6;
                materialCharacter0_0[4].Initialize();
                materialCharacter0_0[4].effect = effectMotionSprite;
                materialCharacter0_0[4].tex0 = textureCharacter0_0_5;
                materialCharacter0_0[5].Initialize();
                materialCharacter0_0[5].effect = effectMotionSprite;
                materialCharacter0_0[5].tex0 = textureCharacter0_0_4;
                materialCharacter0_0[6].Initialize();
                materialCharacter0_0[6].effect = effectMotionSprite;
                materialCharacter0_0[6].tex0 = textureCharacter0_0_7;
                // Eleven slots for model 0_1, drawn from twelve loaded textures. Slot 0 takes _1,
                // slot 3 takes _9, slot 7 takes _10 and slot 10 takes _11, so again the slot order
                // differs from the texture numbering.
                materialCharacter0_1 = new MaterialSet[11];
                materialCharacter0_1[0].Initialize();
                materialCharacter0_1[0].effect = effectMotionSprite;
                materialCharacter0_1[0].tex0 = textureCharacter0_1_1;
                materialCharacter0_1[1].Initialize();
                materialCharacter0_1[1].effect = effectMotionSprite;
                materialCharacter0_1[1].tex0 = textureCharacter0_1_3;
                materialCharacter0_1[2].Initialize();
                materialCharacter0_1[2].effect = effectMotionSprite;
                materialCharacter0_1[2].tex0 = textureCharacter0_1_4;
                materialCharacter0_1[3].Initialize();
                materialCharacter0_1[3].effect = effectMotionSprite;
                materialCharacter0_1[3].tex0 = textureCharacter0_1_9;
                materialCharacter0_1[4].Initialize();
                materialCharacter0_1[4].effect = effectMotionSprite;
                materialCharacter0_1[4].tex0 = textureCharacter0_1_8;
                materialCharacter0_1[5].Initialize();
                materialCharacter0_1[5].effect = effectMotionSprite;
                materialCharacter0_1[5].tex0 = textureCharacter0_1_2;
                materialCharacter0_1[6].Initialize();
                materialCharacter0_1[6].effect = effectMotionSprite;
                materialCharacter0_1[6].tex0 = textureCharacter0_1_7;
                materialCharacter0_1[7].Initialize();
                materialCharacter0_1[7].effect = effectMotionSprite;
                materialCharacter0_1[7].tex0 = textureCharacter0_1_10;
                materialCharacter0_1[8].Initialize();
                materialCharacter0_1[8].effect = effectMotionSprite;
                materialCharacter0_1[8].tex0 = textureCharacter0_1_6;
                materialCharacter0_1[9].Initialize();
                materialCharacter0_1[9].effect = effectMotionSprite;
                materialCharacter0_1[9].tex0 = textureCharacter0_1_5;
                materialCharacter0_1[10].effect = effectMotionSprite;
                materialCharacter0_1[10].tex0 = textureCharacter0_1_11;
                // Models 0_2 and 0_3 each have a single material slot, using the one texture
                // loaded for each of them (0_2_0 and 0_3_0).
                materialCharacter0_2 = new MaterialSet[1];
                materialCharacter0_2[0].Initialize();
                materialCharacter0_2[0].effect = effectMotionSprite;
                materialCharacter0_2[0].tex0 = textureCharacter0_2_0;
                materialCharacter0_3 = new MaterialSet[1];
                materialCharacter0_3[0].Initialize();
                materialCharacter0_3[0].effect = effectMotionSprite;
                materialCharacter0_3[0].tex0 = textureCharacter0_3_0;
                // The skinning data is read from each model's Tag. The 'as' cast gives null when a
                // Tag is missing or of another type, and that null then goes straight into the
                // AnimationPlayer created for the model. The models must be loaded before these
                // lines run.
                skinningCharacter0_0 = modelCharacter0_0.Tag as SkinningData;
                skinningCharacter0_1 = modelCharacter0_1.Tag as SkinningData;
                skinningCharacter0_2 = modelCharacter0_2.Tag as SkinningData;
                skinningCharacter0_3 = modelCharacter0_3.Tag as SkinningData;

                // アニメーションプレイヤー
                animationCharacter0_0 = new AnimationPlayer(skinningCharacter0_0);
                // There is one AnimationPlayer per model, held in a public field. Every user of
                // animationCharacter0_0 advances and reads the same playback state rather than
                // having a private copy.
                animationCharacter0_1 = new AnimationPlayer(skinningCharacter0_1);
                animationCharacter0_2 = new AnimationPlayer(skinningCharacter0_2);
                animationCharacter0_3 = new AnimationPlayer(skinningCharacter0_3);


                // プリセットキャラクタ1データ
                modelCharacter1_0 = content.Load<Model>("Content/res/model_Character1_0");
                // Character 1 follows the same layout as character 0: four models, a texture group
                // per model, material sets, skinning data and animation players. Both of its first
                // two models use twelve textures, _0 to _11.
                modelCharacter1_1 = content.Load<Model>("Content/res/model_Character1_1");
                modelCharacter1_2 = content.Load<Model>("Content/res/model_Character1_2");
                modelCharacter1_3 = content.Load<Model>("Content/res/model_Character1_3");
                textureCharacter1_0_0 = content.Load<Texture2D>("Content/res/texture_character1_0_0");
                textureCharacter1_0_1 = content.Load<Texture2D>("Content/res/texture_character1_0_1");
                textureCharacter1_0_2 = content.Load<Texture2D>("Content/res/texture_character1_0_2");
                textureCharacter1_0_3 = content.Load<Texture2D>("Content/res/texture_character1_0_3");
                textureCharacter1_0_4 = content.Load<Texture2D>("Content/res/texture_character1_0_4");
                textureCharacter1_0_5 = content.Load<Texture2D>("Content/res/texture_character1_0_5");
                textureCharacter1_0_6 = content.Load<Texture2D>("Content/res/texture_character1_0_6");
                textureCharacter1_0_7 = content.Load<Texture2D>("Content/res/texture_character1_0_7");
                textureCharacter1_0_8 = content.Load<Texture2D>("Content/res/texture_character1_0_8");
                textureCharacter1_0_9 = content.Load<Texture2D>("Content/res/texture_character1_0_9");
                textureCharacter1_0_10 = content.Load<Texture2D>("Content/res/texture_character1_0_10");
                textureCharacter1_0_11 = content.Load<Texture2D>("Content/res/texture_character1_0_11");
                textureCharacter1_1_0 = content.Load<Texture2D>("Content/res/texture_character1_1_0");
                textureCharacter1_1_1 = content.Load<Texture2D>("Content/res/texture_character1_1_1");
                textureCharacter1_1_2 = content.Load<Texture2D>("Content/res/texture_character1_1_2");
                textureCharacter1_1_3 = content.Load<Texture2D>("Content/res/texture_character1_1_3");
                textureCharacter1_1_4 = content.Load<Texture2D>("Content/res/texture_character1_1_4");
                textureCharacter1_1_5 = content.Load<Texture2D>("Content/res/texture_character1_1_5");
                textureCharacter1_1_6 = content.Load<Texture2D>("Content/res/texture_character1_1_6");
                textureCharacter1_1_7 = content.Load<Texture2D>("Content/res/texture_character1_1_7");
                textureCharacter1_1_8 = content.Load<Texture2D>("Content/res/texture_character1_1_8");
                textureCharacter1_1_9 = content.Load<Texture2D>("Content/res/texture_character1_1_9");
                textureCharacter1_1_10 = content.Load<Texture2D>("Content/res/texture_character1_1_10");
                textureCharacter1_1_11 = content.Load<Texture2D>("Content/res/texture_character1_1_11");
                textureCharacter1_2_0 = content.Load<Texture2D>("Content/res/texture_character1_2_0");
                textureCharacter1_3_0 = content.Load<Texture2D>("Content/res/texture_character1_3_0");
                // Eleven slots for model 1_0. Slot 0 takes _1, slot 3 takes _8, slot 7 takes _4
                // and slot 9 takes _11, while texture 1_0_0 is assigned to no slot.
                materialCharacter1_0 = new MaterialSet[11];
                materialCharacter1_0[0].Initialize();
                materialCharacter1_0[0].effect = effectMotionSprite;
                materialCharacter1_0[0].tex0 = textureCharacter1_0_1;
                materialCharacter1_0[1].effect = effectMotionSprite;
                materialCharacter1_0[1].tex0 = textureCharacter1_0_2;
                materialCharacter1_0[2].effect = effectMotionSprite;
                materialCharacter1_0[2].tex0 = textureCharacter1_0_3;
                materialCharacter1_0[3].effect = effectMotionSprite;
                materialCharacter1_0[3].tex0 = textureCharacter1_0_8;
                materialCharacter1_0[4].effect = effectMotionSprite;
                materialCharacter1_0[4].tex0 = textureCharacter1_0_9;
                materialCharacter1_0[5].effect = effectMotionSprite;
                materialCharacter1_0[5].tex0 = textureCharacter1_0_5;
                materialCharacter1_0[6].effect = effectMotionSprite;
                materialCharacter1_0[6].tex0 = textureCharacter1_0_6;
                materialCharacter1_0[7].effect = effectMotionSprite;
                materialCharacter1_0[7].tex0 = textureCharacter1_0_4;
                materialCharacter1_0[8].effect = effectMotionSprite;
                materialCharacter1_0[8].tex0 = textureCharacter1_0_7;
                materialCharacter1_0[9].effect = effectMotionSprite;
                materialCharacter1_0[9].tex0 = textureCharacter1_0_11;
                materialCharacter1_0[10].effect = effectMotionSprite;
                materialCharacter1_0[10].tex0 = textureCharacter1_0_10;
                // Eleven slots for model 1_1 with a different order again. Slot 1 takes _5, slot 4
                // takes _2, slot 6 takes _8 and slot 8 takes _10.
                materialCharacter1_1 = new MaterialSet[11];
                materialCharacter1_1[0].Initialize();
                materialCharacter1_1[0].effect = effectMotionSprite;
                materialCharacter1_1[0].tex0 = textureCharacter1_1_1;
                materialCharacter1_1[1].effect = effectMotionSprite;
                materialCharacter1_1[1].tex0 = textureCharacter1_1_5;
                materialCharacter1_1[2].effect = effectMotionSprite;
                materialCharacter1_1[2].tex0 = textureCharacter1_1_3;
                materialCharacter1_1[3].effect = effectMotionSprite;
                materialCharacter1_1[3].tex0 = textureCharacter1_1_4;
                materialCharacter1_1[4].effect = effectMotionSprite;
                materialCharacter1_1[4].tex0 = textureCharacter1_1_2;
                materialCharacter1_1[5].effect = effectMotionSprite;
                materialCharacter1_1[5].tex0 = textureCharacter1_1_6;
                materialCharacter1_1[6].effect = effectMotionSprite;
                materialCharacter1_1[6].tex0 = textureCharacter1_1_8;
                materialCharacter1_1[7].effect = effectMotionSprite;
                materialCharacter1_1[7].tex0 = textureCharacter1_1_7;
                materialCharacter1_1[8].effect = effectMotionSprite;
                materialCharacter1_1[8].tex0 = textureCharacter1_1_10;
                materialCharacter1_1[9].effect = effectMotionSprite;
                materialCharacter1_1[9].tex0 = textureCharacter1_1_9;
                materialCharacter1_1[10].effect = effectMotionSprite;
                materialCharacter1_1[10].tex0 = textureCharacter1_1_11;
                materialCharacter1_2 = new MaterialSet[1];
                materialCharacter1_2[0].Initialize();
                materialCharacter1_2[0].effect = effectMotionSprite;
                materialCharacter1_2[0].tex0 = textureCharacter1_2_0;
                materialCharacter1_3 = new MaterialSet[1];
                materialCharacter1_3[0].Initialize();
                materialCharacter1_3[0].effect = effectMotionSprite;
                materialCharacter1_3[0].tex0 = textureCharacter1_3_0;
                // As for character 0, the skinning data comes from each model's Tag through an
                // 'as' cast. It has to be read before the animation players below are constructed
                // from it.
                skinningCharacter1_0 = modelCharacter1_0.Tag as SkinningData;
                skinningCharacter1_1 = modelCharacter1_1.Tag as SkinningData;
                skinningCharacter1_2 = modelCharacter1_2.Tag as SkinningData;
                skinningCharacter1_3 = modelCharacter1_3.Tag as SkinningData;

                // アニメーションプレイヤー
                animationCharacter1_0 = new AnimationPlayer(skinningCharacter1_0);
                animationCharacter1_1 = new AnimationPlayer(skinningCharacter1_1);
                animationCharacter1_2 = new AnimationPlayer(skinningCharacter1_2);
                animationCharacter1_3 = new AnimationPlayer(skinningCharacter1_3);

                // Numberセット
                textureAtNumber = new Texture2D[10];
                // Index 0 is set to null so that each index from 1 to 9 lines up with its digit.
                // For example, the digit 7 gives textureAtNumber[7], which is textureAtNumber7,
                // and anything drawn for the digit 0 gets null.
                textureAtNumber[0] = null;
                textureAtNumber[1] = textureAtNumber1;
                textureAtNumber[2] = textureAtNumber2;
                textureAtNumber[3] = textureAtNumber3;
                textureAtNumber[4] = textureAtNumber4;
                textureAtNumber[5] = textureAtNumber5;
                textureAtNumber[6] = textureAtNumber6;
                textureAtNumber[7] = textureAtNumber7;
                textureAtNumber[8] = textureAtNumber8;
                textureAtNumber[9] = textureAtNumber9;

                // fontTextureセット
                textureFontJpSet = new Texture2D[2];

                // fontディクショナリ生成用xmlをDictionary化。
                fontDictionary = new FontDictionary(xmlFontJp);

                // jp_fontセットアップ
                textureFontJpSet[0] = textureFontJp0;
                // The page array is filled after fontDictionary is built. Both depend on assets
                // loaded earlier in this method: the XML dictionary and the two Japanese font page
                // textures.
                textureFontJpSet[1] = textureFontJp1;
            }
        }

        // コンテンツ解放処理
        public void UnloadGraphicsContent(bool unloadAllContent)
        {
            // Only a full unload does anything, and it disposes just the four audio objects
            // created in Initialize. Update calls audioEngine.Update, so it must not run after
            // this.
            if (unloadAllContent == true)
            {
                audioEngine.Dispose();
                waveBank.Dispose();
                audioBank.Dispose();
                soundBank.Dispose();
            }
        }

        // 更新処理実体
        public GameCoreReturnVal Update(GameTime gameTime)
        {
            // The child result from the task manager decides the outcome. Exit returns Exit at
            // once, and any other value leaves returnVal at None, which is returned after the
            // audio update.
            TaskManagerReturnVal returnValChild;
            GameCoreReturnVal returnVal;

            // 初期化
            returnValChild = TaskManagerReturnVal.None;
            returnVal = GameCoreReturnVal.None;

            // 戻り値をセット
            returnValChild = taskManager.Update(gameTime, graphics, content, soundBank, this);

            // When the manager reports Exit, this method returns before audioEngine.Update runs,
            // so that last frame gets no audio update. For example, a task manager result of None
            // leads through the audio update to a return of None.
            if (returnValChild == TaskManagerReturnVal.Exit)
            {
                return GameCoreReturnVal.Exit;
            }

            // オーディオの更新
            audioEngine.Update();

            // 戻り値を返却
            return returnVal;
        }

        // 描画処理実体
        public void Draw(GameTime gameTime)
        {
            // 描画系コールを委任
            taskManager.Draw(gameTime, graphics, content, soundBank, this);
        }


        // 終了時に呼ばれるメソッド
        public void OnExiting(object sender, EventArgs args)
        {
            // The signature matches EventHandler, so this method can be subscribed to an event
            // such as Game.Exiting. It only forwards the call to the task manager, which must
            // already exist from Initialize.
            taskManager.OnExiting();
        }

        // ハードウェアAntiLias有効化
        private void PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            // 「デバイス Capabilities の設定」
            PresentationParameters pp = e.GraphicsDeviceInformation.PresentationParameters;

            // 4xマルチサンプル
            pp.MultiSampleCount = 4;
        }
    }
}
