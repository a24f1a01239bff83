/*
 * Activates player magics, runs them each frame and removes expired ones. Activating one starts a
 * countdown that calls stage.StartWorkFountains about 60 frames later.
 */
using System.Collections;
using System.Collections.Generic;
using SharedProject1.entity.mover.player;
using SharedProject1.stage;
using SharedProject1.game_parameter;

namespace SharedProject1.entity.mover.item.magic
{
	class MagicManager
	{
		private readonly Player player;
		private readonly Stage stage;
		/// <summary>
		/// Each magic class appears at most once here, because activation is refused while one of
		/// that class is running.
		/// </summary>
		readonly List<Magic> RunningMagics;

		readonly float CONSUMPTION_HI_JUMP;
		readonly float CONSUMPTION_STRAW_MAN;
		readonly float CONSUMPTION_GLIDER;
		readonly float CONSUMPTION_NEEDLE;
		readonly float CONSUMPTION_GRAVITY;
		readonly float CONSUMPTION_STOP_TIME;

		public enum MagicType{
			HI_JUMP,
			STRAW_MAN,
			GLIDER,
			NEEDLE,
			GRAVITY,
			STOP_TIME
		}

		public MagicManager(Stage stage, Player player) 
		{
			this.stage = stage;
			this.player = player;
			RunningMagics = new List<Magic>();
			_fountainCtrlItr = CoNone();
			PlayerParameter.Magic m = GameParameter.Player.magic;
			CONSUMPTION_HI_JUMP = m.jump.mpConsume;
			CONSUMPTION_STRAW_MAN = m.strawMan.mpConsume;
			CONSUMPTION_GLIDER = m.glider.mpConsume;
			// Needle cost is fixed at 1 instead of read from GameParameter.
			CONSUMPTION_NEEDLE = 1;
			CONSUMPTION_GRAVITY = m.gravity.mpConsume;
			CONSUMPTION_STOP_TIME = m.stopTime.mpConsume;
		}

		/// <returns>If activated, return true.</returns>
		public bool ActivateMagic(MagicType type)
		{
			bool activated = false;
			switch (type) {
				case MagicType.HI_JUMP:
					// Exists is tested first, so magic points are consumed only when the magic is
					// not already running.
					if (!RunningMagics.Exists(x => x is JumpMagic) && player.consumeMagicPoint(CONSUMPTION_HI_JUMP)) {
						RunningMagics.Add(new JumpMagic(stage, player));
						activated = true;
					}
					break;
				case MagicType.STRAW_MAN:
					if (!RunningMagics.Exists(x => x is StrawManMagic) && player.consumeMagicPoint(CONSUMPTION_STRAW_MAN)) {
						RunningMagics.Add(new StrawManMagic(stage, player));
						activated = true;
					}
					break;
				case MagicType.GLIDER:
					if (!RunningMagics.Exists(x => x is GliderMagic) && player.consumeMagicPoint(CONSUMPTION_GLIDER)) {
						RunningMagics.Add(new GliderMagic(stage, player));
						activated = true;
					}
					break;
				case MagicType.NEEDLE:
					if (!RunningMagics.Exists(x => x is NeedleMagic) && player.consumeMagicPoint(CONSUMPTION_NEEDLE)) {
						RunningMagics.Add(new NeedleMagic(stage, player));
						activated = true;
					}
					break;
				case MagicType.GRAVITY:
					if (!RunningMagics.Exists(x => x is GravityMagic) && player.consumeMagicPoint(CONSUMPTION_GRAVITY)) {
						RunningMagics.Add(new GravityMagic(stage, player));
						activated = true;
					}
					break;
				case MagicType.STOP_TIME:
					if (!RunningMagics.Exists(x => x is StopTimeMagic) && player.consumeMagicPoint(CONSUMPTION_STOP_TIME)) {
						RunningMagics.Add(new StopTimeMagic(stage, player));
						activated = true;
					}
					break;
			}
			if (activated) {
				// Each successful activation replaces the countdown, so a second magic cast during
				// the wait restarts it from zero.
				_fountainCtrlItr = CoCtrlFountain();
				return true;
			}
			return false;
		}

		public bool IsActive(MagicType type)
		{
			switch (type) {
				case MagicType.HI_JUMP:
					return RunningMagics.Exists(x => x is JumpMagic);
				case MagicType.STRAW_MAN:
					return RunningMagics.Exists(x => x is StrawManMagic);
				case MagicType.GLIDER:
					return RunningMagics.Exists(x => x is GliderMagic);
				case MagicType.NEEDLE:
					return RunningMagics.Exists(x => x is NeedleMagic);
				case MagicType.GRAVITY:
					return RunningMagics.Exists(x => x is GravityMagic);
				case MagicType.STOP_TIME:
					return RunningMagics.Exists(x => x is StopTimeMagic);
				default:
					return false;
			}
		}

		public void DeactivateAllMagic()
		{
			// EndMagic is called on every running magic, including JumpMagic, whose IsExpired
			// never calls it.
			RunningMagics.ForEach(x => { x.EndMagic(); });
			RunningMagics.Clear();
		}

		public void Update()
		{
			// All magics run before any is removed. RemoveAll then calls IsExpired, which in most
			// subclasses also ends the magic.
			foreach (Magic magic in RunningMagics) {
				magic.Run();
			}
			RunningMagics.RemoveAll(x => x.IsExpired());
			// Advances the fountain countdown one step. It does nothing while the iterator is
			// CoNone.
			_fountainCtrlItr.MoveNext();
		}

		private static readonly float FOUNTAIN_START_FRAME_AFTER_MAGIC = 60;
		private IEnumerator _fountainCtrlItr;
		private IEnumerator CoCtrlFountain()
		{
			// Yields until 60 units of PlaySpeed have passed. At PlaySpeed 1 that is 60 Update
			// calls, and at 0.5 it is 120.
			for (float frame = 0; frame < FOUNTAIN_START_FRAME_AFTER_MAGIC; frame += Entity.PlaySpeed) yield return null;
			stage.StartWorkFountains();
			// Swapping in CoNone stops further steps after the fountains are started.
			_fountainCtrlItr = CoNone();
		}

		private IEnumerator CoNone()
		{
			yield break;
		}
	}
}
