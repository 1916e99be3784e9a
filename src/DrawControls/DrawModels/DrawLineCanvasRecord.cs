/*
 * Records a solid straight line between the drag start and the current pointer. It is redrawn in
 * place during the drag and rebuilt from scaled end points when the canvas is resized.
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
    /// 线段绘图记录
    /// </summary>
    public class DrawLineCanvasRecord : CanvasRecord
    {
        public DrawLineCanvasRecord(DrawingCanvas canvas) : base(canvas)
        {
            ShapeType = ShapeType.Line;
        }

        public void Draw(Point startPoint, Point endPoint)
        {
            lock (this)
            {
                // The earlier line is taken off the canvas before the new one is added, so a drag
                // leaves only one line and Points holds only the latest two points.
                Shapes.ForEach(p =>
                {
                    _canvas.Children.Remove(p);
                });

                Points.Clear();
                Shapes.Clear();

                var line = _canvas.GetLine(startPoint, endPoint, false, Thickness, new SolidColorBrush(this.PenColor));
                // A release over the line is forwarded to the canvas as a left-button-up event.
                line.PreviewMouseLeftButtonUp += Shape_PreviewMouseLeftButtonUp;
                Points.Add(startPoint);
                Points.Add(endPoint);
                Shapes.Add(line);
                _canvas.Children.Add(line);
            }
        }

        public override CanvasRecord GetNewRecord(DrawingCanvas canvas)
        {
            return new DrawLineCanvasRecord(canvas);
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
                // Each end point is scaled on its own axis, so a canvas stretched only in width
                // moves the ends apart horizontally.
                return new Point(scaleX * p.X, scaleY * p.Y);
            }).ToList();
            if (points.Count() < 2)
                return shapes;
            var shape = _canvas.GetLine(points[0], points[1], false, Thickness, new SolidColorBrush(PenColor));
            shapes.Add(shape);
            return shapes;
        }
    }
}
