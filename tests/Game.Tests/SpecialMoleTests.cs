/*
 * Starts each game from a saved level, score and lives through the title's Resume button. It then
 * checks what special moles do when tapped or left alone: white flags, medics, gunners,
 * parachutes, bully beef and the general. A test may start the game again from a fresh save, which
 * clears the scene.
 */
using UnityEngine;
using Xunit;

public class SpecialMoleTests
{
    [Fact]
    public void AWhiteFlagCostsTheMolesPointsAndAMedicCostsItsOwn()
    {
        Game game = Play.StartPlaying(Play.TitleResume, 1, Play.SavedGame(1, 100, 3));
        Game_Details details = game.MainGame.GameDetails;
        int hole = -1;
        for (int tries = 0; tries < 20 && game.MainGame.WhiteFlagsHits == 0; tries++)
        {
            int score = details.Score;
            hole = Play.TapMole("softhat");
            // WhiteFlagsHits is read after the tap, so the tap that counted a white flag expects 5
            // taken off, for instance 120 to 115, while every other softhat adds 5.
            Assert.Equal(score + (game.MainGame.WhiteFlagsHits == 0 ? 5 : -5), details.Score);
        }
        Assert.Equal(1, game.MainGame.WhiteFlagsHits);
        // After the flag's tap, WaitForHole hits soldiers in other holes for up to 10 s until one
        // stands in the flag's hole.
        Play.Wait(0.6f);
        Assert.True(Play.WaitForHole(hole, 10));   // the hole takes soldiers again

        game = Play.StartPlaying(Play.TitleResume, 1, Play.SavedGame(7, 1000, 3));
        Play.TapMole("medic");
        // Hitting a medic takes 25 from the score: 1000 becomes 975.
        Assert.Equal(975, game.MainGame.GameDetails.Score);
        Assert.Equal(1, game.MainGame.MedicsHit);
        // a medic left alone costs nothing
        game = Play.StartPlaying(Play.TitleResume, 1, Play.SavedGame(7, 1000, 3));
        int medic = Play.WaitForMole("medic", 30);
        // Up to 600 frames, ten seconds, for the medic to go down by himself.
        for (int frame = 0; frame < 600 && Play.UpMole("medic", medic) != -1; frame++)
            Play.Frame();
        Play.Wait(1);   // he has gone down
        Assert.Equal(new int[] { -1, 0, 0 }, new int[] { Play.UpMole("medic", medic), game.MainGame.WhiteFlagsHits, game.MainGame.MedicsHit });
    }

    [Fact]
    public void AGunnerLeftUpFires()
    {
        Game game = Play.StartPlaying(Play.TitleResume, 1, Play.SavedGame(14, 100, 3));
        Game_Details details = game.MainGame.GameDetails;
        Assert.NotEqual(-1, Play.WaitForMole("gunner", 30));
        // Up to 300 frames, five seconds, for the gunner to fire and take a life.
        for (int frame = 0; frame < 300 && details.Lives == 3; frame++)
            Play.Frame();
        Assert.Equal(2, details.Lives);
        // The red flash is checked one frame after the life is lost.
        Play.Frame();
        Assert.True(details.RedHitGraphic.Alpha > 0);
    }

    [Fact]
    public void AParachuteGivesALifeAndABullyBeefItsBonus()
    {
        Game game = Play.StartPlaying(Play.TitleResume, 2, Play.SavedGame(15, 100, 2));
        int hole = Play.WaitForMole("parachute", 60);
        Assert.True(hole >= 6);   // a back hole
        Play.Wait(1.5f);
        Rect parachute = Play.MoleRect("parachute", hole);
        // He falls, so the tap goes to where he is drawn now rather than to the hole's target.
        Play.Tap(parachute.x + parachute.width / 2, parachute.y + parachute.height / 2);
        Assert.Equal(3, game.MainGame.GameDetails.Lives);

        // once his fall has ended, a tap on him gives nothing, counts as a miss, and the level goes on
        game = Play.StartPlaying(Play.TitleResume, 2, Play.SavedGame(15, 100, 2));
        hole = Play.WaitForMole("parachute", 60);
        // Frames pass until his drawn rect stays the same from one frame to the next, so his fall
        // has ended.
        do
        {
            parachute = Play.MoleRect("parachute", hole);
            Play.Frame();
        } while (!parachute.Equals(Play.MoleRect("parachute", hole)));
        Play.Tap(parachute.x + parachute.width / 2, parachute.y + parachute.height / 2);
        Play.Frame();
        Game_Details details = game.MainGame.GameDetails;
        // Lives stay at 2 and the score drops from 100 to 95, as for a miss, with no bonus.
        Assert.Equal(new int[] { 2, 95, 0 }, new int[] { details.Lives, details.Score, details.BonusScore });
        Assert.Equal(Game_MainGame._MAINGAME.Playing, game.MainGame.State);

        game = Play.StartPlaying(Play.TitleResume, 1, Play.SavedGame(4, 100, 3));
        Play.TapMole("bullybeef");
        Assert.Equal(50, game.MainGame.GameDetails.BonusScore);
        // The bully beef's 50 goes to the bonus and into the score, 100 to 150.
        Assert.Equal(150, game.MainGame.GameDetails.Score);
    }

    [Fact]
    public void AGeneralsHatStartsTheFingerFrenzyAndTheClockWaits()
    {
        Game game = Play.StartPlaying(Play.TitleResume, 1, Play.SavedGame(19, 100, 3));
        Game_Details details = game.MainGame.GameDetails;
        int hole = Play.TapMole("general");
        Assert.Equal(200, details.Score);
        Play.Wait(0.6f);   // he goes down, then throws his hat
        Play.Tap(Play.HoleTarget(hole).x, Play.HoleTarget(hole).y);
        Assert.True(game.MainGame.RunningWaveBonus);

        float clock = details.LevelBar.Graphic.Size.x;
        Play.Wait(1.0f);
        // The bar keeps its width while the frenzy runs.
        Assert.Equal(clock, details.LevelBar.Graphic.Size.x);
        Assert.NotEqual(-1, Play.WaitForMole("general", 5));   // the waves
        int score = details.Score;
        // a finger on the corner by the pause button is no miss, even as the frenzy ends and no soldier is up
        for (int frame = 0; frame < 1800 && game.MainGame.RunningWaveBonus; frame++)
            Play.Frame(Play.Finger(150, 30, TouchPhase.Began));
        Assert.False(game.MainGame.RunningWaveBonus);
        Assert.Equal(score, details.Score);
        // The bar is back to its width from before the frenzy, compared to zero decimal places,
        // and it runs down again only once the frenzy is over.
        Assert.Equal(clock, details.LevelBar.Graphic.Size.x, 0);
        Play.Wait(1.0f);
        Assert.True(details.LevelBar.Graphic.Size.x < clock);

        // left alone, he ends his throw and his hole takes soldiers again
        game = Play.StartPlaying(Play.TitleResume, 1, Play.SavedGame(19, 100, 3));
        hole = Play.TapMole("general");
        Play.Wait(0.6f);
        Assert.True(Play.WaitForHole(hole, 10));
    }
}
