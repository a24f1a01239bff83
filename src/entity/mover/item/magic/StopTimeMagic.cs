/*
 * Time-stop magic sets stage.StopsTime, pauses the current BGM and plays stop-time music for 60 ×
 * the configured seconds in PlaySpeed units. It ends when that time passes or the player dies.
 * EndMagic clears the flag, stops the music and resumes the remembered BGM.
 */
using SharedProject1.entity.mover.item;
using SharedProject1.entity.mover.player;
using SharedProject1.effect.stage;
using SharedProject1.graphics;
using SharedProject1.sound;
using SharedProject1.stage;
using SharedProject1.game_parameter;
using SharedProject1.ui;
using SharedProject1.input;
using SharedProject1.effect;

namespace SharedProject1.entity.mover.item.magic
{
	sealed class StopTimeMagic : Magic
	{
		float timer = 0;
		readonly float TIME_LENGTH = 60f * GameParameter.Player.magic.stopTime.timeLengthSec;
		SharedProject1.sound.bgm.IBGMPlayer oldBGM;

		public StopTimeMagic(Stage stage, Player player) : base(stage, player)
		{
			stage.StopsTime = true;
			// The BGM playing at cast time is kept so EndMagic can resume it.
			oldBGM = Sound.CurrentBGM;
			Sound.CurrentBGM.Pause();
			Sound.StopTimeBGM.Play();
			EffectManager.Instance.AddScreenEffect(new StopTimeEffect());
		}
		
		public override void Run()
		{
			// The UI gauge shrinks from 1 to 0. With TIME_LENGTH 300 and timer 75, the coefficient
			// is 0.75.
			if (Input.CurrentUI is GameUI) {
				((GameUI) Input.CurrentUI).ShouldDrawMagicIcons[3] = true;
				((GameUI) Input.CurrentUI).StopTimeSizeCoefficient = (double) (TIME_LENGTH - timer) / TIME_LENGTH;
			}
			AddDebugMessage("Stop Time Magic remain time: " + (TIME_LENGTH - timer));
			timer += Entity.PlaySpeed;
		}

		public override bool IsExpired()
		{
			if (timer > TIME_LENGTH || player.IsDead()) {
				EndMagic();
				return true;
			}
			return false;
		}

		public override void EndMagic()
		{
			stage.StopsTime = false;
			Sound.StopBGM();
			oldBGM.Resume();
		}
	}
}
