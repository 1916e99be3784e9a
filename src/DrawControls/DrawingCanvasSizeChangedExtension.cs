/*
 * On each resize after the first layout, empties the canvas and has every record redraw its shapes
 * scaled to the new size.
 */
using K12SmartLessonForPad.WPF.Controls.DrawControls.DrawModels;
using System.Windows;

namespace K12SmartLessonForPad.WPF.Controls.DrawControls
{
    public class DrawingCanvasSizeChangedExtension
    {
        private DrawingCanvas _canvas;

        public DrawingCanvasSizeChangedExtension(DrawingCanvas canvas)
        {
            _canvas = canvas;
            _canvas.SizeChanged += _canvas_SizeChanged;
        }

        private void _canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A previous size of 0 by 0 is the first layout, so there is nothing drawn to rescale.
            if (e.PreviousSize.Width == 0 && e.PreviousSize.Height == 0)
                return;

            _canvas.Children.Clear();
            foreach (var record in _canvas.Records)
            {
                // Each record scales from its own origialSize, not from PreviousSize.
                record.Value.Transform(e.NewSize); 
            }
        }
    }
}
