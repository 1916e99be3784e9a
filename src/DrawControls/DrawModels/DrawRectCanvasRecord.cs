/*
 * Records a rectangle defined by two opposite corner points, keeps the WPF shape it placed on the
 * DrawingCanvas, and can rebuild it at a new scale. Draw replaces any earlier rectangle and stores
 * the raw corners. ReDraw later passes the canvas RenderSize to the base Transform, and GetShape
 * scales the stored corners into a new Rectangle.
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
    /// 根據 2 個基準點的矩形
    /// </summary>
    public class DrawRectCanvasRecord : CanvasRecord
    {
        public DrawRectCanvasRecord(DrawingCanvas canvas) : base(canvas)
        {
            ShapeType = ShapeType.Square;
        }

        /// <summary>
        /// Old shapes are taken off the canvas before Shapes is cleared, because once it is cleared
        /// this record no longer tracks them and they would stay on screen.
        /// </summary>
        public void Draw(Point startPoint, Point endPoint)
        {
            // 刪除已繪製的物件
            this.Shapes.ForEach(p =>
            {
                _canvas.Children.Remove(p);
            });

            // 資料重置
            Points.Clear();
            Shapes.Clear();

            // 繪製物件
            var item = _canvas.GetRectangle(startPoint, endPoint);
            item.PreviewMouseLeftButtonUp += Shape_PreviewMouseLeftButtonUp;

            // 記錄資料
            Points.Add(startPoint);
            Points.Add(endPoint);

            // 加入繪製物件通知
            Shapes.Add(item);
            _canvas.Children.Add(item);
        }

        public override CanvasRecord GetNewRecord(DrawingCanvas canvas)
        {
            return new DrawRectCanvasRecord(canvas);
        }

        /// <summary>
        /// 縮放後重繪
        /// </summary>
        public override void ReDraw()
        {
            if (Points.Count < 2)
            {
                return;
            }

            Transform(_canvas.RenderSize);
        }

        protected override List<Shape> GetShape(double scaleX, double scaleY)
        {
            var list = new List<Shape>();
            // Each stored point is multiplied per axis, so scale (2, 0.5) turns the corner (40,
            // 100) into (80, 50).
            var points = Points.Select(p => new Point(scaleX * p.X, scaleY * p.Y)).ToList();
            if (points.Count < 2)
            {
                return list;
            }
            var item = _canvas.GetRectangle(points[0], points[1], Thickness, new SolidColorBrush(PenColor));
            list.Add(item);
            return list;
        }
    }
}
