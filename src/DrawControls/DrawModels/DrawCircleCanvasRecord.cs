/*
 * Records an ellipse fitted between two corner points. Each Draw replaces its one shape, and
 * resizes rebuild it scaled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace K12SmartLessonForPad.WPF.Controls.DrawControls.DrawModels
{
    public class DrawCircleCanvasRecord : CanvasRecord
    {
        public DrawCircleCanvasRecord(DrawingCanvas canvas) : base(canvas)
        {
            ShapeType = ShapeType.Circle;
        }

        public void Draw(Point startPoint, Point endPoint)
        {
            // The draw extension passes corners already ordered top-left then bottom-right. Each
            // call removes the previous ellipse, so a drag shows only the latest one.
            Shapes.ForEach(p =>
            {
                _canvas.Children.Remove(p);
            });

            Points.Clear();
            Shapes.Clear();
            var circleShape = _canvas.GetEllipse(startPoint, endPoint, null, new SolidColorBrush(this.PenColor));
            Points.Add(startPoint);
            Points.Add(endPoint);
            Shapes.Add(circleShape);
            _canvas.Children.Add(circleShape);
        }

        public override CanvasRecord GetNewRecord(DrawingCanvas canvas)
        {
            return new DrawCircleCanvasRecord(canvas);
        }

        protected override List<Shape> GetShape(double scaleX, double scaleY)
        {
            List<Shape> shapes = new List<Shape>();
            List<Point> points = this.Points.Select(p =>
            {
                return new Point(scaleX * p.X, scaleY * p.Y);
            }).ToList();
            // With fewer than two points the empty list is returned, so Transform leaves no
            // ellipse on the canvas for this record.
            if (points.Count() < 2)
                return shapes;
            var shape = _canvas.GetEllipse(points[0], points[1], Thickness, new SolidColorBrush(PenColor));
            shapes.Add(shape);
            return shapes;
        }

        public override void ReDraw()
        {
            // There is nothing to scale before the first Draw.
            if (Points.Count < 2)
                return;
            Transform(_canvas.RenderSize);
        }
    }
}
