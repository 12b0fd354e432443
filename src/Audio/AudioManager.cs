/*
 * Loads songs and sound effects by name through a ContentManager and plays them with MediaPlayer
 * and SoundEffectInstance. There is one current song, and asking for the song that is already
 * current does nothing. Queued songs are popped from a stack, so the last one queued plays first,
 * and OnMediaStateChanged starts the next one when the player stops while _playingQueue is set.
 * Each sound effect call first disposes and prunes stopped instances, then creates and plays a new
 * instance and keeps it, so StopAllSoundEffects can halt all of them.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Audio
{
    public class AudioManager
    {
        private ContentManager _content;
        private List<SoundEffectInstance> _soundEffectInstances;
        /// <summary>
        /// Songs and their repeat flags are pushed and popped together, which keeps each flag
        /// paired with its song. QueueSong A then B plays B first.
        /// </summary>
        private Stack<Song> _songQueue;
        private Stack<bool> _songQueueRepeatFlags;
        private bool _playingQueue;
        private float _bgmVolume = 1;
        private float _sfxVolume = 1;

        public Dictionary<string, Song> Songs { get; set; }
        public Dictionary<string, SoundEffect> SoundEffects { get; set; }
        public Song CurrentSong { get; set; }
        public bool CurrentSongRepeats { get; set; }
        public bool IsSongPlaying { get; set; }
        public float BGMVolume
        {
            get
            {
                return _bgmVolume;
            }
            set
            {
                // Takes effect on MediaPlayer immediately, unlike SFXVolume, which only reaches
                // instances created later by PlaySoundEffect(string).
                MediaPlayer.Volume = value;
                _bgmVolume = value;
            }
        }
        public float SFXVolume
        {
            get
            {
                return _sfxVolume;
            }
            set 
            {
                _sfxVolume = value;
            }
        }

        public AudioManager(ContentManager content)
        {
            _content = content;
            Songs = new Dictionary<string, Song>();
            SoundEffects = new Dictionary<string, SoundEffect>();
            _soundEffectInstances = new List<SoundEffectInstance>();
            _songQueue = new Stack<Song>();
            _songQueueRepeatFlags = new Stack<bool>();

            MediaPlayer.MediaStateChanged += OnMediaStateChanged;
        }

        public void LoadSong(string name, string path)
        {
            // Dictionary.Add throws if the name is already loaded, and in that case LoadCount is
            // not incremented.
            Songs.Add(name, _content.Load<Song>(path));

            Globals.LoadCount++;
        }

        public void LoadSoundEffect(string name, string path)
        {
            SoundEffects.Add(name, _content.Load<SoundEffect>(path));

            Globals.LoadCount++;
        }

        public void QueueSong(string name, bool isRepeating = true)
        {
            // Songs[name] throws for an unknown name before either stack is pushed.
            _songQueue.Push(Songs[name]);
            _songQueueRepeatFlags.Push(isRepeating);
        }

        public void PlayQueue()
        {
            _playingQueue = true;

            // An empty queue clears _playingQueue, which ends queue mode.
            if(_songQueue.Count == 0)
            {
                _playingQueue = false;
                return;
            }

            var song = _songQueue.Pop();
            var repeating = _songQueueRepeatFlags.Pop();

            // The stop of a song still playing must not start the next one in the queue too.
            _playingQueue = false;
            PlaySong(song, repeating);
            // Set again after the song starts, so the song's eventual stop makes
            // OnMediaStateChanged pop the next entry.
            _playingQueue = true;
        }

        public void PlaySong(string name, bool isRepeating = true)
        {
            var song = Songs[name];

            // Comparison is by Song reference, so a repeated request for the current song leaves
            // it playing where it is.
            if(CurrentSong == song)
            {
                return;
            }

            CurrentSong = Songs[name];
            CurrentSongRepeats = isRepeating;
            MediaPlayer.Stop();
            MediaPlayer.IsRepeating = isRepeating;
            MediaPlayer.Volume = BGMVolume;
            MediaPlayer.Play(CurrentSong);
            IsSongPlaying = true;
        }

        public void PlaySong(Song song, bool isRepeating = true)
        {
            if (CurrentSong == song)
            {
                return;
            }

            CurrentSong = song;
            CurrentSongRepeats = isRepeating;
            MediaPlayer.Stop();
            MediaPlayer.IsRepeating = isRepeating;
            MediaPlayer.Volume = BGMVolume;
            MediaPlayer.Play(CurrentSong);
            IsSongPlaying = true;
        }

        public void StopSong()
        {
            MediaPlayer.Stop();
            // Clearing CurrentSong lets the next PlaySong for the same song start it again.
            // _playingQueue is left unchanged.
            CurrentSong = null;
            IsSongPlaying = false;
        }

        public void PauseSong()
        {
            // Pause and Resume leave CurrentSong and IsSongPlaying as they are.
            MediaPlayer.Pause();
        }

        public void ResumeSong()
        {
            MediaPlayer.Resume();
        }

        /// <summary>
        /// The volume argument is used as given and not scaled by SFXVolume. A call with only a
        /// name binds to the one-parameter overload, which uses SFXVolume.
        /// </summary>
        public void PlaySoundEffect(string name, float volume = 1f, bool isLooped = false)
        {
            // Cleanup only runs on a new play. A looping instance never stops by itself, so it
            // stays in the list until StopAllSoundEffects.
            _soundEffectInstances.ForEach(new Action<SoundEffectInstance>((x) =>
            {
                if(x.State == SoundState.Stopped)
                {
                    x.Dispose();
                }
            }));

            _soundEffectInstances.RemoveAll(new Predicate<SoundEffectInstance>((x) =>
            {
                return x.IsDisposed;
            }));

            // An unknown name throws here, after the cleanup has already run.
            var instance = SoundEffects[name].CreateInstance();
            instance.IsLooped = isLooped;
            instance.Volume = volume;


            // A failed Play disposes the instance, but it is still added; the next call removes it
            // as disposed.
            try
            {
                instance.Play();
            }
            catch
            {
                instance.Dispose();
            }
            
            _soundEffectInstances.Add(instance);
        }

        public void PlaySoundEffect(string name)
        {
            _soundEffectInstances.ForEach(new Action<SoundEffectInstance>((x) =>
            {
                if (x.State == SoundState.Stopped)
                {
                    x.Dispose();
                }
            }));

            _soundEffectInstances.RemoveAll(new Predicate<SoundEffectInstance>((x) =>
            {
                return x.IsDisposed;
            }));

            var instance = SoundEffects[name].CreateInstance();
            instance.IsLooped = false;
            instance.Volume = SFXVolume;

            try
            {
                instance.Play();
            }
            catch
            {
                instance.Dispose();
            }

            _soundEffectInstances.Add(instance);
        }

        public void StopAllSoundEffects()
        {
            foreach (var instance in _soundEffectInstances)
            {
                instance.Stop();
                instance.Dispose();
            }

            // Clearing the list means no stopped or disposed instance is touched by a later
            // cleanup.
            _soundEffectInstances.Clear();
        }

        private void OnMediaStateChanged(object sender, EventArgs e)
        {
            // A song that ended by itself is no longer current, so asking for it again plays it. A
            // repeating song also stops for a moment each time it starts over.
            if (MediaPlayer.State == MediaState.Stopped && MediaPlayer.Queue.ActiveSong == CurrentSong && !CurrentSongRepeats)
            {
                CurrentSong = null;
                IsSongPlaying = false;
            }

            // Any stop during queue mode, including the natural end of a non-repeating song,
            // starts the next queued song. Once the stack is empty, PlayQueue turns queue mode
            // off.
            if(_playingQueue && MediaPlayer.State == MediaState.Stopped)
            {
                PlayQueue();
            }
        }
    }
}
