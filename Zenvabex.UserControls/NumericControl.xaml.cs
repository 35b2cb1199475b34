namespace Zenvabex.UserControls
{
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for NumericControl.xaml
    /// </summary>
    public partial class NumericControl : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region Constructors (1) 

        public NumericControl()
        {
            this.InitializeComponent();

            // Bound in code through the root name "numericControl", which the XAML must give.
            // Typed text reaches ValueString only when the box loses focus.
            textbox.SetBinding(
                TextBox.TextProperty,
                new Binding("ValueString")
                {
                    ElementName = "numericControl",
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.LostFocus
                });
        }

        #endregion Constructors 

        #region Properties (2) 

        private string _valueString = "0";
        public string ValueString
        {
            get { return _valueString; }
            // Text that does not parse under the invariant culture, such as "", "-" or ".",
            // becomes "0" and sets Value to 0.
            set
            {
                double valueToProcess;
                if (double.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out valueToProcess))
                {
                    this.Value = valueToProcess;
                }
                else
                {
                    value = "0";
                    this.Value = 0;
                }

                // Stored after Value is set, so the typed text wins over the text the Value
                // callback writes: "1.50" stays "1.50" while Value becomes 1.5.
                _valueString = value;
                this.NotifyPropertyChanged("ValueString");
            }
        }

        /// <summary>
        /// This is actually implemented using a Dependency Property, so it can be data bound 
        /// elsewhere.
        /// Default value: 0
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
            "Value",
            typeof(double),
            typeof(NumericControl),
            new PropertyMetadata(0d, OnValueChangedCallBack));

        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// Property changed callback: changes the 'value string' when the 'Value'
        /// property is changed directly.
        /// </summary>
        /// <param name="sender">Sender of this message, should be this control object.</param>
        /// <param name="e">Other data.</param>
        private static void OnValueChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            NumericControl control = sender as NumericControl;

            if (control != null)
            {
                // Uses the invariant culture so the setter's invariant parse reads it back.
                string numVal = control.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                // Reassigning only on a difference stops the setter and this callback from calling
                // each other without end.
                if (control.ValueString != numVal)
                    control.ValueString = numVal;
            }
        }

        #endregion Properties 

        #region Public Events (1) 

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion Public Events 

        #region Public Methods (1) 

        /// <summary>
        /// Raises the 'PropertyChanged' event with the specified property name.
        /// </summary>
        /// <param name="propertyName">Name of the changed property. When using at least C# 5.0 (VS11) this parameter is optional and filled by the compiler.</param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion Public Methods 


        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9.-]+");

            var textIncludesDot = textbox.Text.Contains(".");
            var textIncludesDash = textbox.Text.Contains("-");

            // A dash passes only at the start of text that has none, or over a selection holding
            // the old dash. A dot passes only once. Text left as "-" still becomes 0 on focus
            // loss.
            if (!textbox.SelectedText.Contains("-") && (textbox.CaretIndex > 0 || textIncludesDash) && e.Text == "-")
                e.Handled = true;
            else if ((!textbox.SelectedText.Contains(".")) & textIncludesDot && e.Text == ".")
                e.Handled = true;
            else
                e.Handled = regex.IsMatch(e.Text);


        }
    }
}
