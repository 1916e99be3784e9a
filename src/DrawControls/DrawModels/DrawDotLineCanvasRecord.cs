/*
 * Records a dotted straight line from the drag start to the current pointer position. It keeps one
 * shape that each Draw replaces and that resizes rebuild from the scaled end points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace K12SmartLessonForPad.WPF.Controls.DrawControls.DrawModels
{
    public class DrawDotLineCanvasRecord : CanvasRecord
    {
        public DrawDotLineCanvasRecord(DrawingCanvas canvas) : base(canvas)
        {
            ShapeType = ShapeType.DottedLine;
        }

        public void Draw(Point startPoint, Point endPoint)
        {
            // Removing the old line before adding the new one means a drag shows only the latest
            // line. Points keeps start and end in drag order, not sorted.
            lock (this)
            {
                Shapes.ForEach(p =>
                {
                    _canvas.Children.Remove(p);
                });

                Points.Clear();
                Shapes.Clear();

                // GetLine gets true here, where the solid line and curve records pass false.
                var line = _canvas.GetLine(startPoint, endPoint, true, null, new SolidColorBrush(this.PenColor));
                line.PreviewMouseLeftButtonUp += Shape_PreviewMouseLeftButtonUp;
                Points.Add(startPoint);
                Points.Add(endPoint);
                Shapes.Add(line);
                _canvas.Children.Add(line);
            }
        }

        public override CanvasRecord GetNewRecord(DrawingCanvas canvas)
        {
            return new DrawDotLineCanvasRecord(canvas);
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
            // Before the first Draw there are no points, and an empty list leaves no line on the
            // canvas.
            if (points.Count() < 2)
                return shapes;

            var shape = _canvas.GetLine(points[0], points[1], true, Thickness, new SolidColorBrush(PenColor));
            shapes.Add(shape);
            return shapes;
        }
    }
}
