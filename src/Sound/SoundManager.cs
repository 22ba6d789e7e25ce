using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using System;
using System.IO;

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

    /// <summary>
    /// Plays the effects and the loops through the framework's audio; each sound is the .wav named
    /// after its entry in Content/Sounds.
    /// </summary>
    public static class SoundManager
    {
        /// <summary>
        /// How much a crossfade moves each volume per Update: a fade takes 50 frames.
        /// </summary>
        private const float FadeStep = 0.02f;

        private static SoundEffect[] effects = new SoundEffect[(int)ESFX.NBR_SFX];
        private static SoundEffectInstance[] loops = new SoundEffectInstance[(int)ESFX_LOOP.NBR_SFX];
        private static ESFX_LOOP fadeOut, fadeIn;
        private static bool isFading = false;

        public static void LoadContent()
        {
            for (int i = 0; i < effects.Length; ++i)
                effects[i] = Load(((ESFX)i).ToString());
            for (int i = 0; i < loops.Length; ++i)
            {
                loops[i] = Load(((ESFX_LOOP)i).ToString()).CreateInstance();
                loops[i].IsLooped = true;
            }
        }

        private static SoundEffect Load(string name)
        {
            using (Stream stream = TitleContainer.OpenStream("Content/Sounds/" + name + ".wav"))
                return SoundEffect.FromStream(stream);
        }

        /// <summary>
        /// A plain effect plays from the framework's pool; a looped one gets an instance of its
        /// own, which plays until the game ends.
        /// </summary>
        public static void Play(ESFX sfx, float volume, bool loop)
        {
            if (!loop)
            {
                effects[(int)sfx].Play(volume, 0f, 0f);
                return;
            }
            SoundEffectInstance instance = effects[(int)sfx].CreateInstance();
            instance.IsLooped = true;
            instance.Volume = volume;
            instance.Play();
        }

        /// <summary>
        /// Starts the loop if it isn't playing, and sets its volume either way.
        /// </summary>
        public static void PlayLoop(ESFX_LOOP loop, float volume = 1f)
        {
            loops[(int)loop].Volume = volume;
            if (loops[(int)loop].State != SoundState.Playing)
                loops[(int)loop].Play();
        }

        public static void StopLoop(ESFX_LOOP loop)
        {
            loops[(int)loop].Stop();
        }

        /// <summary>
        /// Turns from down and to up over the next frames of Update.
        /// </summary>
        public static void crossFadeMusic(ESFX_LOOP from, ESFX_LOOP to)
        {
            fadeOut = from;
            fadeIn = to;
            isFading = true;
        }

        public static void Update()
        {
            if (!isFading)
                return;
            SoundEffectInstance from = loops[(int)fadeOut], to = loops[(int)fadeIn];
            from.Volume = Math.Max(0f, from.Volume - FadeStep);
            to.Volume = Math.Min(1f, to.Volume + FadeStep);
            isFading = from.Volume > 0f || to.Volume < 1f;
        }
    }
}
