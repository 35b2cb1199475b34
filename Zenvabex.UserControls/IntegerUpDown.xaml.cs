namespace Zenvabex.UserControls
{
    using System.Runtime.CompilerServices;
    using System.Windows;

    /// <summary>
    /// Interaction logic for IntegerUpDown.xaml
    /// </summary>
    public partial class IntegerUpDown : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region Constructors (1) 

        public IntegerUpDown()
        {
            this.InitializeComponent();

            // Set up a binding on the value of the text box: it has a separate string
            // that gets set by the increment/decrement buttons, and only updates a real
            // numeric value when the control loses focus.
            tb_main.SetBinding(
                System.Windows.Controls.TextBox.TextProperty,
                new System.Windows.Data.Binding("ValueString")
                {
                    ElementName = "root_numeric_spinner",
                    Mode = System.Windows.Data.BindingMode.TwoWay,
                    UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.LostFocus
                });


        }

        #endregion Constructors 

        #region Properties (5) 

        // This is declared the normal way, because the value string is never bound
        // to externally, it should only be changed by the internal binding between 
        // the text box and this object.
        private string _valueString = "0";
        public string ValueString
        {
            get { return _valueString; }
            set
            {
                // Null, empty, non-numeric or out-of-int-range text all fall to the else branch
                // and reset to "0". For example, "99999999999" becomes 0, not MaxValue.
                if (int.TryParse(value, out int result))
                {
                    _valueString = value;
                    // Setting Value runs OnValueChangedCallBack, which writes ValueString again.
                    // This ends because a dependency property only raises its callback when the
                    // value actually changes.
                    Value = result;

                    // With MinValue 0 and MaxValue 10, typing "15" leaves ValueString "10" and
                    // Value 10.
                    if (result < this.MinValue)
                    {
                        _valueString = MinValue.ToString();
                        Value = MinValue;
                    }
                    if (result > this.MaxValue)
                    {
                        _valueString = MaxValue.ToString();
                        Value = MaxValue;
                    }
                }
                else
                {
                    // 0 may lie outside MinValue..MaxValue. If Value changes here, the callback
                    // clamps it.
                    _valueString = "0";
                    Value = 0;
                }

                // ValueString is not a dependency property, so the text box only learns of a
                // corrected string through this event. It is raised even when input was rejected,
                // so the box shows the replacement text.
                NotifyPropertyChanged("ValueString");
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
            typeof(int),
            typeof(IntegerUpDown),
            new PropertyMetadata(0, OnValueChangedCallBack));

        public int Value
        {
            get
            {
                return (int)GetValue(ValueProperty);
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
            IntegerUpDown control = sender as IntegerUpDown;

            if (control != null)
            {
                // The range is applied before ValueString is written, so out-of-range values from
                // outside (button clicks, bindings) are pulled back into range.
                int ctrl_val = control.Value;
                if (ctrl_val < control.MinValue)
                    ctrl_val = control.MinValue;
                if (ctrl_val > control.MaxValue)
                    ctrl_val = control.MaxValue;

                control.ValueString = ctrl_val.ToString();
            }
        }

        /// <summary>
        /// This is actually implemented using a Dependency Property, so it can be data bound 
        /// elsewhere.
        /// Default value: 1
        /// </summary>
        public static readonly DependencyProperty StepProperty =
            DependencyProperty.Register(
            "Step",
            typeof(int),
            typeof(IntegerUpDown),
            new PropertyMetadata(1));

        public int Step
        {
            get
            {
                return (int)GetValue(StepProperty);
            }
            set
            {
                SetValue(StepProperty, value);
            }
        }

        /// <summary>
        /// This is actually implemented using a Dependency Property, so it can be data bound 
        /// elsewhere.
        /// Default value: int.MinValue
        /// </summary>
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register(
            "MinValue",
            typeof(int),
            typeof(IntegerUpDown),
            new PropertyMetadata(int.MinValue));

        public int MinValue
        {
            get
            {
                return (int)GetValue(MinValueProperty);
            }
            set
            {
                // Raising MaxValue first keeps MinValue <= MaxValue. Bindings and styles call
                // SetValue directly and skip this check.
                if (value > this.MaxValue)
                    MaxValue = value;
                SetValue(MinValueProperty, value);
            }
        }

        /// <summary>
        /// This is actually implemented using a Dependency Property, so it can be data bound
        /// elsewhere.
        /// Default value: int.MaxValue
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register(
            "MaxValue",
            typeof(int),
            typeof(IntegerUpDown),
            new PropertyMetadata(int.MaxValue));

        public int MaxValue
        {
            get
            {
                return (int)GetValue(MaxValueProperty);
            }
            set
            {
                // MaxValue cannot go below MinValue. With MinValue 5, setting MaxValue to 3 stores
                // 5.
                if (value < this.MinValue)
                    value = MinValue;
                SetValue(MaxValueProperty, value);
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

        private void cmdUp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Value is not range-checked here. OnValueChangedCallBack clamps it when it changes.
            this.Value += this.Step;
        }

        private void cmdDown_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Value -= this.Step;
        }
    }
}
