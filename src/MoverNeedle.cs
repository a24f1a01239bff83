/*
 * Needle that starts at the origin with wall hits turned off and is moved along the given rail by
 * an AIMoveOnRail added at construction.
 */
using Microsoft.Xna.Framework;
using SharedProject1.entity.mover.enemy;
using SharedProject1.stage;
using SharedProject1.entity.mover.ai;
using SharedProject1.entity.mover;


class MoverNeedle : Needle
{
    public MoverNeedle(Stage stage, Rail rail, int needleId, Type type) : base(stage, Vector2.Zero, needleId, type)
    {
        this.canHitWall = false;
	    this.AddAI(new AIMoveOnRail(this, rail));
    }
}
