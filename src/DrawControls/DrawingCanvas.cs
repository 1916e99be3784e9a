/*
 * A WPF canvas that builds stroked shapes (arrows, lines, polyline paths, rectangles, ellipses,
 * separate line segments) with the current thickness and brush, and keeps what is drawn as
 * CanvasRecord objects keyed by an integer id. Pointer drawing is handled by a
 * DrawingCanvasDrawExtension created in the constructor, whose start and completion events are
 * raised again from this canvas. Remove(id) takes a record's shapes off Children and pushes the
 * record onto a stack; Revoke pops it back under a fresh id and asks it to redraw itself.
 * SetRecord swaps in another record set and stack, copying them first when they belong to a
 * different canvas. GetRecord returns the record for an id or creates and registers one matching
 * the shape type.
 */
using K12SmartLessonForPad.WPF.Controls.DrawControls.DrawModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace K12SmartLessonForPad.WPF.Controls.DrawControls
{
    public class DrawingCanvas : Canvas
    {
        #region 事件

        /// <summary>
        /// 完成图形绘制事件
        /// </summary>
        public event Action OnDrawCompleted;

        /// <summary>
        /// 开始绘制事件
        /// </summary>
        public event Action OnDrawStart;

        #endregion

        #region 字段
        /// <summary>
        /// Receives this canvas; here only its two events, SetCanDraw and SetShapeType are used.
        /// </summary>
        private DrawingCanvasDrawExtension _drawExtension;
        /// <summary>
        /// Held only in this field; nothing in this class calls it after construction.
        /// </summary>
        private DrawingCanvasSizeChangedExtension _drawSizeExtension;

        /// <summary>
        /// 图形记录
        /// </summary>
        private Dictionary<int, CanvasRecord> _records = new Dictionary<int, CanvasRecord>();

        /// <summary>
        /// 撤销的图形栈记录
        /// </summary>
        private Stack<CanvasRecord> _revokeStack = new Stack<CanvasRecord>();

        /// <summary>
        /// 线段粗细
        /// </summary>
        private double _strokeThickness = 6;

        /// <summary>
        /// 图形画刷
        /// </summary>
        private SolidColorBrush _brush = new SolidColorBrush(Colors.Red);

        /// <summary>
        /// 当前绘制的图型
        /// </summary>
        private ShapeType _shapeType = ShapeType.Curve;

        /// <summary>
        /// 画笔颜色
        /// </summary>
        private Color _penColor=Colors.Red;

        #endregion

        public DrawingCanvas()
        {
            // Keeps shapes drawn or dragged past the edge from painting outside the canvas area.
            this.ClipToBounds = true;
            _drawExtension = new DrawingCanvasDrawExtension(this);
            _drawExtension.OnDrawCompleted += _drawExtension_OnDrawCompleted;
            _drawExtension.OnDrawStart += _drawExtension_OnDrawStart;
            _drawSizeExtension = new DrawingCanvasSizeChangedExtension(this);
        }

        #region 属性

        /// <summary>
        /// 获取绘制记录集合
        /// </summary>
        public Dictionary<int, CanvasRecord> Records
        {
            // Returns the live dictionary, not a copy, so callers that change it change this
            // canvas's state; SetRecord replaces the instance, so references taken earlier stop
            // tracking the canvas.
            get { return _records; }
        }

        /// <summary>
        /// 获取撤销的记录集合
        /// </summary>
        public Stack<CanvasRecord> RevokeStackRecord
        {
            // Also the live stack; it is replaced by SetRecord and emptied by Remove().
            get { return _revokeStack; }
        }

        /// <summary>
        /// 获取是否可以恢复操作
        /// </summary>
        public bool CanRedo
        {
            // True whenever at least one record exists.
            get { return _records.Count > 0; }
        }

        /// <summary>
        /// 获取是否可以撤销操作
        /// </summary>
        public bool CanRevoke
        {
            // True when at least one removed record waits on the stack, which is exactly when
            // Revoke does something.
            get { return _revokeStack.Count > 0; }
        }

        /// <summary>
        /// 获取当前绘制的图形
        /// </summary>
        public ShapeType ShapeType
        {
            // Mirrors the last value given to SetShape; starts as Curve.
            get { return _shapeType; }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 生成箭头
        /// </summary>
        /// <param name="startPoint">起始点</param>
        /// <param name="endPoint">终点</param>
        /// <param name="arrowAngle">箭头角度,默认 15度</param>
        /// <param name="thickness">线段粗细,不设置的话使用当前设置的粗细</param>
        /// <param name="brush">线段填充色,默认当前画刷</param>
        /// <returns></returns>
        public Polygon GetArrow(Point startPoint, Point endPoint, double arrowAngle = Math.PI / 12, double? thickness = null, SolidColorBrush brush = null)
        {
            // Null thickness or brush falls back to the canvas's current settings at the moment of
            // the call.
            if (null == thickness)
            {
                thickness = _strokeThickness;
            }
            if (null == brush)
            {
                brush = _brush;
            }
            // Barb length is four times the stroke thickness, so heavier strokes get larger heads.
            double maxSide = thickness.Value * 4;
            // Atan of the slope only gives angles between -90° and 90°, so the direction along X
            // is lost here and restored by flag below; if both points coincide the division is 0/0
            // and theta, and so the barb points, come out NaN.
            double theta = Math.Atan((endPoint.Y - startPoint.Y) / (endPoint.X - startPoint.X));
            // The two barbs sit arrowAngle either side of the shaft angle; the default π/12 is
            // 15°.
            double rad1 = theta - arrowAngle;
            double rad2 = theta + arrowAngle;
            // When the arrow points right the barbs must be drawn back toward smaller X, hence -1.
            // Example: start (0,0), end (100,0), thickness 6 gives theta 0, maxSide 24, and barb
            // points about (76.8, 6.2) and (76.8, -6.2). A straight up or down arrow (equal X)
            // takes -1 too: theta is then +90° or -90°, and -1 puts the barbs back along the shaft.
            int flag = endPoint.X >= startPoint.X ? -1 : 1;
            double x1 = endPoint.X + flag * maxSide * Math.Cos(rad1);
            double y1 = endPoint.Y + flag * maxSide * Math.Sin(rad1);
            double x2 = endPoint.X + flag * maxSide * Math.Cos(rad2);
            double y2 = endPoint.Y + flag * maxSide * Math.Sin(rad2);
            Point p1 = new Point(x1, y1);
            Point p2 = new Point(x2, y2);

            // The outline runs start, tip, first barb, second barb, tip, and the polygon closes
            // back to start; filling with the stroke brush makes the head solid while the shaft is
            // the start-to-tip edge.
            Point[] points = new Point[]
            {
                startPoint,endPoint,p1,p2,endPoint
            };
            // Round joins soften the sharp tip where the thick outline turns back on itself.
            Polygon arrow = new Polygon() { Stroke = brush, StrokeThickness = thickness.Value, StrokeLineJoin = PenLineJoin.Round, Fill = brush };
            for (int i = 0; i < points.Length; i++)
            {
                arrow.Points.Add(points[i]);
            }
            return arrow;
        }

        /// <summary>
        /// 生成直线
        /// </summary>
        /// <param name="first">开始点</param>
        /// <param name="last">结束点</param>
        /// <param name="isDash">是否虚线，默认否</param>
        /// <param name="thickness">线段粗细,不设置的话使用当前设置的粗细</param>
        /// <param name="brush">线段填充色,默认当前画刷</param>
        /// <returns></returns>
        public Line GetLine(Point first, Point last, bool isDash = false, double? thickness = null, SolidColorBrush brush = null)
        {
            if (null == thickness)
            {
                thickness = _strokeThickness;
            }
            if (null == brush)
            {
                brush = _brush;
            }
            // Builds the Line only; adding it to Children is left to the caller.
            Line line = new Line();
            line.StrokeThickness = thickness.Value;
            line.StrokeStartLineCap = PenLineCap.Round;
            line.StrokeEndLineCap = PenLineCap.Round;
            if (isDash)
            {
                // Dash values are multiples of the stroke thickness, so at the default thickness 6
                // each dash and each gap is 12 units long.
                line.StrokeDashArray = new DoubleCollection() { 2, 2 };
            }
            line.Stroke = brush;
            line.X1 = first.X;
            line.Y1 = first.Y;
            line.X2 = last.X;
            line.Y2 = last.Y;
            line.SnapsToDevicePixels = true;
            return line;
        }

        /// <summary>
        /// 生成Path
        /// </summary>
        /// <param name="points">点的集合</param>
        /// <param name="thickness">线段粗细,不设置的话使用当前设置的粗细</param>
        /// <param name="brush">线段填充色,默认当前画刷</param>
        /// <returns></returns>
        public Path GetPath(List<Point> points, double? thickness = null, SolidColorBrush brush = null)
        {
            Path path = new Path();
            // Fewer than two points returns an empty Path with no stroke or geometry; this check
            // runs before the defaults are applied.
            if (points.Count <= 1)
            {
                return path;
            }
            if (null == thickness)
            {
                thickness = _strokeThickness;
            }
            if (null == brush)
            {
                brush = _brush;
            }
            // One figure with one PolyLineSegment: the first point is the figure start and the
            // rest are vertices, so (0,0),(5,5),(10,0) gives start (0,0) and segment points
            // (5,5),(10,0).
            PathGeometry data = new PathGeometry();
            PathFigure figure = new PathFigure();
            PolyLineSegment segment = new PolyLineSegment();

            path.StrokeThickness = thickness.Value;
            path.StrokeStartLineCap = PenLineCap.Round;
            path.StrokeEndLineCap = PenLineCap.Round;
            // Round joins and caps keep a freehand stroke made of many short pieces looking
            // continuous.
            path.StrokeLineJoin = PenLineJoin.Round;
            path.Stroke = brush;
            figure.StartPoint = points[0];

            for (int i = 1; i < points.Count; i++)
            {
                segment.Points.Add(points[i]);
            }
            figure.Segments.Add(segment);
            data.Figures.Add(figure);
            path.Data = data;
            return path;
        }

        /// <summary>
        /// 生成方形Rectangle
        /// </summary>
        /// <param name="startPoint">起始点</param>
        /// <param name="endPoint">终点</param>
        /// <param name="thickness">线段粗细,不设置的话使用当前设置的粗细</param>
        /// <param name="brush">线段填充色,默认当前画刷</param>
        /// <returns></returns>
        public Rectangle GetRectangle(Point startPoint, Point endPoint, double? thickness = null, SolidColorBrush brush = null)
        {
            if (null == thickness)
            {
                thickness = _strokeThickness;
            }
            if (null == brush)
            {
                brush = _brush;
            }
            // Size is taken as an absolute value and the position is the smaller X and Y, so the
            // shape covers the box between the two points, whatever the drag direction.
            double width = Math.Abs(endPoint.X - startPoint.X);
            double height = Math.Abs(endPoint.Y - startPoint.Y);
            // Position is set through Canvas attached properties, so the placement only takes
            // effect once the shape is a child of a Canvas.
            Rectangle rectangle = new Rectangle() { Stroke = brush, StrokeThickness = thickness.Value, Width = width, Height = height };
            Canvas.SetLeft(rectangle, Math.Min(startPoint.X, endPoint.X));
            Canvas.SetTop(rectangle, Math.Min(startPoint.Y, endPoint.Y));
            return rectangle;
        }

        /// <summary>
        /// 生成圆形Ellipse
        /// </summary>
        /// <param name="startPoint">起始点</param>
        /// <param name="endPoint">终点</param>
        /// <param name="thickness">线段粗细,不设置的话使用当前设置的粗细</param>
        /// <param name="brush">线段填充色,默认当前画刷</param>
        /// <returns></returns>
        public Ellipse GetEllipse(Point startPoint, Point endPoint, double? thickness = null, SolidColorBrush brush = null)
        {
            if (null == thickness)
            {
                thickness = _strokeThickness;
            }
            if (null == brush)
            {
                brush = _brush;
            }
            // Same bounding-box rule as GetRectangle: start (50,40) and end (10,100) give width 40
            // and height 60 placed at left 10, top 40.
            double width = Math.Abs(endPoint.X - startPoint.X);
            double height = Math.Abs(endPoint.Y - startPoint.Y);
            Ellipse ellipse = new Ellipse()
            {
                Width = width,
                Height = height,
                Stroke = brush,
                StrokeThickness = thickness.Value
            };
            Canvas.SetLeft(ellipse, Math.Min(startPoint.X, endPoint.X));
            Canvas.SetTop(ellipse, Math.Min(startPoint.Y, endPoint.Y));
            return ellipse;
        }

        /// <summary>
        /// 生成多点之间的直线
        /// </summary>
        /// <param name="points">点</param>
        /// <param name="thickness">线段粗细,不设置的话使用当前设置的粗细</param>
        /// <param name="brush">线段填充色,默认当前画刷</param>
        /// <returns></returns>
        public List<Line> GetPolyShape(List<Point> points, double? thickness = null, SolidColorBrush brush = null)
        {
            if (null == thickness)
            {
                thickness = _strokeThickness;
            }
            if (null == brush)
            {
                brush = _brush;
            }
            // One Line per consecutive pair, so n points give n−1 lines and zero or one point
            // gives an empty list; unlike GetPath the pieces are separate shapes, and round caps
            // cover the seams between them.
            List<Line> lines = new List<Line>();
            for (int i = 1; i < points.Count; i++)
            {
                Point first = points[i - 1];
                Point second = points[i];
                Line line = new Line();
                line.StrokeThickness = thickness.Value;
                line.Stroke = brush;
                line.StrokeStartLineCap = PenLineCap.Round;
                line.StrokeEndLineCap = PenLineCap.Round;
                line.X1 = first.X;
                line.Y1 = first.Y;
                line.X2 = second.X;
                line.Y2 = second.Y;
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>
        /// 根据编号删除
        /// </summary>
        /// <param name="id">记录编号</param>
        public void Remove(int id)
        {
            // Children and the stack change on the UI thread through a blocking Dispatcher.Invoke;
            // the dictionary removal afterwards runs on the calling thread. An unknown id changes
            // nothing.
            Dispatcher.Invoke(() =>
            {
                if (_records.ContainsKey(id))
                {
                    CanvasRecord record = _records[id];
                    // The record object itself is kept on the stack, shapes and all, so Revoke can
                    // put the same record back.
                    record.Shapes.ForEach(p => Children.Remove(p));
                    _revokeStack.Push(record);
                }
            });
                
            if (_records.ContainsKey(id))
            {
                _records.Remove(id);
            }
        }

        /// <summary>
        /// 清除
        /// </summary>
        public void Remove()
        {
            // Clears every child, including any not tracked by a record, on the UI thread.
            Dispatcher.Invoke(() =>
            {
                Children.Clear();
            });
            // Both collections are emptied, so after a full clear neither CanRedo nor CanRevoke is
            // true.
            _revokeStack.Clear();
            _records.Clear();
        }

        /// <summary>
        /// 撤销
        /// </summary>
        public void Revoke()
        {
            // An empty stack makes this a no-op.
            if (_revokeStack.Count <= 0)
            {
                return;
            }
            CanvasRecord record = _revokeStack.Pop();
            // The restored record takes a new id one above the current maximum rather than its old
            // one: with records 1, 2 and 5 it comes back as 6, and with no records as 1.
            var newId = GetMaxId() + 1;
            ReDraw(newId, record);
        }

        /// <summary>
        /// 重新绘制
        /// </summary>
        /// <param name="id"></param>
        /// <param name="record"></param>
        public void ReDraw(int id, CanvasRecord record)
        {
            // Dictionary.Add throws if the id is already in use, so callers must pass an unused
            // id; the record is registered before it is asked to redraw itself.
            _records.Add(id, record);
            record.ReDraw();
        }

        /// <summary>
        /// 设置是否可以绘制
        /// </summary>
        /// <param name="canDraw"></param>
        public void SetCanDraw(bool canDraw)
        {
            _drawExtension.SetCanDraw(canDraw);
        }

        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="records"></param>
        /// <param name="revokeRecords"></param>
        public void SetRecord(Dictionary<int, CanvasRecord> records, Stack<CanvasRecord> revokeRecords)
        {
            // On an empty dictionary FirstOrDefault yields a default pair whose Value is null, so
            // the ownership check below is skipped and the empty dictionary is taken as is.
            var firstRecord = records.FirstOrDefault();
            var target = records;
            var revoke = revokeRecords;
            //判断跨对象赋值


            if (firstRecord.Value != null && firstRecord.Value.Canvas != this)
            {
                target = new Dictionary<int, CanvasRecord>();
                foreach (var item in records)
                {
                    target.Add(item.Key, item.Value.Copy(this));
                }
            }
            // A stack enumerates from the top, so the list is reversed before pushing to rebuild
            // the same order: top C, B, bottom A lists as C,B,A, reverses to A,B,C, and pushing
            // leaves C on top again.
            if (revokeRecords.Count > 0 && revoke.Peek().Canvas != this)
            {
                revoke = new Stack<CanvasRecord>();
                List<CanvasRecord> targetItems = revokeRecords.ToList();
                targetItems.Reverse();
                foreach (var item in targetItems)
                {
                    revoke.Push(item.Copy(this));
                }
            }
            // When the records already belong to this canvas, the caller's collections are used
            // directly and stay shared with the caller.
            _records = target;
            _revokeStack = revoke;
            this.Dispatcher.Invoke(() =>
            {
                // The old children are cleared on the UI thread, then each record's Transform is
                // called with the canvas's current RenderSize.
                Children.Clear();
                foreach (var item in _records)
                {
                    item.Value.Transform(RenderSize);
                }
            });

        }

        /// <summary>
        /// 设置笔刷线条
        /// </summary>
        /// <param name="strokeThickness">线条粗细</param>
        public void SetThicness(double strokeThickness)
        {
            // Only zero is replaced with the default 6; any other value is stored as given.
            if (strokeThickness == 0)
            {
                strokeThickness = 6;
            }
            this._strokeThickness = strokeThickness;
        }

        /// <summary>
        /// 设置笔刷的颜色
        /// </summary>
        /// <param name="color">颜色</param>
        public void SetPenColor(Color color)
        {
            // A new brush is created, so shapes built earlier keep their old brush and colour.
            this._brush = new SolidColorBrush(color);
            this._penColor = color;
        }

        #endregion

        /// <summary>
        /// 获取最大编号
        /// </summary>
        /// <returns></returns>
        public int GetMaxId()
        {
            // With no records the maximum is taken as 0, so the first id Revoke hands out is 1.
            if (this.Records.Count <= 0)
            {
                return 0;
            }
            return this.Records.Keys.Max();
        }

        /// <summary>
        /// 获取笔刷粗细
        /// </summary>
        /// <returns>获取笔刷粗细</returns>
        public int GetThickness()
        {
            // The cast drops the fraction, so a thickness of 6.7 reports as 6.
            return (int)_strokeThickness;
        }

        /// <summary>
        /// 获取颜色
        /// </summary>
        /// <returns>获取颜色</returns>
        public string GetColor()
        {
            // Color.ToString gives the #AARRGGBB form, for example #FFFF0000 for red.
            return _penColor.ToString();
        }

        /// <summary>
        /// 获取笔刷颜色
        /// </summary>
        /// <returns>获取笔刷颜色</returns>
        public Color GetBrushColor()
        {
            return _penColor;
        }

        /// <summary>
        /// 设置需要绘制的形状
        /// </summary>
        /// <param name="shapeType">当前需要绘制的形状</param>
        public void SetShape(ShapeType shapeType)
        {
            this._shapeType = shapeType;
            // The shape type is stored here and passed to the draw extension so both agree on what
            // the next drag draws.
            _drawExtension.SetShapeType(shapeType);
        }

        /// <summary>
        /// Relays the extension's events so users of the canvas need not reach into the extension.
        /// </summary>
        private void _drawExtension_OnDrawCompleted()
        {
            OnDrawCompleted?.Invoke();
        }

        private void _drawExtension_OnDrawStart()
        {
            OnDrawStart?.Invoke();
        }

        /// <summary>
        /// 获取一个形状记录对象
        /// </summary>
        /// <param name="id">编号</param>
        /// <param name="shapeType">类型</param>
        /// <returns>形状记录对象</returns>
        public CanvasRecord GetRecord(int id, ShapeType shapeType)
        {
            // An existing id returns its stored record whatever shapeType is passed.
            if (_records.ContainsKey(id))
            {
                return _records[id];
            }
            CanvasRecord item = null;
            // Square maps to DrawRectCanvasRecord and Circle to DrawCircleCanvasRecord; any
            // ShapeType not listed leaves item null, so null is returned and nothing is
            // registered.
            switch (shapeType)
            {
                case ShapeType.Arrow:
                    item = new DrawArrowCanvasRecord(this);
                    break;
                case ShapeType.Circle:
                    item = new DrawCircleCanvasRecord(this);
                    break;
                case ShapeType.DottedLine:
                    item = new DrawDotLineCanvasRecord(this);
                    break;
                case ShapeType.Curve:
                    item = new DrawCurveCanvasRecord(this);
                    break;
                case ShapeType.Line:
                    item = new DrawLineCanvasRecord(this);
                    break;
                case ShapeType.Parallelogram:
                    item = new DrawParallelogramCanvasRecord(this);
                    break;
                case ShapeType.RightTriangle:
                    item = new DrawRightTriangleCanvasRecord(this);
                    break;
                case ShapeType.Square:
                    item = new DrawRectCanvasRecord(this);
                    break;
                case ShapeType.Trapezoid:
                    item = new DrawTrapezoidCanvasRecord(this);
                    break;
                case ShapeType.Triangle:
                    item = new DrawTriangleCanvasRecord(this);
                    break;
            }
            if (null != item)
            {
                // A new record is registered under the id at once, before anything has been drawn
                // into it.
                _records.Add(id, item);
            }
            return item;
        }

    }
}
