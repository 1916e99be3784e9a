/*
 * Builds a window with a drawing canvas below a horizontal bar of controls, and runs it as the
 * application's main window. Each control's event handler calls a method of the same canvas, which
 * is the only state the handlers share.
 */
using K12SmartLessonForPad.WPF.Controls;
using K12SmartLessonForPad.WPF.Controls.DrawControls;
using K12SmartLessonForPad.WPF.Controls.DrawControls.DrawModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Example
{
    /// <summary>
    /// A window that hosts a DrawingCanvas, with a bar above it for the shape, the pen colour and
    /// thickness, and for removing, putting back and clearing records.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF needs its UI thread to be single-threaded apartment; without this attribute,
        /// creating the window throws.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // A Canvas with no Background takes no presses on its empty area.
            DrawingCanvas canvas = new DrawingCanvas() { Background = Brushes.White };
            canvas.SetCanDraw(true);

            // Starting on the canvas's current shape keeps the box in step with the canvas before
            // any choice is made.
            ComboBox shapes = new ComboBox() { ItemsSource = Enum.GetValues(typeof(ShapeType)), SelectedItem = canvas.ShapeType };
            shapes.SelectionChanged += (sender, e) => canvas.SetShape((ShapeType)shapes.SelectedItem);

            ComboBox colors = new ComboBox() { ItemsSource = new[] { "Red", "Black", "Blue", "Green" }, SelectedIndex = 0 };
            // The handler is attached after SelectedIndex is set, so picking "Red" at start-up
            // calls nothing on the canvas.
            colors.SelectionChanged += (sender, e) => canvas.SetPenColor((Color)ColorConverter.ConvertFromString((string)colors.SelectedItem));

            TextboxWatermark thickness = new TextboxWatermark() { WaterMark = "Thickness, e.g. 6", Width = 120 };
            thickness.TextChanged += (sender, e) =>
            {
                double value;
                // Text that does not parse, such as an empty box or "abc", leaves the canvas
                // uncalled.
                if (double.TryParse(thickness.Text, out value))
                {
                    canvas.SetThicness(value);
                }
            };

            Button remove = new Button() { Content = "Remove newest" };
            remove.Click += (sender, e) => canvas.Remove(canvas.GetMaxId());
            Button revoke = new Button() { Content = "Put back" };
            revoke.Click += (sender, e) => canvas.Revoke();
            Button clear = new Button() { Content = "Clear" };
            clear.Click += (sender, e) => canvas.Remove();

            StackPanel bar = new StackPanel() { Orientation = Orientation.Horizontal };
            foreach (FrameworkElement item in new FrameworkElement[] { shapes, colors, thickness, remove, revoke, clear })
            {
                item.Margin = new Thickness(4);
                bar.Children.Add(item);
            }

            DockPanel root = new DockPanel();
            // The canvas, added last, fills the space left below the bar because LastChildFill is
            // true by default.
            DockPanel.SetDock(bar, Dock.Top);
            root.Children.Add(bar);
            root.Children.Add(canvas);

            Window window = new Window() { Title = "Drawing canvas example", Width = 800, Height = 600, Content = root };
            new Application().Run(window);
        }
    }
}
