/*
 * Central audio access through a single, lazily created instance. LoadContent must run first to
 * create the XACT engine, wave bank and sound bank. After that, Update is called each frame to
 * apply the sound-on setting, run the callbacks of cues that have stopped, drop those cues and
 * pump the audio engine. PlayExtendedCue plays a named cue and tracks it for that callback.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework.Audio;

namespace K2K_PrinoRo.Others
{
    public class AudioManager
    {
        #region Inner Classes

        /// <summary>
        /// Pairs a playing cue with an optional action that Update runs once the cue has stopped.
        /// </summary>
        public class ExtendedCue
        {
            // Properties
            public Cue Cue
            {
                get;
                private set;
            }

            public System.Action CallWhenFinished
            {
                get;
                private set;
            }

            // Initialization
            public ExtendedCue(Cue cue, System.Action callWhenFinished)
            {
                this.Cue = cue;
                this.CallWhenFinished = callWhenFinished;
            }

            // Public methods
            public void StopWithoutCalling()
            {
                // The callback is cleared before stopping, so Update still removes the cue on its
                // next pass but runs nothing.
                this.CallWhenFinished = null;
                this.Cue.Stop(AudioStopOptions.Immediate);
            }
        }

        #endregion //Inner Classes

        #region Fields

        static AudioManager instance;

        AudioCategory defaultCategory;

        /// <summary>
        /// Cues tracked until Update sees that they have stopped.
        /// </summary>
        List<ExtendedCue> lstExtendedCues;
        /// <summary>
        /// Scratch list of indices to remove, filled and emptied within a single Update.
        /// </summary>
        List<int> lstDeleteExtendedCues;

        #endregion //Fields

        #region Properties

        public WaveBank WaveBank
        {
            get;
            private set;
        }

        public SoundBank SoundBank
        {
            get;
            private set;
        }

        public AudioEngine AudioEngine
        {
            get;
            private set;
        }

        /// <summary>
        /// The instance is created on first access; LoadContent still has to be called before
        /// anything touches the banks or the engine.
        /// </summary>
        public static AudioManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AudioManager();
                }
                return instance;
            }
        }

        #endregion //Properties

        #region Initialization

        private AudioManager()
        {
            int iCapacity = 25;

            lstExtendedCues = new List<ExtendedCue>(iCapacity);
            lstDeleteExtendedCues = new List<int>(iCapacity);
        }

        public void LoadContent()
        {
            // Engine, wavebank & soundbank loading
            AudioEngine = new AudioEngine(@"Content/Audio/Kill2Kill.xgs");
            WaveBank = new WaveBank(AudioEngine, @"Content/Audio/Wave Bank.xwb");
            SoundBank = new SoundBank(AudioEngine, @"Content/Audio/Sound Bank.xsb");

            defaultCategory = AudioEngine.GetCategory("Default");
            // Volume is all or nothing: 1 with sound on, 0 with it off.
            defaultCategory.SetVolume(Info.userSettings.SoundOn ? 1 : 0);
        }

        #endregion //Initialization

        #region Public Methods

        public void Update()
        {
            defaultCategory.SetVolume(Info.userSettings.SoundOn ? 1 : 0);

            // Check if one or more cues are finished and need to be removed
            for (int a = 0; a < lstExtendedCues.Count; a++)
            {
                // Callbacks run during the scan, before any removal, so the indices stay valid.
                if (lstExtendedCues[a].Cue.IsStopped)
                {
                    // Call the registered method (if defined)
                    if (lstExtendedCues[a].CallWhenFinished != null)
                    {
                        lstExtendedCues[a].CallWhenFinished();
                    }

                    // Remove from list
                    lstDeleteExtendedCues.Add(a);
                }
            }

            // Delete old cues
            if (lstDeleteExtendedCues.Count > 0)
            {
                lstDeleteExtendedCues.Sort();
                // Removing from the highest index down keeps the earlier indices pointing at the
                // same cues. For stopped indices 1 and 3, removing 3 first leaves index 1
                // untouched.
                for (int a = lstDeleteExtendedCues.Count - 1; a >= 0; a--)
                {
                    lstExtendedCues.RemoveAt(lstDeleteExtendedCues[a]);
                }
                lstDeleteExtendedCues.Clear();
            }

            // The XACT engine has to be updated every frame for cue state and volume changes to
            // take effect.
            AudioEngine.Update();
        }

        public ExtendedCue PlayExtendedCue(string cueName, System.Action callWhenFinished)
        {
            // The cue is added to the tracked list before it plays; the returned wrapper lets the
            // caller stop it with StopWithoutCalling.
            ExtendedCue newExtendedCue = new ExtendedCue(SoundBank.GetCue(cueName), callWhenFinished);
            lstExtendedCues.Add(newExtendedCue);
            newExtendedCue.Cue.Play();

            return newExtendedCue;
        }

        #endregion //Public Methods
    }
}
