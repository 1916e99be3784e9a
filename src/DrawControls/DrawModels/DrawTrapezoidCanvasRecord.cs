/*
 * Builds a trapezoid from two drag points as line segments on the DrawingCanvas and rebuilds it
 * after rescaling. Draw removes the previous segments, records the two raw points, and adds the
 * new lines wired to the shared mouse-up handler. GetShape scales the stored points and reuses
 * GetTrapezoid, so both paths yield the same outline.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace K12SmartLessonForPad.WPF.Controls.DrawControls.DrawModels
{
    /// <summary>
    /// 根據 2 個基準點的梯形
    /// </summary>
    public class DrawTrapezoidCanvasRecord : CanvasRecord
    {
        public DrawTrapezoidCanvasRecord(DrawingCanvas canvas) : base(canvas)
        {
            ShapeType = ShapeType.Trapezoid;
        }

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

            // 以起始物件與結束物件座標，繪製梯形
            var items = GetTrapezoid(startPoint, endPoint);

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
            return new DrawTrapezoidCanvasRecord(canvas);
        }

        /// <summary>
        /// 縮放後重繪
        /// </summary>
        public override void ReDraw()
        {
            // After Draw, Points holds exactly the start and end points; fewer means nothing has
            // been drawn yet.
            if (Points.Count < 2)
            {
                return;
            }

            Transform(_canvas.RenderSize);
        }

        protected override List<Shape> GetShape(double scaleX, double scaleY)
        {
            var list = new List<Shape>();
            // The two corner points are scaled before the vertices are computed, so the trapezoid
            // keeps its proportions inside the box those points span.
            var points = Points.Select(p => new Point(scaleX * p.X, scaleY * p.Y)).ToList();
            if (points.Count < 2)
            {
                return list;
            }
            var items = GetTrapezoid(points[0], points[1]);
            list.AddRange(items);
            return list;
        }
        /// <summary>
        /// 以起始物件與結束物件座標，繪製梯形
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        private List<Line> GetTrapezoid(Point startPoint, Point endPoint)
        {
            // The top edge lies on start.Y and covers the middle half of the width, while the
            // bottom edge spans the full width at end.Y. Start (0, 0) and end (100, 60) give
            // midpoint X 50, top corners (25, 0) and (75, 0), and bottom corners (0, 60) and (100,
            // 60).
            var point0 = new Point((endPoint.X + startPoint.X) / 2, (endPoint.Y + startPoint.Y) / 2);
            var point1 = new Point((point0.X + startPoint.X) / 2, startPoint.Y);
            var point2 = new Point((point0.X + endPoint.X) / 2, startPoint.Y);
            var point3 = new Point(startPoint.X, endPoint.Y);
            var point4 = new Point(endPoint.X, endPoint.Y);
            return _canvas.GetPolyShape(new List<Point> { point1, point2, point4, point3, point1 },
                Thickness, new SolidColorBrush(PenColor));
        }
    }
}
