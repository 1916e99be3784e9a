/*
 * Records a parallelogram drawn inside the box spanned by two corner points, built as four lines
 * from GetPolyShape. Draw replaces the lines during a drag, and GetShape rebuilds them from scaled
 * corners on resize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace K12SmartLessonForPad.WPF.Controls.DrawControls.DrawModels
{
    public class DrawParallelogramCanvasRecord : CanvasRecord
    {
        public DrawParallelogramCanvasRecord(DrawingCanvas canvas) : base(canvas)
        {
            ShapeType = ShapeType.Parallelogram;
        }

        public void Draw(Point startPoint, Point endPoint)
        {
            Shapes.ForEach(p =>
            {
                _canvas.Children.Remove(p);
            });

            Points.Clear();
            Shapes.Clear();

            var lines = CreateParallelogram(startPoint, endPoint);

            Points.Add(startPoint);
            Points.Add(endPoint);
            // All four edges get the release handler, so letting go over any of them reaches the
            // canvas.
            lines.ForEach(p =>
            {
                Shapes.Add(p);
                _canvas.Children.Add(p);
                p.PreviewMouseLeftButtonUp += Shape_PreviewMouseLeftButtonUp;
            });
        }

        public override CanvasRecord GetNewRecord(DrawingCanvas canvas)
        {
            return new DrawParallelogramCanvasRecord(canvas);
        }

        public override void ReDraw()
        {
            if (Points.Count < 2)
                return;
            Transform(_canvas.RenderSize);
        }

        protected override List<Shape> GetShape(double scaleX, double scaleY)
        {
            List<Shape> shapes = new List<Shape>();
            List<Point> points = this.Points.Select(p =>
            {
                return new Point(scaleX * p.X, scaleY * p.Y);
            }).ToList();
            if (points.Count() < 2)
                return shapes;

            var lines = CreateParallelogram(points[0], points[1]);
            shapes.AddRange(lines);
            return shapes;
        }

        private List<Line> CreateParallelogram(Point startPoint, Point endPoint)
        {
            // 平行四边形     
            Point p5 = new Point((endPoint.X + startPoint.X) / 2, (endPoint.Y + startPoint.Y) / 2);
            // Worked example: start (0, 0) and end (100, 40) give centre p5 (50, 20), p1 (25, 0),
            // p2 (100, 0), p3 (0, 40) and p4 (75, 40). The loop p1, p2, p4, p3, p1 then gives a
            // top edge from a quarter of the width to the right side and a bottom edge from the
            // left side to three quarters.
            Point p1 = new Point((p5.X + startPoint.X) / 2, startPoint.Y);
            Point p2 = new Point(endPoint.X, startPoint.Y);
            Point p3 = new Point(startPoint.X, endPoint.Y);
            Point p4 = new Point((endPoint.X + p5.X) / 2, endPoint.Y);
            // Repeating p1 at the end closes the outline.
            return _canvas.GetPolyShape(new List<Point> { p1, p2, p4, p3, p1 }, Thickness, new SolidColorBrush(this.PenColor));
        }
    }
}
