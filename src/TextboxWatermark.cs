/*
 * A TextBox subclass that adds a WaterMark string dependency property, defaulting to a fixed
 * prompt text, and points its default style key at its own type so a theme style for
 * TextboxWatermark supplies its look.
 */
using System.Windows;
using System.Windows.Controls;

namespace K12SmartLessonForPad.WPF.Controls
{
    public class TextboxWatermark: TextBox
    {
        public static readonly DependencyProperty WaterMarkProperty;
        static TextboxWatermark()
        {
            WaterMarkProperty = DependencyProperty.Register("WaterMark", typeof(string), typeof(TextboxWatermark), new PropertyMetadata("请输入文本"));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextboxWatermark), new FrameworkPropertyMetadata(typeof(TextboxWatermark)));
        }
        public string WaterMark
        {
            get { return (string)GetValue(WaterMarkProperty); }
            set { SetValue(WaterMarkProperty, value); }
        }
    }
}
