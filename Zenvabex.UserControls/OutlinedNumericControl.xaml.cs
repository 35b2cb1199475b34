namespace Zenvabex.UserControls
{
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for OutlinedNumericControl.xaml
    /// </summary>
    public partial class OutlinedNumericControl : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region Constructors (1) 

        public OutlinedNumericControl()
        {
            this.InitializeComponent();

            // Bound in code through the root name "outlinedNumericControl", which the XAML must
            // give. The setter runs only on focus loss.
            textbox.SetBinding(
                TextBox.TextProperty,
                new Binding("ValueString")
                {
                    ElementName = "outlinedNumericControl",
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
            set
            {
                // Stored before Value is set, so the callback can replace the typed text. With
                // FormatString "F2", typing "1.5" sets Value to 1.5 and the text becomes "1.50".
                // If Value does not change, no callback runs and the typed text stays.
                _valueString = value;
                double valueToProcess;
                if (double.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out valueToProcess))
                {
                    this.Value = valueToProcess;
                }
                else
                {
                    // Unparsable text, such as "" or "-", becomes "0" and sets Value to 0.
                    _valueString = "0";
                    this.Value = 0;
                }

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
            typeof(OutlinedNumericControl),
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
        /// This is actually implemented using a Dependency Property, so it can be data bound 
        /// elsewhere.
        /// Default value: null
        /// </summary>
        public static readonly DependencyProperty FormatStringProperty =
            DependencyProperty.Register(
            "FormatString",
            typeof(string),
            typeof(OutlinedNumericControl),
            new PropertyMetadata(null));

        /// <summary>
        /// Changing this does not redo the text; the new format applies at the next change of
        /// Value. Null gives the general format, which shows 1.5 as "1.5".
        /// </summary>
        public string FormatString
        {
            get
            {
                return (string)GetValue(FormatStringProperty);
            }
            set
            {
                SetValue(FormatStringProperty, value);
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
            OutlinedNumericControl control = sender as OutlinedNumericControl;

            if (control != null)
            {
                // The formatted text goes back through the setter's invariant parse, so a format
                // whose text that parse rejects resets the value to 0.
                string numVal = control.Value.ToString(
                    format: control.FormatString,
                    provider: System.Globalization.CultureInfo.InvariantCulture);

                // Reassigning only on a difference ends the round trip between the setter and this
                // callback.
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

            // A dash passes only at the start of text without one, or over a selected dash. A dot
            // passes only once unless the selection holds it.
            if (!textbox.SelectedText.Contains("-") && (textbox.CaretIndex > 0 || textIncludesDash) && e.Text == "-")
                e.Handled = true;
            else if ((!textbox.SelectedText.Contains(".")) & textIncludesDot && e.Text == ".")
                e.Handled = true;
            else
                e.Handled = regex.IsMatch(e.Text);


        }
    }
}
