using System.Windows;

namespace RALVELIX;

public partial class App : Application
{
}
