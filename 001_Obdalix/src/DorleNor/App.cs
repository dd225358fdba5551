using System.Windows;

namespace DorleNor;

/// <summary>
/// Application subclass; startup behaviour and resources are supplied elsewhere.
/// </summary>
public class App : Application
{
	public App()
	{
	}
}
