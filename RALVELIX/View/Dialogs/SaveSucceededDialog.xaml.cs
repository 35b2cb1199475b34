/*
 * A window that loads its XAML layout and closes when OK is clicked.
 */
using System.Windows;

namespace RALVELIX.View.Dialogs;

public partial class SaveSucceededDialog : Window
{
    public SaveSucceededDialog()
    {
        InitializeComponent();
    }

    private void OnOkClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
