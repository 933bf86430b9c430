/*
 * Tests the drawing pieces on their own, after Play.Start has set up a scene. It checks where a
 * Sprite lands for each origin, scale, parent and scene offset, and how hiding works with loading
 * and animation. It also checks how Scene2D and the game's stages drop items, how bitmap fonts
 * place glyphs, and when a non-looping particle system draws, each by rendering and reading
 * GUI.drawCalls.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WidgetTests
{
    const string Body = "moles/softhat_base.png";   // 200 x 330 on the contact sheet

    /// <summary>
    /// Renders one item or scene into an emptied GUI.drawCalls, asserts it drew exactly once, and
    /// returns that call's rect.
    /// </summary>
    static Rect Draw(Baseitem _item)
    {
        GUI.drawCalls.Clear();
        _item.Render();
        Assert.Single(GUI.drawCalls);
        return GUI.drawCalls[0].position;
    }

    static Rect Draw(Scene2D _scene)
    {
        GUI.drawCalls.Clear();
        _scene.Render();
        Assert.Single(GUI.drawCalls);
        return GUI.drawCalls[0].position;
    }

    [Fact]
    public void ASpritesRectFollowsItsOriginScaleParentAndScene()
    {
        Play.Start();
        Sprite sprite = new Sprite();
        sprite.Load(Body, new Vector2(100, 400), enums._ORIGIN.Center);
        sprite.Scale = 0.5f;
        // The body's 200 by 330 scales to 100 by 165; centred on (100, 400), its corner is (100 -
        // 50, 400 - 82.5).
        Assert.Equal(new Rect(50, 317.5f, 100, 165), Draw(sprite));
        sprite.Origin = enums._ORIGIN.TopLeft;
        Assert.Equal(new Rect(100, 400, 100, 165), Draw(sprite));
        sprite.Origin = enums._ORIGIN.LeftCenter;
        Assert.Equal(new Rect(100, 317.5f, 100, 165), Draw(sprite));
        sprite.Origin = enums._ORIGIN.BottomCenter;
        // BottomCenter puts the bottom edge at y 400, so the top is 400 - 165 = 235, and (100,
        // 410) falls below it.
        Assert.Equal(new Rect(50, 235, 100, 165), Draw(sprite));
        Assert.True(sprite.PointWithinArea(new Vector2(100, 300)));
        Assert.False(sprite.PointWithinArea(new Vector2(100, 410)));
        Assert.Equal(new Vector2(100, 317.5f), sprite.CenterPoint());

        // a hat follows its body
        Sprite hat = new Sprite();
        hat.Load(Body, new Vector2(0, -100), enums._ORIGIN.TopLeft);
        hat.Parent = sprite;
        // The hat's (0, -100) is added to the body's position (100, 400), not to its drawn corner,
        // and the body's scale is not applied, so the hat draws at full size.
        Assert.Equal(new Rect(100, 300, 200, 330), Draw(hat));

        Scene2D scene = new Scene2D();
        scene.Add(sprite);
        scene.Position = new Vector2(10, -20);
        // The scene's offset moves the body's rect from (50, 235) to (60, 215).
        Assert.Equal(new Rect(60, 215, 100, 165), Draw(scene));
    }

    [Fact]
    public void AHiddenSpriteKeepsItsAnimationsAndLoadKeepsItHidden()
    {
        Game game = Play.Start();
        Sprite sprite = new Sprite();
        sprite.Load(Body, new Vector2(100, 100), enums._ORIGIN.Center);
        sprite.Visible = false;
        sprite.Load("moles/softhat_hat.png");
        // Loading a new image does not make a hidden sprite visible again.
        Assert.False(sprite.Visible);

        Graph.CLinear fade = new Graph.CLinear();
        fade.Add(new Vector4(0.5f, 0, 0, 0), 0);
        fade.Add(new Vector4(0, 0, 0, 0), 100);
        fade.Loopable = false;
        sprite.Add(enums._TRANSFORM.Fade, fade);
        GUI.drawCalls.Clear();
        game.FrameTick = 0.05f;
        sprite.Render();
        sprite.Render();
        sprite.Render();
        // Three renders at 0.05 s a tick run the fade while the sprite is hidden; afterwards the
        // fade is gone from the sprite, Alpha is 0, and nothing was drawn.
        Assert.Equal(0, sprite.AnimCount);
        Assert.Equal(0.0f, sprite.Alpha);
        Assert.Empty(GUI.drawCalls);

        // art that is missing draws nothing, and keeps the size
        sprite.Visible = true;
        sprite.Load("title/logo.png");
        Assert.Equal(new Vector2(160, 80), sprite.Size);
        sprite.Render();
        Assert.Empty(GUI.drawCalls);
    }

    [Fact]
    public void ASceneDropsWhatLeavesItsItemsAndMovesItsFonts()
    {
        Play.Start();
        Sprite a = new Sprite();
        a.Load(Body, new Vector2(100, 100), enums._ORIGIN.Center);
        Sprite b = new Sprite();
        b.Load(Body, new Vector2(300, 100), enums._ORIGIN.Center);
        Scene2D scene = new Scene2D();
        scene.Add(a);
        scene.Add(b);
        scene.Items.Remove(scene.Find(a));
        Assert.Equal(new Baseitem[] { b }, scene.Children);
        // Only b remains, centred on (300, 100), so it draws from (300 - 100, 100 - 165).
        Assert.Equal(new Rect(200, -65, 200, 330), Draw(scene));
        scene.Items.Clear();
        Assert.Empty(scene.Children);

        // the game's stages give up one sprite, or all of them
        Game_SceneRendering stages = new Game_SceneRendering();
        stages.AddToFrontStage(a);
        stages.AddToFrontStage(b);
        stages.AddToBackStage(b);
        // a was on the front stage only, so removing it leaves b on both.
        stages.RemoveFromStage(a);
        Assert.Equal(new Baseitem[] { b }, stages.FrontStage.Children);
        Assert.Equal(new Baseitem[] { b }, stages.BackStage.Children);
        // A null removes every item from both stages.
        stages.RemoveFromStage(null);
        Assert.Empty(stages.FrontStage.Children);
        Assert.Empty(stages.BackStage.Children);
        GUI.drawCalls.Clear();
        // The scene's items were cleared above, so it draws nothing.
        scene.Render();
        Assert.Empty(GUI.drawCalls);

        LargeBitmapFont font = new LargeBitmapFont();
        font.InitialiseFromXml("Textures/font_largenumbers");
        font.Position = new Vector2(500, 300);
        font.Text("7");
        scene.Add(font);
        scene.Position = new Vector2(0, -50);
        // The 32 by 32 glyph of 7 draws 16 left of x 500 and 16 above y 300 - 50, the scene having
        // moved it up 50.
        Assert.Equal(new Rect(484, 234, 32, 32), Draw(scene));

        // a centred text that moves keeps its alignment, past a symbol the font lacks
        LargeBitmapFont moved = new LargeBitmapFont();
        moved.InitialiseFromXml("Textures/font_largenumbers");
        moved.Alignment = LargeBitmapFont._Alignment.CENTER;
        moved.IgnoreDirtyFlag = true;
        moved.Text("7x10");
        moved.Position = new Vector2(500, 300);
        moved.UpdatePosition();
        GUI.drawCalls.Clear();
        moved.Render();
        List<DrawCall> calls = new List<DrawCall>(GUI.drawCalls);
        // The same text set again must draw every glyph where the first render did.
        moved.Text("7x10");
        GUI.drawCalls.Clear();
        moved.Render();
        Assert.Equal(GUI.drawCalls.ConvertAll(delegate(DrawCall _call) { return _call.position; }),
            calls.ConvertAll(delegate(DrawCall _call) { return _call.position; }));
    }

    [Fact]
    public void AParticleSystemThatDoesNotLoopWaitsForReset()
    {
        Game game = Play.Start();
        UIParticleSystem system = new UIParticleSystem();
        system.Count = 3;
        system.Loop = false;
        system.SetTexture("Textures/contactsheet");
        system.Life.Set(0.5f, 0.5f);
        system.Position = new Vector2(200, 200);
        system.Direction = new minmaxVector2(new minmaxFloat(0, 0), new minmaxFloat(-100, -100));
        Graph.CLinear alpha = new Graph.CLinear();
        alpha.Add(new Vector4(0.5f, 0, 0, 0), 0);
        alpha.Add(new Vector4(0, 0, 0, 0), 1);
        system.AddAlphaTable(alpha);
        game.FrameTick = 0.25f;
        GUI.drawCalls.Clear();
        // Before Reset nothing is emitted, even with the system set up.
        system.Render();
        Assert.Empty(GUI.drawCalls);

        system.Reset();
        system.Render();
        Assert.Equal(3, GUI.drawCalls.Count);
        // Each tick is 0.25 s, so moving at -100 a second, the first particle's centre is at 200 -
        // 25 = 175.
        Assert.Equal(175.0f, GUI.drawCalls[0].position.y + GUI.drawCalls[0].position.height / 2);
        Assert.Equal(0.5f, GUI.drawCalls[0].color.a, 3);
        GUI.drawCalls.Clear();
        system.Render();
        // The next 0.25 s brings the particles to their 0.5 s life, and with Loop off none start
        // again until another Reset.
        Assert.Empty(GUI.drawCalls);
    }
}
