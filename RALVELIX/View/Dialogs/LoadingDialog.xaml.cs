/*
 * A window with no code beyond loading its XAML layout.
 */
using System.Windows;

namespace RALVELIX.View.Dialogs;

public partial class LoadingDialog : Window
{
    public LoadingDialog()
    {
        InitializeComponent();
    }
}
