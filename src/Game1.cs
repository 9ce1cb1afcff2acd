using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace TIGLP
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        private const int screenWidth = 1280;
        private const int screenHeight = 720;
        private enum GameState { Menu, Tutorial, Badges, preGame, Game };
        private GameState gameState = GameState.Menu;
        private int attempt = 1;
        private bool practiceMode = false;
        private int flagNumb = 0, flagsLeft = 10;
        private List<Flag> flags = new List<Flag>();
        private PlayerIndex controller = PlayerIndex.One;
        GamePadState gamePadState;
        private float bgAlpha = 255, bg2Alpha = 0, bg3Alpha = 0, bg4Alpha = 0, bg5Alpha = 0, blackRectAlpha = 0;
        private bool showBg = true, showBg2 = false, showBg3 = false, showBg4 = false, showBg5 = false, showBlackRect = false;
        private bool fadeBg = false;
        private List<bool> origShowBg0 = new List<bool>();
        private List<bool> origShowBg = new List<bool>();
        private List<bool> origShowBg2 = new List<bool>();
        private List<bool> origShowBg3 = new List<bool>();
        private List<bool> origShowBg4 = new List<bool>();
        private List<bool> origShowBg5 = new List<bool>();
        private List<float> origBg0Alpha = new List<float>();
        private List<float> origBgAlpha = new List<float>();
        private List<float> origBg5Alpha = new List<float>();
        private List<float> origBg2Alpha = new List<float>();
        private List<float> origBg3Alpha = new List<float>();
        private List<float> origBg4Alpha = new List<float>();
        private List<int> origBgFadeOutNumb = new List<int>();
        private List<int> origBgFadeInNumb = new List<int>();
        private List<bool> origFadeBg = new List<bool>();
        private int bgFadeOutNumb;
        private int bgFadeInNumb;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        Texture2D background, floor, playerTexture, spikeTexture, blockTexture, pitTexture, invertSpikeTexture, pausedText, menu, startButton, medalsButton, statsButton, buyButton, exitButton, arrowRight, arrowLeft, smallArrowRight, smallArrowLeft, smallResumeButton, smallMenuButton, smallBuyButton, medals, medalLock, medalUnlocked;
        Texture2D particle;
        Texture2D trialBarrier, trialMessage, pressStart, buyError;
        Texture2D flagTexture, practiceTexture;
        Texture2D disabledDevice, disabledNoProfile, noDevice;
        Texture2D practiceFinish, noFlagsFinish;
        Texture2D level2, level3, level4, pressStart3;
        Texture2D background2, background3, background4, background5;
        Texture2D blackRect;
        Texture2D levelLock, stats, progressBar;

        SpriteFont font;

        SoundEffect explosion, tada, celebration;

        Color[] playerTextureData;
        Color[] invertSpikeTextureData;
        Color[] spikeTextureData;

        Player player = new Player(PlayerIndex.One);
        List<Spike> spikes = new List<Spike>(); 
        List<Block> blocks = new List<Block>();
        List<Pit> pits = new List<Pit>();

        Vector2 floorPosition = new Vector2(99, screenHeight - 170);
        private List<float> origFloorY = new List<float>();
        Vector2 barrierPosition = new Vector2(17700, -5);
        private List<float> origBarrierX = new List<float>();
        List<Particle> particles = new List<Particle>();
        Vector2 arrowRightPos = new Vector2((screenWidth / 2) - 340, (screenHeight / 2) - 55);
        Vector2 arrowLeftPos = new Vector2((screenWidth / 2) + 280, (screenHeight / 2) - 55);
        int arrowRightDir = 1;
        int arrowLeftDir = -1;

        private bool paused = false, crashed = false, Prelease = true, spaceRelease = false, pausedFade = false, barrierMessage = false, showPressStart = true, showBuyError = false, Yrelease = false, noMorePractice = false,    songSpawn = false, doNotSave = false, leftBumperRelease = false, rightBumperRelease = false, showDisabledProfile = false, showNoDeviceSelected = false, showDisabledDevice = false, dontShowDisabledDevice = false, pressedStart = false, levelSelect = false;
        private float fadeColourAlpha = 1f, finishAlpha = 0f;
        private int menuSelection = 1, buttonDelay = 0, fadeDelay = 0, startAnyway = 0, imaginaryMove = 0;
        private List<int> origImaginaryMove = new List<int>();
        private bool menuTransition = true, showStats = false;
        Random random;
        private bool invert = false, blocksFall = false, blocksRise = false, invertRecovering = false, medal1 = false, medal2 = false, medal3 = false, medal4 = false, medal5 = false, medal6 = false, medal7 = false, medal8 = false, showMedals = false, medalUnlock = false;
        private int medalTimer = 0, totalAttempts = 0, levelNumb = 2;
        private float medalAlpha = 0, practiceProgress2 = 0, noFlagProgress2 = 0, practiceProgress3 = 0, noFlagProgress3 = 0, practiceProgress4 = 0, noFlagProgress4 = 0;

        private Color fadeColour, finishFadeColour;
        Song soundtrack2, soundtrack3, soundtrack4, menutrack, practiceTrack;
        StorageDevice device;
        IAsyncResult result = null;
        bool GameLoadRequested = false;


        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            Components.Add(new GamerServicesComponent(this));

            random = new Random();
            graphics.PreferredBackBufferWidth = screenWidth;
            graphics.PreferredBackBufferHeight = screenHeight;
        }

        protected override void Initialize()
        {
            base.Initialize();
        }


        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            background = Content.Load<Texture2D>("background");
            floor = Content.Load<Texture2D>("floor");
            playerTexture = Content.Load<Texture2D>("player");
            spikeTexture = Content.Load<Texture2D>("spike");
            invertSpikeTexture = Content.Load<Texture2D>("spike_invert");
            blockTexture = Content.Load<Texture2D>("block");
            pitTexture = Content.Load<Texture2D>("pit");
            pausedText = Content.Load<Texture2D>("paused");
            menu = Content.Load<Texture2D>("menu2");
            startButton = Content.Load<Texture2D>("Start_White");
            medalsButton = Content.Load<Texture2D>("Medals_White");
            statsButton = Content.Load<Texture2D>("Stats_White");
            buyButton = Content.Load<Texture2D>("BuyFullVersion_White");
            exitButton = Content.Load<Texture2D>("exit_button");
            arrowRight = Content.Load<Texture2D>("Arrow_right");
            arrowLeft = Content.Load<Texture2D>("Arrow_left");
            smallArrowRight = Content.Load<Texture2D>("arrow_right_small");
            smallArrowLeft = Content.Load<Texture2D>("arrow_left_small");
            smallResumeButton = Content.Load<Texture2D>("resume_small");
            smallMenuButton = Content.Load<Texture2D>("menu_small");
            smallBuyButton = Content.Load<Texture2D>("buy_small");
            medals = Content.Load<Texture2D>("medals2");
            medalLock = Content.Load<Texture2D>("medal_lock2");
            medalUnlocked = Content.Load<Texture2D>("medal_unlocked");
            particle = Content.Load<Texture2D>("particle");
            trialBarrier = Content.Load<Texture2D>("trial_barrier");
            trialMessage = Content.Load<Texture2D>("trial_message");
            buyError = Content.Load<Texture2D>("buy_error");
            flagTexture = Content.Load<Texture2D>("flag");
            practiceTexture = Content.Load<Texture2D>("practice_mode");
            disabledDevice = Content.Load<Texture2D>("disabled_device");
            disabledNoProfile = Content.Load<Texture2D>("disabled_noprofile");
            noDevice = Content.Load<Texture2D>("disabled_deviceselected");
            practiceFinish = Content.Load<Texture2D>("the_end");
            noFlagsFinish = Content.Load<Texture2D>("the_end2");

            font = Content.Load<SpriteFont>("Akashi");

            explosion = Content.Load<SoundEffect>("explosion");
            tada = Content.Load<SoundEffect>("tada");
            celebration = Content.Load<SoundEffect>("celebration");

            level2 = Content.Load<Texture2D>("level2");
            level3 = Content.Load<Texture2D>("level3");
            level4 = Content.Load<Texture2D>("level4");
            pressStart3 = Content.Load<Texture2D>("press_start3");
            pressStart = Content.Load<Texture2D>("press_start");
            background2 = Content.Load<Texture2D>("background2");
            background3 = Content.Load<Texture2D>("background3");
            background4 = Content.Load<Texture2D>("background4");
            background5 = Content.Load<Texture2D>("background5");
            blackRect = Content.Load<Texture2D>("black_rect");
            levelLock = Content.Load<Texture2D>("level_lock");
            stats = Content.Load<Texture2D>("stats");
            progressBar = Content.Load<Texture2D>("progress_bar");

            soundtrack2 = Content.Load<Song>("soundtrack2");
            soundtrack3 = Content.Load<Song>("soundtrack3");
            soundtrack4 = Content.Load<Song>("soundtrack4");
            menutrack = Content.Load<Song>("menutrack");
            practiceTrack = Content.Load<Song>("practicetrack");

            MediaPlayer.Play(menutrack);
            MediaPlayer.IsRepeating = true;

            playerTextureData = new Color[playerTexture.Width * playerTexture.Height];
            playerTexture.GetData(playerTextureData);

            spikeTextureData = new Color[spikeTexture.Width * spikeTexture.Height];
            spikeTexture.GetData(spikeTextureData);

            // The block collision test below pairs the inverted spike's pixels with inverted runs.
            invertSpikeTextureData = new Color[invertSpikeTexture.Width * invertSpikeTexture.Height];
            invertSpikeTexture.GetData(invertSpikeTextureData);
        }

        /// <summary>
        /// Blocks the calling thread until the storage container is open.
        /// </summary>
        private static StorageContainer OpenContainer(StorageDevice storageDevice,
                                                       string saveGameName)
        {
            // Open a storage container.
            IAsyncResult result =
                storageDevice.BeginOpenContainer(saveGameName, null, null);

            // Wait for the WaitHandle to become signaled.
            result.AsyncWaitHandle.WaitOne();

            StorageContainer container = storageDevice.EndOpenContainer(result);

            // Close the wait handle.
            result.AsyncWaitHandle.Close();

            return container;
        }

        private void resetGame()
        {
            if (practiceMode)
            {
                // Progress is distance run over course length: 51700 for levels 2 and 3, 49500 for
                // level 4. For example, imaginaryMove 25850 on level 2 gives 0.5, drawn as 50%.
                // Only a new best is kept, separately for practice and no-flag runs.
                if (levelNumb == 2 && imaginaryMove / 51700f > practiceProgress2)
                {
                    practiceProgress2 = imaginaryMove / 51700f;
                }
                else if (levelNumb == 3 && imaginaryMove / 51700f > practiceProgress3)
                {
                    practiceProgress3 = imaginaryMove / 51700f;
                }
                else if(levelNumb == 4 && imaginaryMove / 49500f > practiceProgress4)
                {
                    practiceProgress4 = imaginaryMove / 49500f;
                }
            }
            else
            {
                if (levelNumb == 2 && imaginaryMove / 51700f > noFlagProgress2)
                {
                    noFlagProgress2 = imaginaryMove / 51700f;
                }
                else if (levelNumb == 3 && imaginaryMove / 51700f > noFlagProgress3)
                {
                    noFlagProgress3 = imaginaryMove / 51700f;
                }
                else if(levelNumb == 4 && imaginaryMove / 49500f > noFlagProgress4)
                {
                    noFlagProgress4 = imaginaryMove / 49500f;
                }
            }

            

            // Leaving practice wipes every checkpoint snapshot so the next flag starts again at
            // index 0. flagsLeft goes back to the trial allowance of 10.
            if (noMorePractice)
            {
                flagsLeft = 10;
                practiceMode = false;
                noMorePractice = false;
                flags.Clear();
                player.Clear();
                origBarrierX.Clear();
                origImaginaryMove.Clear();
                origFloorY.Clear();
                origShowBg0.Clear();
                origShowBg.Clear();
                origShowBg2.Clear();
                origShowBg3.Clear();
                origShowBg4.Clear();
                origShowBg5.Clear();
                origBg0Alpha.Clear();
                origBgAlpha.Clear();
                origBg5Alpha.Clear();
                origBg2Alpha.Clear();
                origBg3Alpha.Clear();
                origBg4Alpha.Clear();
                origBgFadeOutNumb.Clear();
                origBgFadeInNumb.Clear();
                origFadeBg.Clear();
            }


            barrierPosition.X = 17700;
            crashed = false;
            paused = false;
            particles.Clear();

            if (practiceMode)
            {
                foreach (Block block in blocks)
                {
                    // Practice restore: every object's orig* lists hold one entry per dropped
                    // flag, in flag order, so flagNumb indexes the snapshot taken when that flag
                    // was placed. Flags can only be placed when songSpawn is false, i.e. after the
                    // level objects exist, so every object has an entry for every flag.
                    block.position = block.origPosition[flagNumb];
                    block.colour = block.origColour[flagNumb];
                    block.alphaValue = block.origAlpha[flagNumb];
                    block.fadeDir = block.origFadeDir[flagNumb];
                    block.fade = block.origFade[flagNumb];
                    block.playerTouch = block.origPlayerTouch[flagNumb];
                    block.landed = block.origLanded[flagNumb];
                    block.inverted = block.origInverted[flagNumb];
                }
                foreach (Spike spike in spikes)
                {
                    spike.position = spike.origPosition[flagNumb];
                    spike.colour = spike.origColour[flagNumb];
                    spike.alphaValue = spike.origAlpha[flagNumb];
                    spike.fadeDir = spike.origFadeDir[flagNumb];
                    spike.fade = spike.origFade[flagNumb];
                    spike.landed = spike.origLanded[flagNumb];
                    spike.inverted = spike.origInverted[flagNumb];
                }
                foreach (Pit pit in pits)
                {
                    pit.position = pit.origPosition[flagNumb];
                    pit.colour = pit.origColour[flagNumb];
                    pit.alphaValue = pit.origAlpha[flagNumb];
                    pit.fadeDir = pit.origFadeDir[flagNumb];
                    pit.fade = pit.origFade[flagNumb];
                    pit.landed = pit.origLanded[flagNumb];
                    pit.inverted = pit.origInverted[flagNumb];
                }
                foreach (Flag flag in flags)
                {
                    if (flagNumb == flag.flagNumb)
                    {
                        flag.position = flag.origPosition;
                        flag.colour = flag.origColour;
                        flag.alphaValue = flag.origAlpha;
                        flag.fadeDir = flag.origFadeDir;
                        flag.fade = flag.origFade;
                        invert = flag.invert;
                        invertRecovering = flag.invertRecovering;
                        player.invert = flag.invert;
                        blocksRise = flag.blocksRise;
                        blocksFall = flag.blocksFall;
                    }
                    else
                    {
                        // Flags other than the current one are repositioned by the difference in
                        // world scroll between when each was dropped and when the restored flag
                        // was dropped. That keeps them at the same place on the course.
                        flag.position = new Vector2(flag.origPosition.X + flag.distMoved.X - flags[flagNumb].distMoved.X, flag.origPosition.Y + flag.distMoved.Y - flags[flagNumb].distMoved.Y);
                        flag.colour = flag.origColour;
                        flag.alphaValue = flag.origAlpha;
                        flag.fadeDir = flag.origFadeDir;
                        flag.fade = flag.origFade;
                    }
                }
                // The per-flag scene lists below are filled in the same Y-press block as the
                // object lists, so they always have flags.Count entries.
                floorPosition.Y = origFloorY[flagNumb];
                barrierPosition.X = origBarrierX[flagNumb];
                imaginaryMove = origImaginaryMove[flagNumb];
                showBlackRect = origShowBg0[flagNumb];
                showBg = origShowBg[flagNumb];
                showBg2 = origShowBg2[flagNumb];
                showBg3 = origShowBg3[flagNumb];
                showBg4 = origShowBg4[flagNumb];
                showBg5 = origShowBg5[flagNumb];
                blackRectAlpha = origBg0Alpha[flagNumb];
                bgAlpha = origBgAlpha[flagNumb];
                bg5Alpha = origBg5Alpha[flagNumb];
                bg2Alpha = origBg2Alpha[flagNumb];
                bg3Alpha = origBg3Alpha[flagNumb];
                bg4Alpha = origBg4Alpha[flagNumb];
                bgFadeOutNumb = origBgFadeOutNumb[flagNumb];
                bgFadeInNumb = origBgFadeInNumb[flagNumb];
                fadeBg = origFadeBg[flagNumb];

                player.position = player.origPosition[flagNumb];
                player.jumpTime = player.origJumpTime[flagNumb];
                player.rotation = player.origRotation[flagNumb];
                player.jump = player.origJump[flagNumb];
                player.gravity = player.origGravity[flagNumb];
            }
            else
            {
                // This check runs on each crash reset. Because attempt is incremented before
                // resetGame, the 100th try unlocks this medal.
                if (attempt == 100 && medal2 == false)
                {
                    medal2 = true;
                    medalUnlock = true;
                    tada.Play();
                }
                // A storage selector started earlier may have finished since. Its result is
                // collected here before saving. Storage errors are swallowed so that a pulled
                // device cannot stop the restart.
                try
                {
                    if(result != null && result.IsCompleted)
                    {
                        device = StorageDevice.EndShowSelector(result);
                        result = null;
                    }
                    if (device != null && device.IsConnected)
                    {
                        SaveGameData();
                    }
                }
                catch { }

                imaginaryMove = 0;
                floorPosition.Y = 550;
                player.position = new Vector2(400, 500);
                player.jumpTime = 0;
                player.rotation = 0;
                player.jump = false;
                player.invert = false;
                invert = false;
                blocksFall = false;
                blocksRise = false;
                invertRecovering = false;
                showBg = true;
                showBg2 = false;
                showBg3 = false;
                showBg4 = false;
                showBg5 = false;
                showBlackRect = false;
                bgAlpha = 1f;
                bg2Alpha = 0;
                bg3Alpha = 0;
                bg4Alpha = 0;
                bg5Alpha = 0;
                blackRectAlpha = 0;
                fadeBg = false;

                // A non-practice restart rebuilds the level from scratch. The objects are not
                // spawned here but once the new song has started, through songSpawn in Update.
                blocks.Clear();
                spikes.Clear();
                pits.Clear();
                if(levelNumb == 2)
                {
                    MediaPlayer.Play(soundtrack2);
                }
                else if(levelNumb == 3)
                {
                    MediaPlayer.Play(soundtrack3);
                }
                else
                {
                    MediaPlayer.Play(soundtrack4);
                }
                // Repeat is off during a run, so the track plays once per attempt, lined up with
                // the course.
                MediaPlayer.IsRepeating = false;
                songSpawn = true;
            }
        }

        private void spawnObjects2()
        {
            spike(1100, 500);
            spike(1500, 500);
            spike(1900, 500);
            spike(1950, 500);
            spike(2200, 500);
            block(2500, 500);
            block(2550, 500);
            spike(2600, 500);
            spike(2650, 500);
            spike(3000, 500);
            spike(3300, 500);
            spike(3600, 500);
            spike(3650, 500);
            spike(3900, 500);
            spike(4150, 500);
            spike(4200, 500);
            spike(4400, 500);
            spike(4450, 500);
            spike(4750, 500);
            spike(5100, 500);
            spike(5400, 500);
            spike(5450, 500);
            spike(5700, 500);
            block(6050, 500);
            spike(6100, 500);
            spike(6150, 500);
            spike(6200, 500);
            spike(6500, 500);
            spike(6800, 500);
            spike(7100, 500);
            spike(7150, 500);
            spike(7400, 500);
            spike(7700, 500);
            spike(7780, 500);
            block(8150, 500);
            pit(8200, 9350);
            block(8365, 450);
            block(8580, 400);
            block(8730, 450);
            block(8945, 400);
            block(9095, 450);
            block(9400, 500);
            block(9450, 500);
            spike(9450, 450);
            block(9500, 500);
            spike(9500, 450);
            block(9650, 500);
            block(9740, 500);
            spike(9740, 450);
            block(9790, 500);
            spike(9790, 450);
            block(10200, 500);
            pit(10250, 13770);
            block(10415, 450);
            block(10565, 500);
            block(10825, 500);
            block(11040, 450);
            block(11255, 400);
            block(11305, 400);
            block(11355, 400);
            spike(11355, 350);
            block(11405, 400);
            spike(11405, 350);
            block(11455, 450);
            spike(11455, 400);
            block(11505, 450);
            block(11555, 450);
            block(11605, 450);
            block(11850, 450);
            block(12080, 400);
            block(12130, 400);
            block(12180, 400);
            block(12230, 400);
            block(12380, 450);
            block(12595, 400);
            block(12855, 400);
            block(13025, 450);
            block(13075, 450);
            spike(13075, 400);
            block(13125, 450);
            spike(13125, 400);
            block(13175, 450);
            spike(13175, 400);
            block(13225, 450);
            block(13485, 450);
            block(13770, 500);
            spike(14350, 500);
            spike(14650, 500);
            spike(16000, 500);
            spike(16400, 500);
            spike(16450, 500);

            block(16900, 500);
            pit(16950, 17350);
            block(17115, 450);
            block(17400, 500);
            spike(17700, 500);

            block(18100, 500);
            pit(18150, 18415);
            block(18315, 450);
            block(18465, 500);
            spike(18515, 500);
            spike(18565, 500);
            spike(18615, 500);

            spike(19000, 500);
            spike(19050, 500);
            spike(19300, 500);
            spike(19600, 500);
            spike(19930, 500);

            block(20000, 500);
            spike(20130, 500);
            block(20260, 500);
            spike(20330, 500);

            block(20900, 500);
            pit(21000, 22640);
            block(20950, 500);
            block(21165, 450);
            block(21215, 450);
            block(21430, 400);
            block(21480, 400);
            block(21765, 450);
            block(21815, 450);
            block(22030, 400);
            block(22080, 400);
            block(22230, 450);
            block(22280, 450);
            block(22540, 450);
            block(22590, 450);
            spike(22640, 500);
            spike(22690, 500);
            spike(22740, 500);
            spike(22790, 500);

            block(23200, 500);
            pit(23250, 27390);
            block(23415, 450);
            block(23630, 400);
            block(23780, 450);
            block(23995, 400);

            block(24280, 450);
            block(24495, 400);
            block(24780, 450);
            block(24995, 400);

            block(25145, 450);
            block(25360, 400);
            block(25510, 450);
            block(25725, 400);

            block(25875, 450);
            block(26090, 400);
            block(26240, 450);
            block(26455, 400);

            block(26740, 450);
            block(26955, 400);
            block(27135, 450);
            block(27185, 450);
            spike(27185, 400);
            block(27235, 450);
            spike(27235, 400);

            block(27420, 500);
            block(27470, 500);
            block(27520, 500);
            spike(27570, 500);
            spike(27620, 500);
            spike(27670, 500);
            spike(27720, 500);
            spike(27870, 500);
            spike(27920, 500);
            spike(27970, 500);

            spike(28500, 500);
            spike(28800, 500);

            spike(30300, 500);
            spike(30600, 500);

            block(31000, 500);
            block(31050, 500);
            block(31100, 500);
            spike(31100, 450);
            pit(31150, 31660);
            block(31265, 450);
            block(31525, 450);
            spike(31810, 500);
            block(31900, 450);

            spike(32400, 500);
            block(32900, 500);
            pit(32950, 33490);
            block(33115, 450);
            block(33165, 450);
            block(33215, 450);
            spike(33215, 400);
            block(33265, 450);
            spike(33265, 400);
            block(33315, 450);
            spike(33315, 400);
            block(33365, 450);

            block(33515, 500);
            spike(33565, 500);
            spike(33615, 500);
            spike(33665, 500);

            spike(34100, 500);
            spike(34150, 500);

            block(34800, 500);
            pit(34850, 35375);
            block(35015, 450);
            block(35165, 500);
            block(35425, 500);

            spike(35645, 500);
            spike(35695, 500);
            spike(35745, 500);

            spike(37100, 500);
            spike(37500, 500);
            spike(37550, 500);

            spike(38100, 500);
            spike(38150, 500);
            spike(38200, 500);

            spike(38355, 500);
            spike(38405, 500);
            spike(38455, 500);

            spike(38610, 500);
            spike(38660, 500);
            spike(38710, 500);

            spike(38870, 500);
            spike(38920, 500);
            spike(38970, 500);

            spike(39130, 500);
            spike(39180, 500);
            spike(39230, 500);

            block(39600, 500);
            pit(39650, 42190);
            block(39815, 450);
            block(40075, 450);
            block(40290, 400);
            block(40440, 450);

            block(40655, 400);
            block(40705, 400);
            block(40755, 400);
            spike(40755, 350);
            block(40805, 400);
            spike(40805, 350);
            block(40855, 400);
            spike(40855, 350);
            block(40905, 400);

            block(41055, 450);
            block(41315, 450);

            block(41530, 400);
            block(41790, 400);

            block(42075, 450);
            block(42225, 500);
            spike(42455, 500);
            block(42545, 450);
            block(42695, 500);

            spike(42745, 500);
            spike(42795, 500);
            spike(42845, 500);
            spike(42895, 500);
            block(42945, 500);

            spike(44300, 500);
            spike(44700, 500);

            spike(45600, 500);
            spike(45650, 500);
            spike(45700, 500);

            spike(46100, 500);

            spike(46450, 500);
            spike(46500, 500);

            block(46900, 500);
            pit(46950, 47415);
            block(47115, 450);
            block(47165, 450);
            block(47215, 450);
            block(47265, 450);
            spike(47265, 400);
            block(47315, 450);
            spike(47315, 400);
            block(47365, 450);
            spike(47365, 400);

            spike(47570, 500);
            spike(47620, 500);
            spike(47670, 500);

            spike(48000, 500);
            block(48070, 500);
            pit(48120, 49890);
            block(48285, 450);
            block(48335, 450);
            block(48385, 450);
            block(48600, 400);
            block(48750, 450);
            block(49020, 450);
            block(49225, 400);
            block(49375, 450);
            block(49425, 450);
            block(49475, 450);
            spike(49475, 400);
            block(49525, 450);
            spike(49525, 400);
            block(49575, 450);
            spike(49575, 400);
            block(49625, 450);
            block(49910, 500);

            spike(50500, 500);

            spike(51200, 500);
            spike(51250, 500);


            blockU(51700, 60000, 500);
            pit(51750, 60000);
        }

        private void spawnObjects3()
        {
            spike(1500, 500);
            spike(1900, 500);

            spike(2400, 500);
            spike(2800, 500);

            spike(3400, 500);
            spike(3800, 500);

            spike(4300, 500);
            block(4800, 500);
            block(4850, 500);
            spike(4850, 450);
            block(4900, 500);
            spike(4900, 450);

            spike(5300, 500);
            spike(5700, 500);

            spike(6200, 500);
            spike(6650, 500);

            spike(7200, 500);
            spike(7600, 500);

            spike(8100, 500);
            block(8450, 500);
            pit(8500, 8615);
            block(8665, 500);
            block(8665, 450);
            spike(8715, 500);
            spike(8765, 500);
            spike(8815, 500);

            spike(9150, 500);

            spike(9600, 500);
            spike(10100, 500);

            spike(10550, 500);
            spike(11100, 500);

            spike(11500, 500);
            spike(12000, 500);

            block(12500, 500);
            block(12715, 450);
            spike(12715, 400);

            spike(13000, 500);
            spike(13400, 500);
            spike(13450, 500);

            spike(13900, 500);
            block(14300, 500);
            block(14350, 500);
            spike(14350, 450);
            block(14400, 500);
            spike(14400, 450);
            block(14450, 500);

            spike(14900, 500);

            spike(15250, 500);
            spike(15300, 500);

            spike(15500, 500);
            spike(15550, 500);

            spike(15800, 500);

            spike(16250, 500);
            spike(16300, 500);

            blockU(18700, 19560, 500);
            pit(18750, 33550);

            block(19710, 350);
            block(19925, 300);
            block(20140, 250);
            block(20190, 250);
            block(20240, 250);
            block(20455, 200);

            block(20740, 250);
            block(20955, 200);
            block(21005, 200);
            block(21055, 200);
            spike(21055, 150);
            block(21105, 200);
            spike(21105, 150);
            block(21155, 200);
            block(21205, 200);

            block(21355, 250);

            block(21570, 200);
            block(21620, 200);
            block(21670, 200);
            spike(21670, 150);
            block(21720, 200);
            spike(21720, 150);
            block(21770, 200);
            spike(21770, 150);
            block(21820, 200);
            block(21870, 200);
            block(21920, 200);
            spike(21920, 150);
            block(21970, 200);
            spike(21970, 150);
            block(22020, 200);
            spike(22020, 150);
            block(22070, 200);
            block(22120, 200);
            block(22170, 200);
            spike(22170, 150);
            block(22220, 200);
            spike(22220, 150);
            block(22270, 200);
            spike(22270, 150);
            block(22320, 200);

            block(22470, 250);

            block(22685, 200);

            block(22900, 150);

            block(23115, 100);

            block(23285, 150);
            block(23335, 150);
            spike(23335, 100);
            block(23385, 150);
            spike(23385, 100);
            block(23435, 150);
            spike(23435, 100);
            block(23485, 150);

            block(23700, 100);

            block(23915, 50);
            block(23965, 50);
            block(24015, 50);
            block(24065, 50);
            spike(24065, 0);
            block(24115, 50);
            spike(24115, 0);
            block(24165, 50);
            spike(24165, 0);
            block(24215, 50);

            block(24430, 0);
            block(24480, 0);
            block(24530, 0);
            block(24580, 0);
            spike(24580, -50);
            block(24630, 0);
            spike(24630, -50);
            block(24680, 0);
            spike(24680, -50);
            block(24730, 0);

            block(24945, -50);
            block(24995, -50);
            block(25045, -50);
            block(25095, -50);
            spike(25095, -100);
            block(25145, -50);
            spike(25145, -100);
            block(25195, -50);
            spike(25195, -100);
            block(25245, -50);

            block(25460, -100);

            block(25610, -50);

            block(25825, -100);

            block(26110, -50);

            block(26325, -100);

            block(26540, -150);

            block(26755, -200);
            block(26805, -200);
            block(26855, -200);
            block(26905, -200);
            spike(26905, -250);
            block(26955, -200);
            spike(26955, -250);
            block(27005, -200);
            block(27055, -200);
            block(27105, -200);
            spike(27105, -250);

            block(27340, -150);

            block(27555, -200);

            block(27705, -150);

            block(27920, -200);

            block(28070, -150);

            block(28285, -200);

            block(28500, -250);

            block(28670, -200);
            block(28720, -200);
            spike(28720, -250);
            block(28770, -200);
            spike(28770, -250);
            block(28820, -200);
            spike(28820, -250);

            block(28955, -150);
            block(29005, -150);
            spike(29005, -200);
            block(29055, -150);
            spike(29055, -200);
            block(29105, -150);
            spike(29105, -200);

            block(29240, -100);
            block(29290, -100);
            spike(29290, -150);
            block(29340, -100);
            spike(29340, -150);
            block(29390, -100);
            spike(29390, -150);
            block(29440, -100);

            block(29490, -100);
            block(29540, -100);
            spike(29540, -150);
            block(29590, -100);
            spike(29590, -150);
            block(29640, -100);
            spike(29640, -150);
            block(29690, -100);

            blockU(29840, 30915, -50);

            block(31045, -300);
            spike(31045, -350);

            block(31175, -300);
            block(31390, -350);
            block(31520, -350);
            spike(31520, -400);
            block(31650, -350);
            block(31700, -350);
            block(31750, -350);
            block(31800, -350);
            spike(31800, -400);
            block(31850, -350);
            spike(31850, -400);
            block(31900, -350);
            spike(31900, -400);
            block(31950, -350);
            block(32165, -400);
            block(32335, -350);
            block(32385, -350);
            spike(32385, -400);
            block(32435, -350);
            spike(32435, -400);

            block(32595, -350);
            blockU(32745, 33240, -300);

            block(33800, -200);
            block(33850, -150);
            block(33900, -100);
            block(33900, -150);
            block(33900, -200);
            block(33900, -250);
            block(33900, -300);
            block(33900, -350);
            block(33950, -150);
            block(34000, -200);

            block(35200, 500);
            pit(35250, 42995);

            block(35415, 450);
            block(35630, 400);
            block(35890, 400);
            block(36040, 450);
            block(36255, 400);

            block(36470, 350);

            block(36755, 400);

            block(36970, 350);

            block(37185, 300);

            block(37470, 350);

            block(37685, 300);
            block(37835, 350);
            block(38095, 350);
            block(38145, 350);
            block(38195, 350);
            spike(38195, 300);
            block(38245, 350);
            spike(38245, 300);
            block(38295, 350);
            spike(38295, 300);
            block(38345, 350);

            block(38495, 400);

            block(38710, 350);
            block(38880, 400);
            block(38930, 400);
            spike(38930, 350);
            block(38980, 400);
            spike(38980, 350);
            block(39030, 400);
            spike(39030, 350);
            block(39080, 400);
            block(39340, 400);
            block(39390, 400);
            block(39440, 400);
            block(39490, 400);
            spike(39490, 350);
            block(39540, 400);
            spike(39540, 350);
            block(39590, 400);
            block(39640, 400);
            block(39690, 400);
            block(39740, 400);
            spike(39740, 350);

            block(39905, 350);
            block(39955, 350);
            block(40005, 350);
            spike(40005, 300);

            block(40170, 300);
            block(40220, 300);
            block(40270, 300);
            spike(40270, 250);

            block(40505, 350);
            block(40635, 350);
            spike(40635, 300);
            block(40765, 350);

            block(40980, 300);

            block(41195, 250);

            block(41365, 300);
            block(41415, 300);
            spike(41415, 250);
            block(41465, 300);
            block(41515, 300);
            block(41565, 300);
            block(41615, 300);
            block(41665, 300);
            block(41715, 300);
            spike(41715, 250);
            block(41765, 300);

            block(41910, 350);

            block(42125, 300);

            block(42410, 350);

            block(42560, 400);
            block(42845, 450);

            block(42995, 500);
            spike(43045, 500);
            spike(43095, 500);
            spike(43145, 500);
            spike(43195, 500);

            spike(43500, 500);

            spike(44100, 500);
            spike(44150, 500);
            spike(44200, 500);

            spike(44355, 500);
            spike(44405, 500);
            spike(44455, 500);

            spike(44610, 500);
            spike(44660, 500);
            spike(44710, 500);

            spike(44870, 500);
            spike(44920, 500);
            spike(44970, 500);

            spike(45130, 500);
            spike(45180, 500);
            spike(45230, 500);

            spike(45385, 500);
            spike(45435, 500);
            spike(45485, 500);

            spike(45640, 500);
            spike(45690, 500);
            spike(45740, 500);

            spike(45900, 500);
            spike(45950, 500);
            spike(46000, 500);

            spike(46355, 500);
            spike(46405, 500);
            spike(46455, 500);

            spike(46870, 500);
            spike(46920, 500);
            spike(46970, 500);

            spike(47385, 500);
            spike(47435, 500);
            spike(47485, 500);

            spike(47900, 500);
            spike(47950, 500);
            spike(48000, 500);

            spike(48355, 500);
            spike(48405, 500);
            spike(48455, 500);

            block(49000, 450);
            spike(49000, 400);
            block(49050, 450);
            block(49100, 450);
            block(49150, 450);
            block(49200, 450);
            block(49250, 450);
            block(49300, 450);
            block(49350, 450);
            block(49400, 450);
            block(49450, 400);
            block(49500, 350);
            block(49550, 300);
            block(49600, 300);
            block(49650, 300);
            block(49700, 300);
            block(49750, 350);
            block(49800, 400);
            block(49850, 350);
            block(49900, 300);
            block(49950, 300);
            block(50000, 300);
            block(50050, 300);
            block(50100, 300);
            block(50150, 300);
            block(50200, 350);
            block(50250, 400);
            block(50300, 450);
            block(50350, 450);

            spike(49550, 500);
            block(49600, 500);
            block(49650, 500);
            block(49700, 500);
            block(49750, 500);
            block(49800, 500);
            block(49850, 500);
            block(49900, 500);
            block(49950, 500);
            block(50000, 500);
            spike(50000, 450);
            block(50050, 500);
            block(50100, 500);

            spike(50600, 500);

            spike(50900, 500);
            spike(50950, 500);

            spike(51300, 500);

            blockU(51700, 60000, 500);
            pit(51750, 60000);
        }

        private void spawnObjects4()
        {
            spike(1450, 0);

            spike(2300, 0);
            spike(2350, 0);

            spike(3950, 0);
            spike(4000, 0);

            pit(4050, 19050);
            block(4050, 50);
            block(4100, 50);
            block(4150, 50);

            blockH(4325, 4425, 145);

            block(4600, 240);
            block(4650, 240);

            block(4825, 335);

            blockH(5015, 5215, 240);

            block(5115, 340);
            spike(5115, 390);

            block(5390, 335);

            blockH(5580, 5830, 240);

            block(5680, 340);
            spike(5680, 390);

            spike(5830, 290);

            block(5975, 335);

            block(6125, 285);

            block(6275, 240);

            block(6490, 290);

            block(6640, 240);

            block(6855, 290);

            block(7005, 240);

            block(7180, 335);

            block(7370, 240);
            block(7420, 240);
            block(7470, 240);
            spike(7470, 290);

            block(7575, 335);

            block(7725, 285);

            block(7875, 240);

            blockH(8090, 8190, 290);
            spike(8190, 340);

            block(8295, 385);

            block(8485, 290);

            block(8715, 150);

            block(8865, 100);
            block(8915, 100);

            block(9090, 195);
            block(9090, 295);

            blockH(9280, 9380, 100);

            block(9555, 195);

            blockH(9745, 9845, 100);
            spike(9845, 150);

            block(9950, 195);
            block(9950, 295);

            block(10180, 50);

            block(10395, 100);

            block(10545, 50);

            block(10720, 145);

            block(10950, 0);

            block(11165, 50);

            block(11380, 100);
            block(11430, 100);

            block(11605, 195);

            block(11795, 100);
            block(11845, 100);
            block(12020, 195);
            block(12020, 295);

            block(12210, 100);
            block(12260, 100);

            block(12475, 150);
            block(12525, 150);

            block(12700, 245);
            block(12850, 195);

            block(13040, 100);
            block(13215, 195);
            block(13215, 295);

            blockH(13405, 13505, 100);
            spike(13505, 150);
            block(13610, 195);
            block(13610, 295);

            block(13760, 150);

            block(13910, 100);

            block(14125, 150);

            block(14340, 200);
            
            block(14490, 150);

            block(14705, 200);

            block(14855, 150);

            block(15005, 100);

            block(15180, 195);
            block(15180, 295);

            blockU(15370, 16015, 100);

            block(16300, 200);
            block(16450, 150);
            block(16735, 100);
            block(16885, 50);
            block(17060, 145);
            block(17210, 100);
            block(17425, 150);
            block(17575, 100);
            block(17790, 150);
            block(17940, 100);
            block(18155, 150);
            block(18440, 100);
            block(18590, 50);
            block(18805, 100);
            block(18955, 50);
            block(19105, 0);

            block(19585, 0);
            spike(19635, 0);
            spike(19685, 0);
            spike(19735, 0);
            block(19785, 0);

            block(20000, 50);
            block(20150, 0);
            block(20200, 0);
            spike(20250, 0);
            spike(20300, 0);
            spike(20350, 0);
            blockH(20400, 20600, 0);
            spike(20550, 50);
            spike(20600, 50);

            pit(20650, 33585);

            blockH(20650, 20900, 50);
            spike(20850, 100);
            spike(20900, 100);

            blockH(20950, 21200, 100);
            spike(21150, 150);
            spike(21200, 150);

            blockH(21250, 21400, 150);
            spike(21400, 200);

            block(21505, 245);
            block(21680, 340);
            block(21855, 435);
            block(22030, 530);
            block(22205, 625);
            block(22380, screenHeight);
            block(22555, 815);
            block(22730, 910);

            blockH(22905, 23055, 1005);
            block(23105, 855);
            spike(23105, 905);

            block(23305, 700);
            block(23355, 700);
            block(23545, 600);
            block(23735, 500);
            block(23925, 400);
            block(24115, 300);
            block(24305, 200);
            block(24495, 100);

            blockH(24685, 24785, 0);

            block(24960, 95);
            block(25135, 190);
            block(25310, 285);
            block(25485, 380);
            block(25660, 475);
            block(25835, 570);
            block(26010, 665);
            block(26185, 760);
            block(26360, 855);
            block(26535, 950);
            spike(26535, 1000);

            blockH(26650, 26850, 100);
            spike(26650, 150);
            spike(26700, 150);

            blockH(26900, 27250, 100);

            block(27050, 200);
            spike(27050, 250);
            block(27100, 200);
            spike(27100, 250);

            spike(27250, 150);

            blockH(27300, 27650, 150);
            spike(27450, 200);

            blockU(27865, 28510, 200);

            block(28685, 445);

            block(28635, 300);
            spike(28635, 350);
            block(28685, 300);
            spike(28685, 350);
            block(28735, 300);
            spike(28735, 350);

            block(28875, 350);

            block(29025, 300);

            block(29240, 350);

            block(29390, 300);

            block(29565, 395);
            block(29565, 345);

            blockH(29810, 29910, 150);

            block(30085, 245);
            block(30085, 345);

            block(30275, 150);

            block(30425, 100);

            block(30615, 0);

            block(30790, 95);
            block(30790, 195);

            block(30980, 0);
            block(31030, 0);
            
            block(31205, 95);

            block(31365, 45);

            block(31580, 95);
            block(31660, 95);
            spike(31660, 145);

            block(31795, 190);

            block(31945, 140);

            block(32160, 190);

            block(32310, 140);

            block(32460, 90);

            block(32635, 185);
            block(32685, 185);
            spike(32685, 235);

            block(32760, 280);

            block(32950, 235);
            block(33000, 235);

            block(33175, 330);
            block(33175, 430);

            block(33365, 235);

            block(33585, 100);

            pit(34000, 34100);
            block(34150, 0);
            block(34430, 0);
            spike(34430, 50);

            block(35000, 0);

            pit(35050, 42900);

            block(35175, 95);

            block(35350, 190);

            blockH(35525, 35775, 285);

            block(35965, 190);

            block(36115, 140);

            block(36330, 190);

            blockH(36480, 36580, 140);
            spike(36580, 190);

            block(36685, 235);

            blockH(36860, 37110, 330);
            spike(37060, 380);
            spike(37110, 380);
            blockH(37160, 37310, 425);

            block(37485, 520);

            block(37660, 615);

            block(37835, 710);

            block(37985, 660);

            block(38135, 610);

            block(38325, 510);
            block(38515, 410);
            block(38705, 310);
            block(38895, 210);
            block(39085, 110);

            block(38350, 660);
            block(38500, 610);
            block(38650, 560);
            block(38800, 510);

            block(38850, 510);

            blockH(39000, 39100, 460);
            block(39050, 560);
            spike(39050, 610);

            block(39315, 510);
            block(39365, 510);

            block(39580, 560);

            blockH(39750, 40150, 200);
            block(40325, 295);
            block(40500, 390);
            block(40500, 490);
            spike(40500, 540);

            blockH(40730, 40880, 200);

            blockH(41055, 41155, 295);

            blockH(41385, 41785, 100);
            block(41585, 300);
            spike(41585, 350);
            block(41635, 300);
            spike(41635, 350);

            block(41960, 195);

            block(42150, 100);
            block(42325, 195);

            blockH(42500, 42700, 290);

            spike(43100, 0);

            spike(43330, 0);
            spike(43380, 0);

            spike(43700, 0);

            spike(44000, 0);
            spike(44050, 0);

            pit(44400, 44500);
            block(44550, 0);
            block(44830, 0);
            spike(44830, 50);

            spike(45200, 0);
            spike(45250, 0);
            block(45300, 0);
            block(45300, 50);

            pit(45350, 49500);

            block(45475, 145);

            block(45650, 240);

            block(45825, 335);

            block(46000, 430);

            block(46175, 525);

            block(46350, 620);

            block(46525, 715);

            block(46575, 665);
            spike(46575, 715);
            block(46625, 665);
            spike(46625, 715);
            block(46675, 665);
            spike(46675, 715);

            block(46700, 810);
            block(46800, 910);
            block(46850, 910);

            block(46850, 615);
            spike(46850, 665);

            block(46850, 760);
            block(46900, 860);
            block(46950, 860);
            block(47000, 860);
            block(47050, 810);

            block(47025, 660);

            block(47025, 510);
            spike(47025, 560);

            block(47100, 810);
            block(47150, 760);
            block(47200, 760);

            block(47200, 560);
            block(47200, 410);
            spike(47200, 460);

            block(47375, 460);
            block(47375, 310);
            spike(47375, 360);

            block(47525, 410);

            block(47770, 150);
            block(47920, 100);

            blockH(47770, 48020, 0);
            spikeH(47770, 48020, 50);

            block(48070, 50);
            block(48120, 50);

            blockH(48170, 48270, 0);
            spikeH(48170, 48270, 50);

            block(48335, 100);

            block(48550, 150);

            block(48835, 100);

            block(48985, 50);

            block(49200, 100);

            block(49350, 50);

            blockU(49500, 60000, 0);
            pit(49550, 60000);
        }

        private void block(int x, int y)
        {
            // Level 4 layouts are written mirrored about y = 250: the stored y is 500 - y. For
            // example, block(4050, 50) lands at 450 and spike(1450, 0) at 500.
            if (levelNumb == 4)
            {
                y *= -1;
                y += 500;
            }
            blocks.Add(new Block(blockTexture, x, y));
        }

        private void blockU(int x, int endX, int y)
        {
            if (levelNumb == 4)
            {
                y *= -1;
                y += 500;
            }
            // Builds a staircase: a block every 215 px, each 50 px higher than the last. For
            // example, blockU(51700, 60000, 500) places blocks at y 500, 450, 400 and onward. On
            // level 4 the start height is mirrored first.
            y = 500 - y;
            for (int i = x; i <= endX; i += 215)
            {
                blocks.Add(new Block(blockTexture, i, 500 - y));
                y += 50;
            }
        }

        private void blockH(int x, int endX, int y)
        {
            // blockH mirrors its y on every level, not only on level 4. Callers pass level-4-style
            // heights. It lays a solid row every 50 px, inclusive of endX.
            y *= -1;
            y += 500;
            for (int i = x; i <= endX; i += 50)
            {
                blocks.Add(new Block(blockTexture, i, y));
            }
        }

        private void blockD2(int x, int endX, int y)
        {
            // Because of the two flips, the first block lands at the given y and each next one,
            // 210 px further, is 100 px lower on screen.
            y *= -1;
            y += 500;
            y = 500 - y;
            for (int i = x; i <= endX; i += 210)
            {
                blocks.Add(new Block(blockTexture, i, 500 - y));
                y -= 100;
            }
        }

        private void blockD(int x, int endX, int y)
        {
            // Places one block every 285 px, each 50 px lower on screen than the last, starting at
            // y.
            y = 500 - y;
            for (int i = x; i <= endX; i += 285)
            {
                blocks.Add(new Block(blockTexture, i, 500 - y));
                y -= 50;
            }
        }

        private void spike(int x, int y)
        {
            // Same level-4 mirroring as block(), so spikes and blocks written with the same
            // coordinates line up.
            if(levelNumb == 4)
            {
                y *= -1;
                y += 500;
            }
            spikes.Add(new Spike(spikeTexture, x, y));
        }

        private void spikeH(int x, int endX, int y)
        {
            // Spike row with the same unconditional mirroring as blockH, spaced 50 px and
            // inclusive of endX.
            y *= -1;
            y += 500;
            for (int i = x; i <= endX; i += 50)
            {
                spikes.Add(new Spike(spikeTexture, i, y));
            }
        }

        private void pit(int x, int endX)
        {
            // Pits are 50 px tiles placed up to and including endX. For example, pit(8200, 9350)
            // adds 24 tiles.
            for (int i = x; i <= endX; i += 50)
                pits.Add(new Pit(pitTexture, i));
        }

        private void spawnSpikes(int x)
        {
            // Places one spike every 1300 px, offset by x, up to 50000.
            for (int i = 1300 + x; i <= 50000; i += 1300)
            {
                spike(i, 500);
            }
        }

        private void spawnBlocks(int x)
        {
            for (int i = 1300 + x; i <= 50000; i += 1300)
            {
                block(i, 500);
            }
        }

        private void spawnPits(int x)
        {
            // Each repeat makes a gap: a block at i, pit tiles from i+50 to i+210, and a closing
            // block at i+260.
            for (int i = 1300 + x; i <= 50000; i += 1300)
            {
                block(i, 500);
                pit(i + 50, i + 210);
                block(i + 260, 500);
            }
        }

        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Per-pixel collision over the overlap of two rectangles. When they do not overlap, the
        /// loop bounds are empty and the result is false. Each data array must hold Width*Height
        /// colours for its rectangle, or the index math reads the wrong pixels or past the end.
        /// </summary>
        static bool IntersectPixels(
            Rectangle rectangleA, Color[] dataA,
            Rectangle rectangleB, Color[] dataB)
        {
            // These bounds are in screen space. Each texel is then found by offsetting back into
            // its own rectangle.
            int top = Math.Max(rectangleA.Top, rectangleB.Top);
            int bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom);
            int left = Math.Max(rectangleA.Left, rectangleB.Left);
            int right = Math.Min(rectangleA.Right, rectangleB.Right);

            // For each single pixel in the intersecting rectangle
            for (int y = top; y < bottom; ++y)
            {
                for (int x = left; x < right; ++x)
                {
                    // Get the color from each texture
                    Color a = dataA[(x - rectangleA.Left) +
                        (y - rectangleA.Top) * rectangleA.Width];
                    Color b = dataB[(x - rectangleB.Left) +
                        (y - rectangleB.Top) * rectangleB.Width];

                    if (a.A != 0 && b.A != 0) // If both colors are not transparent (the alpha channel is not 0), then there is a collision
                        return true;
                }
            }
            // If no collision occurred by now, we're clear.
            return false;
        }

        /// <summary>
        /// In practice the music keeps playing through a crash. In a normal run it stops and
        /// restarts with the attempt.
        /// </summary>
        private void crashedF()
        {
                crashed = true;
                if (!practiceMode)
                    MediaPlayer.Stop();
            particleExplosion();
        }

        /// <summary>
        /// Adds 51 particles at random angles. random.Next(-5, 5) yields -5 to 4, so speeds run
        /// 15–24, and random.Next(1) is always 0, so the last argument is always 1.
        /// </summary>
        private void particleExplosion()
        {
            explosion.Play();
            // Create the particles roughly in the center of the sprite.
            for (int i = 0; i <= 50; i++)
                particles.Add(new Particle(player.position + player.origin, MathHelper.ToRadians(random.Next(360)), 20 + random.Next(-5, 5), 1 + random.Next(1)));

        }

        /// <summary>
        /// Purchases need a signed-in Live profile with purchase privileges. Otherwise buyGame
        /// shows an error instead of the marketplace.
        /// </summary>
        public static bool playerCanBuyGame(PlayerIndex player)
        {
            SignedInGamer gamer = Gamer.SignedInGamers[player];
            if (gamer == null || !gamer.IsSignedInToLive)
                return false;
            else
                return gamer.Privileges.AllowPurchaseContent;
        }

        private void buyGame()
        {
            if (playerCanBuyGame(controller))
            {
                Guide.ShowMarketplace(controller);
            }
            else
            {
                showBuyError = true;
            }
        }




        /// <summary>
        /// The read order must match SaveGameData exactly. The level-4 fields and medals 7 and 8
        /// come last, and default to zero or false when the file ends before them.
        /// </summary>
        private void GetSavedData()
        {
            // Determine whether a save action requested.
            if (!doNotSave)
            {
                try
                {
                    // Open a storage container.
                    using (StorageContainer container = OpenContainer(device, "TIGLP"))
                    {
                        // Determine whether the saved game XML file exists.
                        string filename = "GameDataTIGLP.sav";
                        // With no save file, the defaults already in memory are kept.
                        if (!container.FileExists(filename))
                        {
                            return;
                        }
                        else
                        {
                            // Read the data from the file.
                            using (Stream stream = container.OpenFile(filename, FileMode.Open))
                            {
                                // Open the file to be read.
                                using (BinaryReader reader = new BinaryReader(stream))
                                {
                                    // Read the data from the file.
                                    medal1 = reader.ReadBoolean();
                                    medal2 = reader.ReadBoolean();
                                    medal3 = reader.ReadBoolean();
                                    medal4 = reader.ReadBoolean();
                                    medal5 = reader.ReadBoolean();
                                    medal6 = reader.ReadBoolean();
                                    player.numbJumps = reader.ReadInt32();
                                    totalAttempts = reader.ReadInt32();
                                    practiceProgress2 = reader.ReadSingle();
                                    noFlagProgress2 = reader.ReadSingle();
                                    practiceProgress3 = reader.ReadSingle();
                                    noFlagProgress3 = reader.ReadSingle();
                                    try
                                    {
                                        practiceProgress4 = reader.ReadSingle();
                                        noFlagProgress4 = reader.ReadSingle();
                                        medal7 = reader.ReadBoolean();
                                        medal8 = reader.ReadBoolean();
                                    }
                                    catch
                                    {
                                        practiceProgress4 = 0;
                                        noFlagProgress4 = 0;
                                        medal7 = false;
                                        medal8 = false;
                                    }
                                }
                            }
                        }

                    }
                }
                catch
                {
                    // Any storage failure only shows the disabled-device notice.
                    showDisabledDevice = true;
                }
            }
        }

        /// <summary>
        /// Overwrites the whole file each time. Keep field order in step with GetSavedData and add
        /// new fields only at the end. Failures are ignored.
        /// </summary>
        private void SaveGameData()
        {
            // Determine whether a save action is requested.
            try
            {
                if (!doNotSave)
                {
                    // Open a storage container.
                    using (StorageContainer container = OpenContainer(device, "TIGLP"))
                    {
                        // Open a file in storage.
                        string filename = "GameDataTIGLP.sav";

                        // Will save as "GameDataTIGLP.sav", and overwrite an existing file.
                        using (Stream stream = container.CreateFile(filename))
                        {
                            // Variable to create a file.
                            using (BinaryWriter writer = new BinaryWriter(stream))
                            {
                                // Write the data to the file.
                                writer.Write(medal1);
                                writer.Write(medal2);
                                writer.Write(medal3);
                                writer.Write(medal4);
                                writer.Write(medal5);
                                writer.Write(medal6);
                                writer.Write(player.numbJumps);
                                writer.Write(totalAttempts);
                                writer.Write(practiceProgress2);
                                writer.Write(noFlagProgress2);
                                writer.Write(practiceProgress3);
                                writer.Write(noFlagProgress3);
                                writer.Write(practiceProgress4);
                                writer.Write(noFlagProgress4);
                                writer.Write(medal7);
                                writer.Write(medal8);
                            }
                        }
                    }
                }
            }
            catch { }
        }






        protected override void Update(GameTime gameTime)
        {
            // Once a controller has pressed Start, a guest or signed-out player disables saving
            // and clears all loaded stats. Signing in later re-enables saving and reopens the
            // device selector to reload.
            if (!showPressStart)
            {
                if(doNotSave)
                {
                    if(Gamer.SignedInGamers[controller] != null && !Gamer.SignedInGamers[controller].IsGuest && !Guide.IsVisible)
                    {
                        doNotSave = false;
                        if (!Guide.IsVisible)
                        {
                            result = StorageDevice.BeginShowSelector(controller, null, null);
                        }
                        GameLoadRequested = true;
                    }
                }
                else
                {
                    if (Gamer.SignedInGamers[controller] == null)
                    {
                        showDisabledProfile = true;
                        doNotSave = true;
                        medal1 = false;
                        medal2 = false;
                        medal3 = false;
                        medal4 = false;
                        medal5 = false;
                        medal6 = false;
                        medal7 = false;
                        medal8 = false;
                        player.numbJumps = 0;
                        totalAttempts = 0;
                        practiceProgress2 = 0;
                        noFlagProgress2 = 0;
                        practiceProgress3 = 0;
                        noFlagProgress3 = 0;
                        practiceProgress4 = 0;
                        noFlagProgress4 = 0;
                    }
                }
            }
            // The missing-device notice is shown once per loss. The flag is cleared when a
            // connected device reappears.
            if (pressedStart && !doNotSave)
            {
                if (!dontShowDisabledDevice)
                {
                    if (!(device != null && device.IsConnected))
                    {
                        dontShowDisabledDevice = true;
                        showDisabledDevice = true;
                    }
                }
                else
                {
                    if (device != null && device.IsConnected)
                    {
                        showDisabledDevice = false;
                        dontShowDisabledDevice = false;
                        doNotSave = false;
                    }
                }
            }
            // Loading waits for the asynchronous selector to finish. Choosing no device shows a
            // notice and cancels the load.
            if (GameLoadRequested)
            {
                if(result != null && result.IsCompleted)
                {
                    pressedStart = true;
                    device = StorageDevice.EndShowSelector(result);
                    result = null;
                    if(!(device != null && device.IsConnected))
                    {
                        showNoDeviceSelected = true;
                        dontShowDisabledDevice = true;
                        GameLoadRequested = false;
                    }
                }

                if(device != null && device.IsConnected)
                {
                    GetSavedData();
                    GameLoadRequested = false;
                }
            }

            gamePadState = GamePad.GetState(controller);

            switch (gameState)
            {
                case GameState.Menu:
                    if (menuTransition)
                    {
                        practiceMode = false;
                        fadeColourAlpha = 1f;
                        arrowRightPos = new Vector2((screenWidth / 2) - 340, (screenHeight / 2) - 55);
                        arrowLeftPos = new Vector2((screenWidth / 2) + 280, (screenHeight / 2) - 55);
                        arrowRightDir = 1;
                        arrowLeftDir = -1;
                        menuTransition = false;
                    }

                    if (fadeColourAlpha > 0)
                    {
                        fadeColourAlpha -= 0.02f;
                        fadeColour = new Color(0, 0, 0) * fadeColourAlpha;
                    }

                    if (showDisabledDevice || showDisabledProfile || showNoDeviceSelected)
                    {
                        if (Keyboard.GetState().IsKeyDown(Keys.Space) || gamePadState.Buttons.A == ButtonState.Pressed)
                        {
                            if (spaceRelease)
                            {
                                spaceRelease = false;
                                if (showNoDeviceSelected)
                                {
                                    showNoDeviceSelected = false;
                                }
                                else if (showDisabledProfile)
                                {
                                    showDisabledProfile = false;
                                }
                                else if(showDisabledDevice)
                                {
                                    showDisabledDevice = false;
                                }
                            }
                        }
                        else
                        {
                            spaceRelease = true;
                        }
                    }
                    else
                    {
                        if (showBuyError)
                        {
                            if (Keyboard.GetState().IsKeyDown(Keys.B) || gamePadState.Buttons.B == ButtonState.Pressed)
                            {
                                showBuyError = false;
                            }
                        }
                        else
                        {
                            if (levelSelect)
                            {
                                buttonDelay++;
                                if(Guide.IsTrialMode)
                                {
                                    // Both branches allow three entries: levels 2, 3 and 4. The
                                    // trial locks are applied when A is pressed, not here.
                                    if ((Keyboard.GetState().IsKeyDown(Keys.Down) || gamePadState.ThumbSticks.Left.Y < 0f || gamePadState.DPad.Down == ButtonState.Pressed) && menuSelection < 3 && buttonDelay > 10)
                                    {
                                        buttonDelay = 0;
                                        menuSelection += 1;
                                    }
                                }
                                else
                                {
                                    if ((Keyboard.GetState().IsKeyDown(Keys.Down) || gamePadState.ThumbSticks.Left.Y < 0f || gamePadState.DPad.Down == ButtonState.Pressed) && menuSelection < 3 && buttonDelay > 10)
                                    {
                                        buttonDelay = 0;
                                        menuSelection += 1;
                                    }
                                }
                                if ((Keyboard.GetState().IsKeyDown(Keys.Up) || gamePadState.ThumbSticks.Left.Y > 0f || gamePadState.DPad.Up == ButtonState.Pressed) && menuSelection > 1 && buttonDelay > 10)
                                {
                                    buttonDelay = 0;
                                    menuSelection -= 1;
                                }

                                // Arrows ease a tenth of the way to the selected row each frame
                                // and bob horizontally within a 30 px range.
                                arrowRightPos.Y -= (arrowRightPos.Y - (260 + (menuSelection * 40))) / 10f;
                                arrowLeftPos.Y -= (arrowLeftPos.Y - (260 + (menuSelection * 40))) / 10f;
                                arrowRightPos.X += arrowRightDir;
                                arrowLeftPos.X += arrowLeftDir;
                                if (arrowRightPos.X > (screenWidth / 2) - 310 || arrowRightPos.X < (screenWidth / 2) - 340)
                                {
                                    arrowRightDir *= -1;
                                }
                                if (arrowLeftPos.X < (screenWidth / 2) + 250 || arrowLeftPos.X > (screenWidth / 2) + 280)
                                {
                                    arrowLeftDir *= -1;
                                }

                                if (Keyboard.GetState().IsKeyDown(Keys.Space) || gamePadState.Buttons.A == ButtonState.Pressed)
                                {
                                    if (spaceRelease)
                                    {
                                        switch (menuSelection)
                                        {
                                            case 1:
                                                levelNumb = 2;
                                                menuTransition = true;
                                                MediaPlayer.Stop();
                                                gameState = GameState.preGame;
                                                break;
                                            case 2:
                                                if (!Guide.IsTrialMode)
                                                {
                                                    levelNumb = 3;
                                                    menuTransition = true;
                                                    MediaPlayer.Stop();
                                                    gameState = GameState.preGame;
                                                }
                                                break;
                                            case 3:
                                                if (!Guide.IsTrialMode)
                                                {
                                                    levelNumb = 4;
                                                    menuTransition = true;
                                                    MediaPlayer.Stop();
                                                    gameState = GameState.preGame;
                                                }
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    spaceRelease = true;
                                }

                                if (Keyboard.GetState().IsKeyDown(Keys.B) || gamePadState.Buttons.B == ButtonState.Pressed)
                                {
                                    menuSelection = 1;
                                    levelSelect = false;
                                }

                            }
                            else
                            {
                                if (!showMedals && !showPressStart && !showStats)
                                {
                                    buttonDelay++;
                                    // The trial menu has five entries, including Buy. The full
                                    // menu has four, and entry 4 is Exit.
                                    if (Guide.IsTrialMode)
                                    {
                                        if ((Keyboard.GetState().IsKeyDown(Keys.Down) || gamePadState.ThumbSticks.Left.Y < 0f || gamePadState.DPad.Down == ButtonState.Pressed) && menuSelection < 5 && buttonDelay > 10)
                                        {
                                            buttonDelay = 0;
                                            menuSelection += 1;
                                        }
                                    }
                                    else
                                    {
                                        if ((Keyboard.GetState().IsKeyDown(Keys.Down) || gamePadState.ThumbSticks.Left.Y < 0f || gamePadState.DPad.Down == ButtonState.Pressed) && menuSelection < 4 && buttonDelay > 10)
                                        {
                                            buttonDelay = 0;
                                            menuSelection += 1;
                                        }
                                    }
                                    if ((Keyboard.GetState().IsKeyDown(Keys.Up) || gamePadState.ThumbSticks.Left.Y > 0f || gamePadState.DPad.Up == ButtonState.Pressed) && menuSelection > 1 && buttonDelay > 10)
                                    {
                                        buttonDelay = 0;
                                        menuSelection -= 1;
                                    }

                                    if (Guide.IsTrialMode)
                                    {
                                        arrowRightPos.Y -= (arrowRightPos.Y - (200 + (menuSelection * 60))) / 10f;
                                        arrowLeftPos.Y -= (arrowLeftPos.Y - (200 + (menuSelection * 60))) / 10f;
                                    }
                                    else
                                    {
                                        arrowRightPos.Y -= (arrowRightPos.Y - (230 + (menuSelection * 60))) / 10f;
                                        arrowLeftPos.Y -= (arrowLeftPos.Y - (230 + (menuSelection * 60))) / 10f;
                                    }
                                    arrowRightPos.X += arrowRightDir;
                                    arrowLeftPos.X += arrowLeftDir;
                                    if (arrowRightPos.X > (screenWidth / 2) - 310 || arrowRightPos.X < (screenWidth / 2) - 340)
                                    {
                                        arrowRightDir *= -1;
                                    }
                                    if (arrowLeftPos.X < (screenWidth / 2) + 250 || arrowLeftPos.X > (screenWidth / 2) + 280)
                                    {
                                        arrowLeftDir *= -1;
                                    }

                                    if (Keyboard.GetState().IsKeyDown(Keys.Space) || gamePadState.Buttons.A == ButtonState.Pressed)
                                    {
                                        if (spaceRelease)
                                        {
                                            switch (menuSelection)
                                            {
                                                case 1:
                                                    levelSelect = true;
                                                    spaceRelease = false;
                                                    break;
                                                case 2:
                                                    showMedals = true;
                                                    break;
                                                case 3:
                                                    showStats = true;
                                                    break;
                                                case 4:
                                                    if (Guide.IsTrialMode)
                                                    {
                                                        buyGame();
                                                    }
                                                    else
                                                    {
                                                        this.Exit();
                                                    }
                                                    break;
                                                case 5:
                                                    this.Exit();
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        spaceRelease = true;
                                    }

                                }
                                else
                                {
                                    if (showPressStart)
                                    {

                                        // The first pad to press Start becomes the controlling
                                        // pad. Space skips this screen without choosing a profile
                                        // or device.
                                        for (PlayerIndex playerIndex = PlayerIndex.One; playerIndex <= PlayerIndex.Four; playerIndex++)
                                        {
                                            if (GamePad.GetState(playerIndex).Buttons.Start == ButtonState.Pressed)
                                            {
                                                controller = playerIndex;
                                                player = new Player(controller);
                                                showPressStart = false;
                                                if(!(Gamer.SignedInGamers[playerIndex] == null || Gamer.SignedInGamers[playerIndex].IsGuest))
                                                {
                                                    if (!Guide.IsVisible)
                                                        result = StorageDevice.BeginShowSelector(controller, null, null);
                                                    GameLoadRequested = true;
                                                }
                                                else
                                                {
                                                    showDisabledProfile = true;
                                                    doNotSave = true;
                                                    pressedStart = true;
                                                }
                                                break;
                                            }
                                        }
                                        if (Keyboard.GetState().IsKeyDown(Keys.Space))
                                        {
                                            showPressStart = false;
                                        }
                                    }
                                    else
                                    {
                                        if (showMedals && (Keyboard.GetState().IsKeyDown(Keys.B) || gamePadState.Buttons.B == ButtonState.Pressed))
                                        {
                                            showMedals = false;
                                        }
                                        else
                                        {
                                            if (Keyboard.GetState().IsKeyDown(Keys.B) || gamePadState.Buttons.B == ButtonState.Pressed)
                                            {
                                                showStats = false;
                                            }
                                        }
                                    }
                                }
                                
                            }
                            
                        }

                    }

                    break;
                case GameState.preGame:
                    if (menuTransition)
                    {
                        // The screen fades to black at 0.02 per frame, then fades back in at the
                        // same rate before starting the level.
                        if (fadeColourAlpha < 1f)
                        {
                            fadeColourAlpha += 0.02f;
                            fadeColour = new Color(0, 0, 0) * fadeColourAlpha;
                        }
                        else
                        {
                            menuTransition = false;
                        }
                    }
                    else
                    {
                        if (fadeColourAlpha > 0)
                        {
                            fadeColourAlpha -= 0.02f;
                            fadeColour = new Color(0, 0, 0) * fadeColourAlpha;
                        }
                        else
                        {
                            arrowRightPos = new Vector2((screenWidth / 2) - 240, (screenHeight / 2) - 10);
                            arrowLeftPos = new Vector2((screenWidth / 2) + 180, (screenHeight / 2) - 10);
                            arrowRightDir = 1;
                            arrowLeftDir = -1;
                            fadeColourAlpha = 0f;
                            menuSelection = 1;
                            gameState = GameState.Game;
                            if (levelSelect)
                            {
                                levelSelect = false;
                            }

                            resetGame();
                        }
                    }
                    break;
                case GameState.Game:

                    if (levelNumb == 3)
                    {
                        // Each trigger window is 11 units wide with exclusive bounds, so it
                        // catches exactly one multiple of 10 (here 16310). The event therefore
                        // fires on a single frame.
                        if (imaginaryMove > 16300 && imaginaryMove < 16311)
                        {
                            fadeBg = true;
                            bgFadeOutNumb = 1;
                            bgFadeInNumb = 0;
                            showBlackRect = true;
                            blackRectAlpha = 0;
                        }
                        else if (imaginaryMove > 18150 && imaginaryMove < 18161)
                        {
                            fadeBg = true;
                            bgFadeOutNumb = 0;
                            bgFadeInNumb = 2;
                            showBg2 = true;
                            bg2Alpha = 0;
                            blocksFall = true;
                        }else if (imaginaryMove > 33600 && imaginaryMove < 33611)
                        {
                            fadeBg = true;
                            bgFadeOutNumb = 2;
                            bgFadeInNumb = 0;
                            showBlackRect = true;
                            blackRectAlpha = 0;
                            blocksFall = false;
                            blocksRise = true;
                        }
                        else if (imaginaryMove > 34550 && imaginaryMove < 34561)
                        {
                            fadeBg = true;
                            bgFadeOutNumb = 0;
                            bgFadeInNumb = 1;
                            showBg = true;
                            bgAlpha = 0;
                        }
                        else if (imaginaryMove > 50550 && imaginaryMove < 50561)
                        {
                            blocksRise = false;
                        }
                    }
                    else if (levelNumb == 2)
                    {
                        if (imaginaryMove > 14600 && imaginaryMove < 14611)
                        {
                            // Besides the background swap, these triggers flip gravity. jump is
                            // set with gravity 0 so the player begins a fresh fall in the new
                            // direction.
                            fadeBg = true;
                            bgFadeOutNumb = 1;
                            bgFadeInNumb = 3;
                            showBg3 = true;
                            bg3Alpha = 0;
                            invert = true;
                            player.jump = true;
                            player.invert = true;
                            player.gravity = 0;
                        }
                        else if (imaginaryMove > 28800 && imaginaryMove < 28811)
                        {
                            fadeBg = true;
                            bgFadeOutNumb = 3;
                            bgFadeInNumb = 4;
                            showBg4 = true;
                            bg4Alpha = 0;
                            invert = false;
                            invertRecovering = true;
                            player.jump = true;
                            player.invert = false;
                            player.gravity = 0;
                        }else if(imaginaryMove > 35750 && imaginaryMove < 35761)
                        {
                            fadeBg = true;
                            bgFadeOutNumb = 4;
                            bgFadeInNumb = 2;
                            showBg2 = true;
                            bg2Alpha = 0;
                            invert = true;
                            player.jump = true;
                            player.invert = true;
                            player.gravity = 0;
                        }else if(imaginaryMove > 42800 && imaginaryMove < 42811)
                        {
                            fadeBg = true;
                            bgFadeOutNumb = 2;
                            bgFadeInNumb = 4;
                            showBg4 = true;
                            bg4Alpha = 0;
                            invert = false;
                            invertRecovering = true;
                            player.jump = true;
                            player.invert = false;
                            player.gravity = 0;
                        }else if(imaginaryMove > 44600 && imaginaryMove < 44611)
                        {
                            fadeBg = true;
                            bgFadeOutNumb = 4;
                            bgFadeInNumb = 5;
                            showBg5 = true;
                            bg5Alpha = 0;
                        }else if(imaginaryMove > 49950 && imaginaryMove < 49961)
                        {
                            fadeBg = true;
                            bgFadeOutNumb = 5;
                            bgFadeInNumb = 1;
                            showBg = true;
                            bgAlpha = 0;
                        }
                    }

                    // Cross-fade: the outgoing layer loses 0.05 alpha per frame and the incoming
                    // one gains 0.05. Index 0 is the black rectangle and 1–5 are backgrounds 1–5.
                    // fadeBg ends when the incoming layer reaches 1, about 20 frames.
                    if (fadeBg)
                    {
                        switch (bgFadeOutNumb)
                        {
                            case 0:
                                if(blackRectAlpha > 0)
                                {
                                    blackRectAlpha -= 0.05f;
                                }
                                else
                                {
                                    showBlackRect = false;
                                }
                                break;
                            case 1:
                                if (bgAlpha > 0)
                                {
                                    bgAlpha -= 0.05f;
                                }
                                else
                                {
                                    showBg = false;
                                }
                                break;
                            case 2:
                                if (bg2Alpha > 0)
                                {
                                    bg2Alpha -= 0.05f;
                                }
                                else
                                {
                                    showBg2 = false;
                                }
                                break;

                            case 3:
                                if (bg3Alpha > 0)
                                {
                                    bg3Alpha -= 0.05f;
                                }
                                else
                                {
                                    showBg3 = false;
                                }
                                break;

                            case 4:
                                if (bg4Alpha > 0)
                                {
                                    bg4Alpha -= 0.05f;
                                }
                                else
                                {
                                    showBg4 = false;
                                }
                                break;

                            case 5:
                                if (bg5Alpha > 0)
                                {
                                    bg5Alpha -= 0.05f;
                                }
                                else
                                {
                                    showBg5 = false;
                                }
                                break;
                        }
                        switch (bgFadeInNumb)
                        {
                            case 0:
                                if (blackRectAlpha < 1f)
                                {
                                    blackRectAlpha += 0.05f;
                                }
                                else
                                {
                                    fadeBg = false;
                                }
                                break;
                            case 1:
                                if (bgAlpha < 1f)
                                {
                                    bgAlpha += 0.05f;
                                }
                                else
                                {
                                    fadeBg = false;
                                }
                                break;
                            case 2:
                                if (bg2Alpha < 1f)
                                {
                                    bg2Alpha += 0.05f;
                                }
                                else
                                {
                                    fadeBg = false;
                                }
                                break;
                            case 3:
                                if (bg3Alpha < 1f)
                                {
                                    bg3Alpha += 0.05f;
                                }
                                else
                                {
                                    fadeBg = false;
                                }
                                break;
                            case 4:
                                if (bg4Alpha < 1f)
                                {
                                    bg4Alpha += 0.05f;
                                }
                                else
                                {
                                    fadeBg = false;
                                }
                                break;
                            case 5:
                                if (bg5Alpha < 1f)
                                {
                                    bg5Alpha += 0.05f;
                                }
                                else
                                {
                                    fadeBg = false;
                                }
                                break;
                        }
                    }

                    if (player.playJump)
                    {
                        player.playJump = false;
                    }

                    // Objects spawn once the song has actually started, so the course stays in
                    // time with the music. After 200 frames they spawn anyway in case the play
                    // position never advances.
                    if (songSpawn)
                    {
                        startAnyway++;
                        if (MediaPlayer.PlayPosition > TimeSpan.Zero || startAnyway > 200)
                        {
                            startAnyway = 0;
                            songSpawn = false;

                            if (levelNumb == 2)
                            {
                                spawnObjects2();
                            }
                            else if (levelNumb == 3)
                            {
                                spawnObjects3();
                            }
                            else
                            {
                                spawnObjects4();
                            }
                        }
                    }

                    // Attempt 500 gives medal1. More than 998 lifetime jumps gives medal2, which
                    // the 100-attempt check in resetGame can also award. Every unlock saves
                    // straight away if a device is available.
                    if (attempt == 500 && medal1 == false)
                    {
                        medal1 = true;
                        medalUnlock = true;
                        tada.Play();
                        try
                        {
                            if (result != null && result.IsCompleted)
                            {
                                device = StorageDevice.EndShowSelector(result);
                                result = null;
                            }
                            if (device != null && device.IsConnected)
                            {
                                SaveGameData();
                            }
                        }
                        catch { }
                    }
                    else if (player.numbJumps > 998 && medal2 == false)
                    {
                        medal2 = true;
                        medalUnlock = true;
                        tada.Play();
                        try
                        {
                            if (result != null && result.IsCompleted)
                            {
                                device = StorageDevice.EndShowSelector(result);
                                result = null;
                            }
                            if (device != null && device.IsConnected)
                            {
                                SaveGameData();
                            }
                        }
                        catch { }
                    }

                    // The medal banner fades in at 0.1 per frame, stays until 200 frames have
                    // passed, then fades out at 0.05 per frame.
                    if(medalUnlock)
                    {
                        medalTimer++;
                        if(medalTimer > 200)
                        {
                            if(medalAlpha > 0)
                            {
                                medalAlpha -= 0.05f;
                            }
                            else
                            {
                                medalTimer = 0;
                                medalUnlock = false;
                            }
                        }
                        else
                        {
                            if(medalAlpha < 1)
                            {
                                medalAlpha += 0.1f;
                            }
                        }
                    }

                    // Pause toggles on a press edge, tracked by Prelease. The guide opening or the
                    // pad disconnecting also pause. B can pause-exit only through the menu, so it
                    // never pauses here. Unpausing is blocked while the guide is showing.
                    if ((Keyboard.GetState().IsKeyDown(Keys.P) || gamePadState.Buttons.Start == ButtonState.Pressed || gamePadState.Buttons.B == ButtonState.Pressed || Guide.IsVisible || (!gamePadState.IsConnected)) && !pausedFade && !showBuyError)
                    {
                        if(Prelease)
                        { 
                            Prelease = false;
                            if (paused && !barrierMessage)
                            {
                                if(Guide.IsVisible)
                                {

                                }
                                else
                                {
                                    // After a crash in a normal run the song was stopped, so it
                                    // only resumes in practice or mid-run.
                                    if (!crashed || practiceMode)
                                        MediaPlayer.Resume();
                                    paused = false;
                                }
                            }
                            else
                            {
                                if (gamePadState.Buttons.B != ButtonState.Pressed)
                                {
                                    if(!songSpawn)
                                        MediaPlayer.Pause();
                                    paused = true;
                                    spaceRelease = false;
                                }
                            }
                        }
                    }else
                    {
                        Prelease = true;
                    }

                    // A storage or profile notice during play forces a pause until A or space
                    // dismisses it, one notice per press.
                    if(showDisabledDevice || showDisabledProfile)
                    {
                        MediaPlayer.Pause();
                        paused = true;

                        if (Keyboard.GetState().IsKeyDown(Keys.Space) || gamePadState.Buttons.A == ButtonState.Pressed)
                        {
                            if (spaceRelease)
                            {
                                spaceRelease = false;
                                if (showDisabledProfile)
                                {
                                    showDisabledProfile = false;
                                }
                                else if (showDisabledDevice)
                                {
                                    showDisabledDevice = false;
                                }
                            }
                        }
                        else
                        {
                            spaceRelease = true;
                        }
                    }
                    else
                    {
                        if (showBuyError)
                        {
                            if (Keyboard.GetState().IsKeyDown(Keys.B) || gamePadState.Buttons.B == ButtonState.Pressed)
                            {
                                showBuyError = false;
                            }
                        }
                        else
                        {
                            if (barrierMessage)
                            {
                                if (Keyboard.GetState().IsKeyDown(Keys.B) || gamePadState.Buttons.B == ButtonState.Pressed)
                                {
                                    barrierMessage = false;
                                    pausedFade = true;
                                    MediaPlayer.Stop();
                                }
                                if(Keyboard.GetState().IsKeyDown(Keys.Space) || gamePadState.Buttons.A == ButtonState.Pressed)
                                {
                                    if (spaceRelease)
                                    {
                                        buyGame();
                                        spaceRelease = false;
                                    }
                                }
                                else
                                {
                                    spaceRelease = true;
                                }
                                // Buying the game while the barrier notice is up dismisses it on
                                // the next frame.
                                if (!Guide.IsTrialMode)
                                {
                                    barrierMessage = false;
                                }
                            }
                            else
                            {
                                if (paused)
                                {
                                    if (!pausedFade)
                                    {
                                        if (MediaPlayer.State == MediaState.Playing)
                                        {
                                            MediaPlayer.Pause();
                                        }

                                        buttonDelay++;
                                        if (Guide.IsTrialMode)
                                        {
                                            if ((Keyboard.GetState().IsKeyDown(Keys.Down) || gamePadState.ThumbSticks.Left.Y < 0f || gamePadState.DPad.Down == ButtonState.Pressed) && menuSelection < 3 && buttonDelay > 10)
                                            {
                                                buttonDelay = 0;
                                                menuSelection += 1;
                                            }
                                        }
                                        else
                                        {
                                            if ((Keyboard.GetState().IsKeyDown(Keys.Down) || gamePadState.ThumbSticks.Left.Y < 0f || gamePadState.DPad.Down == ButtonState.Pressed) && menuSelection < 2 && buttonDelay > 10)
                                            {
                                                buttonDelay = 0;
                                                menuSelection += 1;
                                            }
                                        }
                                        if ((Keyboard.GetState().IsKeyDown(Keys.Up) || gamePadState.ThumbSticks.Left.Y > 0f || gamePadState.DPad.Up == ButtonState.Pressed) && menuSelection > 1 && buttonDelay > 10)
                                        {
                                            buttonDelay = 0;
                                            menuSelection -= 1;
                                        }

                                        arrowRightPos.Y -= (arrowRightPos.Y - (310 + (menuSelection * 40))) / 10f;
                                        arrowLeftPos.Y -= (arrowLeftPos.Y - (310 + (menuSelection * 40))) / 10f;
                                        arrowRightPos.X += arrowRightDir;
                                        arrowLeftPos.X += arrowLeftDir;
                                        if (arrowRightPos.X > (screenWidth / 2) - 210 || arrowRightPos.X < (screenWidth / 2) - 240)
                                        {
                                            arrowRightDir *= -1;
                                        }
                                        if (arrowLeftPos.X < (screenWidth / 2) + 150 || arrowLeftPos.X > (screenWidth / 2) + 180)
                                        {
                                            arrowLeftDir *= -1;
                                        }

                                        if (Keyboard.GetState().IsKeyDown(Keys.Space) || gamePadState.Buttons.A == ButtonState.Pressed)
                                        {
                                            if (spaceRelease)
                                            {
                                                switch (menuSelection)
                                                {
                                                    case 1:
                                                        paused = false;
                                                        if (!crashed || practiceMode)
                                                            MediaPlayer.Resume();
                                                        player.spaceReleased2 = false;
                                                        break;
                                                    case 2:
                                                        pausedFade = true;
                                                        MediaPlayer.Stop();
                                                        break;
                                                    case 3:
                                                        buyGame();
                                                        break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            spaceRelease = true;
                                        }

                                        // If the game is paused before the objects spawn, they
                                        // still spawn here once the song is playing. This keeps
                                        // the course from staying empty.
                                        if(MediaPlayer.PlayPosition > TimeSpan.Zero && songSpawn)
                                        {
                                            startAnyway = 0;
                                            songSpawn = false;

                                            if (levelNumb == 2)
                                            {
                                                spawnObjects2();
                                            }
                                            else if (levelNumb == 3)
                                            {
                                                spawnObjects3();
                                            }
                                            else
                                            {
                                                spawnObjects4();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (crashed)
                                    {
                                        foreach (Particle particle in particles)
                                        {
                                            particle.Update(gameTime, Window.ClientBounds);
                                        }
                                        // Particles are only added by particleExplosion, which
                                        // always adds 51, so index 0 exists whenever crashed is
                                        // true. The reset fires once the first particle's alpha
                                        // drops below 1, i.e. once the explosion has faded out.
                                        if (particles[0].alpha < 1)
                                        {
                                            // attempt counts tries since the level was entered and
                                            // is set back to 1 on returning to the menu.
                                            // totalAttempts is the lifetime count that gets saved.
                                            attempt++;
                                            totalAttempts++;
                                            resetGame();
                                        }

                                        if (Keyboard.GetState().IsKeyDown(Keys.Back) || gamePadState.Buttons.Back == ButtonState.Pressed)
                                        {
                                            noMorePractice = true;
                                        }

                                        if (Keyboard.GetState().IsKeyDown(Keys.N) || gamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
                                        {
                                            if (flagNumb > 0 && leftBumperRelease)
                                            {
                                                leftBumperRelease = false;
                                                flagNumb -= 1;
                                            }
                                        }
                                        else
                                        {
                                            leftBumperRelease = true;
                                        }

                                        if (Keyboard.GetState().IsKeyDown(Keys.M) || gamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                                        {
                                            if (flagNumb < flags.Count - 1 && rightBumperRelease)
                                            {
                                                rightBumperRelease = false;
                                                flagNumb += 1;
                                            }
                                        }
                                        else
                                        {
                                            rightBumperRelease = true;
                                        }
                                    }
                                    else
                                    {
                                        if (invert)
                                        {
                                            // Inverting raises the floor 14 px per frame to 298.
                                            // Recovering lowers it again to 550, then clears
                                            // invertRecovering.
                                            if (floorPosition.Y > 298)
                                            {
                                                floorPosition.Y -= 14;
                                            }
                                            else
                                                floorPosition.Y = 298;
                                        }
                                        else
                                        {
                                            if (floorPosition.Y < 550 && invertRecovering)
                                            {
                                                floorPosition.Y += 14;
                                            }
                                            else
                                            {
                                                if (invertRecovering)
                                                {
                                                    invertRecovering = false;
                                                }
                                            }
                                        }

                                        player.Update(gameTime, Window.ClientBounds);

                                        // Camera follow: above y 300, or whenever level 4 is
                                        // moving upward, the player is held at 300 and the floor
                                        // and every object are moved by the player's velocity
                                        // instead.
                                        if (player.position.Y < 300 && !invert || (levelNumb == 4 && player.gravity < 0))
                                        {
                                            floorPosition.Y -= player.gravity; //floor to player move fix
                                            if (practiceMode)
                                            {
                                                foreach (Flag flag in flags)
                                                {
                                                    flag.position.Y -= player.gravity;
                                                }
                                            }
                                            foreach (Block block in blocks)
                                            {
                                                block.position.Y -= player.gravity;
                                            }
                                            foreach (Spike spike in spikes)
                                            {
                                                spike.position.Y -= player.gravity;
                                            }
                                            foreach (Pit pit in pits)
                                            {
                                                pit.position.Y -= player.gravity;
                                            }

                                            player.position.Y = 300;
                                        }
                                        else
                                        {
                                            // In inverted mode the same scroll happens below y
                                            // 450, but only while the floor is still below 550.
                                            if (player.position.Y > 450 && invert)
                                            {
                                                if (floorPosition.Y > 550)
                                                {
                                                    floorPosition.Y -= player.gravity; //floor to player move fix

                                                    if (practiceMode)
                                                    {
                                                        foreach (Flag flag in flags)
                                                        {
                                                            flag.position.Y -= player.gravity;
                                                        }
                                                    }
                                                    foreach (Block block in blocks)
                                                    {
                                                        block.position.Y -= player.gravity;
                                                    }
                                                    foreach (Spike spike in spikes)
                                                    {
                                                        spike.position.Y -= player.gravity;
                                                    }
                                                    foreach (Pit pit in pits)
                                                    {
                                                        pit.position.Y -= player.gravity;
                                                    }
                                                }

                                                player.position.Y = 450;
                                            }
                                            else
                                            {
                                                // Otherwise the world snaps back to its base
                                                // heights. Risen objects are left alone until they
                                                // have landed, and falling ones until blocksFall
                                                // ends.
                                                if (!invertRecovering)
                                                {
                                                    floorPosition.Y = 550;
                                                    if (!blocksFall)
                                                    {
                                                        foreach (Block block in blocks)
                                                        {
                                                            if (!blocksRise || block.landed)
                                                                block.position.Y = block.origY;
                                                        }
                                                        foreach (Spike spike in spikes)
                                                        {
                                                            if (!blocksRise || spike.landed)
                                                                spike.position.Y = spike.origY;
                                                        }
                                                        foreach (Pit pit in pits)
                                                        {
                                                            if (!blocksRise || pit.landed)
                                                                pit.position.Y = pit.origY;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        
                                        if (!songSpawn)
                                        {
                                            // imaginaryMove is the distance run, 10 per frame,
                                            // capped at 51700. It stops while objects are waiting
                                            // to spawn.
                                            if(imaginaryMove < 51700)
                                                imaginaryMove += 10;
                                        }

                                        foreach (Block block in blocks)
                                        {
                                            block.Update(gameTime, Window.ClientBounds);

                                            if (blocksRise)
                                            {
                                                // While blocksRise is on, each object entering at
                                                // the right edge (x 1280–1290) is pushed 750 px
                                                // below screen. After it passes x 1080 it climbs 25
                                                // px per frame until it reaches its base height
                                                // shifted by the floor offset, then is marked
                                                // landed.
                                                if(block.position.X > screenWidth && block.position.X < screenWidth + 11)
                                                {
                                                    block.position.Y += 750;
                                                }
                                                else
                                                {
                                                    if(!block.landed && block.position.X < screenWidth - 200)
                                                    {
                                                        if(block.position.Y > block.origY + floorPosition.Y - 550)
                                                        {
                                                            block.position.Y -= 25;
                                                        }
                                                        else
                                                        {
                                                            block.landed = true;
                                                            block.position.Y = block.origY + floorPosition.Y - 550;
                                                        }
                                                    }
                                                }
                                            }

                                            // While blocksFall is on, objects sink 13 px per frame
                                            // once they pass x 340 on their way off the left side.
                                            if (blocksFall && block.position.X < 340 && block.position.X > -50)
                                            {
                                                block.position.Y += 13;
                                            }
                                            // On entry during inversion, y becomes 800 - y,
                                            // mirroring about y = 400. For example, a floor object
                                            // at 500 moves to 300, the raised floor position.
                                            if (invert && block.position.X > screenWidth && block.position.X < screenWidth + 11)
                                            {
                                                block.position.Y += (2 * (500 - block.position.Y)) - 200;
                                                block.inverted = true;
                                            }
                                            if (block.position.X < 500 && block.position.X > 100)
                                            {
                                                // Landing needs the player moving downward (gravity
                                                // > 0). The player is then snapped 49 px onto the
                                                // block's surface, below it when inverted.
                                                if (block.playerRect.Intersects(player.bottomRect) && player.gravity > 0)
                                                {
                                                    player.jump = false;
                                                    player.jumpTime = 0;
                                                    block.playerTouch = true;
                                                    if (invert)
                                                        player.position.Y = block.position.Y + 49;
                                                    else
                                                        player.position.Y = block.position.Y - 49;
                                                }
                                                else
                                                {
                                                    // Running off a block's edge starts a fall from zero
                                                    // speed instead of leaving the player floating.
                                                    if (block.playerTouch)
                                                    {
                                                        block.playerTouch = false;
                                                        if (!player.jump)
                                                        {
                                                            player.jump = true;
                                                            player.gravity = 0;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Side and front hits on a block are checked against
                                                        // the spike or inverted-spike pixel mask, chosen by
                                                        // whether the world is inverted, not against the
                                                        // block texture.
                                                        if ((invert && IntersectPixels(block.rectangle, invertSpikeTextureData, player.rectangle, playerTextureData)) || (!invert && IntersectPixels(block.rectangle, spikeTextureData, player.rectangle, playerTextureData)))
                                                        {
                                                            crashedF();
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        foreach (Spike spike in spikes)
                                        {
                                            spike.Update(gameTime, Window.ClientBounds);
                                            if (blocksRise)
                                            {
                                                if (spike.position.X > screenWidth && spike.position.X < screenWidth + 11)
                                                {
                                                    spike.position.Y += 750;
                                                }
                                                else
                                                {
                                                    if (!spike.landed && spike.position.X < screenWidth - 200)
                                                    {
                                                        if (spike.position.Y > spike.origY + floorPosition.Y - 550)
                                                        {
                                                            spike.position.Y -= 25;
                                                        }
                                                        else
                                                        {
                                                            spike.landed = true;
                                                            spike.position.Y = spike.origY + floorPosition.Y - 550;
                                                        }
                                                    }
                                                }
                                            }
                                            if (invert && spike.position.X > screenWidth && spike.position.X < screenWidth + 11)
                                            {
                                                spike.position.Y += (2 * (500 - spike.position.Y)) - 200;
                                                spike.inverted = true;
                                            }
                                            if (blocksFall && spike.position.X < 340 && spike.position.X > -50)
                                            {
                                                spike.position.Y += 13;
                                            }
                                            if (spike.position.X < 500 && spike.position.X > 100)
                                            {

                                                if (IntersectPixels(spike.rectangle, spikeTextureData, player.rectangle2, playerTextureData))
                                                {
                                                    if (invert)
                                                    {
                                                        // A spike overlap only kills when the player is
                                                        // within 20 px of the spike's level on its pointed
                                                        // side. This stops grazes from the flat side.
                                                        if (player.position.Y < spike.position.Y + 20)
                                                        {
                                                            crashedF();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (player.position.Y > spike.position.Y - 20)
                                                        {
                                                            crashedF();
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        foreach (Pit pit in pits)
                                        {
                                            pit.Update(gameTime, Window.ClientBounds);
                                            if (blocksRise)
                                            {
                                                if (pit.position.X > screenWidth && pit.position.X < screenWidth + 11)
                                                {
                                                    pit.position.Y += 750;
                                                }
                                                else
                                                {
                                                    if (!pit.landed && pit.position.X < screenWidth - 200)
                                                    {
                                                        if (pit.position.Y > pit.origY + floorPosition.Y - 550)
                                                        {
                                                            pit.position.Y -= 25;
                                                        }
                                                        else
                                                        {
                                                            pit.landed = true;
                                                            pit.position.Y = pit.origY + floorPosition.Y - 550;
                                                        }
                                                    }
                                                }
                                            }
                                            if (invert && pit.position.X > screenWidth && pit.position.X < screenWidth + 11)
                                            {
                                                // Pits are tiles, not symmetric shapes, so they move
                                                // up a fixed 270 px instead of being mirrored.
                                                pit.position.Y -= 270;
                                                pit.inverted = true;
                                            }

                                            if (blocksFall && pit.position.X < 340 && pit.position.X > -50)
                                            {
                                                pit.position.Y += 13;
                                            }

                                            if (pit.position.X < 500 && pit.position.X > 100)
                                            {
                                                // Pits use a plain rectangle test against the
                                                // player's bottom strip, with no pixel check.
                                                if (pit.rectangle.Intersects(player.bottomRect))
                                                {
                                                    crashedF();
                                                }
                                            }
                                        }


                                        // In trial mode a barrier scrolls at the same 10 px per
                                        // frame as the world, starting at x 17700. When it reaches
                                        // the player, the run is paused and the level-2 progress
                                        // is recorded up to that point.
                                        if (Guide.IsTrialMode)
                                        {
                                            barrierPosition.X -= 10;
                                            if (barrierPosition.X < player.position.X)
                                            {
                                                spaceRelease = false;
                                                MediaPlayer.Pause();
                                                paused = true;
                                                barrierMessage = true;
                                                if (practiceMode)
                                                {
                                                    if (imaginaryMove / 51700f > practiceProgress2)
                                                    {
                                                        practiceProgress2 = imaginaryMove / 51700f;
                                                    }
                                                }
                                                else
                                                {
                                                    if (imaginaryMove / 51700f > noFlagProgress2)
                                                    {
                                                        noFlagProgress2 = imaginaryMove / 51700f;
                                                    }
                                                }
                                            }
                                        }


                                        // Trial players get 10 flags per practice session.
                                        // Full-game players have no limit.
                                        if (!Guide.IsTrialMode || flagsLeft > 0)
                                        {
                                            if ((Keyboard.GetState().IsKeyDown(Keys.Y) || gamePadState.Buttons.Y == ButtonState.Pressed) && !songSpawn)
                                            {
                                                if (Yrelease)
                                                {
                                                    flagsLeft--;
                                                    flagNumb = flags.Count;
                                                    flags.Add(new Flag(flagTexture, player.position, flagNumb, font));
                                                    if (invert)
                                                    {
                                                        // In inverted mode the flag is moved down 45 px so
                                                        // it sits on the ceiling side of the player.
                                                        flags[flagNumb].position.Y += 45;
                                                    }
                                                    flags[flagNumb].origPosition = flags[flagNumb].position;
                                                    flags[flagNumb].origColour = flags[flagNumb].colour;
                                                    flags[flagNumb].origAlpha = flags[flagNumb].alphaValue;
                                                    flags[flagNumb].origFadeDir = flags[flagNumb].fadeDir;
                                                    flags[flagNumb].origFade = flags[flagNumb].fade;
                                                    // The flag records how far the world has scrolled,
                                                    // measured from the first spike's spawn-relative
                                                    // origin at (2000, 500). resetGame uses this to
                                                    // place other flags relative to the restored one.
                                                    flags[flagNumb].distMoved.X = -(spikes[0].position.X - 2000);
                                                    flags[flagNumb].distMoved.Y = -(spikes[0].position.Y - 500);
                                                    flags[flagNumb].invert = invert;
                                                    flags[flagNumb].inverted = invert;
                                                    flags[flagNumb].invertRecovering = invertRecovering;
                                                    flags[flagNumb].blocksFall = blocksFall;
                                                    flags[flagNumb].blocksRise = blocksRise;
                                                    Yrelease = false;

                                                    // The first flag switches the run into practice mode
                                                    // and its own music track.
                                                    if (!practiceMode)
                                                    {
                                                        practiceMode = true;
                                                        MediaPlayer.Play(practiceTrack);
                                                    }
                                                    if (noMorePractice)
                                                        noMorePractice = false;

                                                    // The snapshot appends one entry per object for this
                                                    // flag. The index must stay equal to flagNumb for
                                                    // the restore in resetGame.
                                                    foreach (Block block in blocks)
                                                    {
                                                        block.origPosition.Add(block.position);
                                                        block.origColour.Add(block.colour);
                                                        block.origAlpha.Add(block.alphaValue);
                                                        block.origFadeDir.Add(block.fadeDir);
                                                        block.origFade.Add(block.fade);
                                                        block.origPlayerTouch.Add(block.playerTouch);
                                                        block.origLanded.Add(block.landed);
                                                        block.origInverted.Add(block.inverted);
                                                    }
                                                    foreach (Spike spike in spikes)
                                                    {
                                                        spike.origPosition.Add(spike.position);
                                                        spike.origColour.Add(spike.colour);
                                                        spike.origAlpha.Add(spike.alphaValue);
                                                        spike.origFadeDir.Add(spike.fadeDir);
                                                        spike.origFade.Add(spike.fade);
                                                        spike.origLanded.Add(spike.landed);
                                                        spike.origInverted.Add(spike.inverted);
                                                    }
                                                    foreach (Pit pit in pits)
                                                    {
                                                        pit.origPosition.Add(pit.position);
                                                        pit.origColour.Add(pit.colour);
                                                        pit.origAlpha.Add(pit.alphaValue);
                                                        pit.origFadeDir.Add(pit.fadeDir);
                                                        pit.origFade.Add(pit.fade);
                                                        pit.origLanded.Add(pit.landed);
                                                        pit.origInverted.Add(pit.inverted);
                                                    }
                                                    origFloorY.Add(floorPosition.Y);
                                                    origBarrierX.Add(barrierPosition.X);
                                                    origImaginaryMove.Add(imaginaryMove);
                                                    origShowBg0.Add(showBlackRect);
                                                    origShowBg.Add(showBg);
                                                    origShowBg2.Add(showBg2);
                                                    origShowBg3.Add(showBg3);
                                                    origShowBg4.Add(showBg4);
                                                    origShowBg5.Add(showBg5);
                                                    origBg0Alpha.Add(blackRectAlpha);
                                                    origBgAlpha.Add(bgAlpha);
                                                    origBg5Alpha.Add(bg5Alpha);
                                                    origBg2Alpha.Add(bg2Alpha);
                                                    origBg3Alpha.Add(bg3Alpha);
                                                    origBg4Alpha.Add(bg4Alpha);
                                                    origBgFadeOutNumb.Add(bgFadeOutNumb);
                                                    origBgFadeInNumb.Add(bgFadeInNumb);
                                                    origFadeBg.Add(fadeBg);
                                                    player.origPosition.Add(player.position);
                                                    player.origJumpTime.Add(player.jumpTime);
                                                    player.origRotation.Add(player.rotation);
                                                    player.origJump.Add(player.jump);
                                                    player.origGravity.Add(player.gravity);
                                                }
                                            }
                                            else
                                            {
                                                Yrelease = true;
                                            }
                                        }


                                        if (practiceMode)
                                        {
                                            foreach (Flag flag in flags)
                                            {
                                                flag.Update(gameTime, Window.ClientBounds);
                                            }

                                            if (Keyboard.GetState().IsKeyDown(Keys.Back) || gamePadState.Buttons.Back == ButtonState.Pressed)
                                            {
                                                noMorePractice = true;
                                            }

                                            if (Keyboard.GetState().IsKeyDown(Keys.N) || gamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
                                            {
                                                // Bumpers step through flags one per press and
                                                // restart from the chosen one. A crash screen only
                                                // changes the selection; the reset after the
                                                // explosion restarts from it.
                                                if (flagNumb > 0 && leftBumperRelease)
                                                {
                                                    leftBumperRelease = false;
                                                    flagNumb -= 1;
                                                    resetGame();
                                                }
                                            }
                                            else
                                            {
                                                leftBumperRelease = true;
                                            }

                                            if (Keyboard.GetState().IsKeyDown(Keys.M) || gamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                                            {
                                                if (flagNumb < flags.Count - 1 && rightBumperRelease)
                                                {
                                                    rightBumperRelease = false;
                                                    flagNumb += 1;
                                                    resetGame();
                                                }
                                            }
                                            else
                                            {
                                                rightBumperRelease = true;
                                            }
                                        }

                                        if (!songSpawn)
                                        {
                                            // The finish is detected when the last spawned object,
                                            // the final staircase, scrolls past a fixed x: 10700
                                            // on level 4 and 8500 elsewhere.
                                            if(levelNumb == 4)
                                            {
                                                if(blocks[blocks.Count - 1].position.X < 10700 && !player.finished)
                                                {
                                                    player.finished = true;
                                                    celebration.Play();
                                                }
                                            }
                                            else
                                            {
                                                if (blocks[blocks.Count - 1].position.X < 8500 && !player.finished)
                                                {
                                                    player.finished = true;
                                                    celebration.Play();
                                                }
                                            }
                                            
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The end-of-run fade adds 0.005 per frame after finishing (200 frames to
                    // black) or 0.02 per frame when quitting from pause (50 frames).
                    if ((player.finished || pausedFade) && fadeColourAlpha < 1f)
                    {
                        if (pausedFade)
                        {
                            fadeColourAlpha += 0.015f;
                        }
                        fadeColourAlpha += 0.005f;
                        fadeColour = new Color(0, 0, 0) * fadeColourAlpha;
                    }
                    else if(player.finished || pausedFade)
                    {
                        if (player.finished)
                        {
                            // Finishing records 100% progress for the mode played. Medals 3, 5 and
                            // 7 are for practice clears of levels 2, 3 and 4; medals 4, 6 and 8
                            // are for clears without flags.
                            if (practiceMode)
                            {
                                if (levelNumb == 2)
                                {
                                    practiceProgress2 = 1f;
                                    if (!medal3)
                                    {
                                        medal3 = true;
                                        medalUnlock = true;
                                        tada.Play();
                                        try
                                        {
                                            if (result != null && result.IsCompleted)
                                            {
                                                device = StorageDevice.EndShowSelector(result);
                                                result = null;
                                            }
                                            if (device != null && device.IsConnected)
                                            {
                                                SaveGameData();
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                else if (levelNumb == 3)
                                {
                                    practiceProgress3 = 1f;
                                    if (!medal5)
                                    {
                                        medal5 = true;
                                        medalUnlock = true;
                                        tada.Play();
                                        try
                                        {
                                            if (result != null && result.IsCompleted)
                                            {
                                                device = StorageDevice.EndShowSelector(result);
                                                result = null;
                                            }
                                            if (device != null && device.IsConnected)
                                            {
                                                SaveGameData();
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                else
                                {
                                    practiceProgress4 = 1f;
                                    if (!medal7)
                                    {
                                        medal7 = true;
                                        medalUnlock = true;
                                        tada.Play();
                                        try
                                        {
                                            if (result != null && result.IsCompleted)
                                            {
                                                device = StorageDevice.EndShowSelector(result);
                                                result = null;
                                            }
                                            if (device != null && device.IsConnected)
                                            {
                                                SaveGameData();
                                            }
                                        }
                                        catch { }
                                    }
                                }
                            }
                            else
                            {
                                if (levelNumb == 2)
                                {
                                    noFlagProgress2 = 1f;
                                    if (!medal4)
                                    {
                                        medal4 = true;
                                        medalUnlock = true;
                                        tada.Play();
                                        try
                                        {
                                            if (result != null && result.IsCompleted)
                                            {
                                                device = StorageDevice.EndShowSelector(result);
                                                result = null;
                                            }
                                            if (device != null && device.IsConnected)
                                            {
                                                SaveGameData();
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                else if (levelNumb == 3)
                                {
                                    noFlagProgress3 = 1f;
                                    if (!medal6)
                                    {
                                        medal6 = true;
                                        medalUnlock = true;
                                        tada.Play();
                                        try
                                        {
                                            if (result != null && result.IsCompleted)
                                            {
                                                device = StorageDevice.EndShowSelector(result);
                                                result = null;
                                            }
                                            if (device != null && device.IsConnected)
                                            {
                                                SaveGameData();
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                else
                                {
                                    noFlagProgress4 = 1f;
                                    if (!medal8)
                                    {
                                        medal8 = true;
                                        medalUnlock = true;
                                        tada.Play();
                                        try
                                        {
                                            if (result != null && result.IsCompleted)
                                            {
                                                device = StorageDevice.EndShowSelector(result);
                                                result = null;
                                            }
                                            if (device != null && device.IsConnected)
                                            {
                                                SaveGameData();
                                            }
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                        // The end banner fades in at 0.02 per frame, holds, and fades out after
                        // 300 frames. The return to the menu comes at frame 400, or at once when
                        // quitting.
                        if(player.finished && finishAlpha < 1f && fadeDelay < 300)
                        {
                            finishAlpha += 0.02f;
                            finishFadeColour = new Color(255, 255, 255) * finishAlpha;
                        }else if(player.finished && fadeDelay > 300 && finishAlpha > 0)
                        {
                            finishAlpha -= 0.02f;
                            finishFadeColour = new Color(255, 255, 255) * finishAlpha;
                        }
                        MediaPlayer.Stop();
                        fadeDelay++;
                        if (fadeDelay > 400 || pausedFade
                            )
                        {
                            imaginaryMove = 0;
                            finishFadeColour = new Color(255, 255, 255) * 0;
                            finishAlpha = 0;
                            // Setting noMorePractice makes the next resetGame discard all flag
                            // snapshots.
                            noMorePractice = true;
                            floorPosition.Y = 550;
                            attempt = 1;
                            fadeDelay = 0;
                            pausedFade = false;
                            menuTransition = true;
                            menuSelection = 1;
                            spaceRelease = false;
                            player.finished = false;
                            gameState = GameState.Menu;
                            MediaPlayer.Play(menutrack);
                            MediaPlayer.IsRepeating = true;
                        }
                    }

                    break;
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();

            switch (gameState)
            {
                case GameState.Menu:
                    spriteBatch.Draw(menu, Vector2.Zero, Color.White);
                    if (showPressStart)
                    {
                        if (!Guide.IsTrialMode)
                            spriteBatch.Draw(pressStart3, new Vector2((screenWidth / 2) - (pressStart3.Width / 2), (screenHeight / 2) - 90), Color.White);
                        else
                            spriteBatch.Draw(pressStart, new Vector2((screenWidth / 2) - (pressStart.Width / 2), (screenHeight / 2) - (pressStart.Height / 2)), Color.White);
                    }
                    else
                    {

                        if (levelSelect)
                        {
                            spriteBatch.Draw(level2, new Vector2((screenWidth / 2) - (level2.Width / 2), (screenHeight / 2) - 60), Color.White);
                            spriteBatch.Draw(level3, new Vector2((screenWidth / 2) - (level3.Width / 2), (screenHeight / 2) - 20), Color.White);
                            spriteBatch.Draw(level4, new Vector2((screenWidth / 2) - (level4.Width / 2), (screenHeight / 2) + 20), Color.White);
                            if(Guide.IsTrialMode)
                            {
                                // The lock graphic is cropped to its top 425×90 unless a locked
                                // level is selected, in which case it is drawn whole.
                                if (menuSelection != 2 && menuSelection != 3)
                                    spriteBatch.Draw(levelLock, new Vector2((screenWidth / 2) - (levelLock.Width / 2), (screenHeight / 2) - 20), new Rectangle(0, 0, 425, 90), Color.White);
                                else
                                    spriteBatch.Draw(levelLock, new Vector2((screenWidth / 2) - (levelLock.Width / 2), (screenHeight / 2) - 20), Color.White);
                            }
                            spriteBatch.Draw(arrowRight, arrowRightPos, Color.White);
                            spriteBatch.Draw(arrowLeft, arrowLeftPos, Color.White);
                        }
                        else
                        {
                            if (Guide.IsTrialMode)
                            {
                                spriteBatch.Draw(startButton, new Vector2((screenWidth / 2) - (startButton.Width / 2), (screenHeight / 2) - 100), Color.White);
                                spriteBatch.Draw(medalsButton, new Vector2((screenWidth / 2) - (medalsButton.Width / 2), (screenHeight / 2) - 40), Color.White);
                                spriteBatch.Draw(statsButton, new Vector2((screenWidth / 2) - (statsButton.Width / 2), (screenHeight / 2) + 20), Color.White);
                                spriteBatch.Draw(buyButton, new Vector2((screenWidth / 2) - (buyButton.Width / 2), (screenHeight / 2) + 80), Color.White);
                                spriteBatch.Draw(exitButton, new Vector2((screenWidth / 2) - (exitButton.Width / 2), (screenHeight / 2) + 140), Color.White);
                            }
                            else
                            {
                                spriteBatch.Draw(startButton, new Vector2((screenWidth / 2) - (startButton.Width / 2), (screenHeight / 2) - 70), Color.White);
                                spriteBatch.Draw(medalsButton, new Vector2((screenWidth / 2) - (medalsButton.Width / 2), (screenHeight / 2) - 10), Color.White);
                                spriteBatch.Draw(statsButton, new Vector2((screenWidth / 2) - (statsButton.Width / 2), (screenHeight / 2) + 50), Color.White);
                                spriteBatch.Draw(exitButton, new Vector2((screenWidth / 2) - (exitButton.Width / 2), (screenHeight / 2) + 110), Color.White);
                            }

                            spriteBatch.Draw(arrowRight, arrowRightPos, Color.White);
                            spriteBatch.Draw(arrowLeft, arrowLeftPos, Color.White);
                        }
                    }
                    if (showBuyError)
                    {
                        spriteBatch.Draw(buyError, new Vector2((screenWidth / 2) - (buyError.Width / 2), (screenHeight / 4) + 50), Color.White);
                    }
                    if (showMedals)
                    {
                        spriteBatch.Draw(medals, new Vector2((screenWidth / 2) - (medals.Width / 2), (screenHeight / 4) + 50), Color.White);
                        if (!medal1)
                        {
                            spriteBatch.Draw(medalLock, new Vector2(249, 295), Color.White);
                        }
                        if(!medal2)
                        {
                            spriteBatch.Draw(medalLock, new Vector2(249, 435), Color.White);
                        }
                        if(!medal3)
                        {
                            spriteBatch.Draw(medalLock, new Vector2(443, 295), Color.White);
                        }
                        if(!medal4)
                        {
                            spriteBatch.Draw(medalLock, new Vector2(443, 435), Color.White);
                        }
                        if(!medal5)
                        {
                            spriteBatch.Draw(medalLock, new Vector2(637, 295), Color.White);
                        }
                        if(!medal6)
                        {
                            spriteBatch.Draw(medalLock, new Vector2(637, 435), Color.White);
                        }
                        if(!medal7)
                        {
                            spriteBatch.Draw(medalLock, new Vector2(833, 295), Color.White);
                        }
                        if(!medal8)
                        {
                            spriteBatch.Draw(medalLock, new Vector2(833, 435), Color.White);
                        }
                    }
                    if(showStats)
                    {
                        spriteBatch.Draw(stats, new Vector2((screenWidth / 2) - (stats.Width / 2), (screenHeight / 4) + 54), Color.White);
                        // Counts above 999999 are drawn at a smaller scale so they fit the stats
                        // panel.
                        if(player.numbJumps > 999999)
                        {
                            spriteBatch.DrawString(font, player.numbJumps.ToString(), new Vector2(417, 571), Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);
                        }
                        else
                        {
                            spriteBatch.DrawString(font, player.numbJumps.ToString(), new Vector2(417, 566), Color.White, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
                        }
                        if(totalAttempts > 999999)
                        {
                            spriteBatch.DrawString(font, totalAttempts.ToString(), new Vector2(704, 571), Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);
                        }
                        else
                        {
                            spriteBatch.DrawString(font, totalAttempts.ToString(), new Vector2(704, 566), Color.White, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
                        }
                        // Bars are cropped to progress times bar width (169 or 170 px). For
                        // example, 0.5 shows 84 px and "50%".
                        spriteBatch.Draw(progressBar, new Vector2(268, 418), new Rectangle(0, 0, (int)Math.Floor(practiceProgress2 * 169), 18), Color.White);
                        spriteBatch.DrawString(font, (Math.Floor(practiceProgress2 * 100)) + "%", new Vector2(452, 418), Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);
                        spriteBatch.Draw(progressBar, new Vector2(268, 505), new Rectangle(0, 0, (int)Math.Floor(noFlagProgress2 * 169), 18), Color.White);
                        spriteBatch.DrawString(font, (Math.Floor(noFlagProgress2 * 100)) + "%", new Vector2(452, 505), Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);
                        spriteBatch.Draw(progressBar, new Vector2(527, 418), new Rectangle(0, 0, (int)Math.Floor(practiceProgress3 * 170), 18), Color.White);
                        spriteBatch.DrawString(font, (Math.Floor(practiceProgress3 * 100)) + "%", new Vector2(712, 418), Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);
                        spriteBatch.Draw(progressBar, new Vector2(527, 505), new Rectangle(0, 0, (int)Math.Floor(noFlagProgress3 * 170), 18), Color.White);
                        spriteBatch.DrawString(font, (Math.Floor(noFlagProgress3 * 100)) + "%", new Vector2(712, 505), Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);
                        spriteBatch.Draw(progressBar, new Vector2(787, 418), new Rectangle(0, 0, (int)Math.Floor(practiceProgress4 * 170), 18), Color.White);
                        spriteBatch.DrawString(font, (Math.Floor(practiceProgress4 * 100)) + "%", new Vector2(972, 418), Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);
                        spriteBatch.Draw(progressBar, new Vector2(787, 505), new Rectangle(0, 0, (int)Math.Floor(noFlagProgress4 * 170), 18), Color.White);
                        spriteBatch.DrawString(font, (Math.Floor(noFlagProgress4 * 100)) + "%", new Vector2(972, 505), Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);
                    }
                    if (fadeColourAlpha != 0)
                    {
                        spriteBatch.Draw(background, Vector2.Zero, fadeColour);
                    }
                    break;
                case GameState.preGame:
                    if (menuTransition)
                    {
                        spriteBatch.Draw(menu, Vector2.Zero, Color.White);
                        spriteBatch.Draw(level2, new Vector2((screenWidth / 2) - (level2.Width / 2), (screenHeight / 2) - 60), Color.White);
                        spriteBatch.Draw(level3, new Vector2((screenWidth / 2) - (level3.Width / 2), (screenHeight / 2) - 20), Color.White);
                        spriteBatch.Draw(level4, new Vector2((screenWidth / 2) - (level4.Width / 2), (screenHeight / 2) + 20), Color.White);
                        if (Guide.IsTrialMode)
                        {
                            spriteBatch.Draw(levelLock, new Vector2((screenWidth / 2) - (levelLock.Width / 2), (screenHeight / 2) - 20), new Rectangle(0, 0, 425, 90), Color.White);
                        }
                        spriteBatch.Draw(arrowRight, arrowRightPos, Color.White);
                        spriteBatch.Draw(arrowLeft, arrowLeftPos, Color.White);                 
                    }
                    else
                    {
                        spriteBatch.Draw(background, Vector2.Zero, Color.White);
                        spriteBatch.Draw(floor, floorPosition, Color.White);
                        // The pre-game screen draws the player at its spawn point (400, 500), the
                        // same position resetGame uses.
                        spriteBatch.Draw(playerTexture, new Vector2(400, 500), Color.White);
                        spriteBatch.DrawString(font, "Attempt " + attempt, new Vector2((screenWidth / 2) - (font.MeasureString("Attempt:" + attempt).X / 2), 150), Color.White);

                    }

                    spriteBatch.Draw(background, Vector2.Zero, fadeColour);
                    break;
                case GameState.Game:
                    if (showBg)
                        spriteBatch.Draw(background, Vector2.Zero, new Color(255, 255, 255) * bgAlpha);
                    if (showBg2)
                        spriteBatch.Draw(background2, Vector2.Zero, new Color(255, 255, 255) * bg2Alpha);
                    if(showBg3)
                        spriteBatch.Draw(background3, Vector2.Zero, new Color(255, 255, 255) * bg3Alpha);
                    if(showBg4)
                        spriteBatch.Draw(background4, Vector2.Zero, new Color(255, 255, 255) * bg4Alpha);
                    if(showBg5)
                        spriteBatch.Draw(background5, Vector2.Zero, new Color(255, 255, 255) * bg5Alpha);
                    if(showBlackRect)
                        spriteBatch.Draw(blackRect, Vector2.Zero, new Color(255, 255, 255) * blackRectAlpha);

                    spriteBatch.Draw(floor, floorPosition, Color.White);

                    foreach (Spike spike in spikes)
                    {
                        spike.Draw(gameTime, spriteBatch);
                    }

                    foreach (Block block in blocks)
                    {
                        block.Draw(gameTime, spriteBatch);
                    }

                    foreach (Pit pit in pits)
                    {
                        pit.Draw(gameTime, spriteBatch);
                    }

                    if (Guide.IsTrialMode)
                        spriteBatch.Draw(trialBarrier, barrierPosition, Color.White);

                    if (practiceMode)
                    {
                        foreach (Flag flag in flags)
                        {
                            flag.Draw(gameTime, spriteBatch);
                        }
                        spriteBatch.Draw(practiceTexture, new Vector2((screenWidth / 2) - (practiceTexture.Width / 2), 80), Color.White);
                        if (Guide.IsTrialMode)
                            spriteBatch.DrawString(font, "Flags Left: " + flagsLeft, new Vector2((screenWidth / 2) - (font.MeasureString("Flags Left:" + flagsLeft).X / 2), 200), Color.White);
                    }

                    if (crashed)
                    {
                        foreach (Particle particle in particles)
                        {
                            // Particle alpha is on a 0–255 scale, so it is clamped and divided by
                            // 255 to get the 0–1 tint multiplier the sprite batch expects.
                            spriteBatch.Draw(this.particle, particle.position + particle.origin, null, Color.White * (MathHelper.Clamp(particle.alpha, 0, 255) / 255), particle.rotation, particle.origin, particle.scale, SpriteEffects.None, 0);
                        }
                    }
                    else
                    {
                        spriteBatch.Draw(playerTexture, player.position + player.origin, null, Color.White, player.rotation, player.origin, 1f, SpriteEffects.None, 0);
                    }

                    spriteBatch.DrawString(font, "Attempt " + attempt, new Vector2((screenWidth / 2) - (font.MeasureString("Attempt:" + attempt).X / 2), 150), Color.White);

                    if (paused)
                    {
                        spriteBatch.Draw(background, Vector2.Zero, new Color(0, 0, 0) * 0.4f);
                        spriteBatch.Draw(pausedText, new Vector2((screenWidth / 2) - (pausedText.Width / 2), (screenHeight / 2) - 80), Color.White);
                        spriteBatch.Draw(smallResumeButton, new Vector2((screenWidth / 2) - (smallResumeButton.Width / 2), (screenHeight / 2) - 10), Color.White);
                        spriteBatch.Draw(smallMenuButton, new Vector2((screenWidth / 2) - (smallMenuButton.Width / 2), (screenHeight / 2) + 30), Color.White);
                        if (Guide.IsTrialMode)
                        {
                            spriteBatch.Draw(smallBuyButton, new Vector2((screenWidth / 2) - (smallBuyButton.Width / 2), (screenHeight / 2) + 70), Color.White);
                        }
                        spriteBatch.Draw(smallArrowRight, arrowRightPos, Color.White);
                        spriteBatch.Draw(smallArrowLeft, arrowLeftPos, Color.White);
                    }
                    if (barrierMessage)
                    {
                        spriteBatch.Draw(trialMessage, new Vector2((screenWidth / 2) - (trialMessage.Width / 2), 110), Color.White);
                    }
                    if (showBuyError)
                    {
                        spriteBatch.Draw(buyError, new Vector2((screenWidth / 2) - (buyError.Width / 2), (screenHeight / 4) + 50), Color.White);
                    }
 
                    if (player.finished || pausedFade)
                    {
                        spriteBatch.Draw(background, Vector2.Zero, fadeColour);
                        if(player.finished)
                        {
                            if (practiceMode)
                                spriteBatch.Draw(practiceFinish, new Vector2((screenWidth / 2) - (practiceFinish.Width / 2), (screenHeight / 2) - 80), finishFadeColour);
                            else
                                spriteBatch.Draw(noFlagsFinish, new Vector2((screenWidth / 2) - (noFlagsFinish.Width / 2), (screenHeight / 2) - 80), finishFadeColour);
                        }
                    }
                    if(medalUnlock)
                    {
                        spriteBatch.Draw(medalUnlocked, new Vector2((screenWidth / 2) - (medalUnlocked.Width / 2), (screenHeight / 4) + 70), Color.White * medalAlpha);
                    }

                    break;
            }
            if(showNoDeviceSelected)
            {
                spriteBatch.Draw(noDevice, new Vector2((screenWidth / 2) - (noDevice.Width / 2), (screenHeight / 4) + 50), Color.White);
            }
            else
            {
                if (showDisabledProfile)
                {
                    spriteBatch.Draw(disabledNoProfile, new Vector2((screenWidth / 2) - (disabledNoProfile.Width / 2), (screenHeight / 4) + 50), Color.White);
                }
                else if(showDisabledDevice)
                {
                    spriteBatch.Draw(disabledDevice, new Vector2((screenWidth / 2) - (disabledDevice.Width / 2), (screenHeight / 4) + 50), Color.White);
                }
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
