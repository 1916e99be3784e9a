/*
 * Keeps one drawn figure on a DrawingCanvas: its points, in the canvas coordinates of the moment
 * it was made, and the WPF shapes now shown for it. Subclasses fill Points and Shapes while the
 * user drags, and GetShape builds new shapes from scaled copies of the points. Transform swaps the
 * old shapes for those new ones, and Copy rebuilds the figure for another canvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace K12SmartLessonForPad.WPF.Controls.DrawControls.DrawModels
{
    public abstract class CanvasRecord
    {
        protected DrawingCanvas _canvas = null;
        public ShapeType ShapeType { get; protected set; }
        public List<Point> Points { get; private set; }
        public List<Shape> Shapes { get; private set; }
        public DrawingCanvas Canvas
        {
            get { return _canvas; }
        }
        public Color PenColor { get; private set; }
        public int Thickness { get; private set; }
        /// <summary>
        /// Canvas size when the record was built. Points are never rescaled themselves, so each
        /// resize scales from this size and rounding does not pile up.
        /// </summary>
        protected Size origialSize;
        public abstract void ReDraw();

        public CanvasRecord(DrawingCanvas canvas)
        {
            Points = new List<Point>();
            Shapes = new List<Shape>();
            _canvas = canvas;
            PenColor = canvas.GetBrushColor();
            Thickness = canvas.GetThickness();
            origialSize = _canvas.RenderSize;
        }

        public void Clear()
        {
            Shapes.ForEach(p =>
            {
                _canvas.Children.Remove(p);
            });
            Shapes.Clear();
        }

        public virtual void Transform(Size newSize)
        {
            // Example: a record made at 400 by 300 and a new size of 800 by 300 gives scaleX 2 and
            // scaleY 1, so a point stored at (50, 40) is drawn at (100, 40).
            double scaleX = newSize.Width / origialSize.Width;
            double scaleY = newSize.Height / origialSize.Height;
            // The old shapes leave the canvas and Shapes first, so Shapes holds only the new set.
            Clear();
            GetShape(scaleX, scaleY).ForEach(p =>
            {
                Shapes.Add(p);
                _canvas.Children.Add(p);
            });
        }

        protected Tuple<Point, Point> GetLocationPoint(Point startPoint, Point endPoint)
        {
            double locationStartX = Math.Min(startPoint.X, endPoint.X);
            double locationStartY = Math.Min(startPoint.Y, endPoint.Y);

            double locationEndX = Math.Max(startPoint.X, endPoint.X);
            double locationEndY = Math.Max(startPoint.Y, endPoint.Y);

            var startPos = new Point(locationStartX, locationStartY);
            var endPos = new Point(locationEndX, locationEndY);

            return new Tuple<Point, Point>(startPos, endPos);
        }

        protected abstract List<Shape> GetShape(double scaleX, double scaleY);

        public abstract CanvasRecord GetNewRecord(DrawingCanvas canvas);
        /// <summary>
        /// The copy takes this record's colour, thickness, origialSize and points in place of those
        /// read from the new canvas, but it has no shapes until ReDraw or Transform runs on it.
        /// </summary>
        public CanvasRecord Copy(DrawingCanvas canvas)
        {
            var result = this.GetNewRecord(canvas);
            result.origialSize = this.origialSize;
            result.PenColor = this.PenColor;
            result.Thickness = this.Thickness;
            result.Points.AddRange(this.Points);
            return result;
        }

        protected void Shape_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RaisePreviewMouseLeftButtonUpEvent();
        }

        /// <summary>
        /// Raises a left-button-up preview event on the canvas, so handlers on the canvas also run
        /// when the button is released over one of this record's shapes.
        /// </summary>
        protected void RaisePreviewMouseLeftButtonUpEvent()
        {
            var eventArgs = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
            eventArgs.RoutedEvent = UIElement.PreviewMouseLeftButtonUpEvent;
            eventArgs.Source = _canvas;
            _canvas.RaiseEvent(eventArgs);
        }
    }
}
