using System.Security.AccessControl;
using System.Windows.Controls;
using RALVELIX.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using CommunityToolkit.Mvvm.Input;

namespace RALVELIX.Enumerations;

public enum ProductTypeEnum
{
    Co2,
    Inert,
    Chemical
}
