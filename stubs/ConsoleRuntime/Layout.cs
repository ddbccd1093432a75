// Stands in for the console's Silverlight-based UI runtime: the sizes, points and rectangles of layout,
// visibility, and where an element was last arranged. There is no layout pass: an element is measured and
// arranged only when someone calls Measure and Arrange on it.
namespace System.Windows
{
    /// <summary>
    /// Whether an element is shown.
    /// </summary>
    public enum Visibility
    {
        Visible,
        Collapsed,
    }

    /// <summary>
    /// A width and a height.
    /// </summary>
    public struct Size
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Size"/> struct.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public Size(double width, double height)
            : this()
        {
            if (width < 0 || height < 0)
            {
                throw new ArgumentException("A size cannot be negative.");
            }

            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Writes the size as "width,height".
        /// </summary>
        /// <returns>The text.</returns>
        public override string ToString()
        {
            return this.Width + "," + this.Height;
        }
    }

    /// <summary>
    /// A point.
    /// </summary>
    public struct Point
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> struct.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        public Point(double x, double y)
            : this()
        {
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Gets or sets the x coordinate.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the y coordinate.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Writes the point as "x,y".
        /// </summary>
        /// <returns>The text.</returns>
        public override string ToString()
        {
            return this.X + "," + this.Y;
        }
    }

    /// <summary>
    /// A rectangle: a top-left corner and a size.
    /// </summary>
    public struct Rect
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Rect"/> struct.
        /// </summary>
        /// <param name="location">The top-left corner.</param>
        /// <param name="size">The size.</param>
        public Rect(Point location, Size size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Rect"/> struct.
        /// </summary>
        /// <param name="x">The left edge.</param>
        /// <param name="y">The top edge.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public Rect(double x, double y, double width, double height)
            : this()
        {
            if (width < 0 || height < 0)
            {
                throw new ArgumentException("A rectangle cannot have a negative size.");
            }

            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Gets or sets the left edge.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the top edge.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Writes the rectangle as "x,y,width,height".
        /// </summary>
        /// <returns>The text.</returns>
        public override string ToString()
        {
            return this.X + "," + this.Y + "," + this.Width + "," + this.Height;
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>
    /// Tells where an element was last arranged.
    /// </summary>
    public static class LayoutInformation
    {
        /// <summary>
        /// Gets the rectangle the element was last arranged in by its parent.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The rectangle; empty when the element has not been arranged.</returns>
        public static Rect GetLayoutSlot(FrameworkElement element)
        {
            return element.LayoutSlot;
        }
    }
}
