/*
 * A thrown grappling hook that switches between two AIs on HangOnHook: AIMoveStraight while the
 * hook flies and AINinjaSwing once it hangs. Update sets HangOnHook the first time another object
 * assigns HookedEntity, and this class never clears it. A private HookTip mover is the rope's
 * other end. While flying it stays glued to the player; while swinging it is moved along the rope
 * circle, and the player is pulled toward it. forWall trails the hook's position. Weapon, an
 * abstract mover that supplies an attack hit box, is also declared here.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.ai;
using SharedProject1.entity.mover.player;
using SharedProject1.game_parameter;
using SharedProject1.graphics;
using SharedProject1.sound;
using SharedProject1.stage;

namespace SharedProject1.entity.mover.item
{
	class GrapplingHook : Mover
	{
		readonly Player player;
		/// <summary>
		/// Rope limits and speeds are read once from GameParameter in the constructor.
		/// </summary>
		public readonly float MAX_ROPE_DISTANCE;
		public readonly float MIN_ROPE_DISTANCE;
		public readonly float MIN_ROPE_DISTANCE_DRAGON;

		/// <summary>
		/// stretchRope picks the swing mode: when true the rope lengthens under gravity, and when
		/// false it is reeled in at PULL_SPEED.
		/// </summary>
		public bool stretchRope, stretchedRope;
		/// <summary>
		/// While flying, this is the measured player-to-hook distance. While swinging, it is
		/// integrated from ropeStretchVelocity and clamped between the minimum and
		/// MAX_ROPE_DISTANCE.
		/// </summary>
		public float ropeLength;
		public float ropeStretchVelocity;
		public float ropeAcceleration;
		public readonly float STRETCH_SPEED;
		public readonly float PULL_SPEED;

		/// <summary>
		/// Once set, the flying hook heads back toward the player and expires when closer than 16.
		/// </summary>
		public bool backToNinja;
		
		public bool HangOnHook { get; private set; }
		public Entity HookedEntity;

		private HookTip hookTip;
		public HookForHittingWall forWall;

		/// <summary>
		/// When true, the swing AI constrains the player to the rope circle. When false, the player
		/// moves freely and the rope only caps the distance at MAX_ROPE_DISTANCE.
		/// </summary>
		public bool SetPayerPositionToTip = true;

		/// <summary>
		/// Frame index. Draw recomputes it only while the hook is not hanging, so once it hooks, it
		/// keeps the last flight frame.
		/// </summary>
		private int spriteId = 7;
		public GrapplingHook(Stage stage, Player player) : base(stage)
		{
			sprite = Art.GrapplingHook;
			SetSize(new Vector2(16, 16));
			position = player.position;
			body.LeftTop = new Vector2(-8, -8);
			body.RightBottom = new Vector2(8, 8);
			hookTip = new HookTip(stage);
			forWall = new HookForHittingWall(stage, position);
			this.player = player;
			AddAI(new AIMoveStraight(this, hookTip, player));
			AddAI(new AINinjaSwing(this, hookTip, player));
			Sound.Throw.Play();
			PlayerParameter.GrapplingHook p = GameParameter.Player.grapplingHook;
			MAX_ROPE_DISTANCE = p.maxRopeDistance;
			MIN_ROPE_DISTANCE = p.minRopeDistance;
			MIN_ROPE_DISTANCE_DRAGON = p.minRopeDistanceDragon;
			STRETCH_SPEED = p.stretchSpeed;
			PULL_SPEED = p.pullSpeed;
		}

		public override void Update()
		{
			base.Update();
			if (HookedEntity != null && !HangOnHook) {
				HangOnHook = true;
				Sound.Hook.Play();
			}
			// forWall is moved after UpdatePosition so it matches the hook's new position.
			UpdatePosition();
			forWall.position = position;
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			Primitives2D.DrawLine(spriteBatch, position.X, position.Y, player.position.X, player.position.Y, Color.White, 0.5f);
			if (!HangOnHook)
			{
				spriteId = 0;
				// Hook angle seen from the player, shifted by π/8 so the eight frames centre on
				// the axes. Hook straight right gives 0.39, so frame 0. Hook straight above gives
				// -1.18, which becomes 1.96 (4), then 0.39 (6), so frame 6.
				double angle = Math.Atan2(position.Y - player.position.Y, position.X - player.position.X) + Math.PI / 8;
				if (angle > Math.PI) angle -= Math.PI * 2; 
				if (angle < 0.0d) 
				{
					angle += Math.PI;
					spriteId = 4;
				}
				if (angle > Math.PI / 2) 
				{
					spriteId += 2;
					angle -= Math.PI / 2;
				}
				if (angle > Math.PI / 4) 
				{
					spriteId++;
				} 
			}
			sprite.Draw(spriteBatch, position, spriteId);
		}

		/// <summary>
		/// Invisible rope end. Its velocity limits are set to ±16 on each axis.
		/// </summary>
		private class HookTip : Mover
		{
			public HookTip(Stage stage) : base(stage)
			{
				maximumVelocity = new Vector2(16, 16);
				minimumVelocity = new Vector2(-16, -16);
			}
		}

		public class HookForHittingWall : Mover
		{
			public HookForHittingWall(Stage stage, Vector2 position) : base(stage)
			{
				this.position = position;
				SetSize(new Vector2(4, 4));
			}
		}

		private class AIMoveStraight : AI {
			private GrapplingHook hook;
			private HookTip hookTip;
			private Player player;

			public AIMoveStraight(GrapplingHook hook, HookTip hookTip, Player player) : base(hook) {
				this.hookTip = hookTip;
				this.hook = hook;
				this.player = player;
			}

			protected override bool StartRunning() {
				return !hook.HangOnHook;
			}

			protected override bool StopRunning() {
				return hook.HangOnHook;
			}

			public override void Update() {
				// The tip copies the player's position and velocity each frame, so the swing
				// starts from the player's current motion.
				hook.ropeLength = Vector2.Distance(player.position, hook.position);
				hookTip.position = player.position;
				hookTip.velocity = player.velocity;

				if (hook.ropeLength > hook.MAX_ROPE_DISTANCE) hook.backToNinja = true;

				if (hook.backToNinja) {
					hook.velocity = 10 * Vector2.Normalize(player.position - hook.position);
					if (hook.ropeLength < 16) {
						hook.isExpired = true;
						player.hook = null;
					}
				}
			}
		}

		/// <summary>
		/// Swing physics while hanging. It cuts the rope on wall or moving-floor contact, updates
		/// the rope length, then moves the tip and player along the rope circle.
		/// </summary>
		private class AINinjaSwing : AI	{
			private GrapplingHook hook;
			private HookTip hookTip;
			private Player player;
			/// <summary>
			/// Starts true and is set false by stretching. It then toggles on each non-stretch
			/// frame, so SetPayerPositionToTip is re-enabled on every second such frame.
			/// </summary>
			private bool leaveWall = true;

			public AINinjaSwing(GrapplingHook hook, HookTip hookTip, Player player) : base(hook) {
				this.hookTip = hookTip;
				this.hook = hook;
				this.player = player;
			}

			protected override bool StartRunning() {
				return hook.HangOnHook;
			}

			protected override bool StopRunning() {
				return !hook.HangOnHook;
			}

			public override void Update() {
				hook.acceleration = hook.velocity = Vector2.Zero;
				hook.position = hook.HookedEntity.position;
				// Chip range of the rope's bounding box, padded by one chip. With the hook at
				// (100,40), the tip at (40,200) and 32-pixel chips, this scans y 0..7 and x 0..4.
				float bottomChip = Math.Max(hook.position.Y, hookTip.position.Y) / stage.chipSize + 1;
				float rightChip = Math.Max(hook.position.X, hookTip.position.X) / stage.chipSize + 1;
				float topChip = Math.Min(hook.position.Y, hookTip.position.Y) / stage.chipSize - 1;
				float leftChip = Math.Min(hook.position.X, hookTip.position.X) / stage.chipSize - 1;
				for (int y = (int) topChip; y < bottomChip; y++) {
					if (0 <= y && stage.Height > y) {
						for (int x = (int) leftChip; x < rightChip; x++) {
							if (0 <= x && stage.Width > x && stage.walls[y][x] != null) {
								// Any wall chip the rope line crosses expires the hook and
								// detaches it from the player.
								if (Collision.on(new Line(hook.position, hookTip.position), stage.walls[y][x])) {
									hook.isExpired = true;
									player.hook = null;
								}
							}
						}
					}
				}
				foreach (MoverFloor moverFloor in stage.moverFloors) {
					if (Collision.on(new Line(hook.position, hookTip.position), moverFloor)) {
						hook.isExpired = true;
						player.hook = null;
					}
				}
				// A cut rope skips the swing physics for this frame.
				if (hook.isExpired) return;
				// Gravity projected onto the hook-to-tip direction, with its sign flipped when the
				// player's gravity is inverted. While stretching this becomes the rope
				// acceleration, so the rope lengthens when gravity pulls away from the hook.
				float cos = Vector2.Dot(new Vector2(0f, player.gravityInvert ? -mover.GRAVITY : mover.GRAVITY), Vector2.Normalize(hookTip.position - hook.position));
				if (hook.stretchRope) {
					hook.ropeAcceleration = cos;
					leaveWall = false;
				} else {
					if (leaveWall) {
						hook.SetPayerPositionToTip = true;
					}
					// Reeling in resets the speed to PULL_SPEED each frame, then applies -0.5
					// acceleration before clamping.
					hook.ropeAcceleration = - 0.5f;
					hook.ropeStretchVelocity = hook.PULL_SPEED;
					leaveWall = !leaveWall;
				}
				hook.ropeStretchVelocity += hook.ropeAcceleration * Entity.PlaySpeed;
				// The stretch speed is kept between PULL_SPEED and STRETCH_SPEED.
				if (hook.ropeStretchVelocity > hook.STRETCH_SPEED) hook.ropeStretchVelocity = hook.STRETCH_SPEED;
				if (hook.ropeStretchVelocity < hook.PULL_SPEED) hook.ropeStretchVelocity = hook.PULL_SPEED;
				hook.ropeLength += hook.ropeStretchVelocity * Entity.PlaySpeed;
				// A BossHornHook target uses its own minimum length. Hitting the minimum also
				// zeroes the stretch speed.
				if (hook.HookedEntity is BossHornHook && hook.ropeLength < hook.MIN_ROPE_DISTANCE_DRAGON) {
					hook.ropeStretchVelocity = 0;
					hook.ropeLength = hook.MIN_ROPE_DISTANCE_DRAGON;
				}
				if (!(hook.HookedEntity is BossHornHook) && hook.ropeLength < hook.MIN_ROPE_DISTANCE) {
					hook.ropeStretchVelocity = 0;
					hook.ropeLength = hook.MIN_ROPE_DISTANCE;
				}
				if (hook.ropeLength > hook.MAX_ROPE_DISTANCE) hook.ropeLength = hook.MAX_ROPE_DISTANCE;
				Vector2 ropeDirection = Vector2.Normalize(hookTip.position - hook.position);
				// The tip is placed on the circle of radius ropeLength around the hook.
				hookTip.position = hook.position + ropeDirection * hook.ropeLength;
				// ropeTangent is the rope direction turned 90 degrees, the tangent of the swing.
				Vector2 ropeTangent = new Vector2(ropeDirection.Y, -ropeDirection.X);
				hookTip.acceleration.Y = mover.GRAVITY;
				hookTip.acceleration.X = 0;
				if (hook.SetPayerPositionToTip) {
					// Dropping the radial part of the player's acceleration and the tip's velocity
					// leaves only motion along the swing tangent.
					player.acceleration = hookTip.acceleration = Vector2.Dot(ropeTangent, player.acceleration) * ropeTangent;
					player.velocity = hookTip.velocity = Vector2.Dot(ropeTangent, hookTip.velocity) * ropeTangent;
					hookTip.UpdatePosition();
					player.velocity = hookTip.position - player.position;
					// The player's velocity becomes the step toward the moved tip, and the player
					// is moved half of it.
					player.position += (hookTip.position - player.position) / 2;	// Add result of UpdatePosition() because it is not enough for defeating slipping.
				} else {
					// The rope is slack: the tip follows the player, and the length is
					// re-measured. A player at 250 with MAX 200 is snapped 50 toward the hook, and
					// that 50 is added to the player's velocity.
					hook.ropeStretchVelocity = 0;
					hookTip.acceleration = player.acceleration;
					hookTip.velocity = player.velocity;
					hookTip.position = player.position;
					hook.ropeLength = (hook.position - hookTip.position).Length();
					if (hook.ropeLength > hook.MAX_ROPE_DISTANCE) {
						hook.ropeLength = hook.MAX_ROPE_DISTANCE;
						Vector2 destPos = hook.position + Vector2.Normalize(hookTip.position - hook.position) * hook.ropeLength;
						player.velocity += destPos - player.position;
						player.position = destPos;
					}
				}
			}
		}
	}

	abstract class Weapon : Mover 
	{
		public Weapon(Stage stage) : base(stage)
		{

		}

		public abstract Box AttackHitBox();
	}
}
