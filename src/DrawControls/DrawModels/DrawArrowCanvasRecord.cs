/*
 * Records an arrow from the drag start to the current pointer position. Each Draw replaces the
 * single arrow shape, and resizes rebuild it from the scaled end points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace K12SmartLessonForPad.WPF.Controls.DrawControls.DrawModels
{
    /// <summary>
    /// 箭头绘图记录
    /// </summary>
    public class DrawArrowCanvasRecord : CanvasRecord
    {
        /// <summary>
        /// π/12 radians, which is 15 degrees. It is passed to GetArrow both when drawing live and
        /// when rescaling, so both arrows get the same angle value.
        /// </summary>
        private const double ArrowAngle = Math.PI / 12;

        public DrawArrowCanvasRecord(DrawingCanvas canvas) : base(canvas)
        {
            ShapeType = ShapeType.Arrow;
        }

        public void Draw(Point startPoint, Point endPoint)
        {
            lock (this)
            { 
                // Each call during a drag removes the previous arrow first, so only the latest
                // arrow stays on the canvas and Points holds just the newest start and end.
                Shapes.ForEach(p =>
                {
                    _canvas.Children.Remove(p);
                });

                Points.Clear();
                Shapes.Clear();
                var arrow = _canvas.GetArrow(startPoint, endPoint, ArrowAngle, null, new SolidColorBrush(this.PenColor)); 
                // Releasing the button over the arrow is passed on to the canvas.
                arrow.PreviewMouseLeftButtonUp += Shape_PreviewMouseLeftButtonUp;
                Points.Add(startPoint);
                Points.Add(endPoint);
                Shapes.Add(arrow);
                _canvas.Children.Add(arrow);
            }
        }

        public override CanvasRecord GetNewRecord(DrawingCanvas canvas)
        {
            return new DrawArrowCanvasRecord(canvas);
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
            var shape = _canvas.GetArrow(points[0], points[1], ArrowAngle, Thickness, new SolidColorBrush(PenColor));
            shapes.Add(shape);
            return shapes;
        }

        public override void ReDraw()
        {
            // Fewer than two points means nothing was drawn yet, so there is nothing to scale.
            if (Points.Count < 2)
                return;
            Transform(_canvas.RenderSize);
        }
    }
}
