// Stands in for the console's Silverlight-based UI runtime and XNA audio: images, bitmaps and sound effects
// keep their data; a bitmap of an element is blank and a sound is not heard.
namespace System.Windows
{
    /// <summary>
    /// Horizontal placement.
    /// </summary>
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch,
    }

    /// <summary>
    /// Vertical placement.
    /// </summary>
    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch,
    }
}

namespace System.Windows.Media
{
    /// <summary>
    /// How content fills its space.
    /// </summary>
    public enum Stretch
    {
        None,
        Fill,
        Uniform,
        UniformToFill,
    }

    /// <summary>
    /// A transform of an element.
    /// </summary>
    public class Transform
    {
    }

    /// <summary>
    /// A source of image data.
    /// </summary>
    public class ImageSource : DependencyObject
    {
    }
}

namespace System.Windows.Media.Imaging
{
    using System.IO;

    /// <summary>
    /// When a bitmap is created.
    /// </summary>
    [Flags]
    public enum BitmapCreateOptions
    {
        None = 0,
        DelayCreation = 2,
        IgnoreImageCache = 8,
        BackgroundCreation = 16,
    }

    /// <summary>
    /// An image loaded from an address or a stream. No image is decoded; setting a source opens it.
    /// </summary>
    public class BitmapImage : ImageSource
    {
        private Uri uriSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapImage"/> class.
        /// </summary>
        public BitmapImage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapImage"/> class.
        /// </summary>
        /// <param name="uriSource">The image's address.</param>
        public BitmapImage(Uri uriSource)
        {
            this.UriSource = uriSource;
        }

        /// <summary>
        /// Raised on the UI loop once the image has opened.
        /// </summary>
        public event EventHandler<RoutedEventArgs> ImageOpened;

        /// <summary>
        /// Gets or sets when the bitmap is created.
        /// </summary>
        public BitmapCreateOptions CreateOptions { get; set; }

        /// <summary>
        /// Gets or sets the image's address; setting one opens it.
        /// </summary>
        public Uri UriSource
        {
            get
            {
                return this.uriSource;
            }

            set
            {
                this.uriSource = value;
                if (value != null)
                {
                    this.Opened();
                }
            }
        }

        /// <summary>
        /// Opens the image from a stream.
        /// </summary>
        /// <param name="streamSource">The stream.</param>
        public void SetSource(Stream streamSource)
        {
            this.Opened();
        }

        private void Opened()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                EventHandler<RoutedEventArgs> handler = this.ImageOpened;
                if (handler != null)
                {
                    handler(this, new RoutedEventArgs { OriginalSource = this });
                }
            });
        }
    }

    /// <summary>
    /// A bitmap of an element, the element's size. Nothing is rendered, so its pixels are blank.
    /// </summary>
    public class WriteableBitmap : ImageSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteableBitmap"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="transform">The transform (unused).</param>
        public WriteableBitmap(UIElement element, Transform transform)
        {
            FrameworkElement framework = element as FrameworkElement;
            this.PixelWidth = framework == null || double.IsNaN(framework.Width) ? 0 : (int)framework.Width;
            this.PixelHeight = framework == null || double.IsNaN(framework.Height) ? 0 : (int)framework.Height;
            this.Pixels = new int[this.PixelWidth * this.PixelHeight];
        }

        /// <summary>
        /// Gets the width in pixels.
        /// </summary>
        public int PixelWidth { get; private set; }

        /// <summary>
        /// Gets the height in pixels.
        /// </summary>
        public int PixelHeight { get; private set; }

        /// <summary>
        /// Gets the pixels.
        /// </summary>
        public int[] Pixels { get; private set; }
    }
}

namespace System.Windows.Controls
{
    using System.Windows.Media;

    /// <summary>
    /// Shows an image.
    /// </summary>
    public class Image : FrameworkElement
    {
        /// <summary>
        /// The Source property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(Image), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        public ImageSource Source
        {
            get { return (ImageSource)this.GetValue(SourceProperty); }
            set { this.SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets how the image fills its space.
        /// </summary>
        public Stretch Stretch { get; set; }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// A sound read from a WAVE stream. It is not heard; playing it is counted.
    /// </summary>
    public class SoundEffect : IDisposable
    {
        private SoundEffect(TimeSpan duration)
        {
            this.Duration = duration;
        }

        /// <summary>
        /// Raised when a sound is played.
        /// </summary>
        public static event EventHandler<EventArgs> Played;

        /// <summary>
        /// Gets the sound's length.
        /// </summary>
        public TimeSpan Duration { get; private set; }

        /// <summary>
        /// Reads a sound from a WAVE (RIFF, PCM) stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>The sound.</returns>
        public static SoundEffect FromStream(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
            {
                throw new ArgumentException("The stream is not a WAVE file.");
            }

            reader.ReadBytes(8);
            int byteRate = 0;
            while (stream.Position < stream.Length)
            {
                string chunk = Encoding.ASCII.GetString(reader.ReadBytes(4));
                int size = reader.ReadInt32();
                if (chunk == "fmt ")
                {
                    byte[] format = reader.ReadBytes(size);
                    byteRate = BitConverter.ToInt32(format, 8);
                }
                else if (chunk == "data")
                {
                    return new SoundEffect(TimeSpan.FromSeconds((double)size / byteRate));
                }
                else
                {
                    reader.ReadBytes(size);
                }
            }

            throw new ArgumentException("The WAVE file has no data.");
        }

        /// <summary>
        /// Plays the sound.
        /// </summary>
        /// <returns>True.</returns>
        public bool Play()
        {
            EventHandler<EventArgs> handler = Played;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            return true;
        }

        /// <summary>
        /// Releases the sound.
        /// </summary>
        public void Dispose()
        {
        }

        internal static void Restart()
        {
            Played = null;
        }

        internal static Stream Silence(TimeSpan length)
        {
            const int SampleRate = 8000;
            int samples = (int)(SampleRate * length.TotalSeconds);
            MemoryStream wave = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(wave);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + samples);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(SampleRate);
            writer.Write(SampleRate);
            writer.Write((short)1);
            writer.Write((short)8);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(samples);
            writer.Write(new byte[samples]);
            wave.Position = 0;
            return wave;
        }
    }
}
