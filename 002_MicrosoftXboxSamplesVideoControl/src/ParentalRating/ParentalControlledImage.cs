/*
 * Shows a thumbnail image and switches the control between a visible and an obscured visual state,
 * based on a parental control check of the bound content model. Setting Thumbnail builds a
 * BitmapImage into ThumbnailSource for the template to display. Bind picks the visual state, and
 * it runs both when the template is applied and whenever Model changes. The parental control
 * service is injected in the constructor, before either of these paths runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Ninject;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Controls.ParentalRating
{
    public class ParentalControlledImage : Control
    {
        public static DependencyProperty ThumbnailProperty = DependencyProperty.Register("Thumbnail", typeof(Uri), typeof(ParentalControlledImage), new PropertyMetadata(new PropertyChangedCallback(ThumbnailPropertyChanged)));
        public static DependencyProperty ThumbnailSourceProperty = DependencyProperty.Register("ThumbnailSource", typeof(ImageSource), typeof(ParentalControlledImage), new PropertyMetadata(null));
        public static DependencyProperty ModelProperty = DependencyProperty.Register("Model", typeof(MediaContentModel), typeof(ParentalControlledImage), new PropertyMetadata(new PropertyChangedCallback(ModelPropertyChanged)));

        /// <summary>
        /// These names must match visual states defined in the control's template, because
        /// VisualStateManager looks states up by name.
        /// </summary>
        private const string ObfuscateState = "ObfuscateState";
        private const string VisibleState = "VisibleState";

        [Inject]
        public IParentalControlService ParentalControlService { get; set; }

        public ParentalControlledImage()
        {
            this.DefaultStyleKey = typeof(ParentalControlledImage);

            // Inside a design tool, injection is skipped, so ParentalControlService stays unset
            // there.
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }
            IoC.Buildup(this);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Bind is called here because visual states can only be entered once the template
            // exists, so a Model set before this point gets its state now.
            Bind();
        }

        public void Bind()
        {
            // With no Model, nothing changes and the current visual state stays as it was.
            if (Model != null)
            {
                if (Model is ProgramModel)
                {
                    // Only a ProgramModel is checked against parental controls. Any result other
                    // than None (accessible) obscures the image.
                    bool VisibleInfo = (ParentalControlService.CheckContentAccessibility(Model as ProgramModel) == ContentRatingFilterType.None);
                    // Passing false for useTransitions switches the state immediately, with no
                    // animation.
                    VisualStateManager.GoToState(this, VisibleInfo ? VisibleState : ObfuscateState, false);
                }
                else
                {
                    VisualStateManager.GoToState(this, VisibleState, false);
                }
            }

        }
    
        public static void ThumbnailPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            ParentalControlledImage o = sender as ParentalControlledImage;
            if (o != null)
            {
                var bmi = new BitmapImage(o.Thumbnail);
                // DelayCreation defers creating the image until it is needed, and
                // BackgroundCreation decodes it off the UI thread.
                bmi.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.BackgroundCreation;
                o.ThumbnailSource = bmi;
            }
        }
    
        public Uri Thumbnail
        {
            get { return (Uri)GetValue(ThumbnailProperty); }
            set { SetValue(ThumbnailProperty, value); }
        }

        public ImageSource ThumbnailSource
        {
            get { return (ImageSource)GetValue(ThumbnailSourceProperty); }
            set { SetValue(ThumbnailSourceProperty, value); }
        }

        public static void ModelPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            ParentalControlledImage o = sender as ParentalControlledImage;
            if (o != null)
            {
                // Each Model change re-runs the parental check and may move the control to the
                // other state.
                o.Bind();
            }
        }

        public MediaContentModel Model
        {
            get { return (MediaContentModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }
    }
}
