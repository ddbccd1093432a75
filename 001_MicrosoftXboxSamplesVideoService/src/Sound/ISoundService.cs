/*
 * Attaches back and exit sounds to UI elements and plays the navigate-back sound, with an overload
 * that takes a callback.
 */
using System;
using System.Windows;

namespace Microsoft.Xbox.Samples.Video.Services.Sound
{
    public interface ISoundService
    {
        void SetBackSound(UIElement element);

        void SetExitButtonSound(UIElement element);

        void PlayNavigateBackSound();

        void PlayNavigateBackSound(Action callback);
    }
}
