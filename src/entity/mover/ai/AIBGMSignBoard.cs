/*
 * Drives a sign board's background music from its message balloon. Each Update compares the
 * balloon's current state with the one seen on the previous call. The music starts when expanding
 * begins and stops when zipping ends, unless expanding begins on that same call.
 */
using SharedProject1.effect.stage.signboard;
using SharedProject1.sound.bgm;

namespace SharedProject1.entity.mover.ai
{
	sealed class AIBGMSignBoard : AI
	{
		readonly BGMSignBoard board;
		readonly MessageEffect ballon;
		readonly IBGMPlayer bgm;
		MessageEffect.State prevState;

		public AIBGMSignBoard(BGMSignBoard board, IBGMPlayer bgm, MessageEffect ballon) : base(board)
		{
			this.board = board;
			this.bgm = bgm;
			this.ballon = ballon;
			prevState = ballon.CurrentState;
		}
		
		public override void Update()
		{
			bool playBGM = HasJustBegun(MessageEffect.State.Expanding);
			// When the balloon goes straight from Zipping to Expanding, only the play edge fires,
			// so the music is not stopped and restarted.
			bool stopBGM = HasJustEnded(MessageEffect.State.Zipping) && !HasJustBegun(MessageEffect.State.Expanding);
			if (playBGM) bgm.Play();
			if (stopBGM) bgm.Stop();
			// The state is saved only after both checks, so each edge fires on exactly one call.
			prevState = ballon.CurrentState;
		}

		private bool HasJustBegun(MessageEffect.State state)
		{
			MessageEffect.State currentState = ballon.CurrentState;
			return prevState != state && currentState == state;
		}
		private bool HasJustEnded(MessageEffect.State state)
		{
			MessageEffect.State currentState = ballon.CurrentState;
			return prevState == state && currentState != state;
		}
	}
}
