using System;
using System.Windows;
using System.Windows.Resources;
using Microsoft.Xbox.Media;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xna.Framework.Audio;

namespace Microsoft.Xbox.Samples.Video.Services.Sound
{
    /// <summary>
    /// Sound service implementation to support settings sounds to buttons and playing sounds.
    /// </summary>
    public class SoundService : IAppService, ISoundService
    {
        /// <summary>
        /// A single back sound is shared by every element this service decorates.
        /// </summary>
        private readonly Uri buttonBackUri = Sounds.DefaultButtonBackUri;
        private SoundEffect buttonBackSound;

        /// <summary>
        /// Starts the service.
        /// </summary>
        public void StartService()
        {
            //// nothing to do
        }

        /// <summary>
        /// Stops the service.
        /// </summary>
        public void StopService()
        {
            if (this.buttonBackSound != null)
            {
                // The effect is disposed but the field kept, so playing after stop would use a
                // disposed effect.
                this.buttonBackSound.Dispose();
            }
        }

        /// <summary>
        /// Sets the back sound.
        /// </summary>
        /// <param name="element">The element.</param>
        public void SetBackSound(UIElement element)
        {
            if (element != null)
            {
                Sounds.SetButtonClickUri(element, this.buttonBackUri);
            }
        }

        /// <summary>
        /// Sets the exit button sound.
        /// </summary>
        /// <param name="element">The element.</param>
        public void SetExitButtonSound(UIElement element)
        {
            if (element != null)
            {
                // A null URI removes the click sound from exit buttons.
                Sounds.SetButtonClickUri(element, null);
            }
        }

        /// <summary>
        /// Plays the navigate back sound.
        /// </summary>
        public void PlayNavigateBackSound()
        {
            // The sound loads lazily on first play, so the first back press pays the load cost.
            this.Initialize();

            if (this.buttonBackSound != null)
            {
                this.buttonBackSound.Play();
            }
        }

        /// <summary>
        /// Plays the navigate back sound.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void PlayNavigateBackSound(Action callback)
        {
            this.Initialize();

            if (this.buttonBackSound != null)
            {
                this.buttonBackSound.Play();
                if (callback != null)
                {
                    // The callback waits for the sound's duration so navigation does not cut it
                    // off.
                    DispatcherTimerHelper.On(this.buttonBackSound.Duration, callback);
                }
            }
            else if (callback != null)
            {
                // Without a sound the callback runs at once and synchronously, so callers never
                // wait forever.
                callback();
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            if (this.buttonBackSound == null)
            {
                StreamResourceInfo info = null;
                try
                {
                    // A missing resource makes info null and the next line throws; the finally
                    // still runs and a later call retries.
                    info = Application.GetResourceStream(this.buttonBackUri);
                    this.buttonBackSound = SoundEffect.FromStream(info.Stream);
                }
                finally
                {
                    if (info != null && info.Stream != null)
                    {
                        // The stream is closed after the effect is created from it, and also when
                        // loading fails.
                        info.Stream.Dispose();
                    }
                }
            }
        }
    }
}
