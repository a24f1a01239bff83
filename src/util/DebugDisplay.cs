/*
 * Collects up to 30 text lines for on-screen debugging; lines added past that are dropped until
 * Clear, and Draw writes each line as white text with a black shadow.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;

namespace SharedProject1.util
{
    public class DebugDisplay
	{
		private readonly List<string> msgList;
		private const int MaxNumMsg = 30;
		
		public DebugDisplay()
		{
			this.msgList = new List<string>();
		}

		public void Add(string msgLine)
		{
			if (this.msgList.Count < MaxNumMsg)
			{
				this.msgList.Add(msgLine);
			}
		}

		public void Add(string format, params object[] args)
		{
			this.Add(string.Format(format, args));
		}

		public void Clear()
		{
			this.msgList.Clear();
		}

		public void Draw(SpriteBatch spriteBatch)
		{
			for (var i = 0; i < this.msgList.Count; i++)
			{
				var drawPos = new Vector2(0, MaxNumMsg * i);
				// This black copy is offset by 1 px and drawn before the white text, as its shadow.
				spriteBatch.DrawString(Art.Font, this.msgList[i], drawPos + Vector2.One, Color.Black);
				spriteBatch.DrawString(Art.Font, this.msgList[i], drawPos, Color.White);
			}
		}
	}
}
