/*
 * Shape kinds a canvas record can carry; each record constructor above sets one.
 */
namespace K12SmartLessonForPad.WPF.Controls.DrawControls.DrawModels
{
    public enum ShapeType
    {
        Circle,
        Triangle,
        RightTriangle,
        Square,
        Trapezoid,
        Parallelogram,
        Curve,
        Arrow,
        DottedLine,
        Line
    }
}
