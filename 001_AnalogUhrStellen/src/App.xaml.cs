using System.Windows;

namespace AnalogUhrStellen
{
  public partial class App : Application
  {
  }
}
