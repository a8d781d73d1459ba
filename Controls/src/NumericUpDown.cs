/*
 * Number box built in code: a TextBox beside two repeat buttons, all driving one decimal Value.
 * Every change to Value, from the buttons, typed text or code, passes CoerceValue, which clamps it
 * into Minimum..Maximum. Any real change runs OnValueChanged, which rewrites the text and raises
 * the bubbling ValueChanged event. Typed text is read only on Enter or when the box loses focus.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Tracker.Controls
{
    /// <summary>
    /// A number box with up and down buttons; the value stays between Minimum and Maximum.
    /// </summary>
    public class NumericUpDown : UserControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(decimal), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(0m, OnValueChanged, CoerceValue));
        /// <summary>
        /// The defaults span the whole decimal range, so nothing is clamped until Minimum or
        /// Maximum is set.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(decimal), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(decimal.MinValue, OnRangeChanged));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(decimal), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(decimal.MaxValue, OnRangeChanged));
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(NumericUpDown));

        private readonly TextBox text = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };

        public NumericUpDown()
        {
            // RepeatButton keeps firing Click while it is held, so holding it steps the value by 1
            // again and again, and coercion stops it at the limit.
            RepeatButton up = new RepeatButton { Content = "\u25B2", FontSize = 6 };
            RepeatButton down = new RepeatButton { Content = "\u25BC", FontSize = 6 };
            up.Click += delegate { Value++; };
            down.Click += delegate { Value--; };
            text.LostFocus += delegate { ReadText(); };
            text.KeyDown += (sender, e) => { if (e.Key == System.Windows.Input.Key.Enter) ReadText(); };

            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16) });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            Grid.SetRowSpan(text, 2);
            Grid.SetColumn(up, 1);
            Grid.SetColumn(down, 1);
            Grid.SetRow(down, 1);
            grid.Children.Add(text);
            grid.Children.Add(up);
            grid.Children.Add(down);
            Content = grid;
            // Shows the default 0 at once, since OnValueChanged runs only when the value changes.
            ShowValue();
        }

        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public decimal Minimum
        {
            get { return (decimal)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public decimal Maximum
        {
            get { return (decimal)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<decimal> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        private void ReadText()
        {
            decimal value;
            if (decimal.TryParse(text.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
                Value = value;
            // Rewrites the text in every case: unparsable input, or a value clamped back to what
            // it already was, causes no change and would otherwise leave the typed text showing.
            // For example, with Maximum 10 and Value 10, typing "50" coerces to 10, no change
            // event fires, and this line puts "10" back.
            ShowValue();
        }

        private void ShowValue()
        {
            text.Text = Value.ToString(CultureInfo.InvariantCulture);
        }

        private static object CoerceValue(DependencyObject d, object value)
        {
            NumericUpDown box = (NumericUpDown)d;
            // Applies Maximum first and then Minimum: with Minimum 0 and Maximum 10, the value 12
            // gives Min(10, 12) = 10, then Max(0, 10) = 10. If Minimum exceeds Maximum, Minimum
            // wins.
            return Math.Max(box.Minimum, Math.Min(box.Maximum, (decimal)value));
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Re-coerces from the last value that was set, which WPF keeps: with Value 8, lowering
            // Maximum to 5 gives 5, and raising Maximum to 10 brings back 8.
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumericUpDown box = (NumericUpDown)d;
            box.ShowValue();
            box.RaiseEvent(new RoutedPropertyChangedEventArgs<decimal>((decimal)e.OldValue, (decimal)e.NewValue, ValueChangedEvent));
        }
    }
}
