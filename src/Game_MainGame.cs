/*
 * Runs one round of the tap-the-mole game. LoadLevel builds one MoleData per layout hole. Render
 * is called every frame and runs Process first, a state machine that goes from the summary screen
 * through a countdown into play, then to pass, fail or game-over animations and back to the
 * summary. During play a timer spawns moles through CreateNewMoleAnimation and CreateMole, and
 * AddMoleAnimation gives each mole a keyed position graph. ProcessMoles reads the current key of
 * that graph to set each mole's MoleState, then turns the frame's touches into hits and misses.
 * Tapping a hat-throwing mole starts a frenzy, run by InitialiseWave and ProcessWave, which spawns
 * bonus moles in fixed hole orders while normal spawning stops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Game_MainGame
{

    /// <summary>
    /// States of the round machine stepped by Process. States with no case in Process, such as
    /// SummaryScreen, do nothing there; Render draws the summary while in SummaryScreen. No method
    /// here assigns ExitSummaryScreen or ExitSummaryScreenSameLevel, so they can only arrive
    /// through the public State setter.
    /// </summary>
    public enum _MAINGAME
    {
        None,
        Loading,
        PreCountDown,
        CountDownTimer,
        Playing,
        Completed,
        CompletedFailedMessage,
        CompletedFailed,
        CompletedPassed,
        CompletedAnim,
        CompletedAnimFinished,
        GameOver,
        SummaryScreen,
        ExitSummaryScreen,
        ExitSummaryScreenSameLevel,
        QuitGame
    }

    /// <summary>
    /// Counters of taps on white-flag moles and on medic moles, raised in ProcessMoles when such a
    /// mole is finished off; nothing in this class resets them.
    /// </summary>
    private int m_WhiteFlagsHits = 0;
    private int m_MedicsHit = 0;

    public int WhiteFlagsHits
    {
        get { return m_WhiteFlagsHits; }
        set { m_WhiteFlagsHits = value; }
    }

    public int MedicsHit
    {
        get { return m_MedicsHit; }
        set { m_MedicsHit = value; }
    }

    /// <summary>
    /// Entry of the spawn table built in CreateMole. m_Percentage holds the running total of level
    /// percentages up to and including this mole, m_ID is its index in the level's
    /// PercentageMoleData list, and m_Name is the text matched against Game_Data.MoleList names.
    /// </summary>
    private class MolePercentageData
    {
        public float m_Percentage;
        public int m_ID;
        public string m_Name;
    
        public MolePercentageData(float _percent,int _id,string _name)
        {
            m_Percentage = _percent;
            m_ID = _id;
            m_Name = _name;
        }
    }
    /// <summary>
    /// Per-hole life cycle. A spawned mole starts GoingUp, ProcessMoles moves it through Upright
    /// and DeductTime to GoingDown as its position graph passes keys, and it ends Static, the only
    /// state a random CreateMole pick accepts. Pressed, ThrowingHat and TurnedOff come from taps,
    /// the hat throw and ForceMolesOff. Finished is set and at once replaced by Static.
    /// </summary>
    public enum MoleState
    {
        Static,
        GoingUp,
        Upright,
        GoingDown,
        ThrowingHat,
        TurnedOff,
        Finished,
        DeductTime,
        Pressed,
        Parachute,
        WhiteFlag
    }


    /// <summary>
    /// Everything one hole needs: the chosen mole definition, its state and hit points, and the
    /// sprites drawn for it. LoadLevel gives HatGraphic, FaceGraphic, MiscOverlay, StarsOverlay,
    /// SplitLeft and SplitRight the BaseGraphic as Parent. BonusOverlay and MuzzleFlash get
    /// absolute positions from the per-hole coordinate tables.
    /// </summary>
    public class MoleData
    {
        private Game_Data.Mole m_Mole = null;
        private MoleState m_State = MoleState.Static;
        /// <summary>
        /// Hole index assigned in LoadLevel from the layout order. FireGun and the bonus overlays
        /// map IDs 0 to 7 to fixed screen coordinates; any other ID leaves those at (0, 0).
        /// </summary>
        private int m_ID = -1;
        private int m_Life = 0;
        /// <summary>
        /// Set by FireGun so a gunner shoots at most once per appearance. CreateMole clears it on
        /// each spawn, and while it is set ProcessMoles skips the key-driven state updates for the
        /// mole.
        /// </summary>
        private bool m_FiredGun = false;
        /// <summary>
        /// Gates both the touch tests and the key-driven state updates in ProcessMoles. It is set
        /// on spawn and on the hat throw, and cleared when the mole is finished, forced off or
        /// reset.
        /// </summary>
        private bool m_AllowedToBeClicked = false;
        /// <summary>
        /// True when AddMoleAnimation gave this appearance a white flag. Tapping such a mole costs
        /// its points instead of giving them, and Render never lets it fire.
        /// </summary>
        private bool m_DoWehaveWhiteFlag = false;
        private Sprite m_BaseGraphic = new Sprite();
        private Sprite m_HatGraphic = new Sprite();
        private Sprite m_FaceGraphic = new Sprite();
        private Sprite m_MiscOverlay = new Sprite();
        private Sprite m_BonusOverlay = new Sprite();
        private Sprite m_StarsOverlay = new Sprite();
        private Sprite m_MuzzleFlash = new Sprite();
        private HotSpot m_Collision = null;
        /// <summary>
        /// Copied from the definition's HitPoints on spawn and lowered once for each touch that
        /// lands; at zero or below the mole is finished.
        /// </summary>
        private int m_HitPointsLeft = 0;
        /// <summary>
        /// Marks moles spawned by a frenzy wave. They don't raise LevelMoleCount, don't switch to
        /// GoingDown at the DeductTime key, and never start a hat throw.
        /// </summary>
        private bool m_BonusMole = false;
        /// <summary>
        /// Random start frame from 0 to 14, since Random.Range excludes the upper int bound, so the
        /// star animations of different holes run out of step.
        /// </summary>
        private int m_FrameCount = UnityEngine.Random.Range(0,15);
        private Sprite m_SplitLeft = new Sprite();
        private Sprite m_SplitRight = new Sprite();

        public Game_Data.Mole MolePtr
        {
            get { return m_Mole; }
            set { m_Mole = value; }
        }

        public MoleState State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public int Life
        {
            get { return m_Life; }
            set { m_Life = value; }
        }

        public bool FiredGun
        {
            get { return m_FiredGun; }
            set { m_FiredGun = value; }
        }

        public bool AllowedToBeClicked
        {
            get { return m_AllowedToBeClicked; }
            set { m_AllowedToBeClicked = value; }
        }

        public bool DoWehaveWhiteFlag
        {
            get { return m_DoWehaveWhiteFlag; }
            set { m_DoWehaveWhiteFlag = value; }
        }

        public Sprite BaseGraphic
        {
            get { return m_BaseGraphic; }
            set { m_BaseGraphic = value; }
        }

        public Sprite HatGraphic
        {
            get { return m_HatGraphic; }
            set { m_HatGraphic = value; }
        }

        public Sprite FaceGraphic
        {
            get { return m_FaceGraphic; }
            set { m_FaceGraphic = value; }
        }

        public Sprite MiscOverlay
        {
            get { return m_MiscOverlay; }
            set { m_MiscOverlay = value; }
        }

        public Sprite BonusOverlay
        {
            get { return m_BonusOverlay; }
            set { m_BonusOverlay = value; }
        }

        public Sprite StarsOverlay
        {
            get { return m_StarsOverlay; }
            set { m_StarsOverlay = value; }
        }

        public Sprite MuzzleFlash
        {
            get { return m_MuzzleFlash; }
            set { m_MuzzleFlash = value; }
        }

        public HotSpot HotSpotCollision
        {
            get { return m_Collision; }
            set { m_Collision = value; }
        }

        public int HitPointsLeft
        {
            get { return m_HitPointsLeft; }
            set { m_HitPointsLeft = value; }
        }

        public bool BonusMole
        {
            get { return m_BonusMole; }
            set { m_BonusMole = value; }
        }

        public int FrameCount
        {
            get { return m_FrameCount; }
            set { m_FrameCount = value; }
        }

        public Sprite SplitLeft
        {
            get { return m_SplitLeft; }
            set { m_SplitLeft = value; }
        }

        public Sprite SplitRight
        {
            get { return m_SplitRight; }
            set { m_SplitRight = value; }
        }
    }

    private Game_Data.LevelLayout m_LevelLayoutPtr = null;
    private GUIStyle m_pStyle = new GUIStyle();

    /// <summary>
    /// Collaborators created in Initialise; GameDetails supplies the score, lives, level, spawn
    /// timer and bars used throughout, so these are null until Initialise has run.
    /// </summary>
    private Game_Details m_pGameDetails = null;
    private Game_SceneRendering m_GameScene = null;
    private Game_Countdown m_CountDown = null;
    private Game_MoleScores m_MoleScores = null;
    private _MAINGAME m_State = _MAINGAME.None;
    private Game_Summary m_Summary = new Game_Summary();
    private Game_GunnerBar m_GunnerBar = new Game_GunnerBar();
    
    private GameObject audioSrc;
    private AudioClip gunFiringClip;
    private AudioClip missedClip;

    private AudioClip AudioClip1;
    private AudioClip AudioClip2;
    private AudioClip AudioClip3;
    private AudioClip AudioClip4;
    private AudioClip AudioClip5;
    private AudioClip AudioClip6;
    private AudioClip AudioClip7;
    private AudioClip AudioClip8;
    private AudioClip AudioClip9;
    private AudioClip AudioClip10;

    /// <summary>
    /// Pool of effect sources filled in Initialise. m_AudioID picks the source the next effect
    /// plays on, and AddAudioID advances it.
    /// </summary>
    AudioSource[] audioComp = new AudioSource[10];
    private int m_AudioID = 0;

    /// <summary>
    /// Picks which clip field PlaySound loads into; PlaySound advances it and wraps it to 0 at 5.
    /// </summary>
    private int m_AudioClipID = 0;

    /// <summary>
    /// Music sources. StartNewGame starts the in-game theme on index 0, and the frenzy changes its
    /// pitch and volume.
    /// </summary>
    AudioSource[] musicComp = new AudioSource[2];
    private AudioClip musicClip1;
    
    /// <summary>
    /// Effects volume multiplier, set to 1 or 0 by EnableSound. FireGun, HitSand and PlaySound
    /// scale by it; music volumes are set without it.
    /// </summary>
    private float m_GlobalSoundVolume = 1;

    private bool m_FirstLevelPlayed = false;
    /// <summary>
    /// Countdown in FrameTick units. Each time it runs out, ProcessMoles advances every hole's star
    /// frame and reloads the countdown to 0.04.
    /// </summary>
    private float m_StarUpdateTimer = 0;
    public bool FirstLevelPlayed
    {
        get { return m_FirstLevelPlayed; }
        set { m_FirstLevelPlayed = value; }
    }


    /// <summary>
    /// Moles hit during the current ProcessMoles call. The list is rebuilt on every call, and a
    /// mole under two touches appears in it twice.
    /// </summary>
    List<MoleData> m_MolesClicked = new List<MoleData>();
    /// <summary>
    /// Decides whether a parachute spawn is allowed and scores parachute taps.
    /// </summary>
    private Game_Parachute m_pParachuteData = new Game_Parachute();

    /// <summary>
    /// One entry per layout hole, in layout order. An index into this list is therefore also the
    /// layout Items index and the MoleData.ID.
    /// </summary>
    private List<MoleData> m_pMoles = new List<MoleData>();
    private List<Game_Data.Mole> m_MoleListPtr = null;
    /// <summary>
    /// Frenzy bookkeeping. m_MoleWaveCount is the next position in the chosen pattern (0 to 8),
    /// m_WaveMoleTimer counts down to the next wave spawn and is reloaded from m_TimeBetweenMole,
    /// m_MoleWaveID is the chosen pattern (0 to 2), and m_DisableWave stops spawning once all eight
    /// pattern entries are used.
    /// </summary>
    private int m_MoleWaveCount = 0;
    float m_TimeBetweenMole = 0.03f;
    float m_WaveMoleTimer = 0.0f;
    int m_MoleWaveID = 0;
    bool m_DisableWave = false;

    /// <summary>
    /// m_MaxWaveCount is loaded from the level's FrenzyWaves in InitialiseWave; m_WaveCount counts
    /// the finished rounds of the pattern.
    /// </summary>
    int m_MaxWaveCount = 2;
    int m_WaveCount = 0;
    /// <summary>
    /// True from the frenzy start until its end text finishes. While it is set, regular spawning
    /// stops, finishing a mole doesn't change the time or MolesClicked, and missed taps cost
    /// nothing.
    /// </summary>
    bool m_RunningWaveBonus = false;

    public bool RunningWaveBonus
    {
        get { return m_RunningWaveBonus; }
        set { m_RunningWaveBonus = value; }
    }

    /// <summary>
    /// Phases of a frenzy. StartText waits for the intro sprite's animations to end, RunningWave
    /// spawns pattern moles, EndText waits for the outro, and None follows.
    /// </summary>
    private enum _WaveState
    {
        None,
        StartText,
        RunningWave,
        EndText
    }

    private _WaveState m_WaveState = _WaveState.None;

    /// <summary>
    /// Hole orders for the three frenzy patterns. Each lists holes 0 to 7 exactly once, so every
    /// hole gets one mole per round.
    /// </summary>
    int[] m_Wave1 = new int[] {  0, 1, 2, 3, 4, 5, 6, 7 };

    int[] m_Wave2 = new int[] { 0, 2, 5, 7, 1, 6, 3, 4 };

    int[] m_Wave3 = new int[] { 0, 3, 5, 1, 4, 6, 2, 7 };

    /// <summary>
    /// Sprite for the frenzy start and end text. It is reloaded at each start and end, and its
    /// AnimCount reaching 0 moves the wave phase on.
    /// </summary>
    Sprite m_sprFrenzyStart = new Sprite();
    
    /// <summary>
    /// Only sets the effects volume; the collaborators and audio sources are created in Initialise.
    /// </summary>
    public Game_MainGame()
    {
        
        m_GlobalSoundVolume = 1;
  

    }

    public Game_Data.LevelLayout LevelLayoutPtr
    {
        get { return m_LevelLayoutPtr; }
        set { m_LevelLayoutPtr = value; }
    }


    public Game_Details GameDetails
    {
        get { return m_pGameDetails; }
    }

    public Game_SceneRendering GameSceneRendering
    {
        get { return m_GameScene;}
        
    }

    public Game_MoleScores MoleScores
    {
        get { return m_MoleScores; }
    }

    public _MAINGAME State
    {
        get { return m_State; }
        set { m_State = value; }
    }

    public Game_Summary Summary
    {
        get { return m_Summary; }
        set { m_Summary = value; }
    }

    /// <summary>
    /// Creates the round's collaborators and the audio pool. It must run before LoadLevel or
    /// StartNewGame, which use these objects. GameObject.Find returns null when the scene has no
    /// object named Audio, and the AddComponent calls then throw.
    /// </summary>
    public void Initialise()
    {
        m_pGameDetails = new Game_Details();
        m_GameScene = new Game_SceneRendering();
        m_CountDown = new Game_Countdown();
        m_MoleScores = new Game_MoleScores();
        m_MoleScores.Initialise();
        m_Summary.Initialise();
        m_GunnerBar.Initialise();

        gunFiringClip = Resources.Load("Audio/bullet_firing", typeof(AudioClip)) as AudioClip;
        missedClip = Resources.Load("Audio/ricochet", typeof(AudioClip)) as AudioClip;
        
        m_AudioID = 0;


        // Twelve AudioSource components go on the Audio object: ten for effects and two for music.
        audioSrc = GameObject.Find("Audio");
        audioComp[0] = audioSrc.AddComponent<AudioSource>();
        audioComp[1] = audioSrc.AddComponent<AudioSource>();
        audioComp[2] = audioSrc.AddComponent<AudioSource>();
        audioComp[3] = audioSrc.AddComponent<AudioSource>();
        audioComp[4] = audioSrc.AddComponent<AudioSource>();
        audioComp[5] = audioSrc.AddComponent<AudioSource>();
        audioComp[6] = audioSrc.AddComponent<AudioSource>();
        audioComp[7] = audioSrc.AddComponent<AudioSource>();
        audioComp[8] = audioSrc.AddComponent<AudioSource>();
        audioComp[9] = audioSrc.AddComponent<AudioSource>();

        musicComp[0] = audioSrc.AddComponent<AudioSource>();
        musicComp[1] = audioSrc.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Switches effects between full volume and silence. Volume is applied when a sound starts, so
    /// a source that is already playing keeps its old volume.
    /// </summary>
    public void EnableSound(bool _value)
    {
        if (_value)
        {
            m_GlobalSoundVolume = 1;
        }else
        {
            m_GlobalSoundVolume = 0;
        }
    }

    /// <summary>
    /// Clears the frenzy flag, resets the game variables and starts the in-game theme looping on
    /// music source 0 at half volume. Call it after Initialise.
    /// </summary>
    public void StartNewGame()
    {
        m_RunningWaveBonus = false;
        m_pGameDetails.SetStartGameVariables();

        musicClip1 = Resources.Load("Audio/themes/in-game", typeof(AudioClip)) as AudioClip;
        musicComp[0].clip = musicClip1;
        musicComp[0].volume = 0.5f;
        musicComp[0].Play();
        musicComp[0].loop = true;
        musicComp[0].pitch = 1;
    }

    /// <summary>
    /// Plays the shot: the gun clip on the current pool source, then the cannon clip through
    /// PlaySound on the next source. It then fades the mole's muzzle flash in to 0.5 by 75 and out
    /// again by 350. Setting FiredGun stops Render from firing this mole again in the same
    /// appearance.
    /// </summary>
    public void FireGun(MoleData _mole)
    {
        audioComp[m_AudioID].clip = gunFiringClip;
        audioComp[m_AudioID].volume = 0.85f * m_GlobalSoundVolume;
        audioComp[m_AudioID].Play();
        audioComp[m_AudioID].loop = false;
        AddAudioID();

        Game.m_pInstance.MainGame.PlaySound("Audio/cannon", 1);

        // Clears any earlier flash animation before the new fade is added.
        _mole.MuzzleFlash.DeleteAnims();
        Vector2 pos = new Vector2(0, 0);
        // Flash positions per hole ID are fixed screen coordinates; for example, ID 3 puts the
        // flash at (358, 499).
        if (_mole.ID == 0)
        {
            pos.x = 178;
            pos.y  = 648;
        }

        if (_mole.ID == 1)
        {
            pos.x = 511;
            pos.y = 644;
        }

        if (_mole.ID == 2)
        {
            pos.x = 856;
            pos.y = 646;
        }

        if (_mole.ID == 3)
        {
            pos.x = 358;
            pos.y = 499;
        }

        if (_mole.ID == 4)
        {
            pos.x = 671;
            pos.y = 502;
        }

        if (_mole.ID == 5)
        {
            pos.x = 229;
            pos.y = 403;
        }

        if (_mole.ID == 6)
        {
            pos.x = 514;
            pos.y = 400;
        }

        if (_mole.ID == 7)
        {
            pos.x = 806;
            pos.y = 390;
        }

        Graph.CLinear graph = new Graph.CLinear();
        graph.Add(new Vector4(0, 0, 0, 0), 0);
        graph.Add(new Vector4(0.5f, 0, 0, 0), 75);
        graph.Add(new Vector4(0, 0, 0, 0), 350);
        graph.DeleteWhenFinished = true;
        graph.Loopable = false;
        _mole.MuzzleFlash.Position = pos;
        _mole.MuzzleFlash.Add(enums._TRANSFORM.Fade,graph);
        _mole.FiredGun = true;
    }

       

     /// <summary>
     /// Ricochet for a tap that hit no mole, played at 0.4 times the effects volume.
     /// </summary>
     public void HitSand()
     {
         audioComp[m_AudioID].clip = missedClip;
         audioComp[m_AudioID].volume = 0.4f * m_GlobalSoundVolume;
         audioComp[m_AudioID].Play();
         audioComp[m_AudioID].loop = false;
         AddAudioID();
         
     }
    
    /// <summary>
    /// _id indexes musicComp here and in MusicSpeed and MusicVolume, so only 0 and 1 are valid.
    /// </summary>
    public void MusicStop(int _id)
    {
        musicComp[_id].Stop();
    }

    public void MusicSpeed(int _id,float _value)
    {
        musicComp[_id].pitch = _value;
    }

    public void MusicVolume(int _id,float _value)
    {
        musicComp[_id].volume = _value;
    }
    /// <summary>
    /// Loads _resource with Resources.Load on every call, puts it on the current pool source at
    /// _volume times the effects volume and plays it once. It then advances both the clip slot and
    /// the source index.
    /// </summary>
    public void PlaySound(string _resource,float _volume)
    {
        if (m_AudioClipID == 0)
        {
            AudioClip1 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
            audioComp[m_AudioID].clip = AudioClip1; 
        }

        if (m_AudioClipID == 1)
        {
            AudioClip2 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
            audioComp[m_AudioID].clip = AudioClip2;
        }

        if (m_AudioClipID == 2)
        {
            AudioClip3 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
            audioComp[m_AudioID].clip = AudioClip3;
        }

        if (m_AudioClipID == 3)
        {
            AudioClip4 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
            audioComp[m_AudioID].clip = AudioClip4;
        }

        if (m_AudioClipID == 4)
        {
            AudioClip5 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
            audioComp[m_AudioID].clip = AudioClip5;
        }

        if (m_AudioClipID == 5)
        {
            AudioClip6 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
            audioComp[m_AudioID].clip = AudioClip6;
        }

        if (m_AudioClipID == 6)
        {
            AudioClip7 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
            audioComp[m_AudioID].clip = AudioClip7;
        }

        if (m_AudioClipID == 7)
        {
            AudioClip8 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
            audioComp[m_AudioID].clip = AudioClip8;
        }

        if (m_AudioClipID == 8)
        {
            AudioClip9 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
            audioComp[m_AudioID].clip = AudioClip9;
        }

        if (m_AudioClipID == 0)
        {
            AudioClip10 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
            audioComp[m_AudioID].clip = AudioClip10;
        }
        
        // Volume is set before Play. Loop is cleared right after Play, and the clip plays once.
        audioComp[m_AudioID].volume = _volume * m_GlobalSoundVolume;
        audioComp[m_AudioID].Play();
        audioComp[m_AudioID].loop = false;

        // Wraps the clip slot back to 0 after slot 4.
        m_AudioClipID++;
        if (m_AudioClipID >= 5)
        {
            m_AudioClipID = 0;
        }

        AddAudioID();
    }

    /// <summary>
    /// Advances the pool index and wraps it from 4 to 0, so effects rotate through sources 0 to 4.
    /// Starting a sixth effect while the first is still playing reuses that source and restarts it
    /// with the new clip.
    /// </summary>
    private void AddAudioID()
    {
        m_AudioID++;
        if ( m_AudioID >= 5)
        {
            m_AudioID = 0;
        }
    }
   
    /// <summary>
    /// Builds the hole list from layout 0, dressing every hole as mole definition 0, and registers
    /// each hole's sprites with the scene stage named by its layout item. It then initialises the
    /// scene, details and countdown, switches the game to its MainGame state and opens the summary
    /// screen. Play only begins once the state moves on to an Exit state. Requires Initialise
    /// first.
    /// </summary>
    public void LoadLevel()
    {
        m_State = _MAINGAME.Loading;

        // The per-level mole counter starts at zero and is raised by each normal spawn.
        GameDetails.LevelMoleCount = 0;

        Game_Data game_data = Game.m_pInstance.GameData;

        LevelLayoutPtr = game_data.LevelLayoutID(0);
        MoleListPtr = game_data.MoleList;

        Game_Data.Mole base_mole = MoleListPtr[0];

        Vector2 offset = new Vector2();

        int iteration = 0;

        // The hole list is rebuilt from scratch, so IDs restart at 0 in layout order.
        m_pMoles.Clear();

        foreach (Game_Data.LayoutItem item in LevelLayoutPtr.Items)
        {
            MoleData newmole = new MoleData();
            newmole.ID = iteration;
            iteration++;

            // The pouch graphic is anchored bottom-centre at the layout position, so the item
            // position marks where the mole's base sits.
            newmole.BaseGraphic.Load(base_mole.Resource.Pouch.Graphic, item.Position, enums._ORIGIN.BottomCenter);
            newmole.BaseGraphic.Scale = (float)item.Scale;

            newmole.HatGraphic.Visible = true;
            newmole.FaceGraphic.Visible = true;

            // Hat and face offsets are scaled in y only, by the hole scale; for example, an offset
            // of (10, -200) at scale 0.5 becomes (10, -100).
            offset = base_mole.Resource.Hat.Offset;
            offset.y *= (float)item.Scale;
            newmole.HatGraphic.Load(base_mole.Resource.Hat.Graphic, offset, enums._ORIGIN.Center);
            newmole.HatGraphic.Scale = (float)item.Scale;
            newmole.HatGraphic.Parent = newmole.BaseGraphic;

            offset = base_mole.Resource.FaceNormal.Offset;
            offset.y *= (float)item.Scale;
            newmole.FaceGraphic.Load(base_mole.Resource.FaceNormal.Graphic, offset, enums._ORIGIN.Center);
            newmole.FaceGraphic.Scale = (float)item.Scale;
            newmole.FaceGraphic.Parent = newmole.BaseGraphic;

            // The split halves are loaded for every hole. AddMoleAnimation hides them on each
            // spawn, and the hit handling shows them for a split mole.
            newmole.SplitLeft.Load("Textures/moles/bullybeef_left", new Vector2(0, 0), enums._ORIGIN.Center);
            newmole.SplitLeft.Scale = (float)item.Scale;
            newmole.SplitRight.Load("Textures/moles/bullybeef_right", new Vector2(0, 0), enums._ORIGIN.Center);
            newmole.SplitRight.Scale = (float)item.Scale;
 
            // The muzzle flash is set to alpha 0 below and only shows while FireGun's fade runs.
            newmole.MuzzleFlash.Load("Textures/muzzleFlash", new Vector2(0, -64), enums._ORIGIN.Center);
            newmole.MuzzleFlash.Scale = (float)item.Scale;

           

            // Every hole starts as definition 0 until CreateMole assigns the mole that actually
            // spawns.
            newmole.MolePtr = game_data.MoleList[0];
            

            // With no animations left on the base sprite, FreeMoleAnims counts every hole as free
            // after loading.
            newmole.BaseGraphic.DeleteAnims();
            newmole.HatGraphic.DeleteAnims();
            newmole.FaceGraphic.DeleteAnims();
            newmole.SplitLeft.DeleteAnims();
            newmole.SplitRight.DeleteAnims();
            newmole.MuzzleFlash.DeleteAnims();

            newmole.MiscOverlay.Parent = newmole.BaseGraphic;
            newmole.StarsOverlay.Parent = newmole.BaseGraphic;
            newmole.SplitLeft.Parent = newmole.BaseGraphic;
            newmole.SplitRight.Parent = newmole.BaseGraphic;
            newmole.MuzzleFlash.Alpha = 0;

            newmole.HotSpotCollision = new HotSpot();
            
            // The tap area is 200 wide and 380 tall at scale 1, centred on the hole in x, with its
            // top 680 times the scale, minus 10, above the hole position. For example, a hole at
            // (500, 600) with scale 0.5 gets x from 450 to 550 and y from 270 to 460.
            newmole.HotSpotCollision.AddArea(new Rect(item.Position.x - (100 * (float)item.Scale), item.Position.y - (680 * (float)item.Scale) + 10, 200 * (float)item.Scale, 380 * (float)item.Scale));

            m_pMoles.Add(newmole);

            // Stage names are matched as case-insensitive substrings. An item whose stage contains
            // none of front, mid or back is added to no stage, and one containing two of them is
            // added to both.
            if (item.Stage.IndexOf("front", StringComparison.OrdinalIgnoreCase) > -1)
            {
                m_GameScene.AddToFrontStage(newmole.SplitLeft);
                m_GameScene.AddToFrontStage(newmole.SplitRight);
                m_GameScene.AddToFrontStage(newmole.BaseGraphic);
                m_GameScene.AddToFrontStage(newmole.FaceGraphic);
                m_GameScene.AddToFrontStage(newmole.HatGraphic);
                m_GameScene.AddToFrontStage(newmole.MiscOverlay);
                m_GameScene.AddToFrontStage(newmole.BonusOverlay);
                m_GameScene.AddToFrontStage(newmole.StarsOverlay);
                m_GameScene.AddToFrontStage(newmole.MuzzleFlash);
            }

            if (item.Stage.IndexOf("Mid", StringComparison.OrdinalIgnoreCase) > -1)
            {
                m_GameScene.AddToMidStage(newmole.SplitLeft);
                m_GameScene.AddToMidStage(newmole.SplitRight);
                m_GameScene.AddToMidStage(newmole.BaseGraphic);
                m_GameScene.AddToMidStage(newmole.FaceGraphic);
                m_GameScene.AddToMidStage(newmole.HatGraphic);
                m_GameScene.AddToMidStage(newmole.MiscOverlay);
                m_GameScene.AddToMidStage(newmole.BonusOverlay);
                m_GameScene.AddToMidStage(newmole.StarsOverlay);
                m_GameScene.AddToMidStage(newmole.MuzzleFlash);
            }

            if (item.Stage.IndexOf("back", StringComparison.OrdinalIgnoreCase) > -1)
            {
                m_GameScene.AddToBackStage(newmole.SplitLeft);
                m_GameScene.AddToBackStage(newmole.SplitRight);
                m_GameScene.AddToBackStage(newmole.BaseGraphic);
                m_GameScene.AddToBackStage(newmole.FaceGraphic);
                m_GameScene.AddToBackStage(newmole.HatGraphic);
                m_GameScene.AddToBackStage(newmole.MiscOverlay);
                m_GameScene.AddToBackStage(newmole.BonusOverlay);
                m_GameScene.AddToBackStage(newmole.StarsOverlay);
                m_GameScene.AddToBackStage(newmole.MuzzleFlash);
            }
        }
        m_GameScene.Initialise(game_data);
        
        m_GameScene.AddHoleFronts();

        m_pGameDetails.Initialise(game_data);
        m_CountDown.Initialise();
        m_pStyle.fontSize = 20;

        Game.m_pInstance.State = Game._STATE.MainGame;

        // The first summary is told whether FirstLevelPlayed is set. Process has no case for
        // SummaryScreen, so nothing advances until State is changed.
        m_Summary.Start(false,FirstLevelPlayed);
        m_State = _MAINGAME.SummaryScreen;
        

    }

    /// <summary>
    /// One step of the round state machine, run by Render every frame. While the pause menu is up
    /// it zeroes the game's FrameTick, so every timer here that subtracts FrameTick stands still.
    /// </summary>
    public void Process()
    {
        if (m_pGameDetails != null)
        {
            if (m_pGameDetails.PlayPauseMenu.IsPaused)
            {
                Game.m_pInstance.FrameTick = 0;
                
            }
        }
        switch( m_State)
        {
            
            case _MAINGAME.Loading:
                {
                    
                } break;

            // Runs once per level start: starts the countdown, calls PreStart, clears LevelStarted
            // and moves straight on to CountDownTimer.
            case _MAINGAME.PreCountDown:
                {
                    m_CountDown.Start();
                    m_pGameDetails.PreStart();
                   
                    
                    m_State = _MAINGAME.CountDownTimer;

                    m_pGameDetails.LevelStarted = false;
                } break;


            case _MAINGAME.CountDownTimer:
                {
                    // Waits for the countdown. The LevelStarted test keeps Start from being called
                    // when the level is already running.
                    if (m_CountDown.HaveWeFinished && !m_pGameDetails.LevelStarted )
                    {
                        m_pGameDetails.Start();
                        m_State = _MAINGAME.Playing;
                    }
                } break;
            



            case _MAINGAME.Playing:
                {
                    // Spawn timer: it counts down by FrameTick and, when it reaches zero outside a
                    // frenzy, spawns a batch and reloads from the level's StartTimeBetweenMoles.
                    // Finishing off a mole sets it to 0, so the next batch comes on the following
                    // tick.
                    if (m_pGameDetails.LevelStarted)
                    {
                        m_pGameDetails.TimerTillNextMole = m_pGameDetails.TimerTillNextMole - Game.m_pInstance.FrameTick;
                        if (m_pGameDetails.TimerTillNextMole <= 0 && !RunningWaveBonus)
                        {
                            CreateNewMoleAnimation();
                            m_pGameDetails.TimerTillNextMole = m_pGameDetails.GameData.LevelDataID(m_pGameDetails.Level).Timings.StartTimeBetweenMoles.Value;
                        }

                        // During a frenzy the wave logic does the spawning instead.
                        if (RunningWaveBonus)
                        {
                            ProcessWave();
                        }


                        ProcessMoles();

                        if (m_pGameDetails != null)
                        {
                            m_pGameDetails.ProcessClassInputs();
                        }

                        if (m_MoleScores != null)
                        {
                            m_MoleScores.Render();
                        }
                        // Touches are cleared after one pass, so each touch is handled in one
                        // frame only.
                        ClearTouches();
                    }

                    // The level-over check runs whether or not the level has started.
                    if (m_pGameDetails.IsLevelOver)
                    {
                        m_State = _MAINGAME.Completed;
                    }

                } break;

            // Retracts every mole, then branches. A pass plays the completed animation. A fail
            // costs a life and starts the summary at once, then plays the failed animation if
            // lives remain, or the game-over animation when none do. Completed itself lasts a
            // single tick.
            case _MAINGAME.Completed:
                {
                    ForceMolesOff(true);
                    if (m_pGameDetails.LevelCompleted)
                    {
                        m_pGameDetails.StartCompletedAnim();
                        m_State = _MAINGAME.CompletedPassed;
                        
                    }else
                    {
                        ForceMolesOff(true);
                        

                        GameDetails.Lives--;
                        
                        m_pGameDetails.UpdateLives();
                       
                        m_Summary.Start(true,false);
                       
                        if (GameDetails.Lives > 0)
                        {
                            m_pGameDetails.StartFailedAnim();
                            m_State = _MAINGAME.CompletedFailedMessage;
                        }
                        else
                        {
                            m_pGameDetails.StartGameOverAnim();
                            m_State = _MAINGAME.CompletedFailed;
                        }
                    }
                } break;

            case _MAINGAME.CompletedFailedMessage:
                {
                    if (m_pGameDetails.LevelFailedCompleted)
                    {
                        m_State = _MAINGAME.SummaryScreen;
                        
                    }
                } break;

            case _MAINGAME.CompletedPassed:
                {
                    if (m_pGameDetails.LevelAnimCompleted)
                    {
                        m_Summary.Start(false,false);
                        m_State = _MAINGAME.SummaryScreen;
                    }
                } break;

            case _MAINGAME.ExitSummaryScreen:
                {
                    // The level only advances when the score is not zero. Either way, Restart
                    // sends the machine back to PreCountDown and ResetMoleUV stops every mole.
                    if (Game.m_pInstance.MainGame.GameDetails.Score != 0)
                    {
                        m_pGameDetails.Level++;
                        m_pGameDetails.UpdateLevel();
                    }
                    Restart();
                    ResetMoleUV();
                } break;

            // Replays the current level without changing Level.
            case _MAINGAME.ExitSummaryScreenSameLevel:
                {
                    m_pGameDetails.UpdateLevel();
                    Restart();
                    ResetMoleUV();
                } break;

            // Waits for the game-over animation, then reopens the summary in its failed form.
            case _MAINGAME.CompletedFailed:
                {
                    if( m_pGameDetails.GameOverAnimCompleted)
                    {
                        ResetMoleUV();
                        m_Summary.Start(true,false);
                        m_State = _MAINGAME.SummaryScreen;
                        
                    }
                } break;

            case _MAINGAME.GameOver:
                {
                } break;
        }
    }

    public void RemoveMolesFromLevel()
    {
        m_GameScene.RemoveFromStage(null);
    }

    /// <summary>
    /// Sends the machine to PreCountDown, which starts the countdown on the next Process call.
    /// </summary>
    public void Restart()
    {
        m_State = _MAINGAME.PreCountDown;
    }
    /// <summary>
    /// Per-frame entry point. It runs Process first, so drawing shows the state after this frame's
    /// logic. It then draws the scene and HUD, checks each upright gunner against its firing time,
    /// and draws the countdown, frenzy text and summary when they apply.
    /// </summary>
    public void Render()
    {
        Process();

        if (m_GameScene != null)
        {
            m_GameScene.Render();
        }

        if (m_pGameDetails != null)
        {
            m_pGameDetails.Render();
            
            foreach (MoleData molePtr in m_pMoles)
            {
                if (molePtr.State == MoleState.Upright)
                {
                    if (!molePtr.FiredGun)
                    {
                        // Name tests are case-insensitive substrings, so any mole whose name
                        // contains gunner takes this path.
                        if (molePtr.MolePtr.Name.IndexOf("gunner", StringComparison.OrdinalIgnoreCase) != -1 || molePtr.MolePtr.Name.IndexOf("gunnerheavy", StringComparison.OrdinalIgnoreCase) != -1)
                        {
                            Baseitem.TransformItem Trans = molePtr.BaseGraphic.GetAnimType(enums._TRANSFORM.Position);
                            Graph.CLinear AnimData = Trans.m_Transform;
                            Vector2 pos = molePtr.BaseGraphic.Position;
                            // The gunner bar sits 650 times the mole scale from the base position,
                            // in the negative y direction that the rising animations use.
                            pos.y -= 650 * molePtr.BaseGraphic.Scale;
                            // Fires once the position graph is within 600 of its MaxTime; for
                            // example, a MaxTime of 2600 fires at 2400. A white-flag gunner never
                            // fires, and FiredGun keeps a gunner that has fired from firing again.
                            if (AnimData.TimeThroughAnim >= AnimData.MaxTime - 600)
                            {
                                if (!molePtr.DoWehaveWhiteFlag)
                                {
                                    Game.m_pInstance.MainGame.FireGun(molePtr);
                                    // The red screen flash fades to 0.5 by 100, holds until 600
                                    // and is gone at 1000.
                                    m_pGameDetails.RedHitGraphic.DeleteAnims();
                                    Graph.CLinear graph = new Graph.CLinear();
                                    graph.Add(new Vector4(0, 0, 0, 0), 0);
                                    graph.Add(new Vector4(0.5f, 0, 0, 0), 100);
                                    graph.Add(new Vector4(0.5f, 0, 0, 0), 600);
                                    graph.Add(new Vector4(0.0f, 0, 0, 0), 1000);
                                    graph.Loopable = false;
                                    graph.DeleteWhenFinished = true;
                                    m_pGameDetails.RedHitGraphic.Add(enums._TRANSFORM.Fade, graph);

                                    // The shot costs a life and sends the gunner to GoingDown.
                                    // When its graph passes MaxTime, ProcessMoles passes it to
                                    // DeductTime.
                                    Game.m_pInstance.MainGame.GameDetails.Lives--;
                                    Game.m_pInstance.MainGame.GameDetails.UpdateLives();
                                    Game.m_pInstance.MainGame.GameSceneRendering.InitFingerParticleSystem(molePtr.ID, 0);
                                    molePtr.State = MoleState.GoingDown;
                                }
                            }

                            // The bar shows progress toward the firing time, for unflagged gunners
                            // only.
                            if (!molePtr.DoWehaveWhiteFlag)
                            {
                                m_GunnerBar.Render((float)AnimData.TimeThroughAnim, (float)AnimData.MaxTime - 600, pos);
                            }
                        }
                    }
                }
            }
        }

        // The countdown keeps drawing until it reports that it has finished.
        if (!m_CountDown.HaveWeFinished)
        {
            m_CountDown.Render();
        }

        if (RunningWaveBonus)
        {
            RenderWave();
        }

        if (m_State == _MAINGAME.SummaryScreen)
        {
            m_Summary.Render();
        }
    }

    /// <summary>
    /// Pops a label over a hole. It sits 30 up from _position, fades in to 0.5 by 100, holds until
    /// 600 and is gone by 800, while it grows from 1.15 to 1.25 times the mole's scale. Both graphs
    /// delete themselves when done.
    /// </summary>
    public void InitBonusOverlay(MoleData _mole, Vector2 _position, string _resource, int _type)
    {
        _position.y -= 30;

        _mole.BonusOverlay.Load(_resource, _position, enums._ORIGIN.Center);
        _mole.BonusOverlay.Visible = true;
        _mole.BonusOverlay.Scale = _mole.BaseGraphic.Scale;
        _mole.BonusOverlay.DeleteAnims();

        Graph.CLinear graph = new Graph.CLinear();
        graph.Add(new Vector4(0, 0, 0, 0), 0);
        graph.Add(new Vector4(0.5f, 0, 0, 0), 100);
        graph.Add(new Vector4(0.5f, 0, 0, 0), 600);
        graph.Add(new Vector4(0.0f, 0, 0, 0), 800);
        graph.DeleteWhenFinished = true;
        graph.Loopable = false;
        _mole.BonusOverlay.Add(enums._TRANSFORM.Fade, graph);

        Graph.CLinear graph2 = new Graph.CLinear();
        graph2.Add(new Vector4(1.15f * _mole.BaseGraphic.Scale, 0, 0, 0), 0);
        graph2.Add(new Vector4(1.25f * _mole.BaseGraphic.Scale, 0, 0, 0), 800);
        graph2.DeleteWhenFinished = true;
        graph2.Loopable = false;
        _mole.BonusOverlay.Add(enums._TRANSFORM.Scale, graph2);
    }

    /// <summary>
    /// Swaps the hole's base sprite to the chosen mole and gives it a position graph shaped by the
    /// mole's name, tested in the order parachute, bullybeef, gunner, then everything else.
    /// _displayvalue is the definition's DisplayTime times 1000, and _multiplier is the level's
    /// stay-time factor. ProcessMoles reads the graph's key index, so the four-key rise, hold and
    /// fall of the last two branches decides when a mole counts as upright and when as leaving.
    /// </summary>
    public void AddMoleAnimation(MoleData _mole, int _rndmole, float _displayvalue,float _multiplier)
    {
        Game_Data game_data = Game.m_pInstance.GameData;

        // The graphs start from the base sprite's current transform offset, which CreateMole has
        // just set to (0, 0).
        Vector3 pos = _mole.BaseGraphic.m_TransformOffset;

        _mole.BaseGraphic.DeleteAnims();
        _mole.BaseGraphic.Load(game_data.MoleList[_rndmole].Resource.Pouch.Graphic);
        _mole.BaseGraphic.Origin = enums._ORIGIN.BottomCenter;
        _mole.MiscOverlay.Visible = false;
        _mole.DoWehaveWhiteFlag = false;
        _mole.SplitLeft.Visible = false;
        _mole.SplitRight.Visible = false;
        
       

        _mole.BaseGraphic.Visible = true;
        
        _mole.MiscOverlay.DeleteAnims();
        // Parachute: falls from 1000 times the scale above to y 0 over the plain display value,
        // with no multiplier, while swinging between 10 and -10 degrees until 5500. Its graphs
        // remain after they finish.
        if (game_data.MoleList[_rndmole].Name.IndexOf("parachute", StringComparison.OrdinalIgnoreCase) != -1)
        {
            Game.m_pInstance.MainGame.PlaySound("Audio/propPlane_parachute", 1);

            Graph.CLinear posbass = new Graph.CLinear();
            posbass.Add(new Vector4(pos.x, pos.y - (1000 * _mole.BaseGraphic.Scale), 0, 0), 0);
            posbass.Add(new Vector4(pos.x, 0, 0, 0), _displayvalue);
            posbass.DeleteWhenFinished = false;
            posbass.Loopable = false;

            Graph.CLinear rotation = new Graph.CLinear();
            rotation.Add(new Vector4(0, 0, 0, 0), 0);
            rotation.Add(new Vector4(8, 0, 0, 0), 250);
            rotation.Add(new Vector4(10, 0, 0, 0), 500);
            rotation.Add(new Vector4(8, 0, 0, 0), 750);
            rotation.Add(new Vector4(-8, 0, 0, 0), 1250);
            rotation.Add(new Vector4(-10, 0, 0, 0), 1500);
            rotation.Add(new Vector4(-8, 0, 0, 0), 1750);

            rotation.Add(new Vector4(8, 0, 0, 0), 2250);
            rotation.Add(new Vector4(10, 0, 0, 0), 2500);
            rotation.Add(new Vector4(8, 0, 0, 0), 2750);
            rotation.Add(new Vector4(-8, 0, 0, 0), 3250);
            rotation.Add(new Vector4(-10, 0, 0, 0), 3500);
            rotation.Add(new Vector4(-8, 0, 0, 0), 3750);

            rotation.Add(new Vector4(8, 0, 0, 0), 4250);
            rotation.Add(new Vector4(10, 0, 0, 0), 4500);
            rotation.Add(new Vector4(8, 0, 0, 0), 4750);
            rotation.Add(new Vector4(-8, 0, 0, 0), 5250);
            rotation.Add(new Vector4(-10, 0, 0, 0), 5500);

            rotation.DeleteWhenFinished = false;
            rotation.Loopable = false;

            _mole.BaseGraphic.Add(enums._TRANSFORM.Position, posbass);
            _mole.BaseGraphic.Add(enums._TRANSFORM.Rotation, rotation);




        }

        else if (game_data.MoleList[_rndmole].Name.IndexOf("bullybeef", StringComparison.OrdinalIgnoreCase) != -1)
        {
            // Bullybeef uses three quarters of the display value, times the multiplier. For
            // example, 2000 with multiplier 1 gives 1500: it rises from -100 to -600 times the
            // scale by 645, peaks at -630 times the scale at 750, is back at -600 times the scale
            // by 855 and at -100 by 1500. Meanwhile it and both split halves turn to -180 degrees.
            _displayvalue *= 0.75f;

            Graph.CLinear posbass = new Graph.CLinear();
            posbass.Add(new Vector4(pos.x, -100, 0, 0), 0);
            posbass.Add(new Vector4(pos.x, -600 * _mole.BaseGraphic.Scale, 0, 0), (float)(_displayvalue * 0.43) * _multiplier);
            posbass.Add(new Vector4(pos.x, -630 * _mole.BaseGraphic.Scale, 0, 0), (float)(_displayvalue * 0.50) * _multiplier);
            posbass.Add(new Vector4(pos.x, -600 * _mole.BaseGraphic.Scale, 0, 0), (float)(_displayvalue * 0.57) * _multiplier);
            posbass.Add(new Vector4(pos.x, -100, 0, 0), _displayvalue * _multiplier);
            posbass.DeleteWhenFinished = false;
            posbass.Loopable = false;

            Graph.CLinear rotation = new Graph.CLinear();
            rotation.Add(new Vector4(0, 0, 0, 0), 0);
            rotation.Add(new Vector4(-180, 0, 0, 0), _displayvalue * _multiplier);
            rotation.DeleteWhenFinished = false;
            rotation.Loopable = false;

            Graph.CLinear rotation2 = new Graph.CLinear();
            rotation2.Add(new Vector4(0, 0, 0, 0), 0);
            rotation2.Add(new Vector4(-180, 0, 0, 0), _displayvalue * _multiplier);
            rotation2.DeleteWhenFinished = false;
            rotation2.Loopable = false;

            Graph.CLinear rotation3 = new Graph.CLinear();
            rotation3.Add(new Vector4(0, 0, 0, 0), 0);
            rotation3.Add(new Vector4(-180, 0, 0, 0), _displayvalue * _multiplier);
            rotation3.DeleteWhenFinished = false;
            rotation3.Loopable = false;

            _mole.BaseGraphic.Add(enums._TRANSFORM.Position, posbass);
            _mole.BaseGraphic.Add(enums._TRANSFORM.Rotation, rotation);
            _mole.SplitLeft.Add(enums._TRANSFORM.Rotation,rotation2);
            _mole.SplitRight.Add(enums._TRANSFORM.Rotation, rotation3);

            // Centre origin here, where other moles use bottom-centre, so the spin uses the sprite
            // centre.
            _mole.BaseGraphic.Origin = enums._ORIGIN.Center;
            _mole.SplitLeft.Origin = enums._ORIGIN.Center;
            _mole.SplitRight.Origin= enums._ORIGIN.Center;  
        }


        else if (game_data.MoleList[_rndmole].Name.IndexOf("gunner", StringComparison.OrdinalIgnoreCase) != -1)
        {
            // Gunner: rises 350 times the scale by 400, holds until displayvalue times multiplier
            // plus 200, and is down by plus 600. For example, 2000 and 1 give keys at 0, 400, 2200
            // and 2600, and Render fires 600 before the graph's MaxTime.
            Graph.CLinear pos1 = new Graph.CLinear();
            pos1.Add(new Vector4(pos.x, pos.y, 0, 0), 0);
            pos1.Add(new Vector4(pos.x, pos.y - (350 * _mole.BaseGraphic.Scale), 0, 0), 400);
            pos1.Add(new Vector4(pos.x, pos.y - (350 * _mole.BaseGraphic.Scale), 0, 0), _displayvalue * _multiplier + 200);
            pos1.Add(new Vector4(pos.x, pos.y, 0, 0), _displayvalue * _multiplier + 600);
            pos1.DeleteWhenFinished = false;
            pos1.Loopable = false;

            _mole.BaseGraphic.Add(enums._TRANSFORM.Position, pos1);



        }

        else
        {
            // Same rise and hold, but the fall starts 400 before displayvalue times multiplier and
            // ends at it; for example, 2000 gives keys at 0, 400, 1600 and 2000. The keys stay in
            // time order only while that product is at least 800.
            Graph.CLinear pos1 = new Graph.CLinear();
            pos1.Add(new Vector4(pos.x, pos.y, 0, 0), 0);
            pos1.Add(new Vector4(pos.x, pos.y - (350 * _mole.BaseGraphic.Scale), 0, 0), 400);
            pos1.Add(new Vector4(pos.x, pos.y - (350 * _mole.BaseGraphic.Scale), 0, 0), _displayvalue * _multiplier - 400);
            pos1.Add(new Vector4(pos.x, pos.y, 0, 0), _displayvalue * _multiplier);
            pos1.DeleteWhenFinished = false;
            pos1.Loopable = false;

            _mole.BaseGraphic.Add(enums._TRANSFORM.Position, pos1);

            // ADD white flag


            int level = Game.m_pInstance.MainGame.GameDetails.Level;
            Game_Data.LevelData levelptr = Game.m_pInstance.MainGame.GameDetails.GameData.LevelDataID(level);

            // Outside a frenzy, non-medic moles may carry a white flag and medics get a
            // stethoscope overlay; during a frenzy neither is added.
            if (!RunningWaveBonus)
            {
                if (game_data.MoleList[_rndmole].Name.IndexOf("medic", StringComparison.OrdinalIgnoreCase) == -1)
                {
                    // A roll of 0 to 99 is checked against the level's WhiteFlagPercentage. With
                    // 15, rolls of 85 and up flag the mole, which is 15 in 100.
                    int randflag = UnityEngine.Random.Range(0, 100);
                    if (randflag  >= (100 - levelptr.Timings.WhiteFlagPercentage))
                    {
                        // The flag is anchored 20 times the scale up from the base offset and
                        // waves between 10 and -45 degrees until 4750.
                        pos.y -= 20 * _mole.BaseGraphic.Scale;
                        _mole.DoWehaveWhiteFlag = true;
                        _mole.MiscOverlay.Visible = true;
                        _mole.MiscOverlay.Load("Textures/moles/base_whiteflag", pos, enums._ORIGIN.BottomCenter);
                        _mole.MiscOverlay.Scale = _mole.BaseGraphic.Scale * 0.75f;

                        Graph.CLinear whiteflag = new Graph.CLinear();
                        whiteflag.Add(new Vector4(0, 0, 0, 0), 0);
                        whiteflag.Add(new Vector4(10, 0, 0, 0), 250);
                        whiteflag.Add(new Vector4(-45, 0, 0, 0), 750);
                        whiteflag.Add(new Vector4(10, 0, 0, 0), 1250);
                        whiteflag.Add(new Vector4(-45, 0, 0, 0), 1750);
                        whiteflag.Add(new Vector4(10, 0, 0, 0), 2250);
                        whiteflag.Add(new Vector4(-45, 0, 0, 0), 2750);
                        whiteflag.Add(new Vector4(10, 0, 0, 0), 3250);
                        whiteflag.Add(new Vector4(-45, 0, 0, 0), 3750);
                        whiteflag.Add(new Vector4(10, 0, 0, 0), 4250);
                        whiteflag.Add(new Vector4(-45, 0, 0, 0), 4750);
                        _mole.MiscOverlay.Add(enums._TRANSFORM.Rotation, whiteflag);
                    }
                }
                else
                {
                    pos.y += 10;
                    _mole.MiscOverlay.Visible = true;
                    _mole.MiscOverlay.Load("Textures/moles/medic_stethoscope", pos, enums._ORIGIN.BottomCenter);
                    _mole.MiscOverlay.Scale = _mole.BaseGraphic.Scale;
                    _mole.MiscOverlay.m_RotationOffset = 0;
                }
            }
        }
    }

    public List<Game_Data.Mole> MoleListPtr
    {
        get{return m_MoleListPtr;}
        set{m_MoleListPtr = value;}
    }

    /// <summary>
    /// Stops every hole: clears base animations, makes it unclickable and Static, and hides its
    /// bonus label, which leaves all holes free for CreateMole.
    /// </summary>
    public void ResetMoleUV()
    {
        foreach (MoleData molePtr in m_pMoles)
        {
            
            molePtr.BaseGraphic.DeleteAnims();
            molePtr.AllowedToBeClicked = false;
            molePtr.State = MoleState.Static;
            molePtr.BonusOverlay.Visible = false;
            
        }
    }

    /// <summary>
    /// Retracts every hole to y 0 over 500 and marks it TurnedOff and unclickable. Holes caught
    /// rising or upright are taken off LevelMoleCount, the count the target bar in ProcessMoles
    /// divides by. TurnedOff holes are not Static, so random spawns skip them until ResetMoleUV or
    /// a forced frenzy hole reuses them.
    /// </summary>
    public void ForceMolesOff(bool _endoflevel)
    {
        

        foreach (MoleData molePtr in m_pMoles)
        {
            if (molePtr.State == MoleState.Upright || molePtr.State == MoleState.GoingUp)
            {
                Game.m_pInstance.MainGame.GameDetails.LevelMoleCount--;
            }
            molePtr.BaseGraphic.DeleteAnims();
            Vector3 pos = molePtr.BaseGraphic.m_TransformOffset;
 
            Graph.CLinear posloop = new Graph.CLinear();
            posloop.Add(new Vector4(pos.x, pos.y, 0, 0), 0);
            posloop.Add(new Vector4(pos.x, 0, 0, 0), 500);
            posloop.DeleteWhenFinished = true;
            posloop.Loopable = false;
            molePtr.BaseGraphic.Add(enums._TRANSFORM.Position, posloop);
            
            molePtr.State = MoleState.TurnedOff;
            molePtr.AllowedToBeClicked = false;
            molePtr.BonusOverlay.Visible = false;
        }
    }

    
    /// <summary>
    /// Chooses how many moles to spawn this tick from the level's MultiplePercentages, read as the
    /// chances of 1, 2, 3 or 4 moles, capped at the number of holes whose base sprite has no
    /// animation.
    /// </summary>
    private void CreateNewMoleAnimation()
    {
        Game_Data.LevelData LevelData = Game.m_pInstance.GameData.LevelDataID(m_pGameDetails.Level);

        Vector4 multiplepercentages = LevelData.Timings.MultiplePercentages;

        // Work out how many animations are free
        int moleAnimsFree = FreeMoleAnims();

        // get percentage to see which of the free mole animations to set up
        int playingnumber = UnityEngine.Random.Range(0, 100);

        int noOfAnims = 0;

        // The four chances become running totals. For example, (60, 25, 10, 5) gives thresholds of
        // 60, 85, 95 and 100, so a roll of 90 spawns three moles. If the chances add up to less
        // than 100, rolls at or above the total spawn none.
        Vector4 playing = multiplepercentages;

        playing.y = multiplepercentages.x + multiplepercentages.y;
        playing.z = multiplepercentages.x + multiplepercentages.y + multiplepercentages.z;
        playing.w = multiplepercentages.x + multiplepercentages.y + multiplepercentages.z + multiplepercentages.w;

       
        if (playingnumber >= 0 && playingnumber < playing.x)
        {
            noOfAnims = 1;
            
        }
        else if (playingnumber >= playing.x && playingnumber  < playing.y)
        {
            noOfAnims = 2;

        }
        else if (playingnumber  >= playing.y && playingnumber  < playing.z)
        {
            noOfAnims = 3;

        }
        else if (playingnumber >= playing.z && playingnumber < playing.w)
        {
            noOfAnims = 4;

        }
        
        
        // The count is capped at the free holes. A CreateMole call that still finds no free Static
        // hole gives up after 20 random picks.
        if( noOfAnims >= moleAnimsFree)
        {
            noOfAnims = moleAnimsFree;
        }

        for ( int i=0; i<noOfAnims;i++)
        {
            CreateMole();
        }
    }

    /// <summary>
    /// Counts holes whose base sprite has no animation at all. This ignores MoleState, which
    /// CreateMole also checks.
    /// </summary>
    private int FreeMoleAnims()
    {
        int answer = 0;
        foreach( MoleData molePtr in m_pMoles)
        {
            if( molePtr.BaseGraphic.AnimCount == 0)
            {
                answer++;
            }
        }

        return answer;
    }

    /// <summary>
    /// Counts level entries with a positive spawn percentage; an empty list gives 0.
    /// </summary>
    private int AllowedMolesInLevel(List<Game_Data.LevelMoleData> moledata)
    {
        int answer = 0;

        for( int i = 0; i < moledata.Count; i++)
        {
            if( moledata[i].Percentage > 0)
            {
                answer++;
            }
        }

        return answer;
    }

    /// <summary>
    /// Spawns one mole. Normal calls pick a random hole and a mole by weighted roll; frenzy calls
    /// pass a forced hole, a forced mole index and _bonusmole. The chosen index is then adjusted by
    /// several rules, the hole gets its animation, graphics, hit points and GoingUp state, and
    /// PreviousMoleID records the index for the next call.
    /// </summary>
    private void CreateMole(int _forcedhole = -1,int _forcedmole = -1,bool _bonusmole = false)
    {
        int level = Game.m_pInstance.MainGame.GameDetails.Level;
        Game_Data.LevelData levelptr = Game.m_pInstance.GameData.LevelDataID(level);

        // create tripple list with just those with percentage of playing

        List<Game_Data.LevelMoleData> moledata = levelptr.PercentageMoleData;

        bool found = false;
        bool wegotone = true;
        int counter = 0;

        int holeID = 0;

        // Real Percentages
        float topMolePercentage = 0;
        List<MolePercentageData> moleList = new List<MolePercentageData>();

        // Builds running totals of the positive level percentages; for example, 50, 30 and 20 give
        // 50, 80 and 100, and zero entries are left out.
        for ( int i=0; i< moledata.Count; i++)
        {
            if (moledata[i].Percentage > 0)
            {
                topMolePercentage += moledata[i].Percentage;
                MolePercentageData newData = new MolePercentageData(topMolePercentage, i, moledata[i].Name);
                moleList.Add(newData);
            }
        }

        if (_forcedhole == -1)
        {
            // Random hole search: a hole qualifies only when its base sprite has no animation and
            // it is Static. After 20 failed picks the spawn is abandoned and nothing changes, not
            // even LevelMoleCount.
            do
            {
                holeID = UnityEngine.Random.Range(0, m_pMoles.Count);
                if (m_pMoles[holeID].BaseGraphic.AnimCount == 0 && m_pMoles[holeID].State == MoleState.Static)
                {
                    found = true;
                   
                    break;
                }
                counter++;
                if (counter >= 20)
                {
                    found = true;
                    wegotone = false;
                }
            }
            while (!found);
        }else
        {
            // A forced hole is used as it is, whatever it is doing.
            wegotone = true;
            holeID = _forcedhole;
        }

        // work out the position of the mole -- reading level file
        
        Vector2 offset = new Vector2(0,0);

        
        
        if( wegotone)
        {
            // How many moles can pop out
            if (!_bonusmole)
            {
                // Frenzy bonus moles are not counted toward the level's mole total.
                Game.m_pInstance.MainGame.GameDetails.LevelMoleCount++;
            }
            double levelscale = Game.m_pInstance.GameData.LevelLayoutID(0).Items[holeID].Scale;
            // Animations start from offset (0, 0), the hole's rest position.
            m_pMoles[holeID].BaseGraphic.m_TransformOffset = new Vector2(0, 0);

            Game_Data game_data = Game.m_pInstance.GameData;

            int randommole = UnityEngine.Random.Range(0, 100);
            int randmole = -1;

            if (_forcedmole == -1)
            {
                // The first table entry whose running total is at least the roll (0 to 99) wins.
                // The first MoleList entry whose name contains that entry's name, ignoring case,
                // gives the index. With totals of 50, 80 and 100, a roll of 50 picks the first
                // entry and a roll of 51 the second.
                for (int i = 0; i < moleList.Count; i++)
                {

                    if (randmole == -1)
                    {
                        if (randommole <= moleList[i].m_Percentage)
                        {
                            for (int j = 0; j < game_data.MoleList.Count; j++)
                            {
                                if (game_data.MoleList[j].Name.IndexOf(moleList[i].m_Name, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    randmole = j;
                                    break;
                                }
                            }
                        }
                    }
                }
            }else
            {
                randmole = _forcedmole;
            }

            // Index 10 becomes index 2 when the parachute data refuses it, or when the hole ID is
            // 5 or lower.
            if (randmole == 10)
            {
                if (!m_pParachuteData.CheckIfParachuteAllowed())
                {
                    randmole = 2;
                }
            }

            if (randmole == 10)
            {
                if (holeID <= 5)
                {
                    randmole = 2;
                }
            }

            // Index 5 may not follow itself; a repeat becomes index 2.
            if (Game.m_pInstance.MainGame.GameDetails.PreviousMoleID != -1)
            {
                if (randmole == 5 && Game.m_pInstance.MainGame.GameDetails.PreviousMoleID == 5)
                {
                    randmole = 2;
                }
            }


            // When LevelBar.BelowTime(4) is true, indices 1, 10 and 11 become 2 outside a frenzy.
            // When BelowTime(3) is true, the bar is also allowed to flash.
            if (Game.m_pInstance.MainGame.GameDetails.LevelBar.BelowTime(4))
            {
                if (!RunningWaveBonus)
                {
                    if (randmole == 1 || randmole == 10 || randmole == 11)
                    {
                        randmole = 2;
                    }
                }
            }

            if (Game.m_pInstance.MainGame.GameDetails.LevelBar.BelowTime(3))
            {
                Game.m_pInstance.MainGame.GameDetails.LevelBar.AllowFlash = true;
            }
            else
            {
                Game.m_pInstance.MainGame.GameDetails.LevelBar.AllowFlash = false;
            }

            CreateMoleSound(game_data.MoleList[randmole]);
            // Display time is scaled by 1000 and passed to AddMoleAnimation together with the
            // level's StartTimeMoleStaysFor factor.
            double newlife = game_data.MoleList[randmole].DisplayTime * 1000;

            float multiplier = (float)Game.m_pInstance.GameData.LevelDataID(Game.m_pInstance.MainGame.GameDetails.Level).Timings.StartTimeMoleStaysFor.Value;

            AddMoleAnimation(m_pMoles[holeID], randmole, (float)newlife,multiplier);
            m_pMoles[holeID].BaseGraphic.m_RotationOffset = 0;
            m_pMoles[holeID].HatGraphic.Visible = true;
            m_pMoles[holeID].FaceGraphic.Visible = true;
            m_pMoles[holeID].StarsOverlay.Visible = false;
            m_pMoles[holeID].FiredGun = false;

            // For index 1, the hat is kept only when a roll of 0 to 99 is at most
            // GeneralHatPercentage; for example, 30 keeps it for rolls 0 to 30. A hidden hat also
            // rules out the hat throw later.
            if (randmole == 1)
            {
                
                int randhat = UnityEngine.Random.Range(0, 100);
                if (randhat > GameDetails.GeneralHatPercentage)
                {
                    m_pMoles[holeID].HatGraphic.Visible = false;
                }
            }



            // Frenzy moles never show a hat, so none of them can start a hat throw.
            if (m_RunningWaveBonus)
            {
                m_pMoles[holeID].HatGraphic.Visible = false;
            }


            // Hat and face images
            offset = game_data.MoleList[randmole].Resource.Hat.Offset;
            offset.y *= (float)levelscale;
            m_pMoles[holeID].HatGraphic.Load(game_data.MoleList[randmole].Resource.Hat.Graphic,offset, enums._ORIGIN.Center);

            offset = game_data.MoleList[randmole].Resource.FaceNormal.Offset;
            offset.y *= (float)levelscale;
            m_pMoles[holeID].FaceGraphic.Load(game_data.MoleList[randmole].Resource.FaceNormal.Graphic,offset, enums._ORIGIN.Center);

            m_pMoles[holeID].MolePtr = game_data.MoleList[randmole];
            // From here the mole can be tapped, with the hit points its definition gives.
            m_pMoles[holeID].AllowedToBeClicked = true;
            m_pMoles[holeID].HitPointsLeft = m_pMoles[holeID].MolePtr.HitPoints;
            m_pMoles[holeID].State = MoleState.GoingUp;
            m_pMoles[holeID].BonusMole = _bonusmole;

            Game.m_pInstance.MainGame.GameDetails.PreviousMoleID = randmole;
           
        }
    }

    /// <summary>
    /// Clears every touch the controller holds, skipping null entries.
    /// </summary>
    private void ClearTouches()
    {
        Game_Controller.CTouch touch = null;
        for (int i = 0; i < Game.m_pInstance.GameController.HowManyTouches(); i++)
        {
            touch = Game.m_pInstance.GameController.TouchData(i);
            if (touch != null)
            {
                touch.Clear();
            }
        }
    }

    /// <summary>
    /// Turns a finished mole into the hat throw: the base sprite is swapped, hat and face are
    /// hidden, and the state becomes ThrowingHat. It rises to 540 times the scale by 600, tops out
    /// at 600 times the scale at 750, is back at 540 by 900 and home by 1500, while spinning a full
    /// turn by 1200. It stays clickable, and a tap during this animation starts the frenzy in
    /// ProcessMoles.
    /// </summary>
    private void BuildHatAnim(MoleData _mole)
    {
        _mole.BaseGraphic.Load("Textures/moles/generalfliphat");
        _mole.HatGraphic.Visible = false;
        _mole.FaceGraphic.Visible = false;
        _mole.State = MoleState.ThrowingHat;
        _mole.BaseGraphic.DeleteAnims();

        double scale = _mole.BaseGraphic.Scale;

        Vector3 pos = _mole.BaseGraphic.m_TransformOffset;

        Graph.CLinear pos1 = new Graph.CLinear();
        pos1.Add(new Vector4(pos.x, pos.y, 0, 0), 0);
        pos1.Add(new Vector4(pos.x, pos.y - (600 * (float)(scale*0.9f)), 0, 0), 600);
        pos1.Add(new Vector4(pos.x, pos.y - (600 * (float)(scale*1.0f)), 0, 0), 750);
        pos1.Add(new Vector4(pos.x, pos.y - (600 * (float)(scale*0.9f)), 0, 0), 900);
        pos1.Add(new Vector4(pos.x, pos.y, 0, 0), 1500);
        pos1.DeleteWhenFinished = false;
        pos1.Loopable = false;

        Graph.CLinear rot = new Graph.CLinear();

        rot.Add(new Vector4(0, 0, 0, 0), 0);
        rot.Add(new Vector4(360, 0, 0, 0), 1200);
        rot.DeleteWhenFinished = false;
        rot.Loopable = false;

        _mole.BaseGraphic.Add(enums._TRANSFORM.Position, pos1);
        _mole.BaseGraphic.Add(enums._TRANSFORM.Rotation, rot);
        _mole.BaseGraphic.Origin = enums._ORIGIN.Center;
        _mole.AllowedToBeClicked = true;
    }



    /// <summary>
    /// The per-tick core of play, skipped while paused. It updates the target bar, steps the star
    /// frames, and moves each hole's MoleState along its position graph. It then gathers the
    /// frame's touches into hits and misses and applies the score, time, hit-point and animation
    /// changes.
    /// </summary>
    private void ProcessMoles()
    {
        if (m_pGameDetails != null)
        {
            if (m_pGameDetails.PlayPauseMenu.IsPaused)
            {
                return;
            }
        }

       
 
        // The 215-unit target bar is split evenly among the moles spawned so far and loses one
        // share per miss; for example, 10 moles with 3 missed gives 21.5 times 7, or 150.5.
        float barsize = (215.0f / GameDetails.LevelMoleCount);
        
        float targetvalue = barsize * (GameDetails.LevelMoleCount - GameDetails.MolesMissed);

        GameDetails.TargetBar.SetValue(targetvalue);
        GameDetails.PercentageComplete = targetvalue;

        // Change colour of bar
        float perctillwin = 0.46511627906976745348837209302326f * targetvalue;
        
        // onepixel is half of one 8-bit step, so the bar colours use half of the listed channel
        // values.
        float onepixel = 0.5f / 255;

        int level = Game.m_pInstance.MainGame.GameDetails.Level;
        Game_Data.LevelData levelptr = Game.m_pInstance.GameData.LevelDataID(level);

        // perctillwin multiplies by 100/215, turning bar units into a percentage, so 150.5 becomes
        // 70. The bar is tinted green once that meets the level's PercentageNeeded and red below
        // it.
        if( perctillwin >= levelptr.Timings.PercentageNeeded)
        {
            GameDetails.TargetBar.Graphic.Colour = new UnityEngine.Color(onepixel * 153, onepixel * 255, onepixel * 51, 1);
        }else
        {
            GameDetails.TargetBar.Graphic.Colour = new UnityEngine.Color(onepixel * 255, onepixel * 51, onepixel * 51, 1);
        }


        bool clicked = false; // did we click on any moles?

        MoleData moleClicked = null;
        Game_Controller.CTouch touch = null;

        int wavecount = 0;


        
        // Every 0.04 of FrameTick, every hole's star frame advances, wrapping from 18 to 0, and
        // the file name uses two digits. For example, frame 7 loads stars/STARS_00007.png at y
        // -300 times the scale.
        bool animstarsframeon = false;
        m_StarUpdateTimer = m_StarUpdateTimer - Game.m_pInstance.FrameTick;
        if(m_StarUpdateTimer <= 0)
        {
            animstarsframeon = true;
            m_StarUpdateTimer = 0.04f;
        }

        foreach (MoleData molePtr in m_pMoles)
        {
            if( animstarsframeon)
            {
                molePtr.FrameCount++;
                if (molePtr.FrameCount >= 19)
                {
                    molePtr.FrameCount = 0;
                }

                string starsframe = "stars/STARS_000" + molePtr.FrameCount.ToString("00") + ".png";
                molePtr.StarsOverlay.Load(starsframe, new Vector2(0, -300 * molePtr.BaseGraphic.Scale), enums._ORIGIN.Center);
                molePtr.StarsOverlay.Scale = molePtr.BaseGraphic.Scale;
            }
            Baseitem.TransformItem Trans = molePtr.BaseGraphic.GetAnimType(enums._TRANSFORM.Position);

            // Holes with a position animation are handled here; holes without one are handled in
            // the else branch.
            if (Trans != null)
            {
                // A rising or falling mole whose graph has run past MaxTime is stopped, made
                // Static and passed to DeductTime, which may count it as missed.
                if (molePtr.State == MoleState.GoingDown || molePtr.State == MoleState.GoingUp)
                {
                    Graph.CLinear AnimData = Trans.m_Transform;
                    if (AnimData.TimeThroughAnim >= AnimData.MaxTime)
                    {
                        molePtr.BaseGraphic.DeleteAnims();
                        molePtr.State = MoleState.Static;
                        DeductTime(molePtr);
                    }
                }

                if (m_RunningWaveBonus)
                {
                    if (molePtr.State == MoleState.TurnedOff)
                    {
                        if (molePtr.BaseGraphic.AnimCount == 0)
                        {
                            wavecount++;
                        }
                    }
                }

                // Key-driven states only apply to clickable moles that aren't Pressed and haven't
                // fired.
                if (molePtr.AllowedToBeClicked &&  molePtr.State != MoleState.Pressed && !molePtr.FiredGun)
                {
                    if (molePtr.State != MoleState.Pressed && molePtr.State != MoleState.ThrowingHat)
                    {
                        if (molePtr.MolePtr.Name.IndexOf("bullybeef", StringComparison.OrdinalIgnoreCase) == -1)
                        {
                           
                            // CurrentKeyID gives the segment of the four-key position graph.
                            // Before key 1 the mole is rising, between keys 1 and 2 it is upright,
                            // between 2 and 3 an upright mole moves to DeductTime, and from key 3
                            // on it is stopped and Static.
                            int keyID = Trans.m_Transform.CurrentKeyID();

                            #region
                            if (keyID >= 0 && keyID < 1)
                            {
                                molePtr.State = MoleState.GoingUp;
                            }
                            else if (keyID >= 1 && keyID < 2)
                            {
                                molePtr.State = MoleState.Upright;
                            }
                            else if (keyID >= 2 && keyID < 3)
                            {
                                // Only an Upright mole moves to DeductTime, so this happens once
                                // per appearance.
                                if (molePtr.State == MoleState.Upright)
                                {
                                    molePtr.State = MoleState.DeductTime;
                                }
                            }
                            else if (keyID >= 3)
                            {
                                // Finished is set and replaced by Static at once.
                                molePtr.State = MoleState.Finished;
                                molePtr.AllowedToBeClicked = false;
                                molePtr.State = MoleState.Static;
                                molePtr.BaseGraphic.DeleteAnims();
                            }
 
                            #endregion

                        }else
                        {
                            if (molePtr.BaseGraphic.AnimCount == 0)
                            {
                                molePtr.State = MoleState.Static;
                                molePtr.AllowedToBeClicked = false;
                                molePtr.BaseGraphic.DeleteAnims();
                            }
                        }
                    }

                    // A hat throw ends when its position graph finishes, and the mole goes Static.
                    if (molePtr.State == MoleState.ThrowingHat)
                    {
                        if (Trans.m_Transform.Finished())
                        {
                            molePtr.State = MoleState.Static;
                            molePtr.BaseGraphic.DeleteAnims();
                        }
                    }

                    // Outside a frenzy, a non-bonus mole in DeductTime switches to GoingDown, so
                    // the miss is counted once its graph runs past MaxTime.
                    if (!m_RunningWaveBonus)
                    {
                        if (molePtr.State == MoleState.DeductTime)
                        {
                            if (!molePtr.BonusMole)
                            {
                                molePtr.State = MoleState.GoingDown;
                            }
                        }
                    }
 
                }
            }else
            {
                // With no position animation left, a Pressed mole starts the hat throw if its name
                // contains General, it is not a bonus mole, its hat is showing and a roll of 0 to
                // 99 is above 0 (99 in 100). Otherwise it simply becomes Static.
                if( molePtr.State == MoleState.Pressed)
                {
                    if (UnityEngine.Random.Range(0, 100) > 0 && !molePtr.BonusMole && molePtr.MolePtr.Name.IndexOf("General", StringComparison.OrdinalIgnoreCase) != -1 && molePtr.HatGraphic.Visible)
                    {
                        BuildHatAnim(molePtr);
                    }else
                    {
                        molePtr.State = MoleState.Static;
                        molePtr.BaseGraphic.DeleteAnims();
                    }
                }

                // A GoingDown mole with no animation left is made Static, with no miss counted.
                if (molePtr.State == MoleState.GoingDown)
                {
                    molePtr.State = MoleState.Static;
                    molePtr.BaseGraphic.DeleteAnims();
                }

                
            }
        }
     
        clicked = false;
        // soundOnly and passCheckToScreenPosition hold for the whole frame, not for single
        // touches.
        bool soundOnly = false;
        bool passCheckToScreenPosition = true;
         
        m_MolesClicked.Clear();

        Vector2 fingerpos = new Vector2(0, 0);
        Vector2 touchpos = new Vector2(0, 0);

        // Every touch this frame marks the frame as clicked, so a frame with touches but no hit is
        // treated as a missed tap.
        for (int i = 0; i < Game.m_pInstance.GameController.HowManyTouches(); i++)
        {
            clicked = true;
            touch = Game.m_pInstance.GameController.TouchData(i);
            touchpos = new Vector2(touch.m_vPosition.x, touch.m_vPosition.y);

            // A touch with x at most 180 and y at least Screen.height minus 160 never counts as a
            // miss, though it can still hit a mole.
            if (touch.m_vPosition.y >= Screen.height - 160 && touch.m_vPosition.x <= 180)
            {
                passCheckToScreenPosition = false;
            }

            foreach (MoleData molePtr in m_pMoles)
            {
                if (molePtr.AllowedToBeClicked)
                {
                    // Non-parachute moles are tested against their hotspot box; parachute moles
                    // use a flipped point and a distance check.
                    if (molePtr.MolePtr.Name.IndexOf("parachute", StringComparison.OrdinalIgnoreCase) == -1)
                    {
                        if (molePtr.HotSpotCollision.Check(touch.m_vPosition.x, touch.m_vPosition.y, true))
                        {
                            fingerpos = new Vector2(touch.m_vPosition.x, touch.m_vPosition.y);

                            // Only moles that are rising, upright or falling react to a hotspot
                            // hit.
                            if (molePtr.State == MoleState.Upright || molePtr.State == MoleState.GoingDown || molePtr.State == MoleState.GoingUp)
                            {
                                // Tapping before the mole is fully up earns its Points as speed
                                // score, unless it carries a flag.
                                if (molePtr.State == MoleState.GoingUp && !molePtr.DoWehaveWhiteFlag)
                                {
                                    GameDetails.SpeedScore += molePtr.MolePtr.Points;
                                }

                                molePtr.FaceGraphic.Load(molePtr.MolePtr.Resource.FaceHit.Graphic);
                                // With one hit point left and no flag, the mole becomes Pressed
                                // and may earn a speed bonus. A flagged mole is sent down at once.
                                // A mole with more hit points keeps its state and only loses a
                                // point below.
                                if (molePtr.HitPointsLeft <= 1 && !molePtr.DoWehaveWhiteFlag)
                                {
                                    molePtr.State = MoleState.Pressed;
                                    AddSpeedBonus(molePtr);
                                }
                                else if (molePtr.DoWehaveWhiteFlag)
                                {
                                    molePtr.State = MoleState.GoingDown;
                                }
 

                                moleClicked = molePtr;

                                m_MolesClicked.Add(moleClicked);

                                // The hat position moves by +15 times the scale in y on every hit.
                                Vector2 posflat = moleClicked.HatGraphic.Position;
                                posflat.y += 15 * moleClicked.BaseGraphic.Scale;
                                moleClicked.HatGraphic.Position = posflat;
                            }

                            // Tapping a mole during its hat throw, outside a frenzy, starts a
                            // frenzy: power-up sound, InitialiseWave, every hole forced off, and
                            // the frenzy label over this hole, 10 lower in y than the muzzle-flash
                            // spot.
                            if (molePtr.State == MoleState.ThrowingHat)
                            {
                                if (!m_RunningWaveBonus)
                                {
                                    if (molePtr != null)
                                    {
                                        PlaySound("audio/Powerup3", 1);
                                        m_RunningWaveBonus = true;
                                        InitialiseWave();

                                        ForceMolesOff(true);

                                        Vector2 posbonus = new Vector2(0, 0);
                                        if (molePtr.ID == 0)
                                        {
                                            posbonus.x = 178;
                                            posbonus.y = 638;
                                        }

                                        if (molePtr.ID == 1)
                                        {
                                            posbonus.x = 511;
                                            posbonus.y = 634;
                                        }

                                        if (molePtr.ID == 2)
                                        {
                                            posbonus.x = 856;
                                            posbonus.y = 636;
                                        }

                                        if (molePtr.ID == 3)
                                        {
                                            posbonus.x = 358;
                                            posbonus.y = 489;
                                        }

                                        if (molePtr.ID == 4)
                                        {
                                            posbonus.x = 671;
                                            posbonus.y = 492;
                                        }

                                        if (molePtr.ID == 5)
                                        {
                                            posbonus.x = 229;
                                            posbonus.y = 393;
                                        }

                                        if (molePtr.ID == 6)
                                        {
                                            posbonus.x = 514;
                                            posbonus.y = 390;
                                        }

                                        if (molePtr.ID == 7)
                                        {
                                            posbonus.x = 806;
                                            posbonus.y = 380;
                                        }

                                        InitBonusOverlay(molePtr, posbonus, "hud/fingerfrenzy.png", 2);

                                    }
                                }
                            }
                        }
                    }else 
                    {

                        // Parachute test: the touch y is flipped against Screen.height before
                        // comparing with the sprite's area. A catch needs the fall to be at most
                        // 3000 into its graph and the touch to be within 80 times the scale of the
                        // sprite centre.
                        Vector2 touchpoint = new Vector2(touch.m_vPosition.x, Screen.height - touch.m_vPosition.y);

                        if (molePtr.BaseGraphic.PointWithinArea(touchpoint))
                        {
                            Baseitem.TransformItem Trans = molePtr.BaseGraphic.GetAnimType(enums._TRANSFORM.Position);

                            if (Trans != null && Trans.m_Transform.TimeThroughAnim <= 3000)
                            {
                                Vector2 CenterPoint = molePtr.BaseGraphic.CenterPoint();
                                float distance = (touchpoint - CenterPoint).magnitude;
                                if (distance <= 80 * molePtr.BaseGraphic.Scale)
                                {
                                    // A caught parachute is scored by the parachute data and shows
                                    // its own popup through AddScore. soundOnly then suppresses
                                    // the normal popup for every mole handled this frame.
                                    m_pParachuteData.CalculateBonus(molePtr);
                                    soundOnly = true;
                                    moleClicked = molePtr;
                                    Game.m_pInstance.MainGame.MoleScores.AddScore(0, -999, moleClicked.BaseGraphic.Position, moleClicked.BaseGraphic.Scale);

                                    m_MolesClicked.Add(moleClicked);
                                }
                                

                            }
                        }

                    }
                }
            }
        }

        // Go through any moles we clicked

        if (clicked)
        {
            // Each hit costs one hit point, so a mole under two touches loses two at once.
            if (moleClicked != null)
            {
                foreach (MoleData moleClicked_ in m_MolesClicked)
                {
                    bool allowed = true;
                    moleClicked_.HitPointsLeft--;

                    // A flagged mole drops to zero hit points on the first hit and counts toward
                    // WhiteFlagsHits.
                    if (moleClicked_.MolePtr.Name.IndexOf("bullybeef", StringComparison.OrdinalIgnoreCase) == -1)
                    {
                        if (moleClicked_.DoWehaveWhiteFlag)
                        {
                            WhiteFlagsHits++;
                            moleClicked_.HitPointsLeft = 0;
                            HitMoleSound(moleClicked_.MolePtr, moleClicked_, true);
                        }else
                        {
                            HitMoleSound(moleClicked_.MolePtr, moleClicked_);
                        }
                    }
                    else
                    {
                        // A split mole shows its bonus label at the hole's fixed spot, hides the
                        // base sprite, shows both halves and later gets the split-apart animation
                        // instead of the slide down.
                        Vector2 posbonus = new Vector2(0, 0);
                        if (moleClicked_.ID == 0)
                        {
                            posbonus.x = 178;
                            posbonus.y = 648;
                        }

                        if (moleClicked_.ID == 1)
                        {
                            posbonus.x = 511;
                            posbonus.y = 644;
                        }

                        if (moleClicked_.ID == 2)
                        {
                            posbonus.x = 856;
                            posbonus.y = 646;
                        }

                        if (moleClicked_.ID == 3)
                        {
                            posbonus.x = 358;
                            posbonus.y = 499;
                        }

                        if (moleClicked_.ID == 4)
                        {
                            posbonus.x = 671;
                            posbonus.y = 502;
                        }

                        if (moleClicked_.ID == 5)
                        {
                            posbonus.x = 229;
                            posbonus.y = 403;
                        }

                        if (moleClicked_.ID == 6)
                        {
                            posbonus.x = 514;
                            posbonus.y = 400;
                        }

                        if (moleClicked_.ID == 7)
                        {
                            posbonus.x = 806;
                            posbonus.y = 390;
                        }

                        InitBonusOverlay(moleClicked_, posbonus, "hud/bonus.png", 1);

                        if (moleClicked_.MolePtr.Name.IndexOf("bullybeef", StringComparison.OrdinalIgnoreCase) != -1)
                        {
                            moleClicked_.BonusOverlay.Visible = true;
                            moleClicked_.BaseGraphic.Visible = false;
                            moleClicked_.SplitLeft.Visible = true;
                            moleClicked_.SplitRight.Visible = true;
                            allowed = false;
                        }
                        
                        HitMoleSound(moleClicked_.MolePtr, moleClicked_);
                        
                    }

                    // A mole at zero hit points is finished. Flagged moles cost their Points and
                    // others add them. Outside a frenzy the hit also changes the level time by
                    // HitTime and counts in MolesClicked.
                    if (moleClicked_.HitPointsLeft <= 0)
                    {
                        moleClicked_.AllowedToBeClicked = false;
                        moleClicked_.StarsOverlay.Visible = false;
                        int scoretoadd = moleClicked_.MolePtr.Points;


                        if (!moleClicked_.DoWehaveWhiteFlag)
                        {
                            m_pGameDetails.Score += moleClicked_.MolePtr.Points;
                            scoretoadd = moleClicked_.MolePtr.Points;
                        }
                        else
                        {
                            GameDetails.AddFingerClick(fingerpos, false);
                            m_pGameDetails.Score -= moleClicked_.MolePtr.Points;
                            scoretoadd = -moleClicked_.MolePtr.Points;
                        }

                        if (RunningWaveBonus == false)
                        {
                            m_pGameDetails.ModifyTime(moleClicked_.MolePtr.HitTime);
                            m_pGameDetails.MolesClicked++;
                        }

 
 
                        // The old graphs are cleared so the exit graph is the only position
                        // animation, and FreeMoleAnims sees the hole as free once that graph
                        // deletes itself.
                        moleClicked_.BaseGraphic.DeleteAnims();
                        moleClicked_.SplitLeft.DeleteAnims();
                        moleClicked_.SplitRight.DeleteAnims();
                        
                        Vector3 pos = moleClicked_.BaseGraphic.m_TransformOffset;

                        if (allowed)
                        {
                            // Gunners slide from x 0 and their current y to (0, 0); other moles
                            // keep their x. Both slides take 500 and delete themselves.
                            if (moleClicked_.MolePtr.Name.IndexOf("gunner", StringComparison.OrdinalIgnoreCase) != -1 || moleClicked_.MolePtr.Name.IndexOf("gunnerheavy", StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                Graph.CLinear posbass = new Graph.CLinear();
                                posbass.Add(new Vector4(0, pos.y, 0, 0), 0);
                                posbass.Add(new Vector4(0, 0, 0, 0), 500);
                                posbass.DeleteWhenFinished = true;
                                posbass.Loopable = false;
                                moleClicked_.BaseGraphic.Add(enums._TRANSFORM.Position, posbass);
                            }
                            else
                            {
                                Graph.CLinear posbass = new Graph.CLinear();
                                posbass.Add(new Vector4(pos.x, pos.y, 0, 0), 0);
                                posbass.Add(new Vector4(pos.x, 0, 0, 0), 500);
                                posbass.DeleteWhenFinished = true;
                                posbass.Loopable = false;
                                moleClicked_.BaseGraphic.Add(enums._TRANSFORM.Position, posbass);
                            }
                        }
                        else
                        {
                            // Split mole: the base sinks over 1000, while the right half bobs 100
                            // in y and rotates 150 degrees back, and the left half moves 150 in y
                            // over 400. The split graphs stay after they finish.
                            float hold = 1000;
                            Graph.CLinear posbass = new Graph.CLinear();
                            posbass.Add(new Vector4(pos.x, pos.y, 0, 0), 0);
                            posbass.Add(new Vector4(pos.x, 0, 0, 0), hold);
                            posbass.DeleteWhenFinished = true;
                            posbass.Loopable = false;
                            moleClicked_.BaseGraphic.Add(enums._TRANSFORM.Position, posbass);

                            Graph.CLinear posbass2 = new Graph.CLinear();
                            posbass2.Add(new Vector4(pos.x, 0, 0, 0), 0);
                            posbass2.Add(new Vector4(pos.x, -100, 0, 0), 125);
                            posbass2.Add(new Vector4(pos.x, 0, 0, 0), hold);
                            posbass2.DeleteWhenFinished = false;
                            posbass2.Loopable = false;
                            moleClicked_.SplitRight.Add(enums._TRANSFORM.Position, posbass2);

                            Graph.CLinear posbass4 = new Graph.CLinear();
                            posbass4.Add(new Vector4(moleClicked_.BaseGraphic.m_RotationOffset, 0, 0, 0), 0);
                            posbass4.Add(new Vector4(moleClicked_.BaseGraphic.m_RotationOffset - 150, 0, 0, 0), hold);
                            posbass4.DeleteWhenFinished = false;
                            posbass4.Loopable = false;
                            moleClicked_.SplitRight.Add(enums._TRANSFORM.Rotation, posbass4);

                            Graph.CLinear posbass3 = new Graph.CLinear();
                            posbass3.Add(new Vector4(0, 0, 0, 0), 0);
                            posbass3.Add(new Vector4(0, 150, 0, 0), 400);
                            posbass3.DeleteWhenFinished = false;
                            posbass3.Loopable = false;
                            moleClicked_.SplitLeft.Add(enums._TRANSFORM.Position, posbass3);
                        }

                        // Resetting the spawn timer makes the next batch spawn on the next Playing
                        // tick.
                        m_pGameDetails.TimerTillNextMole = 0.0f;
                        // Popups: a normal mole shows its score change, and medics also leave a
                        // finger mark and count in MedicsHit. Split moles add their Points to
                        // BonusScore instead.
                        if (!soundOnly)
                        {
                            if (moleClicked_.MolePtr.Name.IndexOf("bullybeef", StringComparison.OrdinalIgnoreCase) == -1)
                            {
                                Game.m_pInstance.MainGame.MoleScores.AddScore(0, scoretoadd, moleClicked_.BaseGraphic.Position, moleClicked_.BaseGraphic.Scale);

                                if (moleClicked_.MolePtr.Name.IndexOf("medic", StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    GameDetails.AddFingerClick(fingerpos, false);
                                    Game.m_pInstance.MainGame.MedicsHit++;
                                }
                            }
                            else
                            {
                                Game.m_pInstance.MainGame.GameDetails.BonusScore += moleClicked_.MolePtr.Points;
                            }
                        }
                        else
                        {
                            m_pGameDetails.TimerTillNextMole = 0.0f;
                        }

                    }
                    else
                    {
                        // A mole that survives the hit shows its stars until it is finished off or
                        // respawned.
                        moleClicked_.StarsOverlay.Visible = true;
                    }
                }
            }
            else
            {
                // Missing the hole costs score and time.
                if (!RunningWaveBonus)
                {
                    // A miss outside a frenzy, with no touch in the corner area, costs 5 points
                    // and 0.25 of time, counts one miss (capped at LevelMoleCount), marks the last
                    // touch and plays the ricochet. Only one miss is counted per frame, however
                    // many touches missed.
                    if (passCheckToScreenPosition)
                    {
                        m_pGameDetails.Score -= 5;
                        m_pGameDetails.MolesMissed++;
                        m_pGameDetails.ModifyTime(-0.25);
                        if (m_pGameDetails.MolesMissed >= m_pGameDetails.LevelMoleCount)
                        {
                            m_pGameDetails.MolesMissed = m_pGameDetails.LevelMoleCount;
                        }
                        GameDetails.AddFingerClick(touchpos, false);
  
                        HitSand();
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Extra speed score for a finishing hit while the position graph is on key 1, the upright
    /// hold: Points times that key's m_Percentage, rounded up. For example, 100 points and 0.25 add
    /// 25.
    /// </summary>
    private void AddSpeedBonus(MoleData _mole)
    {
        if (_mole != null)
        {
            Baseitem.TransformItem Trans = _mole.BaseGraphic.GetAnimType(enums._TRANSFORM.Position);

            if (Trans != null)
            {
                Graph.CLinear AnimData = Trans.m_Transform;

                if (AnimData != null)
                {
                    if (AnimData.KeyDataPtr.m_iID == 1)
                    {
                        GameDetails.SpeedScore += Mathf.CeilToInt(_mole.MolePtr.Points * AnimData.KeyDataPtr.m_Percentage);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts a mole that got away. Unless its name contains medic or bullybeef, or it carries a
    /// flag, MolesMissed rises (capped at LevelMoleCount) and the level time changes by the
    /// definition's MissedTime. The mole always ends Static.
    /// </summary>
    private void DeductTime(MoleData _mole)
    {
        if (_mole.MolePtr.Name.IndexOf("medic", StringComparison.OrdinalIgnoreCase) == -1)
        {
            if (_mole.MolePtr.Name.IndexOf("bullybeef", StringComparison.OrdinalIgnoreCase) == -1 && !_mole.DoWehaveWhiteFlag )
            {
                m_pGameDetails.MolesMissed++;
                m_pGameDetails.ModifyTime(_mole.MolePtr.MissedTime);
                if (m_pGameDetails.MolesMissed >= m_pGameDetails.LevelMoleCount)
                {
                    m_pGameDetails.MolesMissed = m_pGameDetails.LevelMoleCount;
                }
            }
        }

        _mole.State = MoleState.Static;
    }

   /// <summary>
   /// With _userandom false the sound is always allowed. Otherwise a roll of 0 to 99 must reach 50
   /// plus twice the Level; for example, level 5 allows rolls of 60 and up, which is 40 in 100.
   /// </summary>
   private bool AllowedSound(bool _userandom)
   {
       if (!_userandom)
       {
           return true;
       }

       int level = Game.m_pInstance.MainGame.GameDetails.Level;

       if (UnityEngine.Random.Range(0, 100) >= (50 + (level * 2)))
       {
           return true;
       }

       return false;
   }

    private void CreateMoleSound(Game_Data.Mole _mole)
    {
        switch (_mole.Name.ToLower())
        {

            case "softhat":
                break;

            case "general":
                break;


            case "doublehit":
                break;

            case "gunner":
                break;

            case "gunnerheavy":
                break;

            case "medic":
                break;

            case "whiteflag":
                break;

            case "radio":
                break;

            case "flyboy":
                break;

            case "sniper":
                break;

            case "parachute":
                break;

            case "bullybeef":
                break;
        }
    }

    /// <summary>
    /// Picks a voice line from the mole name, lower-cased and matched exactly, unlike the substring
    /// tests elsewhere; names outside the list play nothing. _forcewhiteflag overrides the name: 20
    /// in 100 hits play holdFire02 and the rest the medic line.
    /// </summary>
    private void HitMoleSound(Game_Data.Mole _mole, MoleData _moledata, bool _forcewhiteflag = false)
    {
        if (_forcewhiteflag)
        {
            int randsound = UnityEngine.Random.Range(0, 100);
            
            if (randsound >= 0 && randsound < 20)
            {
                PlaySound("Audio/voice/holdFire02", 1);
            }
            else if (randsound >= 20 && randsound <= 100)
            {
                PlaySound("Audio/voice/medic", 1);
            }
            return;
        }

        switch (_mole.Name.ToLower())
        {

            // Rolls 0 to 49 play huh, 50 to 74 uh-oh and 75 to 99 ooh.
            case "softhat":
                {
                    if (AllowedSound(false))
                    {
                        int randsound = UnityEngine.Random.Range(0, 100);

                        if (randsound >= 0 && randsound < 25)
                        {
                            PlaySound("Audio/voice/softtop_huh", 1);
                        }
                        else if (randsound >= 25 && randsound < 50)
                        {
                            PlaySound("Audio/voice/softtop_huh", 1);
                        }
                        else if (randsound >= 50 && randsound < 75)
                        {
                            PlaySound("Audio/voice/softtop_uhoh", 1);
                        }
                        else if (randsound >= 75 && randsound <= 100)
                        {
                            PlaySound("Audio/voice/softtop_ooh", 1);
                        }
                    }
                } break;

            // Outside a frenzy it plays a single cough; during a frenzy each of the two frenzy
            // lines takes half of the rolls.
            case "general":
                {
                    if (AllowedSound(false))
                    {
                        if (!RunningWaveBonus)
                        {
                            PlaySound("Audio/voice/frenzy_cough", 1);
                        }
                        else
                        {
                            int randsound = UnityEngine.Random.Range(0, 100);

                            if (randsound >= 0 && randsound < 25)
                            {
                                PlaySound("Audio/voice/frenzy01", 1);
                            }
                            else if (randsound >= 25 && randsound < 50)
                            {
                                PlaySound("Audio/voice/frenzy02", 1);
                            }
                            else if (randsound >= 50 && randsound < 75)
                            {
                                PlaySound("Audio/voice/frenzy01", 1);
                            }
                            else if (randsound >= 75 && randsound <= 100)
                            {
                                PlaySound("Audio/voice/frenzy02", 1);
                            }
                        }
                    }
                } break;


            // The caller has already lowered HitPointsLeft, so 1 means the first hit and 0 the
            // finishing one.
            case "doublehit":
                {
                    if (AllowedSound(false))
                    {
                        if (_moledata.HitPointsLeft == 1)
                        {
                            PlaySound("Audio/voice/hardTop01", 1);
                        }
                        else if (_moledata.HitPointsLeft == 0)
                        {
                            PlaySound("Audio/voice/hardTop02", 1);
                        }
                    }

                } break;

            case "gunner":
                {
                    if (AllowedSound(false))
                    {
                        if (_moledata.HitPointsLeft == 1)
                        {
                            PlaySound("Audio/voice/treadA01", 1);
                        }
                        else if (_moledata.HitPointsLeft == 0)
                        {
                            PlaySound("Audio/voice/treadA02", 1);
                        }
                    }

                } break;

            // One line each for 2, 1 and 0 remaining hit points; any other count stays silent.
            case "gunnerheavy":
                {
                    if (AllowedSound(false))
                    {
                        if (_moledata.HitPointsLeft == 2)
                        {
                            PlaySound("Audio/voice/treadB01", 1);
                        }
                        else if (_moledata.HitPointsLeft == 1)
                        {
                            PlaySound("Audio/voice/treadB02", 1);
                        }
                        else if (_moledata.HitPointsLeft == 0)
                        {
                            PlaySound("Audio/voice/treadB03", 1);
                        }
                    }
                } break;

            case "medic":
                {
                    if (AllowedSound(false))
                    {
                        PlaySound("Audio/voice/medic", 1);
                    }
                } break;

            // Same 20 to 80 split as the forced white-flag case.
            case "whiteflag":
                {
                int randsound = UnityEngine.Random.Range(0, 100);

                    if (randsound >= 0 && randsound < 20)
                    {
                        PlaySound("Audio/voice/holdFire02", 1);
                    }
                    else if (randsound >= 20 && randsound <= 100)
                    {
                        PlaySound("Audio/voice/medic", 1);
                    }

                } break;

            case "radio":
                {
                    if (AllowedSound(false))
                    {
                        PlaySound("Audio/voice/ham", 1);
                    }
                } break;

            case "flyboy":
                {
                    if (AllowedSound(false))
                    {
                        PlaySound("Audio/voice/flyboy", 1);
                    }
                } break;

            case "sniper":
                {
                    if (AllowedSound(false))
                    {
                        PlaySound("Audio/voice/sniper", 1);
                    }

                } break;

            case "parachute":
                {
                    if (AllowedSound(false))
                    {
                        PlaySound("audio/Powerup3", 1);
                    }
                } break;

            case "bullybeef":
                {
                    if (AllowedSound(false))
                    {
                        PlaySound("audio/Powerup3", 0.9f);
                    }

                } break;
        }
    }

    

    /// <summary>
    /// Starts a frenzy: the round limit comes from the level's FrenzyWaves, one of three patterns
    /// is picked at random, the counters are reset, and the start text and faster music begin. The
    /// level bar is paused and the general-hat chance is set to 0. ProcessWave advances the frenzy
    /// on each Playing tick.
    /// </summary>
    public void InitialiseWave()
    {

        int level = Game.m_pInstance.MainGame.GameDetails.Level;
        Game_Data.LevelData levelptr = Game.m_pInstance.MainGame.GameDetails.GameData.LevelDataID(level);

        m_MaxWaveCount = levelptr.Timings.FrenzyWaves;

        m_MoleWaveCount = 0;
        m_WaveMoleTimer = 0.0f;
        // Random.Range with ints excludes 3, so the result is one of the three patterns.
        m_MoleWaveID = UnityEngine.Random.Range(0,3);
        m_DisableWave = false;
        m_WaveCount = 0;

        m_sprFrenzyStart.Load("hud/fingerfrenzy.png", new Vector2(512, 386), enums._ORIGIN.Center);
        m_sprFrenzyStart.Alpha = 0;
        CreateWaveTextAnim();

        Game.m_pInstance.MainGame.GameDetails.LevelBar.Pause = true;
        m_WaveState = _WaveState.StartText;

        Game.m_pInstance.MainGame.GameDetails.GeneralHatPercentage = 0;
        PlaySound("Audio/voice/tenhut01", 0.9f);
     }

    /// <summary>
    /// Intro text: the fade graph holds 0 while the scale goes from 0.5 to 1 over 1500. Both graphs
    /// delete themselves, so AnimCount reaching 0 ends StartText. Music 0 plays at pitch 1.4 and
    /// volume 0.8 meanwhile.
    /// </summary>
    private void CreateWaveTextAnim()
    {
        m_sprFrenzyStart.DeleteAnims();
        Graph.CLinear graph = new Graph.CLinear();
        graph.Add(new Vector4( 0,0,0,0) , 0);
        graph.Add(new Vector4(0, 0, 0, 0), 500);
        graph.Add(new Vector4(0, 0, 0, 0), 1500);
        graph.DeleteWhenFinished = true;
        graph.Loopable = false;
        m_sprFrenzyStart.Add(enums._TRANSFORM.Fade, graph);

        Graph.CLinear scale = new Graph.CLinear();
        scale.Add(new Vector4(0.5f, 0, 0, 0), 0);
        scale.Add(new Vector4(1, 0, 0, 0), 1500);
        scale.DeleteWhenFinished = true;
        scale.Loopable = false;
        m_sprFrenzyStart.Add(enums._TRANSFORM.Scale, scale);

        Game.m_pInstance.MainGame.MusicSpeed(0, 1.4f);
        Game.m_pInstance.MainGame.MusicVolume(0, 0.8f);

    }

    /// <summary>
    /// Outro: only the 1500-long scale graph, whose end lets CheckForEndTextEnd close the frenzy.
    /// Music returns to pitch 1 and volume 0.5, the values StartNewGame uses.
    /// </summary>
    private void EndWaveTextAnim()
    {
        PlaySound("Audio/voice/asWere01", 0.9f);
        m_sprFrenzyStart.DeleteAnims();

        Graph.CLinear scale = new Graph.CLinear();
        scale.Add(new Vector4(0.5f, 0, 0, 0), 0);
        scale.Add(new Vector4(1, 0, 0, 0), 1500);
        scale.DeleteWhenFinished = true;
        scale.Loopable = false;
        m_sprFrenzyStart.Add(enums._TRANSFORM.Scale, scale);
        Game.m_pInstance.MainGame.MusicSpeed(0, 1f);
        Game.m_pInstance.MainGame.MusicVolume(0, 0.5f);
    }

    /// <summary>
    /// Dispatches by phase; Process calls it only while RunningWaveBonus is true.
    /// </summary>
    public void ProcessWave()
    {
        switch (m_WaveState)
        {
            case _WaveState.StartText:
                {
                    CheckForStartTextEnd();
                    break;
                }

                case _WaveState.RunningWave:
                {
                    ProcessRunningWave();
                    break;
                }

                case _WaveState.EndText:
                {
                    CheckForEndTextEnd();
                    break;
                }
        }
    }


    /// <summary>
    /// Render calls it while RunningWaveBonus is true.
    /// </summary>
    public void RenderWave()
    {
        m_sprFrenzyStart.Render();
    }

    private void CheckForStartTextEnd()
    {
        if( m_sprFrenzyStart.AnimCount == 0)
        {
            m_WaveState = _WaveState.RunningWave;
        }
    }

    /// <summary>
    /// Ends the frenzy: clearing RunningWaveBonus lets Process resume normal spawning, and the
    /// level bar is unpaused.
    /// </summary>
    private void CheckForEndTextEnd()
    {
        if (m_sprFrenzyStart.AnimCount == 0)
        {
            m_WaveState = _WaveState.None;
            RunningWaveBonus = false;
            Game.m_pInstance.MainGame.GameDetails.LevelBar.Pause = false;
        }
    }

    /// <summary>
    /// Spawns one pattern mole each time the timer runs out (every 0.03 of FrameTick) and stops
    /// after eight. A round ends when at least eight holes are Static; holes forced off at the
    /// frenzy start are TurnedOff, not Static, so the count only fills as pattern moles finish.
    /// Rounds repeat with the same pattern until m_WaveCount reaches m_MaxWaveCount, and then the
    /// end text starts.
    /// </summary>
    private void ProcessRunningWave()
    {
        m_WaveMoleTimer -= Game.m_pInstance.FrameTick;
        if (m_WaveMoleTimer <= 0.0f)
        {
            m_WaveMoleTimer = m_TimeBetweenMole;
            CreateMoleInWave();

        }

        // Wave counter over Wave Count
        if (m_MoleWaveCount >= 8)
        {
            // After the eighth spawn, m_DisableWave keeps CreateMoleInWave from reading past the
            // last pattern entry until the next round resets it.
            m_MoleWaveCount = 8;
            m_DisableWave = true;
        }

        int wavecount = 0;
        foreach (MoleData molePtr in m_pMoles)
        {
            if (molePtr.State == MoleState.Static)
            {
                wavecount++;
            }
        }

        if (wavecount >= 8)
        {
            // reset wave
            m_WaveCount++;
            // With m_MaxWaveCount at 0 or 1, the first finished round already ends the frenzy.
            if (m_WaveCount >= m_MaxWaveCount)
            {
                
                m_sprFrenzyStart.Load("hud/fingerfrenzy.png", new Vector2(512, 386), enums._ORIGIN.Center);
                m_sprFrenzyStart.Alpha = 0;

                EndWaveTextAnim();

                m_WaveState = _WaveState.EndText;
            }else
            {
                // Next round: the same pattern restarts from its first hole straight away.
                m_DisableWave = false;
                m_MoleWaveCount = 0;
                CreateMoleInWave();
            }
        }
    }

    /// <summary>
    /// Spawns the next pattern hole as a forced bonus mole with index 1 and advances the pattern
    /// position; it does nothing once the wave is disabled.
    /// </summary>
    private void CreateMoleInWave()
    {
        switch (m_MoleWaveID)
        {
            
            case 0:
                {
                    if (!m_DisableWave)
                    {
                        CreateMole(m_Wave1[m_MoleWaveCount], 1, true);
                        m_MoleWaveCount++;
                    }
                } break;

            case 1:
                {
                    if (!m_DisableWave)
                    {
                        CreateMole(m_Wave2[m_MoleWaveCount], 1, true);
                        m_MoleWaveCount++;
                    }
                } break;

            case 2:
                {
                    if (!m_DisableWave)
                    {
                        CreateMole(m_Wave3[m_MoleWaveCount], 1, true);
                        m_MoleWaveCount++;
                    }
                } break;
        }
    }
}
