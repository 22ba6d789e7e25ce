/*
 * Holds one 64 by 64 map cell: a texture, a TileType, an optional Animation, a triggered flag and
 * a canTrigger number that is only handed back. Trigger marks the tile triggered and, when it has
 * an animation, sets that animation's loop to 1 and switches drawing over to it.
 */
using CPQAlpha.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CPQAlpha
{
	public class Tile
	{
		public const int Height = 64;

		public const int Width = 64;

		bool isTriggered = true;

		private bool play = false;
		private int canTrigger = -1;

		public Tile(Texture2D texture, TileType type, bool isTriggered = true, Animation anim = null, bool play = false, int canTrigger = -1)
		{
			Texture = texture;
			Type = type;
			this.isTriggered = isTriggered;
			this.canTrigger = canTrigger;
			Anim = anim;
			this.play = play;
		}


        public int CanTrigger()
        {
            return canTrigger;
        }

		public void Trigger()
		{
			isTriggered = true;
			if (Anim != null)
			{
				Anim.setLoop(1);
				play = true;
			}
		}

		public bool IsTriggered()
		{
			return isTriggered;
		}

        public void Update(GameTime gameTime)
		{
			if (Anim != null)
			{
				Anim.Update(gameTime);
			}
		}

        public void Draw(SpriteBatch batch, Vector2 pos)
		{
			// Turns grid coordinates into pixels: cell (3,2) is drawn at (192,128). The animation
			// branch draws without this position.
			pos *= new Vector2(Width, Height);
			if (Anim != null && play)
			{
				Anim.Draw(batch);
				return;
			}
			batch.Draw(Texture, pos, Color.White);
		}

		public Animation Anim { get; set; }

		public Texture2D Texture { get; set; }

		public TileType Type { get; set; }
	}

    public enum TileType
    {
        Passable = 0,
        PartlyBlockable = 1,
        Blockable = 2,
        Trigger = 3,
        TriggerableGoal = 4,  // triggerable
        Goal = 5, // non triggerable
        Spike = 6,
        Tombstone = 8
    }
}
