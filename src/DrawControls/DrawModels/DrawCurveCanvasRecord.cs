/*
 * Records a freehand stroke. While the user drags, each accepted point adds one straight segment
 * from the previous point. ReDraw replaces the whole stroke with a single path scaled to the
 * canvas's current size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace K12SmartLessonForPad.WPF.Controls.DrawControls.DrawModels
{
    public class DrawCurveCanvasRecord : CanvasRecord
    {
        public DrawCurveCanvasRecord(DrawingCanvas canvas) : base(canvas)
        {
            ShapeType = ShapeType.Curve;
        }

        public void AddPoint(Point point)
        {
            var points = this.Points;
            if (points.Count > 0)
            {
                var lastPoint = points[points.Count - 1];
                // Points within 2 units of the last one on both axes are dropped. With a last
                // point of (10, 10), (12, 11) is skipped and (13, 10) is kept.
                if (Math.Abs(lastPoint.X - point.X) <= 2 && Math.Abs(lastPoint.Y - point.Y) <= 2)
                {
                    return;
                }
            }
            points.Add(point);
            // The first point adds no shape; each later point adds the segment that ends at it.
            if (points.Count > 1)
            {
                var p1 = points[points.Count - 2];
                var p2 = points[points.Count - 1];
                var line = _canvas.GetLine(p1, p2, false, null, new SolidColorBrush(this.PenColor));
                this.Shapes.Add(line);
                _canvas.Children.Add(line);
            }
        }

        public override CanvasRecord GetNewRecord(DrawingCanvas canvas)
        {
            return new DrawCurveCanvasRecord(canvas);
        }

        /// <summary>
        /// Draws the whole stroke as one path scaled to the current size, in place of the earlier
        /// shapes in Shapes.
        /// </summary>
        public override void ReDraw()
        {
            Clear();
            // The scale is taken from origialSize the same way Transform takes it.
            double scaleX = _canvas.RenderSize.Width / origialSize.Width;
            double scaleY = _canvas.RenderSize.Height / origialSize.Height;
            var points = this.Points.Select(p =>
            {
                return new Point(scaleX * p.X, scaleY * p.Y);
            }).ToList();
            var path = _canvas.GetPath(points, Thickness, new SolidColorBrush(this.PenColor));
            this.Shapes.Add(path);
            _canvas.Children.Add(path);
        }

        protected override List<Shape> GetShape(double scaleX, double scaleY)
        {
            List<Shape> shapes = new List<Shape>();
            List<Point> points = this.Points.Select(p =>
            {
                return new Point(scaleX * p.X, scaleY * p.Y);
            }).ToList();
            // Each segment goes straight into Shapes and onto the canvas inside the loop, and the
            // returned list stays empty, so Transform's own adding loop adds nothing more.
            if (points.Count() <= 1)
                return shapes;
            for (int i = 1; i < points.Count; i++)
            {
                var p1 = points[i - 1];
                var p2 = points[i];
                var line = _canvas.GetLine(p1, p2, false, Thickness, new SolidColorBrush(PenColor));
                this.Shapes.Add(line);
                _canvas.Children.Add(line);
            }
            return shapes;
        }
    }
}
