using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

using SlimDX.DirectSound;

namespace CPQAlpha.Sound
{
    public enum EMusic
    {
        BACKGROUND = 0,
        NBR_MUSIC
    }

    public enum ESFX
    {
        PLAYER_HURT = 0,
        PLAYER_DEAD_1,
        ALIVE,
        DOUBLE_DEATH,
        JUMP,
        NEXT_LEVEL,
        ENNEMY_HURT,
        ENNEMY_DEAD,
        LANDING,
        LEVER,
        DOOR_OPEN,
        MENU_ENTER,
        MENU_BACK,
        MENU_MOVE,
        /// <summary>
        /// Count of effects; keep last so it stays equal to the number of entries before it.
        /// </summary>
        NBR_SFX
    }

    public enum ESFX_LOOP
    {
        AMB_ALIVE = 0,
        AMB_DEAD,
        SAWS,
        MUSIC_ALIVE,
        MUSIC_DEATH,
        /// <summary>
        /// Count of loops, not a sound; keep it last.
        /// </summary>
        NBR_SFX
    }
}
