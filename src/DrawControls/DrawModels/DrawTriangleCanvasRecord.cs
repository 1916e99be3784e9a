/*
 * Builds an isosceles triangle from two drag points as line segments on the DrawingCanvas and
 * rebuilds it after rescaling. Draw removes the previous segments, stores the raw start and end
 * points, and adds the new lines with the shared mouse-up handler attached. GetShape scales those
 * points and calls the same GetTriangle, so drawn and rescaled triangles share one geometry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace K12SmartLessonForPad.WPF.Controls.DrawControls.DrawModels
{
    /// <summary>
    /// 根據 2 個基準點的三角形
    /// </summary>
    public class DrawTriangleCanvasRecord : CanvasRecord
    {
        public DrawTriangleCanvasRecord(DrawingCanvas canvas) : base(canvas)
        {
            ShapeType = ShapeType.Triangle;
        }

        /// <summary>
        /// Old segments are removed from the canvas before Shapes is cleared, since after clearing
        /// this record would no longer track them.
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

            // 以起始物件與結束物件座標，繪製三角形
            var items = GetTriangle(startPoint, endPoint);

            // 記錄資料
            Points.Add(startPoint);
            Points.Add(endPoint);

            // 加入繪製物件通知
            items.ForEach(p =>
            {
                Shapes.Add(p);

                _canvas.Children.Add(p);
                // 增加滑鼠操作
                p.PreviewMouseLeftButtonUp += Shape_PreviewMouseLeftButtonUp;
            });
        }

        /// <summary>
        /// Returns a new, empty record of the same kind bound to the given canvas; no points or
        /// shapes are carried over.
        /// </summary>
        public override CanvasRecord GetNewRecord(DrawingCanvas canvas)
        {
            return new DrawTriangleCanvasRecord(canvas);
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
            var points = Points.Select(p => new Point(scaleX * p.X, scaleY * p.Y)).ToList();
            if (points.Count < 2)
            {
                return list;
            }
            var items = GetTriangle(points[0], points[1]);
            list.AddRange(items);
            return list;
        }
        /// <summary>
        /// 以起始物件與結束物件座標，繪製三角形
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        private List<Line> GetTriangle(Point startPoint, Point endPoint)
        {

            // The apex sits midway across at start.Y and the base runs along end.Y. Start (0, 0)
            // and end (100, 60) give apex (50, 0) and a base from (0, 60) to (100, 60); dragging
            // upward puts the apex below the base.
            var point1 = new Point((endPoint.X + startPoint.X) / 2, startPoint.Y);
            var point2 = new Point(startPoint.X, endPoint.Y);
            var point3 = new Point(endPoint.X, endPoint.Y);
            return _canvas.GetPolyShape(new List<Point> { point2, point1, point3, point2 },
                Thickness, new SolidColorBrush(PenColor));
        }
    }
}
