/*
 * Builds a right triangle from two drag points as line segments on the DrawingCanvas, and rebuilds
 * it when the canvas is rescaled. Draw clears the previous segments, keeps only the two raw points
 * in Points, and adds the new lines with the shared mouse-up handler. GetShape and Draw both go
 * through GetRightTriangle, so live drawing and rescaled output use one geometry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace K12SmartLessonForPad.WPF.Controls.DrawControls.DrawModels
{
    /// <summary>
    /// 根據 2 個基準點的直角三角形
    /// </summary>
    public class DrawRightTriangleCanvasRecord : CanvasRecord
    {
        public DrawRightTriangleCanvasRecord(DrawingCanvas canvas) : base(canvas)
        {
            ShapeType = ShapeType.RightTriangle;
        }

        /// <summary>
        /// Each call removes the segments from the previous call, so repeated calls during a drag
        /// leave a single triangle on the canvas.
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

            // 以起始物件與結束物件座標，繪製直角三角形
            var items = GetRightTriangle(startPoint, endPoint);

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

        public override CanvasRecord GetNewRecord(DrawingCanvas canvas)
        {
            return new DrawRightTriangleCanvasRecord(canvas);
        }
        /// <summary>
        /// 縮放後重繪
        /// </summary>
        public override void ReDraw()
        {
            // With fewer than two points, as before the first Draw, there is nothing to rebuild.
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
            var items = GetRightTriangle(points[0], points[1]);
            list.AddRange(items);
            return list;
        }
        /// <summary>
        /// 以起始物件與結束物件座標，繪製直角三角形
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        private List<Line> GetRightTriangle(Point startPoint, Point endPoint)
        {

            var point1 = startPoint;
            // The right angle sits at (start.X, end.Y): start (10, 20) and end (50, 80) give
            // vertices (10, 20), (10, 80) and (50, 80), and repeating point2 at the end closes the
            // outline.
            var point2 = new Point(startPoint.X, endPoint.Y);
            var point3 = new Point(endPoint.X, endPoint.Y);
            return _canvas.GetPolyShape(new List<Point> { point2, point1, point3, point2 },
                Thickness, new SolidColorBrush(PenColor));
        }
    }
}
