/*
 * Checks SoundManager's music crossfade. It reads the private static loops array by reflection,
 * indexed by the ESFX_LOOP value, and compares volumes after set counts of Update calls.
 */
using System.Reflection;
using CPQAlpha.Sound;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace CPQAlpha.Tests
{
    [Collection("Game")]
    public class SoundTests
    {
        /// <summary>
        /// Taking the fixture makes sure the collection's shared game is created before
        /// SoundManager is used.
        /// </summary>
        public SoundTests(GameFixture fixture)
        {
        }

        private static float Volume(ESFX_LOOP loop)
        {
            SoundEffectInstance[] loops = (SoundEffectInstance[])typeof(SoundManager).GetField("loops", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return loops[(int)loop].Volume;
        }

        [Fact]
        public void TheMusicCrossfadesOverTheFramesOfUpdateAndStops()
        {
            SoundManager.PlayLoop(ESFX_LOOP.MUSIC_ALIVE, 1.0f);
            SoundManager.PlayLoop(ESFX_LOOP.MUSIC_DEATH, 0.0f);
            SoundManager.crossFadeMusic(ESFX_LOOP.MUSIC_ALIVE, ESFX_LOOP.MUSIC_DEATH);
            // After 25 updates both volumes are at 0.5, so the fade moves 0.02 per update and
            // takes 50 updates. The next 30 updates end the fade at exactly 0 and 1.
            for (int frame = 0; frame < 25; ++frame)
                SoundManager.Update();
            Assert.Equal(0.5f, Volume(ESFX_LOOP.MUSIC_ALIVE), 3);
            Assert.Equal(0.5f, Volume(ESFX_LOOP.MUSIC_DEATH), 3);
            for (int frame = 0; frame < 30; ++frame)
                SoundManager.Update();
            Assert.Equal(0f, Volume(ESFX_LOOP.MUSIC_ALIVE));
            Assert.Equal(1f, Volume(ESFX_LOOP.MUSIC_DEATH));

            // A volume set after the fade still holds after an Update, so the finished crossfade
            // no longer changes it.
            SoundManager.PlayLoop(ESFX_LOOP.MUSIC_ALIVE, 0.2f);
            SoundManager.Update();
            Assert.Equal(0.2f, Volume(ESFX_LOOP.MUSIC_ALIVE));
        }
    }
}
