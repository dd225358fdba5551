using System.Windows;

namespace DorleNor;

/// <summary>
/// Application subclass; startup behaviour and resources are in App.xaml.
/// </summary>
public partial class App : Application
{
	public App()
	{
	}
}
