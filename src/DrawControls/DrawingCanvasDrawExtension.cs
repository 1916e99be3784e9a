/*
 * Turns left-button mouse input on a DrawingCanvas into drawing records while drawing is allowed.
 * A press takes a new record id and saves the start point. Each move with the button held feeds
 * the record under that id for the current shape type, and a release ends the stroke. OnDrawStart
 * and OnDrawCompleted fire at press and release, and the shape type is read and set under a lock
 * on this object.
 */
using K12SmartLessonForPad.WPF.Controls.DrawControls.DrawModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace K12SmartLessonForPad.WPF.Controls.DrawControls
{
    public class DrawingCanvasDrawExtension
    {
        /// <summary>
        /// Both events fire only while canDraw is true; OnDrawCompleted also fires on a release
        /// with no press before it.
        /// </summary>
        public event Action OnDrawStart, OnDrawCompleted;

        private DrawingCanvas _canvas;
        private ShapeType _shapeType = ShapeType.Curve;
        private bool isPressed;
        /// <summary>
        /// Id of the record being drawn; it is set at each press, so each press starts under a new
        /// id.
        /// </summary>
        private int currentPenId;
        /// <summary>
        /// False by default, so every handler returns at once until SetCanDraw(true) is called.
        /// </summary>
        private bool canDraw;

        public DrawingCanvasDrawExtension(DrawingCanvas canvas)
        {
            _canvas = canvas;
            _canvas.PreviewMouseLeftButtonUp += Canvas_PreviewMouseLeftButtonUp;
            _canvas.MouseMove += Canvas_MouseMove;
            _canvas.MouseLeftButtonDown += Canvas_MouseLeftButtonDown;
        }

        Point _startPoint;
        private void Canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!canDraw)
                return;

            // Taking one above GetMaxId gives the stroke a new id, and every later move looks up
            // its record by this id.
            currentPenId = _canvas.GetMaxId() + 1;
            isPressed = true;
            _startPoint = e.GetPosition(_canvas);

            // A curve stores its first point at the press, so a click without movement still has
            // one point. Other shapes wait for a move.
            if (_shapeType == ShapeType.Curve)
            {
                var record = _canvas.GetRecord(currentPenId, ShapeType.Curve) as DrawCurveCanvasRecord;
                record.AddPoint(_startPoint);
            }
            OnDrawStart?.Invoke();
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (!canDraw)
                return;

            lock (this)
            {
                // Moves count only after a press here and while the left button is still down.
                if (!isPressed || e.LeftButton != MouseButtonState.Pressed)
                {
                    return;
                }
                var endPoint = e.GetPosition(_canvas);

                switch (_shapeType)
                {
                    case ShapeType.Circle:
                        // Box shapes get sorted corners: a drag from (100, 80) to (40, 20) passes
                        // (40, 20) and (100, 80), so dragging up or left draws the same shape.
                        var location1 = GetLocationPoint(_startPoint, endPoint);
                        var circleRecord = _canvas.GetRecord(currentPenId, ShapeType.Circle) as DrawCircleCanvasRecord;
                        // If the record under this id is missing or of another type, the cast
                        // gives null and the move is ignored.
                        if (circleRecord == null)
                        {
                            return;
                        }
                        circleRecord.Draw(location1.Item1, location1.Item2);
                        break;
                    case ShapeType.Triangle:
                        var location2 = GetLocationPoint(_startPoint, endPoint);
                        var triangleRecord = _canvas.GetRecord(currentPenId, ShapeType.Triangle) as DrawTriangleCanvasRecord;
                        if (triangleRecord == null)
                        {
                            return;
                        }
                        triangleRecord.Draw(location2.Item1, location2.Item2);
                        break;
                    case ShapeType.RightTriangle:
                        var location3 = GetLocationPoint(_startPoint, endPoint);
                        var rightTriangleRecord = _canvas.GetRecord(currentPenId, ShapeType.RightTriangle) as DrawRightTriangleCanvasRecord;
                        if (rightTriangleRecord == null)
                        {
                            return;
                        }
                        rightTriangleRecord.Draw(location3.Item1, location3.Item2);
                        break;
                    case ShapeType.Square:
                        var location4 = GetLocationPoint(_startPoint, endPoint);
                        var squareRecord = _canvas.GetRecord(currentPenId, ShapeType.Square) as DrawRectCanvasRecord;
                        if (squareRecord == null)
                        {
                            return;
                        }
                        squareRecord.Draw(location4.Item1, location4.Item2);
                        break;
                    case ShapeType.Trapezoid:
                        var location5 = GetLocationPoint(_startPoint, endPoint);
                        var trapezoidRecord = _canvas.GetRecord(currentPenId, ShapeType.Trapezoid) as DrawTrapezoidCanvasRecord;
                        if (trapezoidRecord == null)
                        {
                            return;
                        }
                        trapezoidRecord.Draw(location5.Item1, location5.Item2);
                        break;
                    case ShapeType.Parallelogram:
                        var location6 = GetLocationPoint(_startPoint, endPoint);
                        var parallelogramRecord = _canvas.GetRecord(currentPenId, ShapeType.Parallelogram) as DrawParallelogramCanvasRecord;
                        if (parallelogramRecord == null)
                        {
                            return;
                        }
                        parallelogramRecord.Draw(location6.Item1, location6.Item2);
                        break;
                    case ShapeType.Curve:
                        var curveRecord = _canvas.GetRecord(currentPenId, ShapeType.Curve) as DrawCurveCanvasRecord;
                        if (curveRecord == null)
                        {
                            return;
                        }
                        // The curve grows point by point instead of being redrawn, since each move
                        // adds a point to the same record.
                        curveRecord.AddPoint(endPoint);
                        break;
                    case ShapeType.Arrow:
                        var arrowRecord = _canvas.GetRecord(currentPenId, ShapeType.Arrow) as DrawArrowCanvasRecord;
                        if (arrowRecord == null)
                        {
                            return;
                        }
                        // Line-type shapes get the raw start and end, so the drag direction is
                        // kept.
                        arrowRecord.Draw(_startPoint, endPoint);
                        break;
                    case ShapeType.DottedLine:
                        var dotRecord = _canvas.GetRecord(currentPenId, ShapeType.DottedLine) as DrawDotLineCanvasRecord;
                        if (dotRecord == null)
                        {
                            return;
                        }
                        dotRecord.Draw(_startPoint, endPoint);
                        break;
                    case ShapeType.Line:
                        var lineRecord = _canvas.GetRecord(currentPenId, ShapeType.Line) as DrawLineCanvasRecord;
                        if (lineRecord == null)
                        {
                            return;
                        }
                        lineRecord.Draw(_startPoint, endPoint);
                        break;
                }
            }
        }

        private void Canvas_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!canDraw)
                return;

            // Since shapes re-raise this event on the canvas, a release over a drawn shape also
            // ends the stroke.
            isPressed = false;
            OnDrawCompleted?.Invoke();
        }

        public void SetShapeType(ShapeType shapeType)
        {
            // Takes the same lock as the move handler, so the type cannot change while a move is
            // being handled.
            lock (this)
            {
                _shapeType = shapeType;
            }
        }

        public void SetCanDraw(bool canDraw)
        {
            this.canDraw = canDraw;
        }

        /// <summary>
        /// Same ordering as CanvasRecord.GetLocationPoint: smaller X and Y first, larger second.
        /// </summary>
        private Tuple<Point, Point> GetLocationPoint(Point startPoint, Point endPoint)
        {
            double locationStartX = Math.Min(startPoint.X, endPoint.X);
            double locationStartY = Math.Min(startPoint.Y, endPoint.Y);

            double locationEndX = Math.Max(startPoint.X, endPoint.X);
            double locationEndY = Math.Max(startPoint.Y, endPoint.Y);

            var startPos = new Point(locationStartX, locationStartY);
            var endPos = new Point(locationEndX, locationEndY);

            return new Tuple<Point, Point>(startPos, endPos);
        }
    }
}
