/*
 * Runs the end-of-level summary screen: it shows the level's hit, miss and bonus counts, picks a
 * title, plate and rank badge, previews the mole tied to the next level, and rolls the bonuses
 * into the score before the player picks play or quit. Initialise must run first, since it loads
 * every sprite and font and builds the level-to-mole table that both Start and SetCorrectMoleData
 * index. Start is then called once per summary to read the finished level from the shared game
 * details and choose images and sounds. Render runs every frame to read touches, draw, count down
 * ClickTimer and animate the score roll-up, which writes the score back into the shared game
 * details.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Game_Summary
{
	/// <summary>
	/// One row of the level table: m_Level is the lowest level the row covers, m_ID indexes
	/// m_MoleList, m_HeightOffset is subtracted from the text's y position, and m_IsDoor makes the
	/// screen show a door in place of the text image.
	/// </summary>
	public class FingerSummary
	{
		public int m_Level;
		public int m_ID = -1;
		public float m_HeightOffset;
		public bool m_IsDoor;
		public string m_ResourceText = string.Empty;
	}
	#region ClickTimer
	/// <summary>
	/// Set to 2.0 by Start; Render counts it down by FrameTick, ignores touches and hides the plate
	/// until it reaches zero, and uses it as the clock for the score roll-up.
	/// </summary>
	private float m_ClickTimer;
	#endregion
	#region Rolling Scores stuff..
	/// <summary>
	/// Values captured in Start so Render can rebuild the score each frame as m_StartScore plus a
	/// growing fraction of the bonuses, never adding them on top of an already raised score.
	/// </summary>
	private int m_StartScore, m_AccuracyBonus, m_BullyBonus;
	#endregion
	#region Sprites
	/// <summary>
	/// Filled in ascending m_Level order by BuildSummaryData; FindIDFromlevel depends on that
	/// order.
	/// </summary>
	private List<FingerSummary> m_SummaryData = new List<FingerSummary>();
	private Sprite m_sprDarkGrey = new Sprite();
	private Sprite m_Background = new Sprite();
	private Sprite m_Plate = new Sprite();
	private Sprite m_Title = new Sprite();
	private Sprite m_Text = new Sprite();
	private Sprite m_Rank = new Sprite();
	private Sprite m_Overlay = new Sprite();
	private Sprite m_HitOverlay = new Sprite();
	private Sprite m_PointsOverlay = new Sprite();
	private Sprite m_DoorTape = new Sprite();
	private Sprite m_sprFingerBody = new Sprite();
	private Sprite m_sprFingerHat = new Sprite();
	private Sprite m_sprFingerFace = new Sprite();
	private Sprite m_sprFingerOverlay = new Sprite();
	private Sprite m_sprUnlockGlow = new Sprite();
	private Sprite m_sprPortalGlow = new Sprite();
	private Sprite m_Door = new Sprite();
	#endregion
	#region Lists
	/// <summary>
	/// Start assigns the game data's own list here, so this field refers to that same list object,
	/// not a copy.
	/// </summary>
	public List<Game_Data.Mole> m_MoleList = new List<Game_Data.Mole>();
	#endregion
	#region Numbers
	private LargeBitmapFont m_Accuracy = new LargeBitmapFont();
	private LargeBitmapFont m_Hit = new LargeBitmapFont();
	private LargeBitmapFont m_Misses = new LargeBitmapFont();
	private LargeBitmapFont m_SpeedBonus = new LargeBitmapFont();
	private LargeBitmapFont m_BonusPoints = new LargeBitmapFont();
	#endregion
	#region Variables
	/// <summary>
	/// True only when Start was told no life was lost and this was not the first level played; the
	/// play button then leaves toward the next level.
	/// </summary>
	private bool m_Increaselevel = true;
	/// <summary>
	/// Holds the last rank whose bounce animation was started; it is not reset by Start, so a rank
	/// already reached in an earlier summary does not animate or play the sound again.
	/// </summary>
	private int m_PreviousRankID = -1;
	private int m_RankID = -1;
	#endregion
	#region HotSPots
	private HotSpot m_hspQuit= new HotSpot();
	private HotSpot m_hspPlay = new HotSpot();
	#endregion
	#region Properties
	public float ClickTimer { get { return m_ClickTimer; } set { m_ClickTimer = value; } }
	public LargeBitmapFont FontAccuracy { get { return m_Accuracy; } }
	public LargeBitmapFont FontHit { get { return m_Hit; } }
	public LargeBitmapFont FontMisses { get { return m_Misses; } }
	public LargeBitmapFont SpeedBonus { get { return m_SpeedBonus; } }
	public LargeBitmapFont BonusPoints { get { return m_BonusPoints; } }
	public HotSpot QuitCollision { get { return m_hspQuit; } set { m_hspQuit = value; } }
	public HotSpot PlayCollision { get { return m_hspPlay; } set { m_hspPlay = value; } }
	#endregion
	public void Initialise()
	{
		#region Light
		m_sprDarkGrey.Load("Textures/darkgreyalpha", new Vector2(512.0f, 386.0f), enums._ORIGIN.Center);
		m_sprDarkGrey.Size = new Vector2(1024.0f, 768.0f);
		#endregion
		#region Background
		m_Background.Load("summary/summary.png", new Vector2(512.0f, 386.0f), enums._ORIGIN.Center);
		m_Plate.Load("summary/nextlevel.png", new Vector2(650.0f, 582.0f), enums._ORIGIN.Center);
		m_Title.Load("summary/perfect.png", new Vector2(502.0f, 162.0f), enums._ORIGIN.Center);
		m_Text.Load("summary/softtop_text.png", new Vector2(256.0f, 543.0f), enums._ORIGIN.Center);
		m_Rank.Load("summary/lancecorporal.png", new Vector2(488.0f, 290.0f), enums._ORIGIN.Center);
		m_Door.Load("summary/lockeddoor.png", new Vector2(255.0f, 640.0f), enums._ORIGIN.BottomCenter);
		m_DoorTape.Load("summary/doortape.png", new Vector2(255.0f, 640.0f), enums._ORIGIN.BottomCenter);
		m_DoorTape.Alpha = 0.0f;
		m_sprUnlockGlow.Load("Textures/door_lock_off", new Vector2(259.0f, 456.0f), enums._ORIGIN.Center);
		m_sprUnlockGlow.Alpha = 0.5f;
		m_sprPortalGlow.Load("Textures/door_glow", new Vector2(260.0f, 335.0f), enums._ORIGIN.Center);
		m_sprPortalGlow.Alpha = 0.0f;
		m_Overlay.Load("Textures/moles/base_whiteflag", new Vector2(242.0f, 448.0f), enums._ORIGIN.BottomCenter);
		m_Overlay.Scale = 0.6f;
		m_Overlay.m_RotationOffset = 20.0f;
		m_HitOverlay.Load("summary/hit1.png", new Vector2(258.0f, 467.0f), enums._ORIGIN.Center);
		m_PointsOverlay.Load("summary/plus5_summary.png", new Vector2(302.0f, 467.0f), enums._ORIGIN.Center);
		#endregion
		#region Numbers
		// m_Hit is fully configured before the other four fonts call Reference(m_Hit); after that
		// call each one is given its own position on the same x of 714, stepping down the screen.
		m_Hit.InitialiseFromXml("Textures/font_largenumbers");
		m_Hit.ScaleWidth = 0.8f;
		m_Hit.ScaleHeight = 0.8f;
		m_Hit.Padding = -11.0f;
		m_Hit.Alignment = LargeBitmapFont._Alignment.LEFT;
		m_Hit.Position = new Vector2(714.0f, 263.0f);
		m_Misses.Reference(m_Hit);
		m_Misses.Position = new Vector2(714.0f, 319.0f);
		m_Misses.Alignment = LargeBitmapFont._Alignment.LEFT;
		m_SpeedBonus.Reference(m_Hit);
		m_SpeedBonus.Position = new Vector2(714.0f, 384.0f);
		m_SpeedBonus.Alignment = LargeBitmapFont._Alignment.LEFT;
		m_Accuracy.Reference(m_Hit);
		m_Accuracy.Position = new Vector2(714.0f,440.0f);
		m_Accuracy.Alignment = LargeBitmapFont._Alignment.LEFT;
		m_BonusPoints.Reference(m_Hit);
		m_BonusPoints.Position = new Vector2(714, 496.0f);
		m_BonusPoints.Alignment = LargeBitmapFont._Alignment.LEFT;
		#endregion
		#region HotSpot
		// Unity Rect takes x, y, width and height, so the quit area spans x 503 to 584 and the
		// play area x 620 to 802, both 63 high.
		m_hspQuit.AddArea(new Rect(503, 549, 81, 63));
		m_hspPlay.AddArea(new Rect(620, 549, 182, 63));
		#endregion
		// Must run before Start, since FindIDFromlevel reads m_SummaryData[0] and would fail on an
		// empty list.
		BuildSummaryData();
		// Looping alpha pulse for the unlock glow, keyed at 0, 300 and 600: it starts at 0.5,
		// drops to 0 and returns to 0.5.
		Graph.CLinear Fade = new Graph.CLinear();
		Fade.Add(new Vector4(0.5f, 0.0f, 0.0f, 0.0f), 0.0f);
		Fade.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f), 300.0f);
		Fade.Add(new Vector4(0.5f, 0.0f, 0.0f, 0.0f), 600.0f);
		Fade.Loopable = true;
		Fade.DeleteWhenFinished = false;
		m_sprUnlockGlow.Add(enums._TRANSFORM.Fade, Fade);

		// Opposite pulse for the portal glow over keys 0 to 1000, rising from 0 to 0.5 and back.
		Graph.CLinear Fade2 = new Graph.CLinear();
		Fade2.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f), 0.0f);
		Fade2.Add(new Vector4(0.5f, 0.0f, 0.0f, 0.0f), 500.0f);
		Fade2.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f), 1000.0f);
		Fade2.Loopable = true;
		Fade2.DeleteWhenFinished = false;
		m_sprPortalGlow.Add(enums._TRANSFORM.Fade, Fade2);
	}

	/// <summary>
	/// Reads the finished level's results from the shared game details, fills the number fonts,
	/// chooses title, plate and sounds, and loads the next mole's preview and its hit and points
	/// overlays.
	/// </summary>
	public void Start(bool _lostlive, bool _firstlevelplayed)
	{
		Game.m_pInstance.MainGame.GameDetails.LevelBar.AllowFlash = false;
		#region Start()
		m_MoleList = Game.m_pInstance.GameData.MoleList;

		m_Increaselevel = !_lostlive && !_firstlevelplayed;
		// Matches the 2.0 that Render's roll-up formula subtracts from, so the roll-up runs from 0
		// to 1 over the full countdown.
		ClickTimer = 2.0f;

		int MolesClicked = Game.m_pInstance.MainGame.GameDetails.MolesClicked;
		int MoleHitCount = Game.m_pInstance.MainGame.GameDetails.LevelMoleCount;
		int MolesMissed = Game.m_pInstance.MainGame.GameDetails.MolesMissed;

		// Medic and white-flag hits count as misses, so they lower the accuracy bonus below.
		MolesMissed += Game.m_pInstance.MainGame.MedicsHit + Game.m_pInstance.MainGame.WhiteFlagsHits;

		int BonusScore = Game.m_pInstance.MainGame.GameDetails.BonusScore;
		int SpeedBonusScore = Game.m_pInstance.MainGame.GameDetails.SpeedScore;
		int Score = Game.m_pInstance.MainGame.GameDetails.Score;
		int Lives = Game.m_pInstance.MainGame.GameDetails.Lives;

		m_StartScore = Score;
		// Ten points off 200 per miss, floored at zero: 3 misses gives 170, 20 or more give 0.
		m_AccuracyBonus = 200 - (MolesMissed * 10);
		if (m_AccuracyBonus <= 0)
		{
			m_AccuracyBonus = 0;
		}

		m_BullyBonus = Game.m_pInstance.MainGame.GameDetails.BonusScore;

		// The "000" format pads to three digits, so 7 of 12 shows as "007/012"; bonus points use
		// four digits.
		m_Hit.Text(MolesClicked.ToString("000") + "/" + MoleHitCount.ToString("000"));
		m_Accuracy.Text(m_AccuracyBonus.ToString("000"));
		m_BonusPoints.Text(BonusScore.ToString("0000"));
		m_SpeedBonus.Text(SpeedBonusScore.ToString("000"));
		m_Misses.Text(MolesMissed.ToString("000"));

		// Runs before the title logic because it loads the preview sprites and text for the mole
		// tied to the next level.
		SetCorrectMoleData();

		#region  _lostlive naughty notes
		bool Perfect = true;
		if (Game.m_pInstance.MainGame.WhiteFlagsHits > 0)
		{
			Perfect = false;
		}

		// If no branch below loads a title, for example all misses zero but clicks not equal to
		// the level's count, m_Title keeps the image from its last load.
		if (MoleHitCount == MolesClicked && MolesMissed == 0 && _lostlive == false && Game.m_pInstance.MainGame.GameDetails.Score != 0 && Perfect)
		{
			m_Title.Load("summary/perfect.png", new Vector2(502.0f, 162.0f), enums._ORIGIN.Center);
			Game.m_pInstance.MainGame.PlaySound("Audio/summary/perfect", 1.0f);
		}
		if (MolesMissed != 0 || Perfect == false)
		{
			if (!_lostlive)
			{
				Game_Data.LevelData CData = Game.m_pInstance.GameData.LevelDataID(Game.m_pInstance.MainGame.GameDetails.Level);
				// PercentageNeeded is treated as a percent: 60 gives Minimum 0.6, and MinToMax is
				// then 1 / 0.4 = 2.5.
				float Minimum = 1.0f * (CData.Timings.PercentageNeeded * 0.01f);
				float Current = Game.m_pInstance.MainGame.GameDetails.TargetBar.Percentage(215.0f);
				float MinToMax = (1.0f / (1.0f - Minimum));

				// Rescales how far Current sits between Minimum and 1 to 0..1: with Minimum 0.6,
				// Current 0.9 gives 0.75 (outstanding), 0.7 gives 0.25 (job done), 0.62 gives 0.05
				// (plum lucky).
				float NewValue = (Current - Minimum) * MinToMax;
				if (Current >= Minimum)
				{
					if (NewValue >= 0.5f)
					{
						m_Title.Load("summary/outstanding.png", new Vector2(502.0f, 162.0f), enums._ORIGIN.Center);
						Game.m_pInstance.MainGame.PlaySound("Audio/summary/outstanding", 1.0f);
					}
					else if (NewValue >= 0.1f)
					{
						m_Title.Load("summary/jobdone.png", new Vector2(502.0f, 162.0f), enums._ORIGIN.Center);
						Game.m_pInstance.MainGame.PlaySound("Audio/summary/jobdone", 1.0f);
					}
					else
					{
						m_Title.Load("summary/plumlucky.png", new Vector2(502.0f, 162.0f), enums._ORIGIN.Center);
						Game.m_pInstance.MainGame.PlaySound("Audio/summary/plumLucky", 1.0f);
					}
				}
				else
				{
					m_Title.Load("summary/jobdone.png", new Vector2(502.0f, 162.0f), enums._ORIGIN.Center);
					Game.m_pInstance.MainGame.PlaySound("Audio/summary/jobDone", 1.0f);
				}
			}
		}

		// The checks from here on run in order and each can overwrite the title and plate set
		// before it, so a zero score's get-ready title wins over game over, which wins over
		// lose-a-life.
		if (_lostlive)
		{
			m_Title.Load("summary/losealive.png", new Vector2(502.0f, 162.0f), enums._ORIGIN.Center);

			m_Plate.Load("summary/playagain.png", new Vector2(650.0f, 582.0f), enums._ORIGIN.Center);

			if (Game.m_pInstance.MainGame.GameDetails.Lives > 0)
			{
				Game.m_pInstance.MainGame.PlaySound("Audio/summary/loseLife", 1.0f);
			}
		}
		else
		{
			m_Plate.Load("summary/nextlevel.png", new Vector2(650.0f, 582.0f), enums._ORIGIN.Center);
		}

		// Uses the lives value captured at the top of Start.
		if (Lives == 0)
		{
			m_Title.Load("summary/gameover.png", new Vector2(502.0f, 162.0f), enums._ORIGIN.Center);
			m_Plate.Load("summary/next.png", new Vector2(650.0f, 582.0f), enums._ORIGIN.Center);
		}

		if (Game.m_pInstance.MainGame.GameDetails.Score == 0)
		{
			m_Title.Load("summary/getready.png", new Vector2(502.0f, 162.0f), enums._ORIGIN.Center);
			// The play plate is placed further right, at x 708, than the other plates at x 650.
			m_Plate.Load("summary/play.png", new Vector2(708.0f, 582.0f), enums._ORIGIN.Center);
		}

		// Sets the badge for the score before any roll-up; Render calls it again as the score
		// rises.
		ModifyRankIconViaScore();
		#endregion

		// Same rule as SetCorrectMoleData: a non-zero score moves one level ahead, so the preview
		// and overlays belong to the next level.
		int level = Game.m_pInstance.MainGame.GameDetails.Level;
		if (Game.m_pInstance.MainGame.GameDetails.Score != 0) level++;
		FingerSummary sum = FindIDFromlevel(level);


		Game_Data.Mole mole = m_MoleList[sum.m_ID];

		// Any hit-point value other than 1 or 2 shows the three-hit overlay.
		if (mole.HitPoints == 1)
		{
			m_HitOverlay.Load("summary/hit1.png", new Vector2(258.0f, 467.0f), enums._ORIGIN.Center);
		}
		else if (mole.HitPoints == 2)
		{
			m_HitOverlay.Load("summary/hit2.png", new Vector2(258.0f, 467.0f), enums._ORIGIN.Center);
		}
		else
		{//==3
			m_HitOverlay.Load("summary/hit3.png", new Vector2(258.0f, 467.0f), enums._ORIGIN.Center);
		}

		// Values outside the listed set leave the points overlay with whichever image it last
		// loaded.
		int Value = mole.Points;
		if (Value == 5)
		{
			m_PointsOverlay.Load("summary/plus5_summary.png");
		}
		if (Value == 10)
		{
			m_PointsOverlay.Load("summary/plus10_summary.png");
		}
		if (Value == 15)
		{
			m_PointsOverlay.Load("summary/plus15_summary.png");
		}
		if (Value == 20)
		{
			m_PointsOverlay.Load("summary/plus20_summary.png");
		}
		if (Value == 25)
		{
			m_PointsOverlay.Load("summary/plus25_summary.png");
		}
		if (Value == 50)
		{
			m_PointsOverlay.Load("summary/plus50_summary.png");
		}
		if (Value == 75)
		{
			m_PointsOverlay.Load("summary/plus75_summary.png");
		}
		if (Value == 100)
		{
			m_PointsOverlay.Load("summary/plus100_summary.png");
		}
		if (Value == -5)
		{
			m_PointsOverlay.Load("summary/negative5_summary.png");
		}
		if (Value == -10)
		{
			m_PointsOverlay.Load("summary/negative10_summary.png");
		}
		if (Value == -15)
		{
			m_PointsOverlay.Load("summary/negative15_summary.png");
		}
		if (Value == -20)
		{
			m_PointsOverlay.Load("summary/negative20_summary.png");
		}
		if (Value == -25)
		{
			m_PointsOverlay.Load("summary/negative25_summary.png");
		}
		if (Value == -50)
		{
			m_PointsOverlay.Load("summary/negative50_summary.png");
		}
		if (Value == -75)
		{
			m_PointsOverlay.Load("summary/negative75_summary.png");
		}
		if (Value == -100)
		{
			m_PointsOverlay.Load("summary/negative100_summary.png");
		}
		// Fixed levels override the overlays chosen from the mole data: levels 1 and 7 get the
		// negative hit image, level 1 also the random-points image, and levels 4 and 15 the
		// single-hit image, with 15 also the extra-life image.
		if (level == 1 || level == 7)
		{
			m_HitOverlay.Load("summary/hit1negative.png", new Vector2(258.0f, 467.0f), enums._ORIGIN.Center);
			if (level == 1)
			{
				m_PointsOverlay.Load("summary/negative_randompoints_summary.png");
			}

		}
		if (level == 4 || level == 15)
		{
			m_HitOverlay.Load("summary/hit1.png", new Vector2(258.0f, 467.0f), enums._ORIGIN.Center);
			if (level == 15)
			{
				m_PointsOverlay.Load("summary/pluslife_summary.png");
			}
		}

		// Incremented once per Start call.
		Game.m_pInstance.MainGame.GameDetails.GeneralHatPercentage++;
		#endregion
	}
	/// <summary>
	/// Handles input before drawing, so a play press returns straight away and that frame draws
	/// nothing.
	/// </summary>
	public void Render()
	{
		#region Render()

		Game_Controller.CTouch ctr = null;
		for (int i = 0; i < Game.m_pInstance.GameController.HowManyTouches(); i++)
		{
			ctr = Game.m_pInstance.GameController.TouchData(i);
			// Touches only count while swiping and after ClickTimer has run out, so the opening
			// countdown cannot be skipped.
			if (ctr.m_State == Game_Controller._STATE.Swiping && ClickTimer <= 0.0f)
			{
				if (m_hspPlay.Check(ctr.m_vPosition.x, ctr.m_vPosition.y, true))
				{
					// With lives used up, a score that makes the high-score list sends the game to
					// GameOver; otherwise the game details are reset to a fresh game with score
					// zero and the state stays on exiting to the same level.
					if (!m_Increaselevel)
					{
						Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.ExitSummaryScreenSameLevel;
						// Same level but if the number of lives is 0 we need to figure out where to take the user
						if (Game.m_pInstance.MainGame.GameDetails.Lives <= 0)
						{
							if (Game.m_pInstance.Title.HighScore.IsScoreWithinList(Game.m_pInstance.MainGame.GameDetails.Score))
							{
								Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.GameOver;
							}
							else
							{
								//Restart the same game all over again
								Game.m_pInstance.MainGame.GameDetails.SetStartGameVariables();
								Game.m_pInstance.MainGame.GameDetails.UpdateLevel();
								Game.m_pInstance.MainGame.GameDetails.UpdateLives();
								Game.m_pInstance.MainGame.GameDetails.Score = 0;
								Game.m_pInstance.MainGame.GameDetails.Start();
							}
						}
					}
					else
					{
						Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.ExitSummaryScreen;
					}
					// Cleared on every play press, so later summaries in this run use the roll-up
					// branch at the end of Render.
					Game.m_pInstance.MainGame.FirstLevelPlayed = false;
					ctr.Clear();
					return;
				} // Continue
				else if (Game.m_pInstance.MainGame.GameDetails.Score != 0)
				{
					if (m_hspQuit.Check(ctr.m_vPosition.x, ctr.m_vPosition.y, true))
					{
						Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.QuitGame;
					} // Back to Menu
					ctr.Clear();
				}
			}
		}

		// Drawn in this order, so later sprites appear over earlier ones.
		m_sprDarkGrey.Render();

		m_Background.Render();

		m_Hit.Render();
		m_Misses.Render();
		m_Accuracy.Render();
		m_SpeedBonus.Render();
		m_BonusPoints.Render();

		m_Title.Render();
		m_Text.Render();
		// Matches ModifyRankIconViaScore, which only sets a rank id from 500 upward.
		if (Game.m_pInstance.MainGame.GameDetails.Score >= 500)
		{
			m_Rank.Render();
		}
		m_sprFingerBody.Render();
		m_sprFingerFace.Render();
		m_sprFingerHat.Render();
		m_sprFingerOverlay.Render();

			if (Game.m_pInstance.MainGame.GameDetails.Level == 0 && Game.m_pInstance.MainGame.GameDetails.Score != 0)
			{
				m_Overlay.Render();
			}

			m_HitOverlay.Render();
			m_PointsOverlay.Render();
			m_Door.Render();
			m_sprUnlockGlow.Render();
			m_sprPortalGlow.Render();

			m_DoorTape.Render();

			// ClickTimer may end below zero after this subtraction; the roll-up below clamps it
			// back to zero.
			if (ClickTimer > 0.0f)
			{
				ClickTimer -= Game.m_pInstance.FrameTick;
			}
			else
			{
				m_Plate.Render();
			}

			//we need this if we hit continue and get taken back to the title screen we dont want this to count the bonus again
			if (Game.m_pInstance.MainGame.GameDetails.Score != 0 && Game.m_pInstance.MainGame.FirstLevelPlayed == false)
			{
				if (ClickTimer <= 0.0f)
				{
					ClickTimer = 0.0f;
				}

				// Turns the countdown into progress: ClickTimer 2 gives 0, 1.5 gives 0.25, 0 gives
				// 1.
				float Percent = (2.0f - ClickTimer) * 0.5f;
				// Score is rebuilt from m_StartScore each frame, rounding up: start 1000 with
				// speed 50, accuracy 170 and bully 80 gives 1150 at halfway and 1300 at the end.
				float ScoreDisplay = Mathf.Lerp(0, Game.m_pInstance.MainGame.GameDetails.SpeedScore + m_AccuracyBonus + m_BullyBonus, Percent);
				Game.m_pInstance.MainGame.GameDetails.Score = m_StartScore + Mathf.CeilToInt(ScoreDisplay);

				float Speed = Mathf.Lerp(0, Game.m_pInstance.MainGame.GameDetails.SpeedScore, Percent);
				// The separate counters round down while the score rounds up, so at an odd moment
				// they can sum one less than the amount added.
				m_SpeedBonus.Text(Mathf.FloorToInt(Speed).ToString("000"));

				float Accurate = Mathf.Lerp(0, m_AccuracyBonus, Percent);
				m_Accuracy.Text(Mathf.FloorToInt(Accurate).ToString("000"));

				float bully = Mathf.Lerp(0, m_BullyBonus, Percent);
				m_BonusPoints.Text(Mathf.FloorToInt(bully).ToString("0000"));
				// Checked every frame so a threshold crossed during the roll-up triggers the rank
				// animation at once.
				ModifyRankIconViaScore();
			}
			else
			{
				// Without the roll-up the three bonus counters are forced to zero, while the score
				// is left unchanged.
				m_SpeedBonus.Text("000");
				m_Accuracy.Text("000");
				m_BonusPoints.Text("0000");
			}
		#endregion
	}

	/// <summary>
	/// Adds rows with arguments in the order mole id, then level; the list must stay in ascending
	/// level order for FindIDFromlevel, and the row at level 0 serves as its fallback.
	/// </summary>
	private void BuildSummaryData()
	{
		#region BuildSummaryData()
		// Level 0
		AddSummaryData(0, 0, "summary/softtop_text.png", 0, false);
		// Level 1
		AddSummaryData(0, 1, "summary/whiteflag_text.png", -12.0f, false);
		// LOCKED
		AddSummaryData(0, 2, "summary/lockeddoor.png", -12, true);
		// Level 2
		AddSummaryData(2, 3, "summary/hardtop_text.png", -2.0f, false);
		// Level 3
		AddSummaryData(11, 4, "summary/bullybeef_text.png", -12.0f, false);
		// LOCKED
		AddSummaryData(0, 5, "summary/lockeddoor.png", -12, true);
		// Level 4
		AddSummaryData(7, 6, "summary/ham_text.png", -12.0f, false);
		// Level 5
		AddSummaryData(5, 7, "summary/medic_text.png", -12.0f, false);
		// LOCKED
		AddSummaryData(0, 8, "summary/lockeddoor.png", -12, true);
		// Level 6
		AddSummaryData(8, 9, "summary/flyboy_text.png", -12.0f, false);
		// LOCKED
		AddSummaryData(0, 10, "summary/lockeddoor.png", -12, true);
		// Level 7
		AddSummaryData(9, 11, "summary/skinny_text.png", -12.0f, false);
		// LOCKED
		AddSummaryData(0, 12, "summary/lockeddoor.png", -12, true);
		// LOCKED
		AddSummaryData(0, 13, "summary/lockeddoor.png", -12, true);
		// Level 8
		AddSummaryData(3, 14, "summary/treadheadA_text.png", -12.0f, false);
		// Level 9
		AddSummaryData(10, 15, "summary/parachute_text.png", -12.0f, false);
		// LOCKED
		AddSummaryData(0, 16, "summary/lockeddoor.png", -12, true);
		// Level 10
		AddSummaryData(4, 17, "summary/treadheadB_text.png", -12.0f, false);
		// LOCKED
		AddSummaryData(0, 18, "summary/lockeddoor.png", -12, true);
		// Level 11
		AddSummaryData(1, 19, "summary/general_text.png", -13.0f, false);
		// LOCKED
		AddSummaryData(0, 20, "summary/lockeddoor.png", -12, true);
		#endregion
	}

	/// <summary>
	/// Returns the last row whose m_Level is at most _level, which in this ascending table is the
	/// highest level not above it: level 3 gives the level-3 row, level 25 the level-20 row, and a
	/// negative level falls back to the first row.
	/// </summary>
	private FingerSummary FindIDFromlevel(int _level)
	{
		#region FindIDFromlevel()
		FingerSummary UseMe = m_SummaryData[0]; //We don't want the game to crash because one mole wasn't available
		foreach (FingerSummary Sum in m_SummaryData)
		{
			if (_level >= Sum.m_Level)
			{
				UseMe = Sum;
			}
		}

		return UseMe;
		#endregion
	}

	/// <summary>
	/// Loads the text, body, hat, face and optional overlay sprites of the mole for the next level,
	/// and switches between showing that text and showing the door with its glows.
	/// </summary>
	private void SetCorrectMoleData()
	{
		#region SetCorrectMoleData()
		m_sprFingerOverlay.Visible = false;
		int level = Game.m_pInstance.MainGame.GameDetails.Level;
		if (Game.m_pInstance.MainGame.GameDetails.Score != 0) level++;
		FingerSummary sum = FindIDFromlevel(level);
		// The offset is subtracted, so -12 moves the text down to y 555.
		m_Text.Load(sum.m_ResourceText, new Vector2(256.0f, 543.0f - sum.m_HeightOffset), enums._ORIGIN.Center);
		Game_Data.Mole mole = m_MoleList[sum.m_ID];
		Game_Data.MoleResource res = mole.Resource;

		m_sprFingerBody.Load(res.Pouch.Graphic, new Vector2(260.0f, 445.0f), enums._ORIGIN.BottomCenter);
		// The body offset is scaled by 0.6, while the hat, face and overlay offsets use 0.62.
		m_sprFingerBody.Position += res.Pouch.Offset * 0.6f;
		m_sprFingerBody.Scale = 0.62f;
		// These two levels replace the body's position outright, dropping the offset added just
		// above.
		if (level == 15 || level == 4)
		{
			m_sprFingerBody.Scale = 0.85f;
			m_sprFingerBody.Position = new Vector2(260.0f, 437.0f);
		}
		
		m_sprFingerHat.Load(res.Hat.Graphic, new Vector2(260.0f, 445.0f), enums._ORIGIN.Center);
		m_sprFingerHat.Position += res.Hat.Offset * 0.62f;
		m_sprFingerHat.Scale = 0.62f;

		m_sprFingerFace.Load(res.FaceNormal.Graphic, new Vector2(260.0f, 445.0f), enums._ORIGIN.Center);
		m_sprFingerFace.Position += res.FaceNormal.Offset * 0.62f;
		m_sprFingerFace.Scale = 0.62f;

		// Any mole whose name contains "medic", in any letter case, gets the stethoscope overlay;
		// all others keep it hidden from the start of this method.
		if (mole.Name.IndexOf("medic", System.StringComparison.OrdinalIgnoreCase) != -1)
		{
			m_sprFingerOverlay.Visible = true;
			m_sprFingerOverlay.Load("Textures/moles/medic_stethoscope", new Vector2(260.0f, 509.0f), enums._ORIGIN.Center);
			m_sprFingerOverlay.Position += res.FaceNormal.Offset * 0.62f;
			m_sprFingerOverlay.Scale = 0.62f;
		}

		// Reset each call so tape from an earlier summary does not carry over to a row that is not
		// a door.
		m_DoorTape.Alpha = 0.0f;
		if (sum.m_IsDoor == false)
		{
			m_Door.Visible = false;
			m_Text.Visible = true;
			m_sprUnlockGlow.Visible = false;
			m_sprPortalGlow.Visible = false;
		}
		else
		{
			m_Door.Visible = true;
			m_Text.Visible = false;

			// DeleteAnims runs before a fade is added again below, so repeated Start calls end
			// with one fade on the glow, not one more each time.
			m_sprUnlockGlow.DeleteAnims();
			// Rows at level 20 or above show a steady half-alpha glow and the tape, with no
			// pulsing and no portal glow.
			if (sum.m_Level >= 20)//just in case
			{
				m_sprUnlockGlow.DeleteAnims();
				m_sprUnlockGlow.Alpha = 0.5f;
				m_sprUnlockGlow.Visible = true;
				m_sprPortalGlow.Visible = false;
				m_DoorTape.Alpha = 0.5f;
			}
			else
			{
				// Same looping pulse as the one Initialise sets up.
				Graph.CLinear Fade = new Graph.CLinear();
				Fade.Add(new Vector4(0.5f, 0.0f, 0.0f, 0.0f), 0.0f);
				Fade.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f), 300.0f);
				Fade.Add(new Vector4(0.5f, 0.0f, 0.0f, 0.0f), 600.0f);
				Fade.Loopable = true;
				Fade.DeleteWhenFinished = false;
				m_sprUnlockGlow.Add(enums._TRANSFORM.Fade, Fade);
				m_sprUnlockGlow.Visible = true;
				m_sprPortalGlow.Visible = true;
			}
		}
		#endregion
	}

	private void AddSummaryData(int _id, int _level, string _resource, float _heightoffset, bool _isdoor)
	{
		FingerSummary toadd = new FingerSummary();
		toadd.m_ID = _id;
		toadd.m_Level = _level;
		toadd.m_ResourceText = _resource;
		toadd.m_HeightOffset = _heightoffset;
		toadd.m_IsDoor = _isdoor;
		m_SummaryData.Add(toadd);
	}

	/// <summary>
	/// Maps the current score to a rank badge image and id, and starts a bounce animation and sound
	/// when the id differs from the last one animated.
	/// </summary>
	private void ModifyRankIconViaScore()
	{
		int Score = Game.m_pInstance.MainGame.GameDetails.Score;
		// Below 500 the lance corporal image loads but m_RankID keeps its old value, so no
		// animation runs; a negative score matches no branch and leaves image and id as they were.
		if ((Score >= 0 && Score < 2000))
		{
			if (Score >= 500)
			{
				m_RankID = 0;
			}
			m_Rank.Load("summary/lancecorporal.png", new Vector2(488.0f, 290.0f), enums._ORIGIN.Center);
		}
		else if (Score >= 2000 && Score < 5000)
		{
			m_RankID = 1;
			m_Rank.Load("summary/corporal.png", new Vector2(488.0f, 290.0f), enums._ORIGIN.Center);
		}
		else if (Score >= 5000 && Score < 10000)
		{
			m_RankID = 2;
			m_Rank.Load("summary/sergeant.png", new Vector2(488.0f, 290.0f), enums._ORIGIN.Center);
		}
		else if (Score >= 10000 && Score < 20000)
		{
			m_RankID = 3;
			m_Rank.Load("summary/staffsergeant.png", new Vector2(488.0f, 290.0f), enums._ORIGIN.Center);
		}
		else if (Score >= 20000 && Score < 45000)
		{
			m_RankID = 4;
			m_Rank.Load("summary/secondlieutenant.png", new Vector2(488.0f, 290.0f), enums._ORIGIN.Center);
		}
		else if (Score >= 45000 && Score < 70000)
		{
			m_RankID = 5;
			m_Rank.Load("summary/lieutenant.png", new Vector2(488.0f, 290.0f), enums._ORIGIN.Center);
		}
		else if (Score >= 70000 && Score < 100000)
		{
			m_RankID = 6;
			m_Rank.Load("summary/captain.png", new Vector2(488.0f, 290.0f), enums._ORIGIN.Center);
		}
		else if (Score >= 100000)
		{
			m_RankID = 7;
			m_Rank.Load("summary/brigadier.png", new Vector2(488.0f, 290.0f), enums._ORIGIN.Center);
		}

		if (m_RankID != m_PreviousRankID)
		{
			m_PreviousRankID = m_RankID;

			m_Rank.DeleteAnims();

			// Scales the animation's key times: 0, 750, 1000, 1250, 1500 and 1750 become 0, 300,
			// 400, 500, 600 and 700.
			float Speed = 0.4f;
		
			// The scale overshoots to 1.32, falls to 0.85, then settles through 1.08 and 0.95 at
			// 1.0; the animation plays once and is removed when finished.
			Graph.CLinear Scale = new Graph.CLinear();
			Scale.Add(new Vector4(0.75f, 0.0f, 0.0f, 0.0f), (0.0f * Speed));
			Scale.Add(new Vector4(1.32f, 0.0f, 0.0f, 0.0f), (750.0f * Speed));
			Scale.Add(new Vector4(0.85f, 0.0f, 0.0f, 0.0f), (1000.0f * Speed));
			Scale.Add(new Vector4(1.08f, 0.0f, 0.0f, 0.0f), (1250.0f * Speed));
			Scale.Add(new Vector4(0.95f, 0.0f, 0.0f, 0.0f), (1500.0f * Speed));
			Scale.Add(new Vector4(1.00f, 0.0f, 0.0f, 0.0f), (1750.0f * Speed));
			Scale.Loopable = false;
			Scale.DeleteWhenFinished = true;
			m_Rank.Add(enums._TRANSFORM.Scale, Scale);

			// Played together with the animation, so it sounds only when the rank id changes.
			Game.m_pInstance.MainGame.PlaySound("Audio/rankUp", 0.8f);
		}
	}
}
