/*
 * Wraps the platform MediaPlayer for background music and provides volume presets for music and
 * sound effects. Play and Stop act on the player at once. Pause and Resume only record a requested
 * state, which Update applies on its next call, so Update has to run every frame for them to take
 * effect. SetSong only picks which loaded song the next Play starts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BadCaterpillar
{
    public class Music
    {
        /// <summary>
        /// Six volume steps; SetMusicVolume and SetSoundEffectVolume map them onto different
        /// numeric scales.
        /// </summary>
        public enum VolumeLevel { Off, One, Two, Three, Four, Five };
        /// <summary>
        /// Resume is a transient request: Update turns it into Playing once the player has been
        /// resumed.
        /// </summary>
        public enum PlayState { Playing = 1, Paused, Stopped, Resume };

        /// <summary>
        /// The songs are static and are reloaded by every constructor call through the given
        /// ContentManager.
        /// </summary>
        private static Song levelMusic1;
        private static Song titleMusic;

        private PlayState currentPlayState;
        private MediaState previousMediaState;

        private Song currentPlayingSong;

        private int songNumber;
        private int previousSongNumber;

        public VolumeLevel CurrentMusicVolumeLevel;
        public VolumeLevel CurrentSoundEffectVolumeLevel;
        public PlayState CurrentPlayState;

        /// <summary>
        /// Volume is applied before the songs load, the title song is selected, and Stop leaves the
        /// player stopped, so nothing plays until Play is called.
        /// </summary>
        public Music(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            MediaPlayer.IsRepeating = true;
            MediaPlayer.IsShuffled = false;
            CurrentMusicVolumeLevel = VolumeLevel.Two;
            CurrentSoundEffectVolumeLevel = VolumeLevel.Three;
            SetMusicVolume();

            levelMusic1 = content.Load<Song>(@"Audio\LevelMusic");
            titleMusic = content.Load<Song>(@"Audio\TitleMusic");
           
            CurrentPlayState = PlayState.Stopped;
            previousMediaState = MediaState.Stopped;
            previousSongNumber = 0;
            SetSong(0);

            Stop();
        }

        /// <summary>
        /// Only 0 (title) and 1 (level) are recognised; any other number leaves the current song
        /// unchanged. Both cases turn repeating back on, undoing an earlier Loop(false).
        /// </summary>
        public void SetSong(int levelNumber)
        {
            switch (levelNumber)
            {
                case 0:
                    MediaPlayer.IsRepeating = true;
                    currentPlayingSong = titleMusic;
                    break;

                case 1:
                    MediaPlayer.IsRepeating = true;
                    currentPlayingSong = levelMusic1;
                    break;
            }
        }

        /// <summary>
        /// Maps the music level onto MediaPlayer.Volume from 0 to 1, so Two gives 0.25 and Four
        /// gives 0.75; it must be called again after CurrentMusicVolumeLevel changes.
        /// </summary>
        public void SetMusicVolume()
        {
            switch (CurrentMusicVolumeLevel)
            {
                case VolumeLevel.Off:

                    MediaPlayer.Volume = 0f;
                    break;

                case VolumeLevel.One:

                    MediaPlayer.Volume = 0.1f;
                    break;

                case VolumeLevel.Two:

                    MediaPlayer.Volume = 0.25f;
                    break;

                case VolumeLevel.Three:

                    MediaPlayer.Volume = 0.5f;
                    break;

                case VolumeLevel.Four:

                    MediaPlayer.Volume = 0.75f;
                    break;

                case VolumeLevel.Five:

                    MediaPlayer.Volume = 1f;
                    break;
            }
        }

        /// <summary>
        /// Uses a wider scale than music: Three is 1.0 and Five doubles it to 2.0. The setting
        /// applies only to the category the caller passes in.
        /// </summary>
        public void SetSoundEffectVolume(AudioCategory soundEffectCategory)
        {
            //0.0 to 2.0

            switch (CurrentSoundEffectVolumeLevel)
            {
                case VolumeLevel.Off:

                    soundEffectCategory.SetVolume(0f);
                    break;

                case VolumeLevel.One:

                    soundEffectCategory.SetVolume(0.1f);
                    break;

                case VolumeLevel.Two:

                    soundEffectCategory.SetVolume(0.5f);
                    break;

                case VolumeLevel.Three:

                    soundEffectCategory.SetVolume(1f);
                    break;

                case VolumeLevel.Four:

                    soundEffectCategory.SetVolume(1.5f);
                    break;

                case VolumeLevel.Five:

                    soundEffectCategory.SetVolume(2f);
                    break;
            }
        }

        public void Update()
        {
            // Each branch calls MediaPlayer only when the player's state differs from the
            // requested one, so calling Update every frame does not repeat Pause or Stop calls.
            switch (CurrentPlayState)
            {
                case PlayState.Paused:
                    
                    if (MediaPlayer.State != MediaState.Paused)
                    {
                        MediaPlayer.Pause();
                    }

                    break;

                case PlayState.Stopped:

                    if (MediaPlayer.State != MediaState.Stopped)
                    {
                        MediaPlayer.Stop();
                    }

                    break;

                case PlayState.Resume:

                    if (MediaPlayer.State != MediaState.Playing)
                    {
                        MediaPlayer.Resume();
                        // If the player is already playing, the state stays Resume and this branch
                        // does nothing on later frames.
                        CurrentPlayState = PlayState.Playing;
                    }

                    break;

                case PlayState.Playing:

                    break;
            }

            previousMediaState = MediaPlayer.State;
        }

        public void Play()
        {
            MediaPlayer.Play(currentPlayingSong);
            CurrentPlayState = PlayState.Playing;
        }

        public void Stop()
        {
            MediaPlayer.Stop();
            CurrentPlayState = PlayState.Stopped;
        }

        public void Pause()
        {
            CurrentPlayState = PlayState.Paused;
        }

        public void Resume()
        {
            CurrentPlayState = PlayState.Resume;
        }

        public void Loop(bool doLoop)
        {
            MediaPlayer.IsRepeating = doLoop;
        }
    }
}
