/*
 * Checks drawing pieces one at a time: animation stepping at a raised play speed, replay after a
 * finished run, a trail behind an entity that never moves, and a post drawer and effect sprite
 * inside a running game. The small nested entity and drawer stand in for real ones so that only
 * the piece under test acts.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.effect;
using SharedProject1.entity;
using SharedProject1.graphics;
using Xunit;

/// <summary>The frame's drawing: animations, trails, effect sprites and post drawers.</summary>
public class DrawingTests
{
    /// <summary>
    /// Stays at (10, 10) because Update does nothing, so every point a trail records for it is the
    /// same.
    /// </summary>
    private class StillEntity : Entity
    {
        public StillEntity() : base(null) { position = new Vector2(10, 10); }
        public override void Update() { }
    }

    private class CountingPostDrawer : PostDrawer
    {
        public int draws;
        public RenderTarget2D source;

        /// <summary>
        /// Counts the calls and keeps the last render target passed in, so the test can see that
        /// the frame reached the drawer.
        /// </summary>
        public override bool draw(RenderTarget2D renderTarget, SpriteBatch spriteBatch)
        {
            draws++;
            source = renderTarget;
            return false;
        }
    }

    [Fact]
    public void AnimationsStepWhenThePlaySpeedSkipsTheLastFrameOfAnInterval()
    {
        // PlaySpeed is static and shared by every entity, so it is set back to 1 after the loop so
        // that other tests run at normal speed.
        Entity.PlaySpeed = 2;
        var anime = new Animation(null, 4, 0, 3);
        var reversible = new ReversibleAnimation(null, 4, 0, 3);
        for (int i = 0; i < 4; i++)
        {
            anime.Update();
            reversible.Update();
        }
        Entity.PlaySpeed = 1;

        Assert.Equal(2, anime.currentId);
        Assert.Equal(2, reversible.currentId);
    }

    [Fact]
    public void AReplayStartsFromTheNewStartAndHasNotFinished()
    {
        Entity.PlaySpeed = 1;
        var anime = new Animation(null, 4, 0, 3);
        // After SetLoopInfo(2, 3, 2), InitAnimation must start the replay at id 2 and not at the
        // constructor's start.
        anime.SetLoopInfo(2, 3, 2);
        anime.InitAnimation();
        Assert.Equal(2, anime.currentId);

        // A one-step animation that doesn't loop has finished after two updates; InitAnimation
        // must clear that state.
        var once = new ReversibleAnimation(null, 1, 0, 1) { Loops = false };
        once.Update();
        once.Update();
        Assert.True(once.HasFinished());
        once.InitAnimation();
        Assert.False(once.HasFinished());
    }

    [Fact]
    public void ATrailBehindAStillEntityHasNoNaNVertices()
    {
        var track = new Track(new StillEntity(), 5, 4, null);
        for (int i = 0; i < 3; i++) track.step();

        // Reads the private vertexData by reflection after three steps in which the entity's
        // position never changes.
        var vertices = (VertexPositionTexture[])typeof(Track)
            .GetField("vertexData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(track);
        Assert.DoesNotContain(vertices, v => float.IsNaN(v.Position.X) || float.IsNaN(v.Position.Y));
    }

    [Fact]
    public void APostDrawerDrawsTheFrameEachFrameAndAnEffectSpriteIsOneChip()
    {
        using (var game = new GameFixture())
        {
            var drawer = new CountingPostDrawer();
            game.Game.addDrawer(drawer);
            game.Step(3);

            Assert.Equal(2, drawer.draws);
            Assert.NotNull(drawer.source);

            // The (Effect) cast chooses the effect overload; such a sprite must be a single chip
            // that is as wide as the width passed in, 32.
            var sprite = new Sprite((Effect)null, 32, 16);
            Assert.Equal(1, sprite.NumFrame);
            Assert.Equal(32, sprite.ChipWidth);
        }
    }
}
