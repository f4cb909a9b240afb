// Stand-in for Telerik UI for WPF's RadNumericUpDown and RadRangeBaseValueChangedEventArgs, written from the program's calls.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// This stub's class is empty. Telerik's RadRangeBaseValueChangedEventArgs carries the old and
    /// new values, so handlers here can only read Value back from the box.
    /// </summary>
    public class RadRangeBaseValueChangedEventArgs : EventArgs
    {
    }

    // A number box with spin buttons; its look is in Themes/Generic.xaml. ValueChanged fires at
    // once whenever Value really changes, whether the user or the code changed it.
    [TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_Up", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_Down", Type = typeof(ButtonBase))]
    public class RadNumericUpDown : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double?), typeof(RadNumericUpDown),
            new FrameworkPropertyMetadata(null, OnValueChanged, CoerceValue));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(RadNumericUpDown),
            new FrameworkPropertyMetadata(double.MinValue, OnRangeChanged));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(RadNumericUpDown),
            new FrameworkPropertyMetadata(double.MaxValue, OnRangeChanged));
        public static readonly DependencyProperty SmallChangeProperty = DependencyProperty.Register("SmallChange", typeof(double), typeof(RadNumericUpDown),
            new FrameworkPropertyMetadata(1.0));
        public static readonly DependencyProperty IsIntegerProperty = DependencyProperty.Register("IsInteger", typeof(bool), typeof(RadNumericUpDown),
            new FrameworkPropertyMetadata(false, OnRangeChanged));
        public static readonly DependencyProperty NumberDecimalDigitsProperty = DependencyProperty.Register("NumberDecimalDigits", typeof(int), typeof(RadNumericUpDown),
            new FrameworkPropertyMetadata(-1, OnRangeChanged));

        private TextBox textBox;
        private bool showingValue;
        private bool textEdited;

        static RadNumericUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadNumericUpDown), new FrameworkPropertyMetadata(typeof(RadNumericUpDown)));
        }

        public event EventHandler<RadRangeBaseValueChangedEventArgs> ValueChanged;

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        // With none set there is no lower or upper limit.
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double SmallChange
        {
            get { return (double)GetValue(SmallChangeProperty); }
            set { SetValue(SmallChangeProperty, value); }
        }

        // Rounds Value to a whole number and shows no decimals.
        public bool IsInteger
        {
            get { return (bool)GetValue(IsIntegerProperty); }
            set { SetValue(IsIntegerProperty, value); }
        }

        // Decimals shown; two when not set.
        public int NumberDecimalDigits
        {
            get { return (int)GetValue(NumberDecimalDigitsProperty); }
            set { SetValue(NumberDecimalDigitsProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            textBox = GetTemplateChild("PART_TextBox") as TextBox;
            ButtonBase up = GetTemplateChild("PART_Up") as ButtonBase;
            ButtonBase down = GetTemplateChild("PART_Down") as ButtonBase;
            if (up != null)
            {
                up.Click += delegate { Spin(1); };
            }
            if (down != null)
            {
                down.Click += delegate { Spin(-1); };
            }
            if (textBox != null)
            {
                textBox.TextChanged += delegate { textEdited = !showingValue; };
                textBox.LostFocus += delegate { Commit(); };
                ShowValue();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                Spin(e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                Commit();
            }
        }

        private void Spin(int direction)
        {
            Commit();
            Value = (Value ?? 0) + direction * SmallChange;
        }

        // Takes the typed text as the new Value; text that is no number puts the value back.
        private void Commit()
        {
            if (textBox == null || !textEdited)
            {
                return;
            }
            textEdited = false;
            double typed;
            if (textBox.Text.Trim().Length == 0)
            {
                Value = null;
            }
            else if (double.TryParse(textBox.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out typed))
            {
                Value = typed;
            }
            ShowValue();
        }

        private void ShowValue()
        {
            if (textBox == null)
            {
                return;
            }
            int digits = IsInteger ? 0 : (NumberDecimalDigits >= 0 ? NumberDecimalDigits : 2);
            showingValue = true;
            textBox.Text = Value.HasValue ? Value.Value.ToString("N" + digits, CultureInfo.CurrentCulture) : string.Empty;
            showingValue = false;
            textEdited = false;
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            RadNumericUpDown box = (RadNumericUpDown)d;
            double? value = (double?)baseValue;
            if (!value.HasValue)
            {
                return null;
            }
            double v = Math.Max(box.Minimum, Math.Min(box.Maximum, value.Value));
            return box.IsInteger ? Math.Round(v) : v;
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RadNumericUpDown box = (RadNumericUpDown)d;
            box.CoerceValue(ValueProperty);
            box.ShowValue();
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RadNumericUpDown box = (RadNumericUpDown)d;
            box.ShowValue();
            EventHandler<RadRangeBaseValueChangedEventArgs> handler = box.ValueChanged;
            if (handler != null)
            {
                handler(box, new RadRangeBaseValueChangedEventArgs());
            }
        }
    }
}
