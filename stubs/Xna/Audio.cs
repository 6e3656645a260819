// Stand-in for XNA 4 (Microsoft.Xna.Framework): XACT audio. The engine, wave bank and sound bank open the
// files the game names (placeholders; a missing file throws like the real one); sound is a device, so
// cues play silently: a played cue is at once stopped, and callers waiting for its end go on.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions
    {
        Immediate = 1,
    }

    public class AudioEngine
    {
        public AudioEngine(string settingsFile)
        {
            AudioFile.Open(settingsFile, "settingsFile");
        }

        public AudioCategory GetCategory(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            return new AudioCategory();
        }

        public void Update()
        {
        }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            if (audioEngine == null)
            {
                throw new ArgumentNullException("audioEngine");
            }
            AudioFile.Open(nonStreamingWaveBankFilename, "nonStreamingWaveBankFilename");
        }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
            if (audioEngine == null)
            {
                throw new ArgumentNullException("audioEngine");
            }
            AudioFile.Open(filename, "filename");
        }

        public Cue GetCue(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            return new Cue();
        }

        /// <summary>Plays a new cue of this name (fire and forget).</summary>
        public void PlayCue(string name)
        {
            GetCue(name).Play();
        }
    }

    public struct AudioCategory
    {
        /// <summary>Silent device: the volume changes nothing that can be heard.</summary>
        public void SetVolume(float volume)
        {
            if (volume < 0f)
            {
                throw new ArgumentOutOfRangeException("volume");
            }
        }
    }

    public class Cue
    {
        private bool played;
        private bool stopped;

        internal Cue()
        {
        }

        /// <summary>True once the cue has been played (it ends at once) or stopped.</summary>
        public bool IsStopped { get { return played || stopped; } }

        public void Play()
        {
            if (played)
            {
                throw new InvalidOperationException("The cue has already been played.");
            }
            played = true;
        }

        public void Stop(AudioStopOptions options)
        {
            stopped = true;
        }
    }

    internal static class AudioFile
    {
        /// <summary>Opens and reads the file, as the real engine does (FileNotFoundException when it is missing).</summary>
        internal static void Open(string path, string parameterName)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException(parameterName);
            }
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Could not find the audio file '" + path + "'.", path);
            }
            File.ReadAllBytes(path);
        }
    }
}
